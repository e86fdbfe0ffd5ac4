/*
 * Turns the configured mode of each measuring device into an instance. Each public Create method
 * reads the device's section from the configuration, lower-cases its mode and hands it to a
 * private switch. It catches any exception from that path, logs it as an error and returns the
 * matching no-op device, so callers never see an exception. Because the mode is lower-cased first,
 * "Emulated" and "EMULATED" choose the same case. The ModuleMode constants only match if they are
 * written in lower case.
 */
using System;
using filtratest.Utils;
using NLog;

namespace filtratest.Domain.Modules
{
    /// <summary>
    /// Builds each device from the configured mode; a bad mode or a failing device yields the
    /// matching no-op implementation, so the test still runs.
    /// </summary>
    class HardwareFactory
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Each Create call reads its section from this configuration at the moment of the call.
        /// </summary>
        private readonly Configuration config;

        public HardwareFactory(Configuration config)
        {
            this.config = config;
        }

        public IBalance CreateBalance()
        {
            try
            {
                // A missing section or a null mode throws inside the try, for example from
                // ToLower. The catch handles it exactly like an unknown mode, yielding a
                // NoBalance.
                return CreateBalanceFor(config.Balance().Mode().ToLower());
            }
            catch (Exception e)
            {
                logger.Error(Translated.NotYet("Unable to create balance: {0}", e.Message));
                return new NoBalance();
            }
        }

        public IGasFlowMeasure CreateGasFlowMeasure()
        {
            try
            {
                // A failing Modbus connection or an invalid mode both end here as a
                // NoGasFlowMeasure.
                return CreateGasFlowMeasureFor(config.GasFlowMeasure().Mode().ToLower());
            }
            catch (Exception e)
            {
                logger.Error(Translated.NotYet("Unable to create gas flow measure: {0}", e.Message));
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
                logger.Error(Translated.NotYet("Unable to create pressure measure: {0}", e.Message));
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
                logger.Error(Translated.NotYet("Unable to create extra measure: {0}", e.Message));
                return new NoExtraMeasure();
            }
        }

        /// <summary>
        /// The switch compares against the lower-cased mode. An unknown value throws, and the
        /// public wrapper logs that throw as an error before falling back.
        /// </summary>
        private IBalance CreateBalanceFor(string mode)
        {
            switch (mode)
            {
                case ModuleMode.EMULATED:
                    return new EmulatedBalance();
                case ModuleMode.REAL:
                    return new SerialMettlerToledoBalance(config.Balance());
                case ModuleMode.NONE:
                    return new NoBalance();
                default:
                    // The interpolated mode is the lower-cased form, so the logged text may differ
                    // in case from the configuration file.
                    throw new HardwareException(
                        $"{mode} is not a valid mode for the balance. Check the configuration file.");
            }
        }

        private IGasFlowMeasure CreateGasFlowMeasureFor(string mode)
        {
            switch (mode)
            {
                case ModuleMode.EMULATED:
                    return new EmulatedGasFlowMeasure();
                case ModuleMode.REAL:
                    // Only the Modbus host is passed on; no other setting of the gas flow section
                    // is read here.
                    return new MKSOverModbusGasFlowMeasure(config.GasFlowMeasure().ModbusHost());
                case ModuleMode.NONE:
                    return new NoGasFlowMeasure();
                default:
                    throw new HardwareException(
                        $"{mode} is not a valid mode for the gas flow measure. Check the configuration file.");
            }
        }

        /// <summary>
        /// Unlike the balance and the gas flow measure, pressure and extra measures accept only
        /// emulated and none; a "real" mode for them throws and falls back to the no-op device.
        /// </summary>
        private IPressureMeasure CreatePressureMeasureFor(string mode)
        {
            switch (mode)
            {
                case ModuleMode.EMULATED:
                    return new EmulatedPressureMeasure();
                case ModuleMode.NONE:
                    return new NoPressureMeasure();
                default:
                    throw new HardwareException(
                        $"{mode} is not a valid mode for the pressure measure. Check the configuration file.");
            }
        }

        private IExtraMeasure CreateExtraMeasureFor(string mode)
        {
            switch (mode)
            {
                case ModuleMode.EMULATED:
                    return new EmulatedExtraMeasure();
                case ModuleMode.NONE:
                    return new NoExtraMeasure();
                default:
                    throw new HardwareException(
                        $"{mode} is not a valid mode for the extra measure. Check the configuration file.");
            }
        }
    }
}
