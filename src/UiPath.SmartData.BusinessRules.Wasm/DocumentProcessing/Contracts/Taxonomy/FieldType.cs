/*
 * Lists taxonomy field kinds with explicit numbers; 8 has no member and Table is 9.
 */
namespace UiPath.DocumentProcessing.Contracts.Taxonomy;

public enum FieldType
{
    Text = 0,
    Number = 1,
    Date = 2,
    Name = 3,
    Address = 4,
    Keyword = 5,
    Set = 6,
    Boolean = 7,
    Table = 9,
    Internal = 10
}
