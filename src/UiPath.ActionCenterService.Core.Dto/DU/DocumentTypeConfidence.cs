/*
 * Pairs a document type id with a confidence value; the private setters make both read-only after
 * construction.
 */
namespace UiPath.ActionCenterService.Core.Dto.DU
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
