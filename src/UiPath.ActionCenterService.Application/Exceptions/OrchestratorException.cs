/*
 * Plain Exception subtype that carries only a message.
 */
using System;

namespace UiPath.ActionCenterService.Application.Exceptions
{
    public class OrchestratorException : Exception
    {
        public OrchestratorException(string message) : base(message) { }
    }
}
