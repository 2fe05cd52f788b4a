/*
 * Exception for rejected input that adds nothing of its own: each constructor forwards the error
 * code, and the message and inner exception when given, to BaseException, which keeps the code on
 * ErrorCode.
 */
using System;
using UiPath.ActionCenterService.Core;

namespace UiPath.ActionCenterService.Application.Exceptions
{
    [Serializable]
    public class BadRequestException : BaseException
    {
        public BadRequestException(ErrorCode errorCode) : base(errorCode)
        {
        }

		public BadRequestException(ErrorCode errorCode, string message) : base(errorCode, message)
		{
		}

		public BadRequestException(ErrorCode errorCode, string message, Exception innerException) : base(errorCode, message, innerException)
		{
		}
	}
}
