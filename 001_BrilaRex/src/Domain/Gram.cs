/*
 * Mass in grams with a settable value. Minus returns a new Gram holding the difference and leaves
 * both operands unchanged.
 */
namespace BrilaRex.Domain
{
  public class Gram
  {
    public static Gram From(double value)
    {
      return new Gram(value);
    }
    public Gram(double v)
    {
      Value = v;
    }
    public Gram Minus(Gram rhs)
    {
      return From(Value - rhs.Value);
    }
    public double Value { get; set; }
  }
}
