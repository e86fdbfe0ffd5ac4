/*
 * Names the kinds of step in a test, from cake formation to washing.
 */
namespace BrilaRex.Domain
{
	public enum StepType
	{
		CakeFormation,
		Pause,
		GasBreakthrough,
		IntermediateDemoisturizing,
		Demoisturizing,
		Pressing,
		Extra,
		Washing
	}
}
