/*
 * Exception the provider throws after disposing a new client still uninitialized after the
 * configured wait.
 */
namespace UiPath.ActionCenterService.LaunchDarkly.Exceptions;

public class LaunchDarklyClientUninitializedException : Exception
{
    public LaunchDarklyClientUninitializedException()
    {
    }

    public LaunchDarklyClientUninitializedException(string message) : base(message)
    {
    }
}
