using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using NationalInstruments.SystemLink.Auth;

namespace NationalInstruments.SystemLink.ServiceBase.Throttling
{
    /// <summary>
    /// Middleware that answers 429 Too Many Requests to a request over the rate limit of its key.
    /// </summary>
    public class ThrottlingMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly IThrottleStrategy _strategy;
        private readonly IThrottleStore _store;
        private readonly TimeSpan _interval;
        private readonly int _rateLimit;

        /// <summary>
        /// Initializes a new instance of the <see cref="ThrottlingMiddleware"/> class.
        /// </summary>
        /// <param name="next">Delegate to process incoming web requests.</param>
        /// <param name="strategy">Gives the key under which a request is throttled.</param>
        /// <param name="store">Tracks the request rate of each key.</param>
        /// <param name="configuration">Holds the section Throttling: Interval and RateLimit (requests / second).</param>
        public ThrottlingMiddleware(RequestDelegate next, IThrottleStrategy strategy, IThrottleStore store, IConfiguration configuration)
        {
            _next = next ?? throw new ArgumentNullException(nameof(next));
            _strategy = strategy ?? throw new ArgumentNullException(nameof(strategy));
            _store = store ?? throw new ArgumentNullException(nameof(store));
            var section = configuration.GetSection("Throttling");
            _interval = section.GetValue<TimeSpan>("Interval");
            _rateLimit = section.GetValue<int>("RateLimit");
        }

        /// <summary>
        /// Refuses a request over the rate limit of its key, and passes on any other.
        /// </summary>
        /// <param name="context">The HttpContext object corresponding to the current HTTP request.</param>
        /// <returns>The task returned by the WebService.</returns>
        public async Task Invoke(HttpContext context)
        {
            var authResult = context.Items.TryGetValue(BaseController.AuthResultKey, out var value) ? (AuthResult)value : null;
            var key = _strategy.GetKey(context.Request, authResult);
            if (key != null && _store.CheckRate(key, _interval, _rateLimit).IsOverLimit)
            {
                context.Response.StatusCode = StatusCodes.Status429TooManyRequests;
                return;
            }

            await _next.Invoke(context).ConfigureAwait(false);
        }
    }
}
