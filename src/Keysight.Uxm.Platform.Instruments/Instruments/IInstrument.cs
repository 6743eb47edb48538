using System;
using System.Reflection;
using Keysight.HiSlip.Client.Instruments;
using Keysight.HiSlip.Client.Scpi;

namespace Keysight.Uxm.Platform.Instruments
{
    /// <summary>
    /// Basic interface for all instrument classes
    /// </summary>
    [Obfuscation(Exclude = true)]
    public interface IInstrument : IDisposable
    {
        /// <summary>
        /// Connects this instance.
        /// </summary>
        void Connect();

        /// <summary>
        /// Disconnects this instance.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="timeout">The timeout.</param>
        void Execute(string command, int timeout);

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        void Execute(string command);

        /// <summary>
        /// Executes the query.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns></returns>
        string ExecuteQuery(string query, int timeout);

        /// <summary>
        /// Executes the query.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <returns></returns>
        string ExecuteQuery(string query);

        /// <summary>
        /// Monitoring is started and stopped by its own calls, separate from Connect and
        /// Disconnect.
        /// </summary>
        void StartMonitoring();

        void StopMonitoring();

        /// <summary>
        /// Occurs when [on register change].
        /// </summary>
        event EventHandler OnRegisterChange;

        /// <summary>
        /// Occurs when [disconnected].
        /// </summary>
        event EventHandler Disconnected;
    }
}
