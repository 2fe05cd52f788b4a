/*
 * Answers feature flag questions from a table of features loaded once from configuration. The
 * constructor reads the configured groups and features into a case-insensitive map, giving each
 * feature its group key and, through its project name, an SDK key. A single lookup returns false
 * for unknown names, and it calls the IFeatureProvider only on a cloud instance with both token
 * claims and location headers present; otherwise it returns the configured default. A list lookup
 * returns defaults when either argument is missing, and otherwise hands the whole map to the
 * provider.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using UiPath.ActionCenterService.Application.Interfaces;
using UiPath.ActionCenterService.Application.Providers.FeatureFlag.Interfaces;
using UiPath.ActionCenterService.Core;
using UiPath.ActionCenterService.Core.Dto;

namespace UiPath.ActionCenterService.Application.Services
{
    public class FeatureService : IFeatureService
    {
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Maps each feature name to its attributes, with case-insensitive comparison; it is filled
        /// once by LoadFeatureConfig and not changed afterwards.
        /// </summary>
        private Dictionary<string, FeatureAttributesDto> _featureConfig;
        private readonly bool _cloudInstance;
        private readonly IFeatureProvider _featureProvider;
        private readonly ILogger<FeatureService> _logger;
        public FeatureService(IConfiguration configuration, IFeatureProvider featureProvider,
            ILogger<FeatureService> logger)
        {
            _configuration = configuration;
            // Must run after _configuration is assigned, because it reads it; it does not use
            // _logger, which is set later.
            LoadFeatureConfig();
            _cloudInstance = _configuration.GetValue<bool>(Constants.CloudInstanceConfigKey, false);
            _featureProvider = featureProvider;
            _logger = logger;
        }

        public FeatureFlagResponseDto IsFeatureEnabled(string featureName,
            LocationServiceHeadersDto locationServiceHeaders, TokenClaimsDto tokenClaims)
        {
            // An unknown name answers false rather than raising an error.
            if (!IsRegisteredFeature(featureName)) {
                return new FeatureFlagResponseDto(false);
            }

            var featureAttribute = _featureConfig.GetValueOrDefault(featureName);
            var featureStatus = new FeatureFlagResponseDto(featureAttribute.DefaultValue);

            // Off cloud, or with missing claims or headers, the configured default is returned
            // without calling the provider. For example, a feature whose DefaultValue is true
            // reports true on a non-cloud instance.
            if (!_cloudInstance || !ValidateArguments(tokenClaims, locationServiceHeaders)) {
                return featureStatus;
            }

            var featureFlag =
                _featureProvider.GetFeatureFlagForUser(featureAttribute, locationServiceHeaders, tokenClaims);
            _logger.LogInformation(
                "FeatureFlag:{0}, FeatureName:{1},UserId:{2},AccountId:{3},TenantId:{4}",
                featureFlag, featureName, tokenClaims.UserId, tokenClaims.AccountId, locationServiceHeaders.TenantId);
            return new FeatureFlagResponseDto(featureFlag);

        }

        /// <summary>
        /// Expects configuration shaped {FeaturesKey}:{group}:{feature}:{attribute}, and each
        /// feature is created with its group's key and then bound. The SDK key is read from
        /// {LaunchDarklySdkKey}:{project}, and it is null when the project name is blank or that
        /// entry is missing. A feature name repeated in any two groups, even with different case,
        /// makes Add throw and construction fail.
        /// </summary>
        private void LoadFeatureConfig()
        {
            _featureConfig = new Dictionary<string, FeatureAttributesDto>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var groupConfig in _configuration.GetSection(Constants.FeaturesKey).GetChildren())
            {
                foreach (var featureConfig in groupConfig.GetChildren())
                {
                    var featureAttr = new FeatureAttributesDto(groupConfig.Key);
                    _configuration.GetSection($"{Constants.FeaturesKey}:{groupConfig.Key}:{featureConfig.Key}").Bind(featureAttr);
                    featureAttr.LaunchdarklySdkKey =
                        string.IsNullOrWhiteSpace(featureAttr.LaunchDarklyProjectName) ? null : _configuration.GetValue<string>($"{Constants.LaunchDarklySdkKey}:{featureAttr.LaunchDarklyProjectName}");
                    _featureConfig.Add(featureConfig.Key, featureAttr);
                }
            }
        }

        private bool IsRegisteredFeature(string featureName)
        {
            return _featureConfig.ContainsKey(featureName);
        }

        /// <summary>
        /// Checks both arguments instead of stopping at the first, so each missing one gets its own
        /// log line.
        /// </summary>
        private bool ValidateArguments(TokenClaimsDto tokenClaims, LocationServiceHeadersDto locationServiceHeaders)
        {
            var valid = true;
            if (tokenClaims == null) {
                _logger.LogInformation("Token claims is null");
                valid = false;
            }

            if (locationServiceHeaders == null) {
                _logger.LogInformation("Location service headers is null");
                valid = false;
            }

            return valid;
        }

        public List<FeatureFlagDto> GetFeatures(LocationServiceHeadersDto locationServiceHeaders, TokenClaimsDto tokenClaims, string groupName)
        {
            // With claims or headers missing, each matching configured feature is reported at its
            // default, without calling the provider.
            if (!ValidateArguments(tokenClaims, locationServiceHeaders)) {
                var features = new List<FeatureFlagDto>();
                foreach (var config in _featureConfig) {
                    // A null group name selects the features of every group.
                    if (groupName == null || config.Value.GroupName.Equals(groupName, StringComparison.InvariantCultureIgnoreCase)) {
                        features.Add(new FeatureFlagDto(config.Key, config.Value.DefaultValue));
                    }
                }

                return features;
            }

            // The provider is called here whether or not this is a cloud instance, and it receives
            // the full map and filters it by group itself.
            return _featureProvider.GetFeatures(locationServiceHeaders, tokenClaims, groupName, _featureConfig);
        }
    }
}
