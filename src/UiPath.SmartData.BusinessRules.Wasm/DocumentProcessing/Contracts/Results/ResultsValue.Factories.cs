using System;
using System.Collections.Generic;
using UiPath.DocumentProcessing.Contracts.Dom;
using UiPath.DocumentProcessing.Contracts.Taxonomy;

namespace UiPath.DocumentProcessing.Contracts.Results
{
    // Left out of the build: these factories hand on to TableFieldHelper, ResultsValueFactory and a DOM
    // Document that no file holds, and no job calls them (see the README).
    public sealed partial class ResultsValue
    {
        /// <summary>
        /// Creates a table <see cref="ResultsValue"/>
        /// </summary>
        /// <param name="tableField">The table field the value is for</param>
        /// <param name="headerCells">The table header cells</param>
        /// <param name="bodyCells">The table body cells</param>
        /// <param name="confidence">The confidence</param>
        /// <param name="ocrConfidence">The OCR confidence</param>
        /// <returns>The table <see cref="ResultsValue"/></returns>
        [Obsolete(ObsoleteTablesMessage)]
        public static ResultsValue CreateTableValue(Field tableField, IEnumerable<ResultsDataPoint> headerCells, IEnumerable<IEnumerable<ResultsDataPoint>> bodyCells, float confidence, float ocrConfidence) =>
            TableFieldHelper.CreateTableValue(tableField, headerCells, bodyCells, confidence, ocrConfidence);

        /// <summary>
        /// Creates a table <see cref="ResultsValue"/>
        /// </summary>
        /// <param name="tableField">The table field the value is for</param>
        /// <param name="headerValue">The header values</param>
        /// <param name="bodyValues">The body values</param>
        /// <param name="confidence">The confidence</param>
        /// <param name="ocrConfidence">The OCR confidence</param>
        /// <returns>The table <see cref="ResultsValue"/></returns>
        [Obsolete(ObsoleteTablesMessage)]
        public static ResultsValue CreateTableValue(Field tableField, ResultsValue headerValue, IEnumerable<ResultsValue> bodyValues, float confidence, float ocrConfidence) =>
            TableFieldHelper.CreateTableValue(tableField, headerValue, bodyValues, confidence, ocrConfidence);

        /// <summary>
        /// Create a result value with no reference to <paramref name="newValue"/>
        /// </summary>
        /// <param name="newValue">The new value</param>
        /// <param name="confidence">The confidence</param>
        /// <param name="ocrConfidence">The OCR confidence</param>
        /// <returns>The <see cref="ResultsValue"/></returns>
        public static ResultsValue CreateWithNoReference(string newValue, float confidence, float ocrConfidence) =>
            ResultsValueFactory.CreateWithNoReference(newValue, confidence, ocrConfidence);

        /// <summary>
        /// Create a result value with custom area reference to the <paramref name="newValue"/>
        /// </summary>
        /// <param name="newValue">The new value</param>
        /// <param name="pageIndex">The page index</param>
        /// <param name="area">The value that defines top-left and bottom-right points of the estimated content area. Should be a normalized value between 0 - 1</param>
        /// <param name="confidence">The confidence of the estimated content area</param>
        /// <param name="ocrConfidence">The confidence of the verified content area</param>
        /// <param name="document">The document from where the result was generated</param>
        /// <param name="textType">The text type of the result</param>
        /// <returns>The <see cref="ResultsValue"/></returns>
        public static ResultsValue CreateWithCustomAreaReference(string newValue, int pageIndex, Box area, float confidence, float ocrConfidence, Document? document, TextType textType) =>
            ResultsValueFactory.CreateWithCustomAreaReference(newValue, pageIndex, area, confidence, ocrConfidence, document, textType);

        /// <summary>
        /// Create a result value with words reference to the <paramref name="newValue"/>
        /// </summary>
        /// <param name="newValue">The new value</param>
        /// <param name="pageIndex">The page index</param>
        /// <param name="area">The value that defines top-left and bottom-right points of the estimated content area. Should be a normalized value between 0 - 1</param>
        /// <param name="confidence">The confidence of the estimated content area</param>
        /// <param name="ocrConfidence">The confidence of the verified content area</param>
        /// <param name="document">The document from where the result was generated</param>
        /// <returns>The <see cref="ResultsValue"/></returns>
        public static ResultsValue CreateWithWordsReference(string newValue, int pageIndex, Box area, float confidence, float ocrConfidence, Document? document) =>
            ResultsValueFactory.CreateWithWordsReference(newValue, pageIndex, area, confidence, ocrConfidence, document);
    }
}
