namespace NationalInstruments.SystemLink.ServiceBase.Lifecycle
{
    /// <summary>Represents the lifecycle status of a service.</summary>
    public enum LifecycleStatus
    {
        /// <summary>The service is running.</summary>
        Running,

        /// <summary>The service is shutting down.</summary>
        ShuttingDown,

        /// <summary>The service has stopped running.</summary>
        Terminated,
    }
}
