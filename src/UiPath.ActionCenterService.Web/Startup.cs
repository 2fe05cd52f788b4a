/*
 * Configures the service's dependency container and its HTTP request pipeline. Bearer tokens pass
 * through JWT events in a fixed flow: OnMessageReceived pulls the token from the Authorization
 * header, and the handler validates it against the identity provider. OnTokenValidated then caches
 * the token, stores its claims as a request feature and checks the account header. An exception
 * thrown in these events, or a failed validation, ends in OnAuthenticationFailed, which writes a
 * JSON error through AuthenticationUtils. Configure switches telemetry on or off and orders the
 * middleware so that error handling, routing and authentication come before the endpoints.
 */
using AspNetCore.Proxy;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Security.Claims;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using UiPath.ActionCenterService.AppInsightsConfiguration;
using UiPath.ActionCenterService.AppInsightsConfiguration.TelemetryProcessor;
using UiPath.ActionCenterService.Application.Exceptions;
using UiPath.ActionCenterService.Application.Interfaces;
using UiPath.ActionCenterService.Application.Providers.FeatureFlag;
using UiPath.ActionCenterService.Application.Providers.FeatureFlag.Interfaces;
using UiPath.ActionCenterService.Application.Providers.Telemetry;
using UiPath.ActionCenterService.Application.Providers.Telemetry.Interfaces;
using UiPath.ActionCenterService.Application.Services;
using UiPath.ActionCenterService.Core;
using UiPath.ActionCenterService.Core.Dto;
using UiPath.ActionCenterService.LaunchDarkly.Interfaces;
using UiPath.ActionCenterService.LaunchDarkly.Providers;
using UiPath.ActionCenterService.Web.Attributes;
using UiPath.ActionCenterService.Web.Extensions;
using UiPath.ActionCenterService.Web.HealthChecks;
using UiPath.ActionCenterService.Web.Middleware;
using UiPath.ActionCenterService.Web.Utils;

namespace UiPath.ActionCenterService.Web
{
    public class Startup
    {
        public IConfiguration Configuration { get; }

        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureServices(IServiceCollection services)
        {
            services.AddHttpContextAccessor();

            services.AddProxies();

            services.AddCustomCors(Configuration);

            services
                .AddApplicationInsightsTelemetry(Configuration)
                .AddApplicationInsightsTelemetryProcessor<RequestTelemetryProcessor>()
                .Configure<TelemetryProcessorSettings>(Configuration.GetSection("TelemetryProcessorSettings"));

            // Registers AutoMapper with the mapping profiles found in the assembly that holds
            // Startup.
            services.AddAutoMapper(typeof(Startup));
            // Startup's services are configured after Program's ClearProviders has run, so this
            // Application Insights logger is kept alongside NLog.
            services.AddLogging(builder => builder.AddApplicationInsights());
            services.AddSingleton<ITelemetryInitializer, UserTelemetryInitializer>();

            // Needed by OnTokenValidated, whose GetRequiredService call throws when IMemoryCache
            // is not registered.
            services.AddMemoryCache();

            services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme)
                .AddJwtBearer(options =>
                {
                    // The handler fetches the provider's signing keys from this authority.
                    // ValidIssuer repeats the same URL, so a token's iss must match it, while any
                    // audience is accepted.
                    options.Authority = Configuration.GetValue<string>(Constants.IDPUrlConfigKey);
                    // Claims keep their token names ("sub", "email"), which is how the middleware,
                    // telemetry and CreateTokenClaims read them.
                    options.MapInboundClaims = false;
                    options.TokenValidationParameters = new TokenValidationParameters
                    {
                        ValidateIssuer = true,
                        ValidateAudience = false,
                        ValidateLifetime = true,
                        ValidateIssuerSigningKey = true,
                        ValidIssuer = Configuration.GetValue<string>(Constants.IDPUrlConfigKey),
                    };
                    options.Events = new JwtBearerEvents
                    {
                        OnMessageReceived = context =>
                        {
                            var path = context.HttpContext.Request.Path;

                            // Health probe paths return before the token check, so liveness and
                            // readiness requests never raise the missing-token exception below.
                            if (path.StartsWithSegments("/health/ready") || path.StartsWithSegments("/health/live"))
                            {
                                return Task.CompletedTask;
                            }

                            var accessToken = context.Request.Headers[Constants.AuthorizationHeader].ToString();

                            if (!string.IsNullOrEmpty(accessToken) && accessToken.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                            {
                                // Slices off the seven-character prefix, which was matched
                                // case-insensitively above, and trims the rest, so "bearer abc "
                                // becomes "abc".
                                context.Token = accessToken["Bearer ".Length..].Trim();
                            }

                            // A header without the Bearer prefix, such as "Basic x", leaves Token
                            // unset and is treated like a missing token.
                            if (string.IsNullOrEmpty(context.Token))
                            {
                                // Only the root path "/" starts with the "/" segment, so any other
                                // path without a token throws here and is answered by
                                // OnAuthenticationFailed with the JSON 401 body.
                                if (!context.HttpContext.Request.Path.StartsWithSegments("/"))
                                {
                                    throw new UnauthorizedException(
                                        ErrorCode.AuthenticationFailed,
                                        string.Format(ErrorMessage.AuthenticationFailed, ErrorMessage.NullToken));
                                }
                            }

                            return Task.CompletedTask;
                        },
                        OnAuthenticationFailed = context => AuthenticationUtils.CreateResponse(context, context.Exception),
                        OnTokenValidated = async context =>
                        {
                            var cache = context.HttpContext.RequestServices.GetRequiredService<IMemoryCache>();
                            var accessToken = context.Request.Headers.Authorization.ToString().Replace("Bearer ", "");
                            var tokenKey = $"Token_{accessToken}";

                            // The raw token is cached under "Token_" plus the token and is added
                            // only the first time it is seen. Each later lookup renews the 10-hour
                            // sliding window, so the entry lives until 10 hours pass with no
                            // request carrying that token.
                            if (!cache.TryGetValue(tokenKey, out object value))
                            {
                                var cacheEntryOptions = new MemoryCacheEntryOptions().SetSlidingExpiration(TimeSpan.FromHours(10));
                                cache.Set(tokenKey, accessToken, cacheEntryOptions);
                            }

                            // Stores the claims as a request feature keyed by the TokenClaimsDto
                            // type, so later code in the same request can read them with
                            // Features.Get.
                            context.HttpContext.Features.Set(CreateTokenClaims(context.Principal));
                            // On cloud instances the account id header must match the partition id
                            // claim. The InvalidAccountException this may throw fails
                            // authentication and reaches OnAuthenticationFailed, which writes that
                            // exception's own error. Other instances skip the check.
                            AuthenticationUtils.ValidateAccount(Configuration.GetValue<bool>(Constants.CloudInstanceConfigKey), context.Principal.FindFirstValue(Constants.PartitionIdClaim), context.HttpContext.Request.Headers[Constants.AccountIdHeader]);

                            await Task.CompletedTask;
                        },
                        OnChallenge = context =>
                        {
                            // Skips the handler's default challenge, so the handler sets no status
                            // or WWW-Authenticate header of its own; error responses come from
                            // OnAuthenticationFailed.
                            context.HandleResponse();
                            return Task.CompletedTask;
                        }
                    };
                });

            // Endpoints that require authorization without naming a policy need at least one
            // "scope" claim whose value equals Constants.Scope exactly. Because inbound claim
            // mapping is off, the claim keeps that name.
            services.AddAuthorization(options =>
            {
                options.DefaultPolicy = new Microsoft.AspNetCore.Authorization.AuthorizationPolicyBuilder()
                    .RequireClaim("scope", Constants.Scope)
                    .Build();
            });

            services.AddControllers();
            services.AddHealthChecks();

            services.AddSingleton<IFeatureService, FeatureService>();
            services.AddSingleton<ILaunchDarklyProvider, LaunchDarklyProvider>();
            services.AddScoped<ValidateLocationServiceHeadersAttribute>();
            services.AddScoped<IOrchestratorService, OrchestratorService>();
            services.AddSingleton<IFeatureProvider, LaunchDarklyFeatureProvider>();
            services.AddSingleton<ITelemetryProvider, AppInsightsTelemetryProvider>();
            services.AddHttpClient();
            // Properties that are null are left out of JSON responses rather than written as null.
            services.AddControllers().AddJsonOptions(options =>
            {
                options.JsonSerializerOptions.DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull;
            });

            services.AddCustomHealthChecks();
        }

        /// <summary>
        /// Copies five claims into the DTO in constructor order: user id, partition id, first name,
        /// last name, email. FindFirstValue returns null for a missing claim, so that field is
        /// null.
        /// </summary>
        private TokenClaimsDto CreateTokenClaims(ClaimsPrincipal principal)
        {
            return new TokenClaimsDto
            (
                principal.FindFirstValue(Constants.UserIdClaim),
                principal.FindFirstValue(Constants.PartitionIdClaim),
                principal.FindFirstValue(Constants.FirstName),
                principal.FindFirstValue(Constants.LastName),
                principal.FindFirstValue(Constants.Email)
            );
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(
            IApplicationBuilder app,
            IWebHostEnvironment env,
            TelemetryConfiguration telemetryConfiguration,
            ITelemetryProvider telemetryProvider)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }

            // A missing DisableTelemetry key reads as false, so telemetry stays on. The on/off
            // event is tracked before telemetryConfiguration is changed below.
            var disableTelemetry = Configuration.GetValue<bool>("DisableTelemetry");
            var telemetryActionKey = disableTelemetry ? Constants.TelemetryOff : Constants.TelemetryOn;

            AppInsightsTelemetryProvider.TrackEvent(telemetryActionKey, telemetryProvider);

            // On Service Fabric the opposite key, EnabledTelemetry, decides instead, and a missing
            // key reads as false, so telemetry is disabled. Elsewhere DisableTelemetry is used
            // directly.
            if (Configuration.GetValue<bool>("IsServiceFabric"))
            {
                telemetryConfiguration.DisableTelemetry = !Configuration.GetValue<bool>("EnabledTelemetry");
            }
            else
            {
                telemetryConfiguration.DisableTelemetry = disableTelemetry;
            }

            // Registered first so that it wraps every later middleware and the endpoints, and
            // exceptions thrown further down the pipeline pass through it.
            app.UseMiddleware<ExceptionHandlingMiddleware>();
            app.UseCors();
            // Routing runs before authentication and authorization so the authorization middleware
            // can read the matched endpoint's metadata before UseEndpoints runs it.
            app.UseRouting();
            app.UseAuthentication();
            app.UseAuthorization();
            // These run after authentication, so for an authenticated request they see
            // HttpContext.User and the TokenClaimsDto feature set in OnTokenValidated.
            app.UseMiddleware<LogContextMiddleware>();
            app.UseMiddleware<SetInstallationIdEnvironmentMiddleware>();

            app.UseEndpoints(endpoints =>
            {
                endpoints.MapControllers();
            });

            app.UseCustomHealthChecks();
        }
    }
}
