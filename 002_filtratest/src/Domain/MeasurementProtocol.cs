/*
 * Builds the list of recorded measurements for a test from events on the bus. TestStarted clears
 * the list and the tare. Each NewValues is tared and republished as NewValuesWithTare. During
 * recording steps it is also stored as a MeasurementEntry, whose running time skips the gap left
 * by non-recording steps. The first recording reading after a start sets the tare. TestFinished
 * integrates the gas flow over the vaporization, gas-breakthrough and demoisturizing intervals
 * with the trapezoid rule, and the result is exposed as GasIntegral.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using filtratest.Utils;
using NLog;
using Optional;
using Optional.Unsafe;

namespace filtratest.Domain
{
    public class MeasurementProtocol
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private readonly List<MeasurementEntry> entries;
        private readonly EventBus eventBus;

        private Gram tare;
        /// <summary>
        /// Set when a non-recording step begins. The next stored entry then reuses the previous
        /// running time instead of adding the elapsed gap.
        /// </summary>
        private bool recordingPaused;

        public MeasurementProtocol(EventBus eventBus)
        {
            entries = new List<MeasurementEntry>();
            this.eventBus = eventBus;
            tare = Gram.From(0);
            recordingPaused = false;

            // Clears what an earlier test left behind, so one protocol instance can serve repeated
            // runs.
            this.eventBus.Subscribe<TestStarted>(message =>
            {
                tare = Gram.From(0);
                entries.Clear();
                recordingPaused = false;
            });
            // This handler only sets the flag. ProcessNewValues clears it again when it stores the
            // next entry; a later StepChanged does not.
            this.eventBus.Subscribe<StepChanged>(message =>
            {
                if (!message.Step.RecordValues)
                {
                    logger.Info("Recording paused...");
                    recordingPaused = true;
                }
            });
            this.eventBus.Subscribe<NewValues>(message =>
            {
                ProcessNewValues(message.Step, message.Time, message.Values);
            });
            this.eventBus.Subscribe<TestFinished>(message =>
            {
                ComputeGasIntegral();
            });
        }


        public IEnumerable<MeasurementEntry> All => entries;

        /// <summary>
        /// None until the first TestFinished. After that it holds the result of the most recent
        /// test, and TestStarted does not clear it.
        /// </summary>
        public Optional.Option<double> GasIntegral { get; private set; }

        private void ComputeGasIntegral()
        {
            var usedSteps = new List<StepType>
            {
                StepType.Vaporization,
                StepType.GasBreakthrough,
                StepType.Demoisturizing,
            };

            // Pairs each entry with the one after it: entries A, B, C give the intervals (A,B) and
            // (B,C). With fewer than two entries the sum is 0.
            var starts = entries;
            var ends = entries.Skip(1);
            var intervals = starts.Zip(ends, (left, right) => Tuple.Create(left, right));
            GasIntegral = Option.Some(intervals.Sum(interval =>
            {
                var start = interval.Item1;
                var end = interval.Item2;

                // Both ends must belong to a used step type, so an interval that crosses into or
                // out of another step type adds nothing.
                if (!usedSteps.Contains(start.Step.Type) || !usedSteps.Contains(end.Step.Type))
                {
                    return 0.0;
                }

                // An interval with a missing flow at either end also adds nothing.
                if (!start.Values.Flow.HasValue || !end.Values.Flow.HasValue)
                {
                    return 0.0;
                }

                var durationInHours =
                    (end.RelativeRunningTime.TotalHours - start.RelativeRunningTime.TotalHours);
                var summedFlowInLpH =
                    (start.Values.Flow.ValueOrFailure().Value +
                     end.Values.Flow.ValueOrFailure().Value);

                // Trapezoid rule. Flows of 2 and 4 over 0.5 hours give (2 + 4) × 0.5 × 0.5 = 1.5.
                return summedFlowInLpH * durationInHours * (1 / 2.0);
            }));
        }

        /// <summary>
        /// When no weight is present, the tare keeps its previous value, which is zero just after
        /// TestStarted.
        /// </summary>
        private void SetTareFrom(MeasuredValues values)
        {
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
        /// Only the weight is adjusted. A missing weight stays None, and flow, pressure and the
        /// extra value pass through unchanged.
        /// </summary>
        private MeasuredValues ApplyTare(MeasuredValues values)
        {
            return new MeasuredValues(
                values.Weight.Map(x => x.Minus(tare)),
                values.Flow,
                values.Pressure,
                values.ExtraValue);
        }

        private void ProcessNewValues(StepDescription step, DateTime time, MeasuredValues values)
        {
            // The tare comes from the first reading of a recording step while the list is still
            // empty, so the first stored weight is that reading minus itself.
            if (step.IsRecording && !entries.Any())
            {
                SetTareFrom(values);
            }

            var valuesWithTare = ApplyTare(values);

            // Published for every reading, including those during pauses, because it comes before
            // the recording check.
            eventBus.Publish(new NewValuesWithTare(step, valuesWithTare));

            if (!step.IsRecording)
            {
                return;
            }

            // The first entry of a test starts at zero running time.
            var relativeRunningTime = TimeSpan.Zero;
            if (entries.Any())
            {
                var lastEntry = entries.Last();
                if (recordingPaused)
                {
                    relativeRunningTime = lastEntry.RelativeRunningTime;
                }
                else
                {
                    // Example: the last entry stood at 10 s of running time and 2 s of wall-clock
                    // time have passed, so this entry gets 12 s.
                    relativeRunningTime = lastEntry.RelativeRunningTime.Add(time.Subtract(lastEntry.Time));
                }
            }

            // The flag is cleared only when an entry is stored. The pause gap is therefore skipped
            // exactly once, for the first entry after resuming.
            if (recordingPaused)
            {
                logger.Info("Recording resumed");
                recordingPaused = false;
            }

            var entry = new MeasurementEntry()
            {
                Step = step,
                Time = time,
                RelativeRunningTime = relativeRunningTime,
                Values = valuesWithTare
            };

            entries.Add(entry);
            // Subscribers get the entry only after it has been added to the list.
            eventBus.Publish(entry);
        }
    }
}
