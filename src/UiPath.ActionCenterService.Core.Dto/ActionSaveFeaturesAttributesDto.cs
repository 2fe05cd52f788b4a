/*
 * Feature-attribute type that only passes its group name to FeatureAttributesDto.
 */
namespace UiPath.ActionCenterService.Core.Dto
{
    public class ActionSaveFeaturesAttributesDto : FeatureAttributesDto
    {
        public ActionSaveFeaturesAttributesDto(string groupName)
            : base(groupName)
        {
        }
    }
}
