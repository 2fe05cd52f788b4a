/*
 * Immutable telemetry record pairing a document type id with the confidence reported for it,
 * stored as a double.
 */
namespace UiPath.ActionCenterService.Web.Request.DuTelemetry
{
    public class DocumentTypeConfidence
    {
        public DocumentTypeConfidence(string documentTypeId, double confidence)
        {
            DocumentTypeId = documentTypeId;
            Confidence = confidence;
        }
        public string DocumentTypeId { get; private set; }
        public double Confidence { get; private set; }
    }
}
