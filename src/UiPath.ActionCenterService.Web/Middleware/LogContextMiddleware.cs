/*
 * Fills NLog's MappedDiagnosticsLogicalContext with per-request values before calling the rest of
 * the pipeline, so log entries written later in that async flow carry them: user id from the
 * token, module, submodule and error code headers, product version and application name. Cloud
 * instances add account and tenant ids from headers, the region from an environment variable and
 * the cluster id from configuration; other installations take the tenant id from the partition-id
 * claim and add the installation type.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using NLog;
using UiPath.ActionCenterService.Core;

namespace UiPath.ActionCenterService.Web.Middleware
{
    public class LogContextMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly IConfiguration _configuration;

        public LogContextMiddleware(RequestDelegate next, IConfiguration configuration)
        {
            _next = next;
            _configuration = configuration;
        }

        public async Task InvokeAsync(HttpContext httpContext)
        {
            // FindFirst returns null when the claim is absent, so a request without it stores
            // null.
            MappedDiagnosticsLogicalContext.Set(Constants.LogPropertyUserId, httpContext.User.FindFirst(Constants.UserIdClaim)?.Value);
            MappedDiagnosticsLogicalContext.Set(Constants.ModuleHeader, httpContext.Request.Headers[Constants.ModuleHeader]);
            MappedDiagnosticsLogicalContext.Set(Constants.SubModuleHeader, httpContext.Request.Headers[Constants.SubModuleHeader]);
            MappedDiagnosticsLogicalContext.Set(Constants.ErrorCode, httpContext.Request.Headers[Constants.ErrorCode]);

            MappedDiagnosticsLogicalContext.Set(Constants.ProductVersionConfigKey, _configuration.GetValue<string>(Constants.ProductVersionConfigKey));
            MappedDiagnosticsLogicalContext.Set(Constants.ApplicationNameKey, Constants.ApplicationNameValue);

            // GetValue<bool> yields false when the key is missing, which selects the non-cloud
            // branch.
            if (_configuration.GetValue<bool>(Constants.CloudInstanceConfigKey))
            {
                MappedDiagnosticsLogicalContext.Set(Constants.LogPropertyAccountId, httpContext.Request.Headers[Constants.AccountIdHeader]);
                MappedDiagnosticsLogicalContext.Set(Constants.LogPropertyTenantId, httpContext.Request.Headers[Constants.TenantIdHeader]);
                MappedDiagnosticsLogicalContext.Set(Constants.LogPropertyRegion, System.Environment.GetEnvironmentVariable(Constants.EnvironmentVariableRegionKey));
                MappedDiagnosticsLogicalContext.Set(Constants.ClusterId, _configuration.GetValue<string>(Constants.ClusterId));
            }
            else
            {
                MappedDiagnosticsLogicalContext.Set(Constants.LogPropertyTenantId, httpContext.User.FindFirst(Constants.PartitionIdClaim)?.Value);
                MappedDiagnosticsLogicalContext.Set(Constants.InstallationTypeKey, _configuration.GetValue<string>(Constants.InstallationTypeKey));
            }

            await _next(httpContext);
        }
    }
}
