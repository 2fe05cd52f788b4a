/*
 * Immutable telemetry record with the commit hash and release version of the OCR model, both kept
 * as strings.
 */
namespace UiPath.ActionCenterService.Web.Request.DuTelemetry
{
    public class OcrModelInfo
    {
        public OcrModelInfo(string commitSHA, string releaseVersion)
        {
            CommitSHA = commitSHA;
            ReleaseVersion = releaseVersion;
        }
        public string CommitSHA { get; private set; }
        public string ReleaseVersion { get; private set; }
    }
    
}
