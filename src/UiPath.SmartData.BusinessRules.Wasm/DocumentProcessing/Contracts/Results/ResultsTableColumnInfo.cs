/*
 * ExtractionResult.GetTableFieldValue looks this up by a cell's column index and copies its id and
 * name into each TableFieldValue it returns.
 */
using UiPath.DocumentProcessing.Contracts.Taxonomy;

namespace UiPath.DocumentProcessing.Contracts.Results;

/// <summary>
/// The taxonomy field a table column holds.
/// </summary>
public class ResultsTableColumnInfo
{
    public ResultsTableColumnInfo(string fieldId, string fieldName, FieldType fieldType)
    {
        FieldId = fieldId;
        FieldName = fieldName;
        FieldType = fieldType;
    }

    public string FieldId { get; }

    public string FieldName { get; }

    public FieldType FieldType { get; }
}
