/*
 * Two telemetry records for edits: one counts the edits made to a field id, and one describes a
 * field whose boxes changed.
 */
namespace UiPath.ActionCenterService.Web.Request.DuTelemetry
{
    public class EditsPerFieldCount
    {
        public EditsPerFieldCount(string id, int count)
        {
            Id = id;
            Count = count;
        }
        public string Id { get; set; }
        public int Count { get; set; }
    }
    
    public class ValueForExtractedBoxesChangedProps
    {
        /// <summary>
        /// Boxes arrives as a single string here, while the page reference record carries boxes as
        /// float arrays.
        /// </summary>
        public ValueForExtractedBoxesChangedProps(string id, string type, string boxes, int pageIndex)
        {
            Id = id;
            Type = type;
            Boxes = boxes;
            PageIndex = pageIndex;
        }

        public string Id { get; set; }
        public string Type { get; set; }
        public string Boxes { get; set; }
        public int PageIndex { get; set; }
    }
}
