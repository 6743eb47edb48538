// Replaces Keysight's HiSLIP client library (Keysight.HiSlip.Client), which can't be had.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Keysight.HiSlip.Client.Scpi;

namespace Keysight.HiSlip.Client.Instruments
{
    /// <summary>A HiSLIP instrument that runs one command or query at a time, connecting on first use</summary>
    public class HiSlipSyncInstrument : ISynchronizedInstrument
    {
        const int defaultTimeout = 4000;

        readonly object exchange = new object();
        readonly HiSlipDriverSlim driver;

        public HiSlipSyncInstrument(HiSlipDriverSlim driver)
        {
            this.driver = driver;
            this.driver.Closed += (sender, e) => this.Disconnected?.Invoke(this, EventArgs.Empty);
        }

        public string Address => this.driver.Address;

        public string Device => this.driver.Device;

        public bool Connected => this.driver.IsOpen;

        public event EventHandler Disconnected;

        public void Connect()
        {
            lock (this.exchange)
            {
                if (!this.driver.IsOpen)
                    this.driver.Open();
            }
        }

        public void Disconnect() => this.driver.Close();

        public void Dispose() => this.driver.Close();

        public void Command(string command) => this.Command(command, defaultTimeout);

        public void Command(string command, int timeOut) => this.Exchange(Encoding.ASCII.GetBytes(command), timeOut, false);

        public string Query(string query) => this.Query(query, defaultTimeout);

        public string Query(string query, int timeOut) => this.Query(Encoding.ASCII.GetBytes(query), timeOut);

        public string Query(byte[] query) => this.Query(query, defaultTimeout);

        public string Query(byte[] query, int timeOut) => this.Exchange(query, timeOut, true).TrimEnd('\n');

        public object Clone() => new HiSlipSyncInstrument(new HiSlipDriverSlim(this.Address, this.driver.Port, this.Device, this.driver.TimeParameters));

        string Exchange(byte[] message, int timeOut, bool query)
        {
            lock (this.exchange)
            {
                this.Connect();
                try
                {
                    this.driver.Send(message);
                    return query ? this.driver.Read(timeOut) : null;
                }
                catch (IOException ex) when ((ex.InnerException as SocketException)?.SocketErrorCode == SocketError.TimedOut)
                {
                    throw new SCPIException(SCPIDriverError.Timeout, $"No answer from {this.Address} {this.Device} within {timeOut} ms");
                }
                catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
                {
                    this.driver.Close();
                    throw new SCPIException(SCPIDriverError.ConnectionLost, ex.Message);
                }
            }
        }
    }
}
