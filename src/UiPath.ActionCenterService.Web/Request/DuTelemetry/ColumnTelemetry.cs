/*
 * Groups one column's modified cells, as CellTelemetry entries, with the column's type and field
 * id.
 */
namespace UiPath.ActionCenterService.Web.Request.DuTelemetry;

public class ColumnTelemetry  
{
    public ColumnTelemetry(string type, string fieldId, CellTelemetry[] modifiedValues)
    {
        Type = type;
        FieldId = fieldId;
        ModifiedValues = modifiedValues;
    }

    /// <summary>
    /// Private setters leave these values fixed once the constructor has run.
    /// </summary>
    public string Type { get; private set; }
    public string FieldId { get; private set; }
    public CellTelemetry[] ModifiedValues { get; private set; }
}
