/*
 * Holds one key and value pair in a field's metadata, read from taxonomy JSON.
 */
namespace UiPath.DocumentProcessing.Contracts.Taxonomy;

public class MetadataEntry
{
    public string Key { get; set; }
    public string Value { get; set; }
}
