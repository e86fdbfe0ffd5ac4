/*
 * Simulated gas flow: the timer value's IEEE remainder by 15, a sawtooth between -7.5 and 7.5
 * litres per hour.
 */
using System;
using filtratest.Utils;

namespace filtratest.Domain.Modules
{
	class EmulatedGasFlowMeasure : IGasFlowMeasure
	{
		private readonly SecondTimer Timer;

		public EmulatedGasFlowMeasure()
		{
			Timer = new SecondTimer();
		}

		public void Cleanup()
		{
		}

		public Optional.Option<LiterPerHour> ReadValue()
		{
			return Optional.Option.Some(new LiterPerHour(Math.IEEERemainder(Timer.Get(), 15.0)));
		}
	}
}
