namespace NationalInstruments.SystemLink.ServiceBase.Infrastructure
{
    using Microsoft.AspNetCore.Authentication;

    /// <summary>
    /// Options of the API Key authentication scheme.
    /// </summary>
    public class ApiKeyAuthenticationOptions : AuthenticationSchemeOptions
    {
    }
}
