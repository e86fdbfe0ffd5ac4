/*
 * Flow measure backed by a gas control device: flow reads, totalisator reads and resets are passed
 * to the device, and the calibration curve index comes from its settings. Every device call is
 * wrapped so that an exception is logged and turned into null, None or a no-op instead of reaching
 * the caller. Dispose leaves the device alone.
 */
using NLog;
using System;
using Optional;

namespace BrilaRex.Domain.Modules
{
    public sealed class VoegtlinGasFlowMeasure : IGasFlowMeasure
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private readonly IGasControlDevice device;

        public VoegtlinGasFlowMeasure(IGasControlDevice device)
        {
            this.device = device;
        }

        public int CalibrationCurveIndex => device.Settings.CalibrationCurve;

        public void Dispose()
        {
        }

        /// <summary>
        /// Null means the read failed, not zero flow.
        /// </summary>
        public float? ReadIntegral()
        {
            try
            {
                return device.ReadTotalisator();
            }
            catch (Exception e)
            {
                logger.Error(e, "Unable to read voegtlin flow integral");
            }

            return null;
        }

        public Option<LiterPerHour> ReadValue()
        {
            try
            {
                return Option.Some(new LiterPerHour(device.ReadFlow()));
            }
            catch (Exception e)
            {
                logger.Error(e, "Unable to read voegtlin flow value");
                return Option.None<LiterPerHour>();
            }
        }

        public void ResetIntegral()
        {
            try
            {
                device.ResetTotalisator();
            }
            catch (Exception e)
            {
                logger.Error(e, "Unable to reset voegtlin flow integral");
            }
        }
    }
}
