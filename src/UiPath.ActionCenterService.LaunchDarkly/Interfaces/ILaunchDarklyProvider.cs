using LaunchDarkly.Sdk.Server.Interfaces;

namespace UiPath.ActionCenterService.LaunchDarkly.Interfaces;
/// <summary>
/// Launch Darkly Provider
/// </summary>
public interface ILaunchDarklyProvider
{
    /// <summary>
    /// Get existing LaunchDarkly client Initialized from SDK Key or Create a new LaunchDarkly Client
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    /// <exception cref="LaunchDarklyClientUninitializedException"></exception>

    ILdClient GetLDClient(string key);
}
