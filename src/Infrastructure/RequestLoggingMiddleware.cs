namespace NationalInstruments.SystemLink.ServiceBase.Infrastructure
{
    using System;
    using System.Diagnostics;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Http;
    using Logging = NationalInstruments.SystemLink.Logging;

    /// <summary>
    /// Middleware for logging request beginning and request ending.
    /// </summary>
    /// <remarks>
    /// Currently logs request method (GET, PUT, etc), path (routing path), and query string (full string after '?').
    /// Currently logs request method, path (routing path, status code)
    /// </remarks>
    public class RequestLoggingMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly Logging.ILogger _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="RequestLoggingMiddleware"/> class.
        /// </summary>
        /// <param name="next">Delegate to process incoming web requests.</param>
        /// <param name="logger">ILogger for logging.</param>
        public RequestLoggingMiddleware(RequestDelegate next, Logging.ILogger logger)
        {
            _next = next ?? throw new ArgumentNullException(nameof(next));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Logs the beginning and end of every request.
        /// </summary>
        /// <param name="context">The HttpContext object corresponding to the current HTTP request.</param>
        /// <returns>The task returned by the WebService.</returns>
        public async Task Invoke(HttpContext context)
        {
            var request = context.Request;
#pragma warning disable CS0618 // Type or member is obsolete
            // Logged before downstream runs, so this entry appears even when the request later
            // fails.
            _logger.LogInfo("BeginRequest", new { Request = new { request.Method, request.Path, request.QueryString.Value } });
#pragma warning restore CS0618 // Type or member is obsolete

            // Timing covers only the components that run after this middleware.
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            // There is no try/finally, so an exception from downstream propagates and no
            // EndRequest entry is written.
            await _next.Invoke(context).ConfigureAwait(false);

            stopWatch.Stop();
#pragma warning disable CS0618 // Type or member is obsolete
            // StatusCode is read after downstream returns, so it shows the final status.
            // ElapsedMilliseconds is in whole milliseconds.
            _logger.LogInfo("EndRequest", new { Request = new { request.Method, request.Path, request.QueryString.Value, context.Response.StatusCode, stopWatch.ElapsedMilliseconds } });
#pragma warning restore CS0618 // Type or member is obsolete
        }
    }
}
