using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using NLog;
using UiPath.ActionCenterService.Core;

namespace UiPath.ActionCenterService.Web.Middleware
{
    /// <summary>
    /// Fills the NLog logical context with per-request values so that every log line written
    /// further down the pipeline carries them.
    /// </summary>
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
            // A null value is stored when there is no authenticated user or the token has no "sub"
            // claim.
            MappedDiagnosticsLogicalContext.Set("UserId", httpContext.User.FindFirst("sub")?.Value);
            // These values come from client headers, which also lets LogController set ErrorCode
            // before it logs.
            MappedDiagnosticsLogicalContext.Set("Module", httpContext.Request.Headers["Module"]);
            MappedDiagnosticsLogicalContext.Set("SubModule", httpContext.Request.Headers["SubModule"]);
            MappedDiagnosticsLogicalContext.Set("ErrorCode", httpContext.Request.Headers["ErrorCode"]);

            MappedDiagnosticsLogicalContext.Set("ProductVersion", _configuration.GetValue<string>("ProductVersion"));
            MappedDiagnosticsLogicalContext.Set("ApplicationName", "ActionCenter");

            // Cloud instances take account and tenant from internal headers. Other installations
            // take the tenant from the token's "prt_id" claim.
            if (_configuration.GetValue<bool>("CloudInstance"))
            {
                MappedDiagnosticsLogicalContext.Set("AccountId", httpContext.Request.Headers["X-UiPath-Internal-AccountId"]);
                MappedDiagnosticsLogicalContext.Set("TenantId", httpContext.Request.Headers["X-UiPath-Internal-TenantId"]);
                MappedDiagnosticsLogicalContext.Set("Region", System.Environment.GetEnvironmentVariable(Constants.EnvironmentVariableRegionKey));
                MappedDiagnosticsLogicalContext.Set("ClusterId", _configuration.GetValue<string>("ClusterId"));
            }
            else
            {
                MappedDiagnosticsLogicalContext.Set("TenantId", httpContext.User.FindFirst("prt_id")?.Value);
                MappedDiagnosticsLogicalContext.Set("InstallationType", _configuration.GetValue<string>("InstallationType"));
            }

            // Context is set before calling the next middleware so that the logs of inner
            // middleware and controllers include it.
            await _next(httpContext);
        }
    }
}
