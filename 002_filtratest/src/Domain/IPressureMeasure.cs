/*
 * Contract for a pressure source returning an optional reading, plus cleanup.
 */
namespace filtratest.Domain
{
	interface IPressureMeasure
	{
		Optional.Option<Pressure> ReadValue();

		void Cleanup();
	}
}
