/*
 * Records telemetry for a whole table: the same type, identifier and modification strings as a
 * single field, plus per-row field entries.
 */
namespace UiPath.ActionCenterService.Web.Request.DuTelemetry;

public class TableTelemetry : IFieldTelemetry
{
    public TableTelemetry(string type, string fieldId, string[] modifications, TableFieldTelemetry[] fieldsModified)
    {
        Type = type;
        FieldId = fieldId;
        Modifications = modifications;
        FieldsModified = fieldsModified;
    }

    public string Type { get; set; }

    public string FieldId { get; set; }

    public string[] Modifications { get; set; }

    /// <summary>
    /// Fixed by the constructor; each entry carries its own row number.
    /// </summary>
    public TableFieldTelemetry[] FieldsModified { get; private set; }
}
