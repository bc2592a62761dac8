// Stand-in for the outside sign-in service: a fixed table of API keys, no server behind it.
using System.Collections.Generic;

namespace NationalInstruments.SystemLink.Auth
{
    /// <summary>Signs requests in by their API key.</summary>
    public class SignInService
    {
        private readonly IReadOnlyDictionary<string, string> _userIdsByApiKey;

        /// <summary>Initializes a new instance of the <see cref="SignInService"/> class.</summary>
        /// <param name="userIdsByApiKey">The user id of each known API key.</param>
        public SignInService(IReadOnlyDictionary<string, string> userIdsByApiKey)
        {
            _userIdsByApiKey = userIdsByApiKey;
        }

        /// <summary>Signs in with an API key.</summary>
        /// <param name="apiKey">The key the request came with.</param>
        /// <returns>The result for the key's user, or null for a key that is not known.</returns>
        public AuthResult AuthenticateApiKey(string apiKey)
        {
            return _userIdsByApiKey.TryGetValue(apiKey, out var userId) ? new AuthResult(userId) : null;
        }
    }
}
