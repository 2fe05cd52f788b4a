/*
 * Passes exactly when the field value is present; the value itself is not inspected.
 */
using UiPath.SmartData.BusinessRules.Data;

namespace UiPath.SmartData.BusinessRules.Rules
{
    internal class MandatoryRuleExecutor : IRuleExecutor
    {
        public bool Execute(IFieldContext context)
        {
            return context.FieldValue.HasValue(out _);
        }
    }
}
