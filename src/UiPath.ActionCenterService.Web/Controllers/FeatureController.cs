/*
 * Answers feature-flag queries for authorized callers by passing the request's location-service
 * headers and token claims, both read as typed entries from HttpContext.Features, to
 * IFeatureService. Each action first runs ValidateLocationServiceHeadersAttribute, resolved from
 * dependency injection through ServiceFilter. GetFeatures and GetFeaturesByGroupName make the same
 * service call and differ only in the group argument: null for all features, the route value
 * otherwise.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using UiPath.ActionCenterService.Application.Interfaces;
using UiPath.ActionCenterService.Core.Dto;
using UiPath.ActionCenterService.Web.Attributes;

namespace UiPath.ActionCenterService.Web.Controllers;

[Route("[controller]")]
[ApiController]
[Authorize]
public class FeatureController : Controller
{
    private readonly IFeatureService _featureService;

    public FeatureController(IFeatureService featureService)
    {
        _featureService = featureService;
    }

    [HttpGet("isFeatureEnabled/{featureName}")]
    [ServiceFilter(typeof(ValidateLocationServiceHeadersAttribute))]
    public FeatureFlagResponseDto IsFeatureEnabled(string featureName)
    {
        return _featureService.IsFeatureEnabled(featureName, GetLocationServiceHeadersFromContext(), GetTokenClaimsFromContext());
    }

    [HttpGet("features")]
    [ServiceFilter(typeof(ValidateLocationServiceHeadersAttribute))]
    public List<FeatureFlagDto> GetFeatures()
    {
        return _featureService.GetFeatures(GetLocationServiceHeadersFromContext(), GetTokenClaimsFromContext(), null);
    }

    [HttpGet("features/{groupName}")]
    [ServiceFilter(typeof(ValidateLocationServiceHeadersAttribute))]
    public List<FeatureFlagDto> GetFeaturesByGroupName(string groupName)
    {
        return _featureService.GetFeatures(GetLocationServiceHeadersFromContext(), GetTokenClaimsFromContext(), groupName);
    }

    /// <summary>
    /// Features.Get returns null when nothing of this type was stored for the request, so the
    /// service can receive null claims.
    /// </summary>
    private TokenClaimsDto GetTokenClaimsFromContext()
    {
        return GetCollectionFeatures().Get<TokenClaimsDto>();
    }

    private LocationServiceHeadersDto GetLocationServiceHeadersFromContext()
    {
        return GetCollectionFeatures().Get<LocationServiceHeadersDto>();
    }

    private Microsoft.AspNetCore.Http.Features.IFeatureCollection GetCollectionFeatures()
    {
        return ControllerContext.HttpContext.Features;
    }
}
