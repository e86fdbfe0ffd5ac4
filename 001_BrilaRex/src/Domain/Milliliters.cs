/*
 * Mutable wrapper around one millilitre value, created through From or the constructor.
 */
namespace BrilaRex.Domain {
    public class Milliliters {

        public static Milliliters From(double value) => new Milliliters(value);

        public Milliliters(double v) {
            Value = v;
        }

        public double Value { get; set; }
    }
}
