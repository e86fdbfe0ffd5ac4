/*
 * Builds the ordered step list for a test specification. Zero durations and a zero washing count
 * switch phases off, and pauses carry no pressure so the supervisor releases it between phases.
 * Timing callbacks fill TestTimings as steps end, and the final demoisturizing countdown is
 * derived from those recorded values.
 */
using Optional;
using System;
using System.Collections.Generic;

namespace BrilaRex.Domain
{
    public class TestStepList
    {
        public static bool IsZero(TimeSpan time)
        {
            return TimeSpan.Zero.Equals(time);
        }

        /// <summary>
        /// No pressure, no countdown, and a done callback that records nothing.
        /// </summary>
        private static TestStep MakePause()
        {
            return new TestStep(new StepDescription(StepType.Pause),
                Option.None<Pressure>(),
                (timings, duration) => { });
        }

        private readonly List<TestStep> list;

        private TestStepList()
        {
            list = new List<TestStep>();
        }

        private void Pause()
        {
            list.Add(MakePause());
        }

        private void Record(StepType type, Pressure pressure, Action<TestTimings, TimeSpan> done)
        {
            list.Add(new TestStep(new StepDescription(type), pressure, done));
        }

        private void Record(StepType type, Pressure pressure, int counter, Action<TestTimings, TimeSpan> done)
        {
            list.Add(new TestStep(new StepDescription(type, counter), pressure, done));
        }

        private void Record(StepType type, Pressure pressure, Func<TestTimings, TimeSpan> countDown,
            Action<TestTimings, TimeSpan> done)
        {
            list.Add(new TestStep(new StepDescription(type), pressure, countDown, done));
        }

        private void Record(StepType type, Pressure pressure, TimeSpan countDown, Action<TestTimings, TimeSpan> done)
        {
            // A fixed duration becomes a countdown that ignores timings.
            Record(type, pressure, _ => countDown, done);
        }
        
        private void Record(StepType type, Pressure pressure, int counter, Func<TestTimings, TimeSpan> countDown,
            Action<TestTimings, TimeSpan> done)
        {
            list.Add(new TestStep(new StepDescription(type, counter), pressure, countDown, done));
        }

        private List<TestStep> Steps => list;


        public static List<TestStep> Build(ITestSpecification spec)
        {
            // With 2 washes, an interim time set and no pressing, extra or gas breakthrough, the
            // list is Pause, CakeFormation, IntermediateDemoisturizing 0, Pause, Washing 0,
            // IntermediateDemoisturizing 1, Pause, Washing 1, Demoisturizing.
            var result = new TestStepList();
            result.Pause();
            result.Record(StepType.CakeFormation, spec.CakeFormationPressure, (timings, span) => timings.CakeFormationTime = span);

            var index = 0;
            // Interim demoisturizing after cake formation or the last wash is added only when
            // another phase follows.
            bool hasAnyPostProcessing = !IsZero(spec.Pressing) || !IsZero(spec.Extra);

            if (spec.WashingPassCount > 0 || hasAnyPostProcessing)
            {
                AddOptionalInterimDemoisturizing(spec, result, 0, spec.CakeFormationPressure);
            }

            for (var i = 0; i < spec.WashingPassCount; i++)
            {
                result.Pause();
                result.Record(StepType.Washing, spec.WashingPressure, index, (timings, duration) =>
                {
                    timings.CakeWash.Add(duration);
                });

                // The last pass gets an interim step only if pressing or extra follows.
                var last = i + 1 == spec.WashingPassCount;
                if (! last || hasAnyPostProcessing)
                {
                    AddOptionalInterimDemoisturizing(spec, result, index+1, spec.WashingPressure);
                }

                index++;
            }

            if (!IsZero(spec.Pressing))
            {
                // Pressing is framed by pauses; its trailing pause also serves as the leading
                // pause for extra.
                result.Pause();
                result.Record(StepType.Pressing, spec.PressingPressure, spec.Pressing,
                    (timings, duration) => { timings.Press = Option.Some(duration); });

                result.Pause();
            }

            if (!IsZero(spec.Extra))
            {
                // Extra needs its own leading pause only when no pressing came before.
                if (IsZero(spec.Pressing))
                {
                    result.Pause();
                }

                result.Record(StepType.Extra, spec.ExtraPressure, spec.Extra,
                    (timings, duration) => { timings.Extra = Option.Some(duration); });
            }

            if (spec.UseGasBreakthrough)
            {
                // Gas breakthrough runs at demoisturization pressure with no countdown; its
                // duration feeds the final step.
                result.Record(StepType.GasBreakthrough, spec.DemoisturizationPressure,
                    (timings, duration) => { timings.GasBreakthrough = Option.Some(duration); });
            }

            result.Record(StepType.Demoisturizing, spec.DemoisturizationPressure,
                timings =>
                {
                    // The countdown is cake formation time times the ratio, minus any gas
                    // breakthrough time: 60 s with ratio 2 gives 120 s, or 90 s after a 30 s
                    // breakthrough.
                    var baseTime =
                        TimeSpan.FromSeconds(timings.CakeFormationTime.TotalSeconds * spec.DemoisturizationRatio);
                    return (timings.GasBreakthrough.Map(gasBreakthrough => baseTime.Subtract(gasBreakthrough)))
                        .ValueOr(baseTime);
                },
                (timings, duration) =>
                {
                    // Adds the breakthrough time back, so 90 s measured after 30 s of breakthrough
                    // records 120 s of demoisturizing.
                    timings.Demoisturizing = (timings.GasBreakthrough.Map(gasBreakthrough => duration.Add(gasBreakthrough))).ValueOr(duration);
                });

            return result.Steps;
        }

        private static void AddOptionalInterimDemoisturizing(ITestSpecification spec, TestStepList result, int counter,
            Pressure pressure)
        {
            // A zero interim time skips the step. The counter numbers the interim step after cake
            // formation as 0, and after wash pass i as i + 1.
            if (IsZero(spec.IntermediateDemoisturizingTime))
            {
                return;
            }

            result.Record(StepType.IntermediateDemoisturizing, pressure, counter,
                _=> spec.IntermediateDemoisturizingTime, (timings, duration) =>
                {
                    timings.IntermediateDemoisturizing.Add(duration);
                });
        }
    }
}
