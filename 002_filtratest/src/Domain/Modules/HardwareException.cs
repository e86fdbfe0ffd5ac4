/*
 * Exception for hardware faults, such as an unparsable balance response.
 */
using System;

namespace filtratest.Domain.Modules
{
	public class HardwareException : Exception
	{
		public HardwareException()
		{
		}

		public HardwareException(string message) : base(message)
		{
		}
	}
}
