/*
 * Translates the core table library's axis groups, directions and extended series classes to and
 * from their Excel interop enum counterparts. Each two-way mapping is kept as one list of pairs.
 * The lookup dictionary for either direction is built from that list on the first call that needs
 * it and is then reused. Where a key appears in several pairs, only the first pair in list order
 * counts, so some conversions do not round-trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Excel = Microsoft.Office.Interop.Excel;
using StatFiWinCore;
using CoreTable = StatFiWinCore.Table;
using QuabeZoCoreSeriesClassExtended = StatFiWinCore.StatFiCoreSeriesClassExtended;

namespace SolsaVel
{
    public static class Helper
    {
        /// <summary>
        /// These caches stay null until their getter first runs; each is then built from Axes or
        /// ExtendedSeriesChart and is not changed afterwards.
        /// </summary>
        private static Dictionary<CoreTable.AxisGroup, Excel.XlAxisGroup> _axesTypeToGroup;
        private static Dictionary<Excel.XlAxisGroup, CoreTable.AxisGroup> _axesGroupToType;
        private static Dictionary<QuabeZoCoreSeriesClassExtended, Excel.XlChartType> _extendedSeriesToChart;
        private static Dictionary<Excel.XlChartType, QuabeZoCoreSeriesClassExtended> _chartToExtendedSeries;

        private static readonly List<Tuple<CoreTable.AxisGroup, Excel.XlAxisGroup>> Axes = new List<Tuple<CoreTable.AxisGroup, Excel.XlAxisGroup>>
        {
              Tuple.Create(CoreTable.AxisGroup.Primary, Excel.XlAxisGroup.xlPrimary),
              Tuple.Create(CoreTable.AxisGroup.Secondary, Excel.XlAxisGroup.xlSecondary)
        };

        /// <summary>
        /// Order matters because the lookups keep only the first pair for a repeated key.
        /// GetChart(LinesNoMarkers) gives xlXYScatterLines, and GetExtendedSeries(xlXYScatterLines)
        /// gives LinesNoMarkers even when the chart was made from Stairs or Lines.
        /// </summary>
        private static readonly List<Tuple<QuabeZoCoreSeriesClassExtended, Excel.XlChartType>> ExtendedSeriesChart = new List<Tuple<QuabeZoCoreSeriesClassExtended, Excel.XlChartType>>
        {
            Tuple.Create(QuabeZoCoreSeriesClassExtended.Bar, Excel.XlChartType.xlColumnClustered),
            Tuple.Create(QuabeZoCoreSeriesClassExtended.LinesNoMarkers, Excel.XlChartType.xlXYScatterLines),
            Tuple.Create(QuabeZoCoreSeriesClassExtended.LinesNoMarkers, Excel.XlChartType.xlLine),
            Tuple.Create(QuabeZoCoreSeriesClassExtended.Points, Excel.XlChartType.xlXYScatter),
            Tuple.Create(QuabeZoCoreSeriesClassExtended.LinesNoMarkers, Excel.XlChartType.xlXYScatterLinesNoMarkers),
            Tuple.Create(QuabeZoCoreSeriesClassExtended.SmoothLines, Excel.XlChartType.xlXYScatterSmooth),
            Tuple.Create(QuabeZoCoreSeriesClassExtended.SmoothLines, Excel.XlChartType.xlXYScatterSmoothNoMarkers),
            Tuple.Create(QuabeZoCoreSeriesClassExtended.Stairs, Excel.XlChartType.xlXYScatterLines),
            Tuple.Create(QuabeZoCoreSeriesClassExtended.Lines, Excel.XlChartType.xlXYScatterLines)
        };

        public static Excel.XlAxisGroup GetGroup(CoreTable.AxisGroup key)
        {
            if (_axesTypeToGroup == null)
                _axesTypeToGroup = Axes.GroupBy(x => x.Item1).ToDictionary(x => x.Key, x => x.First().Item2);
            // Throws KeyNotFoundException for any value outside the two listed pairs.
            return _axesTypeToGroup[key];
        }

        public static CoreTable.AxisGroup GetGroup(Excel.XlAxisGroup key)
        {
            if (_axesGroupToType == null)
                _axesGroupToType = Axes.GroupBy(x => x.Item2).ToDictionary(x => x.Key, x => x.First().Item1);
            return _axesGroupToType[key];
        }

        public static Excel.XlDirection ToXlDirection(this CoreTable.Direction d)
        {
            switch (d)
            {
                case CoreTable.Direction.Down:
                    return Excel.XlDirection.xlDown;
                case CoreTable.Direction.Left:
                    return Excel.XlDirection.xlToLeft;
                case CoreTable.Direction.Right:
                    return Excel.XlDirection.xlToRight;
                case CoreTable.Direction.Up:
                    return Excel.XlDirection.xlUp;
                // Unlisted directions fall back to xlToLeft, the same result as Left.
                default:
                    return Excel.XlDirection.xlToLeft;
            }
        }

        public static QuabeZoCoreSeriesClassExtended GetExtendedSeries(Excel.XlChartType key)
        {
            if (_chartToExtendedSeries == null)
                _chartToExtendedSeries = ExtendedSeriesChart.GroupBy(x => x.Item2).ToDictionary(x => x.Key, x => x.First().Item1);
            // Chart types that are not listed, such as xlPie, yield None instead of throwing.
            return _chartToExtendedSeries.ContainsKey(key) ? _chartToExtendedSeries[key] : QuabeZoCoreSeriesClassExtended.None;
        }

        public static Excel.XlChartType GetChart(QuabeZoCoreSeriesClassExtended key)
        {
            if (_extendedSeriesToChart == null)
                _extendedSeriesToChart = ExtendedSeriesChart.GroupBy(x => x.Item1).ToDictionary(x => x.Key, x => x.First().Item2);
            // Unlike the reverse lookup, a series class missing from the list, such as None,
            // throws KeyNotFoundException. Stairs and Lines both give xlXYScatterLines.
            return _extendedSeriesToChart[key];
        }
    }
}
