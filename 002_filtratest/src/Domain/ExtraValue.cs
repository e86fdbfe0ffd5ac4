/*
 * Immutable holder of one double, set only by the constructor.
 */
namespace filtratest.Domain
{
    public class ExtraValue
    {
        public ExtraValue(double value)
        {
            this.Value = value;
        }       

        public double Value { get; }
    }

  
}
