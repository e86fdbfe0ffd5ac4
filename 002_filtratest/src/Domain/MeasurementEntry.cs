/*
 * One recorded row: the step, the wall-clock time, a running time that does not advance across
 * pauses, and the tared readings.
 */
using System;
using Optional;

namespace filtratest.Domain
{
    public class MeasurementEntry
    {
        public StepDescription Step { get; set; }
        public DateTime Time { get; set; }
        public TimeSpan RelativeRunningTime { get; set; }
        public MeasuredValues Values { get; set; }
    }
}
