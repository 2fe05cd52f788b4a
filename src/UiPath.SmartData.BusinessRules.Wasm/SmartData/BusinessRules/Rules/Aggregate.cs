using UiPath.DocumentProcessing.Contracts.Taxonomy;
using UiPath.SmartData.BusinessRules.Data;
using UiPath.SmartData.BusinessRules.Expressions;
using UiPath.SmartData.BusinessRules.Trees;

namespace UiPath.SmartData.BusinessRules.Rules
{
    /// <summary>
    /// The `Aggregate` represent any function that might work on collection of values.
    /// </summary>
    public enum Aggregate
    {
        /// <summary>
        /// Values start at 1, so the default value 0 names no aggregate.
        /// </summary>
        Addition = 1
    }
}
