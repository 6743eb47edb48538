// Replaces Keysight's HiSLIP client library (Keysight.HiSlip.Client), which can't be had.
using System;

namespace Keysight.HiSlip.Client.Instruments
{
    /// <summary>A status monitor of an instrument</summary>
    public interface IInstrumentMonitor : IDisposable
    {
    }
}
