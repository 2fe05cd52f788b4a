using UiPath.DocumentProcessing.Contracts.Taxonomy;

namespace UiPath.DocumentProcessing.Contracts.BusinessRules;

/// <summary>
/// Whether one value passed one rule.
/// </summary>
public class RuleResult
{
    public RuleResult(Rule rule, bool isValid)
    {
        Rule = rule;
        IsValid = isValid;
    }

    public Rule Rule { get; }

    public bool IsValid { get; }
}
