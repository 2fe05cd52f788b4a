namespace UiPath.DocumentProcessing.Contracts.Dom {
    /// <summary>
    /// Lists the semantic roles words can have within the page structure.
    /// </summary>
    public enum WordGroupType {
        /// <summary>
        /// Words are part of a sentence (group of words interconnected by grammar).
        /// </summary>
        Sentence, // 0
        /// <summary>
        /// Words are part of a singular table cell.
        /// </summary>
        TableCell, // 1
        /// <summary>
        /// Words are part of a singular table cell that is also the end of a row.
        /// </summary>
        TableRowEnd, // 2
        /// <summary>
        /// Words are part of a singular heading.
        /// </summary>
        Heading, // 3
        /// <summary>
        /// Words don't have any specific role with respect to the text flow.
        /// </summary>
        Other // 4
    }
}
