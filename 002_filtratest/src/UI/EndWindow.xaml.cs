/*
 * Backs the page shown after a test. EndModel is the page's binding source: it turns the data
 * model's optional timings into display strings and passes after-test inputs straight through to
 * the data model's after-test form. The page translates its texts, binds the three cake-property
 * combo boxes to the shared lists and offers raw and filter Excel exports. A successful export
 * increments the test number counter and returns to the start page, while dropping the test
 * returns without doing either. WindowStateMachine swaps windows, and Beeper turns bus messages
 * into beeps.
 */
using filtratest.Domain;
using filtratest.Export;
using filtratest.Utils;
using Optional;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using static filtratest.Utils.Translated;

namespace filtratest.UI
{
    /// <summary>
    /// Set as the page's DataContext, so bindings on the page resolve against these properties.
    /// </summary>
    class EndModel
    {
        /*
         * Just some data relays from the end model. Simple rudimentary.
         */

        private readonly DataModel dataModel;

        public EndModel(DataModel dataModel)
        {
            this.dataModel = dataModel;
        }

        /// <summary>
        /// This is a translation key, not display text; FromKey turns it into the marker that is
        /// shown.
        /// </summary>
        private const string NOT_MEASURED_MARKER = "NOT_MEASURED_MARKER";

        /// <summary>
        /// FlatMap makes two cases show the marker: no timings recorded at all, and timings present
        /// but the mapper returning None for this value.
        /// </summary>
        private string TimingOr(Func<TestTimings,Option<string>> mapper)
        {
            return dataModel.Timings.FlatMap(mapper).ValueOr(FromKey(NOT_MEASURED_MARKER));
        }

        private string WithTimings(Func<TestTimings, string> mapper) =>
            TimingOr(timings => Option.Some(mapper(timings)));

        /// <summary>
        /// A TimeSpan is formatted as measured seconds and then wrapped in Some by the string
        /// overload, so once timings exist it never falls back to the marker.
        /// </summary>
        private string WithTimings(Func<TestTimings, TimeSpan> mapper) =>
            WithTimings(timings => Format.MeasuredSeconds(mapper(timings)));

        private string WithTimings(Func<TestTimings, Option<TimeSpan>> mapper) =>
            TimingOr(timings =>
            {
                return mapper(timings).Map(s => Format.MeasuredSeconds(s));
            });

        /// <summary>
        /// Gives None past the end of the list; for example, with two recorded washes, index 2 has
        /// Count 2 &lt;= 2 and the marker is shown.
        /// </summary>
        private static Option<TimeSpan> NthTiming(List<TimeSpan> list, int index) =>
            list.Count <= index ? Option.None<TimeSpan>() : Option.Some(list[index]);

        public string CakeFormationTime => WithTimings(timings => timings.CakeFormationTime);
        /// <summary>
        /// There are four intermediate demoisturizing slots and three washing slots; any slot
        /// beyond the recorded count shows the marker.
        /// </summary>
        public string IntermediateDemoisturizingTime1 => WithTimings(timings => NthTiming(timings.IntermediateDemoisturizing, 0));
        public string IntermediateDemoisturizingTime2 => WithTimings(timings => NthTiming(timings.IntermediateDemoisturizing, 1));
        public string IntermediateDemoisturizingTime3 => WithTimings(timings => NthTiming(timings.IntermediateDemoisturizing, 2));
        public string IntermediateDemoisturizingTime4 => WithTimings(timings => NthTiming(timings.IntermediateDemoisturizing, 3));
        public string WashingTime1 => WithTimings(timings => NthTiming(timings.CakeWash, 0));
        public string WashingTime2 => WithTimings(timings => NthTiming(timings.CakeWash, 1));
        public string WashingTime3 => WithTimings(timings => NthTiming(timings.CakeWash, 2));
        public string PressingTime =>  WithTimings(timings => timings.Press);

        public string VaporizationTime => WithTimings(timings => timings.Vaporization);
        public string GasBreakthroughTime => WithTimings(timings => timings.GasBreakthrough);
        public string DemoisturizingTime => WithTimings(timings => timings.Demoisturizing);

        /// <summary>
        /// Without a gas integral, the same NOT_MEASURED_MARKER text is shown as for the timings.
        /// </summary>
        public string GasIntegralForArea =>
            dataModel.GasIntegralForArea.Map(x => Format.GasIntegralForArea(x)).ValueOr(FromKey(NOT_MEASURED_MARKER));

        /// <summary>
        /// Read from dataModel on every access, so each pass-through property below writes into
        /// whichever form dataModel holds at that moment.
        /// </summary>
        private AfterTestForm AfterTestForm => dataModel.AfterTestForm;

        /* 

        A linear form, containing some more inputs after the test.

        */

        public FilterCakeConsistency CakeConsistency { get => AfterTestForm.CakeConsistency; set => AfterTestForm.CakeConsistency = value; }

        public FilterCakeCracking CakeCracking { get => AfterTestForm.CakeCracking; set => AfterTestForm.CakeCracking = value; }
        public EdgeDissolution EdgeDissolution { get => AfterTestForm.EdgeDissolution; set => AfterTestForm.EdgeDissolution = value; }
        public double? CakeHeight { get => AfterTestForm.CakeHeight; set => AfterTestForm.CakeHeight = value; }
        public double? CakeWeight { get => AfterTestForm.CakeWeight; set => AfterTestForm.CakeWeight = value; }
        public double? Tare { get => AfterTestForm.Tare; set => AfterTestForm.Tare = value; }
        public double? InitialSuspensionWeight { get => AfterTestForm.InitialSuspensionWeight; set => AfterTestForm.InitialSuspensionWeight = value; }

        /// <summary>
        /// Exposed to the page as EvaluateThis but stored on the form as ValidForAnalysis.
        /// </summary>
        public bool EvaluateThis { get => AfterTestForm.ValidForAnalysis; set => AfterTestForm.ValidForAnalysis = value; }
        public string Notes { get => AfterTestForm.Notes; set => AfterTestForm.Notes = value; }
    }

    class WindowStateMachine
    {
        /// <summary>
        /// Shows the new window before closing the old one. If creating or showing the new window
        /// throws, the old window is still open to own the error box, and then the application
        /// shuts down without from.Close being called.
        /// </summary>
        public static void Transition(Window from, Func<Window> to)
        {
            try
            {
                to().Show();
            }
            catch(Exception e)
            {
                MessageBox.Show(from, FromKey("TRANSITION_ERROR", e.Message), FromKey("ERROR_TITLE") );
                Application.Current.Shutdown();
                return;
            }
            from.Close();
        }
    }

    class Beeper
    {
        public Beeper(EventBus eventBus)
        {
            // A timeout gets the long beep; step changes and the end of a test get the short one.
            eventBus.Subscribe<TimeoutHit>(message => LongBeep());
            eventBus.Subscribe<StepChanged>(message => ShortBeep());
            eventBus.Subscribe<TestFinished>(message => ShortBeep());
        }

        /// <summary>
        /// Runs on a pool thread because Console.Beep blocks for its duration; both beeps use 800
        /// Hz and differ only in length, 500 ms here and 1500 ms for a timeout.
        /// </summary>
        private void ShortBeep() => System.Threading.Tasks.Task.Run(() => Console.Beep(800, 500));

        private void LongBeep() => System.Threading.Tasks.Task.Run(() => Console.Beep(800, 1500));
    }

    /// <summary>
    /// Interaction logic for EndWindow.xaml
    /// </summary>
    public partial class EndWindow : Page
    {
        private readonly EventBus eventBus;
        private readonly DataModel dataModel;

        public EndWindow(EventBus eventBus, DataModel dataModel)
        {
            // Set before InitializeComponent so that bindings created from the XAML already find
            // the model.
            DataContext = new EndModel(dataModel);

            InitializeComponent();

            // Now that it's successfully initialized we can translate the title.

            this.Title = FromKey(Title, dataModel.TestNumber);
            // Title holds whatever InitializeComponent set, which is used as a translation key
            // with the test number as argument; the label then shows the translated result.
            titleLabel.Text = Title;
            AllTextBlocks.TranslateForRoot(mainGrid);
            this.eventBus = eventBus;
            this.dataModel = dataModel;

            // These EnumItems are static and shared, so every EndWindow binds to the same list
            // instances.
            Domain.CakeProperties.FilterCakeConsistencyNames.BindTo(CakeConsistencyComboBox);
            Domain.CakeProperties.FilterCakeCrackingNames.BindTo(CakeCrackingComboBox);
            Domain.CakeProperties.EdgeDissolutionNames.BindTo(EdgeDissolutionComboBox);
        }

        private void GoToStart()
        {
            // Navigates to a fresh StartWindow that shares the same bus and data model.
            this.NavigationService.Navigate(new StartWindow(eventBus, dataModel));
        }

        private void DropTest_Click(object sender, RoutedEventArgs e)
        {
            GoToStart();
        }

        /// <summary>
        /// Takes a thunk so that exceptions from constructing the exporter are caught along with
        /// those from Run. On failure the message is shown, the page stays and the test number
        /// counter is unchanged; on success the counter advances before the page returns to the
        /// start.
        /// </summary>
        private void Export(Func<IExcelExport> exportProcessThunk)
        {
            try
            {
                // Run's result is inserted into the translated success message.
                var file = exportProcessThunk().Run();
                MessageBox.Show(FromKey("EXPORTED_TO", file));
            }
            catch (Exception x)
            {
                MessageBox.Show(FromKey("EXPORT_FAILED", x.Message));
                return;
            }
            dataModel.Store.IncrementTestNumberCounter();
            GoToStart();
        }

        private void RawExport_Click(object sender, RoutedEventArgs e)
        {
            Export(() => new RawExcelExport(dataModel));
        }

        private void FilterExport_Click(object sender, RoutedEventArgs e)
        {
            Export(() => new FilterExcelExport(dataModel));
        }
    }
}
