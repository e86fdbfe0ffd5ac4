/*
 * Runs a test as a step state machine driven by repeated Poll calls. Each poll refreshes the time
 * display and periodic measurement snapshots for the current step. When MarkForContinue has been
 * called, TransitionSteps closes the current step, moves to the next, sets the supervisor's
 * nominal pressure from it and publishes step, start and finish events. The first Poll moves from
 * index -1 into step 0, because markForContinue starts true. Steps only advance on continue; a
 * countdown only drives the display and a TimeoutHit event.
 */
using Optional;
using Optional.Unsafe;
using BrilaRex.Domain.Modules;
using BrilaRex.Utils;
using System;
using System.Collections.Generic;
using System.Threading;
using BrilaRex.Extensions;

namespace BrilaRex.Domain
{
    public class TestProcess
    {
        private const double OVERPRESSURE_VALVE_CLOSING_THRESHOLD = 3;

        private readonly EventBus eventBus;
        private readonly List<TestStep> steps;
        private readonly TestProcessConfiguration config;
        private readonly HardwareSupervisor supervisor;
        /// <summary>
        /// -1 before the first transition, steps.Count after the last.
        /// </summary>
        private int currentStep;
        private bool markForContinue;
        private DateTime lastStart;
        private bool timeoutHit;
        /// <summary>
        /// None shows elapsed time; Some shows the time remaining.
        /// </summary>
        private Option<TimeSpan> countDown;
        private readonly TestTimings timings;
        private bool started;
        private readonly Ticker ticker;
        private TimeDisplay timeDisplay;
        private bool aborted;
        private bool vacuumValveOpen;

        public TestProcess(HardwareSupervisor supervisor, EventBus eventBus, List<TestStep> steps,
            TestProcessConfiguration config)
        {
            this.eventBus = eventBus;
            this.steps = steps;
            this.config = config;
            this.supervisor = supervisor;

            currentStep = -1;
            markForContinue = true;
            lastStart = default;
            timeoutHit = false;
            countDown = Option.None<TimeSpan>();
            timings = new TestTimings();
            started = false;
            ticker = new Ticker();
            aborted = false;
        }

        public void MarkForContinue()
        {
            markForContinue = true;
        }

        /// <summary>
        /// Releases the pressure as the end of a test does, then publishes a TestFinished with no
        /// flow integral and the aborted flag set. From here on IsFinished is true, so Poll returns
        /// false.
        /// </summary>
        public void Abort()
        {
            aborted = true;
            supervisor.NominalPressure = Option.None<PressureSetup>();
            eventBus.Publish(new TestFinished(timings, steps, null, true));
        }

        public bool IsFinished()
        {
            return currentStep >= steps.Count || aborted;
        }

        public Option<TestStep> GetCurrentStep()
        {
            if (currentStep >= 0 && currentStep < steps.Count)
            {
                return Option.Some(steps[currentStep]);
            }

            return Option.None<TestStep>();
        }

        /// <summary>
        /// Publishes only when the display text or warning differs, so polling does not flood the
        /// bus.
        /// </summary>
        private TimeDisplay TimeDisplay
        {
            get { return timeDisplay; }
            set
            {
                if (value.Equals(timeDisplay))
                {
                    return;
                }

                timeDisplay = value;
                eventBus.Publish(timeDisplay);
            }
        }

        /// <summary>
        /// With a countdown, the remaining time is shown until it runs out, then the full elapsed
        /// time with a warning and one TimeoutHit per step. For a 30 s countdown, 12 s in shows 18
        /// s, and 35 s in shows 35 s with a warning.
        /// </summary>
        private void UpdateTime(TestStep step)
        {
            bool warn = false;
            var runningTime = DateTime.Now - lastStart;
            countDown.MatchSome(countDown =>
            {
                if (runningTime.CompareTo(countDown) > 0)
                {
                    warn = true;
                    if (!timeoutHit)
                    {
                        timeoutHit = true;
                        eventBus.Publish(new TimeoutHit());
                    }
                }
                else
                {
                    runningTime = countDown.Subtract(runningTime);
                }
            });

            TimeDisplay = new TimeDisplay(FormatTime(runningTime), warn);
        }

        private void UpdateStep(TestStep step)
        {
            // Publishes a snapshot of the supervisor's latest measurement whenever the ticker's
            // Tick runs the callback.
            ticker.Tick(time =>
            {
                SnapshotAndPublish(step.Description);
            });
        }

        private void SnapshotAndPublish(StepDescription step)
        {
            eventBus.Publish(new NewValues(step, supervisor.Timestamp, supervisor.Measurement));
        }

        /// <summary>
        /// Formats hours, minutes, seconds and tenths with the culture's decimal separator; 1 h 2
        /// min 3.456 s gives 01:02:03.4 where the separator is a dot. Days are dropped, since Hours
        /// is 0 to 23.
        /// </summary>
        public string FormatTime(TimeSpan time)
        {
            var thread = Thread.CurrentThread;
            char sep = Convert.ToChar(thread.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            var tenths = Math.Floor(time.Milliseconds / 100d);

            return $"{time.Hours:00.}:{time.Minutes:00.}:{time.Seconds:00.}{sep}{tenths:0.}";
        }

        

        /// <summary>
        /// A boundary touching a recording step gets an extra snapshot, and the ticker is reset to
        /// restart its interval from there.
        /// </summary>
        private void RecordForTransition(Option<StepDescription> from, Option<StepDescription> to)
        {
            GetAssociatedStepForTransition(from, to).MatchSome(step =>
            {
                SnapshotAndPublish(step);
                ticker.Reset();
            });
        }

        private Option<StepDescription> GetAssociatedStepForTransition(Option<StepDescription> from, Option<StepDescription> to)
        {
            // The step being left takes precedence when both record.
            if (from.HasValue && from.ValueOrFailure().IsRecording) return from;
            if (to.HasValue && to.ValueOrFailure().IsRecording) return to;

            return Option.None<StepDescription>();
        }

        private void SignalStart(StepDescription step)
        {
            // Periodic snapshots begin with the first step; TestStarted carries the measurement
            // and calibration curve at that moment.
            ticker.Start(config.AcquisitionInterval);
            eventBus.Publish(new TestStarted(DateTime.Now, supervisor.Measurement,
                supervisor.HardwareControl.GasFlowMeasure.CalibrationCurveIndex));
        }

        private bool TransitionSteps()
        {
            var now = DateTime.Now;
            var current = GetCurrentStep();
            // Done runs before advancing, with the step's duration, so timings already hold that
            // duration when the next step's countdown is evaluated from them.
            current.MatchSome(previous => previous.Done(timings, now - lastStart));

            currentStep++;
            markForContinue = false;
            lastStart = now;
            timeoutHit = false;
            var next = GetCurrentStep();
            RecordForTransition(current.Map(x => x.Description), next.Map(x => x.Description));

            var wasIntegrating = current.Map(x => x.Description.IsIntegrating).ValueOr(false);
            var isIntegrating = next.Map(x => x.Description.IsIntegrating).ValueOr(false);

            // The integral is reset only when integration begins, so consecutive integrating steps
            // accumulate one integral.
            if (!wasIntegrating && isIntegrating)
            {
                supervisor.HardwareControl.GasFlowMeasure.ResetIntegral();
            }

            // A step without pressure, or the end of the list, gives None, which makes the
            // supervisor close the gas path and open the relaxation valve.
            supervisor.NominalPressure = next.FlatMap(x => x.Pressure).Map(pressure => new PressureSetup
            {
                Pressure = pressure,
                UseVacuumValve = config.UseVacuumValve
            });

            if (config.UseVacuumValve)
            {
                var isRecording = next.Map(x => x.Description.IsRecording).ValueOr(false);

                if (isRecording && !vacuumValveOpen)
                {
                    vacuumValveOpen = true;
                }
            }

            // Past the last step: stop snapshots, read the integral (possibly null) and report a
            // normal finish; Poll then returns false.
            if (IsFinished())
            {
                ticker.Stop();
                float? resultIntegral = supervisor.HardwareControl.GasFlowMeasure.ReadIntegral();
                eventBus.Publish(new TestFinished(timings, steps, resultIntegral, false));
                return false;
            }

            var step = steps[currentStep];

            if (!started)
            {
                SignalStart(step.Description);
                started = true;
            }

            // The countdown is evaluated once, on entry, from the timings recorded so far.
            countDown = step.HasCountDown ? Option.Some(step.EvaluateCountDown(timings)) : Option.None<TimeSpan>();
            eventBus.Publish(new StepChanged(step, steps));
            return true;
        }

        /// <summary>
        /// Returns false once finished or aborted, and true while the test continues.
        /// </summary>
        public bool Poll()
        {
            if (IsFinished())
            {
                return false;
            }

            GetCurrentStep().MatchSome(current =>
            {
                UpdateTime(current);
                UpdateStep(current);
            });

            if (!markForContinue)
            {
                return true;
            }

            return TransitionSteps();
        }
    }
}
