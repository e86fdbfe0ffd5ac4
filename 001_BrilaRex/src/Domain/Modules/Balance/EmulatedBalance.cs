using System;
using BrilaRex.Utils;
using Optional;

namespace BrilaRex.Domain.Modules.Balance
{
    /// <summary>
    /// Balance that produces a periodic sine signal for test purposes.
    /// </summary>
    public sealed class EmulatedBalance : IBalance
    {
        private readonly SecondTimer Timer;

        public EmulatedBalance()
        {
            Timer = new SecondTimer();
        }

        public void Dispose()
        {
        }

        public Option<Gram> ReadValue()
        {
            // Twenty-second period; the value is negated so it starts at -1.
            var val = Math.Cos(Timer.Get() / 20.0 * 2 * Math.PI);
            return Option.Some(Gram.From(-val));
        }
    }
}
