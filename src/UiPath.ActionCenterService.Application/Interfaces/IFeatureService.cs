/*
 * Contract for feature flag lookups: one call resolves a single named feature for the caller's
 * headers and token claims, and the other lists features, optionally narrowed to one group.
 */
using System.Collections.Generic;
using UiPath.ActionCenterService.Core.Dto;

namespace UiPath.ActionCenterService.Application.Interfaces
{
    public interface IFeatureService
    {
        FeatureFlagResponseDto IsFeatureEnabled(string featureName,
            LocationServiceHeadersDto locationServiceHeaders, TokenClaimsDto tokenClaims);

        List<FeatureFlagDto> GetFeatures(LocationServiceHeadersDto locationServiceHeaders,
            TokenClaimsDto tokenClaims, string groupName = null);
    }
}
