/*
 * Emulated extra measurement that maps the timer reading to a value between 0 and 1, repeating
 * every 20 timer units.
 */
using System;
using BrilaRex.Utils;
using Optional;

namespace BrilaRex.Domain.Modules
{
    public sealed class EmulatedExtraMeasure : IExtraMeasure
    {
        const double PERIOD = 20;
        const double HALF_PERIOD = PERIOD / 2;

        private SecondTimer Timer { get; }

        public EmulatedExtraMeasure()
        {
            Timer = new SecondTimer();
        }

        public void Dispose()
        {
        }

        public Option<ExtraValue> ReadValue()
        {
            // IEEERemainder folds the reading into -10..10; dividing by 10 and raising to the
            // fourth power gives 0..1. For example, reading 25 gives remainder 5, then 0.5, then
            // 0.0625.
            var value = Math.IEEERemainder(Timer.Get(), PERIOD);
            if (value > HALF_PERIOD)
            {
                value = HALF_PERIOD - value;
            }

            value /= HALF_PERIOD;
            value = value * value;
            value = value * value;
            return Option.Some(new ExtraValue(value));
        }
    }
}
