/*
 * Turns lambda expressions into reflection metadata so members can be named in code instead of
 * strings. PropertyInfo casts what MemberInfo reads from a member-access body.
 */
using System;
using System.Linq.Expressions;
using System.Linq;
using System.Reflection;

namespace ElraVex
{
    public class TA_Strong
    {
        public TA_Strong()
        {
        }

        public static PropertyInfo PropertyInfo<T, U>(Expression<Func<T, U>> expression)
        {
            return (PropertyInfo)MemberInfo(expression);
        }

        public static MemberInfo MemberInfo<T, U>(Expression<Func<T, U>> expression)
        {
            // Only a bare member access such as x => x.Name works; a body wrapped in a conversion,
            // such as a value-type member when U is object, reaches the ArgumentException.
            MemberExpression body = expression.Body as MemberExpression;
            if (body != null)
            {
                return body.Member;
            }
            throw new ArgumentException("Expression is not a member access", "expression");
        }

        public static MethodInfo MethodInfo<T>(Expression<Func<T, Delegate>> expression)
        {
            // Each cast throws InvalidCastException unless the body is a conversion of a call
            // whose last argument is a constant MethodInfo.
            UnaryExpression unaryExpression = (UnaryExpression)expression.Body;
            MethodCallExpression methodCallExpression = (MethodCallExpression)unaryExpression.Operand;
            ConstantExpression constantExpression = (ConstantExpression)methodCallExpression.Arguments.Last();
            return (MethodInfo)constantExpression.Value;
        }
    }

}
