namespace NationalInstruments.SystemLink.ServiceBase.Infrastructure
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Http;

    /// <summary>
    /// Middleware for adding Cors to request.
    /// </summary>
    public class CorsMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly bool _sendCorsHeaders;

        /// <summary>
        /// Initializes a new instance of the <see cref="CorsMiddleware"/> class.
        /// </summary>
        /// <param name="next">Delegate to process incoming web requests.</param>
        /// <param name="sendCorsHeaders">Whether the cors headers should be sent in the response.</param>
        public CorsMiddleware(RequestDelegate next, bool sendCorsHeaders)
        {
            _next = next ?? throw new ArgumentNullException(nameof(next));
            _sendCorsHeaders = sendCorsHeaders;
        }

        /// <summary>
        /// Adds Cors headers to response.
        /// </summary>
        /// <param name="context">The HttpContext object corresponding to the current HTTP request.</param>
        /// <returns>The task returned by the WebService.</returns>
        public async Task Invoke(HttpContext context)
        {
            // Only the first origin value is used, and it is echoed back as the allowed origin.
            if (_sendCorsHeaders && context.Request.Headers.TryGetValue("origin", out var origin) && origin.Any())
            {
                var incomingOrigin = origin.First();
                // Headers are set before calling next because they cannot be changed once the
                // response has started.
                context.Response.Headers["Access-Control-Allow-Origin"] = incomingOrigin;
                context.Response.Headers["Access-Control-Allow-Headers"] = "Authorization, Content-Type, Accept, Origin, User-Agent, DNT, Cache-Control, X-Mx-ReqToken, Keep-Alive, X-Requested-With, If-Modified-Since, X-CSRF-Token, X-NI-API-Key, X-Request-Id";
                context.Response.Headers["Access-Control-Allow-Methods"] = "GET, PUT, POST, DELETE, HEAD, OPTIONS";
            }

            // Every OPTIONS request ends here with status 200 and body 'OK', even when CORS
            // headers are turned off; later middleware and controllers never see it.
            if (string.Equals(context.Request.Method, HttpMethods.Options, StringComparison.OrdinalIgnoreCase))
            {
                context.Response.StatusCode = StatusCodes.Status200OK;
                await context.Response.WriteAsync("OK");
            }
            else
            {
                await _next.Invoke(context).ConfigureAwait(false);
            }
        }
    }
}
