/*
 * Wraps a balance built by a factory delegate and rebuilds it whenever it is missing. The child is
 * created once in the constructor and again lazily in ReadValue while it is null. Any exception
 * from building or reading it disposes and drops the child, counts a failure and returns no value.
 * Once the consecutive failures exceed MaxRetries, the exception is rethrown instead.
 */
using System.Net.Sockets;
using BrilaRex.Utils;
using NLog;
using Optional;

namespace BrilaRex.Domain.Modules.Balance
{
    /// <summary>
    /// Balance implementation that tries to reconnect when disconnected.
    /// </summary>
    public class ReconnectingBalance : IBalance
    {
        private static Logger logger = NLog.LogManager.GetCurrentClassLogger();

        private readonly BalanceConfiguration config;
        private readonly System.Func<BalanceConfiguration, IBalance> factory;
        /// <summary>
        /// Null means retries are unlimited, so failures are logged and returned as no value
        /// without end.
        /// </summary>
        private readonly int? maxRetries;

        /// <summary>
        /// Number of consecutive failed reads. Each successful read sets it back to 0.
        /// </summary>
        private int currentRetry;

        /// <summary>
        /// Null while disconnected. ReadValue rebuilds it through the factory before reading.
        /// </summary>
        private IBalance child;

        public ReconnectingBalance(BalanceConfiguration config, System.Func<BalanceConfiguration, IBalance> factory)
        {
            this.config = config;
            this.factory = factory;
            this.maxRetries = config.MaxRetries();

            // A failed first connection is only logged. Child stays null, so the first ReadValue
            // tries to connect again.
            try
            {
                child = factory(config);
            }
            catch (System.Exception e)
            {
                logger.Error("Unable to initially connect balance: {0}", e.Message);
            }
        }

        public void Dispose()
        {
            child?.Dispose();
            child = null;
        }

        public Option<Gram> ReadValue()
        {
            try
            {
                if (child == null)
                {
                    logger.Info("Balance not connected, trying to reconnect now..");
                    // A factory exception here lands in the same catch as a read failure and
                    // counts as a retry.
                    child = factory(config);
                }

                var value = child.ReadValue();
                currentRetry = 0;
                return value;
            }
            catch (System.Exception e)
            {
                // Dropping the child makes the next read build a fresh connection instead of
                // reusing the failed one.
                child?.Dispose();
                child = null;

                logger.Error("Unable to read from balance: {0}", e.Message);

                // A successful read resets the counter, so only consecutive failures count.
                ++currentRetry;

                // With MaxRetries 3, the fourth failure in a row rethrows; earlier failures return
                // no value.
                if (maxRetries != null && currentRetry > maxRetries)
                    throw e;

                if (maxRetries == null)
                    logger.Info("Balance retry {0}", currentRetry);
                else
                    logger.Info("Balance retry {0}/{1}", currentRetry, maxRetries);

                return Option.None<Gram>();
            }
        }
    }
}
