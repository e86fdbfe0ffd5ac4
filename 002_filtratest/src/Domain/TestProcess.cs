/*
 * Runs a test as a sequence of steps, driven by repeated calls to Poll. Each poll updates the time
 * display and lets the ticker publish readings at the acquisition interval. After MarkForContinue,
 * the next poll ends the current step, takes a reading at the boundary and enters the next step.
 * Every step entered publishes StepChanged, and the first one is preceded by starting the ticker
 * and publishing TestStarted. Passing the last step instead stops the ticker, releases the
 * hardware and publishes TestFinished. Step durations are gathered in one TestTimings, which also
 * feeds the countdowns of later steps.
 */
using filtratest.Utils;
using Optional;
using Optional.Unsafe;
using System;
using System.Collections.Generic;

namespace filtratest.Domain
{
    public class TestProcess
    {
        private readonly EventBus eventBus;
        private readonly List<TestStep> steps;
        private readonly TimeSpan acquisitionInterval;
        private readonly IHardwareControl hardwareControl;

        /// <summary>
        /// -1 means not yet started and steps.Count means finished; any value in between indexes
        /// steps.
        /// </summary>
        private int currentStep;
        private bool markForContinue;
        /// <summary>
        /// Wall-clock time at which the current step began; used for its duration and for the
        /// displayed time.
        /// </summary>
        private DateTime lastStart;
        /// <summary>
        /// Makes sure TimeoutHit is published at most once per step; it is reset on each
        /// transition.
        /// </summary>
        private bool timeoutHit;
        /// <summary>
        /// Countdown of the current step, or None when the step has none.
        /// </summary>
        private Option<TimeSpan> countDown;
        private readonly TestTimings timings;
        private bool started;
        private readonly Ticker ticker;
        /// <summary>
        /// Null until the first update. The first assignment always publishes, because Equals
        /// against null returns false.
        /// </summary>
        private TimeDisplay timeDisplay;

        public TestProcess(EventBus eventBus,
                    List<TestStep> steps,
                    TimeSpan acquisitionInterval,
                    IHardwareControl hardwareControl)
        {
            this.eventBus = eventBus;
            this.steps = steps;
            this.acquisitionInterval = acquisitionInterval;
            this.hardwareControl = hardwareControl;

            currentStep = -1;
            // Starts as true, so the first Poll moves from -1 into step 0 and starts the test.
            markForContinue = true;
            lastStart = new DateTime();
            timeoutHit = false;
            countDown = Option.None<TimeSpan>();
            timings = new TestTimings();
            started = false;
            ticker = new Ticker();
        }

        public void MarkForContinue()
        {
            markForContinue = true;
        }

        public bool IsFinished()
        {
            // True once currentStep has moved past the last index.
            return currentStep >= steps.Count;
        }

        public Option<TestStep> GetCurrentStep()
        {
            if (currentStep < 0 || currentStep >= steps.Count)
            {
                return Option.None<TestStep>();
            }
            else
            {
                return Option.Some(steps[currentStep]);
            }
        }

        private TimeDisplay TimeDisplay
        {
            get
            {
                return timeDisplay;
            }
            set
            {
                // Publishes only on a change, so polling faster than the display changes does not
                // flood the bus.
                if (!value.Equals(timeDisplay))
                {
                    timeDisplay = value;
                    eventBus.Publish(timeDisplay);
                }
            }
        }

        private void UpdateTime(TestStep step)
        {
            // With a countdown, shows the time left until it runs out, and after that the elapsed
            // time with warn set. With a 60 s countdown, 45 s elapsed shows 0:15, and 70 s elapsed
            // shows 1:10 with a warning.
            TimeSpan runningTime = DateTime.Now - lastStart;
            var warn = false;
            countDown.MatchSome(countDown =>
            {
                if (runningTime.CompareTo(countDown) > 0)
                {
                    warn = true;
                    // TimeoutHit is sent only on the first poll past the countdown within each
                    // step.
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
            // The ticker decides when to call back, and the reading is stamped with the time it
            // supplies.
            ticker.Tick(time =>
            {
                RecordAndPublish(step.Description, time);
            });
        }

        private void RecordAndPublish(StepDescription step, DateTime timestamp)
        {
            eventBus.Publish(new NewValues(step, timestamp, hardwareControl.ReadAll()));
        }

        private void RecordAndPublish(StepDescription step)
        {
            RecordAndPublish(step, DateTime.Now);
        }

        /// <summary>
        /// Shows minutes, seconds and tenths with the culture's decimal separator: 1 min 5.37 s
        /// gives 1:05.3 with a dot separator. Hours are left out, so 61 minutes shows as 1:00.0.
        /// </summary>
        public string FormatTime(TimeSpan time)
        {
            var decimalSeparator = Convert.ToChar(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            return string.Format("{0:#0.}:{1:00.}{3}{2:0.}",
            time.Minutes,
            time.Seconds,
            Math.Floor(time.Milliseconds / 100.0),
            decimalSeparator
            );
        }

        private void RecordForTransition(Option<StepDescription> from, Option<StepDescription> to)
        {
            // The boundary reading is labelled with the step being left if that step records,
            // otherwise with the step being entered. Leaving a pause for a recording step still
            // gets one reading; between two non-recording steps none is taken.
            if (from.HasValue && from.ValueOrFailure().IsRecording)
            {
                RecordAndPublish(from.ValueOrFailure());
            }
            else if (to.HasValue && to.ValueOrFailure().IsRecording)
            {
                RecordAndPublish(to.ValueOrFailure());
            }
        }

        private void SignalStart(StepDescription step)
        {
            ticker.Start(acquisitionInterval);
            // Reads the hardware again for the values carried by TestStarted.
            eventBus.Publish(new TestStarted(DateTime.Now, hardwareControl.ReadAll()));
        }

        private bool TransitionSteps()
        {
            var now = DateTime.Now;
            var optionOfCurrent = GetCurrentStep();
            optionOfCurrent.MatchSome(current =>
            {
                // Done receives the measured duration, so the step can store it in timings before
                // the index moves on.
                current.Done(timings, now.Subtract(lastStart));
            });
            // The state for the new step is reset before any reading or event for it goes out.
            currentStep++;
            markForContinue = false;
            lastStart = now;
            timeoutHit = false;
            var optionOfNext = GetCurrentStep();

            RecordForTransition(
                optionOfCurrent.Map(x => x.Description),
                optionOfNext.Map(x => x.Description)
                );

            if (IsFinished())
            {
                ticker.Stop();
                // The hardware is released after the final boundary reading and before
                // TestFinished is sent.
                hardwareControl.Cleanup();
                eventBus.Publish(new TestFinished(timings, steps));
                return false;
            }
            else
            {
                var next = steps[currentStep];
                if (!started)
                {
                    SignalStart(next.Description);
                    started = true;
                }
                // Worked out from the timings gathered so far, so a step's countdown can depend on
                // the durations of earlier steps.
                countDown = next.HasCountDown ?
                    Option.Some(next.EvaluateCountDown(timings)) : Option.None<TimeSpan>();
                eventBus.Publish(new StepChanged(next, steps));

                return true;
            }
        }

        public bool Poll()
        {
            // Returns false once the test is finished and true while steps remain, so callers can
            // keep polling until they get false.
            if (IsFinished())
            {
                return false;
            }

            // Before the first transition there is no current step, so nothing is displayed or
            // recorded.
            GetCurrentStep().MatchSome(current =>
            {
                UpdateTime(current);
                UpdateStep(current);
            });

            // Without a continue mark the current step simply keeps running.
            if (!markForContinue)
            {
                return true;
            }

            return TransitionSteps();
        }
    }
}
