// Replaces Keysight's HiSLIP client library (Keysight.HiSlip.Client), which can't be had.
using System;

namespace Keysight.HiSlip.Client.Scpi
{
    /// <summary>What went wrong in a SCPI exchange</summary>
    public enum SCPIDriverError
    {
        /// <summary>No answer within the timeout</summary>
        Timeout,

        /// <summary>The instrument sent an Error or FatalError message</summary>
        InstrumentError,

        /// <summary>The session was lost</summary>
        ConnectionLost,
    }

    /// <summary>A failed SCPI exchange</summary>
    public class SCPIException : Exception
    {
        public SCPIException(SCPIDriverError reason, string message)
            : base(message)
        {
            this.Reason = reason;
        }

        public SCPIDriverError Reason { get; }
    }
}
