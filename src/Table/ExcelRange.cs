/*
 * Wraps an Excel interop Range behind the IRange interface, so callers can read and write values,
 * formats, names, fonts, borders and alignment without touching interop types. Indexers, End,
 * FirstCell and enumeration each return a fresh wrapper around another range. The Cells, Rows,
 * Columns and Worksheet wrappers are built on first access and then cached in fields. Core enum
 * values are translated to interop constants in switch methods; an unmatched value leaves the
 * range unchanged or yields null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core_Global_SheetTypes;
using StatFiWinCore;
using StatFiWinCore.Table;
using Microsoft.Office.Interop.Excel;

namespace SolsaVel.Table
{
    public class ExcelRange : IRange
    {
        public Microsoft.Office.Interop.Excel.Range Range;
        IRange _cells;
        IRange _rows;
        IRange _columns;
        StatFiWinCore.Table.Worksheet _worksheet;

        /// <summary>
        /// Passes the reference string to the interop Range indexer and wraps the result in a new,
        /// uncached ExcelRange.
        /// </summary>
        public IRange this[string reference]
        {
            get
            {
                return new ExcelRange() { Range = Range[reference] };
            }
        }

        /// <summary>
        /// Row and column go straight to the interop indexer, which counts 1-based from this
        /// range's top-left cell.
        /// </summary>
        IRange IRange.this[int row, int col]
        {
            get
            {
                return new ExcelRange() { Range = Range[row, col] };
            }
        }

        IRange IRange.this[int row, int col, int row2, int col2]
        {
            get
            {
                // Both corners are turned into A1-style references by TableHelper.Pos2Xli, which
                // takes the column before the row.
                return new ExcelRange() {Range = Range.get_Range(TableHelper.Pos2Xli(col, row), TableHelper.Pos2Xli(col2, row2))};
            }
        }

        public int Column
        {
            get
            {
                return Range.Column;
            }
        }

        public int Row
        {
            get
            {
                return Range.Row;
            }
        }
        
        public IRange End(Direction d)
        {
            // The core Direction is mapped to the interop direction by Helper.ToXlDirection before
            // Range.End is called.
            return new ExcelRange(Range.End[Helper.ToXlDirection(d)]);
        }

        public string NumberFormat
        {
            get
            {
                // The interop property is object-typed, so the dynamic local lets it convert to
                // string on return.
                dynamic v = Range.NumberFormat;
                return v;
            }
            set
            {
                Range.NumberFormat = value;
            }
        }

        public string Name
        {
            get
            {
                // Reading Name throws a COM exception when no defined name refers to the range;
                // any exception here yields null.
                try
                {
                    return Range.Name == null ? null : Range.Name.Name;
                }
                catch
                {
                    return null;
                }
            }
            set
            {
                Range.Name = value;
            }
        }

        public IRange Cells
        {
            // The cached wrapper holds the Range that was current at first access, so reassigning
            // the public Range field later leaves Cells, Rows, Columns and Worksheet pointing at
            // the old range.
            get { return _cells ?? (_cells = new ExcelRange(Range.Cells)); }
        }

        public IRange Rows
        {
            get { return _rows ?? (_rows = new ExcelRange(Range.Rows)); }
        }

        public IFont Font
        {
            // Font and Interior are not cached; each access builds a new wrapper.
            get { return new Font(Range.Font); }
        }

        public IInterior Interior
        {
            get { return new Interior(Range.Interior); }
        }

        public IRange Columns
        {
            get { return _columns ?? (_columns = new ExcelRange(Range.Columns)); }
        }

        public IStyle Style
        {
            get { return new ExcelStyle(Range.Style); }
            // The setter casts to ExcelStyle, so passing any other IStyle implementation throws
            // InvalidCastException.
            set { Range.Style = ((ExcelStyle)value).Style; }
        }

        public object Value
        {
            // Value2 skips the Currency and Date conversions, so dates come back as doubles.
            get { return Range.Value2; }
            set { Range.Value2 = value; }
        }

        public StatFiWinCore.Table.Worksheet Worksheet
        {
            get { return _worksheet ?? (_worksheet = new ExcelWorksheet(Range.Worksheet)); }
        }

        public int RowsCount
        {
            get { return Range.Rows.Count; }
        }

        public int ColumnsCount
        {
            get { return Range.Columns.Count; }
        }

        public long CellsCount
        {
            // CountLarge is used because a whole sheet holds about 17 billion cells (1,048,576 ×
            // 16,384), which is more than an int can hold.
            get { return Range.Cells.CountLarge; }
        }

        public IItem GetItem(int row, int col)
        {
            // Cells are indexed relative to this range, 1-based.
            return new Item(Range.Cells[row, col]);    
        }

        public void AutoFit()
        {
            // The width before auto-fitting is kept so that AutoFit can only widen. For example,
            // if the width is 12 and the fit gives 8, the width is set back to 12; if the fit
            // gives 20, that value stays.
            dynamic w = Range.ColumnWidth;
            Range.AutoFit();
            if (Range.ColumnWidth < w)
            {
                Range.ColumnWidth = w;
            }
        }

        public void Merge()
        {
            // Type.Missing leaves the Across argument at its default, so the whole range becomes
            // one merged cell.
            Range.Merge(Type.Missing);
        }

        public void Freeze()
        {
            // The sheet is activated first, then split and freeze are set in that order. The split
            // values come from this range's top-left cell, so a range starting at C5 passes 3 and
            // 5.
            Worksheet.Activate();
            Worksheet.SplitColumn = Range.Column;
            Worksheet.SplitRow = Range.Row;
            Worksheet.FreezePanes = true;
        }

        #region Implementation of IRange

        public void Select()
        {
            Range.Select();
        }

        public void SetHorizontalAlignment(TXLHorzAlign align)
        {
            // Any value not matched below leaves the alignment unchanged.
            switch (align)
            {
                case TXLHorzAlign.xlLeft:
                    Range.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                    break;

                case TXLHorzAlign.xlCenter:
                    Range.HorizontalAlignment = XlHAlign.xlHAlignCenter;
                    break;

                case TXLHorzAlign.xlRight:
                    Range.HorizontalAlignment = XlHAlign.xlHAlignRight;
                    break;
            }
        }

        public void SetVerticalAlignment(TXLVertAlign align)
        {
            switch (align)
            {
                case TXLVertAlign.xlBottom:
                    Range.VerticalAlignment = XlVAlign.xlVAlignBottom;
                    break;

                case TXLVertAlign.xlCenter:
                    Range.VerticalAlignment = XlVAlign.xlVAlignCenter;
                    break;

                case TXLVertAlign.xlTop:
                    Range.VerticalAlignment = XlVAlign.xlVAlignTop;
                    break;
            }
        }

        public string GetAddress(bool rowAbs, bool colAbs, bool external)
        {
            // The reference style is fixed to A1, and Type.Missing leaves RelativeTo at its
            // default.
            return Range.get_Address(rowAbs, colAbs, XlReferenceStyle.xlA1, external, Type.Missing);
        }

        public IBorder GetBorder(TXLSide side)
        {
            // For a side not matched below, b stays null and the method returns null instead of a
            // Border.
            Microsoft.Office.Interop.Excel.Border b = null;

            switch (side)
            {
                case TXLSide.xlBottom:
                    b = Range.Borders[XlBordersIndex.xlEdgeBottom];
                    break;

                case TXLSide.xlTop:
                    b = Range.Borders[XlBordersIndex.xlEdgeTop];
                    break;

                case TXLSide.xlLeft:
                    b = Range.Borders[XlBordersIndex.xlEdgeLeft];
                    break;

                case TXLSide.xlRight:
                    b = Range.Borders[XlBordersIndex.xlEdgeRight];
                    break;
            }

            return b != null ? new Border(b) : null;
        }

        public IRange FirstCell()
        {
            // Cells[1] is the top-left cell of the range.
            return new ExcelRange(Range.Cells[1]);
        }

        public IEnumerator<IRange> GetEnumerator()
        {
            // Enumeration yields each cell as its own wrapper and stops at the first null element.
            return Range.Cast<Microsoft.Office.Interop.Excel.Range>().TakeWhile(o => o != null).Select(o => new ExcelRange(o)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        public ExcelRange(Microsoft.Office.Interop.Excel.Range range)
        {
            Range = range;
        }

        /// <summary>
        /// Used only by the indexers, which set Range through an object initializer.
        /// </summary>
        ExcelRange()
        {
        }

        public void HideColumn(bool value)
        {
            // Hides or shows every entire column that the range spans.
            Range.EntireColumn.Hidden = value;
        }
    }
}
