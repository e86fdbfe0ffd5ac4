using System;

namespace filtratest.Utils
{
    /// <summary>
    /// Measures elapsed wall-clock time from its own construction, returning it as fractional
    /// seconds, for example 2.5 after two and a half seconds.
    /// </summary>
    class SecondTimer
    {
        private readonly DateTime StartTime;

        public SecondTimer()
        {
            StartTime = DateTime.Now;
        }

        public double Get()
        {
            TimeSpan span = DateTime.Now.Subtract(StartTime);
            return span.TotalSeconds;
        }
    }
}
