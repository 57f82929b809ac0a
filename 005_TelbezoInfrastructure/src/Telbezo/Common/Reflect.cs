using System.Linq.Expressions;
using System.Reflection;

namespace Telbezo.Common;

/// <summary>
/// Reads member names from lambda expressions, so property names are not spelled as strings.
/// </summary>
public static class Reflect
{
    /// <summary>
    /// The property the expression reads, e.g. () => Title gives Title; a conversion around the
    /// member (boxing) is looked through. Anything else than a property access throws.
    /// </summary>
    public static PropertyInfo GetProperty<T>(Expression<Func<T>> expression)
    {
        var body = expression.Body is UnaryExpression { NodeType: ExpressionType.Convert } u ? u.Operand : expression.Body;
        return (body as MemberExpression)?.Member as PropertyInfo
               ?? throw new ArgumentException($"'{expression}' does not read a property", nameof(expression));
    }
}
