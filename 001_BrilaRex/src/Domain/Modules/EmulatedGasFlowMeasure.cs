/*
 * Emulated flow meter whose reading is the timer folded into -7.5..7.5 by IEEERemainder with 15,
 * with an integral summed from successive reads.
 */
using System;
using BrilaRex.Utils;
using Optional;

namespace BrilaRex.Domain.Modules
{
    public sealed class EmulatedGasFlowMeasure : IGasFlowMeasure
    {
        private readonly SecondTimer timer;

        private float integral;

        private double lastTime;

        private double lastValue;

        public int CalibrationCurveIndex { get; set; }

        public EmulatedGasFlowMeasure()
        {
            timer = new SecondTimer();
            integral = 0;
        }

        public void Dispose()
        {
        }

        public float? ReadIntegral()
        {
            return integral;
        }

        public Option<LiterPerHour> ReadValue()
        {
            var now = timer.Get();

            var value = Math.IEEERemainder(now, 15);

            var result = Option.Some(new LiterPerHour(value));

            // Adds the trapezoid area of the absolute values since the previous read: previous (t
            // 2, value 3) and now (t 4, value -5) add 2 * (3 + 5) / 2 = 8. It grows only when
            // ReadValue is called, and the first read integrates from time 0.
            integral += (float) ((now - lastTime) * (Math.Abs(lastValue) + Math.Abs(value)) / 2.0);

            lastValue = value;
            lastTime = now;

            return result;
        }

        public void ResetIntegral()
        {
            integral = 0;
        }
    }
}
