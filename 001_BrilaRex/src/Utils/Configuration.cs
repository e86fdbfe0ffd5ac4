/*
 * Reads the application's INI configuration and wraps each section in a small typed accessor that
 * parses its keys on demand. Configuration loads BrilaRex.ini, first copying it from
 * BrilaRex.defaults.ini when it is absent. It then hands out section objects for export,
 * measurement devices, the balance and defaults. Each accessor holds its section and reads a key
 * only when called, so a bad value shows up at the call that needs it, not at load time.
 */
using IniParser;
using IniParser.Model;
using IniParser.Parser;
using NLog;
using System;
using System.IO;
using BrilaRex.Extensions;

namespace BrilaRex.Utils
{
    /// <summary>
    /// Settings for one Excel export: template file and sheet, output folder, and a cell coordinate
    /// for each exported attribute key.
    /// </summary>
    public class ExportConfigSection
    {
        private readonly KeyDataCollection section;

        public ExportConfigSection(KeyDataCollection section)
        {
            this.section = section;
        }

        public string TemplatePath()
        {
            return this.section["template.path"];
        }

        public string TemplateSheet()
        {
            return this.section["template.sheet"];
        }

        public string TargetPath()
        {
            return this.section["target.path"];
        }

        /// <summary>
        /// Parses a coordinate of the form letter:row, with a one-based row, into a zero-based
        /// (column, row) pair; "C:5" gives (2, 4). Only single letters are accepted, so columns A
        /// to Z can be reached, and upper and lower case work alike. The split makes at most two
        /// parts, so "C:5:1" leaves "5:1" as the row and fails the number check.
        /// </summary>
        public Tuple<int, int> CellFor(string attributeName)
        {
            var input = this.section[attributeName];
            // A key missing from the section is reported together with its name.
            if (input == null)
                throw new InvalidOperationException(Translated.FromKey("CELL_COORDINATE_NOT_DEFINED", attributeName));

            var coordinate = input.Split(new char[] { ':' }, 2);
            if (coordinate.Length != 2)
                throw new InvalidOperationException(Translated.NotYet("Cell needs two parts"));

            var firstPart = coordinate[0];
            if (firstPart.Length != 1)
                throw new InvalidOperationException(Translated.NotYet("First part of cell must be a single letter"));
            var columnNumber = firstPart.ToLower()[0] - 'a';

            var secondPart = coordinate[1];
            int rowNumber = 0;
            if (!int.TryParse(secondPart, out rowNumber))
                throw new InvalidOperationException(Translated.NotYet("Second part of cell must be a number"));

            return Tuple.Create(columnNumber, rowNumber - 1);
        }
    }

    public class GasFlowMeasureConfiguration
    {
        private readonly KeyDataCollection section;
        public GasFlowMeasureConfiguration(KeyDataCollection section)
        {
            this.section = section;
        }

        public string Mode()
        {
            return this.section["mode"];
        }

        public string ModbusHost()
        {
            return this.section["modbus.host"];
        }
    }

    public class PressureMeasureConfiguration
    {
        private readonly KeyDataCollection section;

        public PressureMeasureConfiguration(KeyDataCollection section)
        {
            this.section = section;
        }

        public string Mode() => this.section["mode"];
        public string DeviceName() => this.section["device.name"];
    }

    public class ExtraMeasureConfiguration
    {
        private readonly KeyDataCollection section;
        public ExtraMeasureConfiguration(KeyDataCollection section)
        {
            this.section = section;
        }

        public string Mode() => this.section["mode"];
        public string DeviceName() => this.section["device.name"];
        /// <summary>
        /// Any mode other than the exact lowercase "none" counts as enabled.
        /// </summary>
        public bool Enabled() => Mode() != "none";
    }

    public class VoegtlinConfiguration
    {
        private readonly KeyDataCollection section;
        public VoegtlinConfiguration(KeyDataCollection section)
        {
            this.section = section;
        }

        public string ModbusPort() => this.section["modbus.serial.port"];
        public int BaudRate() => this.section.ReadInt("modbus.serial.baud.rate", "Baud rate");
        /// <summary>
        /// Convert.ToByte throws when the configured number is outside 0 to 255.
        /// </summary>
        public byte SlaveAddress() => Convert.ToByte(this.section.ReadInt("modbus.slave.address"));
    }

    public class LogoConfiguration
    {
        private readonly KeyDataCollection section;

        public LogoConfiguration(KeyDataCollection section)
        {
            this.section = section;
        }

        public string Host() => this.section["modbus.host"];
    }

    public class BalanceConfiguration
    {
        private readonly KeyDataCollection section;
        public BalanceConfiguration(KeyDataCollection section)
        {
            this.section = section;
        }

        public string Mode()
        {
            return this.section["mode"];
        }

        public string Port()
        {
            return this.section["serial.port"];
        }

        /// <summary>
        /// Passes a display name along with the key to the shared integer reader.
        /// </summary>
        private int ConvertToInt(string key, string name)
        {
            return this.section.ReadInt(key, name);
        }

        public int BaudRate() => ConvertToInt("serial.baud.rate", "Baud rate");
        /// <summary>
        /// "infinite", in any letter case, yields null; any other value must parse as an integer,
        /// or an exception is thrown.
        /// </summary>
        public int? MaxRetries()
        {
            var representation = this.section["max.retries"].ToLower();
            if (representation == "infinite")
            {
                return null;
            }
            if (!int.TryParse(representation, out int retries))
            {
                throw new InvalidOperationException("Max retries value cannot be converted to a number");
            }
            return retries;
        }

        public System.IO.Ports.Parity Parity()
        {
            // Matching ignores case because the value is lowercased first; an unknown value is
            // named in the exception together with the accepted list.
            var representation = this.section["serial.parity"].ToLower();
            switch (representation)
            {
                case "even":
                    return System.IO.Ports.Parity.Even;
                case "none":
                    return System.IO.Ports.Parity.None;
                case "odd":
                    return System.IO.Ports.Parity.Odd;
                case "mark":
                    return System.IO.Ports.Parity.Mark;
                case "space":
                    return System.IO.Ports.Parity.Space;
            }
            throw new InvalidOperationException("Unable to convert parity string " + representation + ". Valid values are none, odd, even, mark and space.");
        }

        public int DataBits() => ConvertToInt("serial.data.bits", "Data bits");
        public TimeSpan ReadTimeout() => TimeSpan.FromMilliseconds(ConvertToInt("read.timeout.ms", "Read timeout"));

        public System.IO.Ports.StopBits StopBits()
        {
            // Only 1 and 2 are supported; any other integer throws.
            var representation = ConvertToInt("serial.stop.bits", "Stop bits");
            switch (representation)
            {
                case 1: return System.IO.Ports.StopBits.One;
                case 2: return System.IO.Ports.StopBits.Two;
            }
            throw new InvalidOperationException("Unsupported stop bits value");
        }

        public bool StandBy() => this.section.ReadBool("standby");
        public bool WakeUp() => this.section.ReadBool("wakeup");
    }

    public class DefaultsConfiguration
    {
        private KeyDataCollection section;

        public DefaultsConfiguration(KeyDataCollection section)
        {
            this.section = section;
        }

        /// <summary>
        /// Raw string lookup for defaults, alongside typed readers for integers, doubles and flags.
        /// </summary>
        public string this[string keyName] => this.section[keyName];
        public int AsInt(string keyName) => this.section.ReadInt(keyName);
        public double AsDouble(string keyName) => this.section.ReadDouble(keyName);
        public bool AsBool(string keyName) => this.section.ReadBool(keyName);
    }

    public class Configuration
    {
        private static readonly Logger LOGGER = LogManager.GetCurrentClassLogger();
        private const string MAIN_SECTION = "Main";
        public const string DEFAULTS_SECTION_NAME = "Defaults";
        /// <summary>
        /// Both names are relative, so the files are found in the process's current directory.
        /// </summary>
        private static string FILENAME = "BrilaRex.ini";
        private static string DEFAULTS_FILENAME = "BrilaRex.defaults.ini";

        private readonly IniData config;

        /// <summary>
        /// Copies the defaults file to the main name without overwriting. When the main file
        /// already exists, or the defaults file is missing, the IOException is only logged at info
        /// level and the files are left as they are.
        /// </summary>
        public static void CreateFromDefault()
        {
            try
            {
                System.IO.File.Copy(DEFAULTS_FILENAME, FILENAME, false);
            }
            catch (System.IO.IOException e)
            {
                LOGGER.Info("Not copying config defaults: {0}", e.Message);
            }
        }

        /// <summary>
        /// Parses the main file; a missing file is logged and rethrown as a translated error that
        /// names the file, while parse errors pass through unchanged.
        /// </summary>
        public static Configuration Load()
        {
            var iniParser = new IniDataParser();
            try
            {
                return new Configuration(iniParser.Parse(System.IO.File.ReadAllText(FILENAME)));
            }
            catch (System.IO.FileNotFoundException e)
            {
                LOGGER.Error("Did not find config file: {0}", e.Message);
                throw new Exception(Translated.FromKey("CONFIGURATION_NOT_FOUND", FILENAME));
            }
        }

        /// <summary>
        /// The copy must run before Load so that a first start picks up the defaults.
        /// </summary>
        public static Configuration PrepareAndLoad()
        {
            CreateFromDefault();
            return Load();
        }

        public Configuration(IniData config)
        {
            this.config = config;
        }

        public string TestNumberPrefix() => this.config[MAIN_SECTION]["test.number.prefix"];

        /// <summary>
        /// Read from the Main section as milliseconds and may be fractional, e.g. 250.5 gives a
        /// delay of 250.5 ms.
        /// </summary>
        public TimeSpan HardwarePollDelay() => TimeSpan.FromMilliseconds(this.config[MAIN_SECTION].ReadDouble("hardware.poll.delay.ms"));

        /// <summary>
        /// Each accessor wraps the named section afresh on every call; nothing is cached.
        /// </summary>
        public GasFlowMeasureConfiguration GasFlowMeasure() => new GasFlowMeasureConfiguration(this.config["Gas.Flow.Measure"]);

        public ExportConfigSection Raw() => new ExportConfigSection(this.config["Excel.Raw"]);

        public ExportConfigSection Filter() => new ExportConfigSection(this.config["Excel.Filter"]);

        public PressureMeasureConfiguration PressureMeasure() => new PressureMeasureConfiguration(this.config["Pressure.Measure"]);

        public ExtraMeasureConfiguration ExtraMeasure() => new ExtraMeasureConfiguration(this.config["Extra.Measure"]);

        public BalanceConfiguration Balance() => new BalanceConfiguration(this.config["Balance"]);

        public DefaultsConfiguration Defaults() => new DefaultsConfiguration(this.config[DEFAULTS_SECTION_NAME]);

        internal VoegtlinConfiguration Voegtlin() => new VoegtlinConfiguration(this.config["Voegtlin"]);
        internal LogoConfiguration Logo() => new LogoConfiguration(this.config["Logo"]);
    }
}
