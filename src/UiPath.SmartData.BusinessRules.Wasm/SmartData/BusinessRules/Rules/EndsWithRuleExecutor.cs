/*
 * Passes when the field value ends with the configured text; an absent value fails the rule.
 */
using UiPath.SmartData.BusinessRules.Data;

namespace UiPath.SmartData.BusinessRules.Rules
{
    public class EndsWithRuleExecutor : IRuleExecutor
    {
        private readonly string _pattern;

        public EndsWithRuleExecutor(string endsWith)
        {
            _pattern = endsWith;
        }

        public bool Execute(IFieldContext context)
        {
            if (!context.FieldValue.HasValue(out var value))
            {
                return false;
            }

            // The single-argument EndsWith compares using the current culture.
            return value.EndsWith(_pattern);
        }
    }
}
