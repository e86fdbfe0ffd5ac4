/*
 * Modbus driver for one gas controller at a fixed slave address on a master supplied by the
 * caller. Every value is a holding register. Floats and unsigned integers span two registers and
 * are decoded through ModbusUtilities with the high word first. A PID set is reached indirectly:
 * its id goes into the access register, then Kp, Ki and Kd are read or written at fixed registers.
 * Settings gathers the curve, both PID sets and the selected PID, and maps logical curve numbers
 * onto the hardware ids in HARDWARE_CURVE_ID.
 */
using System;
using System.Collections.Generic;
using Modbus.Device;
using NLog;

namespace BrilaRex.Domain.Modules
{
    public class VoegtlinDevice : IGasControlDevice
    {
        private static Logger LOGGER = NLog.LogManager.GetCurrentClassLogger();

        private const int LUT_REGISTER = 0x4139;
        private const int FLOW_REGISTER = 0x0000;
        private const int SERIAL_NUMBER_REGISTER = 0x001E;
        private const int PRESSURE_REGISTER = 0x5F00;
        private const int TOTALISATOR_REGISTER = 0x0004;
        private const int CONTROLLER_MODE = 0x000E;
        /// <summary>
        /// Values for CONTROLLER_MODE, written by SetPressureControl and CloseValve respectively.
        /// </summary>
        private const ushort PRESSURE_MODE = 0x0005;
        private const ushort CLOSED_VALVE = 0x0016;
        private const int PRESSURE_SET_POINT = 0x5F06;
        private const int PID_SELECT_REGISTER = 0x5F10;
        private const int PID_ACCESS_REGISTER = 0x5F1F;
        /// <summary>
        /// Kp, Ki and Kd sit two registers apart because each holds a two-register float. They
        /// refer to whichever set PID_ACCESS_REGISTER last selected.
        /// </summary>
        private const int PRESSURE_CONTROLLER_KP_REGISTER = 0x5F20;
        private const int PRESSURE_CONTROLLER_KI_REGISTER = 0x5F22;
        private const int PRESSURE_CONTROLLER_KD_REGISTER = 0x5F24;
        private const int WORDS_FOR_FLOAT = 2;
        private const int WORDS_FOR_UINT = 2;

        /// <summary>
        /// A curve's position in this list is its logical number: logical 0 is hardware curve 2 and
        /// logical 1 is hardware curve 3.
        /// </summary>
        public static readonly List<ushort> HARDWARE_CURVE_ID = new List<ushort> {2, 3};

        private readonly ModbusMaster master;
        private readonly byte slaveAddress;

        public VoegtlinDevice(ModbusMaster master, byte slaveAddress)
        {
            this.master = master;
            this.slaveAddress = slaveAddress;
        }

        public void WritePID(ushort id, PID pid)
        {
            // The id has to be written first, because the three writes below go to whichever set
            // the access register selects.
            WriteWord(PID_ACCESS_REGISTER, id);
            WriteFloat(PRESSURE_CONTROLLER_KP_REGISTER, pid.P);
            WriteFloat(PRESSURE_CONTROLLER_KI_REGISTER, pid.I);
            WriteFloat(PRESSURE_CONTROLLER_KD_REGISTER, pid.D);
        }

        public PID ReadPID(ushort id)
        {
            WriteWord(PID_ACCESS_REGISTER, id);
            return new PID(
                ReadFloat(PRESSURE_CONTROLLER_KP_REGISTER),
                ReadFloat(PRESSURE_CONTROLLER_KI_REGISTER),
                ReadFloat(PRESSURE_CONTROLLER_KD_REGISTER)
            );
        }

        public void SetPressureControl(Pressure pressure)
        {
            LOGGER.Info("Setting pressure control to {0}", pressure.Value);
            WriteFloat(PRESSURE_SET_POINT, (float) pressure.Value);
            // The set point is written before the mode, so the switch to pressure mode happens
            // only after the new target is in place.
            WriteWord(CONTROLLER_MODE, PRESSURE_MODE);
        }

        public void CloseValve()
        {
            LOGGER.Info("Closing valve");
            WriteWord(CONTROLLER_MODE, CLOSED_VALVE);
        }

        public uint ReadSerialNumber()
        {
            return ReadDWord(SERIAL_NUMBER_REGISTER);
        }

        public float ReadFlow()
        {
            return ReadFloat(FLOW_REGISTER);
        }

        public float ReadPressure()
        {
            return ReadFloat(PRESSURE_REGISTER);
        }

        private float ReadFloat(ushort startingAddress)
        {
            // The two registers are decoded with the first one as the high word.
            return ModbusUtilities.DecodeFloat(master.ReadHoldingRegisters(slaveAddress, startingAddress, WORDS_FOR_FLOAT));
        }

        private uint ReadDWord(ushort startingAddress)
        {
            return ModbusUtilities.DecodeDWord(master.ReadHoldingRegisters(slaveAddress, startingAddress, WORDS_FOR_UINT));
        }

        public ushort ReadLUTIndex()
        {
            return master.ReadHoldingRegisters(slaveAddress, LUT_REGISTER, 1)[0];
        }

        public void WriteLUTIndex(ushort index)
        {
            master.WriteSingleRegister(slaveAddress, LUT_REGISTER, index);
        }

        public float ReadTotalisator()
        {
            return ModbusUtilities.DecodeFloat(master.ReadHoldingRegisters(slaveAddress, TOTALISATOR_REGISTER, WORDS_FOR_FLOAT));
        }

        private ushort ReadWord(ushort address)
        {
            return master.ReadHoldingRegisters(slaveAddress, address, 1)[0];
        }

        public void ResetTotalisator()
        {
            // Writing 0 as a float clears the totalisator, through the same two registers that
            // ReadTotalisator reads.
            WriteFloat(TOTALISATOR_REGISTER, 0);
        }

        private void WriteFloat(ushort startAddress, float value)
        {
            master.WriteMultipleRegisters(slaveAddress, startAddress, ModbusUtilities.EncodeFloat(value));
        }

        private void WriteWord(ushort address, ushort value)
        {
            master.WriteSingleRegister(slaveAddress, address, value);
        }

        /// <summary>
        /// Converts a hardware curve id to a logical curve (0...n).
        /// </summary>
        private static int HardwareToLogicalCurve(ushort hardwareCurve)
        {
            var index = HARDWARE_CURVE_ID.IndexOf(hardwareCurve);
            // Unknown hardware ids map to logical curve 0 rather than failing, so a LUT index of 7
            // reads as curve 0.
            return index >= 0 ? index : 0;
        }

        /// <summary>
        /// Converts a logical curve (0...n) to a hardware curve id.
        /// </summary>
        private static ushort LogicalToHardwareCurve(int logicalCurve)
        {
            // Out-of-range logical curves are clamped: -1 maps to hardware curve 2 and 5 maps to
            // hardware curve 3.
            return HARDWARE_CURVE_ID[Math.Max(0, Math.Min(HARDWARE_CURVE_ID.Count - 1, logicalCurve))];
        }

        public GasControlSettings Settings
        {
            get
            {
                // Each read makes several Modbus transactions and leaves PID_ACCESS_REGISTER set
                // to 1, as a side effect of ReadPID(1).
                return new GasControlSettings
                {
                    CalibrationCurve = HardwareToLogicalCurve(ReadLUTIndex()),
                    PID1 = ReadPID(0),
                    PID2 = ReadPID(1),
                    SelectedPID = ReadWord(PID_SELECT_REGISTER)
                };
            }

            set
            {
                // Writes go in this order: selection, set 0, set 1, then the curve. The access
                // register ends up pointing at set 1.
                WriteWord(PID_SELECT_REGISTER, (ushort) value.SelectedPID);
                WritePID(0, value.PID1);
                WritePID(1, value.PID2);
                WriteLUTIndex(LogicalToHardwareCurve(value.CalibrationCurve));
            }
        }
    }
}
