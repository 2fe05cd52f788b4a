/*
 * Modification strings and page references common to value telemetry; CellTelemetry implements it.
 */
namespace UiPath.ActionCenterService.Core.Dto.DU;

internal interface IValueTelementry
{
  public string[] Modifications { get; set; }
  public PageReferencesTelemetry[] PageReferences { get; set; }
}
