/*
 * Tests the example service end to end through WebApplicationFactory: item creation and lookup,
 * standard error bodies for validation, missing items, unknown routes, bad JSON, unauthorized
 * requests and action exceptions, CORS headers, default content type, request logging and per-user
 * throttling. The class fixture shares one app, and so one throttle store, among most tests, and
 * stored items live in a static dictionary, so each test posts under its own name.
 */
using System.Net;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using NationalInstruments.SystemLink.Logging;

namespace ServiceBase.Tests
{
    public class ExampleServiceTests : IClassFixture<WebApplicationFactory<Program>>
    {
        private readonly WebApplicationFactory<Program> _factory;

        public ExampleServiceTests(WebApplicationFactory<Program> factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Every request carries alice-key unless told otherwise, so in the shared fixture they all
        /// count against one user's rate; null sends no key header.
        /// </summary>
        private static HttpRequestMessage Request(HttpMethod method, string uri, string body = null, string apiKey = "alice-key")
        {
            var request = new HttpRequestMessage(method, uri);
            if (body != null)
            {
                request.Content = new StringContent(body, Encoding.UTF8, "application/json");
            }

            if (apiKey != null)
            {
                request.Headers.Add("X-NI-API-Key", apiKey);
            }

            return request;
        }

        private async Task<(HttpStatusCode Status, JsonElement Body)> SendAsync(HttpRequestMessage request, HttpClient client = null)
        {
            var response = await (client ?? _factory.CreateClient()).SendAsync(request);
            var text = await response.Content.ReadAsStringAsync();
            // An empty body, such as the bare status of a 429, gives a default JsonElement instead
            // of a parse failure.
            return (response.StatusCode, text.Length == 0 ? default : JsonDocument.Parse(text).RootElement);
        }

        private HttpClient CreateClientLoggingTo(StringWriter log)
        {
            // The logger registered here comes after the one in Program, so it is the ILogger
            // resolved for this client, and its lines land in the given writer.
            return _factory.WithWebHostBuilder(web => web.ConfigureTestServices(services =>
                services.AddSingleton<ILogger>(new JsonLineLogger(log)))).CreateClient();
        }

        private static void AssertError(string name, (HttpStatusCode Status, JsonElement Body) response)
        {
            // Error bodies hold the error under an error property; only its name is compared.
            Assert.Equal(name, response.Body.GetProperty("error").GetProperty("name").GetString());
        }

        [Fact]
        public async Task PostedItemIsAnsweredByGet()
        {
            var posted = await SendAsync(Request(HttpMethod.Post, "/v1/items", "{\"name\":\"stored\",\"value\":\"Infinity\"}"));
            var got = await SendAsync(Request(HttpMethod.Get, "/v1/items/stored"));

            Assert.Equal(HttpStatusCode.OK, posted.Status);
            Assert.Equal(HttpStatusCode.OK, got.Status);
            // Infinity is posted as a string and answered as one, through the double converter.
            Assert.Equal("Infinity", got.Body.GetProperty("value").GetString());
        }

        [Fact]
        public async Task ItemWithoutNameGetsMissingRequiredJsonKey()
        {
            // Without name the validator's NotEmpty rule fails; the test expects the
            // MissingRequiredJsonKey error carried in that rule's state, with name in its message.
            var response = await SendAsync(Request(HttpMethod.Post, "/v1/items", "{\"value\":1}"));

            Assert.Equal(HttpStatusCode.BadRequest, response.Status);
            var error = response.Body.GetProperty("error");
            Assert.Equal("SkylineWebServices.MissingRequiredJsonKey", error.GetProperty("name").GetString());
            Assert.Equal("Missing required JSON key: 'name'.", error.GetProperty("message").GetString());
        }

        [Fact]
        public async Task UnknownItemGetsNotFound()
        {
            var response = await SendAsync(Request(HttpMethod.Get, "/v1/items/unknown"));

            Assert.Equal(HttpStatusCode.NotFound, response.Status);
            AssertError("Skyline.NotFound", response);
        }

        [Fact]
        public async Task RequestWithoutKnownKeyGetsUnauthorized()
        {
            // No key gives no sign-in result and an unknown key a failed one; in both cases the
            // controller finds no AuthResult and answers 401.
            var withoutKey = await SendAsync(Request(HttpMethod.Get, "/v1/items/any", apiKey: null));
            var unknownKey = await SendAsync(Request(HttpMethod.Post, "/v1/items", "{\"name\":\"any\"}", apiKey: "unknown"));

            Assert.Equal(HttpStatusCode.Unauthorized, withoutKey.Status);
            AssertError("SkylineWebServices.Unauthorized", withoutKey);
            Assert.Equal(HttpStatusCode.Unauthorized, unknownKey.Status);
        }

        [Fact]
        public async Task MalformedJsonGetsMalformedJsonRequestBody()
        {
            // The truncated body cannot be parsed; the test expects MalformedJsonRequestBody.
            var response = await SendAsync(Request(HttpMethod.Post, "/v1/items", "{\"name\":"));

            Assert.Equal(HttpStatusCode.BadRequest, response.Status);
            AssertError("SkylineWebServices.MalformedJsonRequestBody", response);
        }

        [Fact]
        public async Task UnknownRouteGetsTheStandardBody()
        {
            // No controller maps this path, yet the answer still has the standard error body.
            var response = await SendAsync(Request(HttpMethod.Get, "/v1/unknown"));

            Assert.Equal(HttpStatusCode.NotFound, response.Status);
            AssertError("Skyline.NotFound", response);
        }

        [Fact]
        public async Task RequestWithOriginGetsCorsHeadersAndOptionsIsAnswered()
        {
            var client = _factory.CreateClient();
            var get = Request(HttpMethod.Get, "/v1/status");
            get.Headers.Add("Origin", "http://app.test");
            // This OPTIONS request has no Origin header; it is still answered 200, without CORS
            // headers.
            var options = Request(HttpMethod.Options, "/v1/items");

            var getResponse = await client.SendAsync(get);
            var optionsResponse = await client.SendAsync(options);

            // The allowed origin echoes the request's Origin, the allowed headers include the
            // API-key header, and no credentials header is sent.
            Assert.Equal("http://app.test", getResponse.Headers.GetValues("Access-Control-Allow-Origin").Single());
            Assert.Contains("X-NI-API-Key", getResponse.Headers.GetValues("Access-Control-Allow-Headers").Single());
            Assert.False(getResponse.Headers.Contains("Access-Control-Allow-Credentials"));
            Assert.Equal(HttpStatusCode.OK, optionsResponse.StatusCode);
            Assert.False(optionsResponse.Headers.Contains("Access-Control-Allow-Origin"));
        }

        [Fact]
        public async Task BodyWithoutContentTypeIsReadAsJson()
        {
            var request = Request(HttpMethod.Post, "/v1/items", "{\"name\":\"untyped\",\"value\":2}");
            // Clearing the content type leaves the body untyped; the service still reads it as
            // JSON.
            request.Content.Headers.ContentType = null;

            var response = await SendAsync(request);

            Assert.Equal(HttpStatusCode.OK, response.Status);
        }

        [Fact]
        public async Task RequestIsLoggedWithItsRequestIdAndBody()
        {
            var log = new StringWriter();
            var request = Request(HttpMethod.Post, "/v1/items", "{\"name\":\"logged\",\"value\":3}");
            // X-Request-Id sets the id the test expects on every log entry.
            request.Headers.Add("X-Request-Id", "request-1");

            await SendAsync(request, CreateClientLoggingTo(log));

            // The writer holds one JSON object per line; the checks expect a BeginRequest entry
            // with the method, the body logged at Debug, and a last entry carrying status 200.
            var entries = log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(line => JsonDocument.Parse(line).RootElement).ToList();
            Assert.All(entries, entry => Assert.Equal("request-1", entry.GetProperty("requestId").GetString()));
            Assert.Equal("POST", entries.First(entry => entry.GetProperty("message").GetString() == "BeginRequest").GetProperty("Request").GetProperty("Method").GetString());
            Assert.Contains(entries, entry => entry.GetProperty("level").GetString() == "Debug" && entry.GetProperty("message").GetString() == "{\"name\":\"logged\",\"value\":3}");
            Assert.Equal(200, entries.Last().GetProperty("Request").GetProperty("StatusCode").GetInt32());
        }

        [Fact]
        public async Task ActionExceptionIsLoggedAndGetsInternalServiceError()
        {
            var log = new StringWriter();
            var client = CreateClientLoggingTo(log);
            // The first post stores twice; the second reaches Dictionary.Add with a name already
            // stored, which throws ArgumentException.
            await SendAsync(Request(HttpMethod.Post, "/v1/items", "{\"name\":\"twice\"}"), client);

            var response = await SendAsync(Request(HttpMethod.Post, "/v1/items", "{\"name\":\"twice\"}"), client);

            Assert.Equal(HttpStatusCode.InternalServerError, response.Status);
            AssertError("Skyline.InternalServiceError", response);
            // Checks that the exception is logged at the Error level with its type leading the
            // message.
            Assert.Contains("\"level\":\"Error\",\"message\":\"System.ArgumentException", log.ToString());
        }

        [Fact]
        public async Task RequestsPastTheUsersRateLimitGet429()
        {
            // A fresh factory gives a fresh throttle store, so earlier requests under alice-key in
            // the shared fixture do not count here.
            using var factory = new WebApplicationFactory<Program>();
            var client = factory.CreateClient();

            for (var i = 0; i < 20; i++)
            {
                // Twenty requests pass and find no item; this relies on the configured Throttling
                // section allowing that many within its interval.
                Assert.Equal(HttpStatusCode.NotFound, (await SendAsync(Request(HttpMethod.Get, "/v1/items/none"), client)).Status);
            }

            Assert.Equal(HttpStatusCode.TooManyRequests, (await SendAsync(Request(HttpMethod.Get, "/v1/items/none"), client)).Status);
            // bob-key is counted under its own user, so it still passes right after alice-key is
            // refused.
            Assert.Equal(HttpStatusCode.NotFound, (await SendAsync(Request(HttpMethod.Get, "/v1/items/none", apiKey: "bob-key"), client)).Status);
        }
    }
}
