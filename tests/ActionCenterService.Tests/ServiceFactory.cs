/*
 * Hosts the service in memory and swaps what leaves the process. Settings are a dictionary laid
 * over on-premises defaults, and JWT validation trusts a fixed issuer and a static key that Token
 * also signs with. Every IHttpClientFactory client sends through FakeServers, and telemetry lands
 * in CapturingChannel. The NLog target and the environment variables the tests set are shared by
 * the whole process; the assembly attribute below runs the tests one at a time.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;
using NLog;
using NLog.Targets;
using UiPath.ActionCenterService.Web;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ActionCenterService.Tests;

/// <summary>
/// The service as Startup joins it, with only the host's parts replaced: the identity server's
/// signing key, the outside servers behind the HttpClients, and the telemetry channel.
/// </summary>
public class ServiceFactory : WebApplicationFactory<Program>
{
    public const string IdpUrl = "https://idp.test/identity_";
    public const string ServiceUrl = "http://upstream.test";
    /// <summary>
    /// Static, so every factory and every token from Token share one key, and it is the only
    /// signing key JWT validation is given.
    /// </summary>
    private static readonly RsaSecurityKey SigningKey = new(RSA.Create(2048)) { KeyId = "test" };

    private readonly Dictionary<string, string> _settings;

    public ServiceFactory()
        : this(null)
    {
    }

    /// <summary>
    /// Callers' settings are copied over the defaults, so a key given here replaces the default;
    /// null adds nothing.
    /// </summary>
    protected ServiceFactory(Dictionary<string, string> settings)
    {
        _settings = new Dictionary<string, string>
        {
            ["IDPUrl"] = IdpUrl,
            ["ServiceUrl"] = ServiceUrl,
            ["PlatformUrl"] = ServiceUrl,
            ["LdClientInitializationTime"] = "0",
        };
        foreach (var setting in settings ?? new())
        {
            _settings[setting.Key] = setting.Value;
        }
    }

    public FakeServers Servers { get; } = new();

    public CapturingChannel Telemetry { get; } = new();

    public static MemoryTarget Log { get; } = CreateLog();

    private static MemoryTarget CreateLog()
    {
        // Level, message and exception go between bars, then the request's UserId, TenantId and
        // Module, e.g. WARN|client says hi||UserId=user-1|TenantId=tenant-1|Module="Tasks".
        var target = new MemoryTarget("memory") { Layout = "${level:uppercase=true}|${message}|${exception:format=tostring}|UserId=${mdlc:UserId}|TenantId=${mdlc:TenantId}|Module=${mdlc:Module}" };
        var config = new NLog.Config.LoggingConfiguration();
        config.AddRule(NLog.LogLevel.Trace, NLog.LogLevel.Fatal, target, "UiPath.*");
        // Replaces NLog's global configuration: only loggers named UiPath.*, at every level, write
        // to this target.
        LogManager.Configuration = config;
        return target;
    }

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        // Touching Log makes sure its static initializer has run, so NLog is configured before the
        // host starts logging.
        _ = Log;
        builder.ConfigureAppConfiguration((_, configuration) => configuration.AddInMemoryCollection(_settings));
        builder.ConfigureTestServices(services =>
        {
            // With Configuration set, JwtBearer uses this issuer and key as given instead of
            // fetching them from the identity server.
            services.Configure<JwtBearerOptions>(JwtBearerDefaults.AuthenticationScheme, options =>
                options.Configuration = new OpenIdConnectConfiguration { Issuer = IdpUrl, SigningKeys = { SigningKey } });
            // Applies to every named client, so each outbound call the service makes through
            // IHttpClientFactory ends at this one FakeServers instance.
            services.ConfigureAll<HttpClientFactoryOptions>(options =>
                options.HttpMessageHandlerBuilderActions.Add(handlerBuilder => handlerBuilder.PrimaryHandler = Servers));
            services.AddSingleton<ITelemetryChannel>(Telemetry);
        });
    }

    public static string Token(string scope = "BusinessUserPortalProxyApi", string account = "tenant-1", SecurityKey key = null)
    {
        var claims = new Dictionary<string, object>
        {
            ["sub"] = "user-1",
            ["prt_id"] = account,
            ["first_name"] = "Ann",
            ["last_name"] = "Lee",
            ["email"] = "ann@example.com",
        };
        if (scope != null)
        {
            claims["scope"] = scope;
        }

        // Signed RS256 and valid for ten minutes; key lets a test sign with a key the service
        // doesn't trust.
        return new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
        {
            Issuer = IdpUrl,
            Claims = claims,
            Expires = DateTime.UtcNow.AddMinutes(10),
            SigningCredentials = new SigningCredentials(key ?? SigningKey, SecurityAlgorithms.RsaSha256),
        });
    }

    public HttpClient Client(string token = null, IDictionary<string, string> headers = null)
    {
        var client = CreateClient();
        if (token != null)
        {
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }

        foreach (var header in headers ?? new Dictionary<string, string>())
        {
            // TryAddWithoutValidation adds the values without the parsing HttpClient applies to
            // known headers.
            client.DefaultRequestHeaders.TryAddWithoutValidation(header.Key, header.Value);
        }

        return client;
    }

    /// <summary>
    /// ServiceUrl equals the PlatformUrl setting, so the proxy accepts it; the account header has
    /// to match the token's prt_id.
    /// </summary>
    public static Dictionary<string, string> CloudHeaders(string account = "tenant-1") => new()
    {
        ["X-UiPath-Internal-AccountId"] = account,
        ["X-UiPath-Internal-TenantId"] = "t-1",
        ["X-UiPath-Internal-AccountName"] = "acme",
        ["X-UiPath-Internal-TenantName"] = "default",
        ["ServiceUrl"] = ServiceUrl,
    };
}

/// <summary>
/// The outside servers the service reaches through its HttpClients: the identity server's
/// discovery document and the upstream server, whose answer each test sets.
/// </summary>
public sealed class FakeServers : HttpMessageHandler
{
    public ConcurrentQueue<(HttpRequestMessage Request, string Body)> Received { get; } = new();

    public Func<HttpRequestMessage, HttpResponseMessage> Upstream { get; set; } = _ => new HttpResponseMessage(HttpStatusCode.OK);

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        // The body is read into a string before recording, so tests can compare it without reading
        // the content again.
        var body = request.Content == null ? null : await request.Content.ReadAsStringAsync(cancellationToken);
        Received.Enqueue((request, body));
        // Calls to idp.test get a discovery document holding only the issuer; all others go to
        // Upstream, an empty 200 unless a test sets it, and it isn't reset between tests sharing a
        // fixture.
        if (request.RequestUri!.Host == "idp.test")
        {
            return new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("{\"issuer\":\"" + ServiceFactory.IdpUrl + "\"}") };
        }

        return Upstream(request);
    }

    /// <summary>
    /// Most recent recorded request whose URL contains pathPart; Enumerable.Last throws when none
    /// does.
    /// </summary>
    public (HttpRequestMessage Request, string Body) Last(string pathPart) =>
        Received.Last(r => r.Request.RequestUri!.AbsoluteUri.Contains(pathPart));
}

public sealed class CapturingChannel : ITelemetryChannel
{
    public ConcurrentQueue<ITelemetry> Items { get; } = new();

    public bool? DeveloperMode { get; set; }

    public string EndpointAddress { get; set; }

    public void Send(ITelemetry item) => Items.Enqueue(item);

    /// <summary>
    /// Flush and Dispose do nothing, so items sent stay in Items for the tests to read.
    /// </summary>
    public void Flush()
    {
    }

    public void Dispose()
    {
    }
}
