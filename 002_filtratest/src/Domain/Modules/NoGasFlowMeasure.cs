/*
 * Gas flow measure that always returns no reading and does nothing on cleanup.
 */
namespace filtratest.Domain.Modules
{
	class NoGasFlowMeasure : IGasFlowMeasure
	{
		public void Cleanup()
		{
		}

		public Optional.Option<LiterPerHour> ReadValue()
		{
			return Optional.Option.None<LiterPerHour>();
		}
	}
}
