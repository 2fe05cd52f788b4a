/*
 * Holds one table cell's modification strings, page references and row index, copied from the
 * constructor into settable properties.
 */
namespace UiPath.ActionCenterService.Core.Dto.DU;

public class CellTelemetry(string[] modifications, PageReferencesTelemetry[] pageReferences, int rowIndex) : IValueTelementry
{
    public string[] Modifications { get; set; } = modifications;
    public PageReferencesTelemetry[] PageReferences { get; set; } = pageReferences;
    public int RowIndex { get; set; } = rowIndex;
}
