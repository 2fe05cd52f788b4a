/*
 * Exception that pairs a standard Exception with a read-only ErrorCode. Each constructor sets the
 * code, and passes the message and inner exception to Exception when they are given, so the
 * one-argument form keeps the default message.
 */
using System;
using UiPath.ActionCenterService.Core;
namespace UiPath.ActionCenterService.Application.Exceptions
{
    [Serializable]
    public class BaseException : Exception
    {
        public ErrorCode ErrorCode { get; }

        public BaseException(ErrorCode errorCode)
        {
            ErrorCode = errorCode;
        }

        public BaseException(ErrorCode errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public BaseException(ErrorCode errorCode, string message, Exception innerException) : base(message, innerException)
        {
            ErrorCode = errorCode;
        }
    }
}
