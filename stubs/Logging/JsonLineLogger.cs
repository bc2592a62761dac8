// Stand-in for the outside Logging library: writes each entry as one JSON line.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace NationalInstruments.SystemLink.Logging
{
    /// <summary>
    /// Writes each entry as one JSON line: its level, its message, every metadata pair added so far
    /// and the properties of the given object.
    /// </summary>
    public class JsonLineLogger : ILogger
    {
        private readonly TextWriter _output;
        private readonly Dictionary<string, string> _metadata = new Dictionary<string, string>();

        /// <summary>Initializes a new instance of the <see cref="JsonLineLogger"/> class.</summary>
        /// <param name="output">Where the lines go, standard output for a service.</param>
        public JsonLineLogger(TextWriter output)
        {
            _output = output;
        }

        /// <inheritdoc/>
        public void LogInfo(string message) => Write("Info", message, null);

        /// <inheritdoc/>
        public void LogInfo(string message, object data) => Write("Info", message, data);

        /// <inheritdoc/>
        public void LogDebug(string message) => Write("Debug", message, null);

        /// <inheritdoc/>
        public void LogDebug(string message, object data) => Write("Debug", message, data);

        /// <inheritdoc/>
        public void LogError(string message) => Write("Error", message, null);

        /// <inheritdoc/>
        public void AddMetadata(string key, string value)
        {
            lock (_metadata)
            {
                _metadata[key] = value;
            }
        }

        private void Write(string level, string message, object data)
        {
            var entry = new Dictionary<string, object> { ["level"] = level, ["message"] = message };
            lock (_metadata)
            {
                foreach (var pair in _metadata)
                {
                    entry[pair.Key] = pair.Value;
                }

                if (data != null)
                {
                    foreach (var property in JsonSerializer.SerializeToElement(data).EnumerateObject())
                    {
                        entry[property.Name] = property.Value;
                    }
                }

                _output.WriteLine(JsonSerializer.Serialize(entry));
                _output.Flush();
            }
        }
    }
}
