using System.Diagnostics;
using System.IO;
using Keysight.HiSlip.Client.Instruments;
using Keysight.Uxm.Boards;
using Keysight.Uxm.Platform.Boards;
using Keysight.Uxm.Platform.Instruments.Bootstrap;
using Keysight.Uxm.Platform.Instruments.HiSlipInstrument;
using Unity;
using Xunit;

namespace Keysight.Uxm.Platform.Tests
{
    public class InstrumentTests : IClassFixture<SimulatorFixture>
    {
        [Fact]
        public void FactoryInstrumentCommandsQueriesAndLogs()
        {
            var log = new StringWriter();
            var listener = new TextWriterTraceListener(log);
            // The listener is removed in finally so it does not outlive this test, even when an
            // assertion fails.
            Trace.Listeners.Add(listener);
            try
            {
                using (var instrument = HiSlipInstrumentFactory.CreateSyncInstrument("localhost", 4880, "hislip0"))
                {
                    instrument.Command("FREQ 1E9");

                    // The lower-case query finds the value set by FREQ because the simulator keeps
                    // each device's settings case-insensitively and stores "1E9" exactly as sent.
                    Assert.Equal("1E9", instrument.Query("freq?"));
                }
                Assert.Contains("[localhost] freq?", log.ToString());
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
        }

        [Fact]
        public void BoardManagerIsOneSingletonThatPoolsPerDeviceAndClosesOnDispose()
        {
            var disconnected = false;
            ISynchronizedInstrument instrument;
            using (var container = new UnityContainer())
            {
                container.LoadInstrumentManager(new[] { "localhost" });
                var manager = container.Resolve<IBoardInstrumentManager>("localhost");

                Assert.Same(manager, container.Resolve<IBoardInstrumentManager>("localhost"));
                instrument = manager.GetInstrument("hislip0");
                Assert.Same(instrument, manager.GetInstrument("hislip0"));
                Assert.NotSame(instrument, manager.GetInstrument("hislip1"));
                Assert.Same(manager.GetMonitor("hislip0"), manager.GetMonitor("hislip0"));
                Assert.NotSame(manager.GetMonitor("hislip0"), manager.GetMonitor("hislip1"));

                // The accessor is reached only through this handler; the flag it sets is checked
                // once the container has been disposed.
                new InstrumentAccessor("hislip0", manager).Disconnected += (sender, e) => disconnected = true;
                Assert.StartsWith("Simulated,Instrument,hislip0", instrument.Query("*IDN?"));
                Assert.True(instrument.Connected);
            }

            // Checked after the using block: disposing the container is expected to leave the
            // pooled instrument disconnected and to raise the accessor's Disconnected.
            Assert.False(instrument.Connected);
            Assert.True(disconnected);
        }

        [Fact]
        public void InstrumentBaseDrivesABoardDeviceThroughAnAccessor()
        {
            using (var container = new UnityContainer())
            {
                container.LoadInstrumentManager(new[] { "localhost" });
                var accessor = new InstrumentAccessor("hislip0", container.Resolve<IBoardInstrumentManager>("localhost"));
                var instrument = new InstrumentBase(accessor);

                Assert.Equal("Simulated,Instrument,hislip0,1.0", instrument.GetIDN());
                instrument.Connect();
                Assert.True(instrument.Connected);
                // The simulator stores the text after the first space, so 8 is what StatusOperCond
                // is expected to read back. The 0 after Reset matches the simulator, which clears
                // a device's settings on *RST and answers "0" for a setting it doesn't hold.
                accessor.Command("STATus:OPER:COND 8");
                Assert.Equal(8u, instrument.StatusOperCond);
                instrument.Reset();
                Assert.Equal(0u, instrument.StatusOperCond);
                instrument.Dispose();
            }
        }
    }
}
