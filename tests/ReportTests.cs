using System;
using System.Collections.Generic;
using System.Linq;
using Borland.Vcl;
using Core_Global_SheetTypes;
using Microsoft.Office.Core;
using SolsaVel;
using SolsaVel.Table;
using StatFi_Core;
using StatFiWinCore;
using StatFiWinCore.Table;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Tests
{
    public class ReportTests
    {
        private readonly Excel.Workbook _book = new Excel.Application().Workbooks.Add();
        private readonly Worksheet _sheet;

        public ReportTests()
        {
            _sheet = new ExcelWorksheet(_book.Worksheets[1]);
        }

        [Fact]
        public void CoreWritesAReportIntoTheWorkbook()
        {
            _sheet.Cells[2, 1].Value = "Height in centimetres";
            _sheet.Cells[3, 1].Value = 1.75;
            var header = _sheet.GetRange("A1:B2");
            header.Merge();
            header.Font.Bold = true;
            header.Font.Color = (TColor)0x0000FF;
            header.Interior.Color = (TColor)0x00FF00;
            header.SetHorizontalAlignment(TXLHorzAlign.xlCenter);
            header.GetBorder(TXLSide.xlBottom).Style = new TXLSideBorder { Line = TXLSideLine.xlSideLineHeavy };
            _sheet.GetRange("A3").NumberFormat = "0.0";
            _sheet.GetRange("A3").Name = "Heights";
            _sheet.GetRange("A3").Style = _sheet.Workbook.Styles.Add("Figures");
            _sheet.GetRange("A1:A3").Columns.AutoFit();
            _sheet.GetRange("C1").HideColumn(true);
            _sheet.GetRange("B3").Freeze();

            var cell = ((ExcelRange)_sheet.GetRange("A2")).Range;
            Assert.Equal(new object[] { true, (TColor)0x0000FF, (TColor)0x00FF00, Excel.XlHAlign.xlHAlignCenter, true },
                new object[] { cell.Font.Bold, cell.Font.Color, cell.Interior.Color, cell.HorizontalAlignment, cell.MergeCells });
            Assert.Equal(Excel.XlBorderWeight.xlMedium, cell.Borders[Excel.XlBordersIndex.xlEdgeBottom].Weight);
            Assert.Equal("0.0 Figures", _sheet.GetRange("A3").NumberFormat + " " + _sheet.GetRange("A3").Style.Name);
            Assert.Equal("Heights $A$3", string.Join(" ", _sheet.Workbook.Names.Select(n => n.Name + " " + n.Range.GetAddress(true, true, false))));
            Assert.Equal("Heights", _sheet.GetRange("A3").Name);
            Assert.Equal(21.0, ((ExcelRange)_sheet.GetRange("A1")).Range.ColumnWidth);
            Assert.True(((ExcelRange)_sheet.GetRange("C9")).Range.Hidden);
            Assert.Equal(new object[] { true, 1, 2 }, new object[] { _sheet.FreezePanes, _sheet.SplitColumn, _sheet.SplitRow });
            Assert.Equal("A1:B3", _sheet.UsedRange.GetAddress(false, false, false));
            Assert.Equal("A3", _sheet.GetRange("A2").End(Direction.Down).GetAddress(false, false, false));
        }

        [Fact]
        public void CoreFindsAddsAndDeletesSheetsAndActivatesWorkbooks()
        {
            var workbook = _sheet.Workbook;
            var added = workbook.Worksheets.Add();
            added.Name = "Results";

            Assert.Equal(new[] { "Sheet1", "Results" }, workbook.Worksheets.Select(s => s.Name));
            Assert.Equal(added, workbook.Worksheets["Results"]);
            workbook.Worksheets["Sheet1"].Delete();
            Assert.Equal(1, workbook.Worksheets.Count);
            new Excel.Application().Workbooks.Add();
            workbook.Activate();
            Assert.Equal("Results", _book.Application.ActiveSheet.Name);
        }

        [Fact]
        public void CoreDrawsAChart()
        {
            _sheet.GetRange("A1:C2").Value = 1.0;
            var chart = _sheet.CreateChart(10, 20, 300, 200);
            chart.HasTitle = true;
            chart.Title = "Growth";
            chart.FontSize = 16;
            chart.HasLegend = true;
            chart.SetData(_sheet.GetRange("A1:C2"));
            chart.ChartType = StatFiCoreSeriesClassExtended.Bar;
            var axis = chart.Axis(AxisType.Value, AxisGroup.Primary);
            axis.HasTitle = true;
            axis.Title = "cm";
            axis.ReverseOrder = true;
            axis.Hide();
            chart.Axis(AxisType.Category, AxisGroup.Primary).CategoryNames = _sheet.GetRange("A1:C1");
            var series = chart.SeriesCollection().Item(1);
            series.AxisGroup = AxisGroup.Secondary;
            series.Color = (TColor)0x0000FF;
            series.IsDashed = true;
            chart.ChartGroups().Item(1).GapWidth = 50.7;
            chart.FinalizeChart();

            var real = _sheet.GetChart(1);
            Assert.Equal("Growth 16 True Bar", real.Title + " " + real.FontSize + " " + real.HasLegend + " " + real.ChartType);
            Assert.Equal(new[] { "Series1", "Series2" }, Enumerable.Range(0, real.SeriesCollection().Count).Select(i => real.SeriesCollection().Item(i).Name));
            Assert.Equal(new object[] { "cm", true, AxisGroup.Secondary, (TColor)0x0000FF, true, 2 },
                new object[] { axis.Title, axis.ReverseOrder, series.AxisGroup, series.Color, series.IsDashed, chart.ChartGroups().Count });
            Assert.Equal(50.0, chart.ChartGroups().Item(1).GapWidth);
        }

        [Fact]
        public void HelperMapsBothWaysWithItsFallbacks()
        {
            Assert.Equal(Excel.XlChartType.xlXYScatterLines, Helper.GetChart(StatFiCoreSeriesClassExtended.Stairs));
            Assert.Equal(StatFiCoreSeriesClassExtended.LinesNoMarkers, Helper.GetExtendedSeries(Excel.XlChartType.xlXYScatterLines));
            Assert.Equal(StatFiCoreSeriesClassExtended.SmoothLines, Helper.GetExtendedSeries(Excel.XlChartType.xlXYScatterSmooth));
            Assert.Equal(Excel.XlChartType.xlXYScatterSmooth, Helper.GetChart(StatFiCoreSeriesClassExtended.SmoothLines));
            Assert.Equal(StatFiCoreSeriesClassExtended.LinesNoMarkers, Helper.GetExtendedSeries(Excel.XlChartType.xlXYScatterLinesNoMarkers));
            Assert.Equal(StatFiCoreSeriesClassExtended.None, Helper.GetExtendedSeries((Excel.XlChartType)999));
            Assert.Throws<KeyNotFoundException>(() => Helper.GetChart(StatFiCoreSeriesClassExtended.None));
            Assert.Equal(Excel.XlAxisGroup.xlSecondary, Helper.GetGroup(AxisGroup.Secondary));
            Assert.Equal(AxisGroup.Primary, Helper.GetGroup(Excel.XlAxisGroup.xlPrimary));
            Assert.Equal(Excel.XlDirection.xlUp, Direction.Up.ToXlDirection());
            Assert.Equal(Excel.XlDirection.xlToLeft, ((Direction)99).ToXlDirection());
        }

        [Fact]
        public void RangeItemsAndBordersAreTheOnesAsked()
        {
            _sheet.GetRange("C2").Value = "row 2, column 3";
            Assert.Equal("row 2, column 3", _sheet.GetRange("A1:D4").GetItem(2, 3).Value);

            var range = _sheet.GetRange("B2:C3");
            var edges = new Dictionary<TXLSide, string> { { TXLSide.xlTop, "B2:C2" }, { TXLSide.xlBottom, "B3:C3" }, { TXLSide.xlLeft, "B2:B3" }, { TXLSide.xlRight, "C2:C3" } };
            foreach (var edge in edges)
                range.GetBorder(edge.Key).Style = new TXLSideBorder { Line = TXLSideLine.xlSideLineThin };
            foreach (var edge in edges)
                Assert.All(((ExcelRange)_sheet.GetRange(edge.Value)).Range.Cast<Excel.Range>(),
                    c => Assert.Equal(Excel.XlBorderWeight.xlHairline, c.Borders[(Excel.XlBordersIndex)Enum.Parse(typeof(Excel.XlBordersIndex), "xlEdge" + edge.Key.ToString().Substring(2))].Weight));

            var lines = new Dictionary<TXLSideLine, Excel.XlBorderWeight> { { TXLSideLine.xlSideLineDouble, Excel.XlBorderWeight.xlThick },
                { TXLSideLine.xlSideLineHeavy, Excel.XlBorderWeight.xlMedium }, { TXLSideLine.xlSideLineNormal, Excel.XlBorderWeight.xlThin } };
            foreach (var line in lines)
            {
                _sheet.GetRange("A1").GetBorder(TXLSide.xlTop).Style = new TXLSideBorder { Line = line.Key };
                Assert.Equal(line.Value, ((ExcelRange)_sheet.GetRange("A1")).Range.Borders[Excel.XlBordersIndex.xlEdgeTop].Weight);
            }
        }

        [Fact]
        public void WrappersAreCachedWhereTheyKeepState()
        {
            var sheets = _sheet.Workbook.Worksheets;
            Assert.Same(sheets["Sheet1"], sheets["Sheet1"]);
            Assert.ThrowsAny<Exception>(() => sheets["Missing"]);

            var styles = _sheet.Workbook.Styles;
            Assert.True(styles.Add("Normal").BuiltIn);
            Assert.Equal(1, styles.Count);

            var chart = _sheet.CreateChart(0, 0, 100, 100);
            Assert.Same(chart.Axis(AxisType.Category, AxisGroup.Primary), chart.Axis(AxisType.Category, AxisGroup.Primary));
        }

        [Fact]
        public void SeriesRulesFollowTheirMarkersAndCoreParameters()
        {
            var chart = _sheet.CreateChart(0, 0, 100, 100);
            chart.SeriesCollection().NewSeries();
            var series = (Series)chart.SeriesCollection().Item(0);
            var real = ((Excel.ChartObject)((Excel._Worksheet)_book.Worksheets[1]).ChartObjects(1)).Chart.SeriesCollection(null).Item(1);

            real.MarkerSize = 10;
            Assert.True(series.IsMarkerLarge);
            series.IsMarkerLarge = false;
            Assert.Equal(5, real.MarkerSize);

            series.SetMarkerStyle(TChartMarkerStyle.smsCross);
            series.MarkerColor = (TColor)0x00FF00;
            Assert.Equal(new[] { 0x00FF00, 0 }, new[] { real.MarkerForegroundColor, real.MarkerBackgroundColor });
            series.SetMarkerStyle(TChartMarkerStyle.smsSquare);
            series.MarkerColor = (TColor)0x00FF00;
            Assert.Equal(0x00FF00, real.MarkerBackgroundColor);

            series.ApplyCoreSeriesParams(new TCoreChartSeries { SeriesClass = TSeriesClass.scLine, Color = (TColor)0x0000FF });
            Assert.Equal(MsoTriState.msoTrue, real.Format.Fill.Visible);
            series.ApplyCoreSeriesParams(new TCoreChartSeries { SeriesClass = TSeriesClass.scLine });
            Assert.Equal(MsoTriState.msoFalse, real.Format.Fill.Visible);
        }
    }
}
