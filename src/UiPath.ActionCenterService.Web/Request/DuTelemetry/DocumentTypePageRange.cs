/*
 * Immutable telemetry record of the pages assigned to one document type, given by first and last
 * page index.
 */
namespace UiPath.ActionCenterService.Web.Request.DuTelemetry
{
    public class DocumentTypePageRange
    {
        /// <summary>
        /// Indices are stored as given, with no range or order check.
        /// </summary>
        public DocumentTypePageRange(string documentTypeId, int firstPageIndex, int lastPageIndex)
        {
            DocumentTypeId = documentTypeId;
            FirstPageIndex = firstPageIndex;
            LastPageIndex = lastPageIndex;
        }

        public string DocumentTypeId { get; private set; }
        public int FirstPageIndex { get; private set; }
        public int LastPageIndex { get; private set; }
    }
}
