namespace UiPath.ActionCenterService.Web.Request.DuTelemetry;

/// <summary>
/// Telemetry for one validated value, with the modifications made to it and the page references of
/// added or deleted values.
/// </summary>
public class ValueTelemetry
{
    /// <summary>
    /// Both arrays are stored as given, so null is kept as null.
    /// </summary>
    public ValueTelemetry(string[] modifications, PageReferencesTelemetry[] pageReferences)
    {
        Modifications = modifications;
        PageReferences = pageReferences;
    }

    /// <summary>
    /// Modifications related to added, deleted or modified values
    /// </summary>
    public string[] Modifications { get; set; }

    /// <summary>
    /// Page references related to added or deleted values
    /// </summary>
    public PageReferencesTelemetry[] PageReferences { get; set; }
}
