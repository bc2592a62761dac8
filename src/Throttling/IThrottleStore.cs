using System;

namespace NationalInstruments.SystemLink.ServiceBase.Throttling
{
    /// <summary>Tracks request rates for throttling and rate limiting.</summary>
    public interface IThrottleStore
    {
        /// <summary>Checks usage for a throttled request.</summary>
        /// <param name="key">Key identifying a category of requests.</param>
        /// <param name="interval">Interval over which to calculate the usage rate.</param>
        /// <param name="rateLimit">Rate limit for these requests in request / second.</param>
        /// <returns>Information about the request and current usage.</returns>
        ThrottleResult CheckRate(string key, TimeSpan interval, int rateLimit);
    }
}
