using System;
using UiPath.ActionCenterService.Application.Exceptions;
using UiPath.ActionCenterService.Core;

namespace UiPath.ActionCenterService.Web.Utils
{
    public static partial class ExceptionUtils
    {
        /// <summary>
        /// A BaseException carries its own code and message; anything else is reported as an
        /// internal server error without its details.
        /// </summary>
        private static ApiError GetApiError(Exception exception)
        {
            if (exception is BaseException baseException)
            {
                return new ApiError((int)baseException.ErrorCode, baseException.Message);
            }

            return new ApiError((int)ErrorCode.InternalServerError, ErrorMessage.InternalServerError);
        }
    }
}
