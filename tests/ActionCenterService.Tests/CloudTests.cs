/*
 * Runs the service as a cloud instance and checks the parts that depend on it: feature answers
 * from LaunchDarkly, the header checks, the ServiceUrl platform check on the proxy and the account
 * check against the token. CloudServiceFactory lays cloud settings over ServiceFactory's and names
 * a flags file through an environment variable before the host is built. Each test then sends
 * requests through a client that carries a signed token and CloudHeaders, trimmed or changed for
 * its case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

namespace ActionCenterService.Tests;

/// <summary>
/// The service as a cloud instance, its LaunchDarkly flags read from a flags file.
/// </summary>
public sealed class CloudServiceFactory : ServiceFactory
{
    public CloudServiceFactory()
        : base(new Dictionary<string, string>
        {
            ["CloudInstance"] = "true", ["LaunchDarklySdkKey:ActionCenter"] = "sdk-test", ["LaunchDarklySdkKey:Other"] = "sdk-not-in-the-file",
            // Both default to true: Archive's flag is missing from the file, Other's client never initializes.
            ["Features:Extra:Archive:FeatureFlagKey"] = "archive", ["Features:Extra:Archive:LaunchDarklyProjectName"] = "ActionCenter", ["Features:Extra:Archive:DefaultValue"] = "true",
            ["Features:Extra:Thing:FeatureFlagKey"] = "thing", ["Features:Extra:Thing:LaunchDarklyProjectName"] = "Other", ["Features:Extra:Thing:DefaultValue"] = "true",
        })
    {
        var flags = Path.Combine(AppContext.BaseDirectory, "flags.json");
        // The file's top-level key is the SDK key set for the ActionCenter project above, so only
        // that project's client finds flags here, and bulk-complete and task-reassign are the only
        // flags it holds.
        File.WriteAllText(flags, "{\"sdk-test\":{\"bulk-complete\":true,\"task-reassign\":false}}");
        // Set in the constructor because xUnit builds the class fixture before the first test,
        // while the host is built later, on the first CreateClient; the variable is process-wide
        // and stays set afterwards.
        Environment.SetEnvironmentVariable("LAUNCHDARKLY_FLAGS_FILE", flags);
    }
}

public class CloudTests : IClassFixture<CloudServiceFactory>
{
    private readonly CloudServiceFactory _service;

    public CloudTests(CloudServiceFactory service)
    {
        _service = service;
        // xUnit makes a new CloudTests for each test, so every test starts with InstallationId set
        // again, whatever an earlier test in the process left there.
        Environment.SetEnvironmentVariable("InstallationId", "installed-before");
    }

    /// <summary>
    /// Service errors come back as {"Error":{"Code":..,"Message":..}}; this returns the inner
    /// object.
    /// </summary>
    private static async Task<JsonElement> Error(HttpResponseMessage response) =>
        JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.GetProperty("Error");

    /// <summary>
    /// Flattens the feature array into name=value pairs in response order, with bool.ToString's
    /// capitalised True and False, e.g. "BulkComplete=True,TaskReassign=False".
    /// </summary>
    private static string Features(string json) => string.Join(",", JsonDocument.Parse(json).RootElement.EnumerateArray()
        .Select(f => f.GetProperty("featureName").GetString() + "=" + f.GetProperty("isFeatureEnabled").GetBoolean()));

    [Fact]
    public async Task FeatureFlags_AnswerFromLaunchDarklyWhereTheFeatureNamesAProjectElseTheDefault()
    {
        var client = _service.Client(ServiceFactory.Token(), ServiceFactory.CloudHeaders());

        Assert.Equal("{\"isFeatureEnabled\":true}", await client.GetStringAsync("/Feature/isFeatureEnabled/BulkComplete"));
        Assert.Equal("{\"isFeatureEnabled\":false}", await client.GetStringAsync("/Feature/isFeatureEnabled/NoSuchFeature"));
        // BulkComplete and TaskReassign come from the flags file, Archive and Thing from their
        // DefaultValue, and the test pins the order of the whole list.
        Assert.Equal("BulkComplete=True,TaskReassign=False,BusinessRules=False,Archive=True,Thing=True,ProcessLaunch=True", Features(await client.GetStringAsync("/Feature/features")));
        Assert.Equal("BulkComplete=True,TaskReassign=False", Features(await client.GetStringAsync("/Feature/features/Actions")));
        Assert.Equal("Archive=True,Thing=True", Features(await client.GetStringAsync("/Feature/features/Extra")));
    }

    [Theory]
    [InlineData("X-UiPath-Internal-TenantName", "/Feature/features", 400001, "Header X-UiPath-Internal-TenantName is missing from the request")]
    [InlineData("ServiceUrl", "/Orchestrator/odata/Tasks", 400001, "Header ServiceUrl is missing from the request")]
    public async Task HeaderFilters_AnswerBadRequestForAMissingHeader(string missing, string path, int code, string message)
    {
        var headers = ServiceFactory.CloudHeaders();
        // Only the header named by the case is removed, so the rest of CloudHeaders stays valid
        // and the 400 can be tied to that one header.
        headers.Remove(missing);

        var response = await _service.Client(ServiceFactory.Token(), headers).GetAsync(path);

        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        var error = await Error(response);
        Assert.Equal(code, error.GetProperty("Code").GetInt32());
        Assert.Equal(message, error.GetProperty("Message").GetString());
    }

    [Fact]
    public async Task Proxy_RefusesAServiceUrlOffThePlatformAndForwardsToTheHeadersOtherwise()
    {
        var headers = ServiceFactory.CloudHeaders();
        headers["ServiceUrl"] = "http://elsewhere.test";

        var refused = await _service.Client(ServiceFactory.Token(), headers).GetAsync("/Orchestrator/odata/Tasks");
        var forwarded = await _service.Client(ServiceFactory.Token(), ServiceFactory.CloudHeaders()).GetAsync("/Orchestrator/odata/Tasks");

        Assert.Equal(400002, (await Error(refused)).GetProperty("Code").GetInt32());
        Assert.Equal(HttpStatusCode.OK, forwarded.StatusCode);
        Assert.DoesNotContain(_service.Servers.Received, r => r.Request.RequestUri!.Host == "elsewhere.test");
        Assert.Equal("http://upstream.test/odata/Tasks", _service.Servers.Last("odata/Tasks").Request.RequestUri!.AbsoluteUri);
    }

    [Theory]
    [InlineData("someone-else", 401002, "User does not have access to account someone-else")]
    [InlineData(null, 401003, "Account Id header is missing from request")]
    public async Task AccountCheck_RefusesAnAccountHeaderThatIsNotTheTokens(string account, int code, string message)
    {
        // The token's prt_id is tenant-1, so a different account header gives 401002; for null the
        // header is removed below rather than sent, which gives 401003.
        var headers = ServiceFactory.CloudHeaders(account);
        if (account == null)
        {
            headers.Remove("X-UiPath-Internal-AccountId");
        }

        var response = await _service.Client(ServiceFactory.Token(), headers).GetAsync("/Feature/features");

        Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
        var error = await Error(response);
        Assert.Equal(code, error.GetProperty("Code").GetInt32());
        Assert.Equal(message, error.GetProperty("Message").GetString());
    }
}
