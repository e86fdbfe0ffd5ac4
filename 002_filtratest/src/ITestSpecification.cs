/*
 * Test parameters read by TestStepList.Build; zero durations and a zero washing count leave their
 * steps out.
 */
using System;

namespace filtratest
{
	public interface ITestSpecification
	{
		TimeSpan IntermediateDemoisturizingTime { get; }
		int WashingPassCount { get; }
		TimeSpan Pressing { get; }
		TimeSpan Vaporization { get; }
		double DemoisturizationRatio { get; }
		bool UseGasBreakthrough { get; }
	}
}
