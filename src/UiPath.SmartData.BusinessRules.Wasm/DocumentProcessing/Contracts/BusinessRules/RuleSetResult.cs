using System.Collections.Generic;
using UiPath.DocumentProcessing.Contracts.Taxonomy;

namespace UiPath.DocumentProcessing.Contracts.BusinessRules;

/// <summary>
/// The outcome of a field's rule set: one result per value and the rules that were broken. A table
/// column's result names its table and row.
/// </summary>
public class RuleSetResult
{
    public RuleSetResult(string fieldId, FieldType fieldType, Criticality criticality, bool isValid, List<FieldValueResult> fieldValueResults, List<Rule> brokenRules, int? rowIndex, string tableFieldId)
    {
        FieldId = fieldId;
        FieldType = fieldType;
        Criticality = criticality;
        IsValid = isValid;
        FieldValueResults = fieldValueResults;
        BrokenRules = brokenRules;
        RowIndex = rowIndex;
        TableFieldId = tableFieldId;
    }

    public string FieldId { get; }

    public FieldType FieldType { get; }

    public Criticality Criticality { get; }

    public bool IsValid { get; }

    public List<FieldValueResult> FieldValueResults { get; }

    public List<Rule> BrokenRules { get; }

    public int? RowIndex { get; }

    public string TableFieldId { get; }
}
