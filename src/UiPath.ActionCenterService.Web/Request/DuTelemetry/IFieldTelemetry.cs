/*
 * Declares the three writable properties shared by single-field and table telemetry records.
 */
namespace UiPath.ActionCenterService.Web.Request.DuTelemetry;

internal interface IFieldTelemetry
{
    string Type { get; set; }
    string FieldId { get; set; }
    string[] Modifications { get; set; }
}
