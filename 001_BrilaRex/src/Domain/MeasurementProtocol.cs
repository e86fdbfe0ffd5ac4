/*
 * Builds the in-memory protocol of a test run from event-bus messages. TestStarted clears the
 * entries and the tare and stores the calibration curve index, and a step whose RecordValues is
 * false marks recording as paused. Each NewValues sample is tared and republished; for recording
 * steps it is also appended as a MeasurementEntry and published. TestFinished captures the gas
 * integral. The tare is the balance weight of the first recording sample, and running time only
 * advances between recorded samples, so a pause adds nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Optional;
using Optional.Unsafe;
using BrilaRex.Utils;
using NLog;

namespace BrilaRex.Domain {

    public class MeasurementProtocol {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private readonly List<MeasurementEntry> entries;        

        private readonly EventBus eventBus;

        /// <summary>
        /// Weight passed to Gram.Minus for every reading. It is zero until the first recording
        /// sample supplies one and is reset to zero on TestStarted.
        /// </summary>
        private Gram tare;

        public MeasurementProtocol(EventBus eventBus) {
            entries = new List<MeasurementEntry>();
            this.eventBus = eventBus;
            tare = Gram.From(0);

            recordingPaused = false;

            // A new test discards the previous run's entries, so All only reflects the current
            // test.
            this.eventBus.Subscribe(delegate(TestStarted message)
            {
                tare = Gram.From(0);
                entries.Clear();
                recordingPaused = false;
                CalibrationCurveIndex = message.CalibrationCurveIndex;
            });

            // Only sets the flag. The next recording sample clears it and reuses the last running
            // time instead of adding the time gap.
            this.eventBus.Subscribe(delegate(StepChanged message)
            {
                if (!message.Step.RecordValues)
                {
                    logger.Info("Recording paused...");
                    recordingPaused = true;
                }
            });
            this.eventBus.Subscribe<NewValues>(delegate (NewValues message)
            {
                ProcessNewValues(message.Step, message.Time, message.Values);
            });
            // The float pattern matches only when the nullable holds a value, so a null integral
            // becomes None.
            this.eventBus.Subscribe(delegate(TestFinished message) {
                GasIntegral = message.GasIntegral switch {
                    float g => Option.Some<double>(g),
                    _ => Option.None<double>()
                };
            });
        }

        /// <summary>
        /// Exposes the live list, not a copy; it grows as samples arrive and is cleared by the next
        /// TestStarted.
        /// </summary>
        public IEnumerable<MeasurementEntry> All => entries;
         
        public Option<double> GasIntegral { get; private set; }

        public int CalibrationCurveIndex { get; set; }

        /// <summary>
        /// If the first recording sample has no balance value, the tare keeps its current value
        /// (zero after TestStarted) and only a warning is logged.
        /// </summary>
        private void SetTareFrom(MeasuredValues values) {
            if (values.Weight.HasValue)
            {
                tare = values.Weight.ValueOrFailure();
            }
            else
            {
                logger.Warn("Unable to get tare at test start. No balance value present.");
            }
        }

        /// <summary>
        /// Only Weight is adjusted, and a missing weight stays None. Signals and latencies from the
        /// raw sample are not carried over.
        /// </summary>
        private TaredValues ApplyTare(MeasuredValues values) {
            return new TaredValues {
                Weight = values.Weight.Map(x => x.Minus(tare)),
                Flow = values.Flow,
                Pressure = values.Pressure,
                ExtraValue = values.ExtraValue
            };
        }

        /// <summary>
        /// Set when a non-recording step begins and cleared by the next recorded sample.
        /// </summary>
        private bool recordingPaused;

        private void ProcessNewValues(StepDescription step, DateTime time, MeasuredValues values) {            
            // An empty list means this is the run's first recording sample, so the tare is taken
            // here. Pause samples before it are tared with the existing tare.
            if (step.IsRecording && !entries.Any())
            {
                // first measuring, set tare
                SetTareFrom(values);
            }

            TaredValues taredValues = ApplyTare(values);
            // Every sample is republished tared, pause steps included, so subscribers see samples
            // even when nothing is recorded.
            eventBus.Publish(new NewValuesWithTare(step, taredValues));
            
            // The first entry gets zero running time. Example: last entry at 5 s taken at
            // 10:00:05, sample at 10:00:06 gives 6 s. If a pause came in between, the first sample
            // after it keeps 5 s, and later ones add only their own gaps.
            if (step.IsRecording) {
                TimeSpan relativeRunningTime = TimeSpan.Zero;
                if (entries.Any())
                {
                    MeasurementEntry lastEntry = entries.Last();
                    if (recordingPaused)
                    {
                        // if recording is paused: relative running time is the same as last time
                        relativeRunningTime = lastEntry.RelativeRunningTime;
                    }
                    else
                    {
                        relativeRunningTime = lastEntry.RelativeRunningTime.Add(time.Subtract(lastEntry.Time));
                    }
                }
                if (recordingPaused)
                {
                    logger.Info("Recording resumed");
                    recordingPaused = false;
                }


                MeasurementEntry entry = new MeasurementEntry
                {
                    Step = step,
                    Time = time,
                    RelativeRunningTime = relativeRunningTime,
                    Values = taredValues
                };
                entries.Add(entry);

                // Published after being added, so a subscriber reading All already finds this
                // entry.
                eventBus.Publish(entry);
            }
        }
    }

    /// <summary>
    /// Carries the new step and the full step list; MeasurementProtocol reacts only to the step's
    /// RecordValues flag.
    /// </summary>
    class StepChanged
    {
        public StepChanged(TestStep step, List<TestStep> all) {
            Step = step;
            All = all;
        }

        public TestStep Step { get; }
        public List<TestStep> All { get; }
    }

    /// <summary>
    /// MeasurementProtocol copies only CalibrationCurveIndex from this message.
    /// </summary>
    class TestStarted {
        public TestStarted(DateTime time, MeasuredValues values, int calibrationCurveIndex) {
            Time = time;
            Values = values;
            CalibrationCurveIndex = calibrationCurveIndex;
        }

        public DateTime Time { get; }
        public MeasuredValues Values { get; }
        public int CalibrationCurveIndex { get; }
    }

    class TestFinished {

        /// <summary>
        /// GasIntegral is null when no integral is available; MeasurementProtocol turns that into
        /// None.
        /// </summary>
        public TestFinished(TestTimings timings, List<TestStep> all, float? gasIntegral, bool aborted)
        {
            Timings = timings;
            All = all;
            GasIntegral = gasIntegral;
            Aborted = aborted;
        }

        public TestTimings Timings { get; }
        
        public List<TestStep> All { get; }
        public float? GasIntegral { get; }
        public bool Aborted { get; }
    }

    class TimeoutHit {}

    class TimeDisplay
    {
        public TimeDisplay(string text, bool warn) {
            Text = text;
            Warn = warn;
        }

        public string Text { get; }
        public bool Warn { get; }

        /// <summary>
        /// Value equality over Text and Warn: equal text and warning flag compare equal and hash
        /// alike.
        /// </summary>
        public override bool Equals(object obj) {
            return obj is TimeDisplay display &&
                   Text == display.Text &&
                   Warn == display.Warn;
        }

        public override int GetHashCode() {
            int hashCode = 1377999391;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Text);
            hashCode = hashCode * -1521134295 + Warn.GetHashCode();
            return hashCode;
        }
    }

    /// <summary>
    /// Raw sample before tare; MeasurementProtocol answers each with a NewValuesWithTare.
    /// </summary>
    class NewValues
    {
        public NewValues(StepDescription step, DateTime time, MeasuredValues values) {
            Step = step;
            Time = time;
            Values = values;
        }

        public StepDescription Step { get; }
        public DateTime Time { get; }
        public MeasuredValues Values { get; }
    }

    /// <summary>
    /// New values received. Balance measurements already adjusted with tare value.
    /// </summary>
    public class NewValuesWithTare {
        public NewValuesWithTare(StepDescription step, TaredValues values) {
            Step = step;
            Values = values;
        }

        public StepDescription Step { get; }
        public TaredValues Values { get; }
    }

    public class ContinueButtonPressed {
    }

    public class EmergencyHaltExecuted {
    }

    /// <summary>
    /// True: Signal is HIGH.
    /// </summary>
    public class EmergencyHaltSignalChanged
    {
        /// <summary>
        /// True: Signal is HIGH.
        /// </summary>
        public bool State { get; set; }
    }

    /// <summary>
    /// Time taken by measurements.
    /// </summary>
    public struct TimeMeasurement
    {
        public TimeSpan Weight { get; set; }
        public TimeSpan Flow { get; set; }
        public TimeSpan Pressure { get; set; }
        public TimeSpan Signals { get; set; }
        public TimeSpan Measurement { get; set; }
        public TimeSpan Cycle { get; set; }

        /// <summary>
        /// One-letter labels, with Signals shown as L. Example: a 12.34 ms weight read appears as
        /// "W 12.3ms".
        /// </summary>
        public override string ToString()
        {
            return "W " + FormatMilliseconds(Weight) + ", F " + FormatMilliseconds(Flow)
                   + ", P " + FormatMilliseconds(Pressure) + ", L " + FormatMilliseconds(Signals)
                   + ", M " + FormatMilliseconds(Measurement)
                   + ", C " + FormatMilliseconds(Cycle);
        }

        /// <summary>
        /// Rounds to one decimal with the current culture's separator, so 12.36 ms becomes 12.4ms.
        /// </summary>
        internal static string FormatMilliseconds(TimeSpan x)
        {
            return $"{x.TotalMilliseconds:0.0}ms";
        }
    }
}
