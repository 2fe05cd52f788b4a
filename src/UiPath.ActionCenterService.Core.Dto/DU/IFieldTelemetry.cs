/*
 * Shared shape of field telemetry, implemented by FieldTelemetry and TableFieldTelemetry.
 */
namespace UiPath.ActionCenterService.Core.Dto.DU;

internal interface IFieldTelemetry
{
    public string Type { get; set; }
    public string FieldId { get; set; }
    public string[] Modifications { get; set; }
}
