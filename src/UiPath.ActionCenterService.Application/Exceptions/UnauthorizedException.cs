/*
 * Exception for unauthorized requests that adds nothing of its own: each constructor forwards the
 * error code, and the message and inner exception when given, to BaseException, so the code is
 * kept on ErrorCode.
 */
using System;
using UiPath.ActionCenterService.Core;

namespace UiPath.ActionCenterService.Application.Exceptions
{
    [Serializable]
    public class UnauthorizedException : BaseException
    {
        public UnauthorizedException(ErrorCode errorCode)
            : base(errorCode)
        {
        }

        public UnauthorizedException(ErrorCode errorCode, string message)
            : base(errorCode, message)
        {
        }

        public UnauthorizedException(ErrorCode errorCode, string message, Exception innerException)
            : base(errorCode, message, innerException)
        {
        }
    }
}
