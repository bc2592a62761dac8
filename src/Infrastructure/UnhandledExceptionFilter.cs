namespace NationalInstruments.SystemLink.ServiceBase.Infrastructure
{
    using System;
    using Microsoft.AspNetCore.Mvc.Filters;
    using NationalInstruments.SystemLink.ServiceBase.ErrorHandling;
    using Logging = NationalInstruments.SystemLink.Logging;

    /// <summary>
    /// Handles any unhandled exceptions coming from the web service by logging the information and alerting
    /// the service that an internal server error is being returned.
    /// </summary>
    /// <remarks>
    /// This filter should be registered using the filter configuration within the MvcCore builder pattern.
    /// </remarks>
    public sealed class UnhandledExceptionFilter : IActionFilter
    {
        private readonly Logging.ILogger _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnhandledExceptionFilter"/> class.
        /// </summary>
        /// <param name="logger">The logger for logging.</param>
        public UnhandledExceptionFilter(Logging.ILogger logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <inheritdoc/>
        public void OnActionExecuting(ActionExecutingContext context)
        {
        }

        /// <inheritdoc/>
        public void OnActionExecuted(ActionExecutedContext context)
        {
            // Only exceptions from the action method and from later action filters arrive here;
            // exceptions thrown while the result executes do not.
            if (context.Exception != null)
            {
                // ToString keeps the stack trace for the log, while the client receives only the
                // generic error.
                _logger.LogError(context.Exception.ToString());
                context.Result = ErrorResponse.CreateHttpResponse(SkylineErrorCodes.InternalServiceError);
                // Marking the exception handled stops MVC from rethrowing it and makes MVC use the
                // Result set above.
                context.ExceptionHandled = true;
            }
        }
    }
}
