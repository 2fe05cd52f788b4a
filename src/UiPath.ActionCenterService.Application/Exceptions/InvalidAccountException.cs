/*
 * Exception for an invalid account that adds nothing of its own: each constructor forwards the
 * error code, and the message and inner exception when given, to BaseException, which stores the
 * code on ErrorCode.
 */
using System;
using UiPath.ActionCenterService.Core;

namespace UiPath.ActionCenterService.Application.Exceptions
{
    [Serializable]
    public class InvalidAccountException : BaseException
    {
        public InvalidAccountException(ErrorCode errorCode)
            : base(errorCode)
        {
        }

        public InvalidAccountException(ErrorCode errorCode, string message)
            : base(errorCode, message)
        {
        }

        public InvalidAccountException(ErrorCode errorCode, string message, Exception innerException)
            : base(errorCode, message, innerException)
        {
        }        
    }
}
