using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Diagnostics.HealthChecks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UiPath.ActionCenterService.Web.HealthChecks;

/// <summary>
/// Registers the service's health checks with tags and maps them to endpoints, where each
/// endpoint's predicate picks checks by tag. Identity carries the ready and diagnostics tags,
/// Diagnostics only the diagnostics tag. /health/diagnostics uses WriteResponse to return a
/// detailed JSON report, while the other endpoints use the framework's default writer.
/// </summary>
public static class HealthCheckExtensions
{
    private const string RequiredForReadyTag = "RequiredForReady";
    private const string RequiredForLiveTag = "RequiredForLive";
    private const string RequiredForDiagnostics = "RequiredForDiagnostics";

    public static void AddCustomHealthChecks(this IServiceCollection services)
    {
        services.AddHealthChecks()
            .AddCheck<IdentityHealthCheck>("Identity", tags: new[] { RequiredForReadyTag, RequiredForDiagnostics })
            .AddCheck<DiagnosticsHealthCheck>("Diagnostics", tags: new[] { RequiredForDiagnostics });
    }

    public static void UseCustomHealthChecks(this IApplicationBuilder app)
    {
        app.UseEndpoints(endpoints =>
        {
            // The ready endpoint runs the checks tagged for readiness (Identity). The other two
            // filter on RequiredForLiveTag, which no registered check carries, so they run no checks.
            endpoints.MapHealthChecks("/health/ready", new HealthCheckOptions
            {
                Predicate = healthCheck => healthCheck.Tags.Contains(RequiredForReadyTag),
            });
            endpoints.MapHealthChecks("/health/live", new HealthCheckOptions
            {
                Predicate = healthCheck => healthCheck.Tags.Contains(RequiredForLiveTag),
            });
            endpoints.MapHealthChecks("/healthcheck", new HealthCheckOptions
            {
                Predicate = healthCheck => healthCheck.Tags.Contains(RequiredForLiveTag),
            });
            // Runs both Identity and Diagnostics, so this endpoint also depends on reaching the
            // identity server and waits for a round of runtime counters.
            endpoints.MapHealthChecks("/health/diagnostics", new HealthCheckOptions()
            {
                Predicate = healthCheck => healthCheck.Tags.Contains(RequiredForDiagnostics),
                ResponseWriter = WriteResponse,
            });
        });
    }

    /// <summary>
    /// Builds JSON of the form {status, results: {checkName: {status, description, duration,
    /// data}}}, where the top status is the report's overall status and each check's data entries
    /// become properties of its data object.
    /// </summary>
    private static Task WriteResponse(HttpContext context, HealthReport result)
    {
        context.Response.ContentType = "application/json";
        var json = new JObject(
            new JProperty("status", result.Status.ToString()),
            new JProperty("results", new JObject(result.Entries.Select(pair =>
                new JProperty(pair.Key, new JObject(
                    new JProperty("status", pair.Value.Status.ToString()),
                    new JProperty("description", pair.Value.Description),
                    new JProperty("duration", pair.Value.Duration),
                    new JProperty("data", new JObject(pair.Value.Data.Select(p => new JProperty(p.Key, p.Value))))))))));
        // Indented so the report is readable as returned.
        return context.Response.WriteAsync(json.ToString(Formatting.Indented));
    }
}
