/*
 * Action filter that, on cloud instances, makes every request carry four location headers and
 * throws a BadRequestException naming the first one absent. The cloud flag is read from
 * configuration on each request, so off-cloud requests skip the check. After validation the filter
 * always copies the same four headers into a LocationServiceHeadersDto and stores it in the
 * request's feature collection, keyed by that type. Later code can then read it from there, though
 * off-cloud its values may be empty.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using UiPath.ActionCenterService.Application.Exceptions;
using UiPath.ActionCenterService.Core;
using UiPath.ActionCenterService.Core.Dto;

namespace UiPath.ActionCenterService.Web.Attributes;

public class ValidateLocationServiceHeadersAttribute : Attribute, IActionFilter
{
    private readonly ILogger<ValidateLocationServiceHeadersAttribute> _logger;
    /// <summary>
    /// Array order decides which missing header is reported when several are absent.
    /// </summary>
    private readonly string[] _expectedHeaders =
    {
        Constants.AccountIdHeader,
        Constants.TenantIdHeader,
        Constants.AccountNameHeader,
        Constants.TenantNameHeader
    };

    public ValidateLocationServiceHeadersAttribute(ILogger<ValidateLocationServiceHeadersAttribute> logger)
    {
        _logger = logger;
    }

    public void OnActionExecuted(ActionExecutedContext context)
    {
    }

    public void OnActionExecuting(ActionExecutingContext context)
    {
        var iConfiguration = (IConfiguration)context.HttpContext.RequestServices.GetService(typeof(IConfiguration));
        var isCloudInstance = iConfiguration.GetValue<bool>(Constants.CloudInstanceConfigKey);

        ValidateHeaders(context, isCloudInstance);

        // Setting a feature of the same type again replaces the earlier one.
        context.HttpContext.Features.Set(new LocationServiceHeadersDto(
            context.HttpContext.Request.Headers[Constants.AccountIdHeader],
            context.HttpContext.Request.Headers[Constants.AccountNameHeader],
            context.HttpContext.Request.Headers[Constants.TenantIdHeader],
            context.HttpContext.Request.Headers[Constants.TenantNameHeader]));
    }

    protected void ValidateHeaders(ActionExecutingContext context, bool isCloudInstance)
    {
        if (!isCloudInstance)
        {
            return;
        }

        foreach (var expectedHeader in _expectedHeaders)
        {
            if (!context.HttpContext.Request.Headers.ContainsKey(expectedHeader))
            {
                throw new BadRequestException(ErrorCode.HeaderMissing,
                    string.Format(ErrorMessage.HeaderMissing, expectedHeader));
            }
        }
    }
}
