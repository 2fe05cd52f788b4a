/*
 * Holds one validated document-type page range for telemetry; every value is set once through the
 * constructor, and the private setters keep them read-only outside the class.
 */
namespace UiPath.ActionCenterService.Web.Request.DuTelemetry;

public class ValidatedDocumentTypePageRange
{
    public ValidatedDocumentTypePageRange(string documentTypeId, int firstPageIndex, int lastPageIndex, bool correctlyClassified, string docTypesBeforeValidation)
    {
        DocumentTypeId = documentTypeId;
        FirstPageIndex = firstPageIndex;
        LastPageIndex = lastPageIndex;
        CorrectlyClassified = correctlyClassified;
        DocTypesBeforeValidation = docTypesBeforeValidation;
    }

    public string DocumentTypeId { get; private set; }
    public int FirstPageIndex { get; private set; }
    public int LastPageIndex { get; private set; }
    public bool CorrectlyClassified { get; private set; }
    public string DocTypesBeforeValidation { get; private set; }
}
