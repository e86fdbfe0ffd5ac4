/*
 * Formats measurements with two decimals in the current culture; 3.456 seconds becomes "3.46" and
 * 0.5 becomes "0.50".
 */
using System;

namespace BrilaRex.Utils
{
    public class Format
    {
        public static string MeasuredSeconds(TimeSpan time)
        {
            return string.Format("{0:#0.00}", time.TotalSeconds);
        }

        public static string GasIntegralForArea(double value)
        {
            return string.Format("{0:0.00}", value);
        }

    }
}
