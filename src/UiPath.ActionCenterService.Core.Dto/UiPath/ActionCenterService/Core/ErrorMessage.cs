/*
 * Message templates that match ErrorCode members by name; NullToken and InvalidToken have no
 * matching code.
 */
namespace UiPath.ActionCenterService.Core
{
    public static class ErrorMessage
    {
        public const string InternalServerError = "Internal Server Error";
        /// <summary>
        /// Templates with {0} are filled with string.Format; for example, HeaderMissing with
        /// "Authorization" gives "Header Authorization is missing from the request".
        /// </summary>
        public const string AuthenticationFailed = "User is unauthenticated. {0}";
        public const string InvalidAccount = "User does not have access to account {0}";
        public const string AccountIdHeaderMissing = "Account Id header is missing from request";
        public const string NullToken = "No authorization token was found";
        public const string InvalidToken = "Invalid authorization token";
        public const string HeaderMissing = "Header {0} is missing from the request";
        public const string InvalidHeader = "Header {0} is Invalid";
    }
}
