/*
 * Declares the workbook and chart contracts that the core writes through and a host implements:
 * sheets, ranges, styles, fonts, borders, names, charts, axes and series. TableHelper.Pos2Xli is
 * the only member here with a body. The core's callers address cells from 1, as in Import's
 * Cells[row + 1, col + 1] and Export's loops from 1 to RowsCount and ColumnsCount.
 */
using System.Collections.Generic;
using Borland.Vcl;
using Core_Global_SheetTypes;
using StatFi_Core;

namespace StatFiWinCore.Table
{
    // The table and chart contracts through which the core writes its reports into a host's
    // workbooks; the add-in implements them over Excel.

    public enum Direction
    {
        Down,
        Left,
        Right,
        Up
    }

    public enum AxisType
    {
        Category,
        Value,
        Series
    }

    public enum AxisGroup
    {
        Primary,
        Secondary
    }

    public static class TableHelper
    {
        /// <summary>The A1 address of a cell given by column and row, both counted from 1: (2, 3) is "B3".</summary>
        public static string Pos2Xli(int col, int row)
        {
            var name = "";
            // Builds bijective base-26 letters from the right: each pass takes (col - 1) % 26 as a
            // letter and continues with (col - 1) / 26. So 26 gives "Z", and 27 gives "A" with 1
            // left over, then another "A", making "AA" (28 gives "AB").
            for (; col > 0; col = (col - 1) / 26)
                name = (char)('A' + (col - 1) % 26) + name;
            // A column of 0 or less adds no letters, so the result is just the row number.
            return name + row;
        }
    }

    /// <summary>
    /// A range is itself enumerable over ranges. Its three indexers select by an address string, by
    /// one cell, or by the block between two corner cells, as Import does with Cells[1, 1, rows,
    /// cols].
    /// </summary>
    public interface IRange : IEnumerable<IRange>
    {
        IRange this[string reference] { get; }
        IRange this[int row, int col] { get; }
        IRange this[int row, int col, int row2, int col2] { get; }
        int Column { get; }
        int Row { get; }
        string NumberFormat { get; set; }
        string Name { get; set; }
        IRange Cells { get; }
        IRange Rows { get; }
        IRange Columns { get; }
        IFont Font { get; }
        IInterior Interior { get; }
        IStyle Style { get; set; }
        object Value { get; set; }
        Worksheet Worksheet { get; }
        int RowsCount { get; }
        int ColumnsCount { get; }
        long CellsCount { get; }
        IRange End(Direction d);
        IItem GetItem(int row, int col);
        void AutoFit();
        void Merge();
        void Freeze();
        void Select();
        void SetHorizontalAlignment(TXLHorzAlign align);
        void SetVerticalAlignment(TXLVertAlign align);
        /// <summary>
        /// The three flags choose absolute rows, absolute columns and an external form; Import
        /// stores the form with all three false.
        /// </summary>
        string GetAddress(bool rowAbs, bool colAbs, bool external);
        IBorder GetBorder(TXLSide side);
        IRange FirstCell();
        void HideColumn(bool value);
    }

    /// <summary>
    /// Import adds a sheet through Workbook.Worksheets.Add and names it, Export reads UsedRange,
    /// and RecentDataHelper finds a sheet through the IWorksheets name indexer and selects
    /// GetRange(address) on it.
    /// </summary>
    public abstract class Worksheet
    {
        public abstract string Name { get; set; }
        public abstract IWorkbook Workbook { get; }
        public abstract IRange UsedRange { get; }
        public abstract IRange Cells { get; }
        public abstract IRange Range { get; }
        public abstract INamesCollection Names { get; }
        public abstract bool Visible { get; set; }
        public abstract bool FreezePanes { get; set; }
        public abstract int SplitColumn { get; set; }
        public abstract int SplitRow { get; set; }
        public abstract void Activate();
        public abstract IRange GetRange(string reference);
        public abstract void Unprotect();
        public abstract IChart GetChart(int index);
        public abstract IChart CreateChart(double left, double top, double width, double height);
        public abstract void Delete();
    }

    public interface IWorkbook
    {
        string Name { get; }
        string FullName { get; }
        IStyles Styles { get; }
        IWorksheets Worksheets { get; }
        INamesCollection Names { get; }
        void Activate();
    }

    public interface IWorksheets : IEnumerable<Worksheet>
    {
        /// <summary>
        /// Lookup by name is what Recent and Favourites entries rely on, since they store a sheet's
        /// name rather than the sheet.
        /// </summary>
        Worksheet this[string name] { get; }
        int Count { get; }
        Worksheet Add();
    }

    public interface IStyles
    {
        int Count { get; }
        IStyle this[int index] { get; }
        IStyle this[string index] { get; }
        IStyle Add(string name);
    }

    public interface IStyle
    {
        bool BuiltIn { get; }
        string Name { get; }
        string NumberFormat { get; set; }
    }

    public interface IFont
    {
        bool Bold { get; set; }
        bool Italic { get; set; }
        bool Strikethrough { get; set; }
        bool Underline { get; set; }
        TColor Color { get; set; }
        int Size { get; set; }
        string FontName { get; set; }
    }

    public interface IInterior
    {
        TColor Color { get; set; }
    }

    public interface IItem
    {
        object Value { get; set; }
        object Left { get; }
        object Top { get; }
    }

    public interface IBorder
    {
        /// <summary>
        /// Style is write-only: a border side is set from a TXLSideBorder of line kind and colour
        /// and cannot be read back.
        /// </summary>
        TXLSideBorder Style { set; }
    }

    public interface IName
    {
        IRange Range { get; }
        string Name { get; set; }
    }

    /// <summary>
    /// Names expose only enumeration, so a name is found by walking the collection.
    /// </summary>
    public interface INamesCollection : IEnumerable<IName>
    {
    }

    public abstract class IChart
    {
        public abstract bool HasTitle { get; set; }
        public abstract string Title { get; set; }
        public abstract double FontSize { get; set; }
        public abstract bool HasLegend { get; set; }
        public abstract StatFiCoreSeriesClassExtended ChartType { get; set; }
        public abstract double Left { get; set; }
        public abstract double Top { get; set; }
        public abstract double Width { get; set; }
        public abstract double Height { get; set; }
        /// <summary>
        /// An axis is picked by its kind and by the primary or secondary group, the same AxisGroup
        /// a series can be assigned to.
        /// </summary>
        public abstract AbstractAxis Axis(AxisType type, AxisGroup group);
        public abstract ISeriesCollection SeriesCollection();
        public abstract void SetSeriesType(StatFiCoreSeriesClassExtended type);
        public abstract void SetData(IRange data);
        public abstract IChartGroups ChartGroups();
        public abstract void FinalizeChart();
    }

    public abstract class AbstractAxis
    {
        public abstract bool HasTitle { get; set; }
        public abstract string Title { get; set; }
        public abstract double MinimumScale { get; set; }
        public abstract double MaximumScale { get; set; }
        public abstract double MajorUnit { get; set; }
        public abstract bool IsVisible { get; set; }
        public abstract bool ReverseOrder { get; set; }
        public abstract IRange CategoryNames { set; }
        public abstract void CrossAtMinimum();
        public abstract void Hide();
    }

    public abstract class ISeries
    {
        public abstract StatFiCoreSeriesClassBase BaseSeriesClass { get; set; }
        public abstract StatFiCoreSeriesClassExtended SeriesClass { get; set; }
        public abstract bool Smooth { get; set; }
        public abstract string Name { get; set; }
        /// <summary>
        /// Values and XValues take literal arrays, while YValuesRange and XValuesRange take cells;
        /// all four are write-only.
        /// </summary>
        public abstract object[] Values { set; }
        public abstract object[] XValues { set; }
        public abstract IRange YValuesRange { set; }
        public abstract IRange XValuesRange { set; }
        public abstract AxisGroup AxisGroup { get; set; }
        public abstract TColor Color { get; set; }
        public abstract TColor MarkerColor { get; set; }
        public abstract bool IsDashed { get; set; }
        public abstract bool IsMarkerLarge { get; set; }
        public abstract void SetSeriesType(StatFiCoreSeriesClassExtended type);
        public abstract void Delete();
        public abstract void Hide();
        public abstract void SetMarkerStyle(TChartMarkerStyle markerStyle);
        /// <summary>
        /// The TCoreChartSeries passed here keeps its colour at clNone until one is set, which
        /// IsColorAssigned tells apart.
        /// </summary>
        public abstract void ApplyCoreSeriesParams(TCoreChartSeries coreSeries);
    }

    public abstract class ISeriesCollection
    {
        public abstract int Count { get; }
        public abstract ISeries Item(int index);
        public abstract ISeries NewSeries();
    }

    public interface IChartGroup
    {
        double Overlap { get; set; }
        double GapWidth { get; set; }
    }

    public interface IChartGroups
    {
        IChartGroup Item(int index);
        int Count { get; }
    }
}
