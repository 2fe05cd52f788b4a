namespace UiPath.DocumentProcessing.Contracts.Results;

/// <summary>
/// Represents common constants used by Results.
/// </summary>
public static class ResultConstants
{
    /// <summary>
    /// Negative sentinel marking a confidence that is not known.
    /// </summary>
    public const float UnknownConfidence = -1.0F;
    public const float UnknownOcrConfidence = -1.0F;
}
