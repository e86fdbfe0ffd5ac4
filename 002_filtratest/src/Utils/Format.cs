/*
 * Formats measured values as display text using the current culture's number format.
 */
using System;

namespace filtratest.Utils
{
    class Format
    {
        public static string MeasuredSeconds(TimeSpan time)
        {
            // At least one integer digit and always two decimals. For example, 3.456 s gives
            // "3.46" and 0.5 s gives "0.50".
            return String.Format("{0:#0.00}", time.TotalSeconds);
        }

        public static string GasIntegralForArea(double value)
        {
            // Rounds to a whole number with no decimal separator, so 12.6 gives "13".
            return String.Format("{0:0.}", value);
        }
    }
}
