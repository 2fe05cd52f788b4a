/*
 * Extends the shared telemetry context with the fields of document review events: edit counts per
 * field, box and value changes, classification and page moves, business rule results, OCR model
 * info, field connection data and error details. Every property is an open setter with no logic,
 * so the sender decides which fields an event fills. Value types are nullable, so a field the
 * event leaves out stays null instead of looking like a zero.
 */
using UiPath.ActionCenterService.Web.Request.DuTelemetry;

namespace UiPath.ActionCenterService.Web.Request
{
    /// <summary>
    /// Inherits TaskId as a long; ActionCenterTaskId is a separate string property, and nothing
    /// here keeps the two in step.
    /// </summary>
    public class DuTelemetryEventContext : TelemetryEventContext
    {
        public string ActionCenterTaskId { get; set; }
        public string DocumentHash { get; set; }
        public int? HotkeyCount { get; set; }
        public int? PageCount { get; set; }
        public int? RunMilliseconds { get; set; }
        public bool? IsReportException { get; set; }
        public int? ValueCount { get; set; }
        public int? BoxCorrectedCount { get; set; }
        public int? FieldMarkedAsMissingCount { get; set; }
        public int? MaxMarkedTableRows { get; set; }
        public int? MaxMarkedTableCols { get; set; }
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
        /// <summary>
        /// Both rule arrays use the same record type, so only the property a record sits in tells a
        /// valid rule from a broken one.
        /// </summary>
        public BusinessRulesMetrics[] FieldsWithValidRules { get; set; }
        public BusinessRulesMetrics[] FieldsWithBrokenRules { get; set; }
        public int? Timeframe { get; set; }
        public FieldConnectionTelemetry FieldConnection { get; set; }
        public string ResponseStatus { get; set; }
        /// <summary>
        /// The totals and the per-field EditsPerFieldCount arrays below are independent properties;
        /// the class does not check that the counts match.
        /// </summary>
        public int? TotalValuesChanged { get; set; }
        public int? TotalBoxesChanged { get; set; }
        public int? TotalConfirmedMissing { get; set; }
        public int? TotalValuesDeleted { get; set; }
        public int? TotalValuesAdded { get; set; }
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
        /// Original ranges use DocumentTypePageRange; validated ranges use a separate type.
        /// </summary>
        public DocumentTypePageRange[] OriginalDocTypePageRanges { get; set; }
        public ValidatedDocumentTypePageRange[] ValidatedDocTypePageRanges { get; set; }
        public string OldId { get; set; }
        public string NewId { get; set; }
        public DocumentTypeConfidence[] DocumentTypeConfidence { get; set; }
        public string SelectedId { get; set; }
    }
}
