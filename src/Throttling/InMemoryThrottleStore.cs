/*
 * Keeps a queue of recent request times for each throttle key and calls a request over the limit
 * when the count in the interval, per second, exceeds the rate limit.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace NationalInstruments.SystemLink.ServiceBase.Throttling
{
    /// <summary>Tracks request rates in the memory of this process.</summary>
    public class InMemoryThrottleStore : IThrottleStore
    {
        private readonly ConcurrentDictionary<string, Queue<DateTime>> _requestTimesByKey = new ConcurrentDictionary<string, Queue<DateTime>>();

        /// <inheritdoc/>
        public ThrottleResult CheckRate(string key, TimeSpan interval, int rateLimit)
        {
            var now = DateTime.UtcNow;
            var requestTimes = _requestTimesByKey.GetOrAdd(key, _ => new Queue<DateTime>());
            lock (requestTimes)
            {
                while (requestTimes.Count > 0 && requestTimes.Peek() <= now - interval)
                {
                    requestTimes.Dequeue();
                }

                requestTimes.Enqueue(now);
                // The request is counted before the check, even when refused; with a one-second
                // interval and a limit of 20, the 21st request gives 21 > 20.
                return new ThrottleResult(requestTimes.Count / interval.TotalSeconds > rateLimit);
            }
        }
    }
}
