/*
 * Filters Application Insights request telemetry before it moves down the processor chain. A
 * request that did not fail, and whose name matches an entry in the configured excluded list, is
 * dropped. Every other item is handed to the next processor.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Options;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.DataContracts;

namespace UiPath.ActionCenterService.AppInsightsConfiguration.TelemetryProcessor
{
    public class RequestTelemetryProcessor : ITelemetryProcessor
    {
        private readonly TelemetryProcessorSettings _telemetrySettings;

        private ITelemetryProcessor _next { get; set; }

        public RequestTelemetryProcessor(
            ITelemetryProcessor next,
            IOptions<TelemetryProcessorSettings> telemetrySettings)
        {
            _next = next;
            _telemetrySettings = telemetrySettings.Value;
        }

        /// <summary>
        /// Only RequestTelemetry can be dropped; traces, dependencies and other kinds always go on
        /// to the next processor.
        /// </summary>
        public void Process(ITelemetry item)
        {
            if (item is RequestTelemetry requestTelemetry && SkipReporting(requestTelemetry))
            {
                return;
            }

            _next.Process(item);
        }

        private bool SkipReporting(RequestTelemetry requestTelemetry)
        {
            // A null Success counts as success, so a request with no recorded outcome can still be
            // excluded, while a failed request is always forwarded.
            return (requestTelemetry.Success ?? true) && SkipReportingInternal(requestTelemetry);
        }

        private bool SkipReportingInternal(RequestTelemetry requestTelemetry)
        {
            var allowedDependencies = _telemetrySettings.ExcludedRequestUris;
            // With no list configured, nothing is excluded.
            if (allowedDependencies is null)
            {
                return false;
            }

            // Matching is whole-name and case-insensitive: an entry "GET /health" excludes a
            // request named "get /Health" but not "GET /health/live".
            return allowedDependencies
                .Any(excludedType => string.Compare(requestTelemetry.Name.ToLower(), excludedType, StringComparison.OrdinalIgnoreCase) == 0);
        }
    }
}
