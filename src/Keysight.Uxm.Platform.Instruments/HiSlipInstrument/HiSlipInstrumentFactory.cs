using Keysight.HiSlip.Client;
using Keysight.HiSlip.Client.Instruments;

namespace Keysight.Uxm.Platform.Instruments.HiSlipInstrument
{
    /// <summary>
    /// create Instrument instance
    /// HiSlipSyncInstrument includes all byte level protocol communicational support
    /// additional intrumentation enhancement support come with InstrumentLogger
    /// </summary>
    public class HiSlipInstrumentFactory
    {
        /// <summary>Creates the synchronize instrument.</summary>
        /// <param name="address">The address.</param>
        /// <param name="port">The port.</param>
        /// <param name="device">The device.</param>
        /// <param name="timeParams">The time parameters.</param>
        /// <returns></returns>
        public static ISynchronizedInstrument CreateSyncInstrument(string address, int port, string device, HiSlipTimeParameters timeParams = null)
        {
            // Command instruments default both keep-alive values to 0. Monitors use 3500 and 5000
            // below.
            HiSlipTimeParameters parameters = timeParams ?? new HiSlipTimeParameters { SocketKeepAliveInterval = 0, SocketKeepAliveTimeout = 0 };
            // The logger is the outer layer, so string commands and queries are logged before
            // reaching the driver.
            return new InstrumentLogger(new HiSlipSyncInstrument(new HiSlipDriverSlim(address, port, device, parameters)));
        }

        /// <summary>Creates the instrument monitor.</summary>
        /// <param name="address">The address.</param>
        /// <param name="port">The port.</param>
        /// <param name="device">The device.</param>
        /// <param name="model">The model.</param>
        /// <param name="timeParams">The time parms.</param>
        /// <returns></returns>
        public static IInstrumentMonitor CreateInstrumentMonitor(string address, int port, string device, InstrumentRegisterModel model = null, HiSlipTimeParameters timeParams = null)
        {
            // Each monitor opens its own driver, separate from the command instrument for the same
            // device.
            return
                new HiSlipInstrumentMonitor(
                    new HiSlipDriverSlim(address, port, device, timeParams ?? new HiSlipTimeParameters { SocketKeepAliveInterval = 3500, SocketKeepAliveTimeout = 5000 }),
                    model ?? defatultRegisterModel);
        }

        /// <summary>
        /// Used when no model is passed, so all such monitors share this one instance. Each
        /// relation ties STB with mask 0x80 to one of the two operation registers.
        /// </summary>
        public static InstrumentRegisterModel defatultRegisterModel = new InstrumentRegisterModel(
            new[] { InstrumentRegister.CreateRegister("STB", 0x80), InstrumentRegister.CreateRegister("OPER_COND", 0x2000), InstrumentRegister.CreateRegister("OPER", 0x2000) },
            new[] { new InstrumentRegisterRelation("STB", "OPER_COND", 0x80), new InstrumentRegisterRelation("STB", "OPER", 0x80) });
    }
}
