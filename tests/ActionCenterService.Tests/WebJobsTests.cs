/*
 * Drives each web job through the hosted service: health probes, sign-in, client logs, client and
 * document telemetry, proxying to the ServiceUrl and fetching the installation id. Requests go in
 * through ServiceFactory.Client, and what the service sends out is read back from FakeServers,
 * CapturingChannel and the NLog memory target. One fixture serves every test here, so an Upstream
 * answer, recorded requests and telemetry persist into later tests.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.ApplicationInsights.DataContracts;
using Xunit;

namespace ActionCenterService.Tests;

/// <summary>
/// One test a job of the web service, through the service as Startup joins it.
/// </summary>
public class WebJobsTests : IClassFixture<ServiceFactory>
{
    private readonly ServiceFactory _service;

    public WebJobsTests(ServiceFactory service)
    {
        _service = service;
        // Reset for each test because the InstallationId test clears the variable and the service
        // then writes its fetched value into it.
        Environment.SetEnvironmentVariable("InstallationId", "installed-before");
    }

    /// <summary>
    /// Sent as application/json; charset=utf-8, the content type the proxy test expects to see
    /// forwarded.
    /// </summary>
    private static StringContent Json(string json) => new(json, Encoding.UTF8, "application/json");

    [Fact]
    public async Task Health_AnswersRootProbesAndDiagnostics()
    {
        var client = _service.Client();
        var signedIn = _service.Client(ServiceFactory.Token());

        var root = JsonDocument.Parse(await client.GetStringAsync("/")).RootElement;
        Assert.Equal("Action Center Service Running Successfully", root.GetProperty("message").GetString());
        Assert.Equal("Healthy", await client.GetStringAsync("/health/ready"));
        // Received holds every call this fixture has sent, so a discovery fetch at any earlier
        // point also satisfies this.
        Assert.Contains(_service.Servers.Received, r => r.Request.RequestUri!.AbsoluteUri == "https://idp.test/identity_/.well-known/openid-configuration");
        Assert.Equal("Healthy", await client.GetStringAsync("/health/live"));
        Assert.Equal("Healthy", await signedIn.GetStringAsync("/healthcheck"));

        var diagnostics = JsonDocument.Parse(await signedIn.GetStringAsync("/health/diagnostics")).RootElement;
        // FakeServers answers the discovery document and the Identity check reports Healthy;
        // Diagnostics has to report at least one data entry.
        Assert.Equal("Healthy", diagnostics.GetProperty("results").GetProperty("Identity").GetProperty("status").GetString());
        Assert.NotEmpty(diagnostics.GetProperty("results").GetProperty("Diagnostics").GetProperty("data").EnumerateObject());
    }

    [Fact]
    public async Task SignIn_AcceptsTheIdentityServersTokenAndAnswersJsonErrorsOtherwise()
    {
        var accepted = await _service.Client(ServiceFactory.Token()).GetAsync("/Feature/features");
        Assert.Equal(HttpStatusCode.OK, accepted.StatusCode);

        // No Authorization header at all gives 401001 with a message that differs from the one for
        // a bad signature.
        var missing = await _service.Client().GetAsync("/Feature/features");
        Assert.Equal(HttpStatusCode.Unauthorized, missing.StatusCode);
        var error = JsonDocument.Parse(await missing.Content.ReadAsStringAsync()).RootElement.GetProperty("Error");
        Assert.Equal(401001, error.GetProperty("Code").GetInt32());
        Assert.Equal("User is unauthenticated. No authorization token was found", error.GetProperty("Message").GetString());
    }

    [Fact]
    public async Task ClientLog_IsWrittenAtItsLevelWithTheRequestContext()
    {
        var client = _service.Client(ServiceFactory.Token(), new System.Collections.Generic.Dictionary<string, string> { ["Module"] = "Tasks" });

        var response = await client.PostAsync("/Log", Json("{\"LogLevel\":\"Warning\",\"Log\":\"client says hi\",\"ErrorCode\":42}"));

        Assert.Equal(HttpStatusCode.NoContent, response.StatusCode);
        // WARN comes from the posted level, UserId from the token's sub, TenantId from its prt_id
        // and Module from the request header, in quotes; the exception field stays empty.
        Assert.Contains("WARN|client says hi||UserId=user-1|TenantId=tenant-1|Module=\"Tasks\"", ServiceFactory.Log.Logs);
    }

    [Fact]
    public async Task ClientTelemetry_IsTrackedWithRequestDetails()
    {
        var response = await _service.Client(ServiceFactory.Token()).PostAsync("/Telemetry",
            Json("{\"EventName\":\"TaskOpened\",\"TelemetryEventContext\":{\"TaskId\":5,\"BrowserEngine\":\"Blink\"}}"));

        Assert.Equal(HttpStatusCode.NoContent, response.StatusCode);
        // Besides the posted event, a Telemetry.On event is tracked too.
        Assert.Contains(_service.Telemetry.Items, i => i is EventTelemetry { Name: "Telemetry.On" });
        var tracked = _service.Telemetry.Items.OfType<EventTelemetry>().Single(e => e.Name == "TaskOpened");
        // Context values become string properties: the number 5 is stored as "5".
        Assert.Equal("5", tracked.Properties["TaskId"]);
        Assert.Equal("Blink", tracked.Properties["BrowserEngine"]);
        // Global properties come from the token and a fixed application name, not from the posted
        // body.
        Assert.Equal("user-1", tracked.Context.GlobalProperties["LocalUserId"]);
        Assert.Equal("tenant-1", tracked.Context.GlobalProperties["TenantId"]);
        Assert.Equal("UiPath.ActionCenter", tracked.Context.GlobalProperties["ApplicationName"]);
    }

    [Fact]
    public async Task DocumentTelemetry_IsMappedAndTrackedWithNestedValuesAsJson()
    {
        var response = await _service.Client(ServiceFactory.Token()).PostAsync("/DuTelemetry", Json("""
            {"EventName":"DuValidated","DuTelemetryEventContext":{"PageCount":3,"ActionCenterTaskId":"t-9",
             "FieldConnection":{"Name":"Total","Type":"Number","Resource":"invoice","Confidence":0.5,"OcrConfidence":0.75},
             "ValuesChanged":[{"Id":"Total","Count":2}]}}
            """));

        Assert.Equal(HttpStatusCode.NoContent, response.StatusCode);
        var tracked = _service.Telemetry.Items.OfType<EventTelemetry>().Single(e => e.Name == "DuValidated");
        Assert.Equal("3", tracked.Properties["PageCount"]);
        Assert.Equal("t-9", tracked.Properties["ActionCenterTaskId"]);
        // Nested objects and arrays are stored as compact JSON text, keeping the posted field
        // order.
        Assert.Equal("{\"Name\":\"Total\",\"Type\":\"Number\",\"Resource\":\"invoice\",\"Confidence\":0.5,\"OcrConfidence\":0.75}", tracked.Properties["FieldConnection"]);
        Assert.Equal("[{\"Id\":\"Total\",\"Count\":2}]", tracked.Properties["ValuesChanged"]);
    }

    [Fact]
    public async Task Proxy_ForwardsToServiceUrlWithOnlyTheKeptHeaders()
    {
        _service.Servers.Upstream = request => new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("{\"stored\":true}") };
        var client = _service.Client(ServiceFactory.Token(), new System.Collections.Generic.Dictionary<string, string>
        {
            ["X-UIPATH-TenantName"] = "default",
            ["X-UiPath-Internal-ServiceType"] = "portal",
            ["Module"] = "Tasks",
        });

        var response = await client.PutAsync("/Orchestrator/odata/Tasks(1)?expand=all", Json("{\"Title\":\"Pay\"}"));

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Equal("{\"stored\":true}", await response.Content.ReadAsStringAsync());
        var (forwarded, body) = _service.Servers.Last("Tasks(1)");
        Assert.Equal(HttpMethod.Put, forwarded.Method);
        Assert.Equal("http://upstream.test/odata/Tasks(1)?expand=all", forwarded.RequestUri!.AbsoluteUri);
        Assert.Equal("{\"Title\":\"Pay\"}", body);
        Assert.Equal("application/json; charset=utf-8", forwarded.Content!.Headers.ContentType!.ToString());
        // Of the headers sent, only Authorization and the tenant name header are forwarded; the
        // service type and Module headers are dropped.
        Assert.Equal(new[] { "Authorization", "X-UIPATH-TenantName" }, forwarded.Headers.Select(h => h.Key).OrderBy(k => k));
    }

    [Fact]
    public async Task Proxy_FlagsUpstreamErrorsAsAlreadyLogged()
    {
        _service.Servers.Upstream = request => new HttpResponseMessage(HttpStatusCode.NotFound) { Content = new StringContent("{\"message\":\"Task not found\",\"errorCode\":1002}") };

        var response = await _service.Client(ServiceFactory.Token()).GetAsync("/Orchestrator/odata/Tasks(404)");

        Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
        // Status and body pass through unchanged, and the skip-log header goes with them because
        // the service has already logged the error as an OrchestratorException carrying the body's
        // message.
        Assert.Equal("1", response.Headers.GetValues("X-Orchestrator-Skip-Error-Log").Single());
        Assert.Equal("{\"message\":\"Task not found\",\"errorCode\":1002}", await response.Content.ReadAsStringAsync());
        Assert.Contains(ServiceFactory.Log.Logs, line => line.StartsWith("ERROR|Task not found|UiPath.ActionCenterService.Application.Exceptions.OrchestratorException"));
    }

    [Fact]
    public async Task InstallationId_IsFetchedOnceFromWebSettingsAndCarriedByTelemetry()
    {
        // Cleared, so the service has no installation id and must ask the upstream web settings
        // for it.
        Environment.SetEnvironmentVariable("InstallationId", null);
        // Keys and Values are parallel arrays: InstallationId is Keys[1], so its value is
        // Values[1], install-42. This answer goes to every upstream call from here on.
        _service.Servers.Upstream = request => new HttpResponseMessage(HttpStatusCode.OK)
        {
            Content = new StringContent("{\"Keys\":[\"Other\",\"InstallationId\"],\"Values\":[\"x\",\"install-42\"]}"),
        };
        var client = _service.Client(ServiceFactory.Token());

        await client.PostAsync("/Telemetry", Json("{\"EventName\":\"First\",\"TelemetryEventContext\":{}}"));
        await client.PostAsync("/Telemetry", Json("{\"EventName\":\"Second\",\"TelemetryEventContext\":{}}"));

        Assert.Equal("install-42", Environment.GetEnvironmentVariable("InstallationId"));
        // One fetch for two posts, since the first stores the id in the environment variable;
        // Assert.Single counts everything this fixture received, earlier tests in the class
        // included.
        Assert.Single(_service.Servers.Received, r => r.Request.RequestUri!.AbsoluteUri == "http://upstream.test/odata/Settings/UiPath.Server.Configuration.OData.GetWebSettings");
        var second = _service.Telemetry.Items.OfType<EventTelemetry>().Single(e => e.Name == "Second");
        Assert.Equal("install-42", second.Context.GlobalProperties["OrchestratorInstallationId"]);
    }
}
