/*
 * Declares a single Execute method that takes a field context and returns a bool for it.
 */
using UiPath.DocumentProcessing.Contracts.BusinessRules;
using UiPath.DocumentProcessing.Contracts.Taxonomy;
using UiPath.SmartData.BusinessRules.Data;
using UiPath.SmartData.BusinessRules.Expressions;
using UiPath.SmartData.BusinessRules.Trees;

namespace UiPath.SmartData.BusinessRules.Rules;

public interface IRuleExecutor
{
    bool Execute(IFieldContext context);
}
