/*
 * Stands in for the auxiliary valve controller with no hardware behind it. Each valve or bypass
 * command is only written to the log, current values are ignored, and ReadSignals returns
 * default(SignalState).
 */
using BrilaRex.Domain.Modules;
using NLog;
using Optional.Unsafe;

namespace BrilaRex.Domain
{
  public class EmulatedAuxControl : IAuxControl
  {
    static readonly Logger LOGGER = LogManager.GetCurrentClassLogger();


    /// <summary>
    /// Nothing to release, because the emulator holds no resources.
    /// </summary>
    public void Dispose()
    {
    }

    public void SetBypassValve(double openness)
    {
      // Openness is a fraction, so 0.35 is logged as 35%.
      LOGGER.Info("Setting bypass valve to {0:0}%", openness*100.0);
    }

    void LogValve(string name, bool open)
    {
      LOGGER.Info("{0} {1} valve", open ? "Open": "Close", name);
    }

    public void SetOverpressureValve(bool open)
    {
      LogValve("overpressure", open);
    }

    public void SetRelaxationValve(bool open)
    {
      LogValve("relaxation", open);
    }

    public void SetVacuumValve(bool open)
    {
      LogValve("vacuum", open);
    }

    public void SetCurrentValues(Pressure actual, Pressure target, LiterPerHour flow)
    {
      // Ignored
    }

    public SignalState ReadSignals()
    {
      return default(SignalState);
    }
  }
}
