namespace UiPath.DocumentProcessing.Contracts.Taxonomy;

/// <summary>
/// Values start at 1, so an unset value 0 names no operator.
/// </summary>
public enum ComparisonOperator
{
    /// <summary>
    /// Equals to
    /// </summary>
    Equals = 1,

    /// <summary>
    /// Not Equals to
    /// </summary>
    NotEquals = 2,

    /// <summary>
    /// Greater than
    /// </summary>
    Greater = 3,

    /// <summary>
    /// Less than
    /// </summary>
    Less = 4,

    /// <summary>
    /// Greater than or equal
    /// </summary>
    GreaterOrEqual = 5,

    /// <summary>
    /// Less than or equal
    /// </summary>
    LessOrEqual = 6
}
