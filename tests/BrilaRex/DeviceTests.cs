extern alias brilarex;
using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using BrilaRex.Domain;
using BrilaRex.Domain.Modules;
using BrilaRex.Domain.Modules.Balance;
using BrilaRex.Utils;
using IniParser.Parser;
using Microsoft.Extensions.DependencyInjection;
using Optional;
using Optional.Unsafe;
using Xunit;
using ModbusIpMaster = brilarex::Modbus.Device.ModbusIpMaster;

namespace Tests.BrilaRex
{
    public class DeviceTests
    {
        /// <summary>
        /// Each device's mode is a parameter. The balance's serial port cannot exist, the gas-flow
        /// Modbus host is the loopback address where ModbusTestDevice listens, and the gas
        /// controller's port defaults to "emulated". maxRetries is written verbatim into
        /// max.retries, so both "infinite" and a number such as "2" reach the balance settings.
        /// </summary>
        private static Configuration Config(string balance, string gasFlow, string pressure, string extra, string maxRetries = "infinite",
            string gasControlPort = "emulated") =>
            new Configuration(new IniDataParser().Parse(
                $"[Balance]\nmode = {balance}\nserial.port = /dev/no-such-port\nserial.baud.rate = 9600\nserial.parity = none\n" +
                $"serial.data.bits = 8\nserial.stop.bits = 1\nread.timeout.ms = 100\nmax.retries = {maxRetries}\nstandby = no\nwakeup = no\n" +
                $"[Gas.Flow.Measure]\nmode = {gasFlow}\nmodbus.host = 127.0.0.1\n" +
                $"[Pressure.Measure]\nmode = {pressure}\ndevice.name = pressure\n[Extra.Measure]\nmode = {extra}\ndevice.name = extra\n" +
                $"[Voegtlin]\nmodbus.serial.port = {gasControlPort}\nmodbus.serial.baud.rate = 9600\nmodbus.slave.address = 247\n" +
                "[Logo]\nmodbus.host = emulated\n"));

        /// <summary>
        /// Each factory resolves from its own scope of the container, so scoped services such as
        /// the gas controller's connection are created per factory.
        /// </summary>
        private static HardwareFactory Factory(Configuration config) =>
            new HardwareFactory(StartTests.Container(config).CreateScope().ServiceProvider, config);

        [Fact]
        public void TheFactoryBuildsEachDeviceForItsModeAndFallsBackToNone()
        {
            var real = Factory(Config("real", "real", "real", "real"));
            // The balance port is /dev/no-such-port, yet a ReconnectingBalance is expected, so
            // choosing the type does not depend on opening the port.
            Assert.IsType<ReconnectingBalance>(real.CreateBalance());
            Assert.IsType<VoegtlinGasFlowMeasure>(real.CreateGasFlowMeasure());
            Assert.IsType<VoegtlinPressureMeasure>(real.CreatePressureMeasure());

            // No Modbus device listens, no Yoctopuce sensor, an unknown mode.
            var failing = Factory(Config("scale", "legacy", "legacy", "other"));
            Assert.IsType<NoBalance>(failing.CreateBalance());
            Assert.IsType<NoGasFlowMeasure>(failing.CreateGasFlowMeasure());
            Assert.IsType<NoPressureMeasure>(failing.CreatePressureMeasure());
            Assert.IsType<NoExtraMeasure>(failing.CreateExtraMeasure());
        }

        [Fact]
        public async Task AGasControllerThatCannotBeOpenedBecomesTheNoOpDevice()
        {
            // Only the gas controller gets a port path that cannot be opened, and every other
            // device is emulated. ReadAll must therefore still return all four values while
            // GasControl falls back to NoGasControlDevice.
            var config = Config("emulated", "emulated", "emulated", "emulated", gasControlPort: "/dev/no-such-port");
            var hardware = new HardwareControlWithFailSafe(StartTests.Container(config), config);
            var values = await hardware.ReadAll(CancellationToken.None);
            hardware.Dispose();

            Assert.IsType<NoGasControlDevice>(hardware.GasControl);
            Assert.IsType<EmulatedAuxControl>(hardware.AuxControl);
            Assert.True(values.Weight.HasValue && values.Flow.HasValue && values.Pressure.HasValue && values.ExtraValue.HasValue);
        }

        [Fact]
        public async Task TheYoctopuceMeasuresReadTheirAttachedSensorsAndFallBackToNoneWithout()
        {
            // Legacy pressure and real extra mode both read Yoctopuce sensors, named by
            // device.name as "pressure" and "extra"; balance and gas flow are off.
            var config = Config("none", "none", "legacy", "real");
            MeasuredValues attached;
            YSensor.Attach("pressure", 1.5);
            YSensor.Attach("extra", 42);
            try
            {
                var hardware = new HardwareControlWithFailSafe(StartTests.Container(config), config);
                attached = await hardware.ReadAll(CancellationToken.None);
                hardware.Dispose();
            }
            finally
            {
                // The attached table is static and shared by every test, so the sensors are
                // detached even when building or reading throws.
                YSensor.Attach("pressure", null);
                YSensor.Attach("extra", null);
            }
            // The hardware is built again after detaching, so FindSensor returns null and neither
            // measure is expected to yield a value.
            var without = await new HardwareControlWithFailSafe(StartTests.Container(config), config).ReadAll(CancellationToken.None);

            Assert.Equal(1.5, attached.Pressure.ValueOrFailure().Value);
            Assert.Equal(42, attached.ExtraValue.ValueOrFailure().Value);
            Assert.False(without.Pressure.HasValue || without.ExtraValue.HasValue);
        }

        /// <summary>
        /// Counts how often ReconnectingBalance asks its factory for a balance. Every factory call
        /// returns this same instance, and Fails decides whether ReadValue throws an IOException or
        /// returns 1 g.
        /// </summary>
        private class FailingBalance : IBalance
        {
            public int Created;
            public bool Fails = true;
            public Option<Gram> ReadValue() => Fails ? throw new System.IO.IOException("no answer") : Option.Some(Gram.From(1));
            public void Dispose() { }
        }

        [Fact]
        public void TheReconnectingBalanceConnectsAgainOnEachReadUntilItsRetriesAreUsedUp()
        {
            var failing = new FailingBalance();
            var balance = new ReconnectingBalance(Config("real", "none", "none", "none", "2").Balance(),
                config => { failing.Created++; return failing; });

            // With max.retries = 2, the first two failing reads in a row return no value and the
            // third throws. Over these six reads the factory is expected to have been called five
            // times.
            Assert.False(balance.ReadValue().HasValue);
            Assert.False(balance.ReadValue().HasValue);
            // A read that succeeds starts the count of failures again.
            failing.Fails = false;
            Assert.True(balance.ReadValue().HasValue);
            failing.Fails = true;
            Assert.False(balance.ReadValue().HasValue);
            Assert.False(balance.ReadValue().HasValue);
            Assert.Throws<System.IO.IOException>(() => balance.ReadValue());
            Assert.Equal(5, failing.Created);

            // With max.retries = infinite, a factory that always throws never makes ReadValue
            // throw; each read just returns no value.
            var unlimited = new ReconnectingBalance(Config("real", "none", "none", "none").Balance(),
                config => throw new System.IO.IOException("no port"));
            for (int i = 0; i < 5; i++)
                Assert.False(unlimited.ReadValue().HasValue);
        }

        [Fact]
        public async Task TheMksMeasureIsDisabledWhenItFailsAndEnsureConnectionsConnectsAgain()
        {
            using (var device = new ModbusTestDevice())
            {
                // 500 cm³/min as a float, high word first: 30 l/h.
                device.Registers[0x4000] = 0x43FA;
                var config = Config("none", "legacy", "none", "none");
                var hardware = new HardwareControlWithFailSafe(StartTests.Container(config), config);
                Assert.Equal(30.0, (await hardware.ReadAll(CancellationToken.None)).Flow.ValueOrFailure().Value, 6);

                // An exception reply for the flow register makes the read fail. The failing
                // measure is then dropped, leaving GasFlowMeasure null and Flow empty.
                device.FailingAddresses.Add(0x4000);
                Assert.False((await hardware.ReadAll(CancellationToken.None)).Flow.HasValue);
                Assert.Null(hardware.GasFlowMeasure);

                device.FailingAddresses.Clear();
                // EnsureConnections builds the dropped measure again now that the register
                // answers.
                hardware.EnsureConnections();
                Assert.Equal(30.0, (await hardware.ReadAll(CancellationToken.None)).Flow.ValueOrFailure().Value, 6);
                hardware.Dispose();
            }
        }

        [Fact]
        public void TheLogoPlcGetsItsValvesAndValuesAndGivesItsSignals()
        {
            using (var device = new ModbusTestDevice())
            using (var logo = new LogoDevice("127.0.0.1"))
            {
                // The test expects scaled 16-bit writes. The bypass opening 0.5 becomes 500 in
                // register 528. Current values are multiplied by 100: register 529 gets 1.234 as
                // 123, register 530 gets −1 l/h as −100 in two's complement, 65536 − 100 = 65436,
                // and register 531 gets 2 as 200.
                logo.SetBypassValve(0.5);
                logo.SetRelaxationValve(true);
                logo.SetOverpressureValve(true);
                logo.SetCurrentValues(new Pressure(1.234), new Pressure(2), new LiterPerHour(-1));
                device.Coils[LogoDevice.CoilForM(3)] = false;
                device.Coils[LogoDevice.CoilForM(4)] = true;
                var signals = logo.ReadSignals();

                Assert.Equal(500, device.Registers[528]);
                Assert.False(device.Coils[8256]);
                Assert.True(device.Coils[8257]);
                Assert.Equal(new ushort[] { 123, 65436, 200 }, new[] { device.Registers[529], device.Registers[530], device.Registers[531] });
                Assert.True(signals.ContinuePressed);
                Assert.True(signals.EmergencyHaltActive);
                // 40000 does not fit a signed 16-bit word, so it is clamped to 32767 rather than
                // wrapped.
                Assert.Equal(32767, LogoDevice.SaturateToWord(40000));
            }
        }

        [Fact]
        public void TheVoegtlinDeviceWritesAndReadsItsSettingsAndControlsThePressure()
        {
            using (var device = new ModbusTestDevice())
            using (var client = new TcpClient("127.0.0.1", 502))
            {
                // Unit ID 7 is passed as the slave address; the UnitIds assertion checks that
                // every request the device received carried it.
                var voegtlin = new VoegtlinDevice(ModbusIpMaster.CreateIp(client), 7);
                var settings = new GasControlSettings { CalibrationCurve = 1, SelectedPID = 1, PID1 = new PID(1, 2, 3), PID2 = new PID(0.5f, 0.25f, 0) };

                // Settings are written and then read back over the same connection, so the read
                // assertions check a round trip, including PID2's fractional gains.
                voegtlin.Settings = settings;
                var read = voegtlin.Settings;
                voegtlin.SetPressureControl(new Pressure(2.5));

                Assert.Equal(3, device.Registers[0x4139]);
                Assert.Equal(1, read.CalibrationCurve);
                Assert.Equal(1, read.SelectedPID);
                Assert.Equal(settings.PID2, read.PID2);
                Assert.Equal(5, device.Registers[0x000E]);
                Assert.Equal(2.5f, ModbusUtilities.DecodeFloat(new[] { device.Registers[0x5F06], device.Registers[0x5F07] }));
                Assert.All(device.UnitIds, unit => Assert.Equal(7, unit));

                // An exception reply for address 0 makes ReadFlow throw instead of returning a
                // value.
                device.FailingAddresses.Add(0x0000);
                Assert.ThrowsAny<Exception>(() => voegtlin.ReadFlow());
            }
        }

        [Fact]
        public void TheBalanceRepliesGiveTheWeightOrAHardwareError()
        {
            // Both parsers take the signed number before the unit and skip padding and a leading
            // status field. A reply without that layout, such as "12 g" or "ES", raises
            // HardwareException.
            Assert.Equal(12.5, SartoriusBalance.ParseBalanceResponse("N     +12.5 g  ").Value);
            Assert.Equal(-3.0, SartoriusBalance.ParseBalanceResponse("      -3.0 g   ").Value);
            Assert.Throws<HardwareException>(() => SartoriusBalance.ParseBalanceResponse("12 g"));
            Assert.Equal(-12.5, SerialMettlerToledoBalance.ParseBalanceResponse("S S    -12.50 g").Value);
            Assert.Throws<HardwareException>(() => SerialMettlerToledoBalance.ParseBalanceResponse("ES"));
        }
    }
}
