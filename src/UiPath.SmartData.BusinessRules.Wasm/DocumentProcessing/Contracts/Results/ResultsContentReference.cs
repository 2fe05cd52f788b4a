namespace UiPath.DocumentProcessing.Contracts.Results;

/// <summary>
/// Where a value was read in the document: a range of its text and the tokens on each page.
/// </summary>
public class ResultsContentReference
{
    public int TextStartIndex { get; set; }

    public int TextLength { get; set; }

    public ResultsValueTokens[] Tokens { get; set; } = new ResultsValueTokens[0];
}
