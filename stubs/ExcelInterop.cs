// Stand-in for Microsoft Excel's interop assembly (Microsoft.Office.Interop.Excel), which needs
// Excel and COM. It holds only what pageSmsManager's Excel import calls, and reads the real .xls
// or .xlsx workbook through the ExcelDataReader package. Cells are 1-based; an empty or missing
// cell gives null.
using System.Collections.Generic;
using System.IO;
using ExcelDataReader;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlPlatform
    {
        xlMacintosh = 1,
        xlWindows = 2,
        xlMSDOS = 3
    }

    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks();
        }

        public Workbooks Workbooks { get; private set; }
    }

    public class Workbooks
    {
        /// <summary>
        /// Reads every sheet of the file. The workbook is always opened read-only, so the other
        /// arguments are taken as they come and change nothing.
        /// </summary>
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            List<_Worksheet> sheets = new List<_Worksheet>();
            using (FileStream stream = File.Open(Filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    List<object[]> rows = new List<object[]>();
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        for (int c = 0; c < row.Length; c++)
                            row[c] = reader.IsDBNull(c) ? null : reader.GetValue(c);
                        rows.Add(row);
                    }
                    sheets.Add(new _Worksheet(rows));
                } while (reader.NextResult());
            }
            return new Workbook(new Sheets(sheets));
        }
    }

    public class Workbook
    {
        public Workbook(Sheets sheets)
        {
            Sheets = sheets;
        }

        public Sheets Sheets { get; private set; }
    }

    public class Sheets
    {
        private readonly List<_Worksheet> sheets;

        public Sheets(List<_Worksheet> sheets)
        {
            this.sheets = sheets;
        }

        /// <summary>
        /// The first sheet is 1.
        /// </summary>
        public _Worksheet this[int index]
        {
            get { return sheets[index - 1]; }
        }
    }

    public class _Worksheet
    {
        public _Worksheet(List<object[]> rows)
        {
            UsedRange = new Range(rows, 0, 0);
        }

        public Range UsedRange { get; private set; }
    }

    /// <summary>
    /// A sheet's cells from row and column (0-based) onwards; Cells[1, 1] is that first cell.
    /// </summary>
    public class Range
    {
        private readonly List<object[]> rows;
        private readonly int row;
        private readonly int column;

        public Range(List<object[]> rows, int row, int column)
        {
            this.rows = rows;
            this.row = row;
            this.column = column;
        }

        public Range Cells
        {
            get { return this; }
        }

        public Range this[int RowIndex, int ColumnIndex]
        {
            get { return new Range(rows, row + RowIndex - 1, column + ColumnIndex - 1); }
        }

        public object Value2
        {
            get
            {
                if (row < 0 || row >= rows.Count || column < 0 || column >= rows[row].Length)
                    return null;
                return rows[row][column];
            }
        }
    }
}
