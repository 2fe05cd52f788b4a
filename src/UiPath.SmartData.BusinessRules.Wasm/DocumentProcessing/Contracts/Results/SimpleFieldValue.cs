/*
 * Plain holder for one field value: raw, formatted, unformatted and derived text, plus confidence
 * and OCR confidence. Unlike the result types, it does not range-check the confidences. Both
 * public constructors put the same string into Value and RawValue.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace UiPath.DocumentProcessing.Contracts.Results
{
    public class SimpleFieldValue
    {
        /// <summary>
        /// Leaves every string null and both confidences 0. TableFieldValue's private constructor
        /// relies on it.
        /// </summary>
        internal SimpleFieldValue()
        {
        }

        /// <summary>
        /// Leaves UnformattedValue empty and otherwise passes every argument on unchanged.
        /// </summary>
        public SimpleFieldValue(string rawValue, string derivedValue, float confidence, float ocrConfidence = ResultConstants.UnknownOcrConfidence) : this(rawValue, string.Empty, derivedValue, confidence, ocrConfidence)
        {
        }

        public SimpleFieldValue(
            string rawValue, 
            string unformattedValue, 
            string derivedValue, 
            float confidence, 
            float ocrConfidence = ResultConstants.UnknownOcrConfidence)
        {
            RawValue = rawValue;
            Value = rawValue;
            UnformattedValue = unformattedValue;
            DerivedValue = derivedValue;
            Confidence = confidence;
            OcrConfidence = ocrConfidence;
        }

        public string UnformattedValue { get; set; }

        public string Value { get; set; }

        public string RawValue { get; set; }

        public string DerivedValue { get; set; }

        public float Confidence { get; set; }

        public float OcrConfidence { get; set; }

        /// <summary>
        /// Builds a new instance on each access, with both confidences set to their unknown
        /// sentinels, so changing one Empty value never affects another.
        /// </summary>
        public static SimpleFieldValue Empty => new SimpleFieldValue(string.Empty, string.Empty, ResultConstants.UnknownConfidence, ResultConstants.UnknownOcrConfidence);
    }
}
