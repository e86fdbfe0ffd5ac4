using System;

namespace BrilaRex.Domain.Modules
{
    /// <summary>
    /// Thrown whenever an IO exception or a communication problem with hardware occurs.
    /// </summary>
    public class HardwareException : Exception
    {
        /// <summary>
        /// Factories catch it and fall back to the no-op device.
        /// </summary>
        public HardwareException()
        {
        }

        public HardwareException(string message)
            : base(message)
        {
        }
    }
}
