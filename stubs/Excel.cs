// Stand-in for Excel's object model (Microsoft.Office.Interop.Excel): application, workbooks,
// sheets, ranges and their formats, names and styles. Excel is a host program and is not rebuilt:
// these classes store what is set and give it back, and compute only what the add-in reads back
// (addresses, used range, End, counts, autofit widths). Members that Excel's embedded interop types
// give as object are dynamic here too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public Workbooks Workbooks { get; private set; }
        public Workbook ActiveWorkbook { get; internal set; }
        public dynamic ActiveSheet { get { return ActiveWorkbook == null ? null : ActiveWorkbook.ActiveSheet; } }
        /// <summary>
        /// Selection stays null until a range's Select runs, whereas Excel already selects A1 in a
        /// new workbook.
        /// </summary>
        public dynamic Selection { get; internal set; }
        public Window ActiveWindow { get { return ActiveWorkbook.Window; } }

        /// <summary>
        /// Scroll is ignored and Reference must be a Range here; Excel also takes a reference
        /// string and scrolls the target to the window's top-left when Scroll is true.
        /// </summary>
        public void Goto(object reference, object scroll)
        {
            var range = (Range)reference;
            range.Worksheet.Activate();
            range.Select();
        }
    }

    public class Workbooks
    {
        private readonly Application _app;
        private readonly List<Workbook> _books = new List<Workbook>();

        internal Workbooks(Application app)
        {
            _app = app;
        }

        /// <summary>A new workbook holds one sheet, "Sheet1", and becomes the active one.</summary>
        public Workbook Add(object template = null)
        {
            var book = new Workbook(_app, "Book" + (_books.Count + 1));
            _books.Add(book);
            book.Activate();
            return book;
        }
    }

    public class Window
    {
        public bool FreezePanes { get; set; }
        public int SplitColumn { get; set; }
        public int SplitRow { get; set; }
    }

    public class Workbook
    {
        internal int SheetCounter;

        internal Workbook(Application app, string name)
        {
            Application = app;
            Name = name;
            Window = new Window();
            Names = new Names(new List<Name>());
            Styles = new Styles();
            Sheets = new Sheets(this);
            ActiveSheet = Sheets.Add();
        }

        public Application Application { get; private set; }
        public string Name { get; private set; }
        /// <summary>
        /// No path is ever added here; Excel's FullName includes the folder once a workbook is
        /// saved.
        /// </summary>
        public string FullName { get { return Name; } }
        public Sheets Sheets { get; private set; }
        public Sheets Worksheets { get { return Sheets; } }
        public Names Names { get; private set; }
        public Styles Styles { get; private set; }
        public _Worksheet ActiveSheet { get; internal set; }
        internal Window Window { get; private set; }

        public void Activate()
        {
            Application.ActiveWorkbook = this;
        }
    }

    public class Sheets : IEnumerable
    {
        private readonly Workbook _book;
        internal readonly List<Worksheet> List = new List<Worksheet>();

        internal Sheets(Workbook book)
        {
            _book = book;
        }

        public int Count { get { return List.Count; } }

        /// <summary>A sheet by its 1-based position or by its name; an unknown name throws as Excel does.</summary>
        public dynamic this[object index]
        {
            get { return Styles.ItemOf(List, index, s => s.Name, StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>Adds a sheet after After (or before Before, or before the active sheet) and activates it.</summary>
        public dynamic Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            var sheet = new Worksheet(_book, "Sheet" + ++_book.SheetCounter);
            var after = After as Worksheet;
            var before = Before as Worksheet ?? _book.ActiveSheet as Worksheet;
            var at = after != null ? List.IndexOf(after) + 1 : before != null ? List.IndexOf(before) : List.Count;
            List.Insert(at, sheet);
            _book.ActiveSheet = sheet;
            return sheet;
        }

        public IEnumerator GetEnumerator()
        {
            return List.ToList().GetEnumerator();
        }
    }

    public class _Worksheet
    {
        public const int MaxRow = 1048576, MaxColumn = 16384;
        internal readonly Dictionary<Tuple<int, int>, Dictionary<string, object>> Data =
            new Dictionary<Tuple<int, int>, Dictionary<string, object>>();
        internal readonly Dictionary<int, double> Widths = new Dictionary<int, double>();
        internal readonly HashSet<int> HiddenColumns = new HashSet<int>();
        private readonly ChartObjects _chartObjects = new ChartObjects();
        private readonly Workbook _book;

        internal _Worksheet(Workbook book, string name)
        {
            _book = book;
            Name = name;
            Visible = XlSheetVisibility.xlSheetVisible;
        }

        public string Name { get; set; }
        public dynamic Parent { get { return _book; } }
        internal Workbook Book { get { return _book; } }
        public Application Application { get { return _book.Application; } }
        public XlSheetVisibility Visible { get; set; }
        public Range Cells { get { return new Range(this, 1, 1, MaxRow, MaxColumn); } }

        /// <summary>The sheet's names: the workbook's names that refer to this sheet.</summary>
        public Names Names { get { return new Names(_book.Names.List.Where(n => n.RefersToRange.Worksheet == this).ToList()); } }

        /// <summary>The smallest area holding every cell that has a value or a format; A1 on an empty sheet.</summary>
        public Range UsedRange
        {
            get
            {
                if (Data.Count == 0)
                    return new Range(this, 1, 1, 1, 1);
                return new Range(this, Data.Keys.Min(k => k.Item1), Data.Keys.Min(k => k.Item2),
                    Data.Keys.Max(k => k.Item1), Data.Keys.Max(k => k.Item2));
            }
        }

        public Range get_Range(object Cell1, object Cell2 = null)
        {
            return Cells.get_Range(Cell1, Cell2);
        }

        public void Activate()
        {
            _book.ActiveSheet = this;
            _book.Activate();
        }

        /// <summary>Sheets here are never protected, so there is nothing to undo.</summary>
        public void Unprotect(object Password = null)
        {
        }

        /// <summary>The sheet's chart objects, or the one at a 1-based index.</summary>
        public dynamic ChartObjects(object Index = null)
        {
            return Index == null ? (object)_chartObjects : _chartObjects.Item(Index);
        }

        public void Delete()
        {
            // Any sheet can be removed here, even the last one, which leaves ActiveSheet null;
            // Excel refuses to delete a workbook's only visible sheet.
            _book.Sheets.List.Remove((Worksheet)this);
            if (_book.ActiveSheet == this)
                _book.ActiveSheet = _book.Sheets.List.FirstOrDefault();
        }

        internal double ColumnWidth(int column)
        {
            double width;
            return Widths.TryGetValue(column, out width) ? width : 8.43;
        }
    }

    public class Worksheet : _Worksheet
    {
        internal Worksheet(Workbook book, string name) : base(book, name)
        {
        }
    }

    /// <summary>
    /// Something that keeps properties by name; a range keeps them per cell.
    /// </summary>
    public class PropertyBag
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        internal virtual object Get(string key, object missing = null)
        {
            object value;
            return _values.TryGetValue(key, out value) ? value : missing;
        }

        internal virtual void Set(string key, object value)
        {
            _values[key] = value;
        }
    }

    /// <summary>
    /// An area of one sheet, rows and columns counted from 1. Reading a property gives its first
    /// cell's, writing one sets every cell of it.
    /// </summary>
    public class Range : PropertyBag, IEnumerable
    {
        private readonly _Worksheet _sheet;
        private readonly int _r1, _c1, _r2, _c2;
        private readonly char _countBy;

        internal Range(_Worksheet sheet, int r1, int c1, int r2, int c2, char countBy = 'c')
        {
            _sheet = sheet;
            _r1 = r1;
            _c1 = c1;
            _r2 = r2;
            _c2 = c2;
            _countBy = countBy;
        }

        public Worksheet Worksheet { get { return (Worksheet)_sheet; } }
        public int Row { get { return _r1; } }
        public int Column { get { return _c1; } }

        public int Count { get { return (int)CountLarge; } }

        public long CountLarge
        {
            get { return _countBy == 'r' ? _r2 - _r1 + 1 : _countBy == 'k' ? _c2 - _c1 + 1 : (long)(_r2 - _r1 + 1) * (_c2 - _c1 + 1); }
        }

        public Range Cells { get { return new Range(_sheet, _r1, _c1, _r2, _c2); } }
        public Range Rows { get { return new Range(_sheet, _r1, _c1, _r2, _c2, 'r'); } }
        public Range Columns { get { return new Range(_sheet, _r1, _c1, _r2, _c2, 'k'); } }
        public Range EntireColumn { get { return new Range(_sheet, 1, _c1, _Worksheet.MaxRow, _c2); } }

        /// <summary>
        /// An address relative to this range ("B2", "A1:C3"); the n-th cell, row by row; or the
        /// cell at a row and column counted from this range's top-left.
        /// </summary>
        public Range this[object RowIndex, object ColumnIndex = null]
        {
            get
            {
                if (RowIndex is string)
                    return get_Range(RowIndex);
                var n = Convert.ToInt32(RowIndex) - 1;
                if (ColumnIndex == null)
                    return Cell(_r1 + n / (_c2 - _c1 + 1), _c1 + n % (_c2 - _c1 + 1));
                return Cell(_r1 + n, _c1 + Convert.ToInt32(ColumnIndex) - 1);
            }
        }

        /// <summary>The area spanning both corners, given as addresses relative to this range.</summary>
        public Range get_Range(object Cell1, object Cell2 = null)
        {
            // Only A1-style address strings are read here; Excel also takes Range objects and
            // defined names, which fail in this cast or in Parse.
            var a = Parse((string)Cell1);
            var b = Cell2 == null ? a : Parse((string)Cell2);
            return new Range(_sheet, _r1 - 1 + Math.Min(a[0], b[0]), _c1 - 1 + Math.Min(a[1], b[1]),
                _r1 - 1 + Math.Max(a[2], b[2]), _c1 - 1 + Math.Max(a[3], b[3]));
        }

        /// <summary>Moves from the first cell to the edge of the data block, as Ctrl+arrow does.</summary>
        public Indexed<XlDirection, Range> End
        {
            get
            {
                return new Indexed<XlDirection, Range>(direction =>
                {
                    int dr = direction == XlDirection.xlDown ? 1 : direction == XlDirection.xlUp ? -1 : 0;
                    int dc = direction == XlDirection.xlToRight ? 1 : direction == XlDirection.xlToLeft ? -1 : 0;
                    int r = _r1, c = _c1;
                    var inBlock = HasValue(r, c) && HasValue(r + dr, c + dc);
                    while (r + dr >= 1 && r + dr <= _Worksheet.MaxRow && c + dc >= 1 && c + dc <= _Worksheet.MaxColumn)
                    {
                        r += dr;
                        c += dc;
                        if (inBlock ? !HasValue(r + dr, c + dc) : HasValue(r, c))
                            break;
                    }
                    return Cell(r, c);
                });
            }
        }

        /// <summary>
        /// For a range of several cells, Excel's Value2 returns a two-dimensional array; here it
        /// gives only the first cell's value.
        /// </summary>
        public dynamic Value2 { get { return Get("Value2"); } set { Set("Value2", value); } }
        public dynamic NumberFormat { get { return Get("NumberFormat", "General"); } set { Set("NumberFormat", value); } }
        public dynamic HorizontalAlignment { get { return Get("HorizontalAlignment"); } set { Set("HorizontalAlignment", value); } }
        public dynamic VerticalAlignment { get { return Get("VerticalAlignment"); } set { Set("VerticalAlignment", value); } }
        public dynamic MergeCells { get { return Get("MergeCells", false); } }
        public dynamic Font { get { return new Font(this); } }
        public dynamic Interior { get { return new Interior(this); } }
        public dynamic Style { get { return Get("Style") ?? _sheet.Book.Styles["Normal"]; } set { Set("Style", value); } }

        /// <summary>Each edge is kept on the cells along that edge.</summary>
        public Indexed<XlBordersIndex, Border> Borders
        {
            get
            {
                return new Indexed<XlBordersIndex, Border>(edge => new Border(
                    edge == XlBordersIndex.xlEdgeTop ? new Range(_sheet, _r1, _c1, _r1, _c2)
                    : edge == XlBordersIndex.xlEdgeBottom ? new Range(_sheet, _r2, _c1, _r2, _c2)
                    : edge == XlBordersIndex.xlEdgeLeft ? new Range(_sheet, _r1, _c1, _r2, _c1)
                    : new Range(_sheet, _r1, _c2, _r2, _c2), "Border." + edge + "."));
            }
        }

        /// <summary>A name set on a range defines a workbook name that refers to it.</summary>
        public dynamic Name
        {
            get { return _sheet.Book.Names.List.FirstOrDefault(n => n.RefersToRange.Equals(this)); }
            // Each assignment adds another entry, even for a name that is already defined, and the
            // name is not checked; Excel redefines an existing name and rejects invalid ones.
            set { _sheet.Book.Names.List.Add(new DefinedName { Name = value, RefersToRange = this }); }
        }

        public dynamic ColumnWidth
        {
            get { return _sheet.ColumnWidth(_c1); }
            set
            {
                for (var c = _c1; c <= _c2; c++)
                    _sheet.Widths[c] = value;
            }
        }

        /// <summary>
        /// Hidden acts on columns for any range here; Excel's Range.Hidden needs entire rows or
        /// columns, and it hides rows when given entire rows.
        /// </summary>
        public bool Hidden
        {
            get { return _sheet.HiddenColumns.Contains(_c1); }
            set
            {
                for (var c = _c1; c <= _c2; c++)
                    if (value) _sheet.HiddenColumns.Add(c); else _sheet.HiddenColumns.Remove(c);
            }
        }

        /// <summary>Points from the sheet's left edge: about six points a character of column width.</summary>
        public double Left { get { return Enumerable.Range(1, _c1 - 1).Sum(c => _sheet.ColumnWidth(c)) * 6; } }

        /// <summary>Points from the sheet's top edge: rows are 15 points high.</summary>
        public double Top { get { return (_r1 - 1) * 15.0; } }

        /// <summary>Sets each column to the length of its longest text in this range.</summary>
        public void AutoFit()
        {
            for (var c = _c1; c <= _c2; c++)
            {
                // Widths are character counts of the invariant-culture value, ignoring font, size
                // and number format, and merged cells count too, so a title merged over A1:E1 sets
                // column A to its full length; Excel measures the displayed text and leaves merged
                // cells out.
                var texts = _sheet.Data.Where(d => d.Key.Item2 == c && d.Key.Item1 >= _r1 && d.Key.Item1 <= _r2)
                    .Select(d => Convert.ToString(Cell(d.Key.Item1, c).Value2, System.Globalization.CultureInfo.InvariantCulture) ?? "").ToList();
                if (texts.Count > 0)
                    _sheet.Widths[c] = texts.Max(t => t.Length);
            }
        }

        /// <summary>
        /// Only the MergeCells flag is set on each cell, values outside the first cell stay, and
        /// Across is ignored; Excel keeps only the upper-left value and merges row by row when
        /// Across is true.
        /// </summary>
        public void Merge(object Across = null)
        {
            Set("MergeCells", true);
        }

        public void Select()
        {
            // Any range can be selected here, even on a sheet that is not active, which Excel
            // refuses.
            _sheet.Application.Selection = this;
        }

        public string get_Address(object RowAbsolute = null, object ColumnAbsolute = null,
            XlReferenceStyle ReferenceStyle = XlReferenceStyle.xlA1, object External = null, object RelativeTo = null)
        {
            var rowAbs = !(RowAbsolute is bool) || (bool)RowAbsolute;
            var colAbs = !(ColumnAbsolute is bool) || (bool)ColumnAbsolute;
            Func<int, int, string> cell = (r, c) => (colAbs ? "$" : "") + ColumnName(c) + (rowAbs ? "$" : "") + r;
            var address = cell(_r1, _c1) + (_r1 == _r2 && _c1 == _c2 ? "" : ":" + cell(_r2, _c2));
            return External is bool && (bool)External ? "[" + _sheet.Book.Name + "]" + _sheet.Name + "!" + address : address;
        }

        public override bool Equals(object obj)
        {
            var other = obj as Range;
            return other != null && other._sheet == _sheet && other._r1 == _r1 && other._c1 == _c1 && other._r2 == _r2 && other._c2 == _c2;
        }

        public override int GetHashCode()
        {
            return _r1 ^ (_c1 << 20);
        }

        public IEnumerator GetEnumerator()
        {
            for (var r = _r1; r <= _r2; r++)
                for (var c = _c1; c <= _c2; c++)
                    yield return Cell(r, c);
        }

        internal override object Get(string key, object missing = null)
        {
            Dictionary<string, object> cell;
            object value;
            return _sheet.Data.TryGetValue(Tuple.Create(_r1, _c1), out cell) && cell.TryGetValue(key, out value) ? value : missing;
        }

        internal override void Set(string key, object value)
        {
            for (var r = _r1; r <= _r2; r++)
                for (var c = _c1; c <= _c2; c++)
                {
                    Dictionary<string, object> cell;
                    if (!_sheet.Data.TryGetValue(Tuple.Create(r, c), out cell))
                        _sheet.Data[Tuple.Create(r, c)] = cell = new Dictionary<string, object>();
                    cell[key] = value;
                }
        }

        internal Range RowAt(int row)
        {
            return new Range(_sheet, _r1 + row - 1, _c1, _r1 + row - 1, _c2);
        }

        private Range Cell(int r, int c)
        {
            return new Range(_sheet, r, c, r, c);
        }

        private bool HasValue(int r, int c)
        {
            return Cell(r, c).Value2 != null;
        }

        private static string ColumnName(int column)
        {
            var name = "";
            for (; column > 0; column = (column - 1) / 26)
                name = (char)('A' + (column - 1) % 26) + name;
            return name;
        }

        /// <summary>"B2", "$A$1" or "A1:C3" as first row, first column, last row, last column.</summary>
        private static int[] Parse(string address)
        {
            var corners = address.Replace("$", "").Split(':').Select(part =>
            {
                var letters = new string(part.TakeWhile(char.IsLetter).ToArray()).ToUpperInvariant();
                return new[] { int.Parse(part.Substring(letters.Length)), letters.Aggregate(0, (n, ch) => n * 26 + ch - 'A' + 1) };
            }).ToList();
            var last = corners[corners.Count - 1];
            return new[] { corners[0][0], corners[0][1], last[0], last[1] };
        }
    }

    /// <summary>A property that Excel indexes, such as End[...] or Borders[...].</summary>
    public class Indexed<TKey, TValue>
    {
        private readonly Func<TKey, TValue> _get;

        public Indexed(Func<TKey, TValue> get)
        {
            _get = get;
        }

        public TValue this[TKey key]
        {
            get { return _get(key); }
        }
    }

    public class Font
    {
        private readonly PropertyBag _owner;

        internal Font(PropertyBag owner)
        {
            _owner = owner;
        }

        public dynamic Bold { get { return _owner.Get("Font.Bold", false); } set { _owner.Set("Font.Bold", value); } }
        public dynamic Italic { get { return _owner.Get("Font.Italic", false); } set { _owner.Set("Font.Italic", value); } }
        public dynamic Strikethrough { get { return _owner.Get("Font.Strikethrough", false); } set { _owner.Set("Font.Strikethrough", value); } }
        public dynamic Underline { get { return _owner.Get("Font.Underline", false); } set { _owner.Set("Font.Underline", value); } }
        public dynamic Color { get { return _owner.Get("Font.Color"); } set { _owner.Set("Font.Color", value); } }
        public dynamic Size { get { return _owner.Get("Font.Size", 11.0); } set { _owner.Set("Font.Size", value); } }
        public dynamic Name { get { return _owner.Get("Font.Name", "Calibri"); } set { _owner.Set("Font.Name", value); } }
    }

    public class Interior
    {
        private readonly PropertyBag _owner;

        internal Interior(PropertyBag owner)
        {
            _owner = owner;
        }

        public dynamic Color { get { return _owner.Get("Interior.Color"); } set { _owner.Set("Interior.Color", value); } }
    }

    public class Border
    {
        private readonly PropertyBag _owner;
        private readonly string _prefix;

        internal Border(PropertyBag owner, string prefix)
        {
            _owner = owner;
            _prefix = prefix;
        }

        public dynamic Color { get { return _owner.Get(_prefix + "Color"); } set { _owner.Set(_prefix + "Color", value); } }
        public dynamic Weight { get { return _owner.Get(_prefix + "Weight"); } set { _owner.Set(_prefix + "Weight", value); } }
    }

    public interface Name
    {
        string Name { get; set; }
        Range RefersToRange { get; }
    }

    public class DefinedName : Name
    {
        public string Name { get; set; }
        public Range RefersToRange { get; internal set; }
    }

    public class Names : IEnumerable
    {
        internal readonly List<Name> List;

        internal Names(List<Name> list)
        {
            List = list;
        }

        public IEnumerator GetEnumerator()
        {
            return List.GetEnumerator();
        }
    }

    public class Style
    {
        public string Name { get; internal set; }
        public bool BuiltIn { get; internal set; }
        public dynamic NumberFormat { get; set; }
    }

    public class Styles
    {
        /// <summary>
        /// Only Normal is built in here; a new Excel workbook starts with many more built-in
        /// styles.
        /// </summary>
        private readonly List<Style> _styles = new List<Style> { new Style { Name = "Normal", BuiltIn = true, NumberFormat = "General" } };

        public int Count { get { return _styles.Count; } }

        /// <summary>A style by its 1-based position or by its name; an unknown name throws as Excel does.</summary>
        public Style this[object Index]
        {
            get { return ItemOf(_styles, Index, s => s.Name, StringComparison.Ordinal); }
        }

        /// <summary>An item of an Excel collection by its 1-based position or by its name; an unknown name throws as Excel does.</summary>
        internal static T ItemOf<T>(List<T> list, object index, Func<T, string> name, StringComparison comparison) where T : class
        {
            // A position out of range throws the list's ArgumentOutOfRangeException here rather
            // than Excel's COMException.
            if (!(index is string))
                return list[Convert.ToInt32(index) - 1];
            var item = list.FirstOrDefault(i => string.Equals(name(i), (string)index, comparison));
            if (item == null)
                throw new COMException("Invalid index.", unchecked((int)0x8002000B));
            return item;
        }

        public Style Add(string Name, object BasedOn = null)
        {
            var style = new Style { Name = Name, BuiltIn = false, NumberFormat = "General" };
            _styles.Add(style);
            return style;
        }
    }
}
