/*
 * Holds a named group and the document categories that belong to it, read from taxonomy JSON.
 */
namespace UiPath.DocumentProcessing.Contracts.Taxonomy;

public class DocumentGroup
{
    public string Name { get; set; }

    public string[] Categories { get; set; }
}
