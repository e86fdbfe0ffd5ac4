/*
 * Durations of each phase of a finished test. The constructor gives repeated phases empty lists
 * and optional phases None, so none of them is ever null.
 */
using System;
using System.Collections.Generic;
using Optional;

namespace BrilaRex.Domain {
    /// <summary>
    /// Timing information about the test. Extracted from the protocoll at the end.
    /// </summary>
    public class TestTimings {
        public TestTimings() {
            IntermediateDemoisturizing = new List<TimeSpan>();
            CakeWash = new List<TimeSpan>();
            Press = Option.None<TimeSpan>();
            Extra = Option.None<TimeSpan>();
            GasBreakthrough = Option.None<TimeSpan>();
        }

        /// <summary>
        /// Unlike the optional phases, CakeFormationTime and Demoisturizing are plain TimeSpans
        /// that stay zero if never set.
        /// </summary>
        public TimeSpan CakeFormationTime { get; set; }

        public List<TimeSpan> IntermediateDemoisturizing { get; set; }
        public List<TimeSpan> CakeWash { get; set; }
        public Option<TimeSpan> Press { get; set; }
        public Option<TimeSpan> Extra { get; set; }
        public Option<TimeSpan> GasBreakthrough { get; set; }
        public TimeSpan Demoisturizing { get; set; }
    }
}
