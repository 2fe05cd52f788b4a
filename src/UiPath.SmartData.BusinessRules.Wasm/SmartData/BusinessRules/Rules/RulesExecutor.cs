/*
 * Runs each configured field's rule set against a data context and yields one result per field, or
 * per row for table columns. For a table field, every column with rules is checked against each
 * row, or once against no data when the table is absent or empty; then the table field's own
 * rules, if any, run against the whole context. Every rule runs on every value, the rule results
 * for a value are combined by the first rule's logical operator, and a field is valid only if all
 * its values are.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.DocumentProcessing.Contracts.BusinessRules;
using UiPath.DocumentProcessing.Contracts.Taxonomy;
using UiPath.SmartData.BusinessRules.Data;

namespace UiPath.SmartData.BusinessRules.Rules
{
    public class RulesExecutor
    {
        private readonly Field[] _fields;

        public RulesExecutor(Field[] fields)
        {
            _fields = fields;
        }

        /// <summary>
        /// Results are produced lazily, so nothing runs until the caller enumerates, and an
        /// exception from building an executor surfaces during enumeration.
        /// </summary>
        public IEnumerable<RuleSetResult> Evaluate(IDataContext context)
        {
            foreach (var field in _fields)
            {
                if (IsTableField(field))
                {
                    // Only the out value is read; an absent or empty table is handled below.
                    context.GetTable(field.FieldId, out var tableContext);

                    foreach (var columnField in field.Components)
                    {
                        if (HasRuleSet(columnField))
                        {
                            if (tableContext == null || tableContext.Count == 0)
                            {
                                // With no rows, each column with rules still gets one result,
                                // marked invalid with all its rules listed as failed.
                                yield return EmitResult(columnField, null, null, field.FieldId);
                            }
                            else
                            {
                                for (var index = 0; index < tableContext.Count; index++)
                                {
                                    var tableRow = tableContext.GetRow(index);
                                    // The row itself serves as the data context, so the column's
                                    // values are read from that row, and the row index goes into
                                    // the result.
                                    yield return EmitResult(columnField, tableRow, index, field.FieldId);
                                }
                            }
                        }
                    }
                }

                if (HasRuleSet(field))
                {
                    yield return EmitResult(field, context);
                }
            }
        }

        internal static bool IsTableField(Field field)
            => field.Type == FieldType.Table && field.Components != null;

        #region Evaluate single field

        /// <summary>
        /// A non-null rule set must carry a non-null Rules array, or this check throws.
        /// </summary>
        internal static bool HasRuleSet(Field field)
            => (field.RuleSet != null && field.RuleSet.Rules.Length > 0);

        private RuleSetResult EmitResult(Field field, IDataContext context, int? rowIndex = null, string tableFieldId = null)
        {
            var ruleSet = field.RuleSet;

            var fieldId = field.FieldId;
            var fieldType = field.Type;
            var criticality = ruleSet.Criticality;
            // HasRuleSet guarantees at least one rule, so First() succeeds; that rule's operator
            // governs the whole set.
            var logicalOp = ruleSet.Rules.First().LogicalOperator;

            var fieldValueRuleResults = new List<FieldValueResult>();
            // Failed rules are keyed by name, so a rule failing on several values, or two rules
            // sharing a name, is listed once, keeping the first.
            var fieldRules = new Dictionary<string, Rule>();

            if (context == null)
            {
                return new RuleSetResult(fieldId, fieldType, criticality, false, fieldValueRuleResults, ruleSet.Rules.ToList(), rowIndex, tableFieldId);
            }

            var values = context.GetValues(fieldId);
            if (!values.Any())
            {
                return new RuleSetResult(fieldId, fieldType, criticality, false, fieldValueRuleResults, ruleSet.Rules.ToList(), rowIndex, tableFieldId);
            }

            int fieldValueIndex = 0;
            foreach (var value in values)
            {
                var ruleResults = new List<RuleResult>();

                foreach (var rule in ruleSet.Rules)
                {
                    // A new executor is built for each rule and each value, so an invalid pattern
                    // or length throws on the first value reached.
                    var executor = CreateExecutor(fieldId, rule);
                    var result = executor.Execute(new FieldContext(context, fieldId, value, fieldValueIndex));
                    ruleResults.Add(new RuleResult(rule, result));

                    if (!result && !fieldRules.ContainsKey(rule.Name))
                    {
                        fieldRules.Add(rule.Name, rule);
                    }
                }

                // Example with rules Mandatory and Regex: a present value that does not match
                // gives true, false, which is invalid under AND and valid under OR.
                bool valueIsValid = (logicalOp == LogicalOperator.AND
                    ? ruleResults.All(x => x.IsValid)
                    : ruleResults.Any(x => x.IsValid));

                fieldValueRuleResults.Add(new FieldValueResult(value, valueIsValid, ruleResults));

                fieldValueIndex++;
            }

            // Example: values judged valid and invalid make the field invalid, and the result
            // lists only the rules that failed.
            var isValid = fieldValueRuleResults.All(x => x.IsValid);

            return new RuleSetResult(fieldId, fieldType, criticality, isValid, fieldValueRuleResults, fieldRules.Values.ToList(), rowIndex, tableFieldId);
        }

        IRuleExecutor CreateExecutor(string fieldId, Rule rule)
        {
            // Expression and TableExpression share one executor, email reuses a shared instance,
            // and unknown types throw.
            switch (rule.Type)
            {
                case RuleType.Mandatory:
                    return new MandatoryRuleExecutor();
                case RuleType.Regex:
                    return new RegexRuleExecutor(rule.Expression);
                case RuleType.StartsWith:
                    return new StartsWithRuleExecutor(rule.Expression);
                case RuleType.EndsWith:
                    return new EndsWithRuleExecutor(rule.Expression);
                case RuleType.Contains:
                    return new ContainsRuleExecutor(rule.Expression);
                case RuleType.FixedLength:
                    return new FixedLengthRuleExecutor(rule.Expression);
                case RuleType.IsEmail:
                    return EmailRuleExecutor.Instance;
                case RuleType.IsNumeric:
                    return new IsNumericRuleExecutor(rule.Expression);
                case RuleType.IsDate:
                    return new IsDateExecutor();
                case RuleType.PossibleValues:
                    return new SetRuleExecutor(rule.SetValues);
                case RuleType.Expression:
                case RuleType.TableExpression:
                    return new BooleanExpressionRuleExecutor(fieldId, rule.ComparisonOperator, rule.Expression);
                default:
                    throw new NotImplementedException(rule.Type.ToString());
            }
        }

        #endregion
    }
}
