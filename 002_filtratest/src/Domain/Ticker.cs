using System;

namespace filtratest.Domain
{
    public class Ticker
    {
        /// <summary>
        /// None means stopped. Tick does nothing until Start has set a time.
        /// </summary>
        private Optional.Option<DateTime> lastTime;
        private TimeSpan interval;
        private TimeSpan untilNext;

        public Ticker()
        {
            lastTime = Optional.Option.None<DateTime>();
            interval = TimeSpan.Zero;
        }

        public void Tick(Action<DateTime> what)
        {
            lastTime.MatchSome(last =>
            {
                var now = DateTime.Now;

                // Get the time difference between two ticks.

                TimeSpan diff = now - last;

                // Store the last time.

                lastTime = Optional.Option.Some(now);

                // With a zero interval, every Tick fires the action.
                if (interval.Equals(TimeSpan.Zero))
                {
                    what(now);
                } 
                else
                {
                    // And now 'untilNext' can be..   smaller... than zero.
                    // That can happen if the diff is larger than the amount
                    // we're supposed to wait for.

                    untilNext = untilNext.Subtract(diff);

                    if (untilNext <= TimeSpan.Zero)
                    {
                        what(now);

                        // The action fires at most once per Tick. The leftover overrun stays in
                        // untilNext, so later ticks catch up over time instead of drifting.
                        untilNext = untilNext.Add(interval);
                    }


                }
            });
        }

        public void Start(TimeSpan interval)
        {
            this.interval = interval;
            var now = DateTime.Now;
            lastTime = Optional.Option.Some(now);
            // Zero makes the first tick after Start fire, whatever was left from an earlier run.
            untilNext = TimeSpan.Zero;
        }

        public void Stop()
        {
            // Stop keeps the interval and untilNext as they are. Only the last time is cleared.
            lastTime = Optional.Option.None<DateTime>();
        }
    }

    
}
