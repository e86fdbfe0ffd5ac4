/*
 * Turns a specification into the ordered test steps: pause, cake formation, washing passes with
 * optional intermediate demoisturizing, optional pressing and vaporization, optional gas
 * breakthrough, and final demoisturizing. Each step has a description, an optional countdown
 * computed from timings so far, and a callback storing its measured duration in TestTimings.
 */
using System;
using System.Collections.Generic;
using Optional;

namespace filtratest.Domain
{
	public class TestStepList
	{
		private readonly List<TestStep> list;

		/// <summary>
		/// Exact comparison with TimeSpan.Zero; a zero duration leaves its step out in Build.
		/// </summary>
		public static bool IsZero(TimeSpan time)
		{
			return TimeSpan.Zero.Equals(time);
		}

		private static TestStep MakePause()
		{
			return new TestStep(new StepDescription(StepType.Pause), (timings, duration) => { });
		}

		private TestStepList()
		{
			list = new List<TestStep>();
		}

		private void Pause()
		{
			list.Add(MakePause());
		}

		private void Record(StepType type, Action<TestTimings, TimeSpan> done)
		{
			list.Add(new TestStep(new StepDescription(type), done));
		}

		private void Record(StepType type, int counter, Action<TestTimings, TimeSpan> done)
		{
			list.Add(new TestStep(new StepDescription(type, counter), done));
		}

		private void Record(StepType type, Func<TestTimings, TimeSpan> countDown, Action<TestTimings, TimeSpan> done)
		{
			list.Add(new TestStep(new StepDescription(type), countDown, done));
		}

		private void Record(StepType type, TimeSpan countDown, Action<TestTimings, TimeSpan> done)
		{
			// Wraps a fixed duration as a countdown that ignores the timings.
			Record(type, timings => countDown, done);
		}

		private void Record(StepType type, int counter, Func<TestTimings, TimeSpan> countDown, Action<TestTimings, TimeSpan> done)
		{
			list.Add(new TestStep(new StepDescription(type, counter), countDown, done));
		}

		private List<TestStep> Steps
		{
			get
			{
				return list;
			}
		}

		public static List<TestStep> Build(ITestSpecification spec)
		{
			var result = new TestStepList();

			// Pause steps record nothing when done.
			result.Pause();

			result.Record(StepType.CakeFormation, (timings, span) => timings.CakeFormationTime = span);
			int counter = 0;

			var hasPress = !IsZero(spec.Pressing);
			var hasVaporization = !IsZero(spec.Vaporization);
			var hasAnyPostProcessing = hasPress || hasVaporization;

			// Demoisturizing after cake formation, counter 0, happens only if washing or
			// post-processing follows.
			if ((spec.WashingPassCount > 0) || hasAnyPostProcessing)
			{
				AddOptionalInterimDemoisturizing(spec, result, 0);
			}

			for (int i = 0; i < spec.WashingPassCount; i++)
			{
				result.Record(StepType.Washing, counter,
							  (timings, duration) => timings.CakeWash.Add(duration));

				// Interim demoisturizing follows each wash except the last, unless pressing or
				// vaporization follows; two passes without post-processing give interim 0, wash 0,
				// interim 1, wash 1.
				if (((i + 1) != spec.WashingPassCount) || hasAnyPostProcessing)
				{
					AddOptionalInterimDemoisturizing(spec, result, counter + 1);
				}

				++counter;
			}

			if (!IsZero(spec.Pressing))
			{
				result.Record(StepType.Pressing, spec.Pressing,
							  (timings, duration) => timings.Press = Option.Some(duration));
				// Pressing is followed by a pause before any later step.
				result.Pause();
			}

			if (!IsZero(spec.Vaporization))
			{
				result.Record(StepType.Vaporization, spec.Vaporization,
							  (timings, duration) => timings.Vaporization = Option.Some(duration));
			}

			if (spec.UseGasBreakthrough)
			{
				result.Record(StepType.GasBreakthrough,
							  (timings, duration) => timings.GasBreakthrough = Option.Some(duration));
			}

			// The done callback adds any gas breakthrough back to the measured duration.
			result.Record(StepType.Demoisturizing,
						  timings =>
						  {
							  // Countdown is cake formation time times the ratio, less any
							  // breakthrough time: 60 s, ratio 2 and 30 s breakthrough give 90 s.
							  var baseTime = TimeSpan.FromSeconds(timings.CakeFormationTime.TotalSeconds * spec.DemoisturizationRatio);
							  return timings.GasBreakthrough.Map(gasBreakthrough => baseTime.Subtract(gasBreakthrough))
											.ValueOr(baseTime);
						  },
						  (timings, duration) => timings.Demoisturizing = timings.GasBreakthrough.Map(gasBreakthrough => duration.Add(gasBreakthrough))
																   .ValueOr(duration));
			return result.Steps;
		}

		private static void AddOptionalInterimDemoisturizing(ITestSpecification spec, TestStepList result, int counter)
		{
			// A zero interim time adds neither the step nor its pause.
			if (IsZero(spec.IntermediateDemoisturizingTime))
			{
				return;
			}

			result.Record(StepType.IntermediateDemoisturizing,
				counter,
				timings => spec.IntermediateDemoisturizingTime,
				(timings, duration) => timings.IntermediateDemoisturizing.Add(duration));

			result.Pause();
		}

	}
}
