/*
 * Checks the test steps that TestStepList.Build makes from a Form through
 * TestSpecificationAdaptor. It also checks the count-down of the final demoisturizing step, which
 * is computed from recorded TestTimings. Plan renders the steps as Type:pressure pairs, so one
 * string comparison covers both order and pressures.
 */
using System;
using System.Linq;
using BrilaRex.Domain;
using BrilaRex.UI;
using Optional.Unsafe;
using Xunit;

namespace Tests.BrilaRex
{
    public class StepPlanTests
    {
        private static Form Form()
        {
            return new Form
            {
                WashingEnabled = true,
                WashingPassCount = 2,
                IntermediateDemoisturizationTime = TimeSpan.FromSeconds(10),
                PressEnabled = true,
                PressTime = TimeSpan.FromSeconds(5),
                PressPressure = 6,
                ExtraEnabled = true,
                ExtraTime = TimeSpan.FromSeconds(8),
                UseGasBreakthrough = true,
                DemoisturizationRatio = 1.5,
                CakeFormationPressure = 1,
                WashingPressure = 2,
                ExtraPressure = 3,
                DemoisturizationPressure = 4,
                VacuumPressure = 0.5,
            };
        }

        /// <summary>
        /// A step without a pressure prints as 0, so every Pause shows as Pause:0.
        /// </summary>
        private static string Plan(Form form) => string.Join(" ",
            TestStepList.Build(new TestSpecificationAdaptor(form))
                .Select(step => $"{step.Description.Type}:{step.Pressure.Map(p => p.Value).ValueOr(0)}"));

        [Fact]
        public void TheStepsFollowTheFormWithVacuumReplacingThePressuresAndDroppingPressing()
        {
            var form = Form();
            // Each step takes its pressure from the form: cake formation 1, washing 2, pressing 6,
            // extra 3, gas breakthrough and demoisturizing 4. Each intermediate demoisturizing
            // takes the pressure of the step before it, and a pause precedes cake formation, each
            // wash, pressing and the extra step.
            Assert.Equal("Pause:0 CakeFormation:1 IntermediateDemoisturizing:1 Pause:0 Washing:2 IntermediateDemoisturizing:2 " +
                         "Pause:0 Washing:2 IntermediateDemoisturizing:2 Pause:0 Pressing:6 Pause:0 Extra:3 GasBreakthrough:4 Demoisturizing:4",
                Plan(form));

            form.VacuumEnabled = true;
            // With vacuum, every pressured step runs at VacuumPressure 0.5, and the pressing step
            // and its pause are gone.
            Assert.Equal("Pause:0 CakeFormation:0.5 IntermediateDemoisturizing:0.5 Pause:0 Washing:0.5 IntermediateDemoisturizing:0.5 " +
                         "Pause:0 Washing:0.5 IntermediateDemoisturizing:0.5 Pause:0 Extra:0.5 GasBreakthrough:0.5 Demoisturizing:0.5",
                Plan(form));

            // Without pressing and extra step, the last wash goes straight to demoisturizing.
            form.VacuumEnabled = false;
            form.PressEnabled = false;
            form.ExtraEnabled = false;
            form.UseGasBreakthrough = false;
            form.WashingPassCount = 1;
            Assert.Equal("Pause:0 CakeFormation:1 IntermediateDemoisturizing:1 Pause:0 Washing:2 Demoisturizing:4", Plan(form));
        }

        [Fact]
        public void TheDemoisturizingCountDownIsTheCakeFormationTimeByTheRatioLessTheGasBreakthrough()
        {
            var steps = TestStepList.Build(new TestSpecificationAdaptor(Form()));
            var demoisturizing = steps.Last();
            var timings = new TestTimings();
            // steps[1] is cake formation: 60 s times DemoisturizationRatio 1.5 gives a 90 s
            // count-down.
            steps[1].Done(timings, TimeSpan.FromSeconds(60));

            Assert.Equal(TimeSpan.FromSeconds(90), demoisturizing.EvaluateCountDown(timings));
            // steps[Count − 2] is the gas breakthrough, and its 20 s are subtracted: 90 − 20 = 70
            // s.
            steps[steps.Count - 2].Done(timings, TimeSpan.FromSeconds(20));
            Assert.Equal(TimeSpan.FromSeconds(70), demoisturizing.EvaluateCountDown(timings));
            demoisturizing.Done(timings, TimeSpan.FromSeconds(70));
            // The recorded demoisturizing time is 90 s, the 70 s step plus the 20 s gas
            // breakthrough.
            Assert.Equal(TimeSpan.FromSeconds(90), timings.Demoisturizing);
            // Index 7 is the second wash: Pause, CakeFormation, IntermediateDemoisturizing, Pause,
            // Washing, IntermediateDemoisturizing, Pause, Washing.
            Assert.Equal("Washing cake 2", steps[7].Description.Denomination);
        }
    }
}
