// Stand-in for the Excel interop (Microsoft.Office.Interop.Excel), compiled off Windows only:
// Excel is a host program and no package serves it here. It has only the members WorkWithExcel
// calls. Each worksheet keeps its rows of cells and, after every Value2 assignment, is written
// to a tab-separated text file named after the sheet ("<Name>.tsv") in the working folder, so an
// export can be read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlWBATemplate
    {
        xlWBATWorksheet = -4167
    }

    public class Application
    {
        private readonly Workbooks workbooks = new Workbooks();

        public bool Visible { get; set; }

        public Workbooks Workbooks
        {
            get { return workbooks; }
        }
    }

    public class ApplicationClass : Application
    {
    }

    public class Workbooks
    {
        public _Workbook Add(object template)
        {
            return new _Workbook();
        }
    }

    public class _Workbook
    {
        private readonly Sheets worksheets = new Sheets();

        public _Workbook()
        {
            worksheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
        }

        public Sheets Worksheets
        {
            get { return worksheets; }
        }
    }

    public class Sheets
    {
        private readonly List<_Worksheet> list = new List<_Worksheet>();

        /// <summary>Sheets are numbered from 1, as in Excel.</summary>
        public object this[object index]
        {
            get { return list[Convert.ToInt32(index) - 1]; }
        }

        public object Add(object before, object after, object count, object type)
        {
            _Worksheet sheet = new _Worksheet("Лист" + (list.Count + 1));
            list.Add(sheet);
            return sheet;
        }
    }

    public class _Worksheet
    {
        private readonly List<List<string>> rows = new List<List<string>>();

        public _Worksheet(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public Range get_Range(object cell1, object cell2)
        {
            return new Range(this, cell1.ToString(), cell2.ToString());
        }

        internal void SetCell(int row, int col, string value)
        {
            while (rows.Count <= row) rows.Add(new List<string>());
            List<string> cells = rows[row];
            while (cells.Count <= col) cells.Add("");
            cells[col] = value;
        }

        internal void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (List<string> cells in rows) text.Append(string.Join("\t", cells)).Append('\n');
            File.WriteAllText(Name + ".tsv", text.ToString(), Encoding.UTF8);
        }
    }

    public class Border
    {
        public object Weight { get; set; }
    }

    public class Range
    {
        private readonly _Worksheet sheet;
        private readonly int row1, col1, row2, col2;
        private readonly Border borders = new Border();

        internal Range(_Worksheet sheet, string cell1, string cell2)
        {
            this.sheet = sheet;
            Parse(cell1, out row1, out col1);
            Parse(cell2, out row2, out col2);
        }

        public Border Borders
        {
            get { return borders; }
        }

        /// <summary>
        /// Fills the range row by row. One value is repeated into every cell; a shorter array
        /// leaves "#N/A" in the cells past its end, as Excel does.
        /// </summary>
        public object Value2
        {
            set
            {
                List<object> values = new List<object>();
                if (value is IEnumerable && !(value is string))
                    foreach (object v in (IEnumerable)value) values.Add(v);
                else
                    values.Add(value);
                int k = 0;
                for (int r = row1; r <= row2; r++)
                    for (int c = col1; c <= col2; c++, k++)
                    {
                        object v = values.Count == 1 ? values[0] : k < values.Count ? values[k] : "#N/A";
                        sheet.SetCell(r, c, Convert.ToString(v));
                    }
                sheet.Save();
            }
        }

        /// <summary>"AB12" gives row 11 and column 27, both from 0.</summary>
        private static void Parse(string cell, out int row, out int col)
        {
            int i = 0;
            col = 0;
            while (i < cell.Length && char.IsLetter(cell[i])) col = col * 26 + (char.ToUpperInvariant(cell[i++]) - 'A' + 1);
            col--;
            row = int.Parse(cell.Substring(i)) - 1;
        }
    }
}
