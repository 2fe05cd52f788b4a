/*
 * Gives a table's row count and a data context for each row by index.
 */
namespace UiPath.SmartData.BusinessRules.Data;

public interface ITableContext
{
    int Count { get; }

    IDataContext GetRow(int index);
}
