/*
 * Converts exceptions into responses and parses error payloads returned by Orchestrator.
 * GetExceptionResponse picks a status code from the exception type and pairs it with the error
 * from GetApiError. ParseOrchestratorErrorResponse reads JSON as dynamic, finds a nested error
 * body to get a code, and never throws.
 */
using System;
using System.Net;
using Newtonsoft.Json;
using UiPath.ActionCenterService.Application.Exceptions;

namespace UiPath.ActionCenterService.Web.Utils
{
    public static partial class ExceptionUtils
    {
        public static ExceptionResponse GetExceptionResponse(this Exception exception)
        {
            var error = GetApiError(exception);
            HttpStatusCode httpStatusCode;
            // Type patterns: BadRequestException gives 400, UnauthorizedException or
            // InvalidAccountException gives 401, and any other exception gives 500.
            switch (exception)
            {
                case BadRequestException _:
                    httpStatusCode = HttpStatusCode.BadRequest;
                    break;
                case UnauthorizedException _:
                case InvalidAccountException _:
                    httpStatusCode = HttpStatusCode.Unauthorized;
                    break;
                default:
                    httpStatusCode = HttpStatusCode.InternalServerError;
                    break;
            }
            return new ExceptionResponse(error, httpStatusCode);
        }

        public static OrchestratorError ParseOrchestratorErrorResponse(string responseContent)
        {
            // Starts null so a parse failure still yields an error with no code.
            int? statusCode = null;
            string errorMessage;
            try
            {
                dynamic errorResponse = JsonConvert.DeserializeObject(responseContent);
                statusCode = ExtractErrorCode(errorResponse);
                var errorMessageObj = errorResponse?.message;
                // Message is read from the top level, not the nested body; with
                // {"error":{"code":5}} the code is 5 but the fallback text is used.
                errorMessage = errorMessageObj ?? "An unexpected error has occurred.";
            }
            catch (Exception ex)
            {
                // Any failure, such as invalid JSON or a null string, turns into that exception's
                // message; the code holds whatever was set before the throw.
                errorMessage = ex.Message;
            }
            return new OrchestratorError(errorMessage, statusCode);
        }

        private static int? ExtractErrorCode(dynamic response)
        {
            var body = GetErrorBody(response);
            // First non-null wins, in order errorCode, code, Code, error.code.
            return (int?)(body?.errorCode ?? body?.code ?? body?.Code ?? body?.error?.code);
        }

        /// <summary>
        /// Tries error.error, then error, then Error, and falls back to the whole payload, so flat
        /// and nested shapes both resolve.
        /// </summary>
        private static dynamic GetErrorBody(dynamic response) => response?.error?.error ?? response?.error ?? response?.Error ?? response;
    }
}
