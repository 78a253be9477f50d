// Stand-in for Office's Excel interop (Microsoft.Office.Interop.Excel), used where Office is not
// installed so that the project builds. It is not Excel: a workbook opened here starts empty, a
// sheet is made on first use, a cell keeps what the code writes and a cell never written is empty,
// and an option button never answered is not selected. Quit, Copy, Select, Export and the like do
// nothing. Only the members the project calls are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlLineStyle { xlContinuous = 1, xlLineStyleNone = -4142 }

    public enum XlBorderWeight { xlThin = 2 }

    public enum XlSaveAsAccessMode { xlNoChange = 1 }

    public enum XlColorIndex { xlColorIndexAutomatic = -4105 }

    public class _Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();

        public void Quit() { }
    }

    public class Application : _Application
    {
    }

    public class Workbooks
    {
        public Workbook Open(string Filename)
        {
            if (!File.Exists(Filename))
            {
                throw new FileNotFoundException("The workbook could not be found.", Filename);
            }
            return new Workbook();
        }
    }

    public class _Workbook
    {
        public Sheets Sheets { get; } = new Sheets();

        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution,
            object AddToMru, object TextCodepage, object TextVisualLayout, object Local) { }

        public void Close(object SaveChanges, object Filename, object RouteWorkbook) { }
    }

    public class Workbook : _Workbook
    {
    }

    public class Sheets
    {
        private readonly Dictionary<object, Worksheet> sheets = new Dictionary<object, Worksheet>();

        public dynamic this[object Index]
        {
            get
            {
                Worksheet sheet;
                if (!sheets.TryGetValue(Index, out sheet))
                {
                    sheet = new Worksheet();
                    sheets[Index] = sheet;
                }
                return sheet;
            }
        }
    }

    public class _Worksheet
    {
        internal readonly Dictionary<long, object> values = new Dictionary<long, object>();
        internal readonly HashSet<int> hiddenRows = new HashSet<int>();
        private readonly OLEObjects oleObjects = new OLEObjects();

        /// <summary>
        /// Rows, Columns and Range all give the whole sheet as cells, so Rows[5] with no column
        /// fails here, where Excel gives row 5.
        /// </summary>
        public Range Cells { get { return new Range(this, 1, 1, Range.MaxRow, Range.MaxColumn); } }
        public Range Rows { get { return Cells; } }
        public Range Columns { get { return Cells; } }
        public Range Range { get { return Cells; } }
        public Shapes Shapes { get; } = new Shapes();

        public Range get_Range(object Cell1, object Cell2)
        {
            return Cells[Cell1, Cell2];
        }

        public void Unprotect(object Password) { }

        /// <summary>
        /// The index is ignored and the whole collection comes back, whereas Excel gives the one
        /// OLE object named by the index.
        /// </summary>
        public dynamic OLEObjects(object Index = null)
        {
            return oleObjects;
        }

        public dynamic ChartObjects(object Index)
        {
            // Gives null for any index, whereas Excel gives the named chart object.
            return null;
        }
    }

    public class Worksheet : _Worksheet
    {
    }

    public class Range
    {
        internal const int MaxRow = 1048576;
        internal const int MaxColumn = 16384;

        private readonly _Worksheet sheet;
        private readonly int row1, column1, row2, column2;

        internal Range(_Worksheet sheet, int row1, int column1, int row2, int column2)
        {
            this.sheet = sheet;
            this.row1 = row1;
            this.column1 = column1;
            this.row2 = row2;
            this.column2 = column2;
        }

        // A row and a column (number or letters) give one cell counted from this range's corner;
        // an address such as "A1", "A:J" or "39:40", or two cells, give the range they span.
        public dynamic this[object RowIndex, object ColumnIndex = null]
        {
            get
            {
                if (RowIndex is int)
                {
                    int row = row1 + (int)RowIndex - 1;
                    int column = column1 + ColumnNumber(ColumnIndex) - 1;
                    return new Range(sheet, row, column, row, column);
                }

                Range first = RowIndex as Range ?? Parse((string)RowIndex);
                Range last = ColumnIndex == null ? first : ColumnIndex as Range ?? Parse((string)ColumnIndex);
                return new Range(sheet, Math.Min(first.row1, last.row1), Math.Min(first.column1, last.column1),
                    Math.Max(first.row2, last.row2), Math.Max(first.column2, last.column2));
            }
        }

        public dynamic Value
        {
            // Value and Value2 are the same here; in Excel, Value turns dates and currency into
            // date and decimal types.
            get { return Value2; }
            set { Value2 = value; }
        }

        public dynamic Value2
        {
            get
            {
                object value;
                // Only the top-left cell is read, whereas Excel gives a two-dimensional array for
                // a range of several cells.
                sheet.values.TryGetValue(Key(row1, column1), out value);
                return value;
            }
            set
            {
                for (int row = row1; row <= row2; row++)
                    for (int column = column1; column <= column2; column++)
                        sheet.values[Key(row, column)] = value;
            }
        }

        public dynamic Hidden
        {
            get { return sheet.hiddenRows.Contains(row1); }
            set
            {
                // Hiding records rows only. "A:J" spans every row, so it hides all rows here,
                // where Excel hides columns A to J.
                for (int row = row1; row <= row2; row++)
                {
                    if ((bool)value) sheet.hiddenRows.Add(row);
                    else sheet.hiddenRows.Remove(row);
                }
            }
        }

        public Range EntireRow { get { return new Range(sheet, row1, 1, row2, MaxColumn); } }
        /// <summary>
        /// Borders and Font belong to this Range object alone, so what is set on them is not kept
        /// on the sheet, unlike Excel.
        /// </summary>
        public Borders Borders { get; } = new Borders();
        public Font Font { get; } = new Font();
        public dynamic ColumnWidth { get; set; }
        public dynamic RowHeight { get; set; }

        public dynamic Copy(object Destination) { return true; }

        public dynamic BorderAround2(object LineStyle, XlBorderWeight Weight, XlColorIndex ColorIndex, object Color, object ThemeColor) { return true; }

        private static long Key(int row, int column)
        {
            return (long)row * (MaxColumn + 1) + column;
        }

        private static int ColumnNumber(object column)
        {
            if (column is int) return (int)column;

            int number = 0;
            foreach (char letter in ((string)column).ToUpperInvariant())
            {
                number = number * 26 + (letter - 'A' + 1);
            }
            return number;
        }

        // "A1" is one cell, "A:J" whole columns, "39:40" whole rows.
        private Range Parse(string address)
        {
            string[] parts = address.Replace("$", "").Split(':');
            int[] first = RowAndColumn(parts[0]);
            int[] last = RowAndColumn(parts[parts.Length - 1]);
            return new Range(sheet, first[0] > 0 ? first[0] : 1, first[1] > 0 ? first[1] : 1,
                last[0] > 0 ? last[0] : MaxRow, last[1] > 0 ? last[1] : MaxColumn);
        }

        // 0 where the part names no row or no column.
        private static int[] RowAndColumn(string part)
        {
            string letters = part.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
            string digits = part.Substring(letters.Length);
            return new int[] { digits.Length > 0 ? int.Parse(digits) : 0, letters.Length > 0 ? ColumnNumber(letters) : 0 };
        }
    }

    public class Borders
    {
        public dynamic LineStyle { get; set; }
        public dynamic Weight { get; set; }
    }

    public class Font
    {
        public dynamic Name { get; set; }
        public dynamic Size { get; set; }
    }

    public class OLEObjects
    {
        private readonly Dictionary<object, OLEObject> objects = new Dictionary<object, OLEObject>();

        // A control never placed on the sheet is made unanswered on first use.
        public dynamic Item(object Index)
        {
            OLEObject oleObject;
            if (!objects.TryGetValue(Index, out oleObject))
            {
                oleObject = new OLEObject();
                objects[Index] = oleObject;
            }
            return oleObject;
        }
    }

    public class OLEObject
    {
        public dynamic Object { get; set; } = new OptionButton();

        // The control an OLE object holds; Value() answers whether it is selected.
        public class OptionButton
        {
            public bool Selected { get; set; }

            public bool Value() { return Selected; }
        }
    }

    public class Shapes : IEnumerable
    {
        private readonly List<Shape> shapes = new List<Shape>();

        public int Count { get { return shapes.Count; } }

        public Shape Item(object Index)
        {
            // Nothing adds a shape here, so Count is zero and Item throws, whereas Excel lists the
            // sheet's shapes.
            return shapes[(int)Index - 1];
        }

        public IEnumerator GetEnumerator()
        {
            return shapes.GetEnumerator();
        }
    }

    public class Shape
    {
        public string Name { get; set; }
        public Core.MsoShapeType Type { get; set; }
        public OLEFormat OLEFormat { get; } = new OLEFormat();
    }

    public class OLEFormat
    {
        public dynamic Object { get; set; }
    }

    public class ChartObject
    {
        public Chart Chart { get; } = new Chart();

        public dynamic Select(object Replace) { return true; }
    }

    public class _Chart
    {
        public void Export(string Filename, object FilterName, object Interactive) { }
    }

    public class Chart : _Chart
    {
    }
}
