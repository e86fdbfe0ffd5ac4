/*
 * Reads four devices, built from the configuration by a hardware factory: balance, gas flow,
 * pressure and an extra measure. Each call to ReadAll combines their readings into one
 * MeasuredValues. Every read is guarded. When a device throws, the error is logged, the device is
 * released through CleanupFailed, the field is replaced by the matching No… implementation, and
 * that reading comes back as None. Later calls go to the replacement, and the failed device is not
 * tried again. Cleanup releases all four devices when the test ends.
 */
using filtratest.Domain.Modules;
using filtratest.Utils;
using Optional;
using NLog;

namespace filtratest.Domain
{
    public class HardwareControlWithFailSafe : IHardwareControl
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// These four fields are reassigned when a device fails, which is why they are not
        /// readonly.
        /// </summary>
        private IBalance balance;
        private IGasFlowMeasure gasFlowMeasure;
        private IPressureMeasure pressureMeasure;
        private Modules.IExtraMeasure extraMeasure;

        public HardwareControlWithFailSafe(Configuration config)
        {
            var modulesFactory = new HardwareFactory(config);

            balance = modulesFactory.CreateBalance();
            gasFlowMeasure = modulesFactory.CreateGasFlowMeasure();
            pressureMeasure = modulesFactory.CreatePressureMeasure();
            extraMeasure = modulesFactory.CreateExtraMeasure();
        }

        /// <summary>
        /// Reads in the order balance, gas flow, pressure, extra. Each helper catches its own
        /// exception, so a failing device does not stop the reads of the others.
        /// </summary>
        public MeasuredValues ReadAll()
        {
            return new MeasuredValues(
                ReadBalanceOrDisable(),
                ReadGasFlowOrDisable(),
                ReadPressureOrDisable(),
                ReadExtraOrDisable());
        }

        private Optional.Option<ExtraValue> ReadExtraOrDisable()
        {
            try
            {
                return extraMeasure.ReadValue();
            }
            catch (System.Exception e)
            {
                logger.Error("While reading extra measure: {0}. Disabling!", e.Message);
                // Cleanup is taken from the failed instance before the field is overwritten.
                // Swapping these two lines would release the new replacement instead.
                CleanupFailed(extraMeasure.Cleanup);
                // From here on every call reads this replacement, not the real device.
                extraMeasure = new NoExtraMeasure();
                return Optional.Option.None<ExtraValue>();
            }
        }

        private Optional.Option<Gram> ReadBalanceOrDisable()
        {
            try
            {
                return balance.ReadValue();
            }
            catch (System.Exception e)
            {
                logger.Error("While reading balance: {0}. Disabling!", e.Message);
                CleanupFailed(balance.Cleanup);
                // Same pattern as the extra measure: release the failed device, replace it, then
                // return None.
                balance = new NoBalance();
                return Optional.Option.None<Gram>();
            }
        }

        private Optional.Option<Pressure> ReadPressureOrDisable()
        {
            try
            {
                return pressureMeasure.ReadValue();
            }
            catch (System.Exception e)
            {
                logger.Error("While reading pressure measure: {0}. Disabling!", e.Message);
                CleanupFailed(pressureMeasure.Cleanup);
                // Same pattern: release the failed device, replace it, then return None.
                pressureMeasure = new NoPressureMeasure();
                return Optional.Option.None<Pressure>();
            }
        }

        private Optional.Option<LiterPerHour> ReadGasFlowOrDisable()
        {
            try
            {
                return gasFlowMeasure.ReadValue();
            }
            catch (System.Exception e)
            {
                logger.Error("While reading gas-flow measure: {0}. Disabling!", e.Message);
                CleanupFailed(gasFlowMeasure.Cleanup);
                // Same pattern: release the failed device, replace it, then return None.
                gasFlowMeasure = new NoGasFlowMeasure();
                return Optional.Option.None<LiterPerHour>();
            }
        }

        /// <summary>
        /// Releases a device that failed to read before it is replaced; a release that fails too is
        /// only logged, so that reading never throws.
        /// </summary>
        private static void CleanupFailed(System.Action cleanup)
        {
            try
            {
                cleanup();
            }
            catch (System.Exception e)
            {
                logger.Error("While releasing a disabled device: {0}", e.Message);
            }
        }

        /// <summary>
        /// Releases gas flow, balance, pressure and extra, in that order. There is no catch here,
        /// so an exception from one device skips the devices after it.
        /// </summary>
        public void Cleanup()
        {
            gasFlowMeasure.Cleanup();
            balance.Cleanup();
            pressureMeasure.Cleanup();
            extraMeasure.Cleanup();
        }

    }
}
