/*
 * Owns the measurement devices and the gas and aux control, all obtained from a fresh
 * dependency-injection scope, and samples them once per cycle. ReadAll starts the balance and
 * signal reads in parallel on the thread pool, then reads flow, pressure and the extra value one
 * after another, timing each read. If a measurement device throws during a read, it is logged,
 * disposed and set to null, and its readings come back as None from then on. EnsureConnections
 * rebuilds everything when any of the four measurement devices has been dropped. Dispose releases
 * those devices and the scope.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using BrilaRex.Domain.Modules;
using BrilaRex.Domain.Modules.Balance;
using BrilaRex.Utils;
using Microsoft.Extensions.DependencyInjection;
using NLog;
using Optional;
using Optional.Unsafe;

namespace BrilaRex.Domain {

    /// <summary>
    /// Implementation of real hardware control that disables devices that failed to read out and provides access to
    /// disposed devices.
    /// </summary>
    public class HardwareControlWithFailSafe : IHardwareControl, IDisposable {

        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private readonly IServiceProvider provider;
        private readonly Configuration config;

        private IBalance balance;
        private IGasFlowMeasure gasFlowMeasure;
        private IPressureMeasure pressureMeasure;
        private IExtraMeasure extraMeasure;
        private IGasControlDevice gasControl;
        private IAuxControl auxControl;
        /// <summary>
        /// Scope the devices come from; disposing it in ReleaseHardware ends the lifetime of the
        /// scoped services it created.
        /// </summary>
        private IServiceScope scope;

        public HardwareControlWithFailSafe(IServiceProvider provider, Configuration config)
        {
            this.provider = provider;
            this.config = config;

            SetupHardware();
        }

        private void SetupHardware()
        {
            // A new scope on every setup means a rebuild after ReleaseHardware resolves services
            // from a live scope, not from the one just disposed.
            scope = provider.CreateScope();
            HardwareFactory factory = new HardwareFactory(scope.ServiceProvider, config);

            // Only a gas control failure is tolerated, by substituting NoGasControlDevice.
            // Exceptions from the other factory calls are not caught here and reach the
            // constructor or the EnsureConnections caller.
            try
            {
                gasControl = factory.GetOrCreateGasControlDevice();
            }
            catch (Exception e)
            {
                logger.Error(Translated.NotYet("Unable to create gas control device: {0}", e.Message));
                gasControl = new NoGasControlDevice();
            }
            balance = factory.CreateBalance();
            gasFlowMeasure = factory.CreateGasFlowMeasure();
            pressureMeasure = factory.CreatePressureMeasure();
            extraMeasure = factory.CreateExtraMeasure();
            auxControl = scope.ServiceProvider.GetRequiredService<IAuxControl>();
        }

        /// <summary>
        /// The stopwatch starts inside the task, so the elapsed time covers only the producer call
        /// and not the wait for a pool thread. The token only cancels the task if it is cancelled
        /// before the task starts; the producer never sees it.
        /// </summary>
        public Task<(T, TimeSpan)> Sample<T>(Func<T> producer, CancellationToken token)
        {
            return Task.Run(() =>
                            {
                                Stopwatch watch = Stopwatch.StartNew();
                                T res = producer();
                                watch.Stop();
                                return (res, watch.Elapsed);
                            },
                            token);
        }

        /// <summary>
        /// Balance and signals are started first so they overlap the three sequential reads of
        /// flow, pressure and extra. Each latency still measures only its own producer.
        /// </summary>
        public async Task<MeasuredValues> ReadAll(CancellationToken token)
        {
            Task<(Option<Gram>, TimeSpan)> balanceTask 
                = Sample(ReadBalanceOrDisable, token);

            Task<(SignalState, TimeSpan)> signalsTask
                = Sample(() => auxControl.ReadSignals(), token);

            (Option<LiterPerHour> flow, TimeSpan flowLatency) = await Sample(ReadGasFlowOrDisable, token).ConfigureAwait(false);
            (Option<Pressure> pressure, TimeSpan pressureLatency) = await Sample(ReadPressureOrDisable, token).ConfigureAwait(false);
            (Option<ExtraValue> extra, TimeSpan extraLatency) = await Sample(ReadExtraOrDisable, token).ConfigureAwait(false);

            (Option<Gram> weight, TimeSpan weightLatency) = await balanceTask.ConfigureAwait(false);
            (SignalState signals, TimeSpan signalsLatency) = await signalsTask.ConfigureAwait(false);



            return new MeasuredValues {
                Weight = weight, WeightLatency = weightLatency,
                Flow = flow, FlowLatency = flowLatency,
                Pressure = pressure, PressureLatency = pressureLatency,
                ExtraValue = extra, ExtraValueLatency = extraLatency,
                Signals = signals, SignalsLatency = signalsLatency,
            };
        }

        public IGasFlowMeasure GasFlowMeasure => gasFlowMeasure;
        public IGasControlDevice GasControl => gasControl;
        public IAuxControl AuxControl => auxControl;

        /// <summary>
        /// SomeNotNull turns an already disabled (null) device into None, so no hardware is
        /// touched. On any exception the device is disposed and nulled, so later cycles skip it
        /// until EnsureConnections recreates it.
        /// </summary>
        private Option<ExtraValue> ReadExtraOrDisable()
        {
            try
            {
                return extraMeasure.SomeNotNull().FlatMap(device => device.ReadValue());

            }
            catch (Exception ex)
            {
                logger.Error("While reading extra measure: {0}. Disabling!", ex.Message);
                extraMeasure.Dispose();
                extraMeasure = null;
                return Optional.Option.None<ExtraValue>();
            }
        }

        /// <summary>
        /// Same disable-on-failure pattern, here for the balance read that ReadAll runs in parallel
        /// with the others.
        /// </summary>
        private Option<Gram> ReadBalanceOrDisable()
        {
            try
            {
                return balance.SomeNotNull().FlatMap(device => device.ReadValue());
            }
            catch (Exception ex)
            {
                logger.Error("While reading balance: {0}. Disabling!", ex.Message);
                balance?.Dispose();
                balance = null;
                return Optional.Option.None<Gram>();
            }
        }

        private Option<Pressure> ReadPressureOrDisable()
        {
            try
            {
                return pressureMeasure.SomeNotNull().FlatMap(device => device.ReadValue());
            }
            catch (Exception ex)
            {
                logger.Error("While reading pressure measure: {0}. Disabling!", ex.Message);
                pressureMeasure?.Dispose();
                pressureMeasure = null;
                return Optional.Option.None<Pressure>();
            }
        }

        private Option<LiterPerHour> ReadGasFlowOrDisable()
        {
            try
            {
                return gasFlowMeasure.SomeNotNull().FlatMap(device => device.ReadValue());
            }
            catch (Exception ex)
            {
                logger.Error("While reading gas-flow measure: {0}. Disabling!", ex.Message);
                gasFlowMeasure?.Dispose();
                gasFlowMeasure = null;
                return Optional.Option.None<LiterPerHour>();
            }
        }

        public void Dispose()
        {
            ReleaseHardware();
        }

        /// <summary>
        /// Nulling each field lets a second call skip that device and marks it as missing for
        /// EnsureConnections. Gas control and aux control are not disposed here directly.
        /// </summary>
        private void ReleaseHardware()
        {
            gasFlowMeasure?.Dispose();
            gasFlowMeasure = null;
            balance?.Dispose();
            balance = null;
            pressureMeasure?.Dispose();
            pressureMeasure = null;
            extraMeasure?.Dispose();
            extraMeasure = null;
            scope?.Dispose();
            scope = null;
        }

        /// <summary>
        /// Returns at once while all four measurement devices are present. If any one was disabled
        /// by a failed read, every device is torn down and rebuilt, including those still working.
        /// Gas control and aux control are not checked.
        /// </summary>
        public void EnsureConnections()
        {
            if (gasFlowMeasure != null && balance != null && pressureMeasure != null && extraMeasure != null)
            {
                return;
            }

            ReleaseHardware();
            SetupHardware();
        }
    }
}
