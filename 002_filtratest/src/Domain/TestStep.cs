/*
 * Pairs a step description with a callback that receives the timings and the step's duration when
 * the step ends. It can also hold a countdown worked out from the timings. The first constructor
 * chains to the second and then sets CountDown, so HasCountDown is true only when a countdown
 * function was given.
 */
using System;
using Optional;

namespace filtratest.Domain
{
    public class TestStep
    {
        public TestStep(StepDescription description,
            Func<TestTimings, TimeSpan> countDown,
            Action<TestTimings, TimeSpan> done) :
            this(description, done)
        {
            CountDown = countDown;
            HasCountDown = true;
        }

        public TestStep(StepDescription description,
            Action<TestTimings, TimeSpan> done)
        {
            Description = description;
            Done = done;
            HasCountDown = false;
        }

        /// <summary>
        /// Call this only when HasCountDown is true; otherwise CountDown is null and invoking it
        /// throws.
        /// </summary>
        public TimeSpan EvaluateCountDown(TestTimings timings)
        {
            return CountDown(timings);
        }

        public StepDescription Description { get; }
        public int Index { get; }
        public bool RecordValues => Description.IsRecording;

        public Action<TestTimings, TimeSpan> Done { get; }
        private Func<TestTimings, TimeSpan> CountDown { get; }
        public bool HasCountDown { get; }
    }
}
