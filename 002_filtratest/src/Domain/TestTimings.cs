/*
 * Collects the durations of one test's steps, filled in through the steps' Done callbacks. Lists
 * hold steps that may occur several times, Options hold steps that may not happen, and plain spans
 * hold the rest.
 */
using System;
using System.Collections.Generic;
using Optional;
using Optional.Unsafe;

namespace filtratest.Domain
{
    public class TestTimings
    {
        public TestTimings()
        {
            IntermediateDemoisturizing = new List<TimeSpan>();
            CakeWash = new List<TimeSpan>();
            Press = Option.None<TimeSpan>();
            Vaporization = Option.None<TimeSpan>();
            GasBreakthrough = Option.None<TimeSpan>();
        }

        /// <summary>
        /// Zero unless a step sets it; the same holds for Demoisturizing.
        /// </summary>
        public TimeSpan CakeFormationTime { get; set; }
        public List<TimeSpan> IntermediateDemoisturizing { get; set; }
        public List<TimeSpan> CakeWash { get; set; }
        public Optional.Option<TimeSpan> Press { get; set; }
        public Optional.Option<TimeSpan> Vaporization { get; set; }
        public Optional.Option<TimeSpan> GasBreakthrough { get; set; }
        public TimeSpan Demoisturizing { get; set; }
    }
}
