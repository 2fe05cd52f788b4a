/*
 * Joins conditions with AND (1) or OR (2); zero has no member.
 */
namespace UiPath.DocumentProcessing.Contracts.Taxonomy;
public enum LogicalOperator
{
    AND = 1,
    OR = 2
}
