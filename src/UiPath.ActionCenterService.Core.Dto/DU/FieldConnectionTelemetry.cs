/*
 * Describes one field connection for telemetry: its name, type and resource, plus two decimal
 * confidences, one general and one for OCR.
 */
using System;

namespace UiPath.ActionCenterService.Core.Dto.DU
{
    public class FieldConnectionTelemetry
    {
        public FieldConnectionTelemetry(string name, string type, string resource, decimal confidence, decimal ocrConfidence)
        {
            Name = name;
            Type = type;
            Resource = resource;
            // Both confidences are stored as given, with no range limit applied.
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
