/*
 * Parses infix text into a tree using one stack of operands and one stack of operators. Each leaf
 * is pushed as a one-node tree. An operator waits on its stack until a later operator of lower or
 * equal priority, a right parenthesis, or the end of the text makes Reduce join it with the top
 * two operands. For example, "a - b - c" pushes a, then "-", then b; the second "-" reduces the
 * first into (a - b); at the end, c joins to give ((a - b) - c). MExpressionEvaluator walks the
 * resulting tree.
 */
using System;
using System.Collections.Generic;
using UiPath.SmartData.BusinessRules.Trees;

namespace UiPath.SmartData.BusinessRules.Expressions;

/// <summary>
/// Binary tree of an infix expression: operators at the inner nodes, field names and numbers at the
/// leaves.
/// </summary>
public class MExpression : IBinaryTree<MExpression, MToken>
{
    public MExpression(MToken value, MExpression left = null, MExpression right = null)
    {
        Value = value;
        Left = left;
        Right = right;
    }

    public MExpression Left { get; }

    public MExpression Right { get; }

    public MToken Value { get; }

    /// <summary>
    /// Higher priority binds tighter and equal priorities group from the left, so "a - b - c" is
    /// "(a - b) - c"; parentheses group first. Malformed text throws FormatException.
    /// </summary>
    public static MExpression Parse(string expression)
    {
        var operands = new Stack<MExpression>();
        var operators = new Stack<MToken>();

        foreach (var token in MToken.Tokenize(expression))
        {
            if (token.IsLeftParanthesis)
            {
                operators.Push(token);
            }
            else if (token.IsRightParanthesis)
            {
                // Reduces every operator back to the matching "(".
                while (operators.Count > 0 && !operators.Peek().IsLeftParanthesis)
                {
                    Reduce(operands, operators.Pop(), expression);
                }

                // An empty stack here means a ")" came with no "(" before it.
                if (operators.Count == 0)
                {
                    throw new FormatException($"Unbalanced parenthesis in '{expression}'");
                }

                // Drops the "(" itself.
                operators.Pop();
            }
            else if (token.IsOperator)
            {
                // The ">=" makes equal priorities group from the left. Stopping at "(" keeps an
                // open group from being reduced early.
                while (operators.Count > 0 && !operators.Peek().IsLeftParanthesis && operators.Peek().Priority >= token.Priority)
                {
                    Reduce(operands, operators.Pop(), expression);
                }

                operators.Push(token);
            }
            else
            {
                operands.Push(new MExpression(token));
            }
        }

        // A "(" left unmatched reaches Reduce here and throws.
        while (operators.Count > 0)
        {
            Reduce(operands, operators.Pop(), expression);
        }

        // Text such as "a b" leaves two operands here, and empty text leaves none.
        if (operands.Count != 1)
        {
            throw new FormatException($"Invalid expression '{expression}'");
        }

        return operands.Pop();
    }

    private static void Reduce(Stack<MExpression> operands, MToken @operator, string expression)
    {
        if (@operator.IsLeftParanthesis || operands.Count < 2)
        {
            throw new FormatException($"Invalid expression '{expression}'");
        }

        // The right operand was pushed last, so it is popped first.
        var right = operands.Pop();
        var left = operands.Pop();
        operands.Push(new MExpression(@operator, left, right));
    }
}
