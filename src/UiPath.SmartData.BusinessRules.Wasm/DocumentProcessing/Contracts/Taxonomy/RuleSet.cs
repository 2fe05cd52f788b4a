/*
 * Groups a field's rules under a single criticality level read from taxonomy JSON.
 */
namespace UiPath.DocumentProcessing.Contracts.Taxonomy;

public class RuleSet
{
    public Criticality Criticality { get; set; }

    public Rule[] Rules { get; set; }
}
