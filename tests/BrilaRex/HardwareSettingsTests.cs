/*
 * Checks that the hardware settings dialog's model carries PID and calibration edits into the gas
 * controller's settings. It also checks that valve values saved by one Store are read by a new
 * Store into the supervisor configuration, and that decimal commas are refused. The shipped
 * defaults are copied into the working folder first, because Configuration.PrepareAndLoad and
 * Store read from it.
 */
using System;
using System.IO;
using BrilaRex.Domain;
using BrilaRex.Domain.Modules;
using BrilaRex.UI;
using BrilaRex.Utils;
using IniParser.Parser;
using Xunit;

namespace Tests.BrilaRex
{
    public class HardwareSettingsTests : WorkingFolder
    {
        [Fact]
        public void TheDialogsSettingsGoToTheGasControlAndTheValveValuesToTheStore()
        {
            Copy("BrilaRex.defaults.ini");
            var config = Configuration.PrepareAndLoad();
            var gasControl = new EmulatedGasControlDevice
            {
                Settings = new GasControlSettings { CalibrationCurve = 1, SelectedPID = 0, PID1 = new PID(1, 2, 3), PID2 = new PID(4, 5, 6) }
            };

            // SelectedPID 0 shows as PID_1_Selected, and I_2 is the middle gain of PID2 (4, 5, 6).
            var model = new HardwareSettingsViewModel(gasControl.Settings);
            Assert.True(model.PID_1_Selected);
            Assert.Equal(5f, model.I_2);
            model.PID_2_Selected = true;
            model.PID_1_Selected = false;
            model.P_1 = 1.5f;
            model.SelectedCalibrationCurve = 0;
            gasControl.Settings = model.GetGasControlSettings();

            // Selecting PID 2 yields SelectedPID 1, so the index is zero-based.
            Assert.Equal(1, gasControl.Settings.SelectedPID);
            Assert.Equal(0, gasControl.Settings.CalibrationCurve);
            Assert.Equal(new PID(1.5f, 2, 3), gasControl.Settings.PID1);
            Assert.Equal(new PID(4, 5, 6), gasControl.Settings.PID2);

            var store = new Store(config);
            store.BypassValveOpening = 40;
            store.BypassActivationPressure = new Pressure(3);
            store.Save();
            var supervisorConfig = new Store(config).GetHardwareSupervisorConfig();
            Assert.Equal(40.0, supervisorConfig.BypassValveOpening);
            Assert.Equal(3.0, supervisorConfig.BypassActivationPressure.Value);
            // The threshold of 90 is never set here, so it comes from the shipped defaults.
            Assert.Equal(90.0, supervisorConfig.BypassValveThreshold);

            // A decimal comma, in the store or in the defaults, is refused, not read as a thousands separator.
            File.WriteAllText("store.ini", "[Configuration]\nbypass.opening = 40,5\n");
            Assert.Throws<InvalidOperationException>(() => new Store(config).BypassValveOpening);
            var commaDefaults = new Configuration(new IniDataParser().Parse("[Defaults]\nbypass.threshold = 90,5\n"));
            Assert.Throws<InvalidOperationException>(() => commaDefaults.Defaults().AsDouble("bypass.threshold"));
        }
    }
}
