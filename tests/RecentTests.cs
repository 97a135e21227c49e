using System.Linq;
using Microsoft.Office.Tools.Ribbon;
using StatFiWinCore;
using StatFiWinCore.CoreHelper;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Tests
{
    public class RecentTests
    {
        [Fact]
        public void MenusShowTheEntriesNewestFirstAndFollowUpdates()
        {
            Excel.Application excel;
            var ribbon = Host.Start(out excel, new RecentData { SheetName = "Sheet1", Address = "A1:B2" });
            RecentDataStorage.Instance.RecentList.Add(new RecentData { SheetName = "Sheet1", Address = "C1:C9" });
            RecentDataStorage.Instance.FavoritesList.Add(new RecentData { Name = "Heights", SheetName = "Sheet1", Address = "D1:D5" });
            StatPlusApp.Application.UpdateRecent(false);
            StatPlusApp.Application.UpdateRecent(true);

            var recent = (RibbonMenu)Host.Control(ribbon, "Recent");
            Assert.Equal(new[] { "Sheet1!C1:C9", "Sheet1!A1:B2" }, Host.Labels(recent));
            Assert.Equal("Sheet: Sheet1\nRange: C1:C9", recent.Items[0].SuperTip);
            Assert.Equal(new[] { "Manage favourites...", "----", "Heights" }, Host.Labels(Host.Control(ribbon, "Favourites")));
            var favourite = ((RibbonMenu)Host.Control(ribbon, "Favourites")).Items[2];
            Assert.Equal("Sheet1!D1:D5", favourite.ScreenTip);
            Assert.Equal("Heights\nSheet: Sheet1\nRange: D1:D5", favourite.SuperTip);
        }

        [Fact]
        public void EmptyListsShowADisabledPlaceholderAndUpdatesAfterCloseAreIgnored()
        {
            Excel.Application excel;
            var ribbon = Host.Start(out excel);
            Assert.Equal(new[] { "(empty) (disabled)" }, Host.Labels(Host.Control(ribbon, "Recent")));
            Assert.Equal(new[] { "Manage favourites...", "----", "(empty) (disabled)" }, Host.Labels(Host.Control(ribbon, "Favourites")));

            ribbon.RaiseClose();
            RecentDataStorage.Instance.RecentList.Add(new RecentData { SheetName = "Sheet1", Address = "A1" });
            StatPlusApp.Application.UpdateRecent(false);

            Assert.Equal(new[] { "(empty) (disabled)" }, Host.Labels(Host.Control(ribbon, "Recent")));
        }

        [Fact]
        public void ClickingAnEntrySelectsItsRange()
        {
            Excel.Application excel;
            var ribbon = Host.Start(out excel, new RecentData { SheetName = "Sheet1", Address = "B2:C3" });
            excel.ActiveWorkbook.Sheets.Add();

            ((RibbonButton)((RibbonMenu)Host.Control(ribbon, "Recent")).Items[0]).PerformClick();

            Assert.Equal("Sheet1", excel.ActiveSheet.Name);
            Assert.Equal("B2:C3", ((Excel.Range)excel.Selection).get_Address(false, false));
        }

        [Fact]
        public void StorageKeepsItsListsAndDelimiterInTheUsersFile()
        {
            Excel.Application excel;
            Host.Start(out excel, new RecentData { SheetName = "Sheet1", Address = "A1:A3" });
            RecentDataStorage.Instance.FavoritesList.Add(new RecentData { Name = "Ages", SheetName = "Data", Address = "B1:B9" });
            RecentDataStorage.Instance.Delimiter = '\t';
            RecentDataStorage.Instance.Save();

            var loaded = RecentDataStorage.Load();

            Assert.Equal("Sheet1!A1:A3", loaded.RecentList.Single().GetMenuName());
            Assert.Equal("Ages Data!B1:B9", loaded.FavoritesList.Select(f => f.Name + " " + f.GetMenuName()).Single());
            Assert.Equal('\t', loaded.Delimiter);
        }
    }
}
