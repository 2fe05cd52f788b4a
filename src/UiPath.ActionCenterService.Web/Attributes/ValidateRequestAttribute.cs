/*
 * Action filter that, on cloud instances, rejects requests whose service URL header is missing,
 * blank or not pointing at the configured platform URL. In each case it throws a
 * BadRequestException naming that header; off-cloud it returns at once.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Configuration;
using UiPath.ActionCenterService.Application.Exceptions;
using UiPath.ActionCenterService.Core;

namespace UiPath.ActionCenterService.Web.Attributes;

public class ValidateRequestAttribute : Attribute, IActionFilter
{
    private readonly string[] _expectedHeaders =
    [
        Constants.ServiceUrlHeader,
        Constants.FeatureTypeHeader,
    ];

    public ValidateRequestAttribute()
    {
    }

    private bool ValidateServiceUrlForCloud(string serviceUrlHeaderValue, string platformUrl)
    {
        try
        {
            // Only scheme, host and port survive, lowercased, and must equal the configured
            // platform URL string exactly, so paths and query in the header are ignored.
            return new Uri(serviceUrlHeaderValue).GetLeftPart(UriPartial.Authority).ToLower() == platformUrl;

        }
        catch (UriFormatException)
        {
            // Relative or malformed URLs make the Uri constructor throw, and that is turned into
            // an InvalidHeader error rather than a server error.
            return false;
        }
    }

    public void OnActionExecuted(ActionExecutedContext context)
    {
    }

    public void OnActionExecuting(ActionExecutingContext context)
    {
        var iConfiguration = (IConfiguration)context.HttpContext.RequestServices.GetService(typeof(IConfiguration));
        var isCloudInstance = iConfiguration.GetValue<bool>(Constants.CloudInstanceConfigKey);
        if (!isCloudInstance) return;

        string serviceUrlHeaderValue = context.HttpContext.Request?.Headers[Constants.ServiceUrlHeader].ToString();

        // Whitespace-only values count as missing.
        if (string.IsNullOrWhiteSpace(serviceUrlHeaderValue))
        {
            throw new BadRequestException(ErrorCode.HeaderMissing,
                string.Format(ErrorMessage.HeaderMissing, Constants.ServiceUrlHeader));
        }

        if (!ValidateServiceUrlForCloud(serviceUrlHeaderValue, iConfiguration.GetValue<string>(Constants.PlatformUrlConfigKey)))
        {
            throw new BadRequestException(ErrorCode.InvalidHeader, string.Format(ErrorMessage.InvalidHeader, Constants.ServiceUrlHeader));
        }
    }
}
