/*
 * Exposes an extraction result to rules as an IDataContext, limited to the taxonomy fields of the
 * result's document type. GetValues maps simple values to FieldValue arrays. GetTable wraps a
 * table field as an ExtractionTableContext, whose rows are ExtractionRowContext dictionaries
 * holding the row's cells by column id plus each non-table, non-internal document field. Rows
 * cannot open tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.DocumentProcessing.Contracts.BusinessRules;
using UiPath.DocumentProcessing.Contracts.Results;
using UiPath.DocumentProcessing.Contracts.Taxonomy;

namespace UiPath.SmartData.BusinessRules.Data;

public class ExtractionResultDataContext : IDataContext
{
    private readonly Field[] _taxonomyFields;
    private readonly ExtractionResult _extractionResult;

    public ExtractionResultDataContext(DocumentTaxonomy taxonomy, ExtractionResult extractionResult)
    {
        _extractionResult = extractionResult;
        // Fields are resolved once, for the result's own document type; a field id outside this
        // set is invisible to GetValues and to table rows.
        _taxonomyFields = taxonomy.GetFields(extractionResult.GetDocumentType());
    }

    public FieldValue[] GetValues(string fieldId)
    {
        var values = _extractionResult.GetSimpleFieldValues(fieldId);
        var field = _taxonomyFields.FirstOrDefault(f => f.FieldId == fieldId);

        if (field == null)
        {
            return Array.Empty<FieldValue>();
        }

        // For example, a single-value field with three extracted values yields one FieldValue
        // holding the first; zero values falls through to an empty array.
        if (!field.IsMultiValue && values.Length > 1)
        {
            // Populate only with the first value for a single-value field
            return new[] { new FieldValue(values[0].Value) };
        }
        
        return values.Select(v => new FieldValue(v.Value)).ToArray();
    }

    public bool GetTable(string fieldId, out ITableContext table)
    {
        table = null;

        var dataPoint = _extractionResult.GetFields(dp => dp.FieldId == fieldId).FirstOrDefault();

        // On false the out table stays null.
        if (dataPoint == null || dataPoint.FieldType != FieldType.Table || dataPoint.Values.Length == 0)
        {
            return false;
        }

        // Only the table field's value at index 0 becomes rows; any later values are not read.
        var tableFieldValues = _extractionResult.GetTableFieldValue(fieldId, 0);
        
        table = new ExtractionTableContext(tableFieldValues, this);

        return true;
    }

    private class ExtractionTableContext : ITableContext
    {
        private readonly TableFieldValue[][] _tableFieldValues;
        private readonly ExtractionResultDataContext _outerContext;

        public ExtractionTableContext(TableFieldValue[][] tableFieldValues, ExtractionResultDataContext outerContext)
        {
            _tableFieldValues = tableFieldValues;
            _outerContext = outerContext;
        }

        public int Count => _tableFieldValues.Length;

        public IDataContext GetRow(int index)
        {
            // An index outside 0..Count-1 throws IndexOutOfRangeException from the array access.
            var tableRow = _tableFieldValues[index];

            var rowContext = new Dictionary<string, FieldValue[]>();

            foreach (var tableFieldValue in tableRow)
            {
                // Add throws ArgumentException on a repeated column id, or when a column id equals
                // a taxonomy field id added below.
                rowContext.Add(tableFieldValue.ColumnId,
                    new FieldValue[] { new (tableFieldValue.Value) });
            }

            // Add all the other fields.
            foreach (var taxonomyField in _outerContext._taxonomyFields)
            {
                if (taxonomyField.Type != FieldType.Table &&
                    taxonomyField.Type != FieldType.Internal)
                {
                    // Goes through the outer GetValues, so single-value trimming applies, and
                    // these lookups repeat on every GetRow call.
                    var fieldValues = _outerContext.GetValues(taxonomyField.FieldId);
                    rowContext.Add(taxonomyField.FieldId, fieldValues);
                }
            }

            return new ExtractionRowContext(rowContext);
        }
    }

    private class ExtractionRowContext : IDataContext
    {
        private readonly Dictionary<string, FieldValue[]> _rowContext;

        public ExtractionRowContext(Dictionary<string, FieldValue[]> rowContext)
        {
            _rowContext = rowContext;
        }

        public bool GetTable(string fieldId, out ITableContext table)
        {
            throw new NotSupportedException("Tables are not available inside a table row.");
        }

        public FieldValue[] GetValues(string fieldId)
        {
            // An id not in the row gives null, not the empty array the outer context returns.
            _rowContext.TryGetValue(fieldId, out var values);
            return values;
        }
    }
}
