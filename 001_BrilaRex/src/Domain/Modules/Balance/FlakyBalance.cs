/*
 * Test balance that fails at random. Each read throws an IOException one time in seven on average,
 * and otherwise returns a random value from 0 up to but not including 10.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using NLog;
using Optional;

namespace BrilaRex.Domain.Modules.Balance
{
    public class FlakyBalance : IBalance
    {
        private static Logger logger = NLog.LogManager.GetCurrentClassLogger();
        private readonly Random random;

        public FlakyBalance()
        {
            logger.Info("Creating flaky balance..");
            random = new Random();
            Thread.Sleep(100);
        }

        public void Dispose()
        {
        }

        public Option<Gram> ReadValue()
        {
            // Next(7) yields 0 to 6, and only a 0 throws, so each read has a one-in-seven chance
            // of failing.
            if (random.Next(7) == 0)
                throw new System.IO.IOException("Flaky balance flakes out!");
            return Option.Some(new Gram(random.NextDouble() * 10));
        }
    }
}
