/*
 * Telemetry record for a field connection: its name, type and resource, plus two decimal
 * confidence scores.
 */
namespace UiPath.ActionCenterService.Web.Request.DuTelemetry
{
    public class FieldConnectionTelemetry
    {
        /// <summary>
        /// Unlike the read-only records beside it, all properties here keep public setters and can
        /// change after construction.
        /// </summary>
        public FieldConnectionTelemetry(string name, string type, string resource, decimal confidence, decimal ocrConfidence)
        {
            Name = name;
            Type = type;
            Resource = resource;
            Confidence = confidence;
            OcrConfidence = ocrConfidence;
        }
        
        public string Name { get; set; }
        public string Type { get; set; }
        public string Resource { get; set; }
        public decimal Confidence { get; set; }
        public decimal OcrConfidence { get; set; }
    }
}
