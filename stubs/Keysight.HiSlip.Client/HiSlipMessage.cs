// Replaces Keysight's HiSLIP client library (Keysight.HiSlip.Client), which can't be had.
// Also compiled into stubs/InstrumentSimulator, the server side of the same exchange.
using System;
using System.Buffers.Binary;
using System.IO;

namespace Keysight.HiSlip.Client
{
    /// <summary>HiSLIP message framing: "HS", type, control code, parameter (uint32 BE), payload length (uint64 BE), payload</summary>
    internal static class HiSlipMessage
    {
        public const byte Initialize = 0, InitializeResponse = 1, FatalError = 2, Error = 3, Data = 6, DataEnd = 7, AsyncInitialize = 17, AsyncInitializeResponse = 18;

        public static void Write(Stream stream, byte type, uint parameter, byte[] payload)
        {
            var message = new byte[16 + payload.Length];
            message[0] = (byte)'H';
            message[1] = (byte)'S';
            message[2] = type;
            // Byte 3, the HiSLIP control code, is always written as 0 and never read.
            BinaryPrimitives.WriteUInt32BigEndian(message.AsSpan(4), parameter);
            BinaryPrimitives.WriteUInt64BigEndian(message.AsSpan(8), (ulong)payload.Length);
            payload.CopyTo(message, 16);
            stream.Write(message);
        }

        public static (byte Type, uint Parameter, byte[] Payload) Read(Stream stream)
        {
            var header = new byte[16];
            stream.ReadExactly(header);
            var payload = new byte[BinaryPrimitives.ReadUInt64BigEndian(header.AsSpan(8))];
            stream.ReadExactly(payload);
            return (header[2], BinaryPrimitives.ReadUInt32BigEndian(header.AsSpan(4)), payload);
        }
    }
}
