namespace NationalInstruments.SystemLink.ServiceBase.Lifecycle
{
    /// <summary>Interface for a source indicating the overall service status.</summary>
    public interface ILifecycleService
    {
        /// <summary>Gets the current status of the service.</summary>
        LifecycleStatus Status { get; }
    }
}
