/*
 * Splits expression text into tokens and gives each operator a precedence: parentheses highest,
 * then multiplication and division, addition and subtraction, aggregate addition, and comparisons
 * lowest. Tokens that are not operators keep priority 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace UiPath.SmartData.BusinessRules.Expressions;

public class MToken : IPrintable
{
    public const string AggregateAdd = "agg_add";
    public string Value { get; private set; }

    public int Priority { get; set; }

    private static readonly string[] Operators = { "+", "-", "*", "/", AggregateAdd };
    private static readonly string[] ComparisonOperators = { "=", "!=", ">", "<", "<=", ">=" };
    public bool IsLeftParanthesis => Value == "(";
    public bool IsRightParanthesis => Value == ")";
    /// <summary>
    /// Parentheses count as operators here, alongside the arithmetic, aggregate and comparison
    /// signs.
    /// </summary>
    public bool IsOperator => Operators.Contains(Value) || ComparisonOperators.Contains(Value) || IsLeftParanthesis || IsRightParanthesis;


    public MToken(string value)
    {
        Value = value;

        if (Value == "(" || Value == ")")
        {
            Priority = 50;
        }

        if (Value == "*" || Value == "/")
        {
            Priority = 30;
        }

        if (Value == "+" || Value == "-")
        {
            Priority = 20;
        }

        if (Value == AggregateAdd)
        {
            Priority = 15;
        }

        if (ComparisonOperators.Contains(Value))
        {
            Priority = 10;
        }
    }

    public override string ToString()
    {
        return Value;
    }

    public static Queue<MToken> Tokenize(string input)
    {
        // The capturing group keeps in the split output each run of characters that are neither
        // spaces nor parentheses, and each single parenthesis, while the whitespace between them
        // is trimmed and dropped. Example: "a + (b*2)" gives a, +, (, b*2, ); b*2 stays one token
        // because it has no spaces.
        return new Queue<MToken>(
                   Regex.Split(input, @"([^()\s]+|[()])")
                       .Select(a => a.Trim())
                       .Where(a => !string.IsNullOrEmpty(a))
                       .Select(a => new MToken(a))
               );
    }

    public string Print() => Value;
}
