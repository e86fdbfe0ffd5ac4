/*
 * Turns a test's measured timings and gas integral into display strings, and exposes the
 * after-test form fields for two-way binding. Each timing property reads the optional TestTimings
 * from the DataModel and passes it through a chain of WithTimings overloads. When either the
 * timings or the particular value is absent, it falls back to the translated not-measured text.
 * The form properties read and write straight through to DataModel.AfterTestForm and raise no
 * change notification of their own, so the view only picks up new values when RefreshAll is
 * called.
 */
using BrilaRex.Domain;
using BrilaRex.Utils;
using Optional;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BrilaRex.UI
{
    /// <summary>
    /// Represents the data model for the end step of the test.
    /// </summary>
    /// <remarks>
    /// This class is an adapter between the domain and the UI.
    /// The View must be refreshed every time the test changes (so after the constructor has run).
    /// </remarks>
    class EndModel : INotifyPropertyChanged
    {
        private readonly DataModel dataModel;
        /// <summary>
        /// This is a translation key, not display text: it is always passed through
        /// Translated.FromKey before it is shown.
        /// </summary>
        private const string NOT_MEASURED_MARKER = "NOT_MEASURED_MARKER";

        public EndModel(DataModel dataModel)
        {
            this.dataModel = dataModel;
        }

        public void RefreshAll()
        {
            // An empty property name in PropertyChangedEventArgs tells WPF bindings that every
            // property may have changed, so all bound values are re-read at once.
            SendPropertyChanged("");
        }

        /// <summary>
        /// FlatMap yields None both when the test has no timings yet and when the mapper finds no
        /// value, so one fallback covers both cases.
        /// </summary>
        private string TimingOr(Func<TestTimings, Option<string>> mapper)
        {
            return dataModel.Timings.FlatMap(mapper).ValueOr(Translated.FromKey(NOT_MEASURED_MARKER));
        }

        /// <summary>
        /// Wraps a mapper that always produces text into an Option that is always Some, so it can
        /// share TimingOr's fallback.
        /// </summary>
        private string WithTimings(Func<TestTimings, string> mapper) =>
            TimingOr(timings => Option.Some(mapper(timings)));

        /// <summary>
        /// Formats a plain TimeSpan with Format.MeasuredSeconds and then goes through the string
        /// overload.
        /// </summary>
        private string WithTimings(Func<TestTimings, TimeSpan> mapper) =>
            WithTimings(timings => Format.MeasuredSeconds(mapper(timings)));

        /// <summary>
        /// Used for timings that may be missing individually; a None from the mapper shows the
        /// not-measured text instead of a formatted time.
        /// </summary>
        private string WithTimings(Func<TestTimings, Option<TimeSpan>> mapper) =>
            TimingOr(timings =>
            {
                return mapper(timings).Map(s => Format.MeasuredSeconds(s));
            });

        /// <summary>
        /// For a list of 2 entries, index 1 gives Some(list[1]) and index 2 gives None, which makes
        /// the matching property show the not-measured text.
        /// </summary>
        private static Option<TimeSpan> NthTiming(List<TimeSpan> list, int index)
        {
            return list.Count > index ? Option.Some<TimeSpan>(list[index]) : Option.None<TimeSpan>();
        }

        public string CakeFormationTime => WithTimings(t => t.CakeFormationTime);
        /// <summary>
        /// The properties cover fixed slots: four intermediate demoisturizing entries and three
        /// wash entries. Any later entries in those lists are not shown.
        /// </summary>
        public string IntermediateDemoisturizingTime1 => WithTimings(t => NthTiming(t.IntermediateDemoisturizing, 0));
        public string IntermediateDemoisturizingTime2 => WithTimings(t => NthTiming(t.IntermediateDemoisturizing, 1));
        public string IntermediateDemoisturizingTime3 => WithTimings(t => NthTiming(t.IntermediateDemoisturizing, 2));
        public string IntermediateDemoisturizingTime4 => WithTimings(t => NthTiming(t.IntermediateDemoisturizing, 3));
        public string WashingTime1 => WithTimings(t => NthTiming(t.CakeWash, 0));
        public string WashingTime2 => WithTimings(t => NthTiming(t.CakeWash, 1));
        public string WashingTime3 => WithTimings(t => NthTiming(t.CakeWash, 2));
        public string PressingTime => WithTimings(t => t.Press);
        public string ExtraTime => WithTimings(t => t.Extra);
        public string GasBreakthroughTime => WithTimings(t => t.GasBreakthrough);
        public string DemoisturizingTime => WithTimings(t => t.Demoisturizing);

        /// <summary>
        /// The gas integral is an optional value on the DataModel itself, not part of TestTimings,
        /// so it bypasses TimingOr but uses the same fallback text.
        /// </summary>
        public string GasIntegralForArea => dataModel.GasIntegralForArea.Map(x => Format.GasIntegralForArea(x)).ValueOr(Translated.FromKey(NOT_MEASURED_MARKER));

        /// <summary>
        /// Read from the DataModel on each access, so the bindings follow whatever form the
        /// DataModel currently holds.
        /// </summary>
        private AfterTestForm AfterTestForm => dataModel.AfterTestForm;

        // Bind TwoWay
        public FilterCakeConsistency CakeConsistency
        {
            get { return AfterTestForm.CakeConsistency; }
            set { AfterTestForm.CakeConsistency = value; }
        }

        // Bind TwoWay
        public FilterCakeCracking CakeCracking
        {
            get { return AfterTestForm.CakeCracking; }
            set { AfterTestForm.CakeCracking = value; }
        }

        // Bind TwoWay
        public EdgeDissolution EdgeDissolution
        {
            get { return AfterTestForm.EdgeDissolution; }
            set { AfterTestForm.EdgeDissolution = value; }
        }

        // Bind TwoWay
        public double? CakeHeight
        {
            get { return AfterTestForm.CakeHeight; }
            set { AfterTestForm.CakeHeight = value; }
        }

        // Bind TwoWay
        public double? CakeWeight
        {
            get { return AfterTestForm.CakeWeight; }
            set { AfterTestForm.CakeWeight = value; }
        }

        // Bind TwoWay
        public double? Tare
        {
            get { return AfterTestForm.Tare; }
            set { AfterTestForm.Tare = value; }
        }

        // Bind TwoWay
        public double? InitialSuspensionWeight
        {
            get { return AfterTestForm.InitialSuspensionWeight; }
            set { AfterTestForm.InitialSuspensionWeight = value; }
        }

        // Bind TwoWay
        public bool EvaluateThis
        {
            // The UI name differs from the domain one: this checkbox writes
            // AfterTestForm.ValidForAnalysis.
            get { return AfterTestForm.ValidForAnalysis; }
            set { AfterTestForm.ValidForAnalysis = value; }
        }

        // Bind TwoWay
        public string Notes
        {
            get { return AfterTestForm.Notes; }
            set { AfterTestForm.Notes = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void SendPropertyChanged(string propertyName)
        {
            // With no subscribers there is nothing to notify, and the event is skipped.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
