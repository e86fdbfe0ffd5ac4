/*
 * Typed views over sections of the parsed INI file. Each class wraps one KeyDataCollection and
 * reads its keys on every call, so values are not cached or checked in advance; a bad value only
 * fails when its getter is used. ConfigHelper does the shared number and yes/no parsing and turns
 * unparsable text into an InvalidOperationException that names the setting. ExportConfigSection
 * turns spreadsheet-style addresses such as B:3 into zero-based (column, row) pairs.
 */
using System;
using IniParser.Model;

namespace filtratest.Utils
{
    public class ConfigHelper
    {
        /// <summary>
        /// The name appears only in the error message. For example, "Baud rate value cannot be
        /// converted to a number".
        /// </summary>
        public static int ConvertToInt(KeyDataCollection section, string key, string name)
        {
            string value = section[key];
            int retval = 0;
            // Parses with the current culture. Empty text or anything other than a whole number
            // throws.
            if (!int.TryParse(value, out retval))
            {
                throw new InvalidOperationException(name
                    + " value cannot be converted to a number");
            }
            return retval;
        }

        /// <summary>
        /// The key itself stands in for the name in the error message.
        /// </summary>
        public static int ConvertToInt(KeyDataCollection section, string key)
        {
            return ConvertToInt(section, key, key);
        }

        public static double ConvertToDouble(KeyDataCollection config, string key, string name)
        {
            string value = config[key];
            double retval = 0;
            // Invariant culture, so decimals need a dot whatever the Windows locale; with no
            // thousands separator allowed, a decimal comma is refused.
            if (!double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out retval))
            {
                throw new InvalidOperationException(name
                    + " value cannot be converted to a number");
            }
            return retval;
        }

        public static double ConvertToDouble(KeyDataCollection config, string key)
        {
            return ConvertToDouble(config, key, key);
        }

        public static bool ConvertToBool(KeyDataCollection config, string key)
        {
            // Anything other than yes, true or 1 (in any case) reads as false, a missing key too.
            string value = config[key]?.ToLower();
            return
                value == "yes"
                || value == "true"
                || value == "1";
        }
    }

    /// <summary>
    /// Export settings for one report: the template file, the sheet to keep, the output folder, and
    /// the cell address for each exported value.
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
            return section["template.path"];
        }

        public string TemplateSheet()
        {
            return section["template.sheet"];
        }

        public string TargetPath()
        {
            return section["target.path"];
        }

        /// <summary>
        /// Turns a letter:row address into a zero-based (column, row) tuple. For example, "c:10"
        /// splits into "c" and "10", the column is 'c' - 'a' = 2 and the row is 10 - 1 = 9, giving
        /// (2, 9), which is cell C10.
        /// </summary>
        public Tuple<int, int> CellFor(string attributeName)
        {
            string attribute = section[attributeName];
            if (attribute == null)
            {
                throw new InvalidOperationException(
                    Translated.FromKey("CELL_COORDINATE_NOT_DEFINED", attributeName)
                );
            }
            // At most two parts, so any further colon stays in the row part and "B:3:4" fails the
            // number check below.
            string[] parts = attribute.Split(new[] { ':' }, 2);
            if (parts.Length != 2)
            {
                throw new InvalidOperationException(
                    Translated.NotYet("Cell needs two parts")
                );
            }
            string column = parts[0];
            // Only single-letter columns, A to Z, can be addressed.
            if (column.Length != 1)
            {
                throw new InvalidOperationException(
                    Translated.NotYet("First part of cell must be a single letter")
                );
            }
            // Lowercasing makes "C" and "c" the same column.
            int columnNumber = column.ToLower()[0] - 'a';
            string rowNumberAsText = parts[1];
            int rowNumber = 0;
            if (!Int32.TryParse(rowNumberAsText, out rowNumber))
            {
                throw new InvalidOperationException(
                    Translated.NotYet("Second part of cell must be a number")
                );
            }

            // Rows in the config count from 1 as in Excel, while NPOI counts from 0.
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
            return section["mode"];
        }

        public string ModbusHost()
        {
            return section["modbus.host"];
        }
    }

    public class PressureMeasureConfiguration
    {
        private readonly KeyDataCollection section;

        public PressureMeasureConfiguration(KeyDataCollection section)
        {
            this.section = section;
        }

        public string Mode()
        {
            return section["mode"];
        }

        public string DeviceName()
        {
            return section["device.name"];
        }
    }

    public class ExtraMeasureConfiguration
    {
        private readonly KeyDataCollection section;

        public ExtraMeasureConfiguration(KeyDataCollection section)
        {
            this.section = section;
        }

        public string Mode()
        {
            return section["mode"];
        }

        public string DeviceName()
        {
            return section["device.name"];
        }

        /// <summary>
        /// An exact, case-sensitive comparison with "none". Any other value, "None" included,
        /// counts as enabled.
        /// </summary>
        public bool Enabled()
        {
            return Mode() != "none";
        }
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
            return section["mode"];
        }

        public string Port()
        {
            return section["serial.port"];
        }

        private int ConvertToInt(String key, String name)
        {
            return ConfigHelper.ConvertToInt(section, key, name);
        }

        public int BaudRate()
        {
            return ConvertToInt("serial.baud.rate", "Baud rate");
        }

        public System.IO.Ports.Parity Parity()
        {
            // Matching ignores case, so "Even" and "EVEN" both give Parity.Even.
            string text = section["serial.parity"].ToLower();
            switch (text)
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
                default:
                    throw new InvalidOperationException(
                        "Unable to convert parity string " + text
                        + ". Valid values are none, odd, even, mark and space."
                    );
            }
        }

        public int DataBits()
        {
            return ConvertToInt("serial.data.bits", "Data bits");
        }

        public System.IO.Ports.StopBits StopBits()
        {
            // A value like "1.5" already fails inside ConvertToInt with the "Stop bits" message,
            // so only whole numbers reach the switch.
            int value = ConvertToInt("serial.stop.bits", "Stop bits");
            switch (value)
            {
                case 1:
                    return System.IO.Ports.StopBits.One;
                case 2:
                    return System.IO.Ports.StopBits.Two;
                default:
                    throw new InvalidOperationException("Unsupported stop bits value");
            }
        }

        public bool StandBy()
        {
            // Only yes, true or 1, in any letter case, enable standby.
            return ConfigHelper.ConvertToBool(section, "standby");
        }
    }

    /// <summary>
    /// Gives access to free-form default values by key, either as raw text or parsed through
    /// ConfigHelper.
    /// </summary>
    public class DefaultsConfiguration
    {
        private KeyDataCollection section;

        public DefaultsConfiguration(KeyDataCollection section)
        {
            this.section = section;
        }

        public string this[string keyName]
        {
            get { return section[keyName]; }
        }

        public int AsInt(string keyName)
        {
            // The key doubles as the name in the error message.
            return ConfigHelper.ConvertToInt(section, keyName);
        }

        public double AsDouble(string keyName)
        {
            return ConfigHelper.ConvertToDouble(section, keyName);
        }

        public bool AsBool(string keyName)
        {
            return ConfigHelper.ConvertToBool(section, keyName);
        }
    }
}
