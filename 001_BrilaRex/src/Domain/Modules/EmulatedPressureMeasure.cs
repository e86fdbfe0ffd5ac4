/*
 * Emulated pressure equal to the square of a sine of the timer value. Readings stay between 0 and
 * 1 and repeat every 2.5 timer units, half the sine's period of 5.
 */
using System;
using BrilaRex.Domain;
using BrilaRex.Utils;
using Optional;

namespace BrilaRex.Domain.Modules
{
    public sealed class EmulatedPressureMeasure : IPressureMeasure
    {
        private readonly SecondTimer Timer;

        public EmulatedPressureMeasure()
        {
            Timer = new SecondTimer();
        }

        public void Dispose()
        {
        }

        public Option<Pressure> ReadValue()
        {
            var val = Math.Sin(Timer.Get() / 5.0 * 2 * Math.PI);
            return Option.Some(new Pressure(val * val));
        }
    }
}
