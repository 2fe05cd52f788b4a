using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.DocumentProcessing.Contracts.Taxonomy;

namespace UiPath.DocumentProcessing.Contracts.Results;

/// <summary>
/// The result of extracting one document: its type and the values found for each field and table.
/// </summary>
public class ExtractionResult
{
    public ResultsDocument ResultsDocument { get; set; }

    public string GetDocumentType() => ResultsDocument.DocumentTypeId;

    /// <summary>
    /// The values of a simple field, one per extracted value; empty when the field is absent.
    /// </summary>
    public SimpleFieldValue[] GetSimpleFieldValues(string fieldId)
    {
        var dataPoint = ResultsDocument.Fields?.FirstOrDefault(f => f.FieldId == fieldId);
        return dataPoint?.Values?
            .Select(ToSimpleFieldValue)
            .ToArray() ?? Array.Empty<SimpleFieldValue>();
    }

    /// <summary>
    /// Every data point that matches, the tables included as Table data points with one value per
    /// table value.
    /// </summary>
    public IEnumerable<ResultsDataPoint> GetFields(Func<ResultsDataPoint, bool> predicate)
    {
        var tables = (ResultsDocument.Tables ?? Array.Empty<ResultsTable>()).Select(t => new ResultsDataPoint(
            t.FieldId, t.FieldName, FieldType.Table, t.DataSource,
            (t.Values ?? Array.Empty<ResultsTableValue>()).Select(v => new ResultsValue(string.Empty, new ResultsContentReference(), v.Confidence, v.OcrConfidence)).ToArray(),
            t.DataVersion));
        return (ResultsDocument.Fields ?? Array.Empty<ResultsDataPoint>()).Concat(tables).Where(predicate);
    }

    /// <summary>
    /// The body rows of one value of a table, each a cell value per column; header rows are left
    /// out.
    /// </summary>
    public TableFieldValue[][] GetTableFieldValue(string fieldId, int valueIndex)
    {
        var tableValue = ResultsDocument.Tables.First(t => t.FieldId == fieldId).Values[valueIndex];
        return tableValue.GetRows()
            .Where(row => !row.All(cell => cell.IsHeader))
            .Select(row => row.Select(cell =>
            {
                var column = tableValue.GetColumnInfo(cell.ColumnIndex);
                var value = cell.Values?.FirstOrDefault();
                return new TableFieldValue(column.FieldId, column.FieldName, value == null ? SimpleFieldValue.Empty : ToSimpleFieldValue(value));
            }).ToArray())
            .ToArray();
    }

    private static SimpleFieldValue ToSimpleFieldValue(ResultsValue value) =>
        new(value.Value, value.UnformattedValue, null, value.Confidence, value.OcrConfidence);
}
