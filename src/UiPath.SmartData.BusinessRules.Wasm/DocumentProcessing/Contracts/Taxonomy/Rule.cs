namespace UiPath.DocumentProcessing.Contracts.Taxonomy;

/// <summary>
/// Represents a business rule used to validate a field.
/// </summary>
public class Rule
{
    public string Name { get; set; }

    /// <summary>
    /// Enum values are read and written as names by SerializationHelper's string enum converter.
    /// </summary>
    public RuleType Type { get; set; }

    public LogicalOperator LogicalOperator { get; set; }

    public ComparisonOperator ComparisonOperator { get; set; }

    public string Expression { get; set; }

    public string[] SetValues { get; set; }
}
