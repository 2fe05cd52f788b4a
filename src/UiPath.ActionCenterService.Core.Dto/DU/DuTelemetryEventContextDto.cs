/*
 * Extends the general telemetry context with document-understanding metrics, so a
 * DuTelemetryEventDto carries the inherited browser, device and session data along with these
 * fields. Almost every scalar is nullable, so a field nobody sets stays null and can be told apart
 * from a real zero or false. The array fields reuse the small types in this namespace, such as
 * EditsPerFieldCount for per-field edit counts and the page-range types for classification
 * results.
 */
namespace UiPath.ActionCenterService.Core.Dto.DU
{
    public class DuTelemetryEventContextDto : TelemetryEventContextDto
    {
        public string ActionCenterTaskId { get; set; }
        public string DocumentHash { get; set; }
        /// <summary>
        /// Unset counts stay null rather than defaulting to 0.
        /// </summary>
        public int? HotkeyCount { get; set; }
        public int? PageCount{ get; set; }
        public int? RunMilliseconds { get; set; }
        public bool? IsReportException { get; set; }
        public int? ValueCount { get; set; }
        public int? BoxCorrectedCount { get; set; }
        public int? FieldMarkedAsMissingCount { get; set; }
        public int? MaxMarkedTableRows { get; set; }
        public int? MaxMarkedTableCols { get; set; }
        /// <summary>
        /// Arrays stay null unless assigned; no empty default is created.
        /// </summary>
        public string[] SavedPayloadIds { get; set; }
        public DerivedPartCorrection[] DerivedPartCorrections { get; set; }
        public OcrModelInfo DuOcrModelInfo { get; set; }
        public bool? IsSaveAsDraft { get; set; }
        public int? ValueCountAfterValidation { get; set; }
        public int? ValueCorrectedCount { get; set; }
        public int? NoOfFieldsBelowThreshold { get; set; }
        public int? NoOfFieldsAboveThreshold { get; set; }
        public int? Threshold { get; set; }
        public string Type { get; set; }
        public BusinessRulesMetrics[] FieldsWithValidRules { get; set; }
        public BusinessRulesMetrics[] FieldsWithBrokenRules { get; set; }
        public int? Timeframe { get; set; }
        public FieldConnectionTelemetry FieldConnection { get; set; }
        public string ResponseStatus { get; set; }
        /// <summary>
        /// These totals sit beside the matching EditsPerFieldCount arrays below, and nothing here
        /// makes each total equal the sum of its array's counts.
        /// </summary>
        public int? TotalValuesChanged { get; set; }
        public int? TotalBoxesChanged { get; set; }
        public int? TotalConfirmedMissing { get; set; }
        public int? TotalValuesDeleted { get; set; }
        public int? TotalValuesAdded { get; set; }
        /// <summary>
        /// Each entry pairs a field id with a count, one array for each kind of edit.
        /// </summary>
        public EditsPerFieldCount[] ValuesChanged { get; set; }
        public EditsPerFieldCount[] BoxesChanged { get; set; }
        public EditsPerFieldCount[] ConfirmedMissing { get; set; }
        public EditsPerFieldCount[] ValuesDeleted { get; set; }
        public EditsPerFieldCount[] ValuesAdded { get; set; }
        public ValueForExtractedBoxesChangedProps[] Fields { get; set; }
        public string[] ImageHashes { get; set; }
        public int? ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public string ErrorDetails { get; set; }
        public int? ClassificationInCount { get; set; }
        public int? ClassificationOutCount { get; set; }
        public int? ClassifiedPagesInCount { get; set; }
        public int? ClassifiedPagesOutCount { get; set; }
        public int? MovedPagesCount { get; set; }
        /// <summary>
        /// Original ranges use DocumentTypePageRange, while validated ranges use a separate type
        /// that adds CorrectlyClassified and DocTypesBeforeValidation.
        /// </summary>
        public DocumentTypePageRange[] OriginalDocTypePageRanges { get; set; }
        public ValidatedDocumentTypePageRange[] ValidatedDocTypePageRanges { get; set; }
        public string OldId { get; set; }
        public string NewId { get; set; }
        /// <summary>
        /// The property has the same name as its element type, which C# allows; inside this class
        /// the bare name can mean either one.
        /// </summary>
        public DocumentTypeConfidence[] DocumentTypeConfidence { get; set; }
        public string SelectedId { get; set; }
    }
}
