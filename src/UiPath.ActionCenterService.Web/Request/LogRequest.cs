/*
 * Request body carrying a log level, the log text and an optional error code.
 */
namespace UiPath.ActionCenterService.Web.Request
{
    public class LogRequest
    {
        public string LogLevel { get; set; }
        public string Log { get; set; }
        public int? ErrorCode { get; set; }    
    }
}
