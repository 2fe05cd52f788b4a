/*
 * Declares how feature flags are resolved from location-service headers and token claims, either
 * as a list for a named group or as one feature's value.
 */
using System.Collections.Generic;
using UiPath.ActionCenterService.Core.Dto;

namespace UiPath.ActionCenterService.Application.Providers.FeatureFlag.Interfaces
{
    public interface IFeatureProvider
    {
        List<FeatureFlagDto> GetFeatures(LocationServiceHeadersDto locationServiceHeaders, TokenClaimsDto tokenClaims, 
            string groupName, Dictionary<string, FeatureAttributesDto> featureConfig);
        /// <summary>
        /// Gives a single true-or-false answer for one feature's attributes.
        /// </summary>
        bool GetFeatureFlagForUser(FeatureAttributesDto featureAttributes, LocationServiceHeadersDto locationServiceHeaders, TokenClaimsDto tokenClaims);
    }
}
