/*
 * Describes one field of a document type as read from taxonomy JSON: its id, name, value type,
 * nested component fields, allowed set values, metadata and default value. It also holds the rule
 * set evaluated for the field.
 */
namespace UiPath.DocumentProcessing.Contracts.Taxonomy;

public class Field
{
    public string FieldId { get; set; }

    public string FieldName { get; set; }

    public bool IsMultiValue { get; set; }

    public FieldType Type { get; set; }

    public string DeriveFieldsFormat { get; set; }

    public Field[] Components { get; set; }

    public string[] SetValues { get; set; }

    public MetadataEntry[] Metadata { get; set; }

    public RuleSet RuleSet { get; set; }

    public string DefaultValue { get; set; }
}
