/*
 * Decorates a wrapped instrument by forwarding every ISynchronizedInstrument member to it. Before
 * each string command or query is sent, it writes a debug trace entry prefixed with the bracketed
 * address. Byte-array queries, connection calls and the Disconnected event pass through without
 * logging. Dispose disposes the wrapped instrument, so the logger owns it.
 */
using System;
using Keysight.HiSlip.Client.Instruments;
using Keysight.Uxm.Platform.Logging;

namespace Keysight.Uxm.Platform.Instruments.HiSlipInstrument
{
    /// <summary>
    /// Instrument logger to support logging for sub function instrument
    /// This is a legacy support wraper which could be stripped off for production code
    /// </summary>
    /// <seealso cref="Keysight.HiSlip.Client.Instruments.ISynchronizedInstrument" />
    public class InstrumentLogger : ISynchronizedInstrument
    {
        readonly ISynchronizedInstrument instrument;
        readonly System.Diagnostics.TraceSource Logger;

        /// <summary>
        /// Chains to the two-argument constructor with the trace source name HiSlipInstrument.
        /// </summary>
        public InstrumentLogger(ISynchronizedInstrument instrument)
            : this(instrument, "HiSlipInstrument")
        {
        }

        public InstrumentLogger(ISynchronizedInstrument instrument, string logName)
        {
            this.instrument = instrument;
            this.Logger = TraceManager.Create(logName, false);
        }

        #region implemented abstract members of Instrument

        public string Address
        {
            get { return this.instrument.Address; }
        }

        public string Device { get { return instrument.Device; } }

        public bool Connected { get { return instrument.Connected; } }

        public event EventHandler Disconnected
        {
            add
            {
                this.instrument.Disconnected += value;
            }
            remove
            {
                this.instrument.Disconnected -= value;
            }
        }

        public void Command(string command)
        {
            // The entry is written before the call, so a command that fails is still logged; for
            // example, address "B1" with "*RST" gives "[B1] *RST".
            Logger.Debug("[" + Address + "] " + command);
            this.instrument.Command(command);
        }

        public void Command(string command, int timeOut)
        {
            Logger.Debug("[" + Address + "] " + command);
            this.instrument.Command(command, timeOut);
        }

        public string Query(string query)
        {
            Logger.Debug("[" + Address + "] " + query);

            return this.instrument.Query(query);
        }

        public string Query(string query, int timeOut)
        {
            Logger.Debug("[" + Address + "] " + query);

            return this.instrument.Query(query, timeOut);
        }

        public string Query(byte[] query)
        {
            // Raw byte queries are forwarded without a log entry.
            return this.instrument.Query(query);
        }

        public string Query(byte[] query, int timeOut)
        {
            return this.instrument.Query(query, timeOut);
        }

        public void Connect()
        {
            this.instrument.Connect();
        }

        public void Disconnect()
        {
            this.instrument.Disconnect();
        }

        public void Dispose()
        {
            instrument.Dispose();
        }

        public Object Clone()
        {
            // Makes a shallow copy: the clone shares the wrapped instrument and trace source, so
            // disposing either object disposes the instrument that both use.
            return MemberwiseClone();
        }

        #endregion implemented abstract members of Instrument
    }
}
