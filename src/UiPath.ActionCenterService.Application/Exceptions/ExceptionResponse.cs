/*
 * Pairs an ApiError body with the HTTP status to send; both are set once in the constructor and
 * are read-only outside it.
 */
using System.Net;

namespace UiPath.ActionCenterService.Application.Exceptions
{
    public class ExceptionResponse
    {
        public ApiError Error { get; private set; }

        public HttpStatusCode StatusCode { get; private set; }

        public ExceptionResponse(ApiError error, HttpStatusCode statusCode)
        {
            Error = error;
            StatusCode = statusCode;
        }
    }
}
