/*
 * Wraps an event name with its general telemetry context.
 */
namespace UiPath.ActionCenterService.Core.Dto
{
    public class TelemetryEventDto
    {
        public string EventName { get; set; }
        public TelemetryEventContextDto TelemetryEventContext { get; set; }
    }
}
