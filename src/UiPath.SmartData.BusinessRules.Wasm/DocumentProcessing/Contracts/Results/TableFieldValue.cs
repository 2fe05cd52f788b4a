/*
 * Pairs a column id and name with one SimpleFieldValue and exposes that value's members as its own
 * properties, reading and writing straight through to it. The wrapped object is the one the caller
 * passed, not a copy. Setting a property here therefore changes the caller's SimpleFieldValue, and
 * changes made there show up here.
 */
using System.Text.Json.Serialization;

namespace UiPath.DocumentProcessing.Contracts.Results
{
    public class TableFieldValue
    {
        private readonly SimpleFieldValue _simpleFieldValue;

        /// <summary>
        /// Creates a blank wrapped value so that the pass-through properties never read through a
        /// null.
        /// </summary>
        private TableFieldValue()
        {
            _simpleFieldValue = new SimpleFieldValue();
        }

        public TableFieldValue(string columnId, SimpleFieldValue simpleFieldValue) : this(columnId, string.Empty, simpleFieldValue)
        { }

        public TableFieldValue(string columnId, string columnName, SimpleFieldValue simpleFieldValue)
        {
            ColumnId = columnId;
            ColumnName = columnName;
            // A null value falls back to a new Empty instance, which holds empty strings and
            // unknown confidences.
            _simpleFieldValue = simpleFieldValue ?? SimpleFieldValue.Empty;
        }

        public string UnformattedValue { get => _simpleFieldValue.UnformattedValue; set => _simpleFieldValue.UnformattedValue = value; }

        public string Value { get => _simpleFieldValue.Value; set => _simpleFieldValue.Value = value; }

        public string RawValue { get => _simpleFieldValue.RawValue; set => _simpleFieldValue.RawValue = value; }

        public string DerivedValue { get => _simpleFieldValue.DerivedValue; set => _simpleFieldValue.DerivedValue = value; }

        public float Confidence { get => _simpleFieldValue.Confidence; set => _simpleFieldValue.Confidence = value; }

        public float OcrConfidence { get => _simpleFieldValue.OcrConfidence; set => _simpleFieldValue.OcrConfidence = value; }

        public string ColumnId { get; set; }

        public string ColumnName { get; set; }
    }
}
