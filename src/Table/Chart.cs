/*
 * Wraps Excel interop chart objects behind the program's chart, chart group and name interfaces.
 * Chart forwards title, legend, chart type, data source, position and size straight to the
 * underlying ChartObject. It builds wrappers for axes, the series collection and the chart groups
 * on first request and caches them, so repeated calls return the same wrapper instance.
 * ChartGroups instead makes a new ChartGroup on every Item call. ExcelName exposes a workbook name
 * and the range it refers to, returning null when that range cannot be read.
 */
using System;
using System.Collections.Generic;
using StatFiWinCore;
using StatFiWinCore.Table;
using QuabeZoCoreSeriesClassExtended = StatFiWinCore.StatFiCoreSeriesClassExtended;
namespace SolsaVel.Table
{
    public class Chart : IChart

    {
        /// <summary>
        /// The embedded chart object: Left, Top, Width and Height are read from it directly, while
        /// all chart formatting goes through its Chart property.
        /// </summary>
        private readonly Microsoft.Office.Interop.Excel.ChartObject _chart;
        /// <summary>
        /// Axis wrappers keyed by axis type and group; only Axis adds entries, so each type/group
        /// pair is wrapped at most once.
        /// </summary>
        private readonly Dictionary<Tuple<AxisType, AxisGroup>, AbstractAxis> _axes;
        /// <summary>
        /// Null until SeriesCollection() is first called, then reused for the life of this Chart.
        /// </summary>
        private ISeriesCollection _seriesCollection;
        /// <summary>
        /// Null until ChartGroups() is first called, then reused.
        /// </summary>
        private IChartGroups _chartGroups;

        public Chart(Microsoft.Office.Interop.Excel.ChartObject chart)
        {
            _chart = chart;
            _axes = new Dictionary<Tuple<AxisType, AxisGroup>, AbstractAxis>();
            _chart.Chart.PlotVisibleOnly = false; //required to make all formatting work
        }

        public override bool HasTitle 
        { 
            get
            {
                return _chart.Chart.HasTitle;
            }
            set
            {
                _chart.Chart.HasTitle = value;
            }
        }
        public override string Title
        {
            get
            {
                return _chart.Chart.ChartTitle.Text;
            }
            set
            {
                _chart.Chart.ChartTitle.Text = value;
            }
        }
        public override double FontSize
        {
            get
            {
                return _chart.Chart.ChartTitle.Font.Size;
            }
            set
            {
                _chart.Chart.ChartTitle.Font.Size = value;
            }
        }
        public override bool HasLegend
        {
            get
            {
                return _chart.Chart.HasLegend;
            }
            set
            {
                _chart.Chart.HasLegend = value;
            }
        }

        /// <summary>
        /// Returns the cached wrapper when one exists. Otherwise it maps the type to an Excel axis
        /// type, switches that axis on, fetches it and caches the new wrapper. For example, two
        /// calls with (Category, group) set HasAxis once and return the same Axis instance. A null
        /// result is not cached, so a later call tries again.
        /// </summary>
        public override AbstractAxis Axis(AxisType type, AxisGroup group)
        {
            AbstractAxis axis;
            var key = Tuple.Create(type, group);
            if (_axes.TryGetValue(key, out axis))
            {
                return axis;
            }
            // Any type other than Category and Series is the value axis.
            var xlAxisType = type == AxisType.Category ? Microsoft.Office.Interop.Excel.XlAxisType.xlCategory
                : type == AxisType.Series ? Microsoft.Office.Interop.Excel.XlAxisType.xlSeriesAxis
                : Microsoft.Office.Interop.Excel.XlAxisType.xlValue;
            var xlAxisGroup = Helper.GetGroup(group);
            // Switches the axis on before Axes is called, so the following call has a visible axis
            // to return.
            _chart.Chart.HasAxis[xlAxisType, xlAxisGroup] = true;

            var realAxis = _chart.Chart.Axes(xlAxisType, xlAxisGroup);
            if (realAxis == null)
            {
                return null;
            }
            axis = new Axis(realAxis, _chart.Chart);
            _axes.Add(key, axis);
            return axis;
        }
        public override ISeriesCollection SeriesCollection()
        {
            // Passing Missing.Value gives no index, so the whole series collection is wrapped
            // rather than a single series.
            return _seriesCollection ??
                   (_seriesCollection = new SeriesCollection(_chart.Chart.SeriesCollection(System.Reflection.Missing.Value)));
        }
        public override void SetSeriesType(QuabeZoCoreSeriesClassExtended type)
        {
            _chart.Chart.ChartType = Helper.GetChart(type);
        }

        public override void SetData(IRange data)
        {
            // xlRows makes each row of the range one series.
            _chart.Chart.SetSourceData(((ExcelRange)data).Range, Microsoft.Office.Interop.Excel.XlRowCol.xlRows);
        }
        /// <summary>
        /// The getter maps Excel's chart type back through Helper; the setter does the same as
        /// SetSeriesType.
        /// </summary>
        public override QuabeZoCoreSeriesClassExtended ChartType
        {
            get { return Helper.GetExtendedSeries(_chart.Chart.ChartType); }
            set
            {
                _chart.Chart.ChartType = Helper.GetChart(value);
            }
        }
        public override IChartGroups ChartGroups()
        {
            return _chartGroups ??
                   (_chartGroups = new ChartGroups(_chart.Chart.ChartGroups(System.Reflection.Missing.Value)));
        }
        public override double Left
        {
            get
            {
                return _chart.Left;
            }
            set
            {
                _chart.Left = value;
            }
        }
        public override double Top
        {
            get
            {
                return _chart.Top;
            }
            set
            {
                _chart.Top = value;
            }
        }
        public override double Width
        {
            get
            {
                return _chart.Width;
            }
            set
            {
                _chart.Width = value;
            }
        }
        public override double Height
        {
            get
            {
                return _chart.Height;
            }
            set
            {
                _chart.Height = value;
            }
        }

        public override void FinalizeChart()
        {
            //yes, this a hack, but unfortunately Excel does not immediately update all the visual characteristics
            //until some command (like this) is executed
            _chart.Chart.PlotVisibleOnly = true;
            // Ending on false restores the value set in the constructor.
            _chart.Chart.PlotVisibleOnly = false;
        }
    }
    public class ChartGroup : IChartGroup
    {
        private readonly Microsoft.Office.Interop.Excel.ChartGroup _group;

        public double Overlap
        {
            get { return _group.Overlap; }
            // The cast truncates toward zero, so 50.7 is stored as 50.
            set { _group.Overlap = (int) value; }
        }
        public double GapWidth
        {
            get { return _group.GapWidth; }
            // The same truncating cast as Overlap applies here.
            set { _group.GapWidth = (int) value; }
        }
        public ChartGroup(Microsoft.Office.Interop.Excel.ChartGroup group)
        {
            _group = group;
        }
    }
    public class ChartGroups : IChartGroups
    {
        private readonly Microsoft.Office.Interop.Excel.ChartGroups _chartGroups;

        public ChartGroups(Microsoft.Office.Interop.Excel.ChartGroups chartGroups)
        {
            _chartGroups = chartGroups;
        }

        /// <summary>
        /// Returns a new wrapper on every call without caching it, and passes the index to Excel
        /// unchanged.
        /// </summary>
        public IChartGroup Item(int index)
        {
            return new ChartGroup(_chartGroups.Item(index));
        }

        public int Count
        {
            get
            {
                return _chartGroups.Count;
            }
        }
    }
    public class ExcelName : IName
    {
        private readonly Microsoft.Office.Interop.Excel.Name  _name;

        public IRange Range 
        {
            get
            {
                try
                {
                    // RefersToRange fails when the name does not point at a range. The catch turns
                    // any such failure into a null result, so callers must check for null.
                    var range = _name.RefersToRange;
                    return new ExcelRange(range);
                }
                catch
                {
                    return null;
                }
            }
        }
        public string Name
        {
            get 
            { 
                return _name.Name; 
            }
            set 
            { 
                _name.Name = value;
            }
        }

        public ExcelName(Microsoft.Office.Interop.Excel.Name name)
        {
            _name = name;
        }
    }
}
