/*
 * Typed reads and writes over one INI section's key collection. Each reader parses the stored
 * string and throws InvalidOperationException when it cannot. Each writer stores a string form.
 * Booleans and doubles round-trip, since "yes"/"no" and invariant-culture numbers are what the
 * readers accept.
 */
using IniParser.Model;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace BrilaRex.Extensions
{
    [SuppressMessage("ReSharper", "StyleCop.SA1650")]
    public static class KeyDataCollectionExtension
    {
        /// <summary>
        /// The name argument only labels the error message, so a caller can report a readable
        /// setting name instead of the raw key. A missing key fails the parse like a malformed
        /// value.
        /// </summary>
        public static int ReadInt(this KeyDataCollection section, string key, string name)
        {
            if (!int.TryParse(section[key], out var result))
            {
                throw new System.InvalidOperationException(
                    $"{name} value cannot be converted to a number");
            }

            return result;
        }

        public static int ReadInt(this KeyDataCollection section, string key)
        {
            return ReadInt(section, key, key);
        }

        public static double ReadDouble(this KeyDataCollection config, string key)
        {
            var value = config[key];
            // A missing key gives null, which fails the parse and throws like a malformed value, and
            // so does a decimal comma, as no thousands separator is allowed.
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double result))
            {
                throw new System.InvalidOperationException(
                    $"{key} value \"{value}\" cannot be converted to a number");
            }

            return result;
        }

        public static bool ReadBool(this KeyDataCollection config, string key)
        {
            // Unlike the number readers, a missing key gets its own message. Lowering makes the
            // match case-insensitive, so "Yes" or "TRUE" read as true. Any other text, "no" and
            // "0" included, reads as false rather than throwing.
            var value = (config[key] ?? throw new System.InvalidOperationException($"Key {key} not found"))
                .ToLower();
            return value == "yes" || value == "true" || value == "1";
        }

        public static void WriteBool(this KeyDataCollection config, string key, bool value)
        {
            config[key] = value ? "yes" : "no";
        }

        public static void WriteDouble(this KeyDataCollection config, string key, double value)
        {
            config[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public static void WriteInt(this KeyDataCollection config, string key, int value)
        {
            config[key] = value.ToString();
        }
    }
}
