/*
 * Wraps a data context together with one value of one field, so a rule executor sees the value
 * under test and its position, while lookups of other fields and tables pass straight through to
 * the wrapped context.
 */
using UiPath.DocumentProcessing.Contracts.BusinessRules;

namespace UiPath.SmartData.BusinessRules.Data
{
    public class FieldContext : IFieldContext, IDataContext
    {
        private readonly IDataContext _dataContext;

        public string FieldId { get; private set; }
        public FieldValue FieldValue { get; private set; }
        public int ValueIndex { get; private set; }

        public FieldContext(IDataContext dataContext, string fieldId, FieldValue fieldValue, int valueIndex)
        {
            _dataContext = dataContext;
            FieldId = fieldId;
            FieldValue = fieldValue;
            ValueIndex = valueIndex;
        }

        public FieldValue[] GetValues(string name) => _dataContext.GetValues(name);

        public bool GetTable(string name, out ITableContext table) => _dataContext.GetTable(name, out table);
    }
}
