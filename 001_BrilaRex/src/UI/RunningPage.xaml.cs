/*
 * Drives the screen shown while a test runs. On each load it clears the view model and subscribes
 * handlers on the event bus. These handlers push measurements, tared current readings, step
 * changes, timer text and the finish state into the controls. It then builds the step list from
 * the form, connects the hardware and creates the test process. The process advances by polls
 * queued on the dispatcher at idle priority, each poll queuing the next while it returns true.
 * Continue and emergency-halt messages act on that process and lead to the end page, and unload
 * drops every subscription.
 */
using Microsoft.Extensions.DependencyInjection;
using NLog;
using Optional;
using Optional.Unsafe;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using BrilaRex.Domain;
using BrilaRex.Domain.Modules;
using BrilaRex.Utils;

namespace BrilaRex.UI
{
    /// <summary>
    /// Interaction logic for RunningPage.xaml
    /// </summary>
    public partial class RunningPage : Page
    {
        private static readonly Logger LOGGER = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The data context is assigned once in the constructor, so this cast holds as long as
        /// nothing else replaces it.
        /// </summary>
        private RunningModel ViewModel => (RunningModel)DataContext;

        /// <summary>
        /// Null before a successful start and after a failed one; the continue and halt handlers
        /// check it before use, and Pulse relies on QueuePulse running only after it is set.
        /// </summary>
        private TestProcess testProcess;

        private readonly IServiceProvider provider;
        /// <summary>
        /// Gathers this page's bus subscriptions so the unload handler can remove them in one call.
        /// </summary>
        private readonly SubscriberList subscribers;
        private readonly DataModel dataModel;

        public RunningPage(
            IServiceProvider provider,
            EventBus eventBus,
            DataModel dataModel
        )
        {
            // Whether the extra measurement is enabled is fixed when the page is constructed, not
            // re-read on each load.
            DataContext = new RunningModel(
                dataModel.Config.ExtraMeasure().Enabled());

            subscribers = new SubscriberList(eventBus);
            this.provider = provider;
            this.dataModel = dataModel;

            InitializeComponent();
            // Translation walks the text blocks under the grid, so it has to follow
            // InitializeComponent, which creates them.
            AllTextBlocks.TranslateForRoot(grid);
            Loaded += RunningPage_Loaded;
            Unloaded += RunningPage_Unloaded;
        }

        private void RunningPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Resets what a previous run left on screen: empty timer text with a white background,
            // a cleared model and the running state text.
            UpdateTime("", false);
            ViewModel.Clear();
            this.stateDisplay.Text = Translated.FromKey("TEST_RUNNING");

            // Fills the current-value labels from a fresh TaredValues before the first reading
            // message replaces it.
            SetCurrentValues(new TaredValues());
            // Handlers are subscribed before the process is created, so any message the process
            // publishes from its construction onward reaches them.
            subscribers.Subscribe<MeasurementEntry>(entry =>
            {
                UpdateMeasuredValues(entry.RelativeRunningTime, entry.Values);
            });
            subscribers.Subscribe<NewValuesWithTare>(message =>
            {
                SetCurrentValues(message.Values);
            });
            // A step change updates the description and recording labels and also redraws the step
            // strip with the new step outlined.
            subscribers.Subscribe<StepChanged>(message =>
            {
                UpdateForStep(message.Step);
                UpdateProcessStatus(message.Step, message.All);
            });
            subscribers.Subscribe<TimeDisplay>(message =>
            {
                UpdateTime(message.Text, message.Warn);
            });
            // On finish the strip is redrawn with no current step, so no block gets the black
            // outline.
            subscribers.Subscribe<TestFinished>(message =>
            {
                this.stateDisplay.Text = Translated.FromKey("TEST_FINISHED");
                this.stepDescription.Text = "";
                this.recordState.Text = Translated.FromKey("RECORDING_INACTIVE");
                UpdateProcessStatus(null, message.All);
            });
            subscribers.Subscribe<ContinueButtonPressed>(_ =>
            {
                ContinueKeyPressed();
            });
            subscribers.Subscribe<EmergencyHaltExecuted>(_ =>
            {
                EmergencyHaltExecuted();
            });



            // The steps are built from the form through an adaptor. The acquisition interval and
            // vacuum flag from the same form configure the process.
            var steps = TestStepList.Build(new TestSpecificationAdaptor(dataModel.Form));

            var processConfiguration = new TestProcessConfiguration
            {
                AcquisitionInterval = dataModel.Form.AcquisitionInterval,
                UseVacuumValve = dataModel.Form.VacuumEnabled
            };
            // Any failure in resolving the supervisor, connecting hardware or building the process
            // lands here and sends the operator back to the start page. The page is reused, so the
            // last run's process is dropped first.
            testProcess = null;
            try
            {
                var supervisor = provider.GetRequiredService<HardwareSupervisor>();
                // A connection failure throws into the catch below before any process exists,
                // leaving testProcess null.
                supervisor.HardwareControl.EnsureConnections();

                testProcess = new TestProcess(
                    supervisor,
                    subscribers.EventBus(),
                    steps,
                    processConfiguration);
                // The polling loop starts only after the process is assigned, because Pulse calls
                // it without a null check.
                QueuePulse();
            }
            catch (Exception ex)
            {
                LOGGER.Error(ex, "Error while starting test run");
                MessageBox.Show(
                    Window.GetWindow(this),
                    Translated.FromKey("ERROR_ACCESSING_HARDWARE"),
                    Translated.FromKey("ERROR_TITLE"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);

                NavigationService.Navigate(provider.GetRequiredService<StartPage>());
            }
        }

        private void RunningPage_Unloaded(object sender, RoutedEventArgs e)
        {
            // Without this, handlers from an earlier load would stay on the bus next to those
            // added by the next load.
            subscribers.UnsubscribeAll();
        }

        /// <summary>
        /// Fills the translated template for the key with the formatted value. When the option is
        /// empty, it uses the translated not-available text instead, so the label keeps its
        /// template either way.
        /// </summary>
        private string CurrentLabelText<T, R>(string key, Option<T> value, Func<T, R> formatter)
        {
            if (!value.HasValue)
            {
                return Translated.FromKey(key, Translated.FromKey("NOT_AVAILABLE"));
            }
            else
            {
                return Translated.FromKey(key, formatter(value.ValueOrFailure()));
            }
        }

        /// <summary>
        /// Each reading is optional, and its Value goes into the matching label template, or
        /// not-available when absent.
        /// </summary>
        private void SetCurrentValues(TaredValues values)
        {
            currentWeight.Text = CurrentLabelText(
                "CURRENT_WEIGHT",
                values.Weight,
                x => x.Value);

            currentPressure.Text = CurrentLabelText(
                "CURRENT_PRESSURE",
                values.Pressure,
                x => x.Value);

            currentGasFlow.Text = CurrentLabelText(
                "CURRENT_GAS_FLOW",
                values.Flow,
                x => x.Value);

            currentExtra.Text = CurrentLabelText(
                "CURRENT_EXTRA",
                values.ExtraValue,
                x => x.Value);
        }

        private void UpdateMeasuredValues(
            TimeSpan time,
            TaredValues values)
        {
            ViewModel.UpdateMeasuredValues(time, values);
        }

        private void UpdateForStep(TestStep step)
        {
            stepDescription.Text = step.Description.Denomination;
            recordState.Text = Translated.FromKey(
                step.RecordValues
                    ? "RECORDING_ACTIVE"
                    : "RECORDING_INACTIVE");
        }

        /// <summary>
        /// Recording steps get a wide block, light blue when they count down and light green
        /// otherwise. Non-recording steps get a narrow gray block, so recorded phases stand out in
        /// the strip by width.
        /// </summary>
        private static Rectangle BlockForStep(TestStep step)
        {
            if (step.RecordValues)
            {
                return new Rectangle
                {
                    Height = 30,
                    Width = 60,
                    Fill = step.HasCountDown
                        ? new SolidColorBrush(Colors.LightBlue)
                        : new SolidColorBrush(Colors.LightGreen)
                };
            }
            else
            {
                return new Rectangle
                {
                    Height = 30,
                    Width = 10,
                    Fill = new SolidColorBrush(Colors.LightGray)
                };
            }
        }

        [SuppressMessage(
            "Minor Bug", "S3900:Arguments to functions should be based on fields that are mutable",
            Justification = "Called by message handler"
        )]
        private void UpdateProcessStatus(TestStep current, List<TestStep> all)
        {
            // An empty list leaves the previous strip in place rather than clearing it.
            if (all.Count == 0)
            {
                return;
            }

            // The whole grid is rebuilt each time, with one auto-sized column per step. A block
            // and a centred sign text then share each column, and the text is added after the
            // block so it draws on top of it.
            processStatus.ColumnDefinitions.Clear();
            foreach (var _ in all)
            {
                processStatus.ColumnDefinitions.Add(
                    new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Auto)
                    }
                );
            }

            processStatus.Children.Clear();

            var index = 0;

            foreach (var step in all)
            {
                var block = BlockForStep(step);
                // Every block gets the same stroke thickness, and only the colour marks the
                // current one, so outlining a step does not change its size.
                block.StrokeThickness = 2;
                // The finish handler passes null here, so on finish every block gets the white
                // stroke.
                if (step == current)
                {
                    block.Stroke = Brushes.Black;
                }
                else
                {
                    block.Stroke = Brushes.White;
                }
                block.SetValue(Grid.RowProperty, 0);
                block.SetValue(Grid.ColumnProperty, index);
                block.Margin = new Thickness(2);

                var textBlock = new TextBlock
                {
                    Text = step.Description.Sign,
                    TextAlignment = TextAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    FontSize = 16,
                };
                textBlock.SetValue(Grid.RowProperty, 0);
                textBlock.SetValue(Grid.ColumnProperty, index);

                processStatus.Children.Add(block);
                processStatus.Children.Add(textBlock);

                index++;
            }
        }

        private void UpdateTime(string formattedTime, bool warn)
        {
            this.TimeDisplay.Text = formattedTime;
            // A warning shows as a red timer background; otherwise it is white.
            this.TimeDisplay.Background =
                warn ? Brushes.Red : Brushes.White;
        }

        /// <summary>
        /// A halt arriving after a failed start, while its error is shown, finds no test to abort.
        /// </summary>
        private void EmergencyHaltExecuted()
        {
            if (testProcess == null)
            {
                return;
            }
            // The process is aborted before leaving, because the end page follows whether or not
            // the run had finished.
            testProcess.Abort();
            GoToEndPage();
        }

        /// <summary>
        /// The continue signal either leaves a finished run or lets the running process go past its
        /// current wait. After a failed start there is no process, and the signal is ignored.
        /// </summary>
        private void ContinueKeyPressed()
        {
            if (testProcess == null)
            {
                return;
            }
            if (testProcess.IsFinished())
            {
                GoToEndPage();
            }
            else
            {
                testProcess.MarkForContinue();
            }
        }

        private void GoToEndPage()
        {
            NavigationService.Navigate(provider.GetRequiredService<EndPage>());
        }

        /// <summary>
        /// SystemIdle priority runs the poll only when the dispatcher has no higher-priority work,
        /// so input and rendering keep precedence while polling continues.
        /// </summary>
        private void QueuePulse()
        {
            Dispatcher.BeginInvoke(
                DispatcherPriority.SystemIdle,
                (Action)delegate { Pulse(); });
        }

        /// <summary>
        /// Each poll queues the next only while Poll returns true. Once it returns false the loop
        /// stops, and only the next page load starts a new one.
        /// </summary>
        private void Pulse()
        {
            if (testProcess.Poll())
            {
                QueuePulse();
            }
        }
    }
}
