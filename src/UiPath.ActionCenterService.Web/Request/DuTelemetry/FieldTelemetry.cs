/*
 * Carries one field's telemetry as a plain data object: the type, field identifier and
 * modification strings required by the shared interface, plus two arrays of value records.
 */
namespace UiPath.ActionCenterService.Web.Request.DuTelemetry;

public class FieldTelemetry : IFieldTelemetry
{
    public FieldTelemetry(string type, string fieldId, string[] modifications, ValueTelemetry[] initialValues, ValueTelemetry[] validatedValues)
    {
        Type = type;
        FieldId = fieldId;
        Modifications = modifications;
        InitialValues = initialValues;
        ValidatedValues = validatedValues;
    }

    public string Type { get; set; }

    public string FieldId { get; set; }

    public string[] Modifications { get; set; }

    /// <summary>
    /// Private setters mean both value arrays are fixed by the constructor.
    /// </summary>
    public ValueTelemetry[] InitialValues { get; private set;}

    public ValueTelemetry[] ValidatedValues { get; private set;}
}
