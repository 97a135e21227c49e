using System;
using SolsaVel.Table;
using StatFiWinCore;

namespace SolsaVel
{
    public partial class ThisAddIn
    {
        /// <summary>
        /// Hands the core its application over Excel before Excel creates the ribbon.
        /// </summary>
        private void ThisAddIn_Startup(object sender, EventArgs e)
        {
            StatPlusApp.Application = new ExcelApplication(Application);
        }

        #region VSTO generated code

        private void InternalStartup()
        {
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
        }

        #endregion
    }
}
