/*
 * Combines two optional values: the function runs only when both are present, otherwise the result
 * is empty.
 */
using Optional;

namespace BrilaRex.Extensions
{
    public static class OptionExtension
    {
        public static Option<TResult> Both<TLeft, TRight, TResult>(
            this Option<TLeft> left,
            Option<TRight> right,
            System.Func<TLeft, TRight, TResult> f)
        {
            return left.FlatMap(l => right.Map(r => f(l, r)));
        }
    }
}
