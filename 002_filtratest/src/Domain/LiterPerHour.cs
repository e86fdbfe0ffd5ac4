/*
 * Wraps one flow reading as a read-only double, with no conversion or checks.
 */
namespace filtratest.Domain
{
    public class LiterPerHour
    {
        public LiterPerHour(double value)
        {
            Value = value;
        }

        public double Value { get; }
    }
}
