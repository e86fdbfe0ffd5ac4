/*
 * Keeps per-installation state in store.ini: the running test number counter, tuning values for
 * the bypass and overpressure valves, and the inputs of the last finished test as defaults for the
 * next one. The file is read once, when Store is created. Setters change only the in-memory copy
 * until Save, IncrementTestNumberCounter or EndTest writes it back. A value not yet stored falls
 * back to the Defaults section of the main configuration.
 */
using BrilaRex.Domain;
using BrilaRex.Domain.Modules;
using BrilaRex.Export;
using IniParser;
using IniParser.Model;
using IniParser.Parser;
using System.IO;
using System;
using BrilaRex.Extensions;

namespace BrilaRex.Utils
{
    public class Store
    {
        private const string SECTION = "BrilaRex";
        private const string TEST_NUMBER_KEY = "test.number";
        private const string FILENAME = "store.ini";
        private const string CONFIGURATION_SECTION = "Configuration";
        private const string BYPASS_OPENING_KEY = "bypass.opening";
        private const string BYPASS_THRESHOLD_KEY = "bypass.threshold";
        private const string BYPASS_ACTIVATION_PRESSURE_KEY = "bypass.activation.pressure";
        private const string OVERPRESSURE_CLOSING_THRESHOLD_KEY = "overpressure.closing.threshold";
        private const string OVERPRESSURE_OPENING_THRESHOLD_KEY = "overpressure.opening.threshold";

        private readonly IniData data;
        private readonly Configuration baseConfig;

        /// <summary>
        /// A missing store file starts a fresh state with the counter at 1; any other read or parse
        /// error propagates.
        /// </summary>
        private IniData Load()
        {
            try
            {
                return new IniDataParser().Parse(File.ReadAllText(FILENAME));
            }
            catch (FileNotFoundException)
            {
                var data = new IniData();
                data[SECTION][TEST_NUMBER_KEY] = 1.ToString();
                return data;
            }
        }
        public Store(Configuration config)
        {
            this.data = Load();
            this.baseConfig = config;
        }

        public double BypassValveOpening
        {
            // A stored value wins; otherwise the same key is read from the main configuration's
            // Defaults section.
            get => data.ReadDouble(CONFIGURATION_SECTION, BYPASS_OPENING_KEY).ValueOr(this.baseConfig.Defaults().AsDouble(BYPASS_OPENING_KEY));
            set => data[CONFIGURATION_SECTION].WriteDouble(BYPASS_OPENING_KEY, value);
        }
        public double BypassValveThreshold
        {
            get => data.ReadDouble(CONFIGURATION_SECTION, BYPASS_THRESHOLD_KEY).ValueOr(this.baseConfig.Defaults().AsDouble(BYPASS_THRESHOLD_KEY));
            set => data[CONFIGURATION_SECTION].WriteDouble(BYPASS_THRESHOLD_KEY, value);
        }
        public Pressure BypassActivationPressure
        {
            // Same fallback as the other thresholds, wrapped in Pressure; the setter stores only
            // its numeric Value.
            get => new Pressure(data.ReadDouble(CONFIGURATION_SECTION, BYPASS_ACTIVATION_PRESSURE_KEY).ValueOr(this.baseConfig.Defaults().AsDouble(BYPASS_ACTIVATION_PRESSURE_KEY)));
            set => data[CONFIGURATION_SECTION].WriteDouble(BYPASS_ACTIVATION_PRESSURE_KEY, value.Value);
        }
        public double OverpressureValveClosingThreshold
        {
            get => data.ReadDouble(CONFIGURATION_SECTION, OVERPRESSURE_CLOSING_THRESHOLD_KEY).ValueOr(this.baseConfig.Defaults().AsDouble(OVERPRESSURE_CLOSING_THRESHOLD_KEY));
            set => data[CONFIGURATION_SECTION].WriteDouble(OVERPRESSURE_CLOSING_THRESHOLD_KEY, value);
        }
        public double OverpressureValveOpeningThreshold
        {
            get => data.ReadDouble(CONFIGURATION_SECTION, OVERPRESSURE_OPENING_THRESHOLD_KEY).ValueOr(this.baseConfig.Defaults().AsDouble(OVERPRESSURE_OPENING_THRESHOLD_KEY));
            set => data[CONFIGURATION_SECTION].WriteDouble(OVERPRESSURE_OPENING_THRESHOLD_KEY, value);
        }

        /// <summary>
        /// A snapshot of the current values; later setter calls on the store do not change a config
        /// that has already been built.
        /// </summary>
        public HardwareSupervisorConfig GetHardwareSupervisorConfig() => new HardwareSupervisorConfig
        {
            BypassActivationPressure = this.BypassActivationPressure,
            BypassValveOpening = this.BypassValveOpening,
            BypassValveThreshold = this.BypassValveThreshold,
            OverpressureValveClosingThreshold = this.OverpressureValveClosingThreshold,
            OverpressureValveOpeningThreshold = this.OverpressureValveOpeningThreshold,
        };

        public int GetTestNumberCounter()
        {
            var number = data[SECTION][TEST_NUMBER_KEY];
            int result = 0;
            // A counter that is not a number stops with a translated error rather than restarting
            // at zero.
            if (!int.TryParse(number, out result))
            {
                throw new InvalidOperationException(Translated.FromKey("CANNOT_READ_TEST_NUMBER", number));
            }
            return result;
        }

        /// <summary>
        /// The new number is written to disk at once rather than waiting for a separate Save.
        /// </summary>
        public void IncrementTestNumberCounter()
        {
            var number = GetTestNumberCounter() + 1;
            data[SECTION][TEST_NUMBER_KEY] = number.ToString();
            Save();
        }

        public void Save()
        {
            var iniParser = new FileIniDataParser();
            iniParser.WriteFile(FILENAME, data);
        }

        /// <summary>
        /// Once a test has ended, the store's own Defaults section is used; before that, the main
        /// configuration's defaults.
        /// </summary>
        public DefaultsConfiguration LastUsedDefaults()
        {
            if (!data.Sections.ContainsSection("Defaults"))
            {
                return baseConfig.Defaults();
            }
            else
            {
                return new DefaultsConfiguration(data.Sections["Defaults"]);
            }
        }

        /// <summary>
        /// Records the form's inputs in the store's Defaults section, then increments the counter;
        /// the save done by that increment also writes those inputs to disk.
        /// </summary>
        public void EndTest(Form lastInputs)
        {
            if (!data.Sections.ContainsSection("Defaults"))
            {
                data.Sections.AddSection("Defaults");
            }
            var defaultsSection = data.Sections["Defaults"];

            lastInputs.ApplyMapping(new FormWriter(defaultsSection));
            IncrementTestNumberCounter();
        }

    }
}
