/*
 * Fetches the installation id from Orchestrator's web settings endpoint, using an HttpClient
 * created for each service instance. The constructor picks the base address: on a cloud instance
 * from a request header, otherwise from the ServiceUrl setting. Any failure while setting that
 * address becomes a BadRequestException. FetchInstallationIdAsync then forwards the caller's
 * Authorization header and reads the settings as parallel key and value lists. It returns the
 * installation id entry, or null after logging when any step fails.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using UiPath.ActionCenterService.Application.Interfaces;
using UiPath.ActionCenterService.Application.Exceptions;
using UiPath.ActionCenterService.Core;
using UiPath.ActionCenterService.Core.Dto;

namespace UiPath.ActionCenterService.Application.Services
{
    public class OrchestratorService : IOrchestratorService
    {
        private readonly IConfiguration _configuration;
        private readonly ILogger<OrchestratorService> _logger;
        private readonly IHttpContextAccessor _contextAccessor;
        private readonly IHttpClientFactory _httpClientFactory;
        /// <summary>
        /// Created in the constructor and reused; FetchInstallationIdAsync sets its default
        /// Authorization header on each call.
        /// </summary>
        private readonly HttpClient _httpClient;
        private const string WebSettingsEndpoint = "odata/Settings/UiPath.Server.Configuration.OData.GetWebSettings";
        public OrchestratorService(IConfiguration configuration, ILogger<OrchestratorService> logger,
            IHttpContextAccessor contextAccessor, IHttpClientFactory httpClientFactory)
        {
            _configuration = configuration;
            _logger = logger;
            _contextAccessor = contextAccessor;
            _httpClientFactory = httpClientFactory;
            // The client must exist before SetOrchestratorBaseUri assigns its BaseAddress, and the
            // relative settings endpoint resolves only against that address.
            _httpClient = GetHttpClient();
            SetOrchestratorBaseUri();
        }

        public async Task<string> FetchInstallationIdAsync()
        {
            // Stays null when there is no Authorization header, when the settings have no keys, or
            // when any step throws.
            string installationId = null;
            try
            {
                var authHeader = _contextAccessor.HttpContext.Request?.Headers[Constants.AuthorizationHeader].ToString();

                if (!string.IsNullOrEmpty(authHeader))
                {
                    // Splits "Bearer abc" into the scheme Bearer and the parameter abc. A header
                    // without a space makes the [1] index throw, and the catch below turns that
                    // into a null result.
                    var authHeaderArray = authHeader.Split(' ');
                    _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(authHeaderArray[0], authHeaderArray[1]);
                    var webSettingsResponse = await _httpClient.GetAsync(new Uri(WebSettingsEndpoint, UriKind.Relative));
                    var settings = await ParseResponseAsync(webSettingsResponse);

                    if (settings?.Keys != null)
                    {
                        // Keys and Values are parallel lists, so Keys[i] pairs with Values[i]. A
                        // repeated key makes ToDictionary throw, and a missing installation id key
                        // makes the indexer throw; both end in the catch.
                        var webSettingsDictionary = Enumerable.Range(0, settings.Keys.Count).ToDictionary(x => settings.Keys[x], x => settings.Values[x]);
                        installationId = webSettingsDictionary[Constants.InstallationIdConfigKey];
                    }
                }
            }
            catch(Exception e)
            {
                _logger.LogError(e, e.Message);
            }
            return installationId;
        }
        private HttpClient GetHttpClient()
        {
            return _httpClientFactory.CreateClient();
        }
        private async Task<OrchestratorSettingsDto> ParseResponseAsync(HttpResponseMessage response)
        {
            // A null or non-success response throws, so FetchInstallationIdAsync logs it and
            // returns null.
            if (response == null || !response.IsSuccessStatusCode)
            {
                throw new Exception("Error occured while fetching installation Id");
            }
            return JsonConvert.DeserializeObject<OrchestratorSettingsDto>(await response.Content.ReadAsStringAsync());
        }

        private void SetOrchestratorBaseUri()
        {
            // A missing setting reads as false, which takes the non-cloud branch.
            var isCloudInstance = _configuration.GetValue<bool>(Constants.CloudInstanceConfigKey);
            try
            {
                if (isCloudInstance)
                {
                    var serviceUrl = _contextAccessor.HttpContext.Request.Headers[Constants.ServiceUrlHeader].ToString();
                    // With no header on a cloud instance, BaseAddress stays unset, so the later
                    // relative GetAsync throws and is caught inside FetchInstallationIdAsync.
                    if (!string.IsNullOrEmpty(serviceUrl))
                    {
                        _httpClient.BaseAddress = new Uri(serviceUrl);
                    }
                }
                else
                {
                    // A missing or malformed ServiceUrl setting throws here and is also reported
                    // through the catch as an invalid service URL header.
                    _httpClient.BaseAddress = new Uri(_configuration.GetValue<string>("ServiceUrl"));
                }
            }
            catch (Exception)
            {
                throw new BadRequestException(ErrorCode.InvalidHeader, string.Format(ErrorMessage.InvalidHeader, Constants.ServiceUrlHeader));
            }
        }
    }
}
