/*
 * Carries telemetry for one table field, taking its type, field id, modification names and nested
 * field entries from the constructor.
 */
namespace UiPath.ActionCenterService.Core.Dto.DU;

public class TableTelemetry(
    string type,
    string fieldId,
    string[] modifications,
    TableFieldTelemetry[] fieldsModified
) : IFieldTelemetry
{
    public string Type { get; set; } = type;
    public string FieldId { get; set; } = fieldId;
    public string[] Modifications { get; set; } = modifications;
    /// <summary>
    /// Only this class can replace this array, unlike the other properties, though callers can
    /// still change its elements.
    /// </summary>
    public TableFieldTelemetry[] FieldsModified { get; private set; } = fieldsModified;
}
