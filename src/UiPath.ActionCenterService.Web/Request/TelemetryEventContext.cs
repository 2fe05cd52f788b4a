/*
 * Shared context sent with telemetry events: task and user ids, event source and properties,
 * browser, OS, screen and window details, languages, session and task type. All properties are
 * settable and value types are nullable, so absent values arrive as null.
 */
namespace UiPath.ActionCenterService.Web.Request
{
    public class TelemetryEventContext
    {
        public long? TaskId { get; set; }
        public long? UserId { get; set; }
        public string EventSource { get; set; }
        public string Property { get; set; }
        public string AuxiliaryProperty { get; set; }
        public string ProductLanguageOld { get; set; }
        public string ProductLanguageNew { get; set; }
        public string BrowserVersion { get; set; }
        public string OSArchitecture { get; set; }
        public string BrowserEngine { get; set; }
        public string OSVersion { get; set; }
        public int? ScreenHeight { get; set; }
        public int? ScreenWidth { get; set; }
        public string Orientation { get; set; }
        public string DeviceType { get; set; }
        public string SystemLanguage { get; set; }
        public int? WindowHeight { get; set; }
        public int? WindowWidth { get; set; }
        public string ProductLanguage { get; set; }
        public string SessionId { get; set; }
        /// <summary>
        /// Bulk task ids travel as one string rather than an array; this class does not parse or
        /// split them.
        /// </summary>
        public string BulkTaskIds { get; set; }
        public string TaskType { get; set; }
    }
}
