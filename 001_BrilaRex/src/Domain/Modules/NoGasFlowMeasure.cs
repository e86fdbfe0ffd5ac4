/*
 * Fallback gas flow measure: reads return no value, the integral always reads 0 and resetting it
 * does nothing.
 */
using System;
using Optional;

namespace BrilaRex.Domain.Modules
{
    public class NoGasFlowMeasure : IGasFlowMeasure
    {
        public int CalibrationCurveIndex
        {
            get { return 0; }
            // Only curve 0 exists, so any assignment throws NotSupportedException.
            set { throw new NotSupportedException(); }
        }

        public void Dispose()
        {
        }

        public float? ReadIntegral()
        {
            return 0.0f;
        }

        public Option<LiterPerHour> ReadValue()
        {
            return Option.None<LiterPerHour>();
        }

        public void ResetIntegral()
        {
        }
    }
}
