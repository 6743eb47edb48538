/*
 * Contract for handing out the per-device synchronized instruments and monitors of one board, with
 * release calls keyed by the same device name.
 */
using Keysight.HiSlip.Client.Instruments;

namespace Keysight.Uxm.Boards
{
    /// <summary>
    /// Board Instrument Manager
    /// </summary>
    public interface IBoardInstrumentManager
    {
        string SourceBoard { get; }

        ISynchronizedInstrument GetInstrument(string targetInstrument);

        IInstrumentMonitor GetMonitor(string targetMonitor);

        void ReleaseInstrument(string targetInstrument);

        void ReleaseMonitor(string targetMonitor);
    }
}
