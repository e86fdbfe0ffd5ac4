/*
 * Lets the user edit the gas-control calibration curve, two PID parameter sets with one of them
 * selected, and the bypass and overpressure valve thresholds, while showing live averaged hardware
 * timings. Show gathers current values from the gas-control device and the store into a
 * HardwareSettingsViewModel. It subscribes to TimeMeasurement events to feed a TimingAverager and
 * runs the dialog modally. After the dialog closes, the subscriptions are removed. Only when the
 * result is OK are the edits written to the device and the store, the store saved, and the
 * supervisor given a fresh config. Exceptions are logged and shown as a generic error.
 */
using BrilaRex.Domain.Modules;
using BrilaRex.Utils;
using Microsoft.Extensions.DependencyInjection;
using NLog;
using System;
using System.Windows;

namespace BrilaRex.UI
{
    /// <summary>
    /// Each setter stores its value and raises a change for its own name. Only the calibration and
    /// PID values travel through the constructor and GetGasControlSettings; the valve values are
    /// filled in and read back by the caller.
    /// </summary>
    public class HardwareSettingsViewModel : ObservableModel
    {
        private int selectedCalibrationCurve;
        private float p_1;
        private float i_1;
        private float d_1;
        private float p_2;
        private float i_2;
        private float d_2;
        /// <summary>
        /// 0 means the first PID set and 1 the second. The two radio properties are both computed
        /// from this one field.
        /// </summary>
        private int selectedPID;
        private double bypassValveOpening;
        private double bypassValveThreshold;
        private double bypassActivationPressure;
        private double overpressureValveClosingThreshold;
        private double overpressureValveOpeningThreshold;
        private Domain.TimeMeasurement latency;

        public int SelectedCalibrationCurve
        {
            get => selectedCalibrationCurve;
            set
            {
                selectedCalibrationCurve = value;
                EmitPropertyChange(nameof(SelectedCalibrationCurve));
            }
        }

        public double BypassValveOpening
        {
            get => bypassValveOpening;
            set { bypassValveOpening = value; EmitPropertyChange(nameof(BypassValveOpening)); }
        }

        public double BypassValveThreshold
        {
            get => bypassValveThreshold;
            set { bypassValveThreshold = value; EmitPropertyChange(nameof(BypassValveThreshold)); }
        }

        public double BypassActivationPressure
        {
            get => bypassActivationPressure;
            set { bypassActivationPressure = value; EmitPropertyChange(nameof(BypassActivationPressure)); }
        }

        public double OverpressureValveClosingThreshold
        {
            get => overpressureValveClosingThreshold;
            set { overpressureValveClosingThreshold = value; EmitPropertyChange(nameof(OverpressureValveClosingThreshold)); }
        }

        public double OverpressureValveOpeningThreshold
        {
            get => overpressureValveOpeningThreshold;
            set { overpressureValveOpeningThreshold = value; EmitPropertyChange(nameof(OverpressureValveOpeningThreshold)); }
        }

        /// <summary>
        /// Setting false is ignored: a radio option is only deselected by selecting the other one.
        /// Selecting raises a change for both properties, so the other button's binding updates
        /// too.
        /// </summary>
        public bool PID_1_Selected
        {
            get => selectedPID == 0;
            set
            {
                if (!value) return;
                selectedPID = 0;
                EmitPropertyChange(nameof(PID_1_Selected));
                EmitChange(nameof(PID_2_Selected));
            }
        }

        public float P_1
        {
            get => p_1;
            set
            {
                p_1 = value;
                EmitPropertyChange(nameof(P_1));
            }
        }

        public float I_1
        {
            get => i_1;
            set
            {
                i_1 = value;
                EmitPropertyChange(nameof(I_1));
            }
        }

        public float D_1
        {
            get => d_1;
            set
            {
                d_1 = value;
                EmitPropertyChange(nameof(D_1));
            }
        }

        public bool PID_2_Selected
        {
            get => selectedPID == 1;
            set
            {
                if (!value) return;
                selectedPID = 1;
                EmitPropertyChange(nameof(PID_2_Selected));
                EmitChange(nameof(PID_1_Selected));
            }
        }

        public float P_2
        {
            get => p_2;
            set
            {
                p_2 = value;
                EmitPropertyChange(nameof(P_2));
            }
        }

        public float I_2
        {
            get => i_2;
            set
            {
                i_2 = value;
                EmitPropertyChange(nameof(I_2));
            }
        }

        public float D_2
        {
            get => d_2;
            set
            {
                d_2 = value;
                EmitPropertyChange(nameof(D_2));
            }
        }

        /// <summary>
        /// For example, 12.345 ms becomes "12.3ms". The value is rounded to one decimal place and
        /// uses the current culture's decimal separator.
        /// </summary>
        public string FormatMS(TimeSpan span)
        {
            return $"{span.TotalMilliseconds:0.0}ms";
        }

        public string WeightLatency => FormatMS(latency.Weight);
        public string FlowLatency => FormatMS(latency.Flow);
        public string PressureLatency => FormatMS(latency.Pressure);
        public string SignalLatency => FormatMS(latency.Signals);
        public string MeasurementTime => FormatMS(latency.Measurement);
        public string CycleTime => FormatMS(latency.Cycle);

        public Domain.TimeMeasurement Latency
        {
            get => latency;
            set
            {
                latency = value;
                EmitPropertyChange(nameof(Latency));
                // The six display strings are derived from latency, so each of them is announced
                // whenever a new measurement is assigned.
                EmitChange(
                    nameof(WeightLatency), nameof(FlowLatency), nameof(PressureLatency),
                    nameof(SignalLatency), nameof(MeasurementTime), nameof(CycleTime)
                );
            }
        }

        public HardwareSettingsViewModel(GasControlSettings settings)
        {
            SelectedCalibrationCurve = settings.CalibrationCurve;
            // The field is set directly; the radio properties read it, and no listener is attached
            // during construction.
            selectedPID = settings.SelectedPID;
            P_1 = settings.PID1.P;
            I_1 = settings.PID1.I;
            D_1 = settings.PID1.D;
            P_2 = settings.PID2.P;
            I_2 = settings.PID2.I;
            D_2 = settings.PID2.D;
        }

        /// <summary>
        /// Builds a new settings object from the edited values. The valve thresholds are not part
        /// of it and are saved to the store separately.
        /// </summary>
        public GasControlSettings GetGasControlSettings()
        {
            return new GasControlSettings
            {
                CalibrationCurve = SelectedCalibrationCurve,
                SelectedPID = selectedPID,
                PID1 = new PID(P_1, I_1, D_1),
                PID2 = new PID(P_2, I_2, D_2),
            };
        }
    }

    /// <summary>
    /// Interaction logic for HardwareSettingsDialog.xaml
    /// </summary>
    public partial class HardwareSettingsDialog : Window
    {
        private static readonly Logger LOGGER = LogManager.GetCurrentClassLogger();

        public static void Show(Window owner, IServiceProvider provider)
        {
            try
            {
                HardwareSupervisor supervisor = provider.GetRequiredService<HardwareSupervisor>();
                IGasControlDevice gasControl = supervisor.HardwareControl.GasControl;
                var dataModel = provider.GetRequiredService<Domain.DataModel>();
                var store = dataModel.Store;
                var eventBus = provider.GetRequiredService<EventBus>();
                // Collects subscriptions so they can all be removed together when the dialog
                // closes.
                var subscriptions = new SubscriberList(eventBus);
                // A new averager is created for each opening, so the displayed averages start from
                // scratch every time the dialog is shown.
                var averager = new Domain.TimingAverager();

                // The valve values come from the store. The store keeps the activation pressure as a
                // Pressure, and the dialog edits only its raw number.
                var model = new HardwareSettingsViewModel(gasControl.Settings)
                {
                    BypassValveOpening = store.BypassValveOpening,
                    BypassValveThreshold = store.BypassValveThreshold,
                    BypassActivationPressure = store.BypassActivationPressure.Value,
                    OverpressureValveClosingThreshold = store.OverpressureValveClosingThreshold,
                    OverpressureValveOpeningThreshold = store.OverpressureValveOpeningThreshold,
                };

                // Update the displayed averaged timings
                subscriptions.Subscribe<Domain.TimeMeasurement>((Domain.TimeMeasurement update) =>
                {
                    // Each incoming measurement is added to the running average, and assigning
                    // Latency refreshes all six displayed timing strings.
                    averager.Push(update);
                    model.Latency = averager.GetAverage();
                });

                HardwareSettingsDialog dialog = new HardwareSettingsDialog(model);
                dialog.Owner = owner;
                // Blocks until the dialog closes. Only OkButton_Click sets the result to true; any
                // other way of closing leaves every setting unchanged.
                bool? result = dialog.ShowDialog();
                // Unsubscribing before saving stops further timing updates from reaching the model
                // of a closed dialog.
                subscriptions.UnsubscribeAll();
                if (result == true)
                {
                    // Changes done, save settings
                    gasControl.Settings = model.GetGasControlSettings();
                    store.BypassValveOpening = model.BypassValveOpening;
                    store.BypassValveThreshold = model.BypassValveThreshold;
                    // The dialog edits a raw number, so it is wrapped back into a Pressure for the
                    // store.
                    store.BypassActivationPressure = new Domain.Pressure(model.BypassActivationPressure);
                    store.OverpressureValveClosingThreshold = model.OverpressureValveClosingThreshold;
                    store.OverpressureValveOpeningThreshold = model.OverpressureValveOpeningThreshold;
                    store.Save();
                    // The supervisor config is rebuilt from the store after saving, so the running
                    // supervisor uses the new valve values.
                    supervisor.Config = store.GetHardwareSupervisorConfig();
                }
            }
            catch (Exception ex)
            {
                LOGGER.Error(ex, "Error while opening hardware settings");
                MessageBox.Show(
                    owner,
                    Translated.FromKey("ERROR_CONFIGURING_HARDWARE"),
                    Translated.FromKey("ERROR_TITLE"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Hand);
            }
        }

        public HardwareSettingsDialog(HardwareSettingsViewModel model)
        {
            InitializeComponent();

            DataContext = model;
            Title = Translated.FromKey("SETTINGS");
            AllTextBlocks.TranslateForRoot(this.Grid);
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window and makes ShowDialog return this value.
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
