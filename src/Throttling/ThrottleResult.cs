namespace NationalInstruments.SystemLink.ServiceBase.Throttling
{
    /// <summary>Information about a throttled request and the current usage.</summary>
    public class ThrottleResult
    {
        /// <summary>Initializes a new instance of the <see cref="ThrottleResult"/> class.</summary>
        /// <param name="isOverLimit">Whether the request passes the rate limit.</param>
        public ThrottleResult(bool isOverLimit)
        {
            IsOverLimit = isOverLimit;
        }

        /// <summary>Gets whether the request passes the rate limit and should be refused.</summary>
        public bool IsOverLimit { get; }
    }
}
