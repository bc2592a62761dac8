using System.Net;

namespace NationalInstruments.SystemLink.ServiceBase.ErrorHandling
{
    /// <summary>Single source for error code values throughout web services APIs.</summary>
    public static class WebServicesErrorCodes
    {
        /// <summary>Method '{0}' not allowed.</summary>
        public static readonly ErrorCode MethodNotAllowed =
            ErrorCode.Register("SkylineWebServices", "MethodNotAllowed", "Method '{0}' not allowed.", HttpStatusCode.MethodNotAllowed, -252200);

        /// <summary>Skip must be a positive integer.</summary>
        public static readonly ErrorCode SkipMustBePositive =
            ErrorCode.Register("SkylineWebServices", "SkipMustBePositive", "Skip must be a positive integer.", HttpStatusCode.BadRequest, -252201);

        /// <summary>Take must be a positive integer.</summary>
        public static readonly ErrorCode TakeMustBePositive =
            ErrorCode.Register("SkylineWebServices", "TakeMustBePositive", "Take must be a positive integer.", HttpStatusCode.BadRequest, -252202);

        /// <summary>Malformed property: {0}.</summary>
        public static readonly ErrorCode MalformedProperty =
            ErrorCode.Register("SkylineWebServices", "MalformedProperty", "Malformed property: {0}.", HttpStatusCode.BadRequest, -252203);

        /// <summary>Malformed JSON request body.</summary>
        public static readonly ErrorCode MalformedJsonRequestBody =
            ErrorCode.Register("SkylineWebServices", "MalformedJsonRequestBody", "Malformed JSON request body.", HttpStatusCode.BadRequest, -252204);

        /// <summary>Missing required JSON key: '{0}'.</summary>
        public static readonly ErrorCode MissingRequiredJsonKey =
            ErrorCode.Register("SkylineWebServices", "MissingRequiredJsonKey", "Missing required JSON key: '{0}'.", HttpStatusCode.BadRequest, -252205);

        /// <summary>Invalid JSON value for key '{0}'.</summary>
        public static readonly ErrorCode InvalidJsonValueForKey =
            ErrorCode.Register("SkylineWebServices", "InvalidJsonValueForKey", "Invalid JSON value for key '{0}'.", HttpStatusCode.BadRequest, -252206);

        /// <summary>Invalid JSON data type for key '{0}'.</summary>
        public static readonly ErrorCode InvalidJsonDataTypeForKey =
            ErrorCode.Register("SkylineWebServices", "InvalidJsonDataTypeForKey", "Invalid JSON data type for key '{0}'.", HttpStatusCode.BadRequest, -252207);

        /// <summary>No query parameter specified.</summary>
        public static readonly ErrorCode NoQueryParameterSpecified =
            ErrorCode.Register("SkylineWebServices", "NoQueryParameterSpecified", "No query parameter specified.", HttpStatusCode.BadRequest, -252208);

        /// <summary>Unknown query parameter: {0}.</summary>
        public static readonly ErrorCode UnknownQueryParameter =
            ErrorCode.Register("SkylineWebServices", "UnknownQueryParameter", "Unknown query parameter: {0}.", HttpStatusCode.BadRequest, -252209);

        /// <summary>Invalid '{0}' query parameter.</summary>
        public static readonly ErrorCode InvalidQueryParameter =
            ErrorCode.Register("SkylineWebServices", "InvalidQueryParameter", "Invalid '{0}' query parameter.", HttpStatusCode.BadRequest, -252210);

        /// <summary>Must select a file for upload.</summary>
        public static readonly ErrorCode MustSelectAFileForUpload =
            ErrorCode.Register("SkylineWebServices", "MustSelectAFileForUpload", "Must select a file for upload.", HttpStatusCode.BadRequest, -252211);

        /// <summary>Empty request body.</summary>
        public static readonly ErrorCode EmptyRequestBody =
            ErrorCode.Register("SkylineWebServices", "EmptyRequestBody", "Empty request body.", HttpStatusCode.BadRequest, -252212);

        /// <summary>Invalid JSON data type for element in key '{0}'.</summary>
        public static readonly ErrorCode InvalidJsonDataTypeForElementInKey =
            ErrorCode.Register("SkylineWebServices", "InvalidJsonDataTypeForElementInKey", "Invalid JSON data type for element in key '{0}'.", HttpStatusCode.BadRequest, -252213);

        /// <summary>Invalid JSON value for element in key '{0}'.</summary>
        public static readonly ErrorCode InvalidJsonValueForElementInKey =
            ErrorCode.Register("SkylineWebServices", "InvalidJsonValueForElementInKey", "Invalid JSON value for element in key '{0}'.", HttpStatusCode.BadRequest, -252214);

        /// <summary>At least one element must be provided in the JSON array '{0}'.</summary>
        public static readonly ErrorCode NoElementsInJsonArray =
            ErrorCode.Register("SkylineWebServices", "NoElementsInJsonArray", "At least one element must be provided in the JSON array '{0}'.", HttpStatusCode.BadRequest, -252215);

        /// <summary>An error occurred while parsing the JSON request body: '{0}'.</summary>
        public static readonly ErrorCode ErrorParsingRequest =
            ErrorCode.Register("SkylineWebServices", "ErrorParsingRequest", "An error occurred while parsing the JSON request body: '{0}'.", HttpStatusCode.BadRequest, -252216);

        /// <summary>The requested URI was not found.</summary>
        public static readonly ErrorCode NotFound =
            ErrorCode.Register("SkylineWebServices", "NotFound", "The requested URI was not found.", HttpStatusCode.NotFound, -252217);

        /// <summary>Invalid value for query parameter: '{0}'.</summary>
        public static readonly ErrorCode InvalidValueForQueryParameter =
            ErrorCode.Register("SkylineWebServices", "InvalidValueForQueryParameter", "Invalid value for query parameter: '{0}'.", HttpStatusCode.BadRequest, -252218);

        /// <summary>The handler for the requested URI is not available.</summary>
        public static readonly ErrorCode MissingHandlerForUri =
            ErrorCode.Register("SkylineWebServices", "MissingHandlerForUri", "The handler for the requested URI is not available.", HttpStatusCode.ServiceUnavailable, -252219);

        /// <summary>The handler for the requested URI is invalid.</summary>
        public static readonly ErrorCode InvalidHandlerForUri =
            ErrorCode.Register("SkylineWebServices", "InvalidHandlerForUri", "The handler for the requested URI is invalid.", HttpStatusCode.ServiceUnavailable, -252220);

        /// <summary>Missing required URI parameter: '{0}'.</summary>
        public static readonly ErrorCode MissingRequiredUriParameter =
            ErrorCode.Register("SkylineWebServices", "MissingRequiredUriParameter", "Missing required URI parameter: '{0}'.", HttpStatusCode.BadRequest, -252221);

        /// <summary>Unexpected multipart/form-data request body.</summary>
        public static readonly ErrorCode UnexpectedMultipartBody =
            ErrorCode.Register("SkylineWebServices", "UnexpectedMultipartBody", "Unexpected multipart/form-data request body.", HttpStatusCode.BadRequest, -252222);

        /// <summary>Time out reading request body.</summary>
        public static readonly ErrorCode TimeoutReadingRequest =
            ErrorCode.Register("SkylineWebServices", "TimeoutReadingRequest", "Time out reading request body.", HttpStatusCode.GatewayTimeout, -252223);

        /// <summary>Time out writing response body.</summary>
        public static readonly ErrorCode TimeoutSendingResponse =
            ErrorCode.Register("SkylineWebServices", "TimeoutSendingResponse", "Time out writing response body.", HttpStatusCode.GatewayTimeout, -252224);

        /// <summary>Error handling request.</summary>
        public static readonly ErrorCode ErrorHandlingRequest =
            ErrorCode.Register("SkylineWebServices", "ErrorHandlingRequest", "Error handling request.", HttpStatusCode.InternalServerError, -252225);

        /// <summary>Malformed UTF-8 request body.</summary>
        public static readonly ErrorCode MalformedRequestEncoding =
            ErrorCode.Register("SkylineWebServices", "MalformedRequestEncoding", "Malformed UTF-8 request body.", HttpStatusCode.BadRequest, -252226);

        /// <summary>HTTP stream was aborted.</summary>
        public static readonly ErrorCode HttpStreamAborted =
            ErrorCode.Register("SkylineWebServices", "HttpStreamAborted", "HTTP stream was aborted.", HttpStatusCode.ServiceUnavailable, -252227);

        /// <summary>HTTP request data is too large to buffer.</summary>
        public static readonly ErrorCode RequestDataTooLarge =
            ErrorCode.Register("SkylineWebServices", "RequestDataTooLarge", "HTTP request data is too large to buffer.", HttpStatusCode.RequestEntityTooLarge, -252228);

        /// <summary>User is not authorized.</summary>
        public static readonly ErrorCode Unauthorized =
            ErrorCode.Register("SkylineWebServices", "Unauthorized", "User is not authorized.", HttpStatusCode.Unauthorized, -252229);
    }
}
