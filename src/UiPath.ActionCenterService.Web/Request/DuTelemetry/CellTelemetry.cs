/*
 * Carries telemetry for one modified table cell: its modification strings, page references and row
 * index, all set by the constructor.
 */
namespace UiPath.ActionCenterService.Web.Request.DuTelemetry;
public class CellTelemetry : IValueTelementry
{
    public CellTelemetry(string[] modifications, PageReferencesTelemetry[] pageReferences, int rowIndex)
    {
        Modifications = modifications;
        PageReferences = pageReferences;
        RowIndex = rowIndex;
    }

    public string[] Modifications { get; set; }
    public PageReferencesTelemetry[] PageReferences { get; set; }
    public int RowIndex { get; set; }
}

/// <summary>
/// Declared without an access modifier, so this interface is internal to its assembly.
/// </summary>
interface IValueTelementry
{
    string[] Modifications { get; set; }
    PageReferencesTelemetry[] PageReferences { get; set; }
}
