/*
 * Accepts telemetry events posted by authorized callers: the request body is mapped with the
 * shared Mapper into a DuTelemetryEventDto, handed to the telemetry provider, and the call answers
 * 204 with no body.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using UiPath.ActionCenterService.Application.Providers.Telemetry.Interfaces;
using UiPath.ActionCenterService.Core.Dto.DU;

namespace UiPath.ActionCenterService.Web.Controllers
{
    [Route("[controller]")]
    [ApiController]
    public class DuTelemetryController : ControllerBaseExtended
    {
        private readonly ITelemetryProvider _telemetryProvider;

        public DuTelemetryController(IMapper mapper, ITelemetryProvider telemetryProvider) : base(mapper)
        {
            _telemetryProvider = telemetryProvider;
        }

        [HttpPost]
        [Authorize]
        public ActionResult Post([FromBody] Request.DuTelemetryEventRequest duTelemetryEventRequest)
        {
            // The provider takes the DTO, not the web request type, so mapping must come before
            // tracking.
            DuTelemetryEventDto duTelemetryEventDto = Mapper.Map<DuTelemetryEventDto>(duTelemetryEventRequest);
            _telemetryProvider.TrackDuEvent(duTelemetryEventDto);

            return NoContent();
        }
    }
}
