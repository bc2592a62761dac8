// Stand-in for the outside Auth library: the result of signing a request in.
namespace NationalInstruments.SystemLink.Auth
{
    /// <summary>Who a request was signed in as.</summary>
    public class AuthResult
    {
        /// <summary>Initializes a new instance of the <see cref="AuthResult"/> class.</summary>
        /// <param name="userId">The user the result was issued for.</param>
        public AuthResult(string userId)
        {
            UserId = userId;
        }

        /// <summary>Gets the user the result was issued for.</summary>
        public string UserId { get; }
    }
}
