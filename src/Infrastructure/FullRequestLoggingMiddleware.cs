namespace NationalInstruments.SystemLink.ServiceBase.Infrastructure
{
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Http;
    using Logging = NationalInstruments.SystemLink.Logging;

    /// <summary>
    /// Middleware for logging full request to the service.  Unlike RequestLoggingMiddleware, this
    /// will also log the request body.
    /// </summary>
    public class FullRequestLoggingMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly Logging.ILogger _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="FullRequestLoggingMiddleware"/> class.
        /// </summary>
        /// <param name="next">Delegate to process incoming web requests.</param>
        /// <param name="logger">ILogger for logging.</param>
        public FullRequestLoggingMiddleware(RequestDelegate next, Logging.ILogger logger)
        {
            _next = next ?? throw new ArgumentNullException(nameof(next));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Logs the full request and response on an invocation of a request to the service.
        /// </summary>
        /// <param name="context">The HttpContext object corresponding to the current HTTP request.</param>
        /// <returns>The task returned by the WebService.</returns>
        public async Task Invoke(HttpContext context)
        {
            // Buffering lets the body be read here and then read again by later components.
            context.Request.EnableBuffering();

            // The reader is not disposed, because disposing a StreamReader also closes the request
            // body stream.
            var body = await new StreamReader(context.Request.Body).ReadToEndAsync().ConfigureAwait(false);

#pragma warning disable CS0618 // Type or member is obsolete
            // The whole body is logged at debug level, whatever its size or content.
            _logger.LogDebug(body, new { Request = new { context.Request.Method, context.Request.Path, context.Request.QueryString.Value } });
#pragma warning restore CS0618 // Type or member is obsolete
            // Rewinds so that model binding reads the body from the start; without this, later
            // components would see an empty body.
            context.Request.Body.Position = 0;

            await _next.Invoke(context).ConfigureAwait(false);
        }
    }
}
