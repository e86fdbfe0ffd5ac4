/*
 * Extra measure that always returns no value and whose cleanup does nothing.
 */
namespace filtratest.Domain.Modules
{
	class NoExtraMeasure : IExtraMeasure
	{
		public void Cleanup()
		{
		}

		public Optional.Option<ExtraValue> ReadValue()
		{
			return Optional.Option.None<ExtraValue>();
		}
	}
}
