using Borland.Vcl;

namespace Core_Global_SheetTypes
{
    public enum TXLSideLine
    {
        xlSideLineThin,
        xlSideLineNormal,
        xlSideLineHeavy,
        xlSideLineDouble
    }

    public enum TXLSide
    {
        xlLeft,
        xlTop,
        xlRight,
        xlBottom
    }

    public enum TXLHorzAlign
    {
        xlLeft,
        xlCenter,
        xlRight
    }

    public enum TXLVertAlign
    {
        xlTop,
        xlCenter,
        xlBottom
    }

    /// <summary>One side of a cell's border: its line kind and colour.</summary>
    public struct TXLSideBorder
    {
        public TXLSideLine Line;
        public TColor Color;
    }
}

namespace StatFi_Core
{
    public enum TSeriesClass
    {
        scLine
    }

    public enum TChartMarkerStyle
    {
        smsSquare,
        smsCircle,
        smsStar,
        smsCross
    }

    /// <summary>A series as the core's chart procedures describe it; its colour is unassigned until set.</summary>
    public class TCoreChartSeries
    {
        public TSeriesClass SeriesClass;
        public TColor Color = TColor.clNone;
    }
}

namespace StatFi_Core.Units
{
    public static class StatFi_Core
    {
        public static bool IsColorAssigned(TColor color)
        {
            return color != TColor.clNone;
        }
    }
}
