/*
 * Wraps a double. From is a shorthand for the constructor, and Value can still be changed after
 * creation.
 */
namespace filtratest.Domain
{
    public class Milliliters
    {
        
        public static Milliliters From(double value)
        {
            return new Milliliters(value);
        }

        public double Value { get; set; }

        public Milliliters(double v)
        {
            Value = v;
        }
    }
}
