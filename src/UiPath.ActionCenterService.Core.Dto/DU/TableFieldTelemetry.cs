/*
 * Table counterpart of FieldTelemetry: same settable type, id and modifications, but initial and
 * validated state is held as column arrays.
 */
namespace UiPath.ActionCenterService.Core.Dto.DU;

public class TableFieldTelemetry(string type, string fieldId, string[] modifications, ColumnTelemetry[] initialColumns, ColumnTelemetry[] validatedColumns) : IFieldTelemetry
{
    public string Type { get; set; } = type;
    public string FieldId { get; set; } = fieldId;
    public string[] Modifications { get; set; } = modifications;
    /// <summary>
    /// Fixed after construction; each column carries its own modified cells with their row indexes.
    /// </summary>
    public ColumnTelemetry[] InitialColumns { get; private set; } = initialColumns;
    public ColumnTelemetry[] ValidatedColumns { get; private set; } = validatedColumns;
}
