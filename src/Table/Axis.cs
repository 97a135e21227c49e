/*
 * Adapts a single Excel chart axis to the core table library's abstract axis, passing each
 * property read and write straight through to the interop object. The owning chart is kept
 * alongside it because axis visibility is stored on the chart, indexed by the axis type and group,
 * and not on the axis itself.
 */
using CoreTable = StatFiWinCore.Table;
using Excel = Microsoft.Office.Interop.Excel;

namespace SolsaVel.Table
{
    public class Axis : CoreTable.AbstractAxis
    {
        private readonly Excel.Axis _axis;
        private readonly Excel.Chart _chart;

        public override bool HasTitle
        {
            get { return _axis.HasTitle; }
            set { _axis.HasTitle = value; }
        }

        public override string Title
        {
            get { return _axis.AxisTitle.Text; }
            set { _axis.AxisTitle.Text = value; }
        }

        public override double MinimumScale
        {
            get { return _axis.MinimumScale; }
            set { _axis.MinimumScale = value; }
        }

        public override double MaximumScale
        {
            get { return _axis.MaximumScale; }
            set { _axis.MaximumScale = value; }
        }

        public override double MajorUnit
        {
            get { return _axis.MajorUnit; }
            set { _axis.MajorUnit = value; }
        }

        public override void CrossAtMinimum()
        {
            _axis.Crosses = Excel.XlAxisCrosses.xlAxisCrossesMinimum;
        }

        public Axis(Excel.Axis axis, Excel.Chart chart)
        {
            _axis = axis;
            _chart = chart;
        }

        public override bool IsVisible
        {
            get { return _chart.HasAxis[_axis.Type, _axis.AxisGroup]; }
            set { _chart.HasAxis[_axis.Type, _axis.AxisGroup] = value; }
        }

        public override bool ReverseOrder
        {
            get { return _axis.ReversePlotOrder; }
            set { _axis.ReversePlotOrder = value; }
        }

        /// <summary>
        /// Blanks the major and minor tick marks and the tick labels while the axis itself stays on
        /// the chart, so IsVisible keeps whatever value it had before.
        /// </summary>
        public override void Hide()
        {
            _axis.MajorTickMark = Excel.XlTickMark.xlTickMarkNone;
            _axis.MinorTickMark = Excel.XlTickMark.xlTickMarkNone;
            _axis.TickLabelPosition = Excel.XlTickLabelPosition.xlTickLabelPositionNone;            
        }

        public override CoreTable.IRange CategoryNames
        {
            // Only an ExcelRange is accepted; any other IRange implementation fails the cast with
            // InvalidCastException.
            set { _axis.CategoryNames = ((ExcelRange) value).Range; }
        }
    }
}
