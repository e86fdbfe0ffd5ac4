using NLog;
using Optional;

namespace BrilaRex.Domain.Modules
{
    /// <summary>
    /// Physical pressure meter integration.
    /// </summary>
    public sealed class YoctopucePressureMeasure : IPressureMeasure
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private readonly YSensor sensor;

        public YoctopucePressureMeasure(string deviceName)
        {
            logger.Info("Starting Yoctopuce pressure measure with device name {0}", deviceName);
            // Must succeed before FindSensor, since the hub is registered only on the first
            // acquire.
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
            logger.Info("Stopping Yoctopuce pressure measure.");
            // Dispose must be called exactly once per instance to keep the shared reference count
            // balanced.
            YoctopuceCapability.Release();
        }

        public Option<Pressure> ReadValue()
        {
            // Read errors from the sensor are not caught here and reach the caller.
            return Option.Some(new Pressure(sensor.get_currentValue()));
        }
    }
}
