/*
 * Extension helpers that change a System.Data DataTable in place. They add named columns, either
 * all of them or only the absent ones, append blank rows, and write one cell after checking that
 * its column and row exist.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace UiPath.DocumentProcessing.Contracts.Extensions
{
    internal static class DataTableExtensions
    {
        /// <summary>
        /// Where runs lazily and checks each name just before that name's Add, so a name listed
        /// twice is added once: the second check already finds it in Columns.
        /// </summary>
        internal static void AddColumnsIfMissing(this DataTable dataTable, IEnumerable<string> columns)
        {
            foreach (var column in columns.Where(c => !dataTable.Columns.Contains(c)))
            {
                dataTable.Columns.Add(column);
            }
        }

        internal static void AddEmptyRows(this DataTable dataTable, int rowCount)
        {
            for (var rowIndex = 0; rowIndex < rowCount; rowIndex++)
            {
                dataTable.Rows.Add(dataTable.NewRow());
            }
        }

        /// <summary>
        /// Nothing is filtered here, so AddRange throws if a name already exists in the table or
        /// appears twice in the input.
        /// </summary>
        internal static void AddColumns(this DataTable dataTable, IEnumerable<string> columns)
        {
            dataTable.Columns.AddRange(columns.Select(column => new DataColumn(column)).ToArray());
        }

        internal static void SetCellValue(this DataTable dataTable, int row, string column, object value)
        {
            if (!dataTable.Columns.Contains(column))
            {
                throw new ArgumentException("Column " + column + " not found");
            }

            // A row index equal to or past Rows.Count is rejected; for example, row 3 in a 3-row
            // table throws.
            if (dataTable.Rows.Count <= row)
            {
                throw new ArgumentException($"Row {row} not found");
            }

            dataTable.Rows[row][column] = value;
        }
    }
}
