using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using UiPath.DocumentProcessing.Contracts.Dom;
using UiPath.DocumentProcessing.Contracts.Extensions;
using UiPath.DocumentProcessing.Contracts.Taxonomy;

namespace UiPath.DocumentProcessing.Contracts.Results
{
    /// <summary>
    /// A single extracted value with its confidence scores, source reference and derived fields;
    /// the obsolete composed-field form also carries nested components.
    /// </summary>
    public sealed partial class ResultsValue
    {
        private const string ObsoleteComposedFieldsMessage = "The Components (subfields) property is obsolete and is going to be deprecated in the future";
        internal const string ObsoleteTablesMessage = "Tables represented as composed fields are obsolete and support for this format is going to be deprecated in the future";

        /// <summary>
        /// Both confidences hold -1 for "not set" or a number in [0, 1]; the property setters
        /// enforce this, so assign through the properties rather than the fields.
        /// </summary>
        private float _confidence;
        private float _ocrConfidence;

        /// <summary>
        /// Starts as an empty array so values built without components never return null from
        /// Components, unless null is passed in explicitly.
        /// </summary>
        private ResultsDataPoint[] _components = new ResultsDataPoint[0];

        /// <summary>
        /// This is a parameterless constructor
        /// </summary>
        private ResultsValue()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResultsValue"/> class
        /// </summary>
        /// <param name="value">The formatted value</param>
        /// <param name="unformattedValue">The unformatted value</param>
        /// <param name="reference">The value reference</param>
        /// <param name="confidence">The value confidence</param>
        /// <param name="ocrConfidence">The OCR confidence</param>
        public ResultsValue(string value, string unformattedValue, ResultsContentReference reference, float confidence, float ocrConfidence)
            : this(value, unformattedValue, reference, new ResultsDerivedField[0], confidence, ocrConfidence, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResultsValue"/> class
        /// </summary>
        /// <param name="value">The formatted value</param>
        /// <param name="reference">The value reference</param>
        /// <param name="confidence">The value confidence</param>
        /// <param name="ocrConfidence">The OCR confidence</param>
        public ResultsValue(string value, ResultsContentReference reference, float confidence, float ocrConfidence)
            : this(value, string.Empty, reference, new ResultsDerivedField[0], confidence, ocrConfidence, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResultsValue"/> class
        /// </summary>
        /// <param name="value">The formatted value</param>
        /// <param name="unformattedValue">The unformatted value</param>
        /// <param name="reference">The value reference</param>
        /// <param name="derivedFields">The derived fields</param>
        /// <param name="confidence">The value confidence</param>
        /// <param name="ocrConfidence">The OCR confidence</param>
        public ResultsValue(string value, string unformattedValue, ResultsContentReference reference, ResultsDerivedField[] derivedFields, float confidence, float ocrConfidence)
            : this(value, unformattedValue, reference, derivedFields, confidence, ocrConfidence, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResultsValue"/> class
        /// </summary>
        /// <param name="value">The formatted value</param>
        /// <param name="reference">The value reference</param>
        /// <param name="derivedFields">The derived fields</param>
        /// <param name="confidence">The value confidence</param>
        /// <param name="ocrConfidence">The OCR confidence</param>
        public ResultsValue(string value, ResultsContentReference reference, ResultsDerivedField[] derivedFields, float confidence, float ocrConfidence)
            : this(value, string.Empty, reference, derivedFields, confidence, ocrConfidence, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResultsValue"/> class
        /// </summary>
        /// <param name="components">The components within the value</param>
        /// <param name="confidence">The value confidence</param>
        /// <param name="ocrConfidence">The OCR confidence</param>
        [Obsolete(ObsoleteComposedFieldsMessage)]
        public ResultsValue(ResultsDataPoint[] components, float confidence, float ocrConfidence)
            : this(string.Empty, string.Empty, components, new ResultsContentReference(), new ResultsDerivedField[0], confidence, ocrConfidence, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResultsValue"/> class
        /// </summary>
        /// <param name="value">The formatted value</param>
        /// <param name="components">The components within the value</param>
        /// <param name="reference">The value reference</param>
        /// <param name="derivedFields">The derived fields</param>
        /// <param name="confidence">The value confidence</param>
        /// <param name="ocrConfidence">The OCR confidence</param>
        /// <param name="operatorConfirmed">True if confirmed by the operator</param>
        [Obsolete(ObsoleteComposedFieldsMessage)]
        public ResultsValue(string value, ResultsDataPoint[] components, ResultsContentReference reference, ResultsDerivedField[] derivedFields, float confidence, float ocrConfidence, bool operatorConfirmed)
            : this(value, string.Empty, components, reference, derivedFields, confidence, ocrConfidence, operatorConfirmed)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResultsValue"/> class
        /// </summary>
        /// <param name="value">The formatted value</param>
        /// <param name="unformattedValue">The unformatted value</param>
        /// <param name="reference">The value reference</param>
        /// <param name="derivedFields">The derived fields</param>
        /// <param name="confidence">The value confidence</param>
        /// <param name="ocrConfidence">The OCR confidence</param>
        /// <param name="operatorConfirmed">True if confirmed by the operator</param>
        public ResultsValue(string value, string unformattedValue, ResultsContentReference reference, ResultsDerivedField[] derivedFields, float confidence, float ocrConfidence, bool operatorConfirmed)
        {
            // Components is not assigned here, so it keeps its empty-array default.
            Value = value;
            UnformattedValue = unformattedValue;
            Reference = reference;
            DerivedFields = derivedFields;
            Confidence = confidence;
            OcrConfidence = ocrConfidence;
            OperatorConfirmed = operatorConfirmed;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResultsValue"/> class
        /// </summary>
        /// <param name="value">The formatted value</param>
        /// <param name="unformattedValue">The unformatted value</param>
        /// <param name="components">The components within the value</param>
        /// <param name="reference">The value reference</param>
        /// <param name="derivedFields">The derived fields</param>
        /// <param name="confidence">The value confidence</param>
        /// <param name="ocrConfidence">The OCR confidence</param>
        /// <param name="operatorConfirmed">True if confirmed by the operator</param>
        [JsonConstructor]
        [Obsolete(ObsoleteComposedFieldsMessage)]
        public ResultsValue(string value, string unformattedValue, ResultsDataPoint[] components, ResultsContentReference reference, ResultsDerivedField[] derivedFields, float confidence, float ocrConfidence, bool operatorConfirmed)
        {
            // This constructor is the one JSON deserialization uses, so it must accept every
            // serialized property, including the obsolete Components.
            Components = components;
            Value = value;
            UnformattedValue = unformattedValue;
            Reference = reference;
            DerivedFields = derivedFields;
            Confidence = confidence;
            OcrConfidence = ocrConfidence;
            OperatorConfirmed = operatorConfirmed;
        }

        /// <summary>
        /// Gets or sets the subfields in this value
        /// </summary>
        /// <remarks>This covers the old tables representation, in which the number of rows and columns is in fact
        /// encoded within the Components property, like in this example:
        /// {
        /// fieldId: "Verification1",
        /// components: [{
        ///            fieldId : "Table2",
        ///            values :[
        ///            {
        ///            components [{
        ///                        fieldId: "Verification2",
        ///                        values: [{
        ///                                value: "c1",
        ///            components [..]</remarks>
        public ResultsDataPoint[] Components
        {
            // Only the accessors carry the obsolete attribute, so reading or writing Components
            // warns at the call site while the property itself stays visible to serialization.
            [Obsolete(ObsoleteComposedFieldsMessage)]
            get => _components;
            [Obsolete(ObsoleteComposedFieldsMessage)]
            set => _components = value;
        }

        /// <summary>
        /// Gets or sets the value
        /// </summary>
        public string Value { get; set; }
        
        /// <summary>
        /// Gets or sets the unformatted value
        /// </summary>
        public string UnformattedValue { get; set; }

        /// <summary>
        /// Gets or sets the reference to where the value was obtained from (e.g. page, words)
        /// </summary>
        public ResultsContentReference Reference { get; set; }

        /// <summary>
        /// Gets or sets the derived fields
        /// </summary>
        public ResultsDerivedField[] DerivedFields { get; set; }

        /// <summary>
        /// Gets or sets the confidence
        /// </summary>
        public float Confidence
        {
            get => _confidence;
            set
            {
                // -1 is accepted as the "not set" marker; any other value outside [0, 1] throws,
                // so 1.2 fails but -1 passes.
                ResultsUtils.CheckConfidence(value, ResultConstants.UnknownConfidence, nameof(Confidence));
                _confidence = value;
            }
        }

        /// <summary>
        /// Gets or sets the value for whether or not the value has been confirmed by an operator
        /// </summary>
        public bool OperatorConfirmed { get; set; }

        /// <summary>
        /// Gets or sets the OCR confidence
        /// </summary>
        public float OcrConfidence
        {
            get => _ocrConfidence;
            set
            {
                // Same rule as Confidence: either -1 or a value in [0, 1].
                ResultsUtils.CheckConfidence(value, ResultConstants.UnknownOcrConfidence, nameof(OcrConfidence));
                _ocrConfidence = value;
            }
        }

        /// <summary>
        /// Not set by any constructor, so it keeps the enum default unless assigned afterwards.
        /// </summary>
        public TextType TextType { get; set; }
    }
}
