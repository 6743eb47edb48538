/*
 * Caches one synchronized instrument and one monitor per device name for a single board, creating
 * each lazily through the injected factories on first request. Each factory receives a two-element
 * array holding the board and then the device, and later requests for the same name return the
 * cached object. The release calls leave both caches untouched, so every cached object lives until
 * Dispose, which disposes each instrument and monitor and then empties both dictionaries.
 */
using System;
using System.Collections.Generic;
using Keysight.HiSlip.Client.Instruments;

namespace Keysight.Uxm.Boards
{
    /// <summary>
    /// Board level instrument manager
    /// keeps one synchronized instrument per device of the board
    /// </summary>
    public class BoardInstrumentManager : IDisposable, IBoardInstrumentManager
    {
        /// <summary>
        /// for exclusive instrument visit only
        /// SCPI Max Sessions = 8
        /// </summary>
        const uint maxConnections = 8;

        /// <summary>
        /// Keyed by device name exactly as passed in, using the default case-sensitive string
        /// comparer; GetInstrument fills it and only dispose(true) empties it.
        /// </summary>
        readonly Dictionary<string, ISynchronizedInstrument> syncInstrumentPool = new Dictionary<string, ISynchronizedInstrument>();

        readonly Dictionary<string, IInstrumentMonitor> monitorPool = new Dictionary<string, IInstrumentMonitor>();

        /// <summary>
        /// targetBoard becomes SourceBoard and is passed as the first factory argument. The
        /// factories are stored without a null check, so a null factory only fails on the first
        /// cache miss.
        /// </summary>
        public BoardInstrumentManager(string targetBoard, Func<string[], ISynchronizedInstrument> syncInstrumentFactory, Func<string[], IInstrumentMonitor> monitorFactory)
        {
            this.syncInstrumentFactory = syncInstrumentFactory;
            this.monitorFactory = monitorFactory;
            SourceBoard = targetBoard;
        }

        public string SourceBoard { get; }

        public ISynchronizedInstrument GetInstrument(string targetInstrument)
        {
            try
            {
                // A hit returns the cached instance. A miss throws KeyNotFoundException, which
                // drives the creation below. A null name throws ArgumentNullException, which is
                // not caught here.
                return syncInstrumentPool[targetInstrument];
            }
            catch (KeyNotFoundException)
            {
                // For example, board "B1" and device "inst0" call the factory with ["B1",
                // "inst0"]; the result is stored before returning, so the next request for "inst0"
                // is a cache hit.
                var instrument = this.syncInstrumentFactory(new[] { this.SourceBoard, targetInstrument });
                this.syncInstrumentPool[targetInstrument] = instrument;

                return instrument;
            }
        }

        public IInstrumentMonitor GetMonitor(string targetMonitor)
        {
            try
            {
                return monitorPool[targetMonitor];
            }
            catch (KeyNotFoundException)
            {
                // Uses the same lazy scheme as GetInstrument but a separate cache, so an
                // instrument and a monitor with the same name are distinct objects.
                var monitor = this.monitorFactory(new[] { this.SourceBoard, targetMonitor });
                this.monitorPool[targetMonitor] = monitor;

                return monitor;
            }
        }

        public void ReleaseInstrument(string targetInstrument)
        {
        }

        public void ReleaseMonitor(string targetMonitor)
        {
        }

        #region Factory

        readonly Func<string[], ISynchronizedInstrument> syncInstrumentFactory;
        readonly Func<string[], IInstrumentMonitor> monitorFactory;

        #endregion

        #region IDisposable Support

        public void Dispose()
        {
            dispose(true);
        }

        ~BoardInstrumentManager()
        {
            // The finalizer passes false, which releases nothing; pooled objects are disposed only
            // through an explicit Dispose.
            dispose(false);
        }

        void dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes every instrument before any monitor, then clears both pools, so a later
                // Get call creates fresh objects.
                foreach (var instrument in this.syncInstrumentPool.Values)
                    instrument.Dispose();
                foreach (var monitor in this.monitorPool.Values)
                    monitor.Dispose();
                this.syncInstrumentPool.Clear();
                this.monitorPool.Clear();
            }
        }

        #endregion IDisposable Support
    }
}
