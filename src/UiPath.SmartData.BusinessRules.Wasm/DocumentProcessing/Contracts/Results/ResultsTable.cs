/*
 * Holds every extracted value of one table field, each a ResultsTableValue.
 * ExtractionResult.GetTableFieldValue picks one by index and reads its body rows. Unlike
 * ResultsDataPoint, OperatorConfirmed can only be given through the constructor.
 */
namespace UiPath.DocumentProcessing.Contracts.Results;

/// <summary>
/// The values extracted for one table field; read from JSON by ResultsTableJsonConverter.
/// </summary>
public class ResultsTable
{
    public ResultsTable(string fieldId, string fieldName, ResultsDataSource dataSource, ResultsTableValue[] values, int dataVersion, bool operatorConfirmed)
    {
        FieldId = fieldId;
        FieldName = fieldName;
        DataSource = dataSource;
        Values = values;
        DataVersion = dataVersion;
        OperatorConfirmed = operatorConfirmed;
    }

    public string FieldId { get; }

    public string FieldName { get; }

    public ResultsDataSource DataSource { get; }

    public ResultsTableValue[] Values { get; }

    public int DataVersion { get; }

    public bool OperatorConfirmed { get; }
}
