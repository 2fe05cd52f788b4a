/*
 * Passes when the field value's character count equals a length parsed from the rule text; an
 * absent value fails.
 */
using System;
using UiPath.SmartData.BusinessRules.Data;

namespace UiPath.SmartData.BusinessRules.Rules
{
    public class FixedLengthRuleExecutor : IRuleExecutor
    {
        private readonly double _lenght;

        public FixedLengthRuleExecutor(string pattern)
        {
            try
            {
                // Parsed with the current culture. A fractional length such as 5.5 never equals an
                // integer length, so such a rule always fails.
                _lenght = Convert.ToDouble(pattern);
            }
            catch (Exception)
            {
                throw new ArgumentException($"Value {pattern} is invalid for FixedLength rule");
            }
        }

        public bool Execute(IFieldContext context)
        {
            if (!context.FieldValue.HasValue(out var value))
            {
                return false;
            }

            return value.Length == _lenght;
        }
    }
}
