using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using IniParser.Model;
using Optional;
using Optional.Unsafe;

namespace BrilaRex.Extensions
{
    [SuppressMessage("ReSharper", "StyleCop.SA1650")]
    public static class IniDataExtension
    {
        /// <summary>
        /// A missing section or key gives None, while a present but unparsable value throws.
        /// </summary>
        public static Option<double> ReadDouble(this IniData data, string section, string key)
        {
            var value = data.Sections.GetSectionData(section)?.Keys[key];

            if (value == null)
            {
                return Option.None<double>();
            }

            // Invariant culture means a dot is the decimal separator, so "1.5" reads as 1.5 on any
            // machine locale. No thousands separator is allowed, so a decimal comma is refused.
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
            {
                throw new System.InvalidOperationException(
                    $"{key} value \"{value}\" cannot be converted to a number");
            }

            return Option.Some(number);
        }
    }
}
