/*
 * Reads the current value of a Yoctopuce sensor found by name. Construction acquires the shared
 * hub and disposal releases it, so each instance holds one reference for its whole lifetime. A
 * missing sensor throws HardwareException, which HardwareFactory turns into NoExtraMeasure.
 */
using NLog;
using Optional;

namespace BrilaRex.Domain.Modules
{
    public sealed class YoctopuceExtraMeasure : IExtraMeasure
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private readonly YSensor sensor;

        public YoctopuceExtraMeasure(string deviceName)
        {
            logger.Info("Starting Yoctopuce extra measure with device name {0}", deviceName);
            YoctopuceCapability.Acquire();
            sensor = YSensor.FindSensor(deviceName);

            // The capability acquired above is released again, so a failed start leaves the count
            // as it was.
            if (sensor == null)
            {
                YoctopuceCapability.Release();
                throw new HardwareException("Did not find sensor: " + deviceName);
            }
        }

        public void Dispose()
        {
            logger.Info("Stopping Yoctopuce extra measure.");
            YoctopuceCapability.Release();
        }

        public Option<ExtraValue> ReadValue()
        {
            // Every read returns Some, with no check on the sensor's state.
            return Option.Some(new ExtraValue(sensor.get_currentValue()));
        }
    }
}
