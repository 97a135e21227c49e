/*
 * Exposes an Excel interop Style through IStyle, reading and writing its name, built-in flag and
 * number format directly on the COM object.
 */
using StatFiWinCore.Table;

namespace SolsaVel.Table
{
    public class ExcelStyle : IStyle
    {
        public readonly Microsoft.Office.Interop.Excel.Style Style;

        public ExcelStyle(Microsoft.Office.Interop.Excel.Style style)
        {
            this.Style = style;
        }

        public bool BuiltIn
        {
            get
            {
                return this.Style.BuiltIn;
            }
        }

        public string Name
        {
            get
            {
                return this.Style.Name;
            }
        }

        public string NumberFormat
        {
            get { return this.Style.NumberFormat; }
            // A style is shared, so changing its NumberFormat affects every cell that uses it.
            set { this.Style.NumberFormat = value; }
        }
    }
}
