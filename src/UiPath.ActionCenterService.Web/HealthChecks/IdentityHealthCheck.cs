/*
 * Checks the identity server by fetching its OpenID discovery document with the named client
 * IdentityServerTokenClient: a success status gives Healthy, any other status gives Unhealthy with
 * the status code and response body in the description.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using UiPath.ActionCenterService.Core;

namespace UiPath.ActionCenterService.Web.HealthChecks;

public class IdentityHealthCheck : IHealthCheck
{
    private readonly IHttpClientFactory _httpClientFactory;
    private readonly string _identityServerAuthority;

    /// <summary>
    /// Starts with a slash, so combining it with the authority replaces the authority's own path:
    /// an authority ending in /sub/ loses /sub/, keeping only scheme, host and port.
    /// </summary>
    private const string WellKnownConfiguration = "/identity_/.well-known/openid-configuration";

    public IdentityHealthCheck(IConfiguration configuration, IHttpClientFactory httpClientFactory)
    {
        _httpClientFactory = httpClientFactory;
        _identityServerAuthority = configuration.GetValue<string>(Constants.IDPUrlConfigKey);
    }

    public async Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = default)
    {
        var uri = new Uri(new Uri(_identityServerAuthority), WellKnownConfiguration).ToString();

        using var httpClient = _httpClientFactory.CreateClient("IdentityServerTokenClient");
        var response = await httpClient.GetAsync(uri, cancellationToken);
        if (response.IsSuccessStatusCode)
        {
            return new HealthCheckResult(HealthStatus.Healthy);
        }

        var content = await response.Content.ReadAsStringAsync();
        return new HealthCheckResult(HealthStatus.Unhealthy, description: $"Identity server did not respond with success status code, but with {response.StatusCode}: {content}");
    }
}
