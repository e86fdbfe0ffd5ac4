/*
 * A test step: its description, an optional pressure, a callback that receives the shared timings
 * and the step's duration when it ends, and an optional countdown computed from those timings.
 */
using System;
using System.Windows.Media.Animation;
using Optional;

namespace BrilaRex.Domain
{
    public class TestStep
    {
        /// <summary>
        /// Chains to the pressure constructor, then adds the countdown and sets HasCountDown.
        /// </summary>
        public TestStep(StepDescription description, Pressure pressure, Func<TestTimings, TimeSpan> countDown,
            Action<TestTimings, TimeSpan> done) : this(description, pressure, done)
        {
            CountDown = countDown;
            HasCountDown = true;
        }

        public TestStep(StepDescription description, Pressure pressure, Action<TestTimings, TimeSpan> done)
            : this(description, Option.Some(pressure), done)
        {
        }

        public TestStep(StepDescription description, Option<Pressure> pressure, Action<TestTimings, TimeSpan> done)
        {
            Description = description;
            Done = done;
            HasCountDown = false;
            Pressure = pressure;
        }

        /// <summary>
        /// Call only when HasCountDown is true; the other constructors store no countdown function.
        /// </summary>
        public TimeSpan EvaluateCountDown(TestTimings timings)
        {
            return CountDown(timings);
        }

        public StepDescription Description { get; }
        public int Index { get; }

        public bool RecordValues
        {
            get { return Description.IsRecording; }
        }

        public Option<Pressure> Pressure { get; }
        public Action<TestTimings, TimeSpan> Done { get; }
        private Func<TestTimings, TimeSpan> CountDown { get; }
        public bool HasCountDown { get; }
    }
}
