/*
 * Wraps one pressure reading as a read-only double.
 */
namespace filtratest.Domain
{
    public class Pressure
    {
        public Pressure(double value)
        {
            Value = value;
        }

        public double Value { get; }
    }
}
