/*
 * Simulated balance giving -cos(2π·t/20) grams, t being its own SecondTimer's value, so readings
 * swing between -1 and 1.
 */
using System;
using filtratest.Utils;

namespace filtratest.Domain.Modules
{
	class EmulatedBalance : IBalance
	{
		private readonly SecondTimer Timer;

		public EmulatedBalance()
		{
			Timer = new SecondTimer();
		}

		public void Cleanup()
		{
		}

		public Optional.Option<Gram> ReadValue()
		{
			return Optional.Option.Some(Gram.From(-Math.Cos(Timer.Get() / 20.0 * 2 * Math.PI)));
		}
	}
}
