/*
 * Turns a lambda that names one property or field, such as () => Client, into compiled get and set
 * delegates. Callers can then read and write that member without knowing it at compile time. Both
 * delegates reuse the instance expression captured by the lambda.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace BrilaRex.Domain
{
  public class Accessor<T>
  {
    readonly Action<T> Setter;
    readonly Func<T> Getter;

    public Accessor(Expression<Func<T>> expr)
    {
      // The cast throws InvalidCastException when the lambda body is not a plain member access,
      // for example a method call or arithmetic.
      var memberExpression = (MemberExpression)expr.Body;
      var instanceExpression = memberExpression.Expression;
      var valueParameter = Expression.Parameter(typeof(T));
      if (memberExpression.Member is PropertyInfo property)
      {
        Setter = Expression.Lambda<Action<T>>(Expression.Call(instanceExpression, property.GetSetMethod(), valueParameter), valueParameter).Compile();
        Getter = Expression.Lambda<Func<T>>(Expression.Call(instanceExpression, property.GetGetMethod())).Compile();
      } else if (memberExpression.Member is FieldInfo field)
      {
        Setter = Expression.Lambda<Action<T>>(Expression.Assign(memberExpression, valueParameter), valueParameter).Compile();
        Getter = Expression.Lambda<Func<T>>(Expression.Field(instanceExpression, field)).Compile();
      }
    }


    public void Set(T value)
    {
      Setter(value);
    }

    public T Get()
    {
      return Getter();
    }

  }
}
