/*
 * Passes when the field value exactly equals one of the allowed values, case-sensitively; an
 * absent value fails.
 */
using System.Linq;
using UiPath.SmartData.BusinessRules.Data;

namespace UiPath.SmartData.BusinessRules.Rules
{
    internal class SetRuleExecutor : IRuleExecutor
    {
        private readonly string[] _setValues;

        public SetRuleExecutor(string[] setValues)
        {
            _setValues = setValues;
        }

        public bool Execute(IFieldContext context)
        {
            if (!context.FieldValue.HasValue(out var value))
            {
                return false;
            }

            // Example: allowed values "EUR" and "USD" accept "EUR" but reject "eur" and " EUR".
            return _setValues.Contains(value);
        }
    }
}
