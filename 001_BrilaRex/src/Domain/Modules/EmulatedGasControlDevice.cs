/*
 * Emulated gas control device: a requested pressure setpoint is approached gradually over
 * wall-clock time, and pressure reads add up to ±1% random noise. Flow and totalisator values come
 * from an embedded emulated flow measure. The simulated pressure only advances when
 * SetPressureControl or ReadPressure is called, because both run UpdatePressure.
 */
using System;
using Optional;

namespace BrilaRex.Domain.Modules
{
    public class EmulatedGasControlDevice : IGasControlDevice
    {
        private float currentPressure = 1f;
        private float pressureSetpoint = 1f;
        private EmulatedGasFlowMeasure gasFlow = new EmulatedGasFlowMeasure();

        private readonly Random random = new Random();
        public GasControlSettings Settings { get; set; } = new GasControlSettings();

        public void CloseValve()
        {
        }

        private Option<DateTime> lastPressureUpdate;

        /// <summary>
        /// Moves the current pressure toward the setpoint by at most 0.25 per second elapsed since
        /// the previous call. For example, 2 s later with current 1 and setpoint 3 it becomes 1.5.
        /// The first call only records the time.
        /// </summary>
        private void UpdatePressure()
        {
            var now = DateTime.Now;

            lastPressureUpdate.Map(last => now - last).MatchSome(delta =>
            {
                var maxDelta = (float) (0.25f * delta.TotalSeconds);
                var difference = pressureSetpoint - currentPressure;
                currentPressure += Math.Max(-maxDelta, Math.Min(maxDelta, difference));
            });
            lastPressureUpdate = Option.Some(now);
        }

        public void SetPressureControl(Pressure pressure)
        {
            pressureSetpoint = (float) pressure.Value;
            UpdatePressure();
        }

        public float ReadFlow()
        {
            var value = gasFlow.ReadValue();
            return (float) (value.Map(x => x.Value)).ValueOr(0);
        }

        public float ReadPressure()
        {
            UpdatePressure();
            // NextDouble in [0,1) maps to an error in [-0.01, 0.01), which scales the pressure by
            // 0.99 to just under 1.01.
            var error = random.NextDouble() * 0.02 - 0.01;
            return (float) (currentPressure * (1 + error));
        }

        public uint ReadSerialNumber()
        {
            return 0;
        }

        public float ReadTotalisator()
        {
            return gasFlow.ReadIntegral().GetValueOrDefault();
        }

        public void ResetTotalisator()
        {
            gasFlow.ResetIntegral();
        }
    }
}
