using System;

namespace Keysight.Uxm.Platform.Boards
{
    using HiSlip.Client.Instruments;
    using Instruments;
    using System.Diagnostics.Tracing;

    /// <summary>Describes the common instrument operational interface</summary>
    public interface IInstrumentBase : IDisposable
    {
        /// <summary>Gets the instrument IP address</summary>
        string Address { get; }

        /// <summary>Gets a value indicating whether the instrument was connected</summary>
        bool Connected { get; }

        /// <summary>Gets the status oper cond.</summary>
        /// <value>
        /// The status oper cond.
        /// </value>
        uint StatusOperCond { get; }

        /// <summary>Gets the status ques cond.</summary>
        /// <value>
        /// The status ques cond.
        /// </value>
        uint StatusQuesCond { get; }

        /// <summary>Connects this instance.</summary>
        void Connect();

        /// <summary>Disconnects this instance.</summary>
        void Disconnect();

        /// <summary>Resets instrument - *RST</summary>
        void Reset();

        /// <summary>Gets the instrument IDN property</summary>
        /// <returns></returns>
        string GetIDN();
    }
}
