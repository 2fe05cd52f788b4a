namespace UiPath.DocumentProcessing.Contracts.Results;

/// <summary>
/// One cell of a table value at its row and column; read from JSON by ResultsTableCellJsonConverter.
/// </summary>
public class ResultsTableCell
{
    public ResultsTableCell(ResultsValue[] values, int rowIndex, int columnIndex, bool isHeader, ResultsDataSource dataSource, int dataVersion, bool operatorConfirmed)
    {
        Values = values;
        RowIndex = rowIndex;
        ColumnIndex = columnIndex;
        IsHeader = isHeader;
        DataSource = dataSource;
        DataVersion = dataVersion;
        OperatorConfirmed = operatorConfirmed;
    }

    public ResultsValue[] Values { get; }

    public int RowIndex { get; }

    public int ColumnIndex { get; }

    public bool IsHeader { get; }

    public ResultsDataSource DataSource { get; }

    public int DataVersion { get; }

    public bool OperatorConfirmed { get; }
}
