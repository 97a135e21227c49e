// Stand-in for the enums of Excel's object model (Microsoft.Office.Interop.Excel) and of Office's
// shared library (Microsoft.Office.Core) that the add-in names, with Excel's values; and for the
// colour type of Borland's VCL (Borland.Vcl.TColor).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlAxisGroup { xlPrimary = 1, xlSecondary = 2 }

    public enum XlAxisType { xlCategory = 1, xlValue = 2, xlSeriesAxis = 3 }

    public enum XlChartType
    {
        xlColumnClustered = 51, xlLine = 4, xlXYScatter = -4169, xlXYScatterLines = 74,
        xlXYScatterLinesNoMarkers = 75, xlXYScatterSmooth = 72, xlXYScatterSmoothNoMarkers = 73
    }

    public enum XlDirection { xlDown = -4121, xlToLeft = -4159, xlToRight = -4161, xlUp = -4162 }

    public enum XlAxisCrosses { xlAxisCrossesMinimum = 4 }

    public enum XlTickMark { xlTickMarkNone = -4142 }

    public enum XlTickLabelPosition { xlTickLabelPositionNone = -4142 }

    public enum XlRowCol { xlRows = 1 }

    public enum XlSheetVisibility { xlSheetHidden = 0, xlSheetVisible = -1 }

    public enum XlHAlign { xlHAlignLeft = -4131, xlHAlignCenter = -4108, xlHAlignRight = -4152 }

    public enum XlVAlign { xlVAlignBottom = -4107, xlVAlignCenter = -4108, xlVAlignTop = -4160 }

    public enum XlReferenceStyle { xlA1 = 1 }

    public enum XlBordersIndex { xlEdgeLeft = 7, xlEdgeTop = 8, xlEdgeBottom = 9, xlEdgeRight = 10 }

    public enum XlBorderWeight { xlHairline = 1, xlThin = 2, xlMedium = -4138, xlThick = 4 }

    public enum XlMarkerStyle
    {
        xlMarkerStyleNone = -4142, xlMarkerStyleSquare = 1, xlMarkerStyleStar = 5, xlMarkerStyleCircle = 8, xlMarkerStylePlus = 9
    }
}

namespace Microsoft.Office.Core
{
    public enum MsoLineDashStyle { msoLineSolid = 1, msoLineDash = 4 }

    public enum MsoTriState { msoTrue = -1, msoFalse = 0 }
}

namespace Borland.Vcl
{
    /// <summary>Stand-in for the VCL's colour: $00BBGGRR, as Excel takes it; clNone is no colour.</summary>
    public enum TColor { clNone = 0x1FFFFFFF }
}
