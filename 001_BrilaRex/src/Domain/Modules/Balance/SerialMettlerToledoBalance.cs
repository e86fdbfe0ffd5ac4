using System;
using System.IO.Ports;
using System.Threading;
using System.Globalization;
using NLog;
using Optional;

namespace BrilaRex.Domain.Modules.Balance
{
	/// <summary>
	/// Mettler Toledo balance over a serial port. The configuration decides whether the balance is
	/// powered up on connect (wakeup) and powered down on release (standby).
	/// </summary>
	public sealed class SerialMettlerToledoBalance : IBalance
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();

		private readonly SerialPort port;
		private readonly bool standByWhenDone;

		/// <summary>
		/// Skips a four character prefix and takes the number before the first 'g'; responses
		/// shorter than six characters throw HardwareException. A missing 'g' makes Substring
		/// throw.
		/// </summary>
		public static Gram ParseBalanceResponse(string input)
		{
			if (input.Length < 6)
			{
				throw new HardwareException("Cannot parse balance response " + input);
			}

			input = input.Substring(4);

			var pos = input.IndexOf('g');
			input = input.Substring(0, pos).Trim();

			return Gram.From(double.Parse(input, CultureInfo.InvariantCulture));
		}

		public SerialMettlerToledoBalance(Utils.BalanceConfiguration config)
		{
			standByWhenDone = config.StandBy();
			port = new SerialPort(config.Port(), config.BaudRate(), config.Parity(), config.DataBits(), config.StopBits())
			{
				NewLine = "\r\n",
				ReadTimeout = (int) config.ReadTimeout().TotalMilliseconds
			};
			// Opening and powering up happen in the constructor, so construction fails if the port
			// or balance does not answer; the port is closed again then, as no Dispose can follow.
			port.Open();
			if (config.WakeUp())
			{
				try
				{
					WakeUp();
				}
				catch
				{
					port.Close();
					throw;
				}
			}
		}

		public void Dispose()
		{
			logger.Info("Disconnecting balance");
			// The reply to power down must be read before closing, and a missing reply throws on
			// the read timeout; the port is closed all the same.
			try
			{
				if (standByWhenDone)
				{
					port.WriteLine("PWR 0");
					logger.Info("Balance power down: {0}", port.ReadLine());
				}
			}
			finally
			{
				port.Close();
			}
		}

		public Option<Gram> ReadValue()
		{
			// Stale input is dropped first so the line read answers this request.
			port.DiscardInBuffer();
			port.WriteLine("SI");
			var line = port.ReadLine();
			logger.Info("Balance read: {0}", line);

			try
			{
				return Option.Some(ParseBalanceResponse(line));
			}
			catch (Exception ex)
			{
				logger.Info("Error while reading balance value: {0}", ex.Message);
				return Option.None<Gram>();
			}
		}

		private void WakeUp()
		{
			port.WriteLine("PWR 1");
			// Gives the balance a moment to answer before the first read.
			Thread.Sleep(100);
			var line = port.ReadLine();
			logger.Info("Balance power up: {0}", line);

			if (line.StartsWith("PWR A"))
			{
				// The balance sends a second line after this response, which is read and reported.
				logger.Info("Balance power up (2): {0}", port.ReadLine());
			}
		}
	}
}
