/*
 * Picks the field type from a value array: one single non-null value that IsTableField accepts
 * gives Table, and a null or empty array, several values, or any other value gives Text.
 */
using UiPath.DocumentProcessing.Contracts.Results;
using UiPath.DocumentProcessing.Contracts.Taxonomy;

namespace UiPath.DocumentProcessing.Contracts.Extensions
{
    internal static class DeprecationHelper
    {
        public static FieldType InferFieldType(ResultsValue[] values)
        {
            return values != null && values.Length == 1 && values[0] != null && values[0].IsTableField()
                ? FieldType.Table
                : FieldType.Text;
        }
    }
}
