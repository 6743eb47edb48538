// Replaces Keysight's HiSLIP client library (Keysight.HiSlip.Client), which can't be had.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Keysight.HiSlip.Client.Scpi;

namespace Keysight.HiSlip.Client
{
    /// <summary>One HiSLIP session with a device: open, send a message, read an answer, close</summary>
    public class HiSlipDriverSlim
    {
        sealed record Session(TcpClient Sync, TcpClient Async);

        Session session;
        uint messageId;

        public HiSlipDriverSlim(string address, int port, string device, HiSlipTimeParameters timeParameters)
        {
            this.Address = address;
            this.Port = port;
            this.Device = device;
            this.TimeParameters = timeParameters;
        }

        public string Address { get; }

        public int Port { get; }

        public string Device { get; }

        public HiSlipTimeParameters TimeParameters { get; }

        public bool IsOpen => this.session != null;

        /// <summary>Occurs when an open session is closed, by either side</summary>
        public event EventHandler Closed;

        /// <summary>Opens the synchronous channel with Initialize, then the asynchronous one with AsyncInitialize</summary>
        public void Open()
        {
            var sync = this.Connect();
            HiSlipMessage.Write(sync.GetStream(), HiSlipMessage.Initialize, 0x0100u << 16 | 'U' << 8 | 'X', Encoding.ASCII.GetBytes(this.Device));
            var sessionId = Receive(sync).Parameter & 0xFFFF;
            var async = this.Connect();
            HiSlipMessage.Write(async.GetStream(), HiSlipMessage.AsyncInitialize, sessionId, Array.Empty<byte>());
            Receive(async);
            this.messageId = 0xFFFFFF00;
            this.session = new Session(sync, async);
            _ = this.WatchAsync(this.session);
        }

        /// <summary>Sends one message as a DataEnd with the next message id</summary>
        public void Send(byte[] message)
        {
            this.messageId += 2;
            HiSlipMessage.Write(this.session.Sync.GetStream(), HiSlipMessage.DataEnd, this.messageId - 2, message);
        }

        /// <summary>Reads the answer to the last message: its Data up to and including a DataEnd</summary>
        public string Read(int timeout)
        {
            var answer = new MemoryStream();
            this.session.Sync.ReceiveTimeout = timeout;
            while (true)
            {
                var message = Receive(this.session.Sync);
                if (message.Parameter != this.messageId - 2)
                    continue;
                answer.Write(message.Payload);
                if (message.Type == HiSlipMessage.DataEnd)
                    return Encoding.ASCII.GetString(answer.ToArray());
            }
        }

        public void Close() => this.Close(this.session);

        void Close(Session closing)
        {
            if (closing == null || Interlocked.CompareExchange(ref this.session, null, closing) != closing)
                return;
            closing.Sync.Close();
            closing.Async.Close();
            this.Closed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Closes the session once the instrument ends its asynchronous channel</summary>
        async Task WatchAsync(Session opened)
        {
            try
            {
                while (await opened.Async.GetStream().ReadAsync(new byte[16]).ConfigureAwait(false) > 0)
                {
                }
            }
            catch (Exception)
            {
            }
            this.Close(opened);
        }

        TcpClient Connect()
        {
            var client = new TcpClient(this.Address, this.Port) { NoDelay = true };
            if (this.TimeParameters.SocketKeepAliveInterval > 0 && this.TimeParameters.SocketKeepAliveTimeout > 0)
            {
                client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
                client.Client.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.TcpKeepAliveTime, Math.Max(1, this.TimeParameters.SocketKeepAliveTimeout / 1000));
                client.Client.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.TcpKeepAliveInterval, Math.Max(1, this.TimeParameters.SocketKeepAliveInterval / 1000));
            }
            return client;
        }

        static (byte Type, uint Parameter, byte[] Payload) Receive(TcpClient channel)
        {
            var message = HiSlipMessage.Read(channel.GetStream());
            if (message.Type == HiSlipMessage.Error || message.Type == HiSlipMessage.FatalError)
                throw new SCPIException(SCPIDriverError.InstrumentError, Encoding.ASCII.GetString(message.Payload));
            return message;
        }
    }
}
