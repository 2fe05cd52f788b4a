/*
 * Declares one method, Print, returning a string for the implementing object.
 */
using UiPath.DocumentProcessing.Contracts.BusinessRules;
using UiPath.DocumentProcessing.Contracts.Taxonomy;
using UiPath.SmartData.BusinessRules.Data;
using UiPath.SmartData.BusinessRules.Trees;

namespace UiPath.SmartData.BusinessRules.Expressions;

public interface IPrintable
{
    string Print();
}
