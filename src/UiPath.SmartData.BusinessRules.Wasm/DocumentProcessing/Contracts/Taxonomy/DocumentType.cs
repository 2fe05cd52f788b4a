namespace UiPath.DocumentProcessing.Contracts.Taxonomy;

/// <summary>
/// Represents the definition of a document type.
/// </summary>
public class DocumentType
{
    public string DocumentTypeId { get; set; }

    public string Group { get; set; }

    public string Category { get; set; }

    public string Name { get; set; }

    public string OptionalUniqueIdentifier { get; set; }

    public TypeField TypeField { get; set; }

    /// <summary>
    /// Returned as-is by DocumentTaxonomy.GetFields for the matching DocumentTypeId.
    /// </summary>
    public Field[] Fields { get; set; }
}
