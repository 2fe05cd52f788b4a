namespace UiPath.DocumentProcessing.Contracts.Results;
/// <summary>
/// Identifies the source of the extracted data
/// </summary>
public enum ResultsDataSource
{
    /// <summary>
    /// The value is automatically extracted.
    /// </summary>
    Automatic,

    /// <summary>
    /// The value is manually extracted, using 
    /// the Human in the Loop application.
    /// </summary>
    Manual,

    /// <summary>
    /// The extracted value has been manually changed using
    /// the Human in the Loop application.
    /// </summary>
    ManuallyChanged,

    /// <summary>
    /// The value is defaulted.
    /// </summary>
    Defaulted,

    /// <summary>
    /// The value is received from an external system.
    /// </summary>
    External
}
