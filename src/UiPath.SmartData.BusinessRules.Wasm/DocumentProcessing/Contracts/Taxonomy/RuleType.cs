/*
 * Lists rule kinds with explicit, gapped numbers: 10, 20, the 30s value checks, 50 and 60.
 */
namespace UiPath.DocumentProcessing.Contracts.Taxonomy;

public enum RuleType
{
    Mandatory = 10,
    PossibleValues = 20,
    Regex = 30,
    StartsWith = 31,
    EndsWith = 32,
    FixedLength = 33,
    IsNumeric = 34,
    IsDate = 35,
    IsEmail = 36,
    Contains = 37,
    Expression = 50,
    TableExpression = 60
}
