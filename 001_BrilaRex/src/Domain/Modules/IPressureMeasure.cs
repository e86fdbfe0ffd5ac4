/*
 * A pressure source whose reading may be absent; Dispose releases it.
 */
using System;

namespace BrilaRex.Domain.Modules
{
	public interface IPressureMeasure : IDisposable
	{
		Optional.Option<Pressure> ReadValue();
	}
}
