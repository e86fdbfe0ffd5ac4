using System;
using NLog;
using System.IO.Ports;
using Modbus.Device;

namespace BrilaRex.Domain.Modules
{
    /// <summary>
    /// Connection for the Voegtlin V-7000/a and V-8000/e electronic gas controller using Modbus RTU.
    /// </summary>
    public class VoegtlinDeviceModbusRtuConnection : IDisposable
    {
        private readonly SerialPort serial;
        private readonly ModbusSerialMaster master;

        public VoegtlinDeviceModbusRtuConnection(Utils.VoegtlinConfiguration config)
            : this(config.ModbusPort(), config.BaudRate())
        {
        }

        public VoegtlinDeviceModbusRtuConnection(string portName, int baudRate = 9600)
        {
            serial = new SerialPort(portName)
            {
                BaudRate = baudRate,
                Parity = Parity.None,
                DataBits = 8, //other values not supported?
                StopBits = StopBits.Two, //even though it is shown much different in the manual!
                ReadTimeout = 1000
            };
            // Throws if the port is missing or in use.
            serial.Open();
            // Bytes the device sends at startup are dropped so the first RTU frame is not
            // corrupted.
            serial.DiscardInBuffer(); //ignore initial byte(s) sent by the device
            master = ModbusSerialMaster.CreateRtu(serial);
        }

        public ModbusSerialMaster Master => master;

        public void Dispose()
        {
            // The master is disposed before the port it uses.
            master.Dispose();
            serial.Dispose();
        }
    }
}
