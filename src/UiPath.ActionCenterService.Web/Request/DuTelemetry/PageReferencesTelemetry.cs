/*
 * Immutable telemetry record tying a page index to its boxes and an image hash string.
 */
namespace UiPath.ActionCenterService.Web.Request.DuTelemetry
{
    public class PageReferencesTelemetry
    {
        /// <summary>
        /// The boxes array reference is stored, not copied, so later changes to it show through.
        /// </summary>
        public PageReferencesTelemetry(int pageIndex, float[][] boxes, string imageHash)
        {
            PageIndex = pageIndex;
            Boxes = boxes;
            ImageHash = imageHash;
        }
        public int PageIndex { get; private set; }
        public float[][] Boxes { get; private set; }
        public string ImageHash { get; private set; }
    }
}
