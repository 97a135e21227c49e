/*
 * Wraps Excel interop objects (worksheet, font, cell fill, single cell, defined names, chart
 * series, series collection and workbook) behind the program's table and chart interfaces. Each
 * wrapper holds the interop object handed to its constructor and forwards property reads and
 * writes to it, converting the program's enums and colours to Excel's where the two differ.
 * Worksheet and Workbook build some child wrappers on first use and keep them, while the other
 * child wrappers are built fresh on each read. Freeze and split settings act on the application's
 * active window, so the sheet must be active before they are set.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using StatFiWinCore.Table;
using StatFi_Core.Units;
using Office = Microsoft.Office.Core;

namespace SolsaVel.Table
{
    /// <summary>
    /// Table worksheet backed by one Excel interop worksheet, with every member delegating to it.
    /// </summary>
    public class ExcelWorksheet : StatFiWinCore.Table.Worksheet
    {
        private _Worksheet _sheet;
        /// <summary>
        /// Built on the first read of Cells and reused afterwards.
        /// </summary>
        private IRange _cells;
        /// <summary>
        /// Built on the first read of Range, over the same sheet cells as _cells but as a separate
        /// wrapper instance.
        /// </summary>
        private IRange _range;
        private INamesCollection _names;

        public ExcelWorksheet(Microsoft.Office.Interop.Excel.Worksheet sheet)
        {
            _sheet = sheet;
        }

        public override string Name
        {
            get { return _sheet.Name; }
            set { _sheet.Name = value; }
        }

        public override IWorkbook Workbook
        {
            get { return new Workbook(_sheet.Parent); }
        }

        public override IRange UsedRange
        {
            // Not cached, so each read wraps the used area as it stands at that moment.
            get { return new ExcelRange(_sheet.UsedRange); }
        }

        public override IRange Cells
        {
            get { return _cells = _cells ?? new ExcelRange(_sheet.Cells); }
        }

        public override IRange Range
        {
            get { return _range = _range ?? new ExcelRange(_sheet.Cells); }
        }

        public override INamesCollection Names
        {
            get { return _names = _names ?? new NamesCollection(_sheet.Names); }
        }

        public override void Activate()
        {
            _sheet.Activate();
        }

        public override bool Visible
        {
            // Only xlSheetVisible reads as true, so a very-hidden sheet also reads as not visible;
            // the setter hides with xlSheetHidden only.
            get { return _sheet.Visible == XlSheetVisibility.xlSheetVisible; }
            set { _sheet.Visible = value ? XlSheetVisibility.xlSheetVisible : XlSheetVisibility.xlSheetHidden; }
        }

        public override bool FreezePanes
        {
            // Goes through the application's active window, which is this sheet's window only
            // while this sheet is active.
            get { return _sheet.Application.ActiveWindow.FreezePanes; }
            set { _sheet.Application.ActiveWindow.FreezePanes = value; }
        }

        public override int SplitColumn
        {
            get { return _sheet.Application.ActiveWindow.SplitColumn; }
            // The setter writes value - 1 but the getter returns Excel's raw number, so setting 3
            // places the split after column 2 and reading it back gives 2.
            set { _sheet.Application.ActiveWindow.SplitColumn = value - 1; }
        }

        public override int SplitRow
        {
            get { return _sheet.Application.ActiveWindow.SplitRow; }
            // Same shift as SplitColumn: setting 4 splits below row 3 and later reads return 3.
            set { _sheet.Application.ActiveWindow.SplitRow = value - 1; }
        }

        public override IRange GetRange(string reference)
        {
            // The reference is an A1-style address string such as "B2:D5", resolved by Excel
            // against this sheet.
            return new ExcelRange(_sheet.get_Range(reference));
        }

        public override void Unprotect()
        {
            _sheet.Unprotect();
        }

        public override IChart GetChart(int index)
        {
            // The index goes to Excel unchanged, unlike SeriesCollection.Item, so it follows
            // Excel's one-based numbering.
            return new Chart(_sheet.ChartObjects(index));
        }

        public override IChart CreateChart(double left, double top, double width, double height)
        {
            // Calling ChartObjects() with no argument returns the sheet's whole collection; Add
            // places the new chart at the given position and size in points.
            return new Chart(((Microsoft.Office.Interop.Excel.ChartObjects) _sheet.ChartObjects()).Add(left, top, width, height));
        }

        public override void Delete()
        {
            _sheet.Delete();
        }

        /// <summary>
        /// True when the wrapped interop sheet equals the given one, letting callers match a
        /// wrapper to a raw Excel sheet.
        /// </summary>
        public bool Equals(Microsoft.Office.Interop.Excel.Worksheet sheet)
        {
            return _sheet.Equals(sheet);
        }

        protected bool Equals(ExcelWorksheet other)
        {
            // Uses the static object.Equals, so two wrappers with null sheets compare equal.
            return Equals(_sheet, other._sheet);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            var asWorksheet = obj as ExcelWorksheet;
            // Any object that is not an ExcelWorksheet, including a raw interop sheet, compares
            // unequal here.
            return asWorksheet != null && Equals(asWorksheet);
        }

        public override int GetHashCode()
        {
            // Derived from the wrapped sheet alone so it agrees with Equals: wrappers over the
            // same sheet share a hash.
            return _sheet == null ? 0 : _sheet.GetHashCode();
        }

        ~ExcelWorksheet()
        {
            // Only clears the field that refers to the interop sheet.
            if (_sheet != null) _sheet = null;
        }
    }

    /// <summary>
    /// Font settings of an Excel range, read and written straight through to the interop font.
    /// </summary>
    public class Font : IFont
    {
        private readonly Microsoft.Office.Interop.Excel.Font _font;

        public bool Bold
        {
            get { return _font.Bold; }
            set { _font.Bold = value; }
        }

        public bool Italic
        {
            get { return _font.Italic; }
            set { _font.Italic = value; }
        }

        public bool Strikethrough
        {
            get { return _font.Strikethrough; }
            set { _font.Strikethrough = value; }
        }

        public bool Underline
        {
            get { return _font.Underline; }
            set { _font.Underline = value; }
        }

        public Borland.Vcl.TColor Color
        {
            get { return _font.Color; }
            set { _font.Color = value; }
        }

        public int Size
        {
            // Excel sizes can be fractional; the cast truncates, so 10.5 reads as 10.
            get { return (int) _font.Size; }
            set { _font.Size = value; }
        }

        public string FontName
        {
            get { return _font.Name; }
            set { _font.Name = value; }
        }

        public Font(Microsoft.Office.Interop.Excel.Font font)
        {
            _font = font;
        }
    }

    /// <summary>
    /// Fill colour of an Excel range, passed straight through.
    /// </summary>
    public class Interior : IInterior
    {
        private readonly Microsoft.Office.Interop.Excel.Interior _interior;

        public Borland.Vcl.TColor Color
        {
            get { return _interior.Color; }
            set { _interior.Color = value; }
        }

        public Interior(Microsoft.Office.Interop.Excel.Interior interior)
        {
            _interior = interior;
        }
    }

    /// <summary>
    /// One cell or range seen as a single value plus its position on the sheet.
    /// </summary>
    public class Item : IItem
    {
        private readonly Microsoft.Office.Interop.Excel.Range _range;

        public Item(Microsoft.Office.Interop.Excel.Range range)
        {
            _range = range;
        }

        public object Value
        {
            // Value2 is the raw stored value without date or currency conversion, so a date cell
            // reads back as a double.
            get { return _range.Value2; }
            set { _range.Value2 = value; }
        }

        public object Left
        {
            // Distance in points from the sheet's left edge, boxed as object.
            get { return _range.Left; }
        }

        public object Top
        {
            get { return _range.Top; }
        }
    }

    public class NamesCollection : INamesCollection
    {
        private readonly Microsoft.Office.Interop.Excel.Names _names;

        public NamesCollection(Microsoft.Office.Interop.Excel.Names names)
        {
            _names = names;
        }

        public System.Collections.Generic.IEnumerator<IName> GetEnumerator()
        {
            // Enumeration stops at the first null entry, so any names after it are not yielded;
            // each name gets a new ExcelName wrapper.
            return _names.Cast<Microsoft.Office.Interop.Excel.Name>().TakeWhile(o => o != null).Select(o => new ExcelName(o)).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator reuses the typed one.
            return GetEnumerator();
        }
    }

    public class Series : ISeries
    {
        /// <summary>
        /// Marker size written when IsMarkerLarge is set to false.
        /// </summary>
        private const int DEFAULT_MARKER_SIZE = 5;
        /// <summary>
        /// Marker size written when IsMarkerLarge is set to true, and the threshold for reading it
        /// back as large.
        /// </summary>
        private const int LARGE_MARKER_SIZE = 8;
        private readonly Microsoft.Office.Interop.Excel.Series _series;
        /// <summary>
        /// Kept only in this wrapper; nothing here passes it on to the Excel series.
        /// </summary>
        StatFiWinCore.StatFiCoreSeriesClassBase _BaseSeriesClass;
        public override StatFiWinCore.StatFiCoreSeriesClassBase BaseSeriesClass
        {
            get { return _BaseSeriesClass; }
            set { _BaseSeriesClass = value; }
        }

        public Series(Microsoft.Office.Interop.Excel.Series series)
        {
            _series = series;
        }

        public override StatFiWinCore.StatFiCoreSeriesClassExtended SeriesClass
        {
            // Helper converts between Excel chart types and the program's series classes in both
            // directions.
            get { return Helper.GetExtendedSeries(_series.ChartType); }
            set { _series.ChartType = Helper.GetChart(value); }
        }

        public override bool Smooth
        {
            get { return _series.Smooth; }
            set { _series.Smooth = value; }
        }

        public override string Name
        {
            get { return _series.Name; }
            set { _series.Name = value; }
        }

        public override object[] Values
        {
            set { _series.Values = value; }
        }

        public override object[] XValues
        {
            set { _series.XValues = value; }
        }

        public override IRange YValuesRange
        {
            // Only an ExcelRange is accepted, since the cast throws for any other IRange; the
            // interop range itself becomes the series values.
            set { _series.Values = ((ExcelRange) value).Range; }
        }

        public override IRange XValuesRange
        {
            set { _series.XValues = ((ExcelRange) value).Range; }
        }

        public override void SetSeriesType(StatFiWinCore.StatFiCoreSeriesClassExtended type)
        {
            _series.ChartType = Helper.GetChart(type);
        }

        public override void Delete()
        {
            _series.Delete();
        }

        public override StatFiWinCore.Table.AxisGroup AxisGroup
        {
            get { return Helper.GetGroup(_series.AxisGroup); }
            set { _series.AxisGroup = Helper.GetGroup(value); }
        }

        public override void Hide()
        {
        }

        public override Borland.Vcl.TColor Color
        {
            // Reads and writes the series line colour, not its fill.
            get { return (Borland.Vcl.TColor) _series.Format.Line.ForeColor.RGB; }
            set { _series.Format.Line.ForeColor.RGB = (int) value; }
        }

        public override Borland.Vcl.TColor MarkerColor
        {
            get { return (Borland.Vcl.TColor) _series.MarkerForegroundColor; }
            set
            {
                _series.MarkerForegroundColor = (int) value;
                // A plus marker keeps its own background colour; every other style gets the same
                // colour for foreground and background.
                if (_series.MarkerStyle != XlMarkerStyle.xlMarkerStylePlus)
                    _series.MarkerBackgroundColor = (int) value;
            }
        }

        public override bool IsDashed
        {
            // Any dash style other than solid counts as dashed.
            get { return _series.Format.Line.DashStyle != Office.MsoLineDashStyle.msoLineSolid; }
            set
            {
                // Exceptions from Excel are swallowed, so a failed write leaves the dash style as
                // it was and no error reaches the caller.
                try
                {
                    _series.Format.Line.DashStyle = value
                                                        ? Office.MsoLineDashStyle.msoLineDash
                                                        : Office.MsoLineDashStyle.msoLineSolid;
                }
                catch
                {
                }
            }
        }

        public override bool IsMarkerLarge
        {
            // A size of 8 or more reads as large; after a set the size is either 8 or 5, so a size
            // of 6 set elsewhere reads as not large.
            get { return _series.MarkerSize >= LARGE_MARKER_SIZE; }
            set { _series.MarkerSize = value ? LARGE_MARKER_SIZE : DEFAULT_MARKER_SIZE; }
        }

        public override void SetMarkerStyle(StatFi_Core.TChartMarkerStyle markerStyle)
        {
            _series.MarkerStyle = GetMarkerStyle(markerStyle);
        }

        private Microsoft.Office.Interop.Excel.XlMarkerStyle GetMarkerStyle(StatFi_Core.TChartMarkerStyle markerStyle)
        {
            // smsCross maps to Excel's plus marker; any style not listed gives no marker at all.
            switch (markerStyle)
            {
                case StatFi_Core.TChartMarkerStyle.smsSquare:
                    return XlMarkerStyle.xlMarkerStyleSquare;
                case StatFi_Core.TChartMarkerStyle.smsCircle:
                    return XlMarkerStyle.xlMarkerStyleCircle;
                case StatFi_Core.TChartMarkerStyle.smsStar:
                    return XlMarkerStyle.xlMarkerStyleStar;
                case StatFi_Core.TChartMarkerStyle.smsCross:
                    return XlMarkerStyle.xlMarkerStylePlus;
                default:
                    return XlMarkerStyle.xlMarkerStyleNone;
            }
        }

        public override void ApplyCoreSeriesParams(StatFi_Core.TCoreChartSeries coreSeries)
        {
            // Only line series are touched: when no colour has been assigned, the series fill is
            // hidden; all other series are left unchanged.
            if (coreSeries.SeriesClass == StatFi_Core.TSeriesClass.scLine)
            {
                if (!StatFi_Core.Units.StatFi_Core.IsColorAssigned(coreSeries.Color))
                {
                    _series.Format.Fill.Visible = Office.MsoTriState.msoFalse;
                }
            }
        }
    }

    public class SeriesCollection : ISeriesCollection
    {
        private readonly Microsoft.Office.Interop.Excel.SeriesCollection _collection;

        public SeriesCollection(Microsoft.Office.Interop.Excel.SeriesCollection collection)
        {
            _collection = collection;
        }

        public override int Count
        {
            get { return _collection.Count; }
        }

        /// <summary>
        /// Callers use zero-based indexes, which are shifted to Excel's one-based numbering, so
        /// Item(0) returns Excel's series 1 and valid indexes run from 0 to Count - 1.
        /// </summary>
        public override ISeries Item(int index)
        {
            var series = _collection.Item(index + 1);
            return new Series(series);
        }

        public override ISeries NewSeries()
        {
            // Excel appends the new series to the chart; it is returned wrapped.
            var series = _collection.NewSeries();
            return new Series(series);
        }
    }

    /// <summary>
    /// Excel workbook seen through the program's workbook interface; worksheets and names are
    /// wrapped once and cached.
    /// </summary>
    public class Workbook : IWorkbook
    {
        private IWorksheets _worksheets;
        private Microsoft.Office.Interop.Excel.Workbook _wb;
        private INamesCollection _names;

        public Workbook(Microsoft.Office.Interop.Excel.Workbook wb)
        {
            _wb = wb;
        }

        public string Name
        {
            get { return _wb.Name; }
        }

        public string FullName
        {
            get { return _wb.FullName; }
        }

        public IStyles Styles
        {
            // Not cached: each read builds a new styles wrapper.
            get { return new ExcelStyles(_wb.Styles); }
        }

        public IWorksheets Worksheets
        {
            get { return _worksheets = _worksheets ?? new Worksheets(_wb.Worksheets); }
        }

        public INamesCollection Names
        {
            get { return _names = _names ?? new NamesCollection(_wb.Names); }
        }

        public void Activate()
        {
            _wb.Activate();
            // Any failure after the workbook is activated, such as the first sheet not being a
            // worksheet and the cast throwing, is swallowed, leaving the workbook active but not
            // scrolled.
            try
            {
                var sheet = (_Worksheet) _wb.Sheets[1];
                if (sheet != null)
                {
                    sheet.Activate();
                    // Goto with scroll true brings A1 to the top-left of the window.
                    _wb.Application.Goto(sheet.get_Range("A1"), true);
                }
            }
            catch
            {
            }
        }

        ~Workbook()
        {
            // Only clears the field that refers to the interop workbook.
            if (_wb != null) _wb = null;
        }
    }
}
