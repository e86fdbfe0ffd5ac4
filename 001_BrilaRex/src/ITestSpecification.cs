/*
 * Read-only parameters of a test: the intermediate demoisturizing, pressing and extra durations,
 * the washing pass count, the demoisturization ratio, whether gas breakthrough is used, and a
 * pressure for each step.
 */
using System;
using BrilaRex.Domain;

namespace BrilaRex
{
	public interface ITestSpecification
	{
		TimeSpan IntermediateDemoisturizingTime { get; }
		int WashingPassCount { get; }
		TimeSpan Pressing { get; }
		TimeSpan Extra { get; }
		double DemoisturizationRatio { get; }
		bool UseGasBreakthrough { get; }
		/// <summary>
		/// The pressure each step is run at.
		/// </summary>
		Pressure CakeFormationPressure { get; }
		Pressure WashingPressure { get; }
		Pressure PressingPressure { get; }
		Pressure ExtraPressure { get; }
		Pressure DemoisturizationPressure { get; }
	}
}
