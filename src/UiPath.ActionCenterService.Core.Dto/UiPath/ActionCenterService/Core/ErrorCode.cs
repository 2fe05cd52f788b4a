/*
 * Numeric error codes whose member names match ErrorMessage constants; each value is set
 * explicitly and the values are not in sequence.
 */
namespace UiPath.ActionCenterService.Core
{
    public enum ErrorCode
    {
        InternalServerError = 500000,
        AuthenticationFailed = 401001,
        InvalidAccount = 401002,
        AccountIdHeaderMissing = 401003,
        HeaderMissing = 400001,
        InvalidHeader = 400002
    }
}
