/*
 * Simulated extra measure giving the fourth power of the timer value's IEEE remainder by 20,
 * scaled by the half period, so values stay within 0 to 1.
 */
using System;
using filtratest.Utils;

namespace filtratest.Domain.Modules
{
	class EmulatedExtraMeasure : IExtraMeasure
	{
		private const double PERIOD = 20;
		private const double HALF_PERIOD = PERIOD / 2.0;

		private SecondTimer Timer { get; }

		public EmulatedExtraMeasure()
		{
			Timer = new SecondTimer();
		}

		public void Cleanup()
		{
		}

		public Optional.Option<ExtraValue> ReadValue()
		{
			var timeFrac = Math.IEEERemainder(Timer.Get(), PERIOD);
			if (timeFrac > HALF_PERIOD)
			{
				timeFrac = HALF_PERIOD - timeFrac;
			}

			// Example: timer 15 gives remainder -5, then -0.5, then 0.0625 after the two
			// squarings.
			timeFrac /= HALF_PERIOD;
			timeFrac *= timeFrac;
			timeFrac *= timeFrac;

			return Optional.Option.Some(new ExtraValue(timeFrac));
		}
	}
}
