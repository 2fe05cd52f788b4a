/*
 * Health check reply built entirely in the constructor, with a fixed message, the creation time
 * and the region.
 */
using System;
using UiPath.ActionCenterService.Core;

namespace UiPath.ActionCenterService.Web.Response
{
    public class HealthResponse
    {
        public string Message { get; set; }

        public DateTime Timestamp { get; set; }

        public string Region { get; set; }

        public HealthResponse()
        {
            Message = "Action Center Service Running Successfully";
            // DateTime.Now gives local server time, taken once when the object is created.
            Timestamp = DateTime.Now;
            // Reads the environment variable named by the shared constant; if it is unset the
            // region is null.
            Region = System.Environment.GetEnvironmentVariable(Constants.EnvironmentVariableRegionKey);
        }
    }
}
