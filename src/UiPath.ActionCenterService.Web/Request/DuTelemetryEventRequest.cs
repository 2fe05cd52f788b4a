/*
 * Request body pairing an event name with its extended telemetry context.
 */
namespace UiPath.ActionCenterService.Web.Request
{
    public class DuTelemetryEventRequest
    {
        public string EventName { get; set; }
        public DuTelemetryEventContext DuTelemetryEventContext { get; set; }
    }
}
