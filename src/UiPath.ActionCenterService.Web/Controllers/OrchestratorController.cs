/*
 * Authorized reverse proxy that forwards GET, POST, PUT and DELETE calls under its route to an
 * Orchestrator URL. First the location header filter and the service URL check run. The target
 * base comes from the validated service URL header on cloud instances, otherwise from the
 * ServiceUrl setting. One shared set of proxy options trims outgoing headers before sending. It
 * also logs non-success responses and transport failures, and marks the client response with a
 * header saying the error was already logged.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using AspNetCore.Proxy;
using AspNetCore.Proxy.Options;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using UiPath.ActionCenterService.Application.Exceptions;
using UiPath.ActionCenterService.Core;
using UiPath.ActionCenterService.Web.Attributes;
using UiPath.ActionCenterService.Web.Utils;

namespace UiPath.ActionCenterService.Web.Controllers;

[Route(template: "[controller]")]
[Authorize]
[ServiceFilter(typeof(ValidateLocationServiceHeadersAttribute))]
[ValidateRequest]
[ApiController]
public class OrchestratorController : ControllerBase
{
    private readonly IConfiguration _configuration;
    /// <summary>
    /// Built per controller instance; the handlers are static, so they resolve loggers from the
    /// HttpContext instead of the controller. Requests go through the named Orchestrator HttpClient
    /// without forwarded headers.
    /// </summary>
    private readonly HttpProxyOptions _httpProxyOptions = HttpProxyOptionsBuilder.Instance
        .WithShouldAddForwardedHeaders(shouldAdd: false)
        .WithHttpClientName(httpClientName: Constants.OrchestratorHttpClientName)
        .WithBeforeSend(ModifyRequestHeaders)
        .WithAfterReceive(afterReceiveAction: LogException)
        .WithHandleFailure(errorFunc: LogFailure)
        .Build();

    public OrchestratorController(IConfiguration configuration)
    {
        _configuration = configuration;
    }

    [HttpGet]
    [Route(template: "{**endpoint}")]
    public Task Get(string endpoint)
    {
        return this.HttpProxyAsync(GetOrchestratorUrl(endpoint), _httpProxyOptions);
    }

    [HttpPost]
    [Route(template: "{**endpoint}")]
    public Task Post(string endpoint)
    {
        return this.HttpProxyAsync(GetOrchestratorUrl(endpoint), _httpProxyOptions);
    }

    [HttpPut]
    [Route(template: "{**endpoint}")]
    public Task Put(string endpoint)
    {
        return this.HttpProxyAsync(GetOrchestratorUrl(endpoint), _httpProxyOptions);
    }

    [HttpDelete]
    [Route(template: "{**endpoint}")]
    public Task Delete(string endpoint)
    {
        return this.HttpProxyAsync(GetOrchestratorUrl(endpoint), _httpProxyOptions);
    }

    private string GetOrchestratorUrl(string endpoint)
    {
        string queryString = Request.QueryString.Value;
        // QueryString.Value includes its leading '?' or is empty, so endpoint "odata/Tasks" with
        // "?$top=5" yields "{serviceUrl}/odata/Tasks?$top=5".
        string serviceUrl = _configuration.GetValue<bool>(Constants.CloudInstanceConfigKey) ? Request.Headers[Constants.ServiceUrlHeader].ToString() : _configuration.GetValue<string>("ServiceUrl");
        return $"{serviceUrl}/{endpoint}{queryString}";
    }

    private static Task ModifyRequestHeaders(HttpContext context, HttpRequestMessage requestMessage)
    {
        string[] requiredHeaderNames = { Constants.AuthorizationHeader, Constants.ContentTypeHeader };
        // Keeps headers with the UiPath prefix, except the service name header, plus authorization
        // and content type; all matches ignore case.
        var forwardedHeaders = requestMessage.Headers
            .Where(header => (header.Key.StartsWith(Constants.UiPathHeaderStartsWith, StringComparison.OrdinalIgnoreCase)
                              && !header.Key.Equals(Constants.ServiceNameHeader, StringComparison.OrdinalIgnoreCase))
                             || requiredHeaderNames.Contains(header.Key, StringComparer.OrdinalIgnoreCase))
            .ToList();
        // The list is materialized before clearing, so only the kept headers are re-added and
        // everything else is dropped.
        requestMessage.Headers.Clear();
        foreach (var header in forwardedHeaders)
        {
            requestMessage.Headers.Add(header.Key, header.Value);
        }
        return Task.CompletedTask;
    }

    internal static async Task LogException(HttpContext context, HttpResponseMessage responseMessage)
    {
        // Successful responses pass through untouched; only failures have their body read and
        // parsed.
        if (!responseMessage.IsSuccessStatusCode)
        {
            var loggerFactory = (ILoggerFactory)context.RequestServices.GetService(typeof(ILoggerFactory));
            var logger = loggerFactory.CreateLogger<OrchestratorController>();
            var responseMessageContent = await responseMessage.Content.ReadAsStringAsync();
            OrchestratorError orchestratorError = ExceptionUtils.ParseOrchestratorErrorResponse(responseMessageContent);
            // The parsed error code is written onto the incoming request's headers, where later
            // request handling can read it.
            context.Request.Headers[Constants.ErrorCode] = orchestratorError.ErrorCode?.ToString();
            // Exposing the skip header lets browser clients on other origins read it.
            context.Response.Headers.Add(Constants.AccessControlExposeHeader, Constants.OrchestratorSkipErrorLog);
            context.Response.Headers.Add(Constants.OrchestratorSkipErrorLog, Constants.OrchestratorSkipErrorLogValue);
            logger.LogError(new OrchestratorException(orchestratorError.Message), orchestratorError.Message);

        }
    }

    /// <summary>
    /// Runs when the proxy call itself throws; it logs the request path and the response status
    /// code at that moment.
    /// </summary>
    internal static Task LogFailure(HttpContext context, Exception exception)
    {
        var loggerFactory = (ILoggerFactory)context.RequestServices.GetService(typeof(ILoggerFactory));
        var logger = loggerFactory.CreateLogger<OrchestratorController>();
        var requestPath = context.Request.Path;
        var requestStatusCode = context.Response.StatusCode;
        context.Response.Headers.Add(Constants.AccessControlExposeHeader, Constants.OrchestratorSkipErrorLog);
        context.Response.Headers.Add(Constants.OrchestratorSkipErrorLog, Constants.OrchestratorSkipErrorLogValue);
        logger.LogError(exception, $"Request to {requestPath} failed with statusCode {requestStatusCode}.");
        return Task.CompletedTask;
    }
}
