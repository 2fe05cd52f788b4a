/*
 * Helpers called from the JWT events in Startup. One turns an authentication failure into a JSON
 * error response; the other checks, on cloud instances, that the account id header names the
 * token's partition.
 */
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Http;
using System;
using System.Threading.Tasks;
using UiPath.ActionCenterService.Application.Exceptions;
using UiPath.ActionCenterService.Core;

namespace UiPath.ActionCenterService.Web.Utils
{
    public static class AuthenticationUtils
    {
        public static Task CreateResponse(ResultContext<JwtBearerOptions> context, Exception exception)
        {
            ExceptionResponse response;

            // Token validation failures, including their subclasses, and argument errors all get
            // one generic invalid-token error. Any other exception keeps its own code and message.
            if (exception is Microsoft.IdentityModel.Tokens.SecurityTokenValidationException
                || exception is ArgumentException)
            {
                response = ExceptionUtils.GetExceptionResponse(new UnauthorizedException(
                    ErrorCode.AuthenticationFailed,
                    string.Format(ErrorMessage.AuthenticationFailed, ErrorMessage.InvalidToken)));
            }
            else
            {
                response = ExceptionUtils.GetExceptionResponse(exception);
            }

            context.Response.ContentType = "application/json";
            // The status code and the body both come from the mapped response; the body is its
            // Error written as a string.
            context.Response.StatusCode = (int)response.StatusCode;

            return context.Response.WriteAsync(response.Error.ToString());
        }

        public static void ValidateAccount(bool isCloudInstance, string claimAccountId, string headerAccountId)
        {
            if (isCloudInstance)
            {
                // An empty header fails first. The comparison ignores case, so header "ABC" passes
                // against claim "abc", while a missing claim never matches a non-empty header.
                if (string.IsNullOrEmpty(headerAccountId))
                {
                    throw new InvalidAccountException(
                        ErrorCode.AccountIdHeaderMissing,
                        ErrorMessage.AccountIdHeaderMissing);
                }

                if (!headerAccountId.Equals(claimAccountId, StringComparison.InvariantCultureIgnoreCase))
                {
                    throw new InvalidAccountException(
                        ErrorCode.InvalidAccount,
                        string.Format(ErrorMessage.InvalidAccount, headerAccountId));
                }
            }
        }
    }
}
