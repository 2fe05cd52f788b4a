/*
 * Feature-attribute type that only passes its group name to FeatureAttributesDto.
 */
namespace UiPath.ActionCenterService.Core.Dto
{
    public class DocumentUnderstandingFeatureAttributesDto : FeatureAttributesDto
    {
        public DocumentUnderstandingFeatureAttributesDto(string groupName)
            : base(groupName)
        {
        }
    }
}
