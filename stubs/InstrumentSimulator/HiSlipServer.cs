// Stand-in for the instrument (a UXM test set, or any SCPI instrument speaking HiSLIP): a HiSLIP server on
// 127.0.0.1 that keeps the settings of each device. It is not the instrument and measures nothing.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Keysight.HiSlip.Client;

namespace InstrumentSimulator
{
    /// <summary>A HiSLIP server on loopback that answers SCPI like an instrument, one set of settings per device</summary>
    public class HiSlipServer
    {
        readonly TcpListener listener;
        readonly ConcurrentDictionary<string, ConcurrentDictionary<string, string>> devices = new ConcurrentDictionary<string, ConcurrentDictionary<string, string>>();
        readonly ConcurrentDictionary<TcpClient, bool> clients = new ConcurrentDictionary<TcpClient, bool>();
        int lastSessionId;

        public HiSlipServer(int port = 4880)
        {
            this.listener = new TcpListener(IPAddress.Loopback, port);
        }

        /// <summary>Runs the server until Ctrl+C: dotnet run --project stubs/InstrumentSimulator [-- port]</summary>
        static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 4880;
            var stopped = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stopped.Set();
            };
            var server = new HiSlipServer(port);
            server.Start();
            Console.WriteLine($"Instrument simulator listening on 127.0.0.1:{port}, Ctrl+C to stop");
            stopped.Wait();
            server.Stop();
        }

        public void Start()
        {
            this.listener.Start();
            _ = this.AcceptAsync();
        }

        public void Stop()
        {
            this.listener.Stop();
            foreach (var client in this.clients.Keys)
                client.Close();
        }

        async Task AcceptAsync()
        {
            try
            {
                while (true)
                {
                    var client = await this.listener.AcceptTcpClientAsync().ConfigureAwait(false);
                    this.clients[client] = true;
                    _ = Task.Run(() => this.Serve(client));
                }
            }
            catch (Exception)
            {
                // stopped
            }
        }

        void Serve(TcpClient client)
        {
            try
            {
                var stream = client.GetStream();
                var (type, parameter, payload) = HiSlipMessage.Read(stream);
                if (type == HiSlipMessage.AsyncInitialize)
                {
                    HiSlipMessage.Write(stream, HiSlipMessage.AsyncInitializeResponse, 0, Array.Empty<byte>());
                    while (stream.Read(new byte[16]) > 0)
                    {
                    }
                    return;
                }

                var device = Encoding.ASCII.GetString(payload);
                var settings = this.devices.GetOrAdd(device, _ => new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase));
                HiSlipMessage.Write(stream, HiSlipMessage.InitializeResponse, 0x0100u << 16 | (uint)Interlocked.Increment(ref this.lastSessionId) & 0xFFFF, Array.Empty<byte>());
                while (true)
                {
                    (type, parameter, payload) = HiSlipMessage.Read(stream);
                    // Data messages are dropped here and only a DataEnd payload runs, unlike a
                    // HiSLIP instrument, which joins the Data messages up to the DataEnd into one
                    // message.
                    var answer = type == HiSlipMessage.DataEnd ? Execute(device, settings, Encoding.ASCII.GetString(payload).TrimEnd('\n')) : null;
                    if (answer != null)
                        HiSlipMessage.Write(stream, HiSlipMessage.DataEnd, parameter, Encoding.ASCII.GetBytes(answer + "\n"));
                }
            }
            catch (Exception)
            {
                // the session ended
            }
            finally
            {
                this.clients.TryRemove(client, out _);
                client.Close();
            }
        }

        /// <summary>Runs one SCPI message on a device's settings; returns the answer of a query, else null</summary>
        static string Execute(string device, ConcurrentDictionary<string, string> settings, string message)
        {
            if (message.Equals("*IDN?", StringComparison.OrdinalIgnoreCase))
                return $"Simulated,Instrument,{device},1.0";
            if (message.Equals("*RST", StringComparison.OrdinalIgnoreCase))
            {
                settings.Clear();
                return null;
            }
            if (message.EndsWith('?'))
                return settings.GetValueOrDefault(message.TrimEnd('?'), "0");
            var parts = message.Split(' ', 2);
            settings[parts[0]] = parts.Length > 1 ? parts[1] : "";
            return null;
        }
    }
}
