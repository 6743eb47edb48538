/*
 * Checks that InstrumentEventSource.Log.QueryEnd writes one event named QueryEnd whose payload
 * holds its four arguments in order. It does this by enabling a listener on the source named
 * "Keysight-Uxm-Platform-Instrument" at verbose level and queueing every event that listener
 * receives.
 */
using System.Collections.Concurrent;
using System.Diagnostics.Tracing;
using Keysight.Uxm.Platform.Logging;
using Xunit;

namespace Keysight.Uxm.Platform.Tests
{
    public class InstrumentEventSourceTests
    {
        sealed class InstrumentEvents : EventListener
        {
            public readonly ConcurrentQueue<EventWrittenEventArgs> Written = new ConcurrentQueue<EventWrittenEventArgs>();

            protected override void OnEventSourceCreated(EventSource source)
            {
                // OnEventSourceCreated also runs for sources that already exist when the listener
                // is made, so the source is enabled whether or not it was created first.
                if (source.Name == "Keysight-Uxm-Platform-Instrument")
                    this.EnableEvents(source, EventLevel.Verbose);
            }

            protected override void OnEventWritten(EventWrittenEventArgs e) => this.Written.Enqueue(e);
        }

        [Fact]
        public void ListenerReceivesQueryEndWithItsPayload()
        {
            using (var listener = new InstrumentEvents())
            {
                InstrumentEventSource.Log.QueryEnd("localhost", "hislip0", "*IDN?", "Simulated");

                // Fails if no QueryEnd, or more than one, was written while the listener lived;
                // other events of the source are ignored.
                var written = Assert.Single(listener.Written, e => e.EventName == "QueryEnd");
                Assert.Equal(new object[] { "localhost", "hislip0", "*IDN?", "Simulated" }, written.Payload);
            }
        }
    }
}
