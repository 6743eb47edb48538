using System.Diagnostics;

namespace Keysight.Uxm.Platform.Logging
{
    /// <summary>
    /// Creates the trace sources of the platform
    /// </summary>
    public static class TraceManager
    {
        /// <summary>Creates a trace source that lets every level through to the listeners of <see cref="Trace.Listeners" /></summary>
        /// <param name="name">The source name.</param>
        /// <param name="writeToConsole">Also writes to the console when set.</param>
        /// <returns></returns>
        public static TraceSource Create(string name, bool writeToConsole)
        {
            var source = new TraceSource(name, SourceLevels.All);
            // A new TraceSource starts with the DefaultTraceListener; clearing it sends output
            // only to the listeners copied next.
            source.Listeners.Clear();
            // Copies the listeners present now; a listener added to Trace.Listeners later never
            // reaches this source.
            source.Listeners.AddRange(Trace.Listeners);
            if (writeToConsole)
                source.Listeners.Add(new ConsoleTraceListener());
            return source;
        }

        /// <summary>Traces the message as a verbose event</summary>
        public static void Debug(this TraceSource source, string message)
        {
            source.TraceEvent(TraceEventType.Verbose, 0, message);
        }
    }
}
