/*
 * Registers AutoMapper maps from the web log and telemetry request models, including the nested
 * event context, to their core DTOs by matching member names.
 */
using AutoMapper;
using UiPath.ActionCenterService.Core.Dto;
using UiPath.ActionCenterService.Web.Request;

namespace UiPath.ActionCenterService.Web.Configurations;

public class ActionCenterAutoMapperProfile : Profile
{
    public ActionCenterAutoMapperProfile()
    {
        RegisterMappings();
    }

    private void RegisterMappings()
    {
        CreateMap<LogRequest, LogDto>();
        CreateMap<TelemetryEventRequest, TelemetryEventDto>();
        CreateMap<TelemetryEventContext, TelemetryEventContextDto>();
    }
}
