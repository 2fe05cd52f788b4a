/*
 * Pairs log text with a Microsoft.Extensions.Logging level and an optional error code.
 */
using Microsoft.Extensions.Logging;

namespace UiPath.ActionCenterService.Core.Dto
{
    public class LogDto
    {
        public LogLevel LogLevel { get; set; }
        public string Log { get; set; }
        public int? ErrorCode { get; set; }
    }
}
