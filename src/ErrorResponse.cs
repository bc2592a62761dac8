using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Net;
using NationalInstruments.SystemLink.ServiceBase.ErrorHandling;

namespace NationalInstruments.SystemLink.ServiceBase
{
    /// <summary>
    /// A class that generates an HTTP response containing the Skyline standard error response.
    /// </summary>
    internal static class ErrorResponse
    {
        /// <summary>
        /// Creates an HTTP response containing the Skyline standard error response using a service-wide error code.
        /// </summary>
        /// <param name="errorCode">The error code contains the HTTP status code and error message to include in the response body</param>
        /// <returns>An HTTP response containing the Skyline standard error response.</returns>
        public static IActionResult CreateHttpResponse(ErrorCode errorCode)
        {
            var objectResult = new ObjectResult(CreateBaseResponse(errorCode));
            // If the error code has no status, the response falls back to 500.
            objectResult.StatusCode = (int?)errorCode.HttpStatusCode ?? (int)HttpStatusCode.InternalServerError;
            return objectResult;
        }

        /// <summary>
        /// Creates an HTTP response containing the Skyline standard error response using a service-wide error code.
        /// </summary>
        /// <param name="errorCode">The error code contains the HTTP status code and error message to include in the response body</param>
        /// <param name="errors">Additional error information to include in the response body</param>
        /// <returns>An HTTP response containing the Skyline standard error response.</returns>
        public static IActionResult CreateHttpResponse(ErrorCode errorCode, IEnumerable<HttpError> errors)
        {
            // The inner errors sit under the error-code error. The status still comes from
            // errorCode and never from an inner error.
            var error = ErrorBuilder.From(errorCode).WithInnerError(errors).Build();
            var objectResult = new ObjectResult(CreateBaseResponse(error));
            objectResult.StatusCode = (int?)errorCode.HttpStatusCode ?? (int)HttpStatusCode.InternalServerError;
            return objectResult;
        }

        /// <summary>
        /// Creates an HTTP response containing the Skyline standard error response using an error.
        /// </summary>
        /// <param name="error">The error containing the HTTP status code and error message to include in the response body</param>
        /// <returns>An HTTP response containing the Skyline standard error response.</returns>
        public static IActionResult CreateHttpResponse(HttpError error)
        {
            // StatusCode is left unset here. The response gets whatever status MVC applies to an
            // ObjectResult that has none.
            return new ObjectResult(CreateBaseResponse(error));
        }

        /// <summary>
        /// Creates a Skyline standard error response using a service-wide error code.
        /// </summary>
        /// <param name="errorCode">The error code contains the HTTP status code and error message to include in the response body</param>
        /// <returns>A Skyline standard error response.</returns>
        public static BaseResponse CreateBaseResponse(ErrorCode errorCode)
        {
            // Builds a bare error from the code with no args or inner errors attached.
            return CreateBaseResponse(ErrorBuilder.From(errorCode).Build());
        }

        /// <summary>
        /// Creates a Skyline standard error response using an error.
        /// </summary>
        /// <param name="error">The error containing the HTTP status code and error message to include in the response body</param>
        /// <returns>A Skyline standard error response.</returns>
        public static BaseResponse CreateBaseResponse(HttpError error)
        {
            // All overloads wrap through here, so every error body has the same envelope shape.
            return new BaseResponse(){Error = error};
        }
    }
}
