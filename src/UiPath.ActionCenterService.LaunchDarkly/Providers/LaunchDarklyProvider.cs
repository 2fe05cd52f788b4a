using System.Collections.Concurrent;
using LaunchDarkly.Sdk.Server;
using LaunchDarkly.Sdk.Server.Interfaces;
using Microsoft.Extensions.Configuration;
using UiPath.ActionCenterService.LaunchDarkly.Exceptions;
using UiPath.ActionCenterService.LaunchDarkly.Interfaces;

namespace UiPath.ActionCenterService.LaunchDarkly.Providers;

/// <summary>
///     Launch Darkly Provider
/// </summary>
public class LaunchDarklyProvider : ILaunchDarklyProvider
{
    /// <summary>
    /// Read from configuration in milliseconds; when the key is absent the wait defaults to 5000,
    /// so every cache miss blocks the calling thread for 5 seconds.
    /// </summary>
    private const string ldClientInitializationTimeKey = "LdClientInitializationTime";

    private readonly IConfiguration _configuration;

    private readonly ConcurrentDictionary<string, ILdClient> ldClientMap = new();

    /// <summary>
    ///     Constructor
    /// </summary>
    /// <param name="configuration"></param>
    public LaunchDarklyProvider(IConfiguration configuration)
    {
        _configuration = configuration;
    }


    /// <summary>
    ///     Get existing LaunchDarkly client Initialized from SDK Key or Create a new LaunchDarkly Client
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    /// <exception cref="LaunchDarklyClientUninitializedException"></exception>

    public ILdClient GetLDClient(string? key)
    {
        // A null key yields null rather than an exception.
        if (key is null) return null;

        var ldClient = GetLDClientFromMap(key);
        if (ldClient is null)
        {
            ldClient = GetLDClientInstance(key);
            // This is used to give time for the LDClient to initialize, as there is no definate way to know if the client is initialized or not.
            Thread.Sleep(_configuration.GetValue(ldClientInitializationTimeKey, 5000));
            // A client that has not come up within the wait is disposed and never cached, so the
            // next call for the same key builds and waits on a fresh client again.
            if (ldClient.Initialized)
            {
                // Two threads missing on the same key can both build clients; the first one cached
                // is returned to both, and the other client is disposed.
                var cachedClient = ldClientMap.GetOrAdd(key, ldClient);
                if (cachedClient != ldClient)
                {
                    ldClient.Dispose();
                }

                return cachedClient;
            }

            ldClient.Dispose();
            throw new LaunchDarklyClientUninitializedException("Unable to initialize Launch Darkly Client");
        }

        return ldClient;
    }

    protected virtual ILdClient GetLDClientInstance(string key)
    {
        return new LdClient(key);
    }

    protected virtual ILdClient GetLDClientFromMap(string key)
    {
        return ldClientMap.GetValueOrDefault(key);
    }
}
