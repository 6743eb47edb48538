/*
 * Presents one device of a board as an ISynchronizedInstrument without holding a connection
 * itself. Every operation asks the board manager for the device's instrument, forwards the call,
 * and calls ReleaseInstrument in a finally block, so the release runs even when the call throws.
 * Address starts as the board name, and Device is fixed at construction. Disposing the accessor
 * leaves the managed instrument alone, because its lifetime belongs to the manager.
 */
using System;
using Keysight.HiSlip.Client.Instruments;

namespace Keysight.Uxm.Boards
{
    /// <summary>
    /// Instrument Accessor that fetches the board instrument for each operation and releases it afterwards
    /// </summary>
    public class InstrumentAccessor : ISynchronizedInstrument
    {
        readonly IBoardInstrumentManager boardInstrumentManager;

        public string Address
        {
            get;
            set;
        }

        public string Device { get; }

        public InstrumentAccessor(string instrument, IBoardInstrumentManager manager)
        {
            this.boardInstrumentManager = manager;
            this.Device = instrument;
            // Address is set to the board name taken from the manager, not to an address of the
            // device itself; the setter can overwrite it later.
            this.Address = manager.SourceBoard;
        }

        public void Command(string command, int timeOut)
        {
            try
            {
                // GetInstrument may create the instrument on first use, so the first call for a
                // device also pays for constructing it.
                this.boardInstrumentManager.GetInstrument(Device).Command(command, timeOut);
            }
            finally
            {
                this.boardInstrumentManager.ReleaseInstrument(Device);
            }
        }

        public string Query(string query, int timeOut)
        {
            try
            {
                return this.boardInstrumentManager.GetInstrument(Device).Query(query, timeOut);
            }
            finally
            {
                this.boardInstrumentManager.ReleaseInstrument(Device);
            }
        }

        #region IDisposable Support

        public void Dispose()
        {
            dispose(true);
        }

        void dispose(bool disposing)
        {
        }

        #endregion IDisposable Support

        public void Command(string command)
        {
            // Overloads without a timeout pass 4000 to the timed form.
            Command(command, 4000);
        }

        public string Query(string query)
        {
            return Query(query, 4000);
        }

        public event EventHandler Disconnected
        {
            add
            {
                // Subscription goes straight to the managed instrument and, unlike the other
                // members, never calls ReleaseInstrument. Removal only detaches the handler if
                // GetInstrument returns the same cached instance it did at subscription.
                this.boardInstrumentManager.GetInstrument(Device).Disconnected += value;
            }

            remove
            {
                this.boardInstrumentManager.GetInstrument(Device).Disconnected -= value;
            }
        }

        public string Query(byte[] query, int timeout)
        {
            try
            {
                return this.boardInstrumentManager.GetInstrument(Device).Query(query, timeout);
            }
            finally
            {
                this.boardInstrumentManager.ReleaseInstrument(Device);
            }
        }

        public string Query(byte[] query)
        {
            return Query(query, 4000);
        }

        public void Connect()
        {
            try
            {
                this.boardInstrumentManager.GetInstrument(Device).Connect();
            }
            finally
            {
                this.boardInstrumentManager.ReleaseInstrument(Device);
            }
        }

        public void Disconnect()
        {
            try
            {
                this.boardInstrumentManager.GetInstrument(Device).Disconnect();
            }
            finally
            {
                this.boardInstrumentManager.ReleaseInstrument(Device);
            }
        }

        public object Clone()
        {
            // Makes a shallow copy: the clone shares the manager, Device and current Address, so
            // both objects route to the same managed instrument.
            return MemberwiseClone();
        }

        public bool Connected
        {
            get
            {
                try
                {
                    return this.boardInstrumentManager.GetInstrument(Device).Connected;
                }
                finally
                {
                    this.boardInstrumentManager.ReleaseInstrument(Device);
                }
            }
        }
    }
}
