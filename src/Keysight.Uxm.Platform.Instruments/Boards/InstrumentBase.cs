/*
 * Wraps a synchronized instrument with SCPI-level helpers for identity, reset and the status
 * condition registers. The wrapped instrument is held until Dispose swaps it for null. After that,
 * every member that goes through Instrument throws ObjectDisposedException.
 */
using System;
using System.Threading;
using Keysight.HiSlip.Client.Instruments;
using Keysight.HiSlip.Client.Scpi;

namespace Keysight.Uxm.Platform.Boards
{
    public class InstrumentBase : IInstrumentBase
    {
        protected ISynchronizedInstrument privateInstrument;

        protected ISynchronizedInstrument Instrument
        {
            get
            {
                return this.privateInstrument ?? throw new ObjectDisposedException(this.GetType().ToString());
            }
        }

        /// <summary>Initializes a new instance of the <see cref="InstrumentBase" /> class.</summary>
        /// <param name="instrument">The instrument.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public InstrumentBase(ISynchronizedInstrument instrument)
        {
            this.privateInstrument = instrument ?? throw new ArgumentNullException(nameof(instrument));
        }

        public string Address => this.Instrument.Address;

        public bool Connected => this.Instrument.Connected;

        #region IInstrument Support

        public void Connect() => this.Instrument.Connect();

        public void Disconnect() => this.Instrument.Disconnect();

        /// <summary>
        /// Interlocked.Exchange ensures that only the first Dispose, even across threads, receives
        /// the instrument and disposes it; later calls get null and do nothing.
        /// </summary>
        public void Dispose() => Interlocked.Exchange(ref this.privateInstrument, null)?.Dispose();

        public virtual void Reset()
        {
            try
            {
                // Timeouts during *RST are swallowed, whether they arrive as an SCPIException with
                // reason Timeout or as a TimeoutException; all other errors still propagate.
                this.Instrument.Command("*RST");
            }
            catch (SCPIException ex) when (ex.Reason == SCPIDriverError.Timeout)
            {
            }
            catch (TimeoutException)
            {
            }
        }

        public string GetIDN() => this.Instrument.Query("*IDN?");

        #endregion IInstrument Support

        #region Operational Support

        /// <summary>read Operational register for further monitoring analysis</summary>
        public uint StatusOperCond => uint.Parse(this.Instrument.Query("STATus:OPER:COND?"));

        /// <summary>
        /// Parses the reply as an unsigned integer, so "8192" gives 8192. A non-numeric reply
        /// throws FormatException, and a negative one throws OverflowException.
        /// </summary>
        public uint StatusQuesCond => uint.Parse(this.Instrument.Query("STATus:QUES:COND?"));

        #endregion Operational Support
    }
}
