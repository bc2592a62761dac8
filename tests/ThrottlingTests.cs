/*
 * Runs the throttling middleware in a test server with an in-memory store and a strategy that keys
 * requests by the X-Key header, then checks per-key limits and the store on its own. The HTTP test
 * expects each key to be counted separately and requests without a key to go unthrottled. The
 * store tests check that entries expire after the interval and that counting holds under parallel
 * calls.
 */
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using NationalInstruments.SystemLink.Auth;
using NationalInstruments.SystemLink.ServiceBase.Infrastructure;
using NationalInstruments.SystemLink.ServiceBase.Throttling;

namespace ServiceBase.Tests
{
    public class ThrottlingTests
    {
        private class HeaderStrategy : IThrottleStrategy
        {
            /// <summary>
            /// Returns null when the header is absent, which the test uses to send requests that
            /// carry no throttle key.
            /// </summary>
            public string GetKey(HttpRequest request, AuthResult authResult) =>
                request.Headers.TryGetValue("X-Key", out var key) ? key.ToString() : null;
        }

        private static async Task<IHost> StartAsync()
        {
            return await new HostBuilder()
                .ConfigureWebHost(web => web
                    .UseTestServer()
                    .ConfigureAppConfiguration(config => config.AddInMemoryCollection(new Dictionary<string, string>
                    {
                        ["Throttling:Interval"] = "00:00:05",
                        ["Throttling:RateLimit"] = "1",
                    }))
                    .ConfigureServices(services => services
                        .AddSingleton<IThrottleStore, InMemoryThrottleStore>()
                        .AddSingleton<IThrottleStrategy, HeaderStrategy>())
                    .Configure(app => app.UseThrottling().Run(context => context.Response.WriteAsync("ok"))))
                .StartAsync();
        }

        private static Task<HttpResponseMessage> SendAsync(HttpClient client, string key)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, "/");
            // A null key leaves the header off entirely rather than sending an empty value.
            if (key != null)
            {
                request.Headers.Add("X-Key", key);
            }

            return client.SendAsync(request);
        }

        [Fact]
        public async Task RequestsPastTheLimitOfTheirKeyGet429()
        {
            using var host = await StartAsync();
            var client = host.GetTestClient();

            for (var i = 0; i < 5; i++)
            {
                Assert.Equal(HttpStatusCode.OK, (await SendAsync(client, "a")).StatusCode);
            }

            // Key "a" is refused once past its limit, while the first request for "b" still
            // succeeds, so counts are not shared between keys.
            Assert.Equal(HttpStatusCode.TooManyRequests, (await SendAsync(client, "a")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await SendAsync(client, "b")).StatusCode);
            // Ten keyless requests, more than key "a" was allowed, must all succeed.
            for (var i = 0; i < 10; i++)
            {
                Assert.Equal(HttpStatusCode.OK, (await SendAsync(client, null)).StatusCode);
            }
        }

        [Fact]
        public void StoreForgetsRequestsOlderThanTheInterval()
        {
            var store = new InMemoryThrottleStore();
            var interval = TimeSpan.FromMilliseconds(200);

            Assert.False(store.CheckRate("k", interval, 5).IsOverLimit);
            Assert.True(store.CheckRate("k", interval, 5).IsOverLimit);
            // Sleeping 300 ms outlasts the 200 ms interval, so the earlier requests no longer
            // count toward the limit.
            Thread.Sleep(300);
            Assert.False(store.CheckRate("k", interval, 5).IsOverLimit);
        }

        [Fact]
        public void StoreCountsConcurrentRequests()
        {
            var store = new InMemoryThrottleStore();

            var overLimit = 0;
            Parallel.For(0, 1000, _ =>
            {
                if (store.CheckRate("k", TimeSpan.FromMinutes(1), 10).IsOverLimit)
                {
                    Interlocked.Increment(ref overLimit);
                }
            });

            // An exact count only holds if the store neither loses nor double-counts any of the
            // parallel calls.
            Assert.Equal(400, overLimit);
        }
    }
}
