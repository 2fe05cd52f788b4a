/*
 * Checks rules the web jobs rest on with the on-premises factory: token signature and scope,
 * default feature answers, the proxy's failure path, the LaunchDarkly client wait, error bodies,
 * upstream error parsing, PII masking in telemetry and the request telemetry filter. The first
 * three go through the hosted service. The rest call the classes directly, with in-memory
 * configuration or the small fakes defined here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;
using LaunchDarkly.Sdk;
using LaunchDarkly.Sdk.Server;
using LaunchDarkly.Sdk.Server.Interfaces;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using UiPath.ActionCenterService.AppInsightsConfiguration;
using UiPath.ActionCenterService.AppInsightsConfiguration.TelemetryProcessor;
using UiPath.ActionCenterService.Application.Exceptions;
using UiPath.ActionCenterService.Core;
using UiPath.ActionCenterService.LaunchDarkly.Exceptions;
using UiPath.ActionCenterService.LaunchDarkly.Providers;
using UiPath.ActionCenterService.Web.Utils;
using Xunit;

namespace ActionCenterService.Tests;

/// <summary>
/// The rules the web jobs rest on, on-premises.
/// </summary>
public class RulesTests : IClassFixture<ServiceFactory>
{
    private readonly ServiceFactory _service;

    public RulesTests(ServiceFactory service)
    {
        _service = service;
        Environment.SetEnvironmentVariable("InstallationId", "installed-before");
    }

    [Fact]
    public async Task SignIn_RefusesAForeignSignatureAndATokenWithoutTheScope()
    {
        // A fresh RSA key signs this token, so its signature can't match the factory's key,
        // although the key id and the claims are the same.
        var foreign = await _service.Client(ServiceFactory.Token(key: new RsaSecurityKey(RSA.Create(2048)) { KeyId = "test" })).GetAsync("/Feature/features");
        // scope: null leaves the scope claim out while signature and issuer stay valid, so the
        // request is signed in but refused with 403 rather than 401.
        var unscoped = await _service.Client(ServiceFactory.Token(scope: null)).GetAsync("/Feature/features");

        Assert.Equal(HttpStatusCode.Unauthorized, foreign.StatusCode);
        Assert.Equal("{\"Error\":{\"Code\":401001,\"Message\":\"User is unauthenticated. Invalid authorization token\",\"Source\":\"ActionCenterService\",\"InnerException\":null}}",
            await foreign.Content.ReadAsStringAsync());
        Assert.Equal(HttpStatusCode.Forbidden, unscoped.StatusCode);
    }

    [Fact]
    public async Task FeatureFlags_OnPremisesAnswerTheDefaultsAndFalseForAnUnknownFeature()
    {
        var client = _service.Client(ServiceFactory.Token());

        Assert.Equal("{\"isFeatureEnabled\":false}", await client.GetStringAsync("/Feature/isFeatureEnabled/BulkComplete"));
        // Lower-case taskreassign still finds TaskReassign, so the lookup ignores case;
        // on-premises TaskReassign defaults to true and BulkComplete to false, the reverse of the
        // cloud flags file.
        Assert.Equal("{\"isFeatureEnabled\":true}", await client.GetStringAsync("/Feature/isFeatureEnabled/taskreassign"));
        Assert.Equal("{\"isFeatureEnabled\":false}", await client.GetStringAsync("/Feature/isFeatureEnabled/NoSuchFeature"));
    }

    [Fact]
    public async Task Proxy_HandsAFailedSendToHandleFailure()
    {
        // Every upstream call now throws as a refused connection would; the fixture is shared, so
        // this answer stays for later tests in this class.
        _service.Servers.Upstream = _ => throw new HttpRequestException("connection refused");

        var response = await _service.Client(ServiceFactory.Token()).DeleteAsync("/Orchestrator/odata/Tasks(7)");

        Assert.Equal(HttpStatusCode.BadGateway, response.StatusCode);
        Assert.Equal("1", response.Headers.GetValues("X-Orchestrator-Skip-Error-Log").Single());
        // The log layout is LEVEL|message|exception|..., so this pins the level and the message;
        // the exception field after the bar is not checked.
        Assert.Contains(ServiceFactory.Log.Logs, line => line.StartsWith("ERROR|Request to /Orchestrator/odata/Tasks(7) failed with statusCode 502.|"));
    }

    [Fact]
    public void LaunchDarklyProvider_DisposesAClientThatDidNotInitializeInTime()
    {
        // With LdClientInitializationTime at 0 and a client that never reports Initialized,
        // GetLDClient must throw and must already have disposed the client.
        var provider = new UninitializedClientProvider(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> { ["LdClientInitializationTime"] = "0" }).Build());

        Assert.Throws<LaunchDarklyClientUninitializedException>(() => provider.GetLDClient("sdk-key"));
        Assert.True(provider.Client.Disposed);
    }

    private sealed class UninitializedClientProvider(IConfiguration configuration) : LaunchDarklyProvider(configuration)
    {
        public UninitializedClient Client { get; } = new();

        /// <summary>
        /// Hands back the fake in place of a real SDK client, so the test can read Disposed
        /// afterwards.
        /// </summary>
        protected override ILdClient GetLDClientInstance(string key) => Client;
    }

    private sealed class UninitializedClient : ILdClient
    {
        public bool Disposed { get; private set; }

        public bool Initialized => false;

        /// <summary>
        /// BoolVariation gives back the caller's default and AllFlagsState null.
        /// </summary>
        public bool BoolVariation(string key, User user, bool defaultValue = false) => defaultValue;

        public FeatureFlagsState AllFlagsState(User user) => null;

        public void Dispose() => Disposed = true;
    }

    [Fact]
    public void ErrorBodies_CarryTheCodeOfABaseExceptionAndHideAnyOther()
    {
        var badRequest = new BadRequestException(ErrorCode.InvalidHeader, "Header ServiceUrl is Invalid").GetExceptionResponse();
        // An exception that isn't one of the service's own maps to 500 with code 500000 and a
        // fixed message, so its text never reaches the body.
        var other = new InvalidOperationException("secret detail").GetExceptionResponse();

        Assert.Equal(HttpStatusCode.BadRequest, badRequest.StatusCode);
        Assert.Equal((400002, "Header ServiceUrl is Invalid"), (badRequest.Error.Code, badRequest.Error.Message));
        Assert.Equal(HttpStatusCode.InternalServerError, other.StatusCode);
        Assert.Equal((500000, "Internal Server Error"), (other.Error.Code, other.Error.Message));
    }

    [Theory]
    [InlineData("{\"error\":{\"error\":{\"code\":7}},\"message\":\"nested\"}", "nested", 7)]
    [InlineData("{\"Error\":{\"Code\":9}}", "An unexpected error has occurred.", 9)]
    [InlineData("<html>", null, null)]
    public void UpstreamErrors_AreParsedFromEachShapeAndNeverThrow(string body, string message, int? code)
    {
        // Three body shapes: a code nested under error.error with a top-level message; Code under
        // Error with no message, which takes the fallback text; and non-JSON, which gives a null
        // code instead of throwing.
        var error = ExceptionUtils.ParseOrchestratorErrorResponse(body);

        Assert.Equal(code, error.ErrorCode);
        // A null expected message accepts whatever the parser returns; the next line still demands
        // a non-empty one.
        Assert.Equal(message ?? error.Message, error.Message);
        Assert.False(string.IsNullOrEmpty(error.Message));
    }

    [Fact]
    public void PiiMasking_MasksFilterValuesAndEmailsOnlyInFilteredActionCenterUrls()
    {
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["PIIUrl:ActionCenterUrl:0"] = "/odata/Tasks",
            ["PIIUrl:DuUrl:0"] = "/du/",
        }).Build();
        var filtered = new RequestTelemetry { Url = new Uri("http://h/odata/Tasks?$filter=Title eq 'Pay Ann'&$top=5&mail=ann@example.com") };
        var unfiltered = new RequestTelemetry { Url = new Uri("http://h/odata/Tasks?Title=ann@example.com") };
        var du = new TraceTelemetry("GET http://h/du/search?text=secret words&page=1&");
        var both = new RequestTelemetry { Url = new Uri("http://h/odata/Tasks/du/?$filter=Title eq 'Pay Ann'&text=secret") };
        var bothTrace = new TraceTelemetry("request") { Properties = { ["Uri"] = "http://h/odata/Tasks/du/?$filter=Title eq 'Pay Ann'&text=secret" } };

        filtered.RemoveQueryStringFromRequest(configuration);
        unfiltered.RemoveQueryStringFromRequest(configuration);
        du.RemoveQueryStringFromTrace(configuration);
        both.RemoveQueryStringFromRequest(configuration);
        bothTrace.RemoveQueryStringFromTrace(configuration);

        // Unescaped because Uri escapes the spaces and quotes; the $filter value after eq and the
        // e-mail become ******, while $top=5 is kept.
        Assert.Equal("http://h/odata/Tasks?$filter=Title eq ******&$top=5&mail=******", Uri.UnescapeDataString(filtered.Url.ToString()));
        // This URL has no $filter, so even the e-mail stays; it is compared raw because nothing
        // changed.
        Assert.Equal("http://h/odata/Tasks?Title=ann@example.com", unfiltered.Url.ToString());
        // text=secret words&page=1& becomes text=******&, so page=1 does not survive the masking.
        Assert.Equal("GET http://h/du/search?text=******&", du.Message);
        Assert.Equal("http://h/odata/Tasks/du/?$filter=Title eq ******&text=******", Uri.UnescapeDataString(both.Url.ToString()));
        // The trace's Uri property gets the same masking as a request URL that holds both paths.
        Assert.Equal("http://h/odata/Tasks/du/?$filter=Title eq ******&text=******", bothTrace.Properties["Uri"]);
    }

    [Theory]
    [InlineData("GET /health/live", true, false)]
    [InlineData("GET /health/live", false, true)]
    [InlineData("GET Feature/GetFeatures", true, true)]
    public void RequestTelemetry_DropsOnlySuccessfulExcludedRequests(string name, bool success, bool kept)
    {
        var sent = new List<ITelemetry>();
        // Sink records whatever the processor passes on, so an item was dropped exactly when the
        // list stays empty.
        var processor = new RequestTelemetryProcessor(new Sink(sent), Options.Create(new TelemetryProcessorSettings { ExcludedRequestUris = new[] { "GET /health/live" } }));

        // The excluded name is dropped only with Success true: a failed health probe is still
        // sent, and a name outside the list is sent either way.
        processor.Process(new RequestTelemetry { Name = name, Success = success });

        Assert.Equal(kept, sent.Count == 1);
    }

    private sealed class Sink(List<ITelemetry> sent) : ITelemetryProcessor
    {
        public void Process(ITelemetry item) => sent.Add(item);
    }
}
