/*
 * Feature-attribute type that only passes its group name to FeatureAttributesDto.
 */
namespace UiPath.ActionCenterService.Core.Dto
{
    public class ProcessesFeatureAttributesDto : FeatureAttributesDto
    {
        public ProcessesFeatureAttributesDto(string groupName)
            : base(groupName)
        {
        }
    }
}
