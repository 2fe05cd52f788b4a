/*
 * Holds two telemetry records used by DuTelemetryEventContextDto: EditsPerFieldCount counts edits
 * for one field id, and ValueForExtractedBoxesChangedProps describes a field's boxes on one page.
 */
namespace UiPath.ActionCenterService.Core.Dto.DU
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
        public ValueForExtractedBoxesChangedProps(string id, string type, string boxes, int pageIndex)
        {
            Id = id;
            Type = type;
            Boxes = boxes;
            PageIndex = pageIndex;
        }
        public string Id { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// Boxes is a single string here, unlike the float[][] boxes in PageReferencesTelemetry.
        /// </summary>
        public string Boxes { get; set; }
        public int PageIndex { get; set; }
    }
}
