namespace NationalInstruments.SystemLink.ServiceBase.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Text.Json;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Http;

    /// <summary>
    /// Middleware to add nysl.error for well-known HTTP error status codes (401/404).
    /// </summary>
    public class CustomErrorMessageMiddleware
    {
        /// <summary>
        /// Only these status codes get a body; 405 is mapped as well as 401 and 404.
        /// </summary>
        private static Dictionary<int, ErrorHandling.ErrorCode> _customErrorCodes =
            new Dictionary<int, ErrorHandling.ErrorCode>()
            {
                {
                    StatusCodes.Status405MethodNotAllowed,
                    ErrorHandling.WebServicesErrorCodes.MethodNotAllowed
                },
                {
                    StatusCodes.Status404NotFound,
                    ErrorHandling.SkylineErrorCodes.NotFound
                },
                {
                    StatusCodes.Status401Unauthorized,
                    ErrorHandling.WebServicesErrorCodes.Unauthorized
                }
            };

        /// <summary>
        /// Built once and shared. Camel-case names and the HttpError converter shape the body.
        /// </summary>
        private static readonly JsonSerializerOptions _serializerSettings = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            Converters =
            {
                new HttpErrorJsonConverter(),
            },
        };

        private readonly RequestDelegate _next;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomErrorMessageMiddleware"/> class.
        /// </summary>
        /// <param name="next">Delegate to process incoming web requests.</param>
        public CustomErrorMessageMiddleware(RequestDelegate next)
        {
            _next = next ?? throw new ArgumentNullException(nameof(next));
        }

        /// <summary>
        /// Creates a SystemLink HttpError response for well-known Status Codes which corresponds to the HTTP status code.
        /// </summary>
        /// <param name="context">The HttpContext object corresponding to the current HTTP request.</param>
        /// <returns>The task returned by the WebService.</returns>
        public async Task Invoke(HttpContext context)
        {
            // Runs downstream first so that the check sees the final status code.
            await _next.Invoke(context).ConfigureAwait(false);

            var responseStatusCode = context.Response.StatusCode;

            // If downstream has already started the response, the headers are sent and a body may
            // exist, so nothing is added.
            if (!context.Response.HasStarted && _customErrorCodes.TryGetValue(responseStatusCode, out var errorCode))
            {
                // Must be set before WriteAsync, which starts the response.
                context.Response.ContentType = "application/json";
                var serializedBody = CreateSerializedResponse(errorCode);
                await context.Response.WriteAsync(serializedBody).ConfigureAwait(false);
            }
        }

        private static string CreateSerializedResponse(ErrorHandling.ErrorCode errorCode)
        {
#pragma warning disable CS0618 // Type or member is obsolete
            // The body depends only on the ErrorCode, so a given status code always produces the
            // same JSON.
            return Serialize(ErrorResponse.CreateBaseResponse(errorCode));
#pragma warning restore CS0618 // Type or member is obsolete
        }

        private static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj, _serializerSettings);
        }
    }
}
