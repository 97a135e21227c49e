using System.ComponentModel;
using Microsoft.Office.Tools.Ribbon;

namespace SolsaVel
{
    partial class Ribbon : RibbonBase
    {

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {

            this.mainTab = this.Factory.CreateRibbonTab();
            this.mainTab.SuspendLayout();
            this.mainTab.ControlId.ControlIdType = RibbonControlIdType.Office;

            if (StatFiWinCore.StatPlusApp.appVerSKU == StatFiWinCore.AppSKU.BioStat)
                mainTab.Label = "BioStat";
            else
                mainTab.Label = "StatFi";

            this.mainTab.Name = "mainTab";
            this.Name = "Ribbon";
            this.RibbonType = "Microsoft.Excel.Workbook";
            this.Tabs.Add(this.mainTab);
            this.Close += new System.EventHandler(this.Ribbon_Close);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.Ribbon_Load);
            this.mainTab.ResumeLayout(false);
            this.mainTab.PerformLayout();

        }

        #endregion

        internal RibbonTab mainTab;
    }

    partial class ThisRibbonCollection
    {
        internal Ribbon Ribbon
        {
            get { return this.GetRibbon<Ribbon>(); }
        }
    }
}
