/*
 * A balance whose reading in grams may be absent; Dispose releases it.
 */
using System;

namespace BrilaRex.Domain.Modules.Balance
{
	public interface IBalance : IDisposable
	{
		Optional.Option<Gram> ReadValue();
	}
}
