/*
 * Joins two predicate expressions with AndAlso under one shared lambda parameter, so LINQ
 * providers can still translate the result as a single expression tree.
 */
using System;
using System.Linq.Expressions;

namespace AlvoFen.Extentions
{
    public static class Extentions
    {
        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            // Rewrites right's body to use left's parameter; without this, the combined body would
            // refer to a parameter that the new lambda does not declare.
            var body = new ParameterReplacer(right.Parameters[0], left.Parameters[0]).Visit(right.Body);
            return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(left.Body, body), left.Parameters);
        }

        private class ParameterReplacer : ExpressionVisitor
        {
            private readonly ParameterExpression _from;
            private readonly ParameterExpression _to;

            public ParameterReplacer(ParameterExpression from, ParameterExpression to)
            {
                _from = from;
                _to = to;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                // Replaces only the exact parameter instance of right, so parameters of nested
                // lambdas inside the body stay unchanged.
                return node == _from ? _to : node;
            }
        }
    }
}
