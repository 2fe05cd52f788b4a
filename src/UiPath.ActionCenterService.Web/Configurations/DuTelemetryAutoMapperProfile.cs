/*
 * Registers AutoMapper maps from the web Document Understanding telemetry request models to their
 * core DTOs. Each nested type has its own map so that complex members are converted too.
 */
using AutoMapper;
using UiPath.ActionCenterService.Web.Request;
using UiPath.ActionCenterService.Web.Request.DuTelemetry;

namespace UiPath.ActionCenterService.Web.Configurations;

public class DuTelemetryAutoMapperProfile : Profile
{
    public DuTelemetryAutoMapperProfile()
    {
        // Null collections in a request stay null after mapping instead of becoming empty
        // collections.
        AllowNullCollections = true;
        RegisterMappings();
    }

    private void RegisterMappings()
    {
        // Web and core types share simple names, so the destination side is written
        // namespace-qualified to tell them apart.
        CreateMap<DuTelemetryEventRequest, Core.Dto.DU.DuTelemetryEventDto>();
        CreateMap<DuTelemetryEventContext, Core.Dto.DU.DuTelemetryEventContextDto>();
        CreateMap<FieldConnectionTelemetry, Core.Dto.DU.FieldConnectionTelemetry>();
        CreateMap<ValueTelemetry, Core.Dto.DU.ValueTelemetry>();
        CreateMap<PageReferencesTelemetry, Core.Dto.DU.PageReferencesTelemetry>();
        CreateMap<EditsPerFieldCount, Core.Dto.DU.EditsPerFieldCount>();
        CreateMap<ValueForExtractedBoxesChangedProps, Core.Dto.DU.ValueForExtractedBoxesChangedProps>();
        CreateMap<DerivedPartCorrection, Core.Dto.DU.DerivedPartCorrection>();
        CreateMap<OcrModelInfo, Core.Dto.DU.OcrModelInfo>();
        CreateMap<DocumentTypePageRange, Core.Dto.DU.DocumentTypePageRange>();
        CreateMap<ValidatedDocumentTypePageRange, Core.Dto.DU.ValidatedDocumentTypePageRange>();
        CreateMap<DocumentTypeConfidence, Core.Dto.DU.DocumentTypeConfidence>();
        CreateMap<BusinessRulesMetrics, Core.Dto.DU.BusinessRulesMetrics>();
    }
}
