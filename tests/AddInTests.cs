using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.Office.Tools.Ribbon;
using SolsaVel;
using StatFiWinCore;
using StatFiWinCore.UIReader.Model;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Tests
{
    public class AddInTests
    {
        [Fact]
        public void StartHandsTheCoreExcelAndBuildsTheTabFromTheShippedMenu()
        {
            Excel.Application excel;
            var ribbon = Host.Start(out excel);

            Assert.Equal("Sheet1", StatPlusApp.Application.ActiveSheet.Name);
            var tab = ribbon.Tabs[0];
            Assert.Equal("StatFi", tab.Label);
            Assert.Equal(new[] { "Data|Recent,Favourites|Help,Settings,File" },
                new[] { string.Join("|", tab.Groups.Select(g => string.Join(",", g.Items.Select(c => c.Label)))) });
            Assert.Equal(new[] { "Import", "Export" }, Host.Labels(Host.Control(ribbon, "Data")));
            Assert.Equal(new[] { "About" }, Host.Labels(Host.Control(ribbon, "Help")));
            Assert.Equal(new[] { "Import", "Export" }, Host.Labels(Host.Control(ribbon, "File")));
            Assert.All(tab.Groups.SelectMany(g => g.Items), c => Assert.NotNull(c.Image));
        }

        [Fact]
        public void MenuButtonRunsItsCommandUpToItsDialog()
        {
            Excel.Application excel;
            var about = (RibbonButton)((RibbonMenu)Host.Control(Host.Start(out excel), "Help")).Items[0];

            // With no display the About box cannot open, so the click ends in the command itself.
            Environment.SetEnvironmentVariable("DISPLAY", null);
            var error = Record.Exception(() => about.PerformClick());

            Assert.Contains("CoreCommands.Execute", error.StackTrace);
        }

        [Fact]
        public void TabLabelFollowsTheEdition()
        {
            StatPlusApp.appVerSKU = AppSKU.BioStat;
            try
            {
                Excel.Application excel;
                Assert.Equal("BioStat", Host.Start(out excel).Tabs[0].Label);
            }
            finally
            {
                StatPlusApp.appVerSKU = AppSKU.StatFi;
            }
        }

        [Fact]
        public void ControlsAreTrackedByGroupAndTopLevelTipsCleared()
        {
            Excel.Application excel;
            var ribbon = Host.Start(out excel);

            var data = Host.Control(ribbon, "Data");
            Assert.Equal("ui.menu.data", ((Menu)RibbonMainTab.ctrlsMain[data].Item2).Label);
            Assert.Equal(Tuple.Create("icon_menu_recent", 1), RibbonMainTab.ctrlsExtra[Host.Control(ribbon, "Recent")]);
            Assert.Equal(Tuple.Create("cmd_settings", 2), RibbonMainTab.ctrlsExtra[Host.Control(ribbon, "Settings")]);
            Assert.Equal("", ((RibbonButton)Host.Control(ribbon, "Settings")).SuperTip);
            Assert.Equal("", ((RibbonButton)Host.Control(ribbon, "Settings")).ScreenTip);
        }

        [Fact]
        public void MenuDescriptionRulesDecideWhatIsPlaced()
        {
            Excel.Application excel;
            var ribbon = Host.Start(out excel);
            const string xml = @"<MainMenu>
  <Menu Label='NotInBioStat' IconNameMenu='cmd_data' LicenseDisabled='biostat' />
  <Menu Label='NotInStatFi' IconNameMenu='cmd_data' LicenseDisabled='statfi' />
  <Menu Label='NoIcon'><Menu Label='Sub' IconNameMenu='cmd_data' /><Button Label='Loose' Command='About' /></Menu>
  <Menu Label='MissingIcon' IconNameMenu='cmd_missing' />
</MainMenu>";
            var menu = MainMenu.Read(new SolsaVel.UIReader.Model.RibbonMainMenuElement(ribbon.Factory), new MemoryStream(Encoding.UTF8.GetBytes(xml)));

            StatPlusApp.appVerSKU = AppSKU.BioStat;
            try
            {
                typeof(Ribbon).GetMethod("BuildExtraRibbonRecent", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ribbon, new object[] { menu });
            }
            finally
            {
                StatPlusApp.appVerSKU = AppSKU.StatFi;
            }

            var placed = ribbon.Tabs[0].Groups.Last().Items;
            Assert.Equal(new[] { "Sub", "MissingIcon", "File" }, placed.Select(c => c.Label));
            Assert.Null(placed[1].Image);
            Assert.True(placed[1].ShowImage);
        }
    }
}
