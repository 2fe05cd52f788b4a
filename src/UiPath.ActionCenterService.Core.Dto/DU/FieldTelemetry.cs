/*
 * Records one field's type, id, modifications, and initial and validated values, all supplied
 * through the constructor.
 */
namespace UiPath.ActionCenterService.Core.Dto.DU;

public class FieldTelemetry(string type, string fieldId, string[] modifications, ValueTelemetry[] initialValues, ValueTelemetry[] validatedValues) : IFieldTelemetry
{
    public string Type { get; set; } = type;
    public string FieldId { get; set; } = fieldId;
    public string[] Modifications { get; set; } = modifications;
    /// <summary>
    /// Private setters fix both value arrays after construction; the arrays are stored by
    /// reference, not copied.
    /// </summary>
    public ValueTelemetry[] InitialValues { get; private set; } = initialValues;
    public ValueTelemetry[] ValidatedValues { get; private set; } = validatedValues;
}
