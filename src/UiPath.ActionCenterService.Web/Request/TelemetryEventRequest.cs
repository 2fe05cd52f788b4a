/*
 * Request body pairing an event name with the base telemetry context.
 */
namespace UiPath.ActionCenterService.Web.Request
{
    public class TelemetryEventRequest
    {
        public string EventName { get; set; }
        public TelemetryEventContext TelemetryEventContext { get; set; }
    }
}
