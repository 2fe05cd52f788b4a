/*
 * Pairs a table row number with the field telemetry for that row; only the row stays writable
 * afterwards.
 */
namespace UiPath.ActionCenterService.Web.Request.DuTelemetry;

public class TableFieldTelemetry
{
    public TableFieldTelemetry(int row, FieldTelemetry field)
    {
        Row = row;
        Field = field;
    }

    public int Row { get; set; }

    public FieldTelemetry Field { get; private set; }
}
