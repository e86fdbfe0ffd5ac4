/*
 * Simulated pressure: the squared sine of the timer value over a 5-unit period, so readings stay
 * between 0 and 1 and peak twice per period.
 */
using System;
using filtratest.Utils;

namespace filtratest.Domain.Modules
{
	class EmulatedPressureMeasure : IPressureMeasure
	{
		private readonly SecondTimer Timer;

		public EmulatedPressureMeasure()
		{
			Timer = new SecondTimer();
		}

		public void Cleanup()
		{
		}

		public Optional.Option<Pressure> ReadValue()
		{
			var timeFrac = Timer.Get() / 5.0;
			double valueFrac = Math.Sin(timeFrac * 2 * Math.PI);
			return Optional.Option.Some(new Pressure(valueFrac * valueFrac));
		}
	}
}
