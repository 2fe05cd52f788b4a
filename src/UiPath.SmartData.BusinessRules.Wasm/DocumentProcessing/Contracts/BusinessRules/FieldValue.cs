namespace UiPath.DocumentProcessing.Contracts.BusinessRules;

/// <summary>
/// One value of a field as the rules see it: its text, which may be missing.
/// </summary>
public class FieldValue
{
    public FieldValue(string value)
    {
        Value = value;
    }

    public string Value { get; }

    /// <summary>
    /// False for a null or empty text.
    /// </summary>
    public bool HasValue(out string value)
    {
        value = Value;
        return !string.IsNullOrEmpty(value);
    }
}
