/*
 * Lists section kinds: vertical, paragraph, header, footer and table, numbered from zero.
 */
namespace UiPath.DocumentProcessing.Contracts.Dom
{
    public enum SectionType
    {
        Vertical,

        Paragraph,

        Header,

        Footer,

        Table
    }
}
