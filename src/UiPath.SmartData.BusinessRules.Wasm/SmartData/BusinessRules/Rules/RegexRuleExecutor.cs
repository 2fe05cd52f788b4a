/*
 * Passes when the pattern matches anywhere in the field value, unless the pattern anchors itself;
 * an absent value fails.
 */
using System.Text.RegularExpressions;
using UiPath.SmartData.BusinessRules.Data;

namespace UiPath.SmartData.BusinessRules.Rules
{
    public class RegexRuleExecutor : IRuleExecutor
    {
        private readonly Regex _regex;

        public RegexRuleExecutor(string pattern)
        {
            // An invalid pattern throws here, at construction.
            _regex = new Regex(pattern);
        }

        public bool Execute(IFieldContext context)
        {
            if (!context.FieldValue.HasValue(out var value))
            {
                return false;
            }

            return _regex.IsMatch(value);
        }
    }
}
