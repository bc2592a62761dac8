// Stand-in for the outside Logging library: only the members that the library calls.
namespace NationalInstruments.SystemLink.Logging
{
    /// <summary>Writes log entries, each carrying the metadata added so far.</summary>
    public interface ILogger
    {
        /// <summary>Logs a message at the Info level.</summary>
        void LogInfo(string message);

        /// <summary>Logs a message at the Info level with the properties of <paramref name="data"/>.</summary>
        void LogInfo(string message, object data);

        /// <summary>Logs a message at the Debug level.</summary>
        void LogDebug(string message);

        /// <summary>Logs a message at the Debug level with the properties of <paramref name="data"/>.</summary>
        void LogDebug(string message, object data);

        /// <summary>Logs a message at the Error level.</summary>
        void LogError(string message);

        /// <summary>Adds a pair to every later entry, replacing the value of a key already added.</summary>
        void AddMetadata(string key, string value);
    }
}
