/*
 * Groups a column's type, field id and modified cells; private setters fix all three after
 * construction.
 */
namespace UiPath.ActionCenterService.Core.Dto.DU;

public class ColumnTelemetry(string type, string fieldId, CellTelemetry[] modifiedValues)
{
    public string Type { get; private set; } = type;
    public string FieldId { get; private set; } = fieldId;
    public CellTelemetry[] ModifiedValues { get; private set; } = modifiedValues;
}
