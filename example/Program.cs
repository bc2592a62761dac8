/*
 * Builds and runs the example web service: a JSON-line logger on standard output, API-key sign-in
 * from the ApiKeys section, controllers with the error and double converters, the lifecycle
 * service and per-user throttling, then the request pipeline.
 */
using NationalInstruments.SystemLink.Auth;
using NationalInstruments.SystemLink.ServiceBase;
using NationalInstruments.SystemLink.ServiceBase.Infrastructure;
using NationalInstruments.SystemLink.ServiceBase.Throttling;
using Example;
using Logging = NationalInstruments.SystemLink.Logging;

var builder = WebApplication.CreateBuilder(args);

// One logger instance is both registered and handed to the invalid-model-state response, so both
// write through the same writer.
var logger = new Logging.JsonLineLogger(Console.Out);
builder.Services.AddSingleton<Logging.ILogger>(logger);
builder.Services.AddSingleton(new SignInService(builder.Configuration.GetSection("ApiKeys").Get<Dictionary<string, string>>()));
builder.Services.AddAuthentication("API Key").AddApiKeySupport();
builder.Services
    .AddControllers(options => options.Filters.Add<UnhandledExceptionFilter>())
    .AddJsonOptions(options =>
    {
        options.JsonSerializerOptions.Converters.Add(new HttpErrorJsonConverter());
        options.JsonSerializerOptions.Converters.Add(new DoubleJsonConverter());
    })
    .UseCustomInvalidModelStateResponse(logger);
builder.Services.AddLifecycleService(builder.Configuration.GetValue<TimeSpan>("ShutdownDelayPeriod"));
builder.Services.AddSingleton<IThrottleStore, InMemoryThrottleStore>();
builder.Services.AddSingleton<IThrottleStrategy, UserThrottleStrategy>();

var app = builder.Build();
app.UseRequestId();
app.UseRequestLogging();
app.UseFullRequestLogging();
app.UseCors(true);
app.UseCustomErrorMessage();
app.UseDefaultContentTypeIfNoneProvided();
app.UseAuthentication();
// Throttling must follow authentication: it reads the AuthResult the API-key handler stores, and
// without it every key would be null and nothing throttled.
app.UseThrottling();
app.MapControllers();
app.Run();
