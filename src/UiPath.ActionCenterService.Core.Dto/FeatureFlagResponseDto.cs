/*
 * Returns only the enabled state of one feature flag, which is read-only after construction.
 */
namespace UiPath.ActionCenterService.Core.Dto
{
    public class FeatureFlagResponseDto
    {
        public bool IsFeatureEnabled { get; }
        public FeatureFlagResponseDto(bool isFeatureEnabled)
        {
            IsFeatureEnabled = isFeatureEnabled;
        }
    }
}
