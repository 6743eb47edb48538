// Replaces Keysight's HiSLIP client library (Keysight.HiSlip.Client), which can't be had.
using System;

namespace Keysight.HiSlip.Client.Instruments
{
    /// <summary>An instrument that runs one SCPI command or query at a time; timeouts are in ms</summary>
    public interface ISynchronizedInstrument : IDisposable, ICloneable
    {
        string Address { get; }

        string Device { get; }

        bool Connected { get; }

        event EventHandler Disconnected;

        void Connect();

        void Disconnect();

        void Command(string command);

        void Command(string command, int timeOut);

        string Query(string query);

        string Query(string query, int timeOut);

        string Query(byte[] query);

        string Query(byte[] query, int timeOut);
    }
}
