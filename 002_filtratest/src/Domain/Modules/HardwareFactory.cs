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

        private readonly Configuration config;

        public HardwareFactory(Configuration config)
        {
            this.config = config;
        }

        /// <summary>
        /// Mode matching is case-insensitive; only the message of a failure is logged.
        /// </summary>
        private static T Create<T>(string device, string mode, Func<string, T> createFor, T fallback)
        {
            try
            {
                return createFor(mode.ToLower());
            }
            catch (Exception e)
            {
                logger.Error(Translated.NotYet("Unable to create {0}: {1}", device, e.Message));
                return fallback;
            }
        }

        private static HardwareException InvalidMode(string mode, string device) =>
            new HardwareException($"{mode} is not a valid mode for the {device}. Check the configuration file.");

        public IBalance CreateBalance() =>
            Create("balance", config.Balance().Mode(), mode =>
            {
                switch (mode)
                {
                    case ModuleMode.EMULATED: return new EmulatedBalance();
                    case ModuleMode.REAL: return new SerialMettlerToledoBalance(config.Balance());
                    case ModuleMode.NONE: return (IBalance)new NoBalance();
                    default: throw InvalidMode(mode, "balance");
                }
            }, new NoBalance());

        public IGasFlowMeasure CreateGasFlowMeasure() =>
            Create("gas flow measure", config.GasFlowMeasure().Mode(), mode =>
            {
                switch (mode)
                {
                    case ModuleMode.EMULATED: return new EmulatedGasFlowMeasure();
                    case ModuleMode.REAL: return new MKSOverModbusGasFlowMeasure(config.GasFlowMeasure().ModbusHost());
                    case ModuleMode.NONE: return (IGasFlowMeasure)new NoGasFlowMeasure();
                    default: throw InvalidMode(mode, "gas flow measure");
                }
            }, new NoGasFlowMeasure());

        public IPressureMeasure CreatePressureMeasure() =>
            Create("pressure measure", config.PressureMeasure().Mode(), mode =>
            {
                switch (mode)
                {
                    case ModuleMode.EMULATED: return new EmulatedPressureMeasure();
                    case ModuleMode.NONE: return (IPressureMeasure)new NoPressureMeasure();
                    default: throw InvalidMode(mode, "pressure measure");
                }
            }, new NoPressureMeasure());

        public IExtraMeasure CreateExtraMeasure() =>
            Create("extra measure", config.ExtraMeasure().Mode(), mode =>
            {
                switch (mode)
                {
                    case ModuleMode.EMULATED: return new EmulatedExtraMeasure();
                    case ModuleMode.NONE: return (IExtraMeasure)new NoExtraMeasure();
                    default: throw InvalidMode(mode, "extra measure");
                }
            }, new NoExtraMeasure());
    }
}
