/*
 * Compares the derived-field ids of a value against the fixed numeric and date id lists. Both
 * sides are sorted, so the order of the fields does not matter, and a null sequence counts as
 * having no derived fields.
 */
using System.Collections.Generic;
using System.Linq;
using UiPath.DocumentProcessing.Contracts.Results;

namespace UiPath.DocumentProcessing.Contracts.Extensions
{
    internal static class ResultsDerivedFieldExtensions
    {
        /// <summary>
        /// The match must be exact: every listed id must be present and nothing extra. A duplicated
        /// id also makes SequenceEqual fail, because the two sequences then differ in length.
        /// </summary>
        internal static bool HasNumericDerivedFields(this IEnumerable<ResultsDerivedField> resultsDerivedFields) => ExtractDerivedFieldsIds(resultsDerivedFields).SequenceEqual(ResultsDerivedField.NumericFields.OrderBy(field => field));

        internal static bool HasDateDerivedFields(this IEnumerable<ResultsDerivedField> resultsDerivedFields) => ExtractDerivedFieldsIds(resultsDerivedFields).SequenceEqual(ResultsDerivedField.DateFields.OrderBy(field => field));

        internal static bool HasNoDerivedFields(this IEnumerable<ResultsDerivedField> resultsDerivedFields) => !ExtractDerivedFieldsIds(resultsDerivedFields).Any();

        /// <summary>
        /// First throws when no field has the key, and also when the sequence itself is null.
        /// </summary>
        internal static ResultsDerivedField GetDerivedField(this IEnumerable<ResultsDerivedField> resultsDerivedFields, string key) => resultsDerivedFields.First(field => field.FieldId == key);

        private static IEnumerable<string> ExtractDerivedFieldsIds(this IEnumerable<ResultsDerivedField> resultsDerivedFields) => resultsDerivedFields?.Select(field => field.FieldId).OrderBy(field => field) ?? Enumerable.Empty<string>();
    }
}
