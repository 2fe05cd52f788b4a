/*
 * Holds the shared string constants: token claim keys, environment variable names, log and
 * telemetry property names, configuration keys, HTTP header names and telemetry switches. All but
 * one are compile-time const, so their values are built into any assembly that uses them, and a
 * change only takes effect once those assemblies are rebuilt. EnvironmentVariableRegionKey is
 * static readonly instead, so code reads it from this class at run time.
 */
using System;

namespace UiPath.ActionCenterService.Core
{
    public static class Constants
    {
        public const string UserIdClaim = "sub";
        public const string PartitionIdClaim = "prt_id";
        public const string EnvironmentVariablePrefix = "ActionCenterService_";
        /// <summary>
        /// Joins the prefix and Region into "ActionCenterService_Region"; changing
        /// EnvironmentVariablePrefix also changes this key.
        /// </summary>
        public static readonly string EnvironmentVariableRegionKey =
            EnvironmentVariablePrefix + "Region";
        public const string LogPropertyUserId = "UserId";
        public const string LogPropertyAccountId = "AccountId";
        public const string LogPropertyTenantId = "TenantId";
        public const string LogPropertyRegion = "Region";
        public const string TelemetryCloudUserId = "CloudUserId";
        public const string TelemetryCloudOrganizationId = "CloudOrganizationId";
        public const string TelemetryLocalUserId = "LocalUserId";
        public const string TelemetryCloudTenantId = "CloudTenantId";
        /// <summary>
        /// Has the same text, "TenantId", as LogPropertyTenantId.
        /// </summary>
        public const string TelmetryTenantId = "TenantId";
        public const string TelemetryServerRegion = "ServerRegion";
        public const string TelemetryOrchestratorInstallationId = "OrchestratorInstallationId";
        /// <summary>
        /// Claim keys for the user's first name, last name and email, alongside UserIdClaim.
        /// </summary>
        public const string FirstName = "first_name";
        public const string LastName = "last_name";
        public const string Email = "email";
        public const string FeaturesKey = "Features";
        public const string LaunchDarklySdkKey = "LaunchDarklySdkKey";
        public const string Scope = "BusinessUserPortalProxyApi";
        public const string IDPUrlConfigKey = "IDPUrl";
        public const string CloudInstanceConfigKey = "CloudInstance";
        public const string AcceptedRootUrlsConfigKey = "AcceptedRootUrls";
        public const string PlatformUrlConfigKey = "PlatformUrl";
        public const string InstallationIdConfigKey = "InstallationId";
        public const string ProductVersionConfigKey = "ProductVersion";
        public const string InstallationTypeKey = "InstallationType";
        public const string OrchestratorHttpClientName = "OrchestratorHttpClient";
        public const string ClusterId = "ClusterId";
        public const string ApplicationNameKey = "ApplicationName";
        /// <summary>
        /// ApplicationNameValue and ApplicationName are separate strings with different text.
        /// </summary>
        public const string ApplicationNameValue = "ActionCenter";
        public const string ApplicationName = "UiPath.ActionCenter";
        public const string ServiceUrlHeader = "ServiceUrl";
        public const string FeatureTypeHeader = "FeatureName";
        /// <summary>
        /// These four internal headers share the mixed-case X-UiPath-Internal- prefix, which
        /// differs in letter case from UiPathHeaderStartsWith.
        /// </summary>
        public const string AccountNameHeader = "X-UiPath-Internal-AccountName";
        public const string TenantNameHeader = "X-UiPath-Internal-TenantName";
        public const string AccountIdHeader = "X-UiPath-Internal-AccountId";
        public const string TenantIdHeader = "X-UiPath-Internal-TenantId";
        /// <summary>
        /// Uses the upper-case prefix, unlike the other internal headers, so it matches
        /// UiPathHeaderStartsWith as written.
        /// </summary>
        public const string OrganizationUnitIdHeader = "X-UIPATH-OrganizationUnitId";
        public const string ServiceNameHeader = "X-UiPath-Internal-ServiceType";
        public const string AuthorizationHeader = "Authorization";
        public const string ContentTypeHeader = "Content-Type";
        public const string UiPathHeaderStartsWith = "X-UIPATH-";
        public const string ModuleHeader = "Module";
        public const string SubModuleHeader = "SubModule";
        public const string ErrorCode = "ErrorCode";
        /// <summary>
        /// OrchestratorSkipErrorLogValue is the value that goes with this header name.
        /// </summary>
        public const string OrchestratorSkipErrorLog = "X-Orchestrator-Skip-Error-Log";
        public const string OrchestratorSkipErrorLogValue = "1";
        public const string AccessControlExposeHeader = "Access-Control-Expose-Headers";
        /// <summary>
        /// Two switch strings that differ only in their last segment.
        /// </summary>
        public const string TelemetryOff = "Telemetry.Off";
        public const string TelemetryOn = "Telemetry.On";
    }
}
