/*
 * Immutable flow rate value with a shared ZERO instance.
 */
namespace BrilaRex.Domain
{
  public class LiterPerHour
  {
    public LiterPerHour(double value)
    {
      Value = value;
    }
    public double Value { get; }

    public static readonly LiterPerHour ZERO = new LiterPerHour(0);

  }
}
