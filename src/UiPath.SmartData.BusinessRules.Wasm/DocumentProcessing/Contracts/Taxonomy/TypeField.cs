namespace UiPath.DocumentProcessing.Contracts.Taxonomy;

/// <summary>
/// Defines the <see cref="Field" /> that contains the classified type.
/// </summary>
public class TypeField
{
    /// <summary>
    /// Plain record naming the field that holds the classified type.
    /// </summary>
    public string FieldId { get; set; }

    public string FieldName { get; set; }
}
