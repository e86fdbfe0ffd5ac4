using System;
using System.Linq.Expressions;

namespace BrilaRex.Domain
{
    /// <summary>
    /// Links a form value to its key in a store; each implementation reads or writes the value.
    /// </summary>
    public interface IPersistencyMapping
    {
        void Link(string name, Expression<Func<string>> variable);
        void Link(string name, Expression<Func<double>> variable);
        void Link(string name, Expression<Func<TimeSpan>> variable);
        void Link(string name, Expression<Func<int>> variable);
        void Link(string name, Expression<Func<bool>> variable);
    }
}
