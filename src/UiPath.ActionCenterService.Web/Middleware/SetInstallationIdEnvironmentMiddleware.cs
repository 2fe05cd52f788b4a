/*
 * Ensures the process environment holds an installation id before each request continues. When the
 * variable is unset or empty, the id is fetched from the orchestrator service and stored unless it
 * is empty or equals the caller's partition-id claim; once stored, later requests skip the fetch
 * because environment variables are process-wide.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using UiPath.ActionCenterService.Application.Interfaces;
using UiPath.ActionCenterService.Core;

namespace UiPath.ActionCenterService.Web.Middleware
{

    /// <summary>
    /// Set InstallationId on Environment level until tenant level will be ready
    /// </summary>
    public class SetInstallationIdEnvironmentMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly IConfiguration _configuration;

        public SetInstallationIdEnvironmentMiddleware(RequestDelegate next, IConfiguration configuration)
        {
            _next = next;
            _configuration = configuration;
        }

        /// <summary>
        /// IOrchestratorService arrives per call instead of through the constructor, since
        /// convention-based middleware is built once and scoped services must come through
        /// InvokeAsync. A null context returns without calling the next middleware.
        /// </summary>
        public async Task InvokeAsync(HttpContext context, IOrchestratorService orchestratorService)
        {
            if(context == null)
            {
                return;
            }
            var installationId = Environment.GetEnvironmentVariable(Constants.InstallationIdConfigKey);
            if (string.IsNullOrEmpty(installationId))
            {
                await GetAndSetInstallationIdAsync(context, orchestratorService);
            }

            await _next(context);
        }

        private async Task GetAndSetInstallationIdAsync(HttpContext context, IOrchestratorService orchestratorService)
        {
            var installationId = await orchestratorService.FetchInstallationIdAsync();
            if (!string.IsNullOrEmpty(installationId))
            {
                if(!installationId.Equals(context.User.FindFirst(Constants.PartitionIdClaim)?.Value))
                    Environment.SetEnvironmentVariable(Constants.InstallationIdConfigKey, installationId);
            }
        }
    }
}
