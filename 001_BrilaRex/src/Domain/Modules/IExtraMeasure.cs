/*
 * A source of extra values whose reading may be absent; Dispose releases it.
 */
using System;

namespace BrilaRex.Domain.Modules
{
	public interface IExtraMeasure : IDisposable
	{
		Optional.Option<ExtraValue> ReadValue();
	}
}
