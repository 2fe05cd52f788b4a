/*
 * Declares lookups of field values by id and of table fields as row contexts.
 */
using UiPath.DocumentProcessing.Contracts.BusinessRules;
using UiPath.DocumentProcessing.Contracts.Taxonomy;

namespace UiPath.SmartData.BusinessRules.Data;

public interface IDataContext
{
    FieldValue[] GetValues(string fieldId);

    bool GetTable(string fieldId, out ITableContext table);
}
