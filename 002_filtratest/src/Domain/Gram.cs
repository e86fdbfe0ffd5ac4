/*
 * A mutable weight in grams; Minus returns a new Gram holding the difference, e.g. 12.5 minus 2.0
 * gives 10.5, and both operands stay unchanged.
 */
namespace filtratest.Domain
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
