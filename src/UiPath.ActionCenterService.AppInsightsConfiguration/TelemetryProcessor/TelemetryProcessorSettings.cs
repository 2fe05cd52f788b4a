/*
 * Holds the request names that the request telemetry processor drops when they succeed.
 */
namespace UiPath.ActionCenterService.AppInsightsConfiguration.TelemetryProcessor;

public class TelemetryProcessorSettings
{
    public string[] ExcludedRequestUris { get; set; }
}
