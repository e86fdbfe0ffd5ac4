/*
 * Immutable bar value with value-based ordering, equality, hashing and scaling, so pressures can
 * be compared, sorted and used as keys without unwrapping Value.
 */
using System;
using BrilaRex.Utils;
using Optional.Collections;
using Optional;

namespace BrilaRex.Domain {

    /// <summary>
    /// Pressure in bar.
    /// </summary>
    public readonly struct Pressure : IEquatable<Pressure>, IComparable<Pressure> {

        public static Pressure Of(double v) => new Pressure(v);

        public readonly static Pressure ZERO = new Pressure(0.0);

        public Pressure(double value) {
            Value = value;
        }

        public double Value { get; }

        /// <summary>
        /// Scales by a plain factor; example: 2 bar times 1.5 gives 3 bar.
        /// </summary>
        public static Pressure operator *(Pressure p, double s) => new Pressure(p.Value * s);

        public static bool operator <(Pressure left, Pressure right)
         => left.Value < right.Value;

        public static bool operator <=(Pressure left, Pressure right)
         => left.Value <= right.Value;

        public static bool operator >(Pressure left, Pressure right)
         => left.Value > right.Value;

        public static bool operator >=(Pressure left, Pressure right)
         => left.Value >= right.Value;

        /// <summary>
        /// Plain double comparison: NaN never equals itself here, while 0.0 and -0.0 compare equal.
        /// CompareTo instead treats NaN as equal to NaN and below every number.
        /// </summary>
        public static bool operator ==(Pressure left, Pressure right)
         => left.Value == right.Value;

        public static bool operator !=(Pressure left, Pressure right)
         => !(left.Value == right.Value);

        public override bool Equals(object obj) {
            if (obj is Pressure p) {
                return Equals(p);
            }
            return false;
        }

        public bool Equals(Pressure other) => Value == other.Value;

        public override int GetHashCode() {
            return -1937169414 + Value.GetHashCode();
        }

        public int CompareTo(Pressure other) => Value.CompareTo(other.Value);

        /// <summary>
        /// Example: a value of 1.5 prints as 1.5bar, in the current culture's number format.
        /// </summary>
        public override string ToString() => $"{Value}bar";
    }
}
