/*
 * Fills the first sheet of a new workbook with a three-row sales table through the core's
 * Worksheet wrapper, then titles it, bolds the header, formats and names the numeric block, and
 * builds a chart from that block. The figures range is shared: it is styled, formatted and named,
 * then given to the chart as its data. Print reads everything back through the same core
 * contracts, starting from the written sheet's workbook and walking every sheet in it.
 */
using System;
using System.Linq;
using Borland.Vcl;
using Core_Global_SheetTypes;
using SolsaVel.Table;
using StatFi_Core;
using StatFiWinCore;
using StatFiWinCore.Table;
using Excel = Microsoft.Office.Interop.Excel;

namespace Report
{
    /// <summary>
    /// Plays the core writing a small report with a chart into a workbook of the Excel stand-in,
    /// through the core's table contracts only, then prints what the workbook holds.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var excel = new Excel.Application();
            Worksheet sheet = new ExcelWorksheet(excel.Workbooks.Add().Worksheets[1]);
            sheet.Name = "Sales";
            var table = new object[,] { { "Region", "Q1", "Q2", "Q3", "Q4" }, { "North", 10.5, 12, 15.25, 11 }, { "South", 8, 9.75, 13, 14.5 } };
            // Table row r lands on sheet row r + 2 and column c + 1, which leaves row 1 for the
            // title: the header goes to A2:E2, and table[1, 2] = 12 goes to C3.
            for (var r = 0; r < table.GetLength(0); r++)
                for (var c = 0; c < table.GetLength(1); c++)
                    sheet.Cells[r + 2, c + 1].Value = table[r, c];

            sheet.GetRange("A1").Value = "Sales by quarter";
            var title = sheet.GetRange("A1:E1");
            title.Merge();
            title.SetHorizontalAlignment(TXLHorzAlign.xlCenter);
            title.Font.Size = 14;
            var header = sheet.GetRange("A2:E2");
            header.Font.Bold = true;
            header.GetBorder(TXLSide.xlBottom).Style = new TXLSideBorder { Line = TXLSideLine.xlSideLineNormal, Color = 0 };
            // B3:E4 covers exactly the two data rows and the four quarters, without the labels;
            // the same range becomes the chart's data below.
            var figures = sheet.GetRange("B3:E4");
            figures.Style = sheet.Workbook.Styles.Add("Figures");
            figures.NumberFormat = "0.00";
            figures.Name = "SalesFigures";
            sheet.GetRange("A1:E4").Columns.AutoFit();
            sheet.GetRange("A3").Freeze();

            var chart = sheet.CreateChart(300, 20, 400, 250);
            chart.HasTitle = true;
            chart.Title = "Sales";
            chart.HasLegend = true;
            chart.SetData(figures);
            chart.ChartType = StatFiCoreSeriesClassExtended.Points;
            chart.Axis(AxisType.Category, AxisGroup.Primary).HasTitle = true;
            chart.Axis(AxisType.Category, AxisGroup.Primary).Title = "Quarter";
            chart.Axis(AxisType.Value, AxisGroup.Primary).HasTitle = true;
            chart.Axis(AxisType.Value, AxisGroup.Primary).Title = "Sales";
            // Series i is named from column 0 of table row i + 1, so series 0 is North and series
            // 1 is South.
            for (var i = 0; i < 2; i++)
                chart.SeriesCollection().Item(i).Name = (string)table[i + 1, 0];
            var north = chart.SeriesCollection().Item(0);
            // In the $00BBGGRR colour layout, 0x0000FF is full red with no green or blue.
            north.Color = (TColor)0x0000FF;
            north.SetMarkerStyle(TChartMarkerStyle.smsCircle);
            north.MarkerColor = (TColor)0x0000FF;
            chart.FinalizeChart();

            Print(sheet);
        }

        private static void Print(Worksheet written)
        {
            foreach (var sheet in written.Workbook.Worksheets)
            {
                var used = sheet.UsedRange;
                Console.WriteLine("Sheet {0}, used range {1}, frozen {2} (split row {3}, column {4})", sheet.Name,
                    used.GetAddress(false, false, false), sheet.FreezePanes, sheet.SplitRow, sheet.SplitColumn);
                // Only cells with a value are listed, so the merged title shows once at A1, the
                // only cell of A1:E1 that was given a value.
                foreach (var cell in used.Where(c => c.Value != null))
                    Console.WriteLine("  {0}: {1} [format {2}, style {3}, size {4}{5}]", cell.GetAddress(false, false, false), cell.Value,
                        cell.NumberFormat, cell.Style.Name, cell.Font.Size, cell.Font.Bold ? ", bold" : "");
                // Names belong to the workbook, not the sheet, so every sheet lists all of them
                // again.
                foreach (var name in written.Workbook.Names)
                    Console.WriteLine("  name {0}: {1}", name.Name, name.Range.GetAddress(true, true, false));
                var chart = sheet.GetChart(1);
                Console.WriteLine("  chart \"{0}\", {1}, legend {2}, axes \"{3}\" and \"{4}\"", chart.Title, chart.ChartType, chart.HasLegend,
                    chart.Axis(AxisType.Category, AxisGroup.Primary).Title, chart.Axis(AxisType.Value, AxisGroup.Primary).Title);
                for (var i = 0; i < chart.SeriesCollection().Count; i++)
                {
                    var series = chart.SeriesCollection().Item(i);
                    // X6 pads the colour to six hex digits, so the red set in Main prints as
                    // 0000FF.
                    Console.WriteLine("  series {0}: {1}, colour {2:X6}, marker colour {3:X6}", series.Name, series.SeriesClass, (int)series.Color, (int)series.MarkerColor);
                }
            }
        }
    }
}
