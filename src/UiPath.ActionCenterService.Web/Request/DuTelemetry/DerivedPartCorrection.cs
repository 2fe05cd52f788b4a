/*
 * Immutable telemetry record that links a field type to the id of a derived part chosen as a
 * correction.
 */
namespace UiPath.ActionCenterService.Web.Request.DuTelemetry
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
