using System;
using InstrumentSimulator;

namespace Keysight.Uxm.Platform.Tests
{
    /// <summary>One instrument stand-in on 127.0.0.1:4880, the port the bootstrap fixes, for the tests that reach it</summary>
    public sealed class SimulatorFixture : IDisposable
    {
        /// <summary>
        /// The default port 4880, the one the tests address directly.
        /// </summary>
        readonly HiSlipServer server = new HiSlipServer();

        public SimulatorFixture() => this.server.Start();

        public void Dispose() => this.server.Stop();
    }
}
