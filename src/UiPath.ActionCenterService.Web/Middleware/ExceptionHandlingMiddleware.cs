/*
 * Catches exceptions thrown further down the pipeline and turns them into responses.
 * BadHttpRequestException is logged as a warning and only its status code is set; any other
 * exception is logged as an error and answered with the status code and error from
 * GetExceptionResponse as a JSON body. Neither branch rethrows.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using UiPath.ActionCenterService.Web.Utils;

namespace UiPath.ActionCenterService.Web.Middleware
{
    public class ExceptionHandlingMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly ILogger _logger;

        public ExceptionHandlingMiddleware(RequestDelegate next, ILogger<ExceptionHandlingMiddleware> logger)
        {
            _logger = logger;
            _next = next;
        }

        public async Task InvokeAsync(HttpContext httpContext)
        {
            try
            {
                await _next(httpContext);
            }
            catch (BadHttpRequestException exception)
            {
                _logger.LogWarning(exception, "BadHttpRequestException occurred.");
                // Status and headers cannot change once the response has started, so a partly
                // written response is left as it is.
                if (!httpContext.Response.HasStarted)
                {
                    httpContext.Response.StatusCode = exception.StatusCode;
                }
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "An error has occurred.");
                await HandleException(httpContext, exception);
            }
        }

        private static Task HandleException(HttpContext context, Exception exception)
        {
            // Same rule as above: nothing is written after the response has started.
            if (context.Response.HasStarted)
            {
                return Task.CompletedTask;
            }

            var response = exception.GetExceptionResponse();
            context.Response.ContentType = "application/json";
            context.Response.StatusCode = (int)response.StatusCode;
            return context.Response.WriteAsync(response.Error.ToString());
        }
    }
}
