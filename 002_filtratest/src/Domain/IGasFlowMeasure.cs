/*
 * Contract for a gas flow source: an optional litres-per-hour reading, plus cleanup.
 */
namespace filtratest.Domain
{
	interface IGasFlowMeasure
	{
		Optional.Option<LiterPerHour> ReadValue();

		void Cleanup();
	}
}
