using NationalInstruments.SystemLink.Auth;
using NationalInstruments.SystemLink.ServiceBase.Throttling;

namespace Example
{
    /// <summary>Throttles each signed-in user on its own; requests without a user are not throttled.</summary>
    public class UserThrottleStrategy : IThrottleStrategy
    {
        /// <inheritdoc/>
        public string GetKey(HttpRequest request, AuthResult authResult) => authResult?.UserId;
    }
}
