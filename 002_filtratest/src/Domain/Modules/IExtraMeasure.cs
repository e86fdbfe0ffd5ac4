/*
 * Contract for an additional measure returning an optional ExtraValue, plus cleanup.
 */
namespace filtratest.Domain.Modules
{
	interface IExtraMeasure
	{
		Optional.Option<ExtraValue> ReadValue();

		void Cleanup();
	}
}
