using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using UiPath.ActionCenterService.Core;

namespace UiPath.ActionCenterService.Web.Extensions
{
    public static class CorsExtensions
    {
        public static IServiceCollection AddCustomCors(this IServiceCollection services, IConfiguration configuration)
        {
            // AcceptedRootUrls is a comma-separated list of origins, and empty entries are
            // dropped; without the setting no origin is allowed. Entries are not trimmed, so spaces
            // after commas stay part of the origin.
            var origins = configuration.GetValue<string>(Constants.AcceptedRootUrlsConfigKey)?.Split(',', System.StringSplitOptions.RemoveEmptyEntries) ?? System.Array.Empty<string>();

            return services.AddCors(options =>
            {
                options.AddDefaultPolicy(builder => builder.SetIsOriginAllowedToAllowWildcardSubdomains().WithOrigins(origins).AllowAnyHeader().AllowAnyMethod().AllowCredentials());
            });
        }
    }
}
