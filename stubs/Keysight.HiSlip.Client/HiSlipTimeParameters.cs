// Replaces Keysight's HiSLIP client library (Keysight.HiSlip.Client), which can't be had.
namespace Keysight.HiSlip.Client
{
    /// <summary>TCP keep-alive of a HiSLIP session, in ms; above 0 both turn keep-alive on, 0 leaves it off</summary>
    public class HiSlipTimeParameters
    {
        /// <summary>Gets or sets the time between keep-alive probes</summary>
        public int SocketKeepAliveInterval { get; set; }

        /// <summary>Gets or sets the idle time before the first keep-alive probe</summary>
        public int SocketKeepAliveTimeout { get; set; }
    }
}
