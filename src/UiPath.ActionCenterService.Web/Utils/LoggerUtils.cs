/*
 * Builds the NLog logger at startup, preferring a config file named for the environment and
 * otherwise using nlog.config. It logs which file it loaded.
 */
using System.IO;
using NLog;
using NLog.Web;

namespace UiPath.ActionCenterService.Web.Utils
{
    public static class LoggerUtils
    {
        public static Logger SetupLogger(string environment)
        {
            // For "Development" this is nlog.Development.config; a null environment gives
            // nlog..config.
            var nlogConfigFileName = $"nlog.{environment}.config";

            // The relative name is checked against the current working directory, so where the
            // process starts decides which file is found.
            if (File.Exists(nlogConfigFileName))
            {
                var nLogger = NLogBuilder.ConfigureNLog(nlogConfigFileName).GetCurrentClassLogger();
                nLogger.Info("Nlog config file name is " + nlogConfigFileName);
                return nLogger;
            }

            // Fallback when the environment file is absent; nlog.config is loaded without an
            // existence check.
            var defaultLogger = NLogBuilder.ConfigureNLog("nlog.config").GetCurrentClassLogger();
            defaultLogger.Info("Nlog config file name is nlog.config");
            return defaultLogger;
        }
    }
}
