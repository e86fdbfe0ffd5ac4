/*
 * Data holders for acquisition results. MeasuredValues carries optional readings with a latency
 * for each reading, plus the signal state. TaredValues holds the same four readings without
 * latencies or signals. MeasurementEntry stamps a TaredValues with its step, wall-clock time and
 * relative running time. Every reading starts as None, so an unread sensor can be told apart from
 * a zero reading.
 */
using System;
using BrilaRex.Domain.Modules;
using Optional;

namespace BrilaRex.Domain
{
  public class MeasuredValues
  {
    public SignalState Signals { get; set; }

    public Option<Gram> Weight { get; set; } = Option.None<Gram>();
    /// <summary>
    /// Latencies default to zero rather than None, so they cannot show a missing reading; check the
    /// matching Option instead.
    /// </summary>
    public TimeSpan WeightLatency { get; set; } = TimeSpan.Zero;
    public Option<LiterPerHour> Flow { get; set; } = Option.None<LiterPerHour>();
    public TimeSpan FlowLatency { get; set; } = TimeSpan.Zero;
    public Option<Pressure> Pressure { get; set; } = Option.None<Pressure>();
    public TimeSpan PressureLatency { get; set; } = TimeSpan.Zero;
    public Option<ExtraValue> ExtraValue { get; set; } = Option.None<ExtraValue>();
    public TimeSpan ExtraValueLatency { get; set; } = TimeSpan.Zero;
    public TimeSpan SignalsLatency { get; set; } = TimeSpan.Zero;
  }

  public class TaredValues
  {
    public Option<Gram> Weight { get; set; } = Option.None<Gram>();
    public Option<LiterPerHour> Flow { get; set; } = Option.None<LiterPerHour>();
    public Option<Pressure> Pressure { get; set; } = Option.None<Pressure>();
    public Option<ExtraValue> ExtraValue { get; set; } = Option.None<ExtraValue>();
  }

  public class MeasurementEntry
  {
    public StepDescription Step { get; set; }
    public DateTime Time { get; set; }
    public TimeSpan RelativeRunningTime { get; set; }
    public TaredValues Values { get; set; }
  }
}
