/*
 * Calls an action at a fixed interval from a loop the caller drives. Each Tick measures the time
 * since the previous Tick and fires when the remaining time runs out. Tick does nothing before
 * Start or after Stop.
 */
using System;
using Optional;

namespace BrilaRex.Domain
{
  public class Ticker
  {
    Option<DateTime> lastTime;
    TimeSpan interval;
    TimeSpan untilNext;
    public Ticker()
    {
      lastTime = Option.None<DateTime>();
      interval = TimeSpan.Zero;
    }

    public void Tick(Action<DateTime> what )
    {
      lastTime.MatchSome(last =>
      {
        DateTime current = DateTime.Now;
        var elapsed = current - last;
        lastTime = Option.Some(current);
        // A zero interval fires on every Tick.
        if( interval.Equals(TimeSpan.Zero) )
        {
          what(current);
        }
        else
        {
          // Start sets the remaining time to zero, so the first Tick after Start always fires.
          untilNext = untilNext.Subtract(elapsed);
          if( untilNext <= TimeSpan.Zero )
          {
            what(current);
            // Adding the interval to the overdue remainder keeps the schedule from drifting. For
            // example, an interval of 100 ms and a remainder of -30 ms leave 70 ms until the next
            // call.
            untilNext = untilNext.Add(interval);
          }
        }
      });
    }

    public void Start(TimeSpan interval)
    {
      this.interval = interval;
      var now = DateTime.Now;
      lastTime = Option.Some(now);
      untilNext = TimeSpan.Zero;
    }

    public void Stop()
    {
      lastTime = Option.None<DateTime>();
    }


    public void Reset()
    {
      untilNext = interval;
    }
  }
}
