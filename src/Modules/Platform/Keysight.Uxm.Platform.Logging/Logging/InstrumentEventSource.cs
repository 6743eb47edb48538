/*
 * Defines an EventSource that publishes instrument activity, such as raw dumps, disconnects,
 * command and query start and end, and exceptions, each tagged with the instrument address and
 * device. Each method's Event attribute and its WriteEvent call use the same ID from
 * EtwInstrumentEvents. The Message template fills its placeholders from the method parameters in
 * order. A single instance is shared through Log.
 */
using System;
using System.Diagnostics.Tracing;
using Keysight.Uxm.Platform.Logging.Common;

namespace Keysight.Uxm.Platform.Logging
{
    [EventSource(Name = UxmEventSources.InstrumentEventSource)]
    public class InstrumentEventSource : EventSource
    {
        public static class Keywords
        {
            /// <summary>
            /// Every event sets both keywords, so its keyword mask is 0x0001 | 0x0004 = 0x0005, and
            /// a listener that enables either keyword receives it.
            /// </summary>
            public const EventKeywords Platform = UxmPlatformKeywords.UxmPlatform;
            public const EventKeywords Module = UxmPlatformKeywords.Instrument;
        }

        [Event(EtwInstrumentEvents.Dump, Keywords = Keywords.Platform | Keywords.Module, Level = EventLevel.Verbose, Message = "[{0}:{1}] {2}")]
        public void Dump(string address, string device, string log)
        {
            this.WriteEvent(EtwInstrumentEvents.Dump, address, device, log);
        }

        [Event(EtwInstrumentEvents.Disconnected, Keywords = Keywords.Platform | Keywords.Module, Level = EventLevel.Informational, Message = "[{0}:{1}] Instrument disconnected")]
        public void Disconnected(string address, string device)
        {
            this.WriteEvent(EtwInstrumentEvents.Disconnected, address, device);
        }

        [Event(EtwInstrumentEvents.ExecuteStart, Keywords = Keywords.Platform | Keywords.Module, Task = Tasks.Execute, Level = EventLevel.Informational, Message = "[{0}:{1}] Execute command {2}")]
        public void ExecuteOperationStart(string address, string device, string command)
        {
            this.WriteEvent(EtwInstrumentEvents.ExecuteStart, address, device, command);
        }

        [Event(EtwInstrumentEvents.ExecuteEnd, Keywords = Keywords.Platform | Keywords.Module, Task = Tasks.Execute, Level = EventLevel.Informational, Message = "[{0}:{1}] Executed command {2} END")]
        public void ExecuteOperationEnd(string address, string device, string command)
        {
            this.WriteEvent(EtwInstrumentEvents.ExecuteEnd, address, device, command);
        }

        /// <summary>
        /// Tasks.Query equals Tasks.Execute, so query and command events carry the same task value
        /// and are told apart only by event ID.
        /// </summary>
        [Event(EtwInstrumentEvents.QueryStart, Keywords = Keywords.Platform | Keywords.Module, Task = Tasks.Query, Level = EventLevel.Informational, Message = "[{0}:{1}] Query Start: {2}")]
        public void QueryStart(string address, string device, string query)
        {
            this.WriteEvent(EtwInstrumentEvents.QueryStart, address, device, query);
        }

        [Event(EtwInstrumentEvents.QueryEnd, Keywords = Keywords.Platform | Keywords.Module, Task = Tasks.Query, Level = EventLevel.Informational, Message = "[{0}:{1}] Query:{2} Response: {3}")]
        public void QueryEnd(string address, string device, string query, string rsp)
        {
            // Carries four string payloads, so the response travels with its query and one event
            // holds both.
            this.WriteEvent(EtwInstrumentEvents.QueryEnd, address, device, query, rsp);
        }

        [Event(EtwInstrumentEvents.Exception, Keywords = Keywords.Platform | Keywords.Module, Level = EventLevel.Informational, Message = "[{0}:{1}] Exception : {2}")]
        public void Exception(string address, string device, string exMsg)
        {
            this.WriteEvent(EtwInstrumentEvents.Exception, address, device, exMsg);
        }

        /// <summary>
        /// Lazy creates the instance on the first access to Log, and its default mode builds only
        /// one instance even when threads race.
        /// </summary>
        public static InstrumentEventSource Log { get { return instance.Value; } }

        private static readonly Lazy<InstrumentEventSource> instance = new Lazy<InstrumentEventSource>(() => { return new InstrumentEventSource(); });
    }
}
