/*
 * Runs the API-key scheme alone in a test host whose only endpoint echoes the stored AuthResult's
 * user id and whether the request's user is authenticated, then checks known, unknown and missing
 * keys.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using NationalInstruments.SystemLink.Auth;
using NationalInstruments.SystemLink.ServiceBase.Infrastructure;

namespace ServiceBase.Tests
{
    public class ApiKeyAuthenticationTests
    {
        [Fact]
        public async Task EachKnownKeyStoresItsUsersAuthResult()
        {
            using var host = await new HostBuilder()
                .ConfigureWebHost(web => web
                    .UseTestServer()
                    .ConfigureServices(services =>
                    {
                        // Two keys map to two users, so each answer shows that the handler picked
                        // the user of the key sent.
                        services.AddSingleton(new SignInService(new Dictionary<string, string> { ["key-1"] = "user-1", ["key-2"] = "user-2" }));
                        services.AddAuthentication("API Key").AddApiKeySupport();
                    })
                    .Configure(app => app.UseAuthentication().Run(context =>
                    {
                        // Reads the item under the literal name AuthResult, so this test also pins
                        // the value of the key the handler stores under.
                        var authResult = context.Items.TryGetValue("AuthResult", out var value) ? (AuthResult)value : null;
                        return context.Response.WriteAsync($"{authResult?.UserId ?? "none"} {context.User.Identity.IsAuthenticated}");
                    })))
                .StartAsync();
            var client = host.GetTestClient();

            async Task<string> GetAsync(string apiKey)
            {
                var request = new HttpRequestMessage(HttpMethod.Get, "/");
                if (apiKey != null)
                {
                    request.Headers.Add("X-NI-API-Key", apiKey);
                }

                return await (await client.SendAsync(request)).Content.ReadAsStringAsync();
            }

            Assert.Equal("user-1 True", await GetAsync("key-1"));
            Assert.Equal("user-2 True", await GetAsync("key-2"));
            // An unknown key fails authentication and a missing header gives no result; either way
            // nothing is stored and the user stays unauthenticated.
            Assert.Equal("none False", await GetAsync("key-3"));
            Assert.Equal("none False", await GetAsync(null));
        }
    }
}
