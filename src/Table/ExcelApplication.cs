using StatFiWinCore;

namespace SolsaVel.Table
{
    /// <summary>
    /// The core's application over Excel: it hands the core Excel's active sheet.
    /// </summary>
    public class ExcelApplication : StatPlusApplication
    {
        private readonly Microsoft.Office.Interop.Excel.Application _application;

        public ExcelApplication(Microsoft.Office.Interop.Excel.Application application)
        {
            _application = application;
        }

        public override StatFiWinCore.Table.Worksheet ActiveSheet
        {
            get { return new ExcelWorksheet(_application.ActiveSheet); }
        }
    }
}
