/*
 * Base settings for a feature flag: flag key, SDK key, project name, default value and group name.
 * Only the group name is required, by the constructor.
 */
namespace UiPath.ActionCenterService.Core.Dto
{
    public class FeatureAttributesDto
    {
        public string FeatureFlagKey { get; set; }
        public string LaunchdarklySdkKey { get; set; }
        public string LaunchDarklyProjectName { get; set; }
        /// <summary>
        /// Stays false until assigned.
        /// </summary>
        public bool DefaultValue { get; set; }
        public string GroupName { get; set; }
        public FeatureAttributesDto(string groupName)
        {
            this.GroupName = groupName;
        }
    }
}
