/*
 * Supervises the gas hardware from a polling loop queued on a WPF dispatcher: each pass reads all
 * measurements, publishes edge-triggered signal events and a timing report, then drives the bypass
 * and overpressure valves from the measured versus nominal pressure. Setting NominalPressure is
 * the other way in; it immediately switches between vacuum valve, bypass valve and gas pressure
 * control. bypassOpen and overpressureValveOpen cache the last command sent, so repeated requests
 * reach the hardware only on a change. Config is not set by the constructor and must be assigned
 * before polling starts or NominalPressure is set, since both read it.
 */
using BrilaRex.Utils;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Optional;
using BrilaRex.Extensions;
using NLog;
using Optional.Collections;

namespace BrilaRex.Domain.Modules
{
    /// <summary>
    /// Percent values: the opening and thresholds are multiplied by 0.01 where used, so an opening
    /// of 50 sends 0.5.
    /// </summary>
    public class HardwareSupervisorConfig
    {
        public double BypassValveOpening { get; set; }
        public double BypassValveThreshold { get; set; }
        public Pressure BypassActivationPressure { get; set; }
        public double OverpressureValveClosingThreshold { get; set; }
        public double OverpressureValveOpeningThreshold { get; set; }
    }

    public class HardwareSupervisor
    {
        private static readonly Logger LOGGER = LogManager.GetCurrentClassLogger();

        private readonly EventBus bus;
        private readonly TimeSpan hardwarePollDelay;
        private CancellationTokenSource source;
        private DispatcherOperation<Task> backgroundTask;
        private bool bypassOpen;
        private bool overpressureValveOpen;
        private Option<PressureSetup> nominalPressure;
        /// <summary>
        /// Signal states from the previous poll, used for edge detection in UpdateSignals.
        /// </summary>
        private bool continueWasPressed;
        private bool emergencyHalted;

        public MeasuredValues Measurement { get; internal set; } = new MeasuredValues();
        public IHardwareControl HardwareControl { get; }

        public Option<PressureSetup> NominalPressure
        {
            get { return nominalPressure; }
            set
            {
                // An unchanged setup sends no commands. The bypass may open only when a setup
                // follows no setup, or while it is still open; once polling has closed it, later
                // setups go through gas pressure control.
                if (nominalPressure == value)
                {
                    return;
                }

                var wasSet = nominalPressure.HasValue;
                nominalPressure = value;
                SetBypassAndGasControl(nominalPressure, !wasSet || bypassOpen);
            }
        }

        /// <summary>
        /// With a setup, the relaxation valve closes and the code uses one of three paths: the
        /// vacuum valve plus gas control, the bypass with the gas valve closed when above the
        /// activation pressure, or gas control alone. The vacuum path leaves the bypass as it is.
        /// Without a setup, all valves close and the relaxation valve opens.
        /// </summary>
        private void SetBypassAndGasControl(Option<PressureSetup> nominal, bool bypassCanBeOpen)
        {
            nominal.Match(x =>
            {
                HardwareControl.AuxControl.SetRelaxationValve(false);
                if (x.UseVacuumValve)
                {
                    HardwareControl.AuxControl.SetVacuumValve(true);
                    HardwareControl.GasControl.SetPressureControl(x.Pressure);
                } else if (x.Pressure > Config.BypassActivationPressure && bypassCanBeOpen)
                {
                    HardwareControl.GasControl.CloseValve();
                    SetBypassValve(true);
                }
                else
                {
                    SetBypassValve(false);
                    HardwareControl.GasControl.SetPressureControl(x.Pressure);
                }
            }, () =>
            {
                SetBypassValve(false);
                HardwareControl.GasControl.CloseValve();
                HardwareControl.AuxControl.SetVacuumValve(false);
                HardwareControl.AuxControl.SetRelaxationValve(true);
            });
        }

        /// <summary>
        /// Time when the last ReadAll completed; MinValue until the first poll.
        /// </summary>
        public DateTime Timestamp = DateTime.MinValue;

        public HardwareSupervisorConfig Config { get; set; }

        public HardwareSupervisor(IHardwareControl hardwareControl, EventBus bus, Configuration configuration)
        {
            this.HardwareControl = hardwareControl;
            this.bus = bus;
            this.hardwarePollDelay = configuration.HardwarePollDelay();
        }

        public void StartOn(Dispatcher dispatcher)
        {
            if (source != null)
            {
                throw new InvalidOperationException("Cannot start hardware supervision twice");
            }

            source = new CancellationTokenSource();
            // The same token cancels a still-queued dispatcher operation and, inside
            // RunHardwarePolling, the loop's delays and reads.
            backgroundTask =
                dispatcher.InvokeAsync(() => RunHardwarePolling(source.Token),
                    DispatcherPriority.Background, source.Token);
        }

        /// <summary>
        /// The fields are cleared only after the polling task has ended; one that failed has been
        /// logged already.
        /// </summary>
        public async void Stop()
        {
            if (source != null)
            {
                source.Cancel();
                // The outer await yields the polling Task; WhenAny waits for it to end without
                // rethrowing its exception.
                await Task.WhenAny(await backgroundTask);
                source = null;
                backgroundTask = null;
            }
        }

        /// <summary>
        /// Runs until cancelled. An IOException is logged and retried after 1 s, skipping the poll
        /// delay. Cancellation ends the loop quietly. Any other exception is logged and rethrown,
        /// which stops polling for good.
        /// </summary>
        private async Task RunHardwarePolling(CancellationToken token)
        {
            try
            {
                var lastUpdate = DateTime.Now;

                while (true)
                {
                    try
                    {
                        var now = DateTime.Now;
                        // Cycle time since the previous pass started, including delays and failed
                        // attempts.
                        var delta = now - lastUpdate;
                        lastUpdate = now;

                        await PollOnce(delta, token);
                    }
                    catch (IOException exception)
                    {
                        LOGGER.Error(exception, "I/O Error during hardware update, waiting to try again...");
                        await Task.Delay(1000, token);

                        continue;
                    }

                    // A zero or negative delay polls back to back.
                    if (hardwarePollDelay > TimeSpan.Zero)
                    {
                        await Task.Delay(hardwarePollDelay, token);
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception exception)
            {
                LOGGER.Error(exception, "Unexpected error during hardware update. Shutting down hardware queries.");
                throw;
            }
        }

        private void SetBypassValve(bool open)
        {
            if (open == bypassOpen)
            {
                return;
            }

            bypassOpen = open;
            HardwareControl.AuxControl.SetBypassValve(
                open ? Config.BypassValveOpening * 0.01 : 0);
        }

        public void SetOverpressureValve(bool open)
        {
            if (open == overpressureValveOpen)
            {
                return;
            }

            overpressureValveOpen = open;
            HardwareControl.AuxControl.SetOverpressureValve(open);
        }

        /// <summary>
        /// Measurements and Timestamp are refreshed first so the signal check, valve decisions and
        /// displayed values all use the same reading. The Stopwatch times only ReadAll, reported as
        /// Measurement, while delta is the full cycle.
        /// </summary>
        private async Task PollOnce(TimeSpan delta, CancellationToken token)
        {
            var timer = Stopwatch.StartNew();
            Measurement = await HardwareControl.ReadAll(token);
            Timestamp = DateTime.Now;
            timer.Stop();
            var time = timer.Elapsed;

            UpdateSignals(Measurement.Signals);

            bus.Publish(new TimeMeasurement
            {
                Flow = Measurement.FlowLatency,
                Weight = Measurement.WeightLatency,
                Pressure = Measurement.PressureLatency,
                Signals = Measurement.SignalsLatency,
                Measurement = time,
                Cycle = delta
            });

            var actualPressure = Measurement.Pressure;
            var nominalPressure = NominalPressure.Map(s => s.Pressure);

            if (ShouldCloseBypass(actualPressure, nominalPressure, Config.BypassValveThreshold, bypassOpen))
            {
                SetBypassValve(false);
                // Once the bypass closes, gas pressure control takes over at the nominal pressure.
                nominalPressure.MatchSome(pressure => HardwareControl.GasControl.SetPressureControl(pressure));
            }

            SetOverpressureValve(OverpressureValveOpenFor(actualPressure, nominalPressure,
                Config.OverpressureValveClosingThreshold,
                Config.OverpressureValveOpeningThreshold, overpressureValveOpen));

            // Missing measured or nominal values are shown as zero.
            HardwareControl.AuxControl.SetCurrentValues(Measurement.Pressure.ValueOr(Pressure.ZERO),
                NominalPressure.Map(s => s.Pressure).ValueOr(Pressure.ZERO), Measurement.Flow.ValueOr(LiterPerHour.ZERO));
        }

        /// <summary>
        /// ContinueButtonPressed and EmergencyHaltExecuted fire only on a rising edge, while
        /// EmergencyHaltSignalChanged fires on either edge. Holding the button across polls
        /// publishes once.
        /// </summary>
        private void UpdateSignals(SignalState input)
        {
            if (input.ContinuePressed && !continueWasPressed)
            {
                bus.Publish(new ContinueButtonPressed());
            }

            if (input.EmergencyHaltActive != emergencyHalted)
            {
                bus.Publish(new EmergencyHaltSignalChanged
                {
                    State = input.EmergencyHaltActive
                });
            }

            if (input.EmergencyHaltActive && !emergencyHalted)
            {
                bus.Publish(new EmergencyHaltExecuted());
            }

            continueWasPressed = input.ContinuePressed;
            emergencyHalted = input.EmergencyHaltActive;
        }


        /// <summary>
        /// An open bypass closes once actual pressure exceeds threshold percent of nominal: nominal
        /// 2 and threshold 90 give 1.8, so 1.9 closes it. With either value missing it closes too.
        /// A closed bypass stays closed.
        /// </summary>
        public static bool ShouldCloseBypass(Option<Pressure> actual, Option<Pressure> nominal, double threshold,
            bool wasOpen)
        {
            if (wasOpen)
            {
                return nominal.Map(n => n * (threshold * 0.01)).FlatMap(closing => actual.Map(a => a > closing))
                    .ValueOr(true);
            }

            return false;
        }

        /// <summary>
        /// Hysteresis between two limits above nominal: nominal 2, closing 3 and opening 10 give
        /// 2.06 and 2.2, so 2.0 closes, 2.25 opens and 2.1 keeps currentState. Limits that are not
        /// strictly ordered, or a missing value, give closed.
        /// </summary>
        public static bool OverpressureValveOpenFor(
            Option<Pressure> actualOption,
            Option<Pressure> nominalOption,
            double closingThreshold,
            double openingThreshold,
            bool currentState
        )
        {
            return actualOption.Both(nominalOption, (actual, nominal) =>
            {
                var opening = nominal * (1 + openingThreshold * 0.01);
                var closing = nominal * (1 + closingThreshold * 0.01);

                if (opening <= closing)
                {
                    return false;
                }

                if (actual < closing)
                {
                    return false;
                }

                if (actual > opening)
                {
                    return true;
                }

                return currentState;
            }).ValueOr(false);
        }
    }
}
