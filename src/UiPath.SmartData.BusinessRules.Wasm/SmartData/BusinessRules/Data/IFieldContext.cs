/*
 * Extends a data context with one field's id, one of its values and that value's index.
 */
using UiPath.DocumentProcessing.Contracts.BusinessRules;

namespace UiPath.SmartData.BusinessRules.Data;

public interface IFieldContext : IDataContext
{
    string FieldId { get; }

    FieldValue FieldValue { get; }

    int ValueIndex { get; }
}
