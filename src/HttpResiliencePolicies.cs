using Polly;
using Polly.Contrib.WaitAndRetry;
using Polly.Timeout;
using Polly.Wrap;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Threading.Tasks;
using NationalInstruments.SystemLink.Logging;

namespace NationalInstruments.SystemLink.ServiceBase
{
    /// <summary>
    /// Provides a retry policy for HTTP web requests.
    /// </summary>
    /// <remarks>
    /// Performs jittered backoff retries (with a backoff when successful
    /// but returns a status code indicating a condition worth retrying).
    /// </remarks>
    public class HttpResiliencePolicies
    {
        /// <summary>
        /// Counts are retries. Total attempts are one more, e.g. 5 gives 6 attempts.
        /// </summary>
        public const int ShortRetryCount = 5;
        public const int LongRetryCount = 9;

        /// <summary>
        /// Jittered backoff wait cycle of 0.1, 0.2, 0.4, 0.8, 1.6, then capping at the 2 second delay of the 5th retry.
        /// </summary>
        /// <param name="retryCount"></param>
        /// <param name="requestUri"></param>
        /// <param name="logger"></param>
        /// <returns></returns>
        public AsyncPolicyWrap<HttpResponseMessage> GetWaitAndRetryPolicy(int retryCount, Uri requestUri, ILogger logger)
        {
            var sleepDurations = GetSleepDurations(retryCount);
            var httpStatusCodesWorthRetrying = GetHttpStatusCodesWorthRetrying();

            // The outer fallback sees only what is left once retries are used up. It handles the
            // same exceptions and status codes as the retry policy so that the final failure
            // reaches it.
            var fallback = Policy
                .Handle<SocketException>()
                .Or<HttpRequestException>()
                .Or<TaskCanceledException>()
                .Or<TimeoutException>()
                .OrResult<HttpResponseMessage>(r => httpStatusCodesWorthRetrying.Contains((int)r.StatusCode))
                .FallbackAsync(
                    fallbackValue: new HttpResponseMessage(),
                    onFallbackAsync: (outcome, context) =>
                    {
                        // +1 because the first attempt is not a retry.
                        var message = $"Failed to invoke Uri {requestUri} after {retryCount + 1} attempts.";
                        logger.LogInfo(message);
                        // Throwing means callers get HttpRequestException, not the empty
                        // fallbackValue. This includes the case where the last outcome was a
                        // retryable status code rather than an exception.
                        throw new HttpRequestException(message);
                    }
                );

            var waitAndRetry = Policy
              .Handle<SocketException>()
              .Or<HttpRequestException>()
              .Or<TaskCanceledException>()
              .Or<TimeoutException>()
              .OrResult<HttpResponseMessage>(r => httpStatusCodesWorthRetrying.Contains((int)r.StatusCode))
              .WaitAndRetryAsync(sleepDurations,
              onRetry: (outcome, timeSpan, currentRetryCount, context) =>
              {
                  // The retry number is 1-based and matches the attempt that just failed, e.g. the
                  // first retry of 5 logs "attempt 1 of 6".
                  logger.LogInfo($"Request attempt {currentRetryCount} of {retryCount + 1} for Uri {requestUri}. {GetLogMessage(outcome)}");
              });

            // Fallback must be outermost. If the two were swapped, the first failure would hit the
            // throwing fallback before any retry ran.
            return Policy.WrapAsync(fallback, waitAndRetry);
        }

        /// <summary>
        /// Jittered backoff wait cycle of 0.1, 0.2, 0.4, 0.8, 1.6, then capping at the 2 second delay of the 5th retry<br/>
        /// Can be overridden to provide different sequences
        /// </summary>
        /// <param name="retryCount"></param>
        /// <returns>The durations to sleep between retries</returns>
        protected virtual IEnumerable<TimeSpan> GetSleepDurations(int retryCount)
        {
            // One delay is produced per retry, so the length of this sequence sets how many
            // retries happen. The first delay has a median near 100 ms, and later delays grow with
            // jitter.
            return Backoff.DecorrelatedJitterBackoffV2(medianFirstRetryDelay: TimeSpan.FromMilliseconds(100), retryCount: retryCount);
        }

        /// <summary>
        /// Gets all status codes worth retrying. Overridable to provide different sets.
        /// </summary>
        /// <returns>HTTP status codes for which to retry the request</returns>
        protected virtual int[] GetHttpStatusCodesWorthRetrying()
        {
            return _defaultHttpStatusCodesWorthRetrying;
        }

        // See: https://github.com/App-vNext/Polly/wiki/The-Polly-library-notionally-defines-a-number-of-exceptions-for-which-in-many-cases-retry-with-backoff-is-desired-:

        // The status codes retried by default are:
        // - 408 (Request timeout)
        // - 429 (Too many requests)
        // - 499 (Client closed request)
        // - 500 (Internal server error)
        // - 502 (Bad gateway)
        // - 503 (Service unavailable)
        // - 504 (Gateway timeout)

        private static readonly int[] _defaultHttpStatusCodesWorthRetrying = new[] { 408, 429, 499, 500, 502, 503, 504 };

        /// <summary>
        /// Each outcome holds either an exception or a response, never both. A retryable status
        /// code arrives as Result with Exception null.
        /// </summary>
        private static string GetLogMessage(DelegateResult<HttpResponseMessage> outcome)
        {
            if (outcome.Exception == null)
            {
                return $"Status code: {outcome.Result.StatusCode}";
            }
            else
            {
                return $"Exception: {outcome.Exception.Message}";
            }
        }
    }
}
