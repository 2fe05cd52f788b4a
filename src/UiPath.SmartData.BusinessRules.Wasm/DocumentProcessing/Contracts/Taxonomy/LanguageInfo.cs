/*
 * Pairs a language name with its code in the taxonomy's list of supported languages.
 */
namespace UiPath.DocumentProcessing.Contracts.Taxonomy;

public class LanguageInfo
{
    public string Name { get; set; }

    public string Code { get; set; }
}
