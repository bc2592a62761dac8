using Microsoft.AspNetCore.Http;
using NationalInstruments.SystemLink.Auth;

namespace NationalInstruments.SystemLink.ServiceBase.Throttling
{
    /// <summary>Determines how to categorize API requests for throttling and rate limiting.</summary>
    public interface IThrottleStrategy
    {
        /// <summary>Determines how to throttle requests.</summary>
        /// <param name="request">HTTP request received by the service.</param>
        /// <param name="authResult">Result of optional authentication.</param>
        /// <returns>Key used to categorize the request for throttling, or null to skip throttling.</returns>
        string GetKey(HttpRequest request, AuthResult authResult);
    }
}
