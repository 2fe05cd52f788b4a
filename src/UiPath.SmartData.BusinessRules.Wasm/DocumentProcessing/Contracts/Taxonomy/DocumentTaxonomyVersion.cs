namespace UiPath.DocumentProcessing.Contracts.Taxonomy
{
    /// <summary>
    /// Version constants compared as strings.
    /// </summary>
    public static class DocumentTaxonomyVersion
    {
        /// <summary>
        /// No new field: "SchemaVersion" in the json file.
        /// </summary>
        public const string Version10 = "1.0";

        /// <summary>
        /// today we can support version 1.0 and version 1.1
        /// 1. Version10="1.0": standard version from the initial release where the taxonomy has no
        /// specified version number and does not contain the "SchemaVersion" json property.
        /// 2. Version11="1.1": includes features from the v1.0 version - DocumentTypes with multiple type validations and
        /// nested Table Fields. Note: in this version the "SchemaVersion" json property was added. 
        /// </summary>
        public const string Version11 = "1.1";


        /// <summary>
        /// Schema version for new taxonomies; it tracks Version11.
        /// </summary>
        public const string CurrentSchemaVersion = Version11;
    }
}
