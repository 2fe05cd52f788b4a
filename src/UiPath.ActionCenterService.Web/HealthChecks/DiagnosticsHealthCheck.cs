/*
 * Reports runtime counters as health-check data: a fresh listener with a 1-second interval is
 * created per check and awaited until a counter round arrives or the wait times out; the status is
 * Healthy either way.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Diagnostics.HealthChecks;

namespace UiPath.ActionCenterService.Web.HealthChecks;

public class DiagnosticsHealthCheck : IHealthCheck
{
    public async Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = default)
    {
        using var diagnostics = new DiagnosticsEventListener(1);

        await diagnostics.WaitForDataAsync(cancellationToken);
        // The dictionary is copied while the listener is alive; the listener is disposed when the
        // method returns.
        return new HealthCheckResult(HealthStatus.Healthy, data: diagnostics.CollectedData.ToDictionary(k => k.Key, k => (object)k.Value));
    }
}
