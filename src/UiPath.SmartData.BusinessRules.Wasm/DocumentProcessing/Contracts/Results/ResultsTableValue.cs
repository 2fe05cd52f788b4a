/*
 * Holds a table result as one flat, row-major array of cells, plus per-column info and a row
 * count. The constructor checks that the cell count equals columns times rows. It then sorts cells
 * by row and then column, and checks that each cell's own indices match its slot. Setting Cells,
 * ColumnInfo or NumberOfRows later only marks the table dirty, and the full checks run again at
 * the next cell, row or column read. Properties can therefore change in any order as long as they
 * agree by then. Create builds the column info from a table field's components.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UiPath.DocumentProcessing.Contracts.Taxonomy;

namespace UiPath.DocumentProcessing.Contracts.Results
{
    public class ResultsTableValue
    {
        private float _confidence;
        private float _ocrConfidence;
        private ResultsTableCell[] _cells;
        private ResultsTableColumnInfo[] _columnInfo;
        private int _numberOfRows;

        /// <summary>
        /// Set by each structural setter and cleared only after validation passes, at the end of
        /// the constructor or in ValidateIfDirty.
        /// </summary>
        private bool _isDirty;

        public bool OperatorConfirmed { get; set; }

        /// <summary>
        /// Gets or sets the confidence
        /// </summary>
        public float Confidence
        {
            get => _confidence;
            set
            {
                // Accepts 0 to 1 inclusive, or the unknown-confidence sentinel.
                ResultsUtils.CheckConfidence(value, ResultConstants.UnknownConfidence, nameof(Confidence));
                _confidence = value;
            }
        }

        /// <summary>
        /// Gets or sets the OCR confidence
        /// </summary>
        public float OcrConfidence
        {
            get => _ocrConfidence;
            set
            {
                ResultsUtils.CheckConfidence(value, ResultConstants.UnknownOcrConfidence, nameof(OcrConfidence));
                _ocrConfidence = value;
            }
        }

        public ResultsTableCell[] Cells
        {
            get => _cells;
            set
            {
                // Only null and empty are rejected here. Cells set this way are not sorted again,
                // so they must already be row-major or the next read throws.
                if (value == null || value.Length == 0)
                {
                    throw new ArgumentException("A table cannot have null or empty cells");
                }

                _cells = value;
                _isDirty = true;
            }
        }

        public ResultsTableColumnInfo[] ColumnInfo
        {
            get => _columnInfo;
            set
            {
                if (value == null || value.Length == 0)
                {
                    throw new ArgumentException("A table cannot have null or empty columns");
                }

                _columnInfo = value;
                _isDirty = true;
            }
        }

        public int NumberOfRows
        {
            get => _numberOfRows;
            set
            {
                // A count that disagrees with Cells is caught only at the next read, not here.
                if (value <= 0)
                {
                    throw new ArgumentException("A table must have at least one row");
                }

                _numberOfRows = value;
                _isDirty = true;
            }
        }

        public ResultsTableCell GetCell(int rowIndex, int columnIndex)
        {
            ValidateIfDirty();
            
            if (rowIndex >= NumberOfRows || rowIndex < 0)
            {
                throw new ArgumentException($"Invalid row index {rowIndex}");
            }

            if (columnIndex >= ColumnInfo.Length || columnIndex < 0)
            {
                throw new ArgumentException($"Invalid column index {columnIndex}");
            }

            // Row-major slot: with 3 columns, row 2 and column 1 map to 2*3+1 = 7.
            var linearIndex = rowIndex * ColumnInfo.Length + columnIndex;
            return Cells[linearIndex];
        }

        public IEnumerable<ResultsTableCell> GetRow(int rowIndex)
        {
            ValidateIfDirty();

            if (rowIndex >= NumberOfRows || rowIndex < 0)
            {
                throw new ArgumentException($"Invalid row indexv {rowIndex}");
            }

            // With 3 columns, row 1 starts at slot 3 and takes slots 3, 4 and 5. The Cells array
            // is captured now, but Skip and Take run lazily when the result is enumerated.
            var linearIndex = rowIndex * ColumnInfo.Length;
            return Cells.Skip(linearIndex).Take(ColumnInfo.Length);
        }

        /// <summary>
        /// As an iterator, nothing runs at call time: the dirty check happens on the first
        /// MoveNext. Each yielded row is a new array, so changing it does not reorder the table's
        /// own array.
        /// </summary>
        public IEnumerable<ResultsTableCell[]> GetRows()
        {
            ValidateIfDirty();

            for (var rowIndex = 0; rowIndex < NumberOfRows; rowIndex++)
            {
                var row = new ResultsTableCell[ColumnInfo.Length];

                for (var columnIndex = 0; columnIndex < ColumnInfo.Length; columnIndex++)
                {
                    row[columnIndex] = GetCell(rowIndex, columnIndex);
                }

                yield return row;
            }
        }

        /// <summary>
        /// As an iterator, both the dirty check and the column-index error happen only when
        /// enumeration starts, not at the call.
        /// </summary>
        public IEnumerable<ResultsTableCell> GetColumn(int columnIndex)
        {
            ValidateIfDirty();

            if (columnIndex >= ColumnInfo.Length || columnIndex < 0)
            {
                throw new ArgumentException($"Invalid column index {columnIndex}");
            }

            var linearIndex = columnIndex;

            // Steps through the flat array by the column count: column 1 of a 3-column, 2-row
            // table yields slots 1 and 4.
            while (linearIndex < Cells.Length)
            {
                yield return Cells[linearIndex];
                linearIndex += ColumnInfo.Length;
            }
        }

        public IEnumerable<ResultsTableCell[]> GetColumns()
        {
            ValidateIfDirty();

            for (var columnIndex = 0; columnIndex < ColumnInfo.Length; columnIndex++)
            {
                var column = new ResultsTableCell[NumberOfRows];

                for (var rowIndex = 0; rowIndex < NumberOfRows; rowIndex++)
                {
                    column[rowIndex] = GetCell(rowIndex, columnIndex);
                }

                yield return column;
            }
        }

        /// <summary>
        /// Skips the dirty check and checks bounds only, so it reads the current ColumnInfo even
        /// when it no longer matches Cells.
        /// </summary>
        public ResultsTableColumnInfo GetColumnInfo(int columnIndex)
        {
            if (columnIndex >= ColumnInfo.Length || columnIndex < 0)
            {
                throw new ArgumentException($"Invalid column index {columnIndex}");
            }

            return ColumnInfo[columnIndex];
        }

        /// <summary>
        /// This is a parameterless constructor
        /// </summary>
        private ResultsTableValue()
        {
        }

        public ResultsTableValue(ResultsTableCell[] cells, ResultsTableColumnInfo[] columnInfo, int numberOfRows, float confidence, float ocrConfidence, bool operatorConfirmed)
        {
            // The count is checked before sorting, because sorting alone cannot detect a missing
            // cell.
            ValidateNumberOfCells(cells, columnInfo, numberOfRows);
            // Sorting lets callers pass cells in any order. The setter marks the table dirty,
            // which is cleared at the end.
            Cells = EnsureOrderedCellArray(cells);
            ColumnInfo = columnInfo;
            NumberOfRows = numberOfRows;
            // After sorting, each slot must hold its own indices, which catches duplicate or
            // out-of-range cells: two cells at (0,0) in a 1x2 table leave slot 1 with column 0 and
            // throw.
            ValidateCellArray(Cells, ColumnInfo, NumberOfRows);
            Confidence = confidence;
            OcrConfidence = ocrConfidence;
            OperatorConfirmed = operatorConfirmed;
            _isDirty = false;
        }

        private static void ValidateNumberOfCells(ResultsTableCell[] cells, ResultsTableColumnInfo[] columnInfo, int numberOfRows)
        {
            var expectedNumberOfCells = columnInfo.Length * numberOfRows;
            if (cells.Length != expectedNumberOfCells)
            {
                throw new ArgumentException($"Invalid table structure. Expected {expectedNumberOfCells} cells but found {cells.Length}. Every table cell must be present in the collection, including empty ones.");
            }
        }

        /// <summary>
        /// Orders by row and then by column. OrderBy is stable, so cells with equal indices keep
        /// their input order.
        /// </summary>
        private static ResultsTableCell[] EnsureOrderedCellArray(ResultsTableCell[] cells) =>
            cells.GroupBy(c => c.RowIndex).OrderBy(g => g.Key).SelectMany(g => g.OrderBy(c => c.ColumnIndex)).ToArray();

        private void ValidateIfDirty()
        {
            if (_isDirty)
            {
                ValidateNumberOfCells(Cells, ColumnInfo, NumberOfRows);
                ValidateCellArray(Cells, ColumnInfo, NumberOfRows);
                _isDirty = false;
            }
        }

        private static void ValidateCellArray(ResultsTableCell[] cells, ResultsTableColumnInfo[] columns, int numberOfRows)
        {
            for (var rowIndex = 0; rowIndex < numberOfRows; rowIndex++)
            {
                for (var columnIndex = 0; columnIndex < columns.Length; columnIndex++)
                {
                    var linearIndex = rowIndex * columns.Length + columnIndex;
                    if (cells[linearIndex].ColumnIndex != columnIndex || cells[linearIndex].RowIndex != rowIndex)
                    {
                        throw new ArgumentException($"Invalid row or column index for cell {cells[linearIndex].RowIndex} {cells[linearIndex].ColumnIndex}");
                    }
                }
            }
        }

        /// <summary>
        /// Leaves OperatorConfirmed false.
        /// </summary>
        public static ResultsTableValue Create(Field tableField, ResultsTableCell[] cells, int numberOfRows, float confidence, float ocrConfidence)
        {
            return Create(tableField, cells, numberOfRows, confidence, ocrConfidence, false);
        }

        public static ResultsTableValue Create(Field tableField, ResultsTableCell[] cells, int numberOfRows, float confidence, float ocrConfidence, bool operatorConfirmed)
        {
            if (tableField.Type != FieldType.Table)
            {
                throw new ArgumentException($"Field type should be {nameof(FieldType.Table)}, it's {tableField.Type} instead.");
            }

            // Column order follows the order of the field's components, so a cell's ColumnIndex
            // refers to that position.
            var columnInfo = tableField.Components.Select(c => new ResultsTableColumnInfo(c.FieldId, c.FieldName, c.Type)).ToArray();
            return new ResultsTableValue(cells, columnInfo, numberOfRows, confidence, ocrConfidence, operatorConfirmed);
        }
    }
}
