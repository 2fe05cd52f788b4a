using System;
using System.ComponentModel;
using System.Linq;

namespace UiPath.DocumentProcessing.Contracts.Taxonomy;

#nullable enable

/// <summary>
/// Document taxonomy represents the information used to drive the application workflow.
/// </summary>
public class DocumentTaxonomy
{

    /// <summary>
    /// Gets or sets the data contract version.
    /// </summary>
    /// <value>The version of the taxonomy.</value>
    [DefaultValue(DocumentTaxonomyVersion.CurrentSchemaVersion)] public string DataContractVersion { get; set; }

    /// <summary>
    /// Gets the document types.
    /// </summary>
    /// <value>A list of supported document types</value>
    public DocumentType[] DocumentTypes { get; set; }

    /// <summary>
    /// Gets or sets the groups.
    /// </summary>
    /// <value>A list of defined groups</value>
    public DocumentGroup[] Groups { get; set; }

    /// <summary>
    /// Gets the languages.
    /// </summary>
    /// <value>The languages supported by the returned results.</value>
    public LanguageInfo[] SupportedLanguages { get; set; }

    /// <summary>
    /// DefaultValue is only metadata and the serializer ignores it, so the version is assigned
    /// here; a JSON value overwrites it.
    /// </summary>
    public DocumentTaxonomy()
    {
        DataContractVersion = DocumentTaxonomyVersion.CurrentSchemaVersion;
    }

    /// <summary>
    /// Returns a list of fields that define a given document type 
    /// </summary>
    /// <param name="documentTypeId">The specified document type identifier.</param>
    /// <returns>An array containing the fields defined by the document type.</returns>
    /// <exception cref="ArgumentException">Argument can't be null or empty;documentTypeId</exception>
    public Field[] GetFields(string documentTypeId)
    {
        // Null or empty id throws instead of returning no fields.
        if (string.IsNullOrEmpty(documentTypeId))
        {
            throw new ArgumentException("Argument can't be null or empty", nameof(documentTypeId));
        }

        // DocumentTypes must be set; with duplicate ids the first match wins.
        var docType = DocumentTypes.FirstOrDefault(dt => dt.DocumentTypeId == documentTypeId);
        if (docType == null)
        {
            // An unknown id gives an empty array rather than an exception.
            return Array.Empty<Field>();
        }

        // Returns the type's own array, not a copy; null if the JSON omitted Fields.
        return docType.Fields;
    }

    /// <summary>
    /// Serializes this instance into a JSON string.
    /// </summary>
    /// <returns>The serialized JSON string.</returns>
    public string Serialize()
    {
        return SerializationHelper.Serialize(this);
    }

    /// <summary>
    /// Deserializes the specified JSON string.
    /// </summary>
    /// <param name="jsonString">A JSON string representing the taxonomy.</param>
    /// <returns>A <see cref="DocumentTaxonomy"/> instance.</returns>
    public static DocumentTaxonomy Deserialize(string jsonString)
    {
        // A null string throws ArgumentNullException.
        return SerializationHelper.Deserialize<DocumentTaxonomy>(jsonString);
    }
}
