using System;
using System.Net.Sockets;
using Modbus.Device;
using NLog;
using Optional;

namespace BrilaRex.Domain.Modules
{
    /// <summary>
    /// Integration for the pneubridge device that uses MKS Instruments gas flow meters
    /// accessed over Modbus/TCP.
    /// </summary>
    public sealed class MKSOverModbusGasFlowMeasure : IGasFlowMeasure
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Register for reading the flow from the MKS 647C. Input register at 0x4000 with
        /// two register length (i.e. 32 bit).
        /// </summary>
        private static ushort flowRegisterLength = 2;

        private static ushort flowRegisterAddress = 0x4000;

        /// <summary>
        /// Centimeters^3 per minute to Liter per hour adjustment factors.
        /// </summary>
        private static double cubicCentimetersPerLiter = 1000.0;

        private static double minutesPerHour = 60.0;

        private readonly TcpClient client;

        private readonly ModbusIpMaster master;

        public int CalibrationCurveIndex
        {
            get { return 0; }
            // Only one calibration curve exists here, so selecting another is rejected.
            set { throw new NotSupportedException(); }
        }

        public Option<LiterPerHour> ReadValue()
        {
            var serializedValue = master.ReadInputRegisters(flowRegisterAddress, flowRegisterLength);
            var flowInCubicCentimetersPerMinute = ModbusUtilities.DecodeFloat(serializedValue);
            // cm³/min divided by 1000 gives L/min, times 60 gives L/h; e.g. 500 cm³/min is 30 L/h.
            var flowInLitersPerHour = flowInCubicCentimetersPerMinute / cubicCentimetersPerLiter * minutesPerHour;
            return Option.Some(new LiterPerHour(flowInLitersPerHour));
        }

        public MKSOverModbusGasFlowMeasure(string host)
        {
            logger.Info("Connecting gas flow measure to {0}:{1}", host, /*Modbus default port*/502);
            client = new TcpClient(host, /*Modbus default port*/502);
            master = ModbusIpMaster.CreateIp(client);
            client.ReceiveTimeout = 1000;
            client.SendTimeout = 1000;
        }

        public void Dispose()
        {
            client.Close();
            logger.Info("Disconnected gas flow measure.");
        }

        public void ResetIntegral()
        {
        }

        public float? ReadIntegral()
        {
            // No integral is tracked; it always reports zero.
            return 0.0f;
        }
    }
}
