/*
 * Balance that always returns no reading and whose cleanup does nothing.
 */
namespace filtratest.Domain.Modules
{
	class NoBalance : IBalance
	{
		public void Cleanup()
		{
		}

		public Optional.Option<Gram> ReadValue()
		{
			return Optional.Option.None<Gram>();
		}
	}
}
