/*
 * Applies a core side-border style to an Excel cell border by copying its colour and translating
 * its line kind into an Excel border weight.
 */
using Core_Global_SheetTypes;
using Excel = Microsoft.Office.Interop.Excel;

namespace SolsaVel.Table
{
    public class Border : StatFiWinCore.Table.IBorder
    {
        private readonly Excel.Border _border;

        public TXLSideBorder Style
        {
            set
            {
                // The colour is written before the switch, so an unrecognised line kind still
                // changes the colour but leaves the weight as it was.
                _border.Color = value.Color;

                switch (value.Line)
                {
                    default:
                        return;
                    // Each kind maps to the next lighter Excel weight: Double to xlThick, Heavy to
                    // xlMedium, Normal to xlThin and Thin to xlHairline.
                    case TXLSideLine.xlSideLineDouble:
                        _border.Weight = Excel.XlBorderWeight.xlThick;
                        break;
                    case TXLSideLine.xlSideLineHeavy:
                        _border.Weight = Excel.XlBorderWeight.xlMedium;
                        break;
                    case TXLSideLine.xlSideLineNormal:
                        _border.Weight = Excel.XlBorderWeight.xlThin;
                        break;
                    case TXLSideLine.xlSideLineThin:
                        _border.Weight = Excel.XlBorderWeight.xlHairline;
                        break;
                }
            }
        }

        public Border(Excel.Border border)
        {
            _border = border;
        }
    }
}
