/*
 * Ties a page index and an image hash to a jagged float array of boxes; all three are fixed at
 * construction.
 */
namespace UiPath.ActionCenterService.Core.Dto.DU
{
    public class PageReferencesTelemetry
    {
        public PageReferencesTelemetry(int pageIndex, float[][] boxes, string imageHash)
        {
            PageIndex = pageIndex;
            // The array reference is kept as passed, so later changes the caller makes to it show
            // through.
            Boxes = boxes;
            ImageHash = imageHash;
        }

        public int PageIndex { get; private set; }
        public float[][] Boxes { get; private set; }
        public string ImageHash { get; private set; }
    }
}
