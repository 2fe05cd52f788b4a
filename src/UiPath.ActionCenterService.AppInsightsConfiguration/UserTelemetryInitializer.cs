/*
 * Enriches Application Insights telemetry with request and deployment details, and masks personal
 * data in it. For each item created while an HTTP context exists, the initializer copies selected
 * request headers, configuration values, environment variables and user claims into global
 * properties. It then runs the helper's three extension methods on the same item. Each method acts
 * only on its own telemetry type (request, trace or dependency), and only when the text holds one
 * of the fragments listed under the PIIUrl configuration keys. Masking replaces matched values
 * with a fixed string and returns the URL-decoded form of the text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.DataContracts;
using System.Security.Claims;
using System.Text.RegularExpressions;
using System.Web;
using UiPath.ActionCenterService.Core;

namespace UiPath.ActionCenterService.AppInsightsConfiguration
{
    public class UserTelemetryInitializer :ITelemetryInitializer

    {
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IConfiguration _configuration;

        public UserTelemetryInitializer(IHttpContextAccessor contextAccessor, IConfiguration configuration)
        {
            _httpContextAccessor = contextAccessor;
            _configuration = configuration;
        }

        /// <summary>
        /// Runs for each telemetry item; without an HTTP context, as for background work, the item
        /// is left untouched, including no masking.
        /// </summary>
        public void Initialize(ITelemetry telemetry)
        {
            var context = _httpContextAccessor.HttpContext;

            if (context == null)
            {
                return;
            }

            // An absent header gives a null property value.
            telemetry.Context.GlobalProperties[Constants.ModuleHeader] = (string)context.Request.Headers[Constants.ModuleHeader];
            telemetry.Context.GlobalProperties[Constants.SubModuleHeader] = (string)context.Request.Headers[Constants.SubModuleHeader];
            telemetry.Context.GlobalProperties[Constants.ErrorCode] = (string)context.Request.Headers[Constants.ErrorCode];

            telemetry.Context.GlobalProperties[Constants.ProductVersionConfigKey] = _configuration.GetValue<string>(Constants.ProductVersionConfigKey);
            telemetry.Context.GlobalProperties[Constants.ApplicationNameKey] = Constants.ApplicationName;
            telemetry.Context.GlobalProperties[Constants.TelemetryOrchestratorInstallationId] = Environment.GetEnvironmentVariable(Constants.InstallationIdConfigKey);

            //Mask query Params from action center
            telemetry.RemoveQueryStringFromRequest(_configuration);
            telemetry.RemoveQueryStringFromTrace(_configuration);
            telemetry.RemoveQueryStringFromDependency(_configuration);

            // A missing or false cloud flag selects the on-premises branch, which takes the tenant
            // from the partition claim instead of a header.
            if (_configuration.GetValue<bool>(Constants.CloudInstanceConfigKey))
            {
                telemetry.Context.GlobalProperties[Constants.TelemetryCloudOrganizationId] = (string)context.Request.Headers[Constants.AccountIdHeader];
                telemetry.Context.GlobalProperties[Constants.TelemetryCloudTenantId] = (string)context.Request.Headers[Constants.TenantIdHeader];
                telemetry.Context.GlobalProperties[Constants.TelemetryServerRegion] = Environment.GetEnvironmentVariable(Constants.EnvironmentVariableRegionKey);
                telemetry.Context.GlobalProperties[Constants.ClusterId] = _configuration.GetValue<string>(Constants.ClusterId);
                // A missing claim leaves the property null rather than throwing.
                telemetry.Context.GlobalProperties[Constants.TelemetryCloudUserId] = context.User.FindFirst(Constants.UserIdClaim)?.Value;
            }
            else
            {
                telemetry.Context.GlobalProperties[Constants.TelmetryTenantId] = context.User.FindFirst(Constants.PartitionIdClaim)?.Value;
                telemetry.Context.GlobalProperties[Constants.InstallationTypeKey] = _configuration.GetValue<string>(Constants.InstallationTypeKey);
                telemetry.Context.GlobalProperties[Constants.TelemetryLocalUserId] = context.User.FindFirst(Constants.UserIdClaim)?.Value;
            }
        }
    }

    public static class UserTelemetryInitializerHelper
    {
        /// <summary>
        /// Configuration keys for lists of URL or message fragments; text that contains any of them
        /// (an ordinal, case-sensitive substring test) becomes subject to the matching kind of
        /// masking.
        /// </summary>
        private static readonly string ActionCenterFilterUrlKey = "PIIUrl:ActionCenterUrl";
        private static readonly string DuTaskUrlKey = "PIIUrl:DuUrl";
        /// <summary>
        /// Group 1 is the single-quoted value after a listed field name, either as a function
        /// argument or in an eq comparison, so "Name eq 'Ann'" becomes "Name eq ******". The
        /// character class includes spaces, quotes and commas, so a match runs on to the last quote
        /// before a character outside the class, such as ')' or '&amp;'. That means "Name eq 'Ann'
        /// and Title eq 'X'" is masked as one value.
        /// </summary>
        private static readonly Regex[] ACTION_CENTER_PATTERNS = new[] {
                new Regex(@"(?:Surname|EmailAddress|UserName|Name|AssignedToUser/UserName|Address|Title|TaskCatalogName|Description),('[a-zA-Z0-9-_.\s%@,<>'+]+')", RegexOptions.IgnoreCase),
                new Regex(@"(?:Surname|EmailAddress|UserName|Name|AssignedToUser/UserName|Address|Title|TaskCatalogName|Description) eq ('[a-zA-Z0-9-_.\s%@,<>'+]+')", RegexOptions.IgnoreCase)
        };
        /// <summary>
        /// Applied to the whole text after the field patterns, so an address anywhere in a filtered
        /// URL is masked, not only one inside listed fields.
        /// </summary>
        private static readonly Regex EMAIL_PATTERN = new Regex(@"[a-zA-Z0-9+_.-]+@[a-zA-Z0-9.-]+\.[a-zA-Z]{2,4}", RegexOptions.IgnoreCase);
        /// <summary>
        /// Group 1 captures everything from "text=" up to the last "&amp;", or to the end when no
        /// "&amp;" follows, e.g. "text=abc&amp;p=1&amp;" becomes "text=******&amp;".
        /// </summary>
        public static readonly Regex[] DUTASKPATTERN = new[] {
                new Regex(@"(?:text[=])(.+(?=&)|.+)", RegexOptions.IgnoreCase),
            };
        private static readonly string QueryStringDelimeter = "?";
        private static readonly string MASK = "******";
        private static readonly string URI = "Uri";
        private static readonly string QueryString = "QueryString";

        /// <summary>
        /// Checks Data against the Action Center fragments first, then checks the possibly already
        /// masked Data against the DU fragments, so both kinds of masking can apply.
        /// </summary>
        public static void RemoveQueryStringFromDependency(this ITelemetry telemetry, IConfiguration configuration)
        {
            if (telemetry is DependencyTelemetry telemetryData && !string.IsNullOrEmpty(telemetryData.Data))
            {
                if (ContainsActionCenterUrlOrMessage(telemetryData.Data, configuration))
                {
                    telemetryData.Data = MaskUrlOrMessage(telemetryData.Data);
                }

                if (ContainsDuTaskUrlOrMessage(telemetryData.Data, configuration))
                {
                    telemetryData.Data = ReplaceAllPii(telemetryData.Data, DUTASKPATTERN);
                }
            }
        }
        public static void RemoveQueryStringFromRequest(this ITelemetry telemetry, IConfiguration configuration)
        {
            // Url may be null on a request item; such items are skipped.
            if (telemetry is RequestTelemetry telemetryData && telemetryData.Url != null && !string.IsNullOrEmpty(telemetryData.Url.AbsoluteUri))
            {
                string urlStr = telemetryData.Url.AbsoluteUri;

                if (ContainsActionCenterUrlOrMessage(urlStr, configuration))
                {
                    // The new Uri is built from the URL-decoded, masked string.
                    telemetryData.Url = new Uri(MaskUrlOrMessage(urlStr));
                }

                if (ContainsDuTaskUrlOrMessage(urlStr, configuration))
                {
                    // Masks the URL as it stands, so any Action Center masking above is kept.
                    telemetryData.Url = new Uri(ReplaceAllPii(telemetryData.Url.AbsoluteUri, DUTASKPATTERN));
                }
            }
        }

        /// <summary>
        /// Trace masking covers the message, the "Uri" property and the "QueryString" property. The
        /// QueryString property is only masked alongside a message or Uri value that matched, never
        /// on its own.
        /// </summary>
        public static void RemoveQueryStringFromTrace(this ITelemetry telemetry, IConfiguration configuration)
        {
            if (telemetry is TraceTelemetry telemetryData)
            {
                // Message is checked even when null; the fragment check returns false for null or
                // empty text.
                if (ContainsActionCenterUrlOrMessage(telemetryData.Message, configuration))
                {
                    telemetryData.Message = MaskUrlOrMessage(telemetryData.Message);

                    if (telemetryData.Properties.ContainsKey(QueryString) && !string.IsNullOrEmpty(telemetryData.Properties[QueryString]))
                    {
                        telemetryData.Properties[QueryString] = MaskUrlOrMessage(telemetryData.Properties[QueryString]);
                    }
                }

                if (telemetryData.Properties.ContainsKey(URI) && !string.IsNullOrEmpty(telemetryData.Properties[URI]))
                {
                    string uriData = telemetryData.Properties[URI];
                    if (ContainsActionCenterUrlOrMessage(uriData, configuration))
                    {
                        telemetryData.Properties[URI] = MaskUrlOrMessage(uriData);
                        if (telemetryData.Properties.ContainsKey(QueryString) && !string.IsNullOrEmpty(telemetryData.Properties[QueryString]))
                        {
                            telemetryData.Properties[QueryString] = MaskUrlOrMessage(telemetryData.Properties[QueryString]);
                        }
                    }

                    // The DU check uses the Uri value read before Action Center masking, so that
                    // masking cannot change this decision.
                    if (ContainsDuTaskUrlOrMessage(uriData, configuration))
                    {
                        // Built from the property as it stands, so any Action Center masking of it
                        // is kept.
                        telemetryData.Properties[URI] = ReplaceAllPii(telemetryData.Properties[URI], DUTASKPATTERN);
                        if (telemetryData.Properties.ContainsKey(QueryString) && !string.IsNullOrEmpty(telemetryData.Properties[QueryString]))
                        {
                            telemetryData.Properties[QueryString] = ReplaceAllPii(telemetryData.Properties[QueryString], DUTASKPATTERN);
                        }
                    }
                }

                // Runs after the Uri block, on the message as already masked above; the
                // QueryString property may be masked a second time here if the Uri block also
                // matched.
                if (ContainsDuTaskUrlOrMessage(telemetryData.Message, configuration))
                {
                    telemetryData.Message = ReplaceAllPii(telemetryData.Message, DUTASKPATTERN);
                    if (telemetryData.Properties.ContainsKey(QueryString) && !string.IsNullOrEmpty(telemetryData.Properties[QueryString]))
                    {
                        telemetryData.Properties[QueryString] = ReplaceAllPii(telemetryData.Properties[QueryString], DUTASKPATTERN);
                    }
                }
            }

        }
        /// <summary>
        /// Action Center masking applies only when the text holds "$filter"; without it the text is
        /// returned unchanged, not even decoded.
        /// </summary>
        public static string MaskUrlOrMessage(string urlOrMessage)
        {
            if (IsFilterQueryParameter(urlOrMessage))
            {
                return ReplaceAllPii(urlOrMessage, ACTION_CENTER_PATTERNS, EMAIL_PATTERN);
            }

            return urlOrMessage;
        }

        private static bool ContainsActionCenterUrlOrMessage(string UrlOrMessage, IConfiguration configuration)
        {
            // Reads the list from configuration on every call; a missing section yields null,
            // which counts as no match.
            var urls = configuration.GetSection(ActionCenterFilterUrlKey).Get<List<string>>();
            return !string.IsNullOrEmpty(UrlOrMessage) && urls != null && urls.Any(filter => UrlOrMessage.Contains(filter));
        }

        private static bool ContainsDuTaskUrlOrMessage(string UrlOrMessage, IConfiguration configuration)
        {
            var urls = configuration.GetSection(DuTaskUrlKey).Get<List<string>>();
            return !string.IsNullOrEmpty(UrlOrMessage) && urls != null && urls.Any(filter => UrlOrMessage.Contains(filter));
        }

        private static bool IsFilterQueryParameter(string queryparams)
        {
            // Case-sensitive, so "$FILTER" is not treated as a filter query.
            return !string.IsNullOrEmpty(queryparams) && queryparams.Contains("$filter");
        }

        /// <summary>
        /// URL-decodes once, so the returned text is decoded even where nothing matched. For
        /// example, "Name%20eq%20'Ann'" becomes "Name eq ******"; decoding first is what lets the
        /// space in the eq pattern match encoded URLs.
        /// </summary>
        public static string ReplaceAllPii(string text, IEnumerable<Regex> patterns, Regex emailPattern = null)
        {
            if (!string.IsNullOrEmpty(text))
            {
                string decodedText = HttpUtility.UrlDecode(text);
                foreach (var regex in patterns)
                {
                    // Only the captured group is swapped, which keeps the field name.
                    // string.Replace swaps every copy of the group's text within the match, and a
                    // match whose group 1 is empty is kept as is.
                    decodedText = regex.Replace(decodedText,
                        match => !string.IsNullOrEmpty(match.Groups[1].Value)
                            ? match.Value.Replace(match.Groups[1].Value, MASK)
                            : match.Value);
                }
                if (emailPattern != null)
                {
                    decodedText = emailPattern.Replace(decodedText, MASK);
                }
                return decodedText;
            }
            // Null or empty input is returned as is.
            return string.IsNullOrEmpty(text) ? text : text.Split(QueryStringDelimeter)[0];
        }
    }
}
