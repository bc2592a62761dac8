/*
 * Checks the wait-and-retry policy from HttpResiliencePolicies against scripted responses. Each
 * attempt dequeues the next status code from a queue, so the codes left afterwards show how many
 * attempts ran. With two retries a call makes at most three attempts. 503, 429 and 502 are retried
 * and 404 is returned at once. When the retries run out, the call throws with the attempt count in
 * its message.
 */
using System.Net;
using NationalInstruments.SystemLink.Logging;
using NationalInstruments.SystemLink.ServiceBase;

namespace ServiceBase.Tests
{
    public class HttpResiliencePoliciesTests
    {
        private class NoWaitPolicies : HttpResiliencePolicies
        {
            /// <summary>
            /// Returns retryCount zero delays, so retries run back to back and the tests never
            /// sleep between attempts.
            /// </summary>
            protected override IEnumerable<TimeSpan> GetSleepDurations(int retryCount) => Enumerable.Repeat(TimeSpan.Zero, retryCount);
        }

        private static Task<HttpResponseMessage> ExecuteAsync(Queue<HttpStatusCode> statusCodes, StringWriter log)
        {
            var policy = new NoWaitPolicies().GetWaitAndRetryPolicy(2, new Uri("http://localhost/x"), new JsonLineLogger(log));
            return policy.ExecuteAsync(() => Task.FromResult(new HttpResponseMessage(statusCodes.Dequeue())));
        }

        [Fact]
        public async Task RetryableStatusIsRetriedUntilSuccess()
        {
            var statusCodes = new Queue<HttpStatusCode>(new[] { HttpStatusCode.ServiceUnavailable, HttpStatusCode.TooManyRequests, HttpStatusCode.OK });

            var response = await ExecuteAsync(statusCodes, new StringWriter());

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Empty(statusCodes);
        }

        [Fact]
        public async Task SpentRetriesThrowHttpRequestException()
        {
            var statusCodes = new Queue<HttpStatusCode>(Enumerable.Repeat(HttpStatusCode.BadGateway, 4));
            var log = new StringWriter();

            // Two retries allow three attempts, so three of the four 502s are consumed and one
            // stays queued.
            var exception = await Assert.ThrowsAsync<HttpRequestException>(() => ExecuteAsync(statusCodes, log));

            Assert.Equal("Failed to invoke Uri http://localhost/x after 3 attempts.", exception.Message);
            Assert.Single(statusCodes);
            Assert.Contains("Request attempt 2 of 3", log.ToString());
        }

        [Fact]
        public async Task OtherStatusIsNotRetried()
        {
            var statusCodes = new Queue<HttpStatusCode>(new[] { HttpStatusCode.NotFound, HttpStatusCode.OK });

            var response = await ExecuteAsync(statusCodes, new StringWriter());

            Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
        }
    }
}
