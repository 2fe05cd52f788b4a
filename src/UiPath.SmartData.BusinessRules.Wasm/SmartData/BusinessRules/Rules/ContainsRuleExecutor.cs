/*
 * Passes when the field value contains the configured text, compared ordinally and
 * case-sensitively; an absent value fails.
 */
using UiPath.SmartData.BusinessRules.Data;

namespace UiPath.SmartData.BusinessRules.Rules
{
    public class ContainsRuleExecutor : IRuleExecutor
    {
        private readonly string _pattern;

        public ContainsRuleExecutor(string contains)
        {
            _pattern = contains;
        }

        public bool Execute(IFieldContext context)
        {
            if (!context.FieldValue.HasValue(out var value))
            {
                return false;
            }

            // Example: pattern "INV" passes "INV-42" but fails "inv-42".
            return value.Contains(_pattern);
        }
    }
}
