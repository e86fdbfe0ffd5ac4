/*
 * Value type describing a pressure request and whether the vacuum valve is used, with value
 * equality over both properties.
 */
using System;

namespace BrilaRex.Domain.Modules
{
    public struct PressureSetup : IEquatable<PressureSetup>
    {
        public Pressure Pressure
        {
            get;
            set;
        }

        public bool UseVacuumValve { get; set; }

        public override bool Equals(object obj)
        {
            // Null or any other boxed type compares unequal.
            return obj is PressureSetup && Equals((PressureSetup) obj);
        }

        public bool Equals(PressureSetup other)
        {
            return Pressure.Equals(other.Pressure) && UseVacuumValve == other.UseVacuumValve;
        }

        public override int GetHashCode()
        {
            // Combines both hashes with a fixed seed and multiplier, wrapping on overflow, so
            // equal setups hash alike.
            unchecked
            {
                var hashCode = -1835482023;
                hashCode = hashCode * -1521134295 + Pressure.GetHashCode();
                hashCode = hashCode * -1521134295 + UseVacuumValve.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Value comparison rather than reference comparison; != is its negation.
        /// </summary>
        public static bool operator ==(PressureSetup left, PressureSetup right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(PressureSetup left, PressureSetup right)
        {
            return !(left == right);
        }
    }
}
