/*
 * Read-only pair of a feature name and its enabled state, set only through the constructor.
 */
namespace UiPath.ActionCenterService.Core.Dto
{
    public class FeatureFlagDto
    {
        public string FeatureName { get; }
        public bool IsFeatureEnabled { get; }
        public FeatureFlagDto(string FeatureName, bool IsFeatureEnabled)
        {
            // The this. qualifier is needed because the parameters have the same names as the
            // properties.
            this.FeatureName = FeatureName;
            this.IsFeatureEnabled = IsFeatureEnabled;
        }
    }
}
