using Optional;

namespace BrilaRex.Domain.Modules
{
    /// <summary>
    /// No-op implementation of a pressure meter, which always reads no value.
    /// </summary>
    public sealed class NoPressureMeasure : IPressureMeasure
    {
        public void Dispose()
        {
        }

        public Option<Pressure> ReadValue()
        {
            return Option.None<Pressure>();
        }
    }
}
