/*
 * Gathers the state of one test session: measurement protocol, input form, configuration, store
 * and after-test form. The form is filled from last-used values, or from configured defaults when
 * none are stored. On each TestFinished event the after-test form is cleared and the run's timings
 * are kept.
 */
using BrilaRex.Utils;
using Optional;
using Optional.Unsafe;

namespace BrilaRex.Domain
{
  public class DataModel
  {
    public DataModel(EventBus eventBus, Configuration config, string version)
    {
      MeasurementProtocol = new MeasurementProtocol(eventBus);
      Form = new Form();
      Config = config;
      Store = new Store(config);
      AfterTestForm = new AfterTestForm();
      Version = version;
      LoadDefaults();
      eventBus.Subscribe<TestFinished>(message =>
      {
        AfterTestForm.Reset();
        Timings = Option.Some(message.Timings);
      });
    }

    public void LoadDefaults()
    {
      // A null result from the store means nothing was saved yet, so the configured defaults are
      // used instead.
      var lastUsed = Store.LastUsedDefaults();
      Form.LoadDefaults(lastUsed ?? Config.Defaults());
    }

    public void LoadConfiguredDefaults()
    {
      Form.LoadDefaults(Config.Defaults());
    }

    public void SetupNew()
    {
      Form.SetupNew();
    }

    public MeasurementProtocol MeasurementProtocol { get; }
    public Form Form { get; }
    internal Configuration Config { get; }
    internal Store Store { get; }

    public AfterTestForm AfterTestForm { get; }

    public string Version { get; }

    public Option<TestTimings> Timings { get; private set; }

    /// <summary>
    /// Gas integral per unit filter area, scaled by 10. For example, integral 3 and area 2 give
    /// 10*3/2 = 15. The result is None when the area is zero or negative, or when no integral
    /// exists.
    /// </summary>
    public Option<double> GasIntegralForArea =>
      Form.FilterArea > 0 && MeasurementProtocol.GasIntegral.HasValue ?
      Option.Some(10.0 * MeasurementProtocol.GasIntegral.ValueOrFailure() / Form.FilterArea)
      : Option.None<double>();

    /// <summary>
    /// The counter is padded with leading zeros to seven digits after the prefix, so counter 42
    /// gives 0000042.
    /// </summary>
    public string TestNumber => $"{Config.TestNumberPrefix()}{Store.GetTestNumberCounter():0000000.}";
  }
}
