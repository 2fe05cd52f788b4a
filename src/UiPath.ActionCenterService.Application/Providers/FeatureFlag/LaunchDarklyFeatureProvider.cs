/*
 * Resolves feature flags through LaunchDarkly clients and falls back to each feature's configured
 * default whenever a client, its flag state or a flag value is missing or fails. Both public paths
 * first build one LaunchDarkly user from the token claims and location headers. The single-feature
 * path asks one client for a boolean variation. The list path instead fetches the whole flag state
 * once per distinct SDK key and reads each feature's flag from it. Clients come from the injected
 * provider keyed by SDK key, and uninitialized clients are logged and treated as absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LaunchDarkly.Sdk;
using LaunchDarkly.Sdk.Server;
using Microsoft.Extensions.Logging;
using UiPath.ActionCenterService.Application.Providers.FeatureFlag.Interfaces;
using UiPath.ActionCenterService.Application.Services;
using UiPath.ActionCenterService.Core.Dto;
using UiPath.ActionCenterService.LaunchDarkly.Exceptions;
using UiPath.ActionCenterService.LaunchDarkly.Interfaces;

namespace UiPath.ActionCenterService.Application.Providers.FeatureFlag
{
    public class LaunchDarklyFeatureProvider : IFeatureProvider
    {
        private readonly ILaunchDarklyProvider _launchDarklyProvider;

        private readonly ILogger<FeatureService> _logger;

        public LaunchDarklyFeatureProvider(ILaunchDarklyProvider launchDarklyProvider, ILogger<FeatureService> logger)
        {
            _launchDarklyProvider = launchDarklyProvider;
            _logger = logger;
        }

        public List<FeatureFlagDto> GetFeatures(LocationServiceHeadersDto locationServiceHeaders,
            TokenClaimsDto tokenClaims, string groupName,
            Dictionary<string, FeatureAttributesDto> featureConfig)
        {
            var featureFlags = new List<FeatureFlagDto>();
            var user = CreateLaunchDarklyUser(locationServiceHeaders, tokenClaims);

            // A null group name selects the features of every group.
            var groupConfig = featureConfig.Where(gfc => groupName == null ||
                gfc.Value.GroupName.Equals(groupName, StringComparison.InvariantCultureIgnoreCase)).ToDictionary(gfc => gfc.Key, gfc => gfc.Value);

            // Blank keys are dropped and duplicates merged, so each client's flag state is fetched
            // once, and a null state from a missing or uninitialized client is kept as the value.
            // For example, two features on key A and one with no key make a single AllFlagsState
            // call for A.
            var launchDarklyFeatureStates = groupConfig.Select(gfc => gfc.Value.LaunchdarklySdkKey).Where(ldKey => !string.IsNullOrWhiteSpace(ldKey)).Distinct().ToDictionary(ldKey => ldKey, ldKey => GetAllFlagsState(ldKey, user));


			foreach (var config in groupConfig) {
                // A whitespace-only key was filtered out above, so ContainsKey fails and the
                // default is used, the same as for a null key.
                if (launchDarklyFeatureStates.Count == 0 || config.Value.LaunchdarklySdkKey == null || !launchDarklyFeatureStates.ContainsKey(config.Value.LaunchdarklySdkKey)) {
                    featureFlags.Add(new FeatureFlagDto(config.Key, config.Value.DefaultValue));
                } else {
                    // A flag the state does not hold answers the configured default.
                    var flagValue = launchDarklyFeatureStates[config.Value.LaunchdarklySdkKey]?.GetFlagValueJson(config.Value.FeatureFlagKey);
                    // The ?. on the state makes flagValue null when the client was missing or
                    // uninitialized, and that case also falls to the default.
                    featureFlags.Add(new FeatureFlagDto(config.Key, flagValue is { IsNull: false } value ? value.AsBool : config.Value.DefaultValue));
                }
            }

            return featureFlags;
        }

        /// <summary>
        /// Precondition: both arguments must be non-null, because the user is built outside the
        /// try. Any exception from the lookup itself is logged, and the default is returned.
        /// </summary>
        public bool GetFeatureFlagForUser(FeatureAttributesDto featureAttributes,
            LocationServiceHeadersDto locationServiceHeaders, TokenClaimsDto tokenClaims)
        {
            var user = CreateLaunchDarklyUser(locationServiceHeaders, tokenClaims);
            try {
                return GetFeatureFlagForUser(featureAttributes, user);
            } catch (Exception ex) {
                _logger.LogError(ex, "Failed to get feature flag");
                return featureAttributes.DefaultValue;
            }
        }

        /// <summary>
        /// A null client falls through ?? to the default, and BoolVariation also receives the
        /// default to return when the flag cannot be evaluated. Only the uninitialized-client
        /// exception is caught here; others reach the public overload's catch.
        /// </summary>
        private bool GetFeatureFlagForUser(FeatureAttributesDto featureAttributes, User user)
        {
            try {
                return _launchDarklyProvider.GetLDClient(featureAttributes.LaunchdarklySdkKey)?.BoolVariation(featureAttributes.FeatureFlagKey, user, featureAttributes.DefaultValue) ?? featureAttributes.DefaultValue;
            } catch (LaunchDarklyClientUninitializedException exception) {
                _logger.LogError(exception, "Failed to initialize launch darkly client");
                return featureAttributes.DefaultValue;
            }
        }

        /// <summary>
        /// Returns null instead of a state when the provider has no client for the key or the
        /// client is uninitialized, and GetFeatures then gives those features their defaults. Other
        /// exceptions are caught neither here nor in GetFeatures.
        /// </summary>
        private FeatureFlagsState GetAllFlagsState(string launchDarklySdkKey, User user)
        {
            try {
                return _launchDarklyProvider.GetLDClient(launchDarklySdkKey)?.AllFlagsState(user);
            } catch (LaunchDarklyClientUninitializedException exception) {
                _logger.LogError(exception, "Failed to initialize launch darkly client");
                return null;
            }
        }

        /// <summary>
        /// The user is keyed by the token's user id. First name, last name and email are marked as
        /// private attributes, and the account and tenant ids and names are added as custom
        /// attributes that flag rules can match on.
        /// </summary>
        private User CreateLaunchDarklyUser(LocationServiceHeadersDto locationServiceHeaders,
            TokenClaimsDto tokenClaims)
        {
            return User.Builder(tokenClaims.UserId)
                .FirstName(tokenClaims.UserFirstName).AsPrivateAttribute()
                .LastName(tokenClaims.UserLastName).AsPrivateAttribute()
                .Email(tokenClaims.UserEmail).AsPrivateAttribute()
                .Custom("accountId", locationServiceHeaders.AccountId)
                .Custom("accountName", locationServiceHeaders.AccountName)
                .Custom("tenantId", locationServiceHeaders.TenantId)
                .Custom("tenantName", locationServiceHeaders.TenantName).Build();
            
        }
    }
}
