/*
 * Page shown while a test runs. It subscribes to event bus messages that update the value labels,
 * the step text, the time display, the chart model and a bar of one block per step. It builds the
 * step list from the form and creates the TestProcess. It then drives that process by re-queuing
 * Pulse on the dispatcher for as long as Poll returns true. A key press advances the process, or
 * opens the end page once the test is finished. Subscriptions are dropped when the page unloads.
 */
using filtratest.Domain;
using filtratest.Properties;
using filtratest.UI;
using filtratest.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Optional;
using Optional.Unsafe;
using NLog;


namespace filtratest
{
    public partial class RunningWindow : Page
    {
        /// <summary>
        /// The same data model comes from the start page and is handed on to EndWindow.
        /// </summary>
        internal DataModel dataModel { get; }
        private TestProcess _testProcess;
        /// <summary>
        /// Owns this page's bus subscriptions so that RunningWindow_Unloaded can remove them all at
        /// once.
        /// </summary>
        private readonly SubscriberList _subscribers;

        RunningModel ViewModel => (RunningModel)DataContext;

        public RunningWindow(EventBus eventBus, DataModel dataModel)
        {
            var config = dataModel.Config;
            // The view model is told whether the extra measurement is enabled in the
            // configuration.
            DataContext = new RunningModel(config.ExtraMeasure().Enabled());
            _subscribers = new SubscriberList(eventBus);
            this.dataModel = dataModel;

            // Handlers are registered before the TestProcess is created on the same bus.
            _subscribers.Subscribe<MeasurementEntry>(entry => UpdateMeasuredValues(entry.RelativeRunningTime, entry.Values));
            _subscribers.Subscribe<NewValuesWithTare>(message => SetCurrentValues(message.Values));
            _subscribers.Subscribe<StepChanged>(message =>
            {
                UpdateForStep(message.Step);
                UpdateProcessStatus(message.Step, message.All);
            });
            _subscribers.Subscribe<TimeDisplay>(message => UpdateTime(message.Text, message.Warn));
            // Passing null as the current step leaves every block in the step bar with a white
            // outline once the test ends.
            _subscribers.Subscribe<TestFinished>(message =>
            {
                stateDisplay.Text = Translated.FromKey("TEST_FINISHED");
                stepDescription.Text = "";
                recordState.Text = Translated.FromKey("RECORDING_INACTIVE");
                UpdateProcessStatus(null, message.All);
            });
            _subscribers.Subscribe<KeyPressed>(message => KeyPressed());

            // The step sequence and the acquisition interval both come from the form filled in on
            // the start page.
            var steps = TestStepList.Build(new TestSpecificationAdaptor(dataModel.Form));
            var hardwareControl = new HardwareControlWithFailSafe(config);
            _testProcess = new TestProcess(eventBus, steps, dataModel.Form.AcquisitionInterval, hardwareControl);

            InitializeComponent();
            // Fills the four value labels before the first NewValuesWithTare message arrives.
            SetCurrentValues(MeasuredValues.CreateEmpty());
            // Translation runs after InitializeComponent because grid exists only from then on.
            AllTextBlocks.TranslateForRoot(grid);

            QueuePulse();

            Unloaded += RunningWindow_Unloaded;
        }

        /// <summary>
        /// Stops the bus from calling into this page after it leaves, for example after navigating
        /// to EndWindow.
        /// </summary>
        private void RunningWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            _subscribers.UnsubscribeAll();
        }

        /// <summary>
        /// When value is empty, the key's text is filled with the translated NOT_AVAILABLE text.
        /// Otherwise it is filled with formatter's result. For example, an empty Weight yields
        /// CURRENT_WEIGHT filled with NOT_AVAILABLE.
        /// </summary>
        private string CurrentLabelText<T, R>(string key, Option<T> value, Func<T, R> formatter)
        {
            if (!value.HasValue)
                return Translated.FromKey(key, Translated.FromKey("NOT_AVAILABLE"));
            else
                return Translated.FromKey(key, formatter(value.ValueOrFailure()));
        }

        private void SetCurrentValues(MeasuredValues values)
        {
            currentWeight.Text = CurrentLabelText("CURRENT_WEIGHT", values.Weight, x => x.Value);
            currentPressure.Text = CurrentLabelText("CURRENT_PRESSURE", values.Pressure, x => x.Value);
            currentGasFlow.Text = CurrentLabelText("CURRENT_GAS_FLOW", values.Flow, x => x.Value);
            currentExtra.Text = CurrentLabelText("CURRENT_EXTRA", values.ExtraValue, x => x.Value);
        }

        private void UpdateMeasuredValues(TimeSpan time, MeasuredValues values)
        {
            ViewModel.UpdateMeasuredValues(time, values);
        }

        private void UpdateForStep(TestStep step)
        {
            stepDescription.Text = step.Description.Denomination;
            recordState.Text = Translated.FromKey(step.RecordValues ? "RECORDING_ACTIVE" : "RECORDING_INACTIVE");
        }

        /// <summary>
        /// Recording steps get a 60-wide block, light blue when the step counts down and light
        /// green otherwise. Non-recording steps get a 10-wide light grey block.
        /// </summary>
        private static System.Windows.Shapes.Rectangle BlockForStep(TestStep step)
        {
            if (step.RecordValues)
            {
                return new System.Windows.Shapes.Rectangle
                {
                    Height = 30,
                    Width = 60,
                    Fill = step.HasCountDown ? new SolidColorBrush(Colors.LightBlue) : new SolidColorBrush(Colors.LightGreen)
                };
            }
            else
            {
                return new System.Windows.Shapes.Rectangle
                {
                    Height = 30,
                    Width = 10,
                    Fill = new SolidColorBrush(Colors.LightGray)
                };
            }
        }

        /// <summary>
        /// Rebuilds the whole bar on every call: one auto-width column per step, holding the step's
        /// block and its sign. An empty list returns early and leaves the previous bar as it was.
        /// </summary>
        private void UpdateProcessStatus(TestStep current, List<TestStep> all)
        {
            if (all.Count == 0)
                return;

            processStatus.ColumnDefinitions.Clear();
            foreach (var _ in all)
            {
                processStatus.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Auto),
                });
            }
            processStatus.Children.Clear();
            var i = 0;
            foreach (var step in all)
            {
                var rectangle = BlockForStep(step);
                rectangle.StrokeThickness = 2;
                // Only the current step gets a black outline, which marks the running step.
                if (step == current)
                {
                    rectangle.Stroke = Brushes.Black;
                }
                else
                {
                    rectangle.Stroke = Brushes.White;
                }
                rectangle.SetValue(Grid.RowProperty, 0);
                rectangle.SetValue(Grid.ColumnProperty, i);
                rectangle.Margin = new Thickness(2);

                // The sign shares the rectangle's cell and is added after it, so it is drawn on
                // top.
                var stepSign = new TextBlock();
                stepSign.Text = step.Description.Sign;
                stepSign.TextAlignment = TextAlignment.Center;
                stepSign.VerticalAlignment = VerticalAlignment.Center;
                stepSign.FontSize = 16;
                stepSign.SetValue(Grid.RowProperty, 0);
                stepSign.SetValue(Grid.ColumnProperty, i);

                processStatus.Children.Add(rectangle);
                processStatus.Children.Add(stepSign);
                i += 1;
            }
        }

        private void UpdateTime(string formattedTime, bool warn)
        {
            timeDisplay.Text = formattedTime;
            // A warning turns the time display's background red. Otherwise it stays white.
            timeDisplay.Background = warn ? Brushes.Red : Brushes.White;
        }

        /// <summary>
        /// A finished test moves to EndWindow, with the same bus and data model. Otherwise the key
        /// tells the process to continue past the current step.
        /// </summary>
        private void KeyPressed()
        {
            if (_testProcess.IsFinished())
            {
                NavigationService.Navigate(new EndWindow(_subscribers.EventBus(), dataModel));
            }
            else
            {
                _testProcess.MarkForContinue();
            }
        }

        private void QueuePulse()
        {
            // SystemIdle priority puts each Pulse behind input and rendering work, so polling does
            // not block the UI.
            Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() => Pulse()));
        }

        private void Pulse()
        {
            // The loop ends as soon as Poll returns false, because no further Pulse is queued.
            if (_testProcess.Poll())
                QueuePulse();
        }
    }
}
