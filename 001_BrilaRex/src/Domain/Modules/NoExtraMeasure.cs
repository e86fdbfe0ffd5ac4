/*
 * Fallback extra measure: every read returns no value and disposal does nothing.
 */
using Optional;

namespace BrilaRex.Domain.Modules
{
    public sealed class NoExtraMeasure : IExtraMeasure
    {
        public void Dispose()
        {
        }

        public Option<ExtraValue> ReadValue()
        {
            return Option.None<ExtraValue>();
        }
    }
}
