using System.IO;
using System.Linq;
using StatFiWinCore;
using StatFiWinCore.CoreHelper;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Tests
{
    public class ImportExportTests
    {
        [Fact]
        public void ImportFillsANewSheetNamedAfterTheFileAndJoinsRecent()
        {
            Excel.Application excel;
            var ribbon = Host.Start(out excel);
            var path = Path.Combine(Path.GetDirectoryName(RecentDataStorage.FilePath), "scores.csv");
            File.WriteAllLines(path, new[] { "name,score", "ann,1.5", "bob,n/a" });

            StatIOHelper.Import(path);

            Excel._Worksheet sheet = excel.ActiveSheet;
            Assert.Equal(new[] { "Sheet1", "scores" }, excel.ActiveWorkbook.Sheets.Cast<Excel.Worksheet>().Select(s => s.Name));
            Assert.Equal(new object[] { "name", "score", "ann", 1.5, "bob", "n/a" }, sheet.get_Range("A1:B3").Cast<Excel.Range>().Select(c => (object)c.Value2));
            Assert.Equal(new[] { "scores!A1:B3" }, Host.Labels(Host.Control(ribbon, "Recent")));
            Assert.Equal("scores!A1:B3", RecentDataStorage.Load().RecentList.Single().GetMenuName());
        }

        [Fact]
        public void ExportWritesTheActiveSheetsUsedRange()
        {
            Excel.Application excel;
            Host.Start(out excel);
            Excel._Worksheet sheet = excel.ActiveSheet;
            sheet.get_Range("B2").Value2 = "x";
            sheet.get_Range("C3").Value2 = 2.5;
            var path = Path.Combine(Path.GetDirectoryName(RecentDataStorage.FilePath), "out.csv");

            StatIOHelper.Export(path);

            Assert.Equal(new[] { "x,", ",2.5" }, File.ReadAllLines(path));
        }

        [Fact]
        public void ImportAndExportTakeTheDelimiterSetting()
        {
            Excel.Application excel;
            Host.Start(out excel);
            RecentDataStorage.Instance.Delimiter = ';';
            var path = Path.Combine(Path.GetDirectoryName(RecentDataStorage.FilePath), "semi.csv");
            File.WriteAllLines(path, new[] { "a;1,5" });

            StatIOHelper.Import(path);
            StatIOHelper.Export(path);

            Assert.Equal("1,5", StatPlusApp.Application.ActiveSheet.GetRange("B1").Value);
            Assert.Equal(new[] { "a;1,5" }, File.ReadAllLines(path));
        }
    }
}
