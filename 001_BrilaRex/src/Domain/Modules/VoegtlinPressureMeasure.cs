/*
 * Reads pressure through a gas control device that it neither creates nor disposes. Any exception
 * during a read is logged and reported as no value, so a failed read never reaches the caller as
 * an exception.
 */
using NLog;
using Optional;

namespace BrilaRex.Domain.Modules
{
    public sealed class VoegtlinPressureMeasure : IPressureMeasure
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private readonly IGasControlDevice device;

        public VoegtlinPressureMeasure(IGasControlDevice device)
        {
            this.device = device;
        }

        /// <summary>
        /// Nothing to release, since the device is passed in from outside.
        /// </summary>
        public void Dispose()
        {
        }

        public Option<Pressure> ReadValue()
        {
            try
            {
                return Option.Some(new Pressure(device.ReadPressure()));
            }
            catch (System.Exception e)
            {
                logger.Error(e, "Unable to read voegtlin pressure value");
                return Option.None<Pressure>();
            }
        }
    }
}
