/*
 * Computes one number from a table. The expression is evaluated with each row as its own context,
 * and the row results are combined by the aggregate; only addition is supported.
 */
using System;
using System.Collections.Generic;
using UiPath.SmartData.BusinessRules.Data;
using UiPath.SmartData.BusinessRules.Expressions;

namespace UiPath.SmartData.BusinessRules.Rules
{
    public class TableAggregateAccessor
    {
        public string TableField { get; set; }
        public Aggregate Aggregate { get; set; }

        public MExpression Expression { get; set; }

        public TableAggregateAccessor()
        {

        }
        public TableAggregateAccessor(string tableField, Aggregate aggregate, MExpression expression)
        {
            TableField = tableField;
            Aggregate = aggregate;
            Expression = expression;
        }


        public decimal GetValue(IDataContext context)
        {
            context.GetTable(TableField, out var table);
            var list = new List<object>();
            // All rows are evaluated before the aggregate is checked, so an unsupported aggregate
            // throws only after every row's evaluation.
            for (var rowIndex = 0; rowIndex < table.Count; rowIndex++)
            {
                var eval = new MExpressionEvaluator(table.GetRow(rowIndex));
                list.Add(eval.Evaluate(Expression));
            }

            var total = 0.0m;
            if (Aggregate == Aggregate.Addition)
            {
                foreach (var item in list)
                {
                    // Each row result must be a boxed decimal for this cast to succeed; e.g. rows
                    // giving 2.5 and 3 sum to 5.5, and an empty table gives 0.
                    total += (decimal)item;
                }
            }
            else
            {
                throw new NotImplementedException($"{Aggregate}");
            }

            return total;
        }
    }
}
