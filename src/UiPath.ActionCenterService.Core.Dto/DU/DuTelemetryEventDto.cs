/*
 * Wraps an event name with its document-understanding telemetry context, the counterpart of
 * TelemetryEventDto.
 */
namespace UiPath.ActionCenterService.Core.Dto.DU
{
    public class DuTelemetryEventDto
    {
        public string EventName { get; set; }
        public DuTelemetryEventContextDto DuTelemetryEventContext { get; set; }
    }
}
