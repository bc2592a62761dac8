namespace NationalInstruments.SystemLink.ServiceBase.Infrastructure
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Http;
    using Logging = NationalInstruments.SystemLink.Logging;

    /// <summary>
    /// Middleware to add a request id for each request. If a request id already exists, use that.
    /// Else, create a new one and include it as part of
    /// all log messages.
    /// </summary>
    public class RequestIdMiddleware
    {
        /// <summary>
        /// The name of the key storing the request Id in the logger metadata.
        /// </summary>
        /// <remarks>
        /// This is used by other services that provide methods to integrate
        /// with the SkyLine Logging Lib for consistency. Keep in mind that the casing is important,
        /// do not change it.
        /// </remarks>
        private const string RequestIdKey = "requestId";
        /// <summary>
        /// ASP.NET Core header lookup is case-insensitive, so a client's 'X-Request-Id' also
        /// matches.
        /// </summary>
        private const string RequestIdHeader = "X-REQUEST-ID";

        private readonly Microsoft.AspNetCore.Http.RequestDelegate _next;
        private readonly Logging.ILogger _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="RequestIdMiddleware"/> class.
        /// </summary>
        /// <param name="next">Delegate to process incoming web requests.</param>
        /// <param name="logger">ILogger for logging.</param>
        public RequestIdMiddleware(RequestDelegate next, Logging.ILogger logger)
        {
            _next = next ?? throw new ArgumentNullException(nameof(next));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Adds metadata to the Logger configuring requestId and executing webservice.
        /// The X-REQUEST-ID header will be read using its contents as the value if it exists, otherwise a new Guid will be generated.
        /// </summary>
        /// <param name="context">The HttpContext object corresponding to the current HTTP request.</param>
        /// <returns>The task returned by the WebService.</returns>
        public async Task Invoke(HttpContext context)
        {
            // A GUID is generated for every request and thrown away when the header supplies an
            // id.
            var requestId = Guid.NewGuid().ToString();
            // A header that is present but has no values falls back to the GUID; with several
            // values, only the first is used.
            if (context.Request.Headers.TryGetValue(RequestIdHeader, out var headerValue) &&
                headerValue.Any())
            {
                requestId = headerValue.First();
            }

            // Added before calling next so that entries logged by later components carry this id.
            // The id is not written to the response.
            _logger.AddMetadata(RequestIdKey, requestId); // global metadata and service will get it
            await _next.Invoke(context).ConfigureAwait(false);
        }
    }
}
