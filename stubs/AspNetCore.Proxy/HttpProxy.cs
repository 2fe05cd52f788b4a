// Stand-in for the AspNetCore.Proxy package, which NuGet does not serve here. It holds only the members
// this project calls, and really forwards the incoming request through the named HttpClient.
using System;
using System.Net.Http;
using System.Threading.Tasks;
using AspNetCore.Proxy.Options;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace AspNetCore.Proxy
{
    public static class ProxyExtensions
    {
        public static IServiceCollection AddProxies(this IServiceCollection services) => services.AddHttpClient();

        /// <summary>
        /// Sends the incoming method, headers and body to the url, runs BeforeSend on the outgoing
        /// message and AfterReceive on the answer before anything is written, then copies status,
        /// headers and body back. An exception while sending goes to HandleFailure, with status 502.
        /// </summary>
        public static async Task HttpProxyAsync(this ControllerBase controller, string url, HttpProxyOptions options)
        {
            var context = controller.HttpContext;
            var client = context.RequestServices.GetRequiredService<IHttpClientFactory>().CreateClient(options.HttpClientName ?? string.Empty);
            using var request = new HttpRequestMessage(new HttpMethod(context.Request.Method), url);
            if (context.Request.ContentLength > 0 || context.Request.Headers.TransferEncoding.Count > 0)
            {
                request.Content = new StreamContent(context.Request.Body);
            }

            foreach (var header in context.Request.Headers)
            {
                if (header.Key.Equals("Host", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                if (!request.Headers.TryAddWithoutValidation(header.Key, (string[])header.Value))
                {
                    request.Content?.Headers.TryAddWithoutValidation(header.Key, (string[])header.Value);
                }
            }

            if (options.ShouldAddForwardedHeaders)
            {
                request.Headers.TryAddWithoutValidation("X-Forwarded-For", context.Connection.RemoteIpAddress?.ToString());
                request.Headers.TryAddWithoutValidation("X-Forwarded-Proto", context.Request.Scheme);
                request.Headers.TryAddWithoutValidation("X-Forwarded-Host", context.Request.Host.Value);
            }

            if (options.BeforeSend != null)
            {
                await options.BeforeSend(context, request);
            }

            HttpResponseMessage response;
            try
            {
                response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, context.RequestAborted);
            }
            catch (Exception exception) when (options.HandleFailure != null)
            {
                context.Response.StatusCode = StatusCodes.Status502BadGateway;
                await options.HandleFailure(context, exception);
                return;
            }

            using (response)
            {
                if (options.AfterReceive != null)
                {
                    await options.AfterReceive(context, response);
                }

                context.Response.StatusCode = (int)response.StatusCode;
                foreach (var header in response.Headers)
                {
                    context.Response.Headers.Append(header.Key, header.Value as string[] ?? [.. header.Value]);
                }

                foreach (var header in response.Content.Headers)
                {
                    context.Response.Headers.Append(header.Key, header.Value as string[] ?? [.. header.Value]);
                }

                context.Response.Headers.Remove("Transfer-Encoding");
                await response.Content.CopyToAsync(context.Response.Body, context.RequestAborted);
            }
        }
    }
}

namespace AspNetCore.Proxy.Options
{
    public sealed class HttpProxyOptions
    {
        internal bool ShouldAddForwardedHeaders { get; set; } = true;
        internal string HttpClientName { get; set; }
        internal Func<HttpContext, HttpRequestMessage, Task> BeforeSend { get; set; }
        internal Func<HttpContext, HttpResponseMessage, Task> AfterReceive { get; set; }
        internal Func<HttpContext, Exception, Task> HandleFailure { get; set; }
    }

    public sealed class HttpProxyOptionsBuilder
    {
        private readonly HttpProxyOptions _options = new();

        public static HttpProxyOptionsBuilder Instance => new();

        public HttpProxyOptionsBuilder WithShouldAddForwardedHeaders(bool shouldAdd) => With(() => _options.ShouldAddForwardedHeaders = shouldAdd);

        public HttpProxyOptionsBuilder WithHttpClientName(string httpClientName) => With(() => _options.HttpClientName = httpClientName);

        public HttpProxyOptionsBuilder WithBeforeSend(Func<HttpContext, HttpRequestMessage, Task> beforeSend) => With(() => _options.BeforeSend = beforeSend);

        public HttpProxyOptionsBuilder WithAfterReceive(Func<HttpContext, HttpResponseMessage, Task> afterReceiveAction) => With(() => _options.AfterReceive = afterReceiveAction);

        public HttpProxyOptionsBuilder WithHandleFailure(Func<HttpContext, Exception, Task> errorFunc) => With(() => _options.HandleFailure = errorFunc);

        public HttpProxyOptions Build() => _options;

        private HttpProxyOptionsBuilder With(Action set)
        {
            set();
            return this;
        }
    }
}
