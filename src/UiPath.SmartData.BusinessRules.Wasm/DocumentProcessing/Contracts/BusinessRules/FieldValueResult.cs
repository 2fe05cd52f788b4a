using System.Collections.Generic;

namespace UiPath.DocumentProcessing.Contracts.BusinessRules;

/// <summary>
/// The rule results of one value of a field, and whether they make the value valid.
/// </summary>
public class FieldValueResult
{
    public FieldValueResult(FieldValue value, bool isValid, List<RuleResult> ruleResults)
    {
        Value = value;
        IsValid = isValid;
        RuleResults = ruleResults;
    }

    public FieldValue Value { get; }

    public bool IsValid { get; }

    public List<RuleResult> RuleResults { get; }
}
