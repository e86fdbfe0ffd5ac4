/*
 * Reads gas flow over Modbus TCP on port 502. The constructor connects, and each read fetches two
 * input registers at 0x4000, decodes them as one 32-bit float and converts it to litres per hour.
 * Cleanup closes the connection, so reads belong between construction and Cleanup.
 */
using System;
using System.Net.Sockets;
using Modbus.Device;
using NLog;

namespace filtratest.Domain.Modules
{
	class MKSOverModbusGasFlowMeasure : IGasFlowMeasure
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();

		private static ushort flowRegisterLength = 2;
		private static ushort flowRegisterAddress = 0x4000;

		private static double cubicCentimetersPerLiter = 1000.0;
		private static double minutesPerHour = 60;
		private readonly TcpClient client;
		private readonly ModbusIpMaster master;

		public static float DecodeFloat(ushort[] input)
		{
			return DecodeFloat(input[1], input[0]);
		}

		/// <summary>
		/// Puts first's bytes in the low half and second's in the high half, in the machine's byte
		/// order; the array overload passes register 1 as first.
		/// </summary>
		public static float DecodeFloat(ushort first, ushort second)
		{
			var firstBytes = BitConverter.GetBytes(first);
			var secondBytes = BitConverter.GetBytes(second);

			var buff = new Byte[4];

			Buffer.BlockCopy(firstBytes, 0, buff, 0, 2);
			Buffer.BlockCopy(secondBytes, 0, buff, 2, 2);

			return BitConverter.ToSingle(buff, 0);
		}

		public Optional.Option<LiterPerHour> ReadValue()
		{
			// The float is taken as cubic centimetres per minute: value / 1000 * 60, so 500
			// becomes 30 litres per hour.
			return Optional.Option.Some(new LiterPerHour(DecodeFloat(master.ReadInputRegisters(flowRegisterAddress, flowRegisterLength)) / cubicCentimetersPerLiter * minutesPerHour));
		}

		public MKSOverModbusGasFlowMeasure(string host)
		{
			logger.Info("Connecting gas flow measure to {0}:{1}", host, 502);
			client = new TcpClient(host, 502);
			master = ModbusIpMaster.CreateIp(client);
			client.ReceiveTimeout = 1000;
			client.SendTimeout = 1000;
		}

		public void Cleanup()
		{
			client.Close();
			logger.Info("Disconnected gas flow measure.");
		}

	}
}
