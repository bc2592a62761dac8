namespace NationalInstruments.SystemLink.ServiceBase.Infrastructure
{
    using System;
    using System.Security.Claims;
    using System.Text.Encodings.Web;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Authentication;
    using Microsoft.Extensions.Logging;
    using Microsoft.Extensions.Options;
    using NationalInstruments.SystemLink.Auth;

    /// <summary>
    /// Authenticates a request by its X-NI-API-Key header and stores its AuthResult in HttpContext.Items.
    /// </summary>
    public class ApiKeyAuthenticationHandler : AuthenticationHandler<ApiKeyAuthenticationOptions>
    {
        private const string ApiKeyHeader = "X-NI-API-Key";

        private readonly SignInService _signInService;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiKeyAuthenticationHandler"/> class.
        /// </summary>
        /// <param name="options">The options of the scheme.</param>
        /// <param name="loggerFactory">Creates the logger of the handler.</param>
        /// <param name="encoder">The URL encoder.</param>
        /// <param name="signInService">Signs the request in by its API key.</param>
        public ApiKeyAuthenticationHandler(IOptionsMonitor<ApiKeyAuthenticationOptions> options, ILoggerFactory loggerFactory, UrlEncoder encoder, SignInService signInService)
            : base(options, loggerFactory, encoder)
        {
            _signInService = signInService ?? throw new ArgumentNullException(nameof(signInService));
        }

        /// <inheritdoc/>
        protected override Task<AuthenticateResult> HandleAuthenticateAsync()
        {
            if (!Request.Headers.TryGetValue(ApiKeyHeader, out var apiKey) || string.IsNullOrEmpty(apiKey))
            {
                return Task.FromResult(AuthenticateResult.NoResult());
            }

            var authResult = _signInService.AuthenticateApiKey(apiKey);
            if (authResult == null)
            {
                return Task.FromResult(AuthenticateResult.Fail("Unknown API key."));
            }

            Context.Items[BaseController.AuthResultKey] = authResult;
            var identity = new ClaimsIdentity(new[] { new Claim(ClaimTypes.NameIdentifier, authResult.UserId) }, Scheme.Name);
            return Task.FromResult(AuthenticateResult.Success(new AuthenticationTicket(new ClaimsPrincipal(identity), Scheme.Name)));
        }
    }
}
