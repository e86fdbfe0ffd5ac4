/*
 * Carries one snapshot of the four readings. Each reading is an Option that is None when its
 * device gave no value or has been disabled. Instances cannot be changed after construction.
 * Taring a weight therefore builds a new MeasuredValues rather than editing this one.
 */
using Optional;
using Optional.Unsafe;

namespace filtratest.Domain
{
    public class MeasuredValues
    {
        /// <summary>
        /// Gives a snapshot in which all four readings are None.
        /// </summary>
        public static MeasuredValues CreateEmpty()
        {
            return new MeasuredValues(Optional.Option.None<Gram>(),
                Optional.Option.None<LiterPerHour>(),
                Optional.Option.None<Pressure>(),
                Optional.Option.None<ExtraValue>());
        }

        public MeasuredValues(
            Optional.Option<Gram> weight,
            Optional.Option<LiterPerHour> flow,
            Optional.Option<Pressure> pressure,
            Optional.Option<ExtraValue> extraValue)
        {
            Weight = weight;
            Flow = flow;
            Pressure = pressure;
            ExtraValue = extraValue;
        }

        public Optional.Option<Gram> Weight { get; }
        public Optional.Option<LiterPerHour> Flow { get; }
        public Optional.Option<Pressure> Pressure { get; }
        public Optional.Option<ExtraValue> ExtraValue { get; }
    }
}
