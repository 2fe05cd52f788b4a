namespace UiPath.DocumentProcessing.Contracts.Dom {
    /// <summary>
    /// The trailing numbers give each member's underlying value, which matters when values are
    /// stored as integers.
    /// </summary>
    public enum ProcessingSource {
        /// <summary>
        /// The source of the text is unknown.
        /// </summary>
        Unknown, // 0
        /// <summary>
        /// This type indicates that the words were extracted from an image (using OCR technologies).
        /// </summary>
        Ocr, // 1
        /// <summary>
        /// This type indicates that the words were extracted from a PDF.
        /// </summary>
        Pdf, // 2
        /// <summary>
        /// This type indicates that the words were extracted from a plain text document (i.e. txt).
        /// </summary>
        PlainText, // 3
        /// <summary>
        /// This type indicates that the words were extracted from a combination of PDF and OCR. <br/>
        /// It applies for PDF documents with embedded images having text after extraction or <br/>
        /// native PDF documents where the text was not parsed in the returned document structure.
        /// </summary>
        PdfAndOcr // 4
    }
}
