using UiPath.SmartData.BusinessRules.Data;

namespace UiPath.SmartData.BusinessRules.Rules
{
    public class StartsWithRuleExecutor : IRuleExecutor
    {
        private readonly string _pattern;

        public StartsWithRuleExecutor(string startsWith)
        {
            _pattern = startsWith;
        }

        public bool Execute(IFieldContext context)
        {
            if (!context.FieldValue.HasValue(out var value))
            {
                return false;
            }

            // Culture-sensitive, case-sensitive prefix check; a missing value fails.
            return value.StartsWith(_pattern);
        }
    }
}
