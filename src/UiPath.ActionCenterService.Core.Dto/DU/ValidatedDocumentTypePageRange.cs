/*
 * Adds the validation outcome to a document type page range: whether the range was classified
 * correctly and which types it had before validation. It does not derive from
 * DocumentTypePageRange, so the two types cannot be used in place of each other.
 */
namespace UiPath.ActionCenterService.Core.Dto.DU
{
    public class ValidatedDocumentTypePageRange
    {
        /// <summary>
        /// DocTypesBeforeValidation is one string, not an array.
        /// </summary>
        public ValidatedDocumentTypePageRange(string documentTypeId, int firstPageIndex, int lastPageIndex, bool correctlyClassified, string docTypesBeforeValidation)
        {
            DocumentTypeId = documentTypeId;
            FirstPageIndex = firstPageIndex;
            LastPageIndex = lastPageIndex;
            // The constructor takes CorrectlyClassified as given; nothing here works it out by
            // comparing DocumentTypeId with DocTypesBeforeValidation.
            CorrectlyClassified = correctlyClassified;
            DocTypesBeforeValidation = docTypesBeforeValidation;
        }

        public string DocumentTypeId { get; private set; }
        public int FirstPageIndex { get; private set; }
        public int LastPageIndex { get; private set; }
        public bool CorrectlyClassified { get; private set; }
        public string DocTypesBeforeValidation { get; private set; }
    }
}
