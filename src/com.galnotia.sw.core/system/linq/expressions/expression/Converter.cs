/*
 * Turns a LINQ expression tree into query text such as x => (x.Size > 10), which the tests hand to
 * Dynamic LINQ's Where. Write walks the tree recursively. HasParameter decides, node by node,
 * whether a part depends on a lambda parameter. A part that does not is compiled, run at once, and
 * written as a literal by WriteValue. Node kinds outside the handled set raise
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace com.galnotia.sw.core.system.linq.expressions.expression {
    public static class Converter {

        #region variables

        /// <summary>
        /// Only these binary operators are written; any other binary node that uses a parameter
        /// ends at the NotSupportedException.
        /// </summary>
        private static readonly Dictionary<ExpressionType, string> Operators = new Dictionary<ExpressionType, string> {
            { ExpressionType.Equal, "==" }, { ExpressionType.NotEqual, "!=" },
            { ExpressionType.GreaterThan, ">" }, { ExpressionType.GreaterThanOrEqual, ">=" },
            { ExpressionType.LessThan, "<" }, { ExpressionType.LessThanOrEqual, "<=" },
            { ExpressionType.AndAlso, "&&" }, { ExpressionType.OrElse, "||" },
            { ExpressionType.Add, "+" }, { ExpressionType.Subtract, "-" }, { ExpressionType.Multiply, "*" },
            { ExpressionType.Divide, "/" }, { ExpressionType.Modulo, "%" }
        };

        #endregion //variables

        #region commands

        /// <summary>
        /// The tree is written synchronously before the task is created, so an unsupported node
        /// throws from this call itself rather than through the returned task.
        /// </summary>
        public static Task<string> SerializeAsync(Expression Expression) {
            return Task.FromResult(Write(Expression));
        }

        #endregion //commands

        #region private

        private static string Write(Expression Expression) {
            if(Expression is LambdaExpression Lambda)
                return string.Format("{0} => {1}", string.Join(", ", Lambda.Parameters.Select(x => x.Name)), Write(Lambda.Body));
            // Worked example: in x => x.Size > MinSize with MinSize = 10, the captured MinSize has
            // no parameter. It is evaluated to 10 here, so the lambda becomes x => (x.Size > 10).
            if(!HasParameter(Expression))
                return WriteValue(Expression.Lambda(Expression).Compile().DynamicInvoke());

            switch(Expression) {
                case ParameterExpression Parameter:
                    return Parameter.Name;
                case MemberExpression Member:
                    return string.Format("{0}.{1}", Write(Member.Expression), Member.Member.Name);
                // Only instance calls are written, e.g. x.FileName.StartsWith("a"); a static call
                // that takes a parameter matches no case and throws.
                case MethodCallExpression Call when Call.Object != null:
                    return string.Format("{0}.{1}({2})", Write(Call.Object), Call.Method.Name, string.Join(", ", Call.Arguments.Select(Write)));
                case UnaryExpression Unary when Unary.NodeType == ExpressionType.Not:
                    return string.Format("!({0})", Write(Unary.Operand));
                case UnaryExpression Unary when Unary.NodeType == ExpressionType.Negate:
                    return string.Format("-({0})", Write(Unary.Operand));
                // The target type is written by its short name, with ? for Nullable: a convert of
                // x.Size to long? gives Int64?(x.Size).
                case UnaryExpression Unary when Unary.NodeType == ExpressionType.Convert || Unary.NodeType == ExpressionType.ConvertChecked:
                    Type UnderlyingType = Nullable.GetUnderlyingType(Unary.Type);
                    return string.Format("{0}{1}({2})", (UnderlyingType ?? Unary.Type).Name, UnderlyingType == null ? "" : "?", Write(Unary.Operand));
                // Every binary node is parenthesised, so the grouping of the source tree is kept
                // without relying on the reader's precedence rules.
                case BinaryExpression Binary when Operators.ContainsKey(Binary.NodeType):
                    return string.Format("({0} {1} {2})", Write(Binary.Left), Operators[Binary.NodeType], Write(Binary.Right));
            }
            throw new NotSupportedException(string.Format("Expression {0} is not supported.", Expression.NodeType));
        }

        /// <summary>
        /// Returns false for null (a static member's missing target), for constants, and for
        /// member, call, unary and binary nodes whose children are all parameter-free. Any other
        /// node, the ParameterExpression itself included, counts as dependent and is not evaluated
        /// locally.
        /// </summary>
        private static bool HasParameter(Expression Expression) {
            switch(Expression) {
                case null:
                case ConstantExpression _:
                    return false;
                case MemberExpression Member:
                    return HasParameter(Member.Expression);
                case MethodCallExpression Call:
                    return HasParameter(Call.Object) || Call.Arguments.Any(HasParameter);
                case UnaryExpression Unary:
                    return HasParameter(Unary.Operand);
                case BinaryExpression Binary:
                    return HasParameter(Binary.Left) || HasParameter(Binary.Right);
            }
            return true;
        }

        /// <summary>
        /// Literals are written independently of culture. A bool is lower-case rather than True or
        /// False, and a number uses the invariant culture, so 1.5 never becomes 1,5. A Guid becomes
        /// Guid("...") in its hyphenated D form. Any other type, such as DateTime or an enum,
        /// throws.
        /// </summary>
        private static string WriteValue(object Value) {
            switch(Value) {
                case null:
                    return "null";
                case bool Boolean:
                    return Boolean ? "true" : "false";
                case string Text:
                    // Backslashes are doubled before quotes are escaped; the reverse order would
                    // also double the backslash just put in front of each quote.
                    return string.Format("\"{0}\"", Text.Replace("\\", "\\\\").Replace("\"", "\\\""));
                case Guid Id:
                    return string.Format("Guid(\"{0}\")", Id.ToString("D"));
                case IFormattable Number when Value.GetType().IsPrimitive || Value is decimal:
                    return Number.ToString(null, CultureInfo.InvariantCulture);
            }
            throw new NotSupportedException(string.Format("Value of type {0} is not supported.", Value.GetType().Name));
        }

        #endregion //private
    }
}
