namespace UiPath.DocumentProcessing.Contracts.Results;

/// <summary>
/// One part derived from a value, such as the year of a date.
/// </summary>
public class ResultsDerivedField
{
    /// <summary>
    /// The ids a number or a date is derived into.
    /// </summary>
    public static readonly string[] NumericFields = { "Value" };
    public static readonly string[] DateFields = { "Day", "Month", "Year" };

    public ResultsDerivedField(string fieldId, string value)
    {
        FieldId = fieldId;
        Value = value;
    }

    public string FieldId { get; }

    public string Value { get; }
}
