/*
 * Defines the messages sent on the event bus during a test: step changes, start and finish,
 * timeouts, time-display updates, raw and tared readings, and key presses. Each one is set once by
 * its constructor. TimeoutHit and KeyPressed carry no data. TimeDisplay compares by value, so the
 * test process can skip publishing a display that has not changed.
 */
using filtratest.Domain.Modules;
using filtratest.Utils;
using Optional;
using System;
using System.Collections.Generic;

namespace filtratest.Domain
{
    internal class StepChanged
    {
        public StepChanged(TestStep step, List<TestStep> all)
        {
            Step = step;
            All = all;
        }

        public TestStep Step { get; }
        public List<TestStep> All { get; }
    }

    internal class TestStarted
    {
        /// <summary>
        /// Values holds the hardware readings taken at the moment the test starts.
        /// </summary>
        public TestStarted(DateTime time, MeasuredValues values)
        {
            Time = time;
            Values = values;
        }

        public DateTime Time { get; }
        public MeasuredValues Values { get; }
    }

    internal class TestFinished
    {
        /// <summary>
        /// Timings holds the durations that the steps' Done callbacks wrote as each step ended.
        /// </summary>
        public TestFinished(TestTimings timings, List<TestStep> all)
        {
            Timings = timings;
            All = all;
        }

        public TestTimings Timings { get; }
        public List<TestStep> All { get; }
    }

    internal class TimeoutHit
    {
    }

    internal class TimeDisplay
    {
        public TimeDisplay(string text, bool warn)
        {
            Text = text;
            Warn = warn;
        }

        public string Text { get; }
        public bool Warn { get; }

        /// <summary>
        /// Equal when the text and the warn flag match. A null or an object of another type
        /// compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var display = obj as TimeDisplay;
            return display != null &&
                   Text == display.Text &&
                   Warn == display.Warn;
        }

        public override int GetHashCode()
        {
            // Combines both fields, so that displays which are equal under Equals also get equal
            // hash codes.
            var hashCode = 1377999391;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Text);
            hashCode = hashCode * -1521134295 + Warn.GetHashCode();
            return hashCode;
        }
    }

    internal class NewValues
    {
        public NewValues(StepDescription step, DateTime time, MeasuredValues values)
        {
            Step = step;
            Time = time;
            Values = values;
        }

        public StepDescription Step { get; }
        public DateTime Time { get; }
        public MeasuredValues Values { get; }
    }

    /// <summary>
    /// Like NewValues, but the weight is tared and there is no timestamp.
    /// </summary>
    internal class NewValuesWithTare
    {
        public NewValuesWithTare(StepDescription step, MeasuredValues values)
        {
            Step = step;
            Values = values;
        }

        public StepDescription Step { get; }
        public MeasuredValues Values { get; }
    }

    internal class KeyPressed
    {
    }

}
