/*
 * Contract for a balance returning an optional gram reading, plus cleanup.
 */
namespace filtratest
{
	interface IBalance
	{
		Optional.Option<Domain.Gram> ReadValue();

		void Cleanup();
	}
}
