/*
 * Serves Modbus/TCP on loopback port 502 from a background thread, one client connection at a
 * time. Requests are answered from in-memory tables that the tests set and inspect directly. Serve
 * reads the 7-byte MBAP header and the PDU it announces, records the unit ID, and lets Answer
 * build the reply PDU. It then sends the reply framed with the request's transaction and protocol
 * IDs. Dispose stops the listener, which ends the accept loop.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// A Modbus/TCP device for the tests on 127.0.0.1:502: it keeps coils and registers (holding
    /// and input registers are one table), answers reads and writes and records them. An address
    /// in FailingAddresses gets an exception reply.
    /// </summary>
    public sealed class ModbusTestDevice : IDisposable
    {
        public readonly Dictionary<ushort, bool> Coils = new Dictionary<ushort, bool>();
        public readonly Dictionary<ushort, ushort> Registers = new Dictionary<ushort, ushort>();
        public readonly HashSet<ushort> FailingAddresses = new HashSet<ushort>();
        public readonly List<byte> UnitIds = new List<byte>();
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 502);
        private readonly Thread thread;

        public ModbusTestDevice()
        {
            // ReuseAddress lets a new device bind port 502 right after an earlier test's listener
            // stopped.
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            // A background thread does not keep the test process alive.
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    // When the client closes, Read returns false and the loop returns to accept
                    // the next client.
                    using (var client = listener.AcceptTcpClient())
                    {
                        var stream = client.GetStream();
                        var header = new byte[7];
                        while (Read(stream, header))
                        {
                            // Header bytes 4–5 give the big-endian length of the unit ID plus PDU,
                            // so the PDU is one byte shorter. For example, a register read with
                            // length 6 has a 5-byte PDU: function, address and count.
                            var pdu = new byte[((header[4] << 8) | header[5]) - 1];
                            if (!Read(stream, pdu)) break;
                            lock (this) UnitIds.Add(header[6]);
                            var reply = Answer(pdu);
                            var frame = new byte[7 + reply.Count];
                            // Bytes 0–3 copy the transaction and protocol IDs so the client can
                            // match the reply. frame[4] stays zero, and the length's low byte
                            // counts the reply plus the unit ID.
                            Array.Copy(header, frame, 4);
                            frame[5] = (byte)(reply.Count + 1);
                            frame[6] = header[6];
                            reply.CopyTo(frame, 7);
                            stream.Write(frame, 0, frame.Length);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Disposed: the listener stops.
            }
        }

        private static bool Read(NetworkStream stream, byte[] buffer)
        {
            // NetworkStream.Read may return fewer bytes than asked, so this loops until the buffer
            // is full; a return of 0 means the peer closed.
            for (int read = 0; read < buffer.Length;)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        private List<byte> Answer(byte[] pdu)
        {
            byte function = pdu[0];
            // Every handled function has a big-endian address in bytes 1–2 and a count or value in
            // bytes 3–4.
            ushort address = (ushort)((pdu[1] << 8) | pdu[2]);
            ushort value = (ushort)((pdu[3] << 8) | pdu[4]);
            // An exception reply sets the function's high bit, with code 2 for an illegal data
            // address; only the starting address is checked.
            if (FailingAddresses.Contains(address))
                return new List<byte> { (byte)(function | 0x80), 2 };
            var reply = new List<byte> { function };
            lock (this)
            {
                switch (function)
                {
                    case 1:
                        // Coils are packed eight per byte, lowest address in bit 0. For example,
                        // 10 coils need (10 + 7) / 8 = 2 bytes, and unknown coils read as off.
                        var bytes = new byte[(value + 7) / 8];
                        for (int i = 0; i < value; i++)
                            if (Coils.TryGetValue((ushort)(address + i), out var on) && on)
                                bytes[i / 8] |= (byte)(1 << (i % 8));
                        reply.Add((byte)bytes.Length);
                        reply.AddRange(bytes);
                        break;
                    case 3:
                    case 4:
                        // Holding (3) and input (4) registers read from the same table, two bytes
                        // each, high byte first; unset registers read 0.
                        reply.Add((byte)(2 * value));
                        for (int i = 0; i < value; i++)
                        {
                            Registers.TryGetValue((ushort)(address + i), out var register);
                            reply.Add((byte)(register >> 8));
                            reply.Add((byte)register);
                        }
                        break;
                    case 5:
                        // Only 0xFF00 switches a coil on; any other value switches it off. Each
                        // write reply echoes the address and the value or count.
                        Coils[address] = value == 0xFF00;
                        reply.AddRange(new[] { pdu[1], pdu[2], pdu[3], pdu[4] });
                        break;
                    case 6:
                        Registers[address] = value;
                        reply.AddRange(new[] { pdu[1], pdu[2], pdu[3], pdu[4] });
                        break;
                    case 16:
                        for (int i = 0; i < value; i++)
                            Registers[(ushort)(address + i)] = (ushort)((pdu[6 + 2 * i] << 8) | pdu[7 + 2 * i]);
                        reply.AddRange(new[] { pdu[1], pdu[2], pdu[3], pdu[4] });
                        break;
                    default:
                        // Any other function gets exception code 1, illegal function.
                        return new List<byte> { (byte)(function | 0x80), 1 };
                }
            }
            return reply;
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
