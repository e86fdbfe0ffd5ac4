using System;
using System.Net.Sockets;
using Modbus.Device;
using Modbus.Utility;
using NLog;

namespace BrilaRex.Domain.Modules
{
    /// <summary>
    /// Talks Modbus/TCP to the PLC; coil and register indices are one-based and mapped through the
    /// LOGO offsets below.
    /// </summary>
    public class LogoDevice : IAuxControl
    {
        /// <summary>
        /// Signed 16-bit bounds used by SaturateToWord before the cast to an unsigned register
        /// word.
        /// </summary>
        private const int SIGNED_MIN = -32768;
        private const int SIGNED_MAX = 32767;

        /// <summary>
        /// The offset for digital outputs for LOGO 8.3 (and probably 8 as well)
        /// </summary>
        private const int OFFSET_M = 8256;

        /// <summary>
        /// The offset for analog outputs for LOGO 8.3 (and probably 8 as well)
        /// </summary>
        private const int OFFSET_AM = 528;

        private static readonly NLog.Logger LOGGER = NLog.LogManager.GetCurrentClassLogger();

        private TcpClient client;

        private ModbusIpMaster master;

        private bool pingPong;

        public LogoDevice(string host)
        {
            LOGGER.Info("Connecting to LOGO at {0}:{1}", host, 502);
            // Port 502 is the Modbus/TCP default; the constructor blocks until connected and
            // throws if the host is unreachable.
            client = new TcpClient(host, 502);
            master = ModbusIpMaster.CreateIp(client);
            // Timeouts are set after creating the master, on the same client, so every later
            // Modbus call fails after one second instead of hanging.
            client.ReceiveTimeout = 1000;
            client.SendTimeout = 1000;
        }

        #region IDisposable Support

        public void Dispose()
        {
            // Safe to call twice: both fields are nulled after disposal.
            master?.Dispose();
            client?.Dispose();
            master = null;
            client = null;
        }

        #endregion

        /// <summary>
        /// Returns the modbus address of a digital output for a given one-based index.
        /// </summary>
        public static ushort CoilForM(int index)
        {
            // Index 1 maps to the offset itself, e.g. CoilForM(4) is 8259. Index 0 or below gives
            // an address before the offset.
            return (ushort)(OFFSET_M + index - 1);
        }

        /// <summary>
        /// Returns the modbus address of an analog input for a given one-based index.
        /// </summary>
        public static ushort RegisterForAM(int index)
        {
            // RegisterForAM(2) is 529.
            return (ushort)(OFFSET_AM + index - 1);
        }

        public SignalState ReadSignals()
        {
            return new SignalState
            {
                ContinuePressed = GetM(4),
                EmergencyHaltActive = !GetM(3)
            };
        }

        /// <summary>
        /// Returns the value of a digital output for a given one-based index.
        /// </summary>
        private bool GetM(int index)
        {
            return master.ReadCoils(CoilForM(index), 1)[0];
        }

        private void SetM(int index, bool value)
        {
            master.WriteSingleCoil(CoilForM(index), value);
        }

        private void SetAM(int index, ushort value)
        {
            master.WriteSingleRegister(RegisterForAM(index), value);
        }

        /// <summary>
        /// Returns the device logic value to write to the bypass register to set an
        /// openness.
        /// </summary>
        public static ushort BypassValueFor(double openness)
        {
            // Openness 0.5 becomes 500; values above 32.767 saturate at 32767.
            return SaturateToWord((int)(openness * 1000.0));
        }

        public void SetBypassValve(double openness)
        {
            var value = BypassValueFor(openness);
            LOGGER.Info("Setting bypass to {0}% ({1})", Math.Round(openness * 100.0), value);
            SetAM(1, value);
        }

        public void SetOverpressureValve(bool open)
        {
            LOGGER.Info("Setting overpressure valve to {0}", open ? "open" : "closed");
            SetM(2, open);
        }

        public void SetRelaxationValve(bool open)
        {
            LOGGER.Info("Setting relaxation valve to {0}", open ? "open" : "closed");
            // Coil 1 is inverted: writing false opens the relaxation valve.
            SetM(1, !open);
        }

        public void SetVacuumValve(bool open)
        {
            LOGGER.Info("Setting vacuum valve to {0}", open ? "open" : "closed");
            SetM(5, open);
        }

        public static ushort SaturateToWord(double value)
        {
            return SaturateToWord((int) value);
        }

        public static ushort SaturateToWord(int value)
        {
            // Negative values are clamped to -32768 and then cast, so they reach the PLC as two's
            // complement words, e.g. -1 becomes 65535.
            return (ushort) Math.Max(SIGNED_MIN, Math.Min(value, SIGNED_MAX));
        }

        public void SetCurrentValues(Pressure actual, Pressure target, LiterPerHour flow)
        {
            // Values are scaled by 100 to keep two decimals, e.g. 1.234 becomes 123. The order
            // actual, flow, target fills AM2, AM3 and AM4 consecutively.
            var values = new ushort[]
            {
                SaturateToWord(actual.Value * 100),
                SaturateToWord(flow.Value * 100),
                SaturateToWord(target.Value * 100)
            };
            var addr = RegisterForAM(2);
            master.WriteMultipleRegisters(addr, values);
            // Coil 6 toggles on every update so the PLC can detect that values are still arriving.
            SetM(6, pingPong);
            pingPong = !pingPong;
        }
    }
}
