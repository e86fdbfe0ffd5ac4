using System;
using System.IO.Ports;
using System.Threading;
using filtratest.Utils;
using NLog;
using System.Globalization;

namespace filtratest.Domain.Modules
{
	public class SerialMettlerToledoBalance : IBalance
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

		public SerialMettlerToledoBalance(BalanceConfiguration config) : this(config.Port(), config.BaudRate(), config.Parity(), config.DataBits(), config.StopBits(), config.StandBy()) { }

		public SerialMettlerToledoBalance(string port,
										  int baudRate,
										  Parity parity,
										  int dataBits,
										  StopBits stopBits,
										  bool standByWhenDone)
		{
			this.standByWhenDone = standByWhenDone;
			this.port = new SerialPort(port, baudRate, parity, dataBits, stopBits);
			// Opening and powering up happen in the constructor, so construction fails if the port
			// or balance does not answer; the port is closed again then, as no Cleanup can follow.
			try
			{
				Start();
			}
			catch
			{
				this.port.Close();
				throw;
			}
		}

		public void Cleanup()
		{
			logger.Info("Disconnecting balance");
			// The reply to power down must be read before closing, and a missing reply throws on
			// the one second timeout; the port is closed all the same.
			try
			{
				if (standByWhenDone)
				{
					port.WriteLine("PWR 0");
					var line = port.ReadLine();
					logger.Info("Balance power down: {0}", line);
				}
			}
			finally
			{
				port.Close();
			}
		}

		public Optional.Option<Gram> ReadValue()
		{
			// Stale input is dropped first so the line read answers this request.
			port.DiscardInBuffer();
			port.WriteLine("SI");
			var line = port.ReadLine();
			logger.Info("Balance read: {0}", line);

			try
			{
				return Optional.Option.Some(ParseBalanceResponse(line));
			}
			catch (Exception ex)
			{
				logger.Info("Error while reading balance value: {0}", ex.Message);
				return Optional.Option.None<Gram>();
			}
		}
		
		private void Start()
		{
			port.NewLine = "\r\n";
			port.ReadTimeout = 1000;
			port.Open();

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
