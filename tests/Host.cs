using System;
using System.IO;
using System.Linq;
using Microsoft.Office.Tools.Ribbon;
using SolsaVel;
using StatFiWinCore.CoreHelper;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

// The core keeps its application, edition and user data in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Does Excel's part as examples/ExcelHost does, with the user's file in a new temporary folder.</summary>
    public static class Host
    {
        public static Ribbon Start(out Excel.Application excel, params RecentData[] recent)
        {
            RecentDataStorage.FilePath = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName, "RecentData.xml");
            RecentDataStorage.Instance.RecentList.Clear();
            RecentDataStorage.Instance.RecentList.AddRange(recent);
            RecentDataStorage.Instance.FavoritesList.Clear();
            RecentDataStorage.Instance.Delimiter = ',';
            excel = new Excel.Application();
            excel.Workbooks.Add();
            var addIn = new ThisAddIn(new Microsoft.Office.Tools.Excel.ApplicationFactory(), excel);
            addIn.Start();
            var ribbon = (Ribbon)addIn.CreateRibbons().Single();
            ribbon.RaiseLoad();
            return ribbon;
        }

        public static RibbonControl Control(Ribbon ribbon, string label)
        {
            return ribbon.Tabs[0].Groups.SelectMany(g => g.Items).First(c => c.Label == label);
        }

        public static string[] Labels(RibbonControl menu)
        {
            return ((RibbonMenu)menu).Items.Select(c => c is RibbonSeparator ? "----" : c.Label + (c.Enabled ? "" : " (disabled)")).ToArray();
        }
    }
}
