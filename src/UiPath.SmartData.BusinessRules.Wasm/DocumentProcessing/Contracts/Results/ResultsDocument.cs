namespace UiPath.DocumentProcessing.Contracts.Results;

/// <summary>
/// The extracted content of a document of one type: simple fields and tables.
/// </summary>
public class ResultsDocument
{
    public string DocumentTypeId { get; set; }

    public ResultsDataPoint[] Fields { get; set; }

    public ResultsTable[] Tables { get; set; }
}
