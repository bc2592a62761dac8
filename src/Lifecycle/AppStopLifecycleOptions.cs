using System;

namespace NationalInstruments.SystemLink.ServiceBase.Lifecycle
{
    /// <summary>Options of the <see cref="AppStopLifecycleService"/>.</summary>
    public class AppStopLifecycleOptions
    {
        /// <summary>Initializes a new instance of the <see cref="AppStopLifecycleOptions"/> class.</summary>
        /// <param name="shutdownDelayPeriod">How long to wait after an app-stop signal before performing shutdown.</param>
        public AppStopLifecycleOptions(TimeSpan shutdownDelayPeriod)
        {
            ShutdownDelayPeriod = shutdownDelayPeriod;
        }

        /// <summary>Gets how long to wait after an app-stop signal before performing shutdown.</summary>
        public TimeSpan ShutdownDelayPeriod { get; }
    }
}
