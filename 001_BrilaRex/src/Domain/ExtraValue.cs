/*
 * Immutable wrapper for one extra measured reading, stored as a plain double.
 */
namespace BrilaRex.Domain
{
  public class ExtraValue
  {
    public ExtraValue(double value)
    {
      Value = value;
    }

    public double Value { get; }
  }
}
