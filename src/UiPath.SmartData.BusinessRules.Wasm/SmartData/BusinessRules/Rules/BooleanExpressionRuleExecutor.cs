/*
 * Builds a comparison from a field id, an operator sign and a right-hand expression, parses it
 * once, and evaluates it as a boolean for each field value.
 */
using System;
using UiPath.DocumentProcessing.Contracts.Taxonomy;
using UiPath.SmartData.BusinessRules.Data;
using UiPath.SmartData.BusinessRules.Expressions;

namespace UiPath.SmartData.BusinessRules.Rules
{
    class BooleanExpressionRuleExecutor : IRuleExecutor
    {
        private readonly MExpression _expression;

        public BooleanExpressionRuleExecutor(string fieldId, ComparisonOperator comparisonOperator, string rightExpression)
        {
            // The field id is spliced in verbatim and tokenized like any other text; e.g. Total,
            // Greater and "Net + Tax" give "Total > Net + Tax".
            var expression = $"{fieldId} {comparisonOperator.AsSign()} {rightExpression}";
            _expression = MExpression.Parse(expression);
        }

        public bool Execute(IFieldContext context)
        {
            try
            {
                // The value index tells the evaluator which of the field's values is under test.
                var eval = new MExpressionEvaluator(context, context.ValueIndex);
                return eval.BoolEvaluate(_expression);
            }
            catch
            {
                return false;
            }
        }
    }

    static class ComparisonOperatorExtensions
    {
        public static string AsSign(this ComparisonOperator @operator)
        {
            switch (@operator)
            {
                case ComparisonOperator.Equals: return "=";
                case ComparisonOperator.NotEquals: return "!=";
                case ComparisonOperator.Greater: return ">";
                case ComparisonOperator.Less: return "<";
                case ComparisonOperator.GreaterOrEqual: return ">=";
                case ComparisonOperator.LessOrEqual: return "<=";
                default:
                    // An operator without a sign throws here, during construction, outside the
                    // catch in Execute.
                    throw new NotImplementedException(@operator.ToString());
            }
        }
    }
}
