/*
 * Pairs a field type with a derived part id for DuTelemetryEventContextDto.DerivedPartCorrections;
 * the private setters fix both values at construction.
 */
namespace UiPath.ActionCenterService.Core.Dto.DU
{
    public class DerivedPartCorrection
    {
        public DerivedPartCorrection(string fieldType, string derivedPartId)
        {
            FieldType = fieldType;
            DerivedPartId = derivedPartId;
        }

        public string FieldType { get; private set; }
        public string DerivedPartId { get; private set; }
    }
}
