/*
 * Identifies an OCR model by commit hash and release version; both are fixed after construction.
 */
namespace UiPath.ActionCenterService.Core.Dto.DU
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
