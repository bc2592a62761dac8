/*
 * Verifies the lifecycle service added by AddLifecycleService through its reported status. It
 * reports Running after start, stays ShuttingDown for its configured delay once stop begins, and
 * reports Terminated when stop finishes. A probe hosted service records the status it sees in its
 * own StopAsync. That shows a later-registered service stops only after the delay has passed.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using NationalInstruments.SystemLink.ServiceBase.Infrastructure;
using NationalInstruments.SystemLink.ServiceBase.Lifecycle;

namespace ServiceBase.Tests
{
    public class LifecycleTests
    {
        /// <summary>Registered after the lifecycle service, so stopped before it, as the web server is.</summary>
        private class ServerProbe : IHostedService
        {
            private readonly ILifecycleService _lifecycle;

            public ServerProbe(ILifecycleService lifecycle) => _lifecycle = lifecycle;

            public LifecycleStatus StatusWhenStopped { get; private set; }

            public Task StartAsync(CancellationToken cancellationToken) => Task.CompletedTask;

            public Task StopAsync(CancellationToken cancellationToken)
            {
                StatusWhenStopped = _lifecycle.Status;
                return Task.CompletedTask;
            }
        }

        [Fact]
        public async Task StatusIsShuttingDownForTheDelayAfterStop()
        {
            using var host = new HostBuilder()
                .ConfigureServices(services => services.AddLifecycleService(TimeSpan.FromSeconds(2)).AddSingleton<ServerProbe>().AddHostedService(c => c.GetService<ServerProbe>()))
                .Build();
            var lifecycle = host.Services.GetRequiredService<ILifecycleService>();

            await host.StartAsync();
            Assert.Equal(LifecycleStatus.Running, lifecycle.Status);

            var stop = host.StopAsync();
            // 100 ms is well inside the two-second delay, so the stop must still be pending here.
            await Task.Delay(100);
            Assert.False(stop.IsCompleted);
            Assert.Equal(LifecycleStatus.ShuttingDown, lifecycle.Status);

            await stop;
            Assert.Equal(LifecycleStatus.Terminated, lifecycle.Status);
            Assert.Equal(LifecycleStatus.Terminated, host.Services.GetRequiredService<ServerProbe>().StatusWhenStopped);
        }
    }
}
