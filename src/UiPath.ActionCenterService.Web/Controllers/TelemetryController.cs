/*
 * Accepts authorized telemetry events posted to the controller route and maps the body to a
 * TelemetryEventDto with the injected mapper. It passes the result to the telemetry provider and
 * answers 204 No Content once TrackEvent returns. Unlike the proxy controller, no header filters
 * are attached.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using UiPath.ActionCenterService.Application.Providers.Telemetry.Interfaces;
using UiPath.ActionCenterService.Core.Dto;
using UiPath.ActionCenterService.Web.Request;
using UiPath.ActionCenterService.Web.Utils;

namespace UiPath.ActionCenterService.Web.Controllers;

[Route("[controller]")]
[ApiController]
public class TelemetryController : ControllerBaseExtended
{
    private readonly ITelemetryProvider _telemetryProvider;

    public TelemetryController(IMapper mapper, ITelemetryProvider telemetryProvider) : base(mapper)
    {
        _telemetryProvider = telemetryProvider;
    }

    [HttpPost]
    [Authorize]
    public ActionResult Post([FromBody] TelemetryEventRequest telemetryEventRequest)
    {
        TelemetryEventDto dto = Mapper.Map<TelemetryEventDto>(telemetryEventRequest);
        _telemetryProvider.TrackEvent(dto);
        return NoContent();
    }
}
