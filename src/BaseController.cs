using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using FluentValidation;
using NationalInstruments.SystemLink.Auth;
using NationalInstruments.SystemLink.ServiceBase.ErrorHandling;
using static NationalInstruments.SystemLink.ServiceBase.ErrorHandling.ErrorBuilder;

namespace NationalInstruments.SystemLink.ServiceBase
{
    /// <summary>
    /// Base class for controllers.
    /// <para>
    /// Derived controllers should direct output through one of the Create* functions defined in this class.
    /// </para>
    /// </summary>
    public class BaseController : ControllerBase
    {
        /// <summary>
        /// HttpContext.Items is read under this key. If the value was stored under any other key,
        /// AuthResult is null.
        /// </summary>
        internal const string AuthResultKey = "AuthResult";

        /// <summary>
        /// AuthResult for the current request.  May be null if EnableAuth is false in HostConfig.
        /// </summary>
        protected AuthResult AuthResult => HttpContext.Items.TryGetValue(AuthResultKey, out var authResult) ? (AuthResult)authResult : null;

        /// <summary>
        /// Validate a request object.
        /// </summary>
        /// <typeparam name="T">The type of request.</typeparam>
        /// <param name="request">The request object to validate.</param>
        /// <param name="validator">Used to validate <paramref name="request"/>.</param>
        /// <param name="error">Validation errors encountered, if any.</param>
        /// <returns><see langword="true"/> if validation is successful, otherwise <see langword="false"/>.</returns>
        protected bool Validate<T>(T request, IValidator<T> validator, out HttpError error)
        {
            bool valid;
            // A null request is reported as a malformed JSON body, so the validator is never
            // called with null.
            if (request == null)
            {
                error = From(WebServicesErrorCodes.MalformedJsonRequestBody).Build();
                valid = false;
            }
            else
            {
                var validationResult = validator.Validate(request);
                valid = validationResult.IsValid;
                // error is null exactly when valid is true. Callers may test either one.
                error = valid ? null : ErrorValidator.GetError(validationResult.Errors);
            }
            return valid;
        }

        /// <summary>
        /// Creates an HTTP bad request action result using standard Skyline error formatting. 
        /// </summary>
        /// <returns>Returns an HTTP bad request action result using standard Skyline error formatting.</returns>
        protected IActionResult CreateBadRequestResponse(HttpError error)
        {
            // BadRequest always sets status 400, whatever the error describes.
            var errorResponse = ErrorResponse.CreateBaseResponse(error);
            return BadRequest(errorResponse);
        }

        /// <summary>
        /// Creates an HTTP unauthorized action result using standard Skyline error formatting. 
        /// </summary>
        /// <returns>Returns an HTTP unauthorized action result using standard Skyline error formatting.</returns>
        protected IActionResult CreateUnauthorizedResponse()
        {
            // The body is built from the Unauthorized error code, and the status is always 401.
            var errorResponse = ErrorResponse.CreateBaseResponse(WebServicesErrorCodes.Unauthorized);
            return Unauthorized(errorResponse);
        }

        /// <summary>
        /// Creates an HTTP action result using a standard Skyline error code.
        /// 
        /// The 'errorCode' parameter determines the status code as well as provides an error message
        /// </summary>
        /// <param name="errorCode">The error code containing a status code and error message</param>
        /// <returns>Returns an HTTP action result using a standard Skyline error code</returns>
        protected IActionResult CreateResponse(ErrorCode errorCode)
        {
            return ErrorResponse.CreateHttpResponse(errorCode);
        }

        /// <summary>
        /// Creates an HTTP action result using a standard Skyline error.
        /// </summary>
        /// <param name="error">The error containing a status code and error message</param>
        /// <returns>Returns an HTTP action result using a standard Skyline error</returns>
        protected IActionResult CreateResponse(HttpError error)
        {
            return ErrorResponse.CreateHttpResponse(error);
        }

        /// <summary>
        /// Creates an HTTP action result using a standard Skyline error code containing optional inner error information.
        /// 
        /// The 'errorCode' parameter determines the status code as well as provides an error message
        /// </summary>
        /// <param name="errorCode">The error code containing a status code and error message</param>
        /// <param name="innerErrors">Additional error information to include in the response body</param>
        /// <returns>Returns an HTTP action result using a standard Skyline error code containing inner error information.</returns>
        protected IActionResult CreateResponse(ErrorCode errorCode, IEnumerable<HttpError> innerErrors)
        {
            return ErrorResponse.CreateHttpResponse(errorCode, innerErrors);
        }

        /// <summary>
        /// Creates a standard Skyline "one or more errors occurred" error containing inner error information.
        /// </summary>
        /// <param name="innerErrors">Additional error information to include in the error</param>
        /// <returns>Returns a standard Skyline error containing inner error information.</returns>
        protected HttpError CreateOneOrMoreErrorsOccurredHttpError(IEnumerable<HttpError> innerErrors)
        {
            // Wraps the inner errors under the standard "one or more errors occurred" error
            // without producing an action result. Callers choose the status.
            return OneOrMoreErrorsOccurred(innerErrors).Build();
        }
    }

    /// <summary>
    /// Response envelope. Every error body is an object with a single Error property.
    /// </summary>
    public class BaseResponse
    {
        public HttpError Error { get; set; }

        public override bool Equals(object obj)
        {
            var response = obj as BaseResponse;
            // Equality looks only at Error, using HttpError's value equality. Two responses whose
            // Error is null are equal.
            return response != null &&
                EqualityComparer<HttpError>.Default.Equals(Error, response?.Error);
        }

        public override int GetHashCode()
        {
            // The hash is based only on Error, to match Equals. A null Error contributes 0,
            // leaving just the constant.
            return 2010064793 + EqualityComparer<HttpError>.Default.GetHashCode(Error);
        }
    }
}
