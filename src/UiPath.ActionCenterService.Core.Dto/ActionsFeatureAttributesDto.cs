/*
 * Feature-attribute type that only passes its group name to FeatureAttributesDto.
 */
namespace UiPath.ActionCenterService.Core.Dto
{
    public class ActionsFeatureAttributesDto : FeatureAttributesDto
    {
        public ActionsFeatureAttributesDto(string groupName)
            : base(groupName)
        {
        }
    }
}
