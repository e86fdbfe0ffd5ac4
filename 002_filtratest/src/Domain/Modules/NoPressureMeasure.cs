/*
 * Pressure measure that always returns no reading and does nothing on cleanup.
 */
namespace filtratest.Domain.Modules
{
	class NoPressureMeasure : IPressureMeasure
	{
		public void Cleanup()
		{
		}

		public Optional.Option<Pressure> ReadValue()
		{
			return Optional.Option.None<Pressure>();
		}
	}
}
