namespace NationalInstruments.SystemLink.ServiceBase.Infrastructure
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Http;
    using Logging = NationalInstruments.SystemLink.Logging;

    /// <summary>
    /// Middleware to provide a default content type for requests that don't have one.
    /// </summary>
    public class ContentTypeMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly Logging.ILogger _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentTypeMiddleware"/> class.
        /// </summary>
        /// <param name="next">Delegate to process incoming web requests.</param>
        /// <param name="logger">ILogger for logging.</param>
        public ContentTypeMiddleware(RequestDelegate next, Logging.ILogger logger)
        {
            _next = next ?? throw new ArgumentNullException(nameof(next));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Provides the default content type if none is provided by the consumer.
        /// </summary>
        /// <param name="context">The HttpContext object corresponding to the current HTTP request.</param>
        /// <returns>The task returned by the WebService.</returns>
        public async Task Invoke(HttpContext context)
        {
            // A null or empty content type counts as missing; any type the client did send, JSON
            // or not, is kept.
            if (string.IsNullOrEmpty(context.Request.ContentType))
            {
                // Set before calling next so that later input formatters read the body as JSON.
                // This applies to every method, including GET.
                context.Request.ContentType = "application/json";
                _logger.LogDebug($"Setting ContentType to be {context.Request.ContentType} for request: {context.Request.Path}");
            }

            await _next.Invoke(context).ConfigureAwait(false);
        }
    }
}
