// Stand-in for the Modbus master library (NModbus4), which the package registry here does not
// serve. Own code, written from the programs' calls and the Modbus frame layout: Modbus/TCP
// (MBAP header) over a TcpClient and Modbus RTU (CRC-16) over a SerialPort, with only the
// members the programs call. The real library takes its place where it can be had.
using System;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using Modbus.Utility;

namespace Modbus.Device
{
    /// <summary>
    /// A device answered with a Modbus exception reply.
    /// </summary>
    public class SlaveException : Exception
    {
        public SlaveException(byte functionCode, byte exceptionCode)
            : base($"Modbus function {functionCode} failed with exception code {exceptionCode}")
        {
        }
    }

    /// <summary>
    /// The function codes and their frames; the subclasses carry a request's PDU to the device and
    /// return the PDU of its reply.
    /// </summary>
    public abstract class ModbusMaster : IDisposable
    {
        protected abstract byte[] Transact(byte slaveAddress, byte[] pdu);

        public abstract void Dispose();

        private static byte[] Request(byte function, ushort address, ushort value, params byte[] tail)
        {
            var pdu = new byte[5 + tail.Length];
            pdu[0] = function;
            pdu[1] = (byte)(address >> 8);
            pdu[2] = (byte)address;
            pdu[3] = (byte)(value >> 8);
            pdu[4] = (byte)value;
            tail.CopyTo(pdu, 5);
            return pdu;
        }

        private byte[] Call(byte slaveAddress, byte[] request)
        {
            var reply = Transact(slaveAddress, request);
            if (reply[0] == (request[0] | 0x80))
                throw new SlaveException(request[0], reply[1]);
            if (reply[0] != request[0])
                throw new IOException($"Modbus reply to function {request[0]} has function {reply[0]}");
            return reply;
        }

        private ushort[] ReadRegisters(byte function, byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            var reply = Call(slaveAddress, Request(function, startAddress, numberOfPoints));
            var registers = new ushort[numberOfPoints];
            for (int i = 0; i < numberOfPoints; i++)
                registers[i] = (ushort)((reply[2 + 2 * i] << 8) | reply[3 + 2 * i]);
            return registers;
        }

        public ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints) =>
            ReadRegisters(3, slaveAddress, startAddress, numberOfPoints);

        public ushort[] ReadInputRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints) =>
            ReadRegisters(4, slaveAddress, startAddress, numberOfPoints);

        public bool[] ReadCoils(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            var reply = Call(slaveAddress, Request(1, startAddress, numberOfPoints));
            var coils = new bool[numberOfPoints];
            for (int i = 0; i < numberOfPoints; i++)
                coils[i] = (reply[2 + i / 8] & (1 << (i % 8))) != 0;
            return coils;
        }

        public void WriteSingleCoil(byte slaveAddress, ushort coilAddress, bool value) =>
            Call(slaveAddress, Request(5, coilAddress, value ? (ushort)0xFF00 : (ushort)0));

        public void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value) =>
            Call(slaveAddress, Request(6, registerAddress, value));

        public void WriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data)
        {
            var values = new byte[1 + 2 * data.Length];
            values[0] = (byte)(2 * data.Length);
            for (int i = 0; i < data.Length; i++)
            {
                values[1 + 2 * i] = (byte)(data[i] >> 8);
                values[2 + 2 * i] = (byte)data[i];
            }
            Call(slaveAddress, Request(16, startAddress, (ushort)data.Length, values));
        }

        protected static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                    throw new IOException("Modbus connection closed");
                read += n;
            }
            return buffer;
        }
    }

    /// <summary>
    /// Modbus/TCP: each request goes out behind an MBAP header; the overloads without a slave
    /// address talk to unit 0.
    /// </summary>
    public class ModbusIpMaster : ModbusMaster
    {
        private readonly TcpClient client;
        private ushort transactionId;

        private ModbusIpMaster(TcpClient client)
        {
            this.client = client;
        }

        public static ModbusIpMaster CreateIp(TcpClient client) => new ModbusIpMaster(client);

        protected override byte[] Transact(byte slaveAddress, byte[] pdu)
        {
            var stream = client.GetStream();
            stream.ReadTimeout = client.ReceiveTimeout > 0 ? client.ReceiveTimeout : System.Threading.Timeout.Infinite;
            transactionId++;
            var frame = new byte[7 + pdu.Length];
            frame[0] = (byte)(transactionId >> 8);
            frame[1] = (byte)transactionId;
            frame[4] = (byte)((pdu.Length + 1) >> 8);
            frame[5] = (byte)(pdu.Length + 1);
            frame[6] = slaveAddress;
            pdu.CopyTo(frame, 7);
            stream.Write(frame, 0, frame.Length);

            var header = ReadExactly(stream, 7);
            if (((header[0] << 8) | header[1]) != transactionId)
                throw new IOException("Modbus reply belongs to another transaction");
            return ReadExactly(stream, ((header[4] << 8) | header[5]) - 1);
        }

        public ushort[] ReadInputRegisters(ushort startAddress, ushort numberOfPoints) =>
            ReadInputRegisters(0, startAddress, numberOfPoints);

        public bool[] ReadCoils(ushort startAddress, ushort numberOfPoints) =>
            ReadCoils(0, startAddress, numberOfPoints);

        public void WriteSingleCoil(ushort coilAddress, bool value) =>
            WriteSingleCoil(0, coilAddress, value);

        public void WriteSingleRegister(ushort registerAddress, ushort value) =>
            WriteSingleRegister(0, registerAddress, value);

        public void WriteMultipleRegisters(ushort startAddress, ushort[] data) =>
            WriteMultipleRegisters(0, startAddress, data);

        public override void Dispose()
        {
        }
    }

    /// <summary>
    /// Modbus RTU: slave address, PDU and CRC-16 over the serial port, which the caller opens and
    /// closes.
    /// </summary>
    public class ModbusSerialMaster : ModbusMaster
    {
        private readonly SerialPort port;

        private ModbusSerialMaster(SerialPort port)
        {
            this.port = port;
        }

        public static ModbusSerialMaster CreateRtu(SerialPort port) => new ModbusSerialMaster(port);

        protected override byte[] Transact(byte slaveAddress, byte[] pdu)
        {
            var frame = new byte[pdu.Length + 3];
            frame[0] = slaveAddress;
            pdu.CopyTo(frame, 1);
            ModbusUtility.CalculateCrc(frame, frame.Length - 2).CopyTo(frame, frame.Length - 2);
            port.Write(frame, 0, frame.Length);

            var head = ReadExactly(port.BaseStream, 3);
            // The length of the rest follows from the function code: an exception reply and the
            // replies to reads give a byte count, the replies to writes echo four bytes.
            int rest = (head[1] & 0x80) != 0 ? 0 : head[1] <= 4 ? head[2] : 3;
            var reply = new byte[3 + rest + 2];
            head.CopyTo(reply, 0);
            ReadExactly(port.BaseStream, rest + 2).CopyTo(reply, 3);
            var crc = ModbusUtility.CalculateCrc(reply, reply.Length - 2);
            if (crc[0] != reply[reply.Length - 2] || crc[1] != reply[reply.Length - 1])
                throw new IOException("Modbus RTU reply has a bad CRC");
            if (reply[0] != slaveAddress)
                throw new IOException($"Modbus RTU reply from slave {reply[0]} instead of {slaveAddress}");
            var replyPdu = new byte[reply.Length - 3];
            Array.Copy(reply, 1, replyPdu, 0, replyPdu.Length);
            return replyPdu;
        }

        public override void Dispose()
        {
        }
    }
}

namespace Modbus.Utility
{
    public static class ModbusUtility
    {
        /// <summary>
        /// CRC-16 of the first count bytes (polynomial 0xA001, start 0xFFFF), low byte first as it
        /// goes on the wire.
        /// </summary>
        public static byte[] CalculateCrc(byte[] data, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return new[] { (byte)crc, (byte)(crc >> 8) };
        }
    }
}
