/*
 * Tests filtratest device handling. The factory picks a device per configured mode, and the
 * fail-safe wrapper reads gas flow from a local Modbus test device and drops it after a failed
 * read. The balance's serial reply is parsed into a weight. Configurations are built in memory
 * from an INI string, so no file is needed.
 */
using System;
using filtratest;
using filtratest.Domain;
using filtratest.Domain.Modules;
using filtratest.Utils;
using IniParser.Parser;
using Optional.Unsafe;
using Xunit;

namespace Tests.filtratest
{
    public class DeviceTests
    {
        /// <summary>
        /// The serial port names a device that does not exist and the Modbus host is loopback. Any
        /// mode other than emulated or none therefore needs a listening device to succeed.
        /// </summary>
        private static Configuration Config(string balance, string gasFlow, string pressure, string extra) =>
            new Configuration(new IniDataParser().Parse(
                $"[Balance]\nmode = {balance}\nserial.port = /dev/no-such-port\nserial.baud.rate = 9600\n" +
                "serial.parity = none\nserial.data.bits = 8\nserial.stop.bits = 1\nstandby = no\n" +
                $"[Gas.Flow.Measure]\nmode = {gasFlow}\nmodbus.host = 127.0.0.1\n" +
                $"[Pressure.Measure]\nmode = {pressure}\n[Extra.Measure]\nmode = {extra}\n"));

        [Fact]
        public void TheFactoryBuildsEachDeviceForItsModeAndFallsBackToNone()
        {
            var emulated = new HardwareFactory(Config("Emulated", "emulated", "emulated", "emulated"));
            Assert.IsType<EmulatedBalance>(emulated.CreateBalance());
            Assert.IsType<EmulatedGasFlowMeasure>(emulated.CreateGasFlowMeasure());
            Assert.IsType<EmulatedPressureMeasure>(emulated.CreatePressureMeasure());
            Assert.IsType<EmulatedExtraMeasure>(emulated.CreateExtraMeasure());

            // A serial port and a Modbus device that are not there, an unknown mode, and none.
            var failing = new HardwareFactory(Config("real", "real", "real", "none"));
            // A device that cannot be opened yields its None implementation instead of an
            // exception.
            Assert.IsType<NoBalance>(failing.CreateBalance());
            Assert.IsType<NoGasFlowMeasure>(failing.CreateGasFlowMeasure());
            Assert.IsType<NoPressureMeasure>(failing.CreatePressureMeasure());
            Assert.IsType<NoExtraMeasure>(failing.CreateExtraMeasure());
        }

        [Fact]
        public void TheMksMeasureReadsTheFlowOverModbusAndIsDisabledWhenItFails()
        {
            using (var device = new ModbusTestDevice())
            {
                // 500 cm³/min as a float, high word first: 30 l/h.
                device.Registers[0x4000] = 0x43FA;
                // 500 cm³/min × 60 = 30000 cm³/h, and 30000 / 1000 gives the 30 l/h checked below.
                device.Registers[0x4001] = 0x0000;
                var hardware = new HardwareControlWithFailSafe(Config("none", "real", "none", "none"));

                Assert.Equal(30.0, hardware.ReadAll().Flow.ValueOrFailure().Value, 6);

                // A failing read leaves the flow missing from ReadAll instead of throwing.
                device.FailingAddresses.Add(0x4000);
                Assert.False(hardware.ReadAll().Flow.HasValue);
                device.FailingAddresses.Clear();
                // The flow stays missing after the address works again, so one failure disables
                // the measure for the rest of the run.
                Assert.False(hardware.ReadAll().Flow.HasValue);
                // Cleanup runs inside the using block, while the test device still exists.
                hardware.Cleanup();
            }
        }

        [Fact]
        public void TheMettlerToledoReplyGivesTheWeightOrAHardwareError()
        {
            Assert.Equal(-12.5, SerialMettlerToledoBalance.ParseBalanceResponse("S S    -12.50 g").Value);
            // The second field, S or D, does not change the value. Leading spaces and the unit are
            // skipped, and the point is the decimal separator.
            Assert.Equal(0.125, SerialMettlerToledoBalance.ParseBalanceResponse("S D      0.125 g").Value);
            // A reply without a weight throws HardwareException instead of returning a value.
            Assert.Throws<HardwareException>(() => SerialMettlerToledoBalance.ParseBalanceResponse("ES"));
        }
    }
}
