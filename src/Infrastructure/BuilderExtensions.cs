namespace NationalInstruments.SystemLink.ServiceBase.Infrastructure
{
    using System;
    using System.Linq;
    using Microsoft.AspNetCore.Builder;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.DependencyInjection;
    using NationalInstruments.SystemLink.ServiceBase.ErrorHandling;
    using NationalInstruments.SystemLink.ServiceBase.Lifecycle;

    using Logging = NationalInstruments.SystemLink.Logging;

    /// <summary>
    /// Provides extension methods for WebServices related builders.
    /// </summary>
    public static class BuilderExtensions
    {
        /// <summary>
        /// Adds support to generate <see cref="RequestIdKey"/> for each request.
        /// </summary>
        /// <param name="builder">The Builder object to configure.</param>
        /// <returns>The Builder object to configure.</returns>
        public static Microsoft.AspNetCore.Builder.IApplicationBuilder UseRequestId(this Microsoft.AspNetCore.Builder.IApplicationBuilder builder)
        {
            // Middleware runs in the order of the Use calls, so entries logged before this
            // middleware runs do not carry the current request's id.
            return builder.UseMiddleware<RequestIdMiddleware>();
        }

        /// <summary>
        /// Adds support to send custom error message for well-known HTTP error status codes (401/404).
        /// </summary>
        /// <param name="builder">The Builder object to configure.</param>
        /// <returns>The Builder object to configure.</returns>
        public static Microsoft.AspNetCore.Builder.IApplicationBuilder UseCustomErrorMessage(this Microsoft.AspNetCore.Builder.IApplicationBuilder builder)
        {
            // This middleware writes its body after later components return, so it must be added
            // before the components that set 401, 404 or 405.
            return builder.UseMiddleware<CustomErrorMessageMiddleware>();
        }

        /// <summary>
        /// Adds support to provide a default Content Type to requests that don't have one.
        /// </summary>
        /// <param name="builder">The Builder object to configure.</param>
        /// <returns>The Builder object to configure.</returns>
        public static Microsoft.AspNetCore.Builder.IApplicationBuilder UseDefaultContentTypeIfNoneProvided(this Microsoft.AspNetCore.Builder.IApplicationBuilder builder)
        {
            // Has to be added before MVC so that model binding already sees the default content
            // type.
            return builder.UseMiddleware<ContentTypeMiddleware>();
        }

        /// <summary>
        /// Adds request and response logging capability to a web service.
        /// </summary>
        /// <param name="builder">The Builder object to configure.</param>
        /// <returns>The Builder object to configure.</returns>
        public static Microsoft.AspNetCore.Builder.IApplicationBuilder UseRequestLogging(this Microsoft.AspNetCore.Builder.IApplicationBuilder builder)
        {
            return builder.UseMiddleware<RequestLoggingMiddleware>();
        }

        /// <summary>
        /// Adds support for throttling for a web service.
        /// </summary>
        /// <param name="builder">The Builder object to configure.</param>
        /// <returns>The Builder object to configure.</returns>
        public static Microsoft.AspNetCore.Builder.IApplicationBuilder UseThrottling(this Microsoft.AspNetCore.Builder.IApplicationBuilder builder)
        {
            return builder.UseMiddleware<Throttling.ThrottlingMiddleware>();
        }

        /// <summary>
        /// Adds support for CORS for a web service.
        /// </summary>
        /// <param name="builder">The Builder object to configure.</param>
        /// <param name="sendCorsHeaders">Whether the CORS headers should be included in the response.</param>
        /// <returns>The Builder object to configure.</returns>
        public static Microsoft.AspNetCore.Builder.IApplicationBuilder UseCors(this Microsoft.AspNetCore.Builder.IApplicationBuilder builder, bool sendCorsHeaders)
        {
            // sendCorsHeaders is passed to the middleware constructor. OPTIONS requests are
            // answered there whatever its value and never reach later components.
            return builder.UseMiddleware<CorsMiddleware>(sendCorsHeaders);
        }

        /// <summary>
        /// Enables API Key support for a web service.
        /// </summary>
        /// <param name="authenticationBuilder">The Authentication Builder object to configure.</param>
        /// <returns>The Authentication Builder object to configure.</returns>
        public static Microsoft.AspNetCore.Authentication.AuthenticationBuilder AddApiKeySupport(this Microsoft.AspNetCore.Authentication.AuthenticationBuilder authenticationBuilder)
        {
            // Registers the scheme under the name 'API Key' with default options; authorization
            // has to refer to that exact name.
            return authenticationBuilder.AddScheme<ApiKeyAuthenticationOptions, ApiKeyAuthenticationHandler>("API Key", options => { });
        }

        /// <summary>
        /// Adds support for request logging for a web service.
        /// </summary>
        /// <param name="builder">The Builder object to configure.</param>
        /// <returns>The Builder object to configure.</returns>
        public static Microsoft.AspNetCore.Builder.IApplicationBuilder UseFullRequestLogging(this Microsoft.AspNetCore.Builder.IApplicationBuilder builder)
        {
            // Reads each request body fully into memory so it can be logged.
            return builder.UseMiddleware<FullRequestLoggingMiddleware>();
        }

        /// <summary>
        /// Configures invalid ModelState responses to use json for its response rather than ProblemDetails.
        /// Ex.  invalid model state returns application/problem+json by default.
        /// </summary>
        /// <param name="builder">The Builder object to configure.</param>
        /// <param name="logger">ILogger object used in the scenario Model State is invalid.</param>
        /// <returns>The Builder object to configure.</returns>
        public static IMvcBuilder UseCustomInvalidModelStateResponse(this IMvcBuilder builder, Logging.ILogger logger)
        {
            // Replaces the default application/problem+json response for invalid model state.
            return builder.ConfigureApiBehaviorOptions(GetApiBehaviorOptions(logger));
        }

        /// <summary>
        /// Add a lifecycle service for performing an application shutdown.
        /// </summary>
        /// <param name="services">The services listing to configure.</param>
        /// <param name="shutdownDelayPeriod">The TimeSpan for how long to wait after an app-stop signal before performing shutdown.</param>
        /// <returns>The services listing to configure.</returns>
        public static IServiceCollection AddLifecycleService(this IServiceCollection services, TimeSpan shutdownDelayPeriod)
        {
            services.AddSingleton(new AppStopLifecycleOptions(shutdownDelayPeriod));
            services.AddSingleton<ILifecycleService, AppStopLifecycleService>();
            // Resolved through ILifecycleService so that the hosted service and the injected
            // ILifecycleService are the same singleton rather than two separate instances.
            services.AddHostedService(container => container.GetService<ILifecycleService>() as AppStopLifecycleService);

            return services;
        }

        private static Action<ApiBehaviorOptions> GetApiBehaviorOptions(Logging.ILogger logger)
        {
            return options =>
            {
                // Status code should already be set to 400
                options.InvalidModelStateResponseFactory = context => CreateMalformedJsonRequestBodyResponse(context, logger);
            };
        }

        private static BadRequestObjectResult CreateMalformedJsonRequestBodyResponse(ActionContext context, Logging.ILogger logger)
        {
            // Flattens every error of every field into one string, one error per line; two fields
            // with one error each give 'a\nb'. The string is only logged and never sent to the
            // client.
            var expandedErrorMessage = string.Join("\n", context.ModelState.Values.Select(v => string.Join("\n", v.Errors.Select(err => err.ErrorMessage))));
            logger.LogDebug("Errors found while validating Model: " + expandedErrorMessage);
            // The client gets only the generic MalformedJsonRequestBody error.
            var errorResponse = ErrorResponse.CreateBaseResponse(WebServicesErrorCodes.MalformedJsonRequestBody);
            return new BadRequestObjectResult(errorResponse)
            {
                ContentTypes = { "application/json" },
            };
        }
    }
}
