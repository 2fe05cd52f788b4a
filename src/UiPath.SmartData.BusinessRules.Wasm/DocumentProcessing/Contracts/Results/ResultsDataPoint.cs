/*
 * Holds the values extracted for one simple field. ExtractionResult.GetFields also builds one per
 * table, typed Table, whose values carry empty text. OperatorConfirmed is the only settable
 * property, so it is false until set after construction.
 */
using UiPath.DocumentProcessing.Contracts.Taxonomy;

namespace UiPath.DocumentProcessing.Contracts.Results;

/// <summary>
/// The values extracted for one field; read from JSON by ResultsDataPointJsonConverter.
/// </summary>
public class ResultsDataPoint
{
    public ResultsDataPoint(string fieldId, string fieldName, FieldType fieldType, ResultsDataSource dataSource, ResultsValue[] values, int dataVersion)
    {
        FieldId = fieldId;
        FieldName = fieldName;
        FieldType = fieldType;
        DataSource = dataSource;
        Values = values;
        DataVersion = dataVersion;
    }

    public string FieldId { get; }

    public string FieldName { get; }

    public FieldType FieldType { get; }

    public ResultsDataSource DataSource { get; }

    public ResultsValue[] Values { get; }

    public int DataVersion { get; }

    public bool OperatorConfirmed { get; set; }
}
