/*
 * Reads weights from a serial balance. The constructor opens the port with the given settings and
 * "\r\n" line endings. Each read clears pending input, sends ESC followed by "P", reads one line
 * and parses it. Parsing keeps the last 14 characters, cuts them before the first 'g', removes
 * whitespace and parses the rest with the invariant culture. Parse errors become no value, while
 * errors from the port itself escape ReadValue.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using NLog;
using Optional;

namespace BrilaRex.Domain.Modules.Balance
{
    /// <summary>
    /// Balance integration over a serial port.
    /// </summary>
    public sealed class SartoriusBalance : IBalance
    {
        private static Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Length of a reply once ReadLine has stripped the "\r\n". Shorter replies are rejected,
        /// and longer ones keep only their last 14 characters.
        /// </summary>
        private const int SHORT_RESPONSE_LENGTH_WITHOUT_LINE_ENDINGS = 14;

        private System.IO.Ports.SerialPort serial;

        public static Gram ParseBalanceResponse(string input)
        {
            if (input.Length < SHORT_RESPONSE_LENGTH_WITHOUT_LINE_ENDINGS)
                throw new HardwareException("Cannot parse balance response " + input);

            if (input.Length > SHORT_RESPONSE_LENGTH_WITHOUT_LINE_ENDINGS)
                input = input.Substring(input.Length - SHORT_RESPONSE_LENGTH_WITHOUT_LINE_ENDINGS);

            // Example: "+    12.345 g " has its 'g' at index 12, giving "+    12.345 ", then
            // "+12.345" once spaces are removed, then 12.345. Without a 'g' all 14 characters are
            // parsed.
            var unitStart = input.IndexOf('g');
            var valueStr = unitStart == -1 ? input : input.Substring(0, unitStart);

            var valueWithoutSpaces = Regex.Replace(valueStr, @"\s+", "");
            return Gram.From(double.Parse(valueWithoutSpaces, CultureInfo.InvariantCulture));
        }

        public SartoriusBalance(Utils.BalanceConfiguration config)
            : this(config.Port(), config.BaudRate(), config.Parity(), config.DataBits(), config.StopBits(), config.ReadTimeout())
        {
        }

        public SartoriusBalance(
            string port, int baudRate, System.IO.Ports.Parity parity, int dataBits, System.IO.Ports.StopBits stopBits,
            TimeSpan readTimeout)
        {
            serial = new System.IO.Ports.SerialPort(port, baudRate, parity, dataBits, stopBits)
            {
                ReadTimeout = (int) readTimeout.TotalMilliseconds,
                NewLine = "\r\n"
            };
            serial.Open();
        }

        public void Dispose()
        {
            if (serial == null) return;
            logger.Info("Disconnecting balance");
            serial.Dispose();
            serial = null;
        }

        public Option<Gram> ReadValue()
        {
            // Stale input is discarded first, so the line read next answers this request and not
            // an earlier one.
            serial.DiscardInBuffer();
            serial.WriteLine(/*ESC*/"\u001BP");
            // Blocks for up to ReadTimeout. A timeout exception escapes this method, whereas a
            // parse failure below only returns no value.
            var line = serial.ReadLine();
            logger.Info("Balance read: {0}", line);
            try
            {
                return Option.Some(ParseBalanceResponse(line));
            }
            catch (System.Exception e)
            {
                logger.Info("Error while reading balance value: {0}", e.Message);
                return Option.None<Gram>();
            }
        }
    }
}
