/*
 * Builds each hardware module from its configured mode string, which is lowercased before it is
 * matched. Each public Create method catches any exception, logs it and returns the matching no-op
 * module, so none of them throws. The gas control device is resolved from the service provider.
 * The two static factories take a provider and pick an emulated device when a configuration value
 * is exactly "emulated".
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using NLog;

namespace BrilaRex.Domain.Modules
{
    class HardwareFactory
    {
        private static Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Source of the gas control device. Whether the Voegtlin pressure and gas flow modules get
        /// the same instance depends on how IGasControlDevice is registered there.
        /// </summary>
        private readonly IServiceProvider provider;

        private readonly Utils.Configuration config;

        public HardwareFactory(IServiceProvider provider, Utils.Configuration config)
        {
            this.provider = provider;
            this.config = config;
        }

        public Balance.IBalance CreateBalance()
        {
            try
            {
                // The mode is lowercased, so "Sartorius" and "sartorius" choose the same case. An
                // unknown mode throws HardwareException, which is caught below like a constructor
                // failure.
                return CreateBalanceFor(config.Balance().Mode().ToLower());
            }
            catch (Exception e)
            {
                logger.Error(Utils.Translated.NotYet("Unable to create balance: {0}", e.Message));
                // Any failure, including a missing balance section, degrades to NoBalance, whose
                // reads return no value.
                return new Balance.NoBalance();
            }
        }

        public IGasFlowMeasure CreateGasFlowMeasure()
        {
            try
            {
                return CreateGasFlowMeasureFor(config.GasFlowMeasure().Mode().ToLower());
            }
            catch (Exception e)
            {
                logger.Error(Utils.Translated.NotYet("Unable to create gas flow measure: {0}", e.Message));
                return new NoGasFlowMeasure();
            }
        }

        public IPressureMeasure CreatePressureMeasure()
        {
            try
            {
                return CreatePressureMeasureFor(config.PressureMeasure().Mode().ToLower());
            }
            catch (Exception e)
            {
                logger.Error(Utils.Translated.NotYet("Unable to create pressure measure: {0}", e.Message));
                return new NoPressureMeasure();
            }
        }

        public IExtraMeasure CreateExtraMeasure()
        {
            try
            {
                return CreateExtraMeasureFor(config.ExtraMeasure().Mode().ToLower());
            }
            catch (Exception e)
            {
                logger.Error(Utils.Translated.NotYet("Unable to create extra measure: {0}", e.Message));
                return new NoExtraMeasure();
            }
        }

        private IPressureMeasure CreatePressureMeasureFor(string mode)
        {
            switch (mode)
            {
                case "emulated":
                    return new EmulatedPressureMeasure();
                case "real":
                    // Reads pressure through the gas control device from the provider, just as the
                    // "real" gas flow measure does.
                    return new VoegtlinPressureMeasure(GetOrCreateGasControlDevice());
                case "legacy":
                    return new YoctopucePressureMeasure(config.PressureMeasure().DeviceName());
                case "none":
                    return new NoPressureMeasure();
                default:
                    throw new HardwareException(
                        $"{mode} is not a valid mode for the pressure measure. Check the configuration file.");
            }
        }

        private Balance.IBalance CreateBalanceFor(string mode)
        {
            switch (mode)
            {
                case "emulated":
                    return new Balance.EmulatedBalance();
                case "real":
                    // The serial balances are wrapped in ReconnectingBalance, whose constructor
                    // catches factory failures. A failed first connection therefore yields a
                    // reconnecting balance rather than reaching the catch in CreateBalance. Only
                    // the delegate differs between "real", "sartorius" and "flaky".
                    return new Balance.ReconnectingBalance(config.Balance(),
                        x => new Balance.SerialMettlerToledoBalance(x));
                case "sartorius":
                    return new Balance.ReconnectingBalance(config.Balance(),
                        x => new Balance.SartoriusBalance(x));
                case "flaky":
                    // The configuration handed to the delegate is ignored, since FlakyBalance
                    // takes no settings.
                    return new Balance.ReconnectingBalance(config.Balance(),
                        x => new Balance.FlakyBalance());
                case "none":
                    return new Balance.NoBalance();
                default:
                    throw new HardwareException(
                        $"{mode} is not a valid mode for the balance. Check the configuration file.");
            }
        }

        private IGasFlowMeasure CreateGasFlowMeasureFor(string mode)
        {
            switch (mode)
            {
                case "emulated":
                    return new EmulatedGasFlowMeasure();
                case "legacy":
                    return new MKSOverModbusGasFlowMeasure(
                        config.GasFlowMeasure().ModbusHost());
                case "real":
                    return new VoegtlinGasFlowMeasure(GetOrCreateGasControlDevice());
                case "none":
                    return new NoGasFlowMeasure();
                default:
                    throw new HardwareException(
                        $"{mode} is not a valid mode for the gas flow measure. Check the configuration file.");
            }
        }

        private IExtraMeasure CreateExtraMeasureFor(string mode)
        {
            switch (mode)
            {
                case "emulated":
                    return new EmulatedExtraMeasure();
                case "real":
                    return new YoctopuceExtraMeasure(config.ExtraMeasure().DeviceName());
                case "none":
                    return new NoExtraMeasure();
                default:
                    throw new HardwareException(
                        $"{mode} is not a valid mode for the extra measure. Check the configuration file.");
            }
        }

        public IGasControlDevice GetOrCreateGasControlDevice()
        {
            // Throws if no IGasControlDevice is registered. When the call comes from a Create
            // method, that exception turns into the no-op fallback.
            return provider.GetRequiredService<IGasControlDevice>();
        }

        public static IGasControlDevice GasControlDeviceFactory(IServiceProvider c)
        {
            var voegtlin = c.GetRequiredService<Utils.Configuration>().Voegtlin();
            // The comparison is exact and case-sensitive, unlike the lowercased module modes. Any
            // other value means the RTU connection is resolved from the provider, and this method
            // has no catch, so its failures reach the caller.
            if (voegtlin.ModbusPort() == "emulated")
            {
                return new EmulatedGasControlDevice();
            }
            return new VoegtlinDevice(
                c.GetRequiredService<VoegtlinDeviceModbusRtuConnection>().Master,
                voegtlin.SlaveAddress());
        }

        public static IAuxControl AuxControlFactory(IServiceProvider c)
        {
            var host = c.GetRequiredService<Utils.Configuration>().Logo().Host();
            // Only the exact string "emulated" picks EmulatedAuxControl. Any other value is used
            // as the host for a LogoDevice, which connects in its constructor, and a failed
            // connection propagates.
            if (host == "emulated")
            {
                return new EmulatedAuxControl();
            }
            return new LogoDevice(host);
        }
    }
}
