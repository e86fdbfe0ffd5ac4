/*
 * Keeps the latest 100 timing measurements and averages each timing component separately over
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrilaRex.Utils;

namespace BrilaRex.Domain
{
  public class TimingAverager
  {
    List<TimeMeasurement> updates = new List<TimeMeasurement>();

    public void Push(TimeMeasurement updated)
    {
      updates.Add(updated);
      // Drops the oldest entries first, so once full the window slides one entry per Push.
      while (updates.Count > 100)
      {
        updates.RemoveAt(0);
      }
    }

    public TimeMeasurement GetAverage()
    {
      // Averaging needs at least one entry, so Push must be called before GetAverage.
      if( updates.Count == 0 )
      {
        throw new InvalidOperationException("No data recorded");
      }
      // Each component is averaged in milliseconds and converted back. For example, flow times of
      // 10 ms and 20 ms give 15 ms.
      return new TimeMeasurement {
        Flow = TimeSpan.FromMilliseconds(updates.Average(x => x.Flow.TotalMilliseconds)),
        Pressure = TimeSpan.FromMilliseconds(updates.Average(x => x.Pressure.TotalMilliseconds)),
        Weight = TimeSpan.FromMilliseconds(updates.Average(x => x.Weight.TotalMilliseconds)),
        Signals = TimeSpan.FromMilliseconds(updates.Average(x => x.Signals.TotalMilliseconds)),
        Measurement = TimeSpan.FromMilliseconds(updates.Average(x => x.Measurement.TotalMilliseconds)),
        Cycle = TimeSpan.FromMilliseconds(updates.Average(x => x.Cycle.TotalMilliseconds)),
      };
    }
  }
}
