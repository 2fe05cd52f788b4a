/*
 * Serializable Exception subtype that carries only a message.
 */
using System;

namespace UiPath.ActionCenterService.Application.Exceptions
{
    [Serializable]
    public class UiException : Exception
    {
        public UiException(string message) : base(message) { }
    }
}
