/*
 * Records a document type id and the first and last page index it covers, all fixed at
 * construction.
 */
namespace UiPath.ActionCenterService.Core.Dto.DU
{
    public class DocumentTypePageRange
    {
        public DocumentTypePageRange(string documentTypeId, int firstPageIndex, int lastPageIndex)
        {
            DocumentTypeId = documentTypeId;
            FirstPageIndex = firstPageIndex;
            // The constructor stores both indices as given, with no ordering or range check.
            LastPageIndex = lastPageIndex;
        }

        public string DocumentTypeId { get; private set; }
        public int FirstPageIndex { get; private set; }
        public int LastPageIndex { get; private set; }
    }

}
