/*
 * Assigns consecutive event IDs for the instrument event source, starting at EventTask.None + 1,
 * so Dump is 1 and Exception is 8.
 */
using System.Diagnostics.Tracing;

namespace Keysight.Uxm.Platform.Logging
{
    public static class EtwInstrumentEvents
    {
        public const int Dump = (int)EventTask.None + 1;

        public const int Connected = Dump + 1;

        public const int Disconnected = Connected + 1;

        public const int ExecuteStart = Disconnected + 1;

        public const int ExecuteEnd = ExecuteStart + 1;

        public const int QueryStart = ExecuteEnd + 1;

        public const int QueryEnd = QueryStart + 1;

        public const int Exception = QueryEnd + 1;
    }
}
