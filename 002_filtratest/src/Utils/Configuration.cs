/*
 * Reads the application settings from filtratest.ini in the working directory. On first run it
 * creates that file by copying filtratest.defaults.ini. Each section accessor wraps the named INI
 * section in a typed view from ConfigurationSections.
 */
using System;
using System.IO;
using IniParser;
using IniParser.Model;
using IniParser.Parser;
using NLog;

namespace filtratest.Utils
{
    public class Configuration
    {
        private const String MAIN_SECTION = "Main";
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private static String FILENAME = "filtratest.ini";
        private static String DEFAULTS_FILENAME = "filtratest.defaults.ini";
        private readonly IniData config;

        public static void CreateFromDefault()
        {
            try
            {
                // Passing false means an existing filtratest.ini is never overwritten, so user
                // edits survive. Both that case and a missing defaults file raise IOException
                // (FileNotFoundException derives from it), and both are only logged.
                System.IO.File.Copy(DEFAULTS_FILENAME, FILENAME, false);
            }
            catch (System.IO.IOException e)
            {
                logger.Info("Not copying config defaults: {0}", e.Message);
            }
        }

        public static Configuration Load()
        {
            var parser = new IniDataParser();
            try
            {
                // Only a missing file is turned into a translated error. Parse failures and other
                // IO errors propagate unchanged.
                return new Configuration(parser.Parse(File.ReadAllText(FILENAME)));
            }
            catch (FileNotFoundException e)
            {
                logger.Error("Did not find config file: {0}", e.Message);
                throw new Exception(
                    Translated.FromKey("CONFIGURATION_NOT_FOUND", FILENAME)
                );
            }
        }

        public static Configuration PrepareAndLoad()
        {
            // Copies the defaults first, so that Load finds a file on first run.
            CreateFromDefault();
            return Load();
        }

        public Configuration(IniData config)
        {
            this.config = config;
        }

        public string TestNumberPrefix()
        {
            return config[MAIN_SECTION]["test.number.prefix"];
        }

        public GasFlowMeasureConfiguration GasFlowMeasure()
        {
            // Each accessor builds a new wrapper over the parsed data on every call. Values are
            // read only when the wrapper's getters are used.
            return new GasFlowMeasureConfiguration(config["Gas.Flow.Measure"]);
        }
        
        public ExportConfigSection Raw()
        {
            return new ExportConfigSection(config["Excel.Raw"]);
        }

        public ExportConfigSection Filter()
        {
            return new ExportConfigSection(config["Excel.Filter"]);
        }

        public PressureMeasureConfiguration PressureMeasure()
        {
            return new PressureMeasureConfiguration(config["Pressure.Measure"]);
        }
        
        public ExtraMeasureConfiguration ExtraMeasure()
        {
            return new ExtraMeasureConfiguration(config["Extra.Measure"]);
        }

        public BalanceConfiguration Balance()
        {
            return new BalanceConfiguration(config["Balance"]);
        }

        public DefaultsConfiguration Defaults()
        {
            return new DefaultsConfiguration(config["Defaults"]);
        }
    }
}
