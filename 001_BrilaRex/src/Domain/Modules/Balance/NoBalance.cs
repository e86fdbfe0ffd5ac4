using Optional;

namespace BrilaRex.Domain.Modules.Balance
{
    /// <summary>
    /// No-op implementation of a balance.
    /// </summary>
    public sealed class NoBalance : IBalance
    {
        /// <summary>
        /// Used when the balance is disabled or failed to start.
        /// </summary>
        public void Dispose()
        {
        }

        public Option<Gram> ReadValue()
        {
            return Option.None<Gram>();
        }
    }
}
