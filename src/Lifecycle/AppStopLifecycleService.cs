using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;

namespace NationalInstruments.SystemLink.ServiceBase.Lifecycle
{
    /// <summary>
    /// Reports the service as shutting down for a delay period after the app-stop signal, so that
    /// requests still served meanwhile can see it, then as terminated.
    /// </summary>
    /// <remarks>
    /// The delay is waited in StoppingAsync, which the host calls before it stops any hosted
    /// service, the web server among them, so that the server still answers during the delay.
    /// </remarks>
    public class AppStopLifecycleService : ILifecycleService, IHostedLifecycleService
    {
        private readonly AppStopLifecycleOptions _options;
        private volatile LifecycleStatus _status;

        /// <summary>Initializes a new instance of the <see cref="AppStopLifecycleService"/> class.</summary>
        /// <param name="options">Holds the shutdown delay period.</param>
        public AppStopLifecycleService(AppStopLifecycleOptions options)
        {
            _options = options ?? throw new ArgumentNullException(nameof(options));
        }

        /// <inheritdoc/>
        public LifecycleStatus Status => _status;

        /// <inheritdoc/>
        public Task StartAsync(CancellationToken cancellationToken)
        {
            _status = LifecycleStatus.Running;
            return Task.CompletedTask;
        }

        /// <inheritdoc/>
        public async Task StoppingAsync(CancellationToken cancellationToken)
        {
            _status = LifecycleStatus.ShuttingDown;
            await Task.Delay(_options.ShutdownDelayPeriod, cancellationToken).ConfigureAwait(false);
            _status = LifecycleStatus.Terminated;
        }

        /// <inheritdoc/>
        public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;

        /// <inheritdoc/>
        public Task StartingAsync(CancellationToken cancellationToken) => Task.CompletedTask;

        /// <inheritdoc/>
        public Task StartedAsync(CancellationToken cancellationToken) => Task.CompletedTask;

        /// <inheritdoc/>
        public Task StoppedAsync(CancellationToken cancellationToken) => Task.CompletedTask;
    }
}
