/*
 * Declares the telemetry contract: one method records a general event and the other a DU event,
 * each taking its own DTO type.
 */
using UiPath.ActionCenterService.Core.Dto;
using UiPath.ActionCenterService.Core.Dto.DU;

namespace UiPath.ActionCenterService.Application.Providers.Telemetry.Interfaces
{

    public interface ITelemetryProvider
    {
        void TrackEvent(TelemetryEventDto telemetryEventDto);
        void TrackDuEvent(DuTelemetryEventDto telemetryEventDto);

    }
}
