using System;
using System.Globalization;
using UiPath.SmartData.BusinessRules.Data;
using UiPath.SmartData.BusinessRules.Rules;

namespace UiPath.SmartData.BusinessRules.Expressions;

/// <summary>
/// Evaluates an expression against a data context. Numbers are decimals; an operand that is not a
/// number names a field, whose value at the value index is used (its only value when it has one).
/// Anything that can't be evaluated throws.
/// </summary>
public class MExpressionEvaluator
{
    private readonly IDataContext _context;
    private readonly int _valueIndex;

    public MExpressionEvaluator(IDataContext context, int valueIndex = 0)
    {
        _context = context;
        _valueIndex = valueIndex;
    }

    /// <summary>
    /// Gives a decimal for a number or arithmetic, the text for a value that is no number, and a bool
    /// for a comparison.
    /// </summary>
    public object Evaluate(MExpression expression)
    {
        var token = expression.Value.Value;
        if (!expression.Value.IsOperator)
        {
            return Operand(token);
        }

        if (token == MToken.AggregateAdd)
        {
            // The left side names the table; the right side is evaluated on each of its rows.
            return new TableAggregateAccessor(expression.Left.Value.Value, Aggregate.Addition, expression.Right).GetValue(_context);
        }

        var left = Evaluate(expression.Left);
        var right = Evaluate(expression.Right);
        switch (token)
        {
            case "+": return (decimal)left + (decimal)right;
            case "-": return (decimal)left - (decimal)right;
            case "*": return (decimal)left * (decimal)right;
            case "/": return (decimal)left / (decimal)right;
            case "=": return Equal(left, right);
            case "!=": return !Equal(left, right);
            case ">": return (decimal)left > (decimal)right;
            case "<": return (decimal)left < (decimal)right;
            case ">=": return (decimal)left >= (decimal)right;
            case "<=": return (decimal)left <= (decimal)right;
            default: throw new NotSupportedException(token);
        }
    }

    public bool BoolEvaluate(MExpression expression) => (bool)Evaluate(expression);

    /// <summary>
    /// Numbers compare by value, anything else as exact text.
    /// </summary>
    private static bool Equal(object left, object right) =>
        left is decimal l && right is decimal r ? l == r : string.Equals(Text(left), Text(right), StringComparison.Ordinal);

    private static string Text(object value) => Convert.ToString(value, CultureInfo.InvariantCulture);

    private object Operand(string token)
    {
        if (TryNumber(token, out var number))
        {
            return number;
        }

        var values = _context.GetValues(token);
        if (values == null || values.Length == 0)
        {
            throw new InvalidOperationException($"Field {token} has no value");
        }

        values[values.Length == 1 ? 0 : _valueIndex].HasValue(out var value);
        return TryNumber(value, out number) ? number : value;
    }

    private static bool TryNumber(string text, out decimal number) =>
        decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out number);
}
