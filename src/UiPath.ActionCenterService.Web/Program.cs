/*
 * Starts the web host and logs why it stopped. Main builds the NLog logger before the host, so a
 * failure while building or running is logged as fatal, rethrown and followed by an NLog shutdown.
 * CreateHostBuilder sends logging to NLog, adds prefixed environment variables and hands setup to
 * Startup.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.EnvironmentVariables;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using NLog;
using NLog.Web;
using System;
using System.Threading.Tasks;
using UiPath.ActionCenterService.Core;
using UiPath.ActionCenterService.Web.Utils;

namespace UiPath.ActionCenterService.Web
{
    public class Program
    {
        public static async Task Main(string[] args)
        {
            string environmentName = Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT");
            var logger = LoggerUtils.SetupLogger(environmentName);
            try
            {
                logger.Info("Action Center Service is starting ...");
                await CreateHostBuilder(args).Build().RunAsync();
            }
            catch (Exception ex)
            {
                logger.Fatal(ex, "Action Center Service stopped because of exception");
                throw;
            }
            finally
            {
                // Flushes and closes NLog targets so that messages still buffered, such as the
                // fatal entry above, are written before the process exits.
                NLog.LogManager.Shutdown();
            }
        }

        public static IHostBuilder CreateHostBuilder(string[] args)
            => Host.CreateDefaultBuilder(args)
            .ConfigureLogging(logging =>
             {
                 // Drops the default providers so logging goes to NLog; Trace passes every level
                 // on for NLog's own rules to filter.
                 logging.ClearProviders();
                 logging.SetMinimumLevel(Microsoft.Extensions.Logging.LogLevel.Trace);
             })
            .UseNLog()
            .ConfigureAppConfiguration((configurationBuilder) =>
            {
                // Added last, so a prefixed variable overrides appsettings and the command line;
                // the prefix is stripped, so prefix plus Foo__Bar sets Foo:Bar.
                configurationBuilder.AddEnvironmentVariables(prefix: Constants.EnvironmentVariablePrefix);
            })
            .ConfigureWebHostDefaults(webBuilder =>
            {
                webBuilder.UseStartup<Startup>();
            });
    }
}
