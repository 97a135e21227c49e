using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using StatFiWinCore.UIReader;

namespace StatFiWinCore.CoreHelper
{
    /// <summary>A data range the user worked with.</summary>
    public class RecentData
    {
        /// <summary>A favourite's own name; empty for a recent range.</summary>
        public string Name = "";
        public string SheetName;
        public string Address;

        public string GetMenuName()
        {
            return SheetName + "!" + Address;
        }
    }

    /// <summary>
    /// The user's recent and favourite ranges (oldest first) and the delimiter of imported and
    /// exported text, kept in one XML file in the user's application-data folder.
    /// </summary>
    public class RecentDataStorage
    {
        public static string FilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "StatFi", "RecentData.xml");

        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(RecentDataStorage));
        private static RecentDataStorage _instance;

        public List<RecentData> RecentList = new List<RecentData>();
        public List<RecentData> FavoritesList = new List<RecentData>();
        public char Delimiter = ',';

        public static RecentDataStorage Instance
        {
            get { return _instance ?? (_instance = Load()); }
        }

        public static RecentDataStorage Load()
        {
            if (!File.Exists(FilePath))
                return new RecentDataStorage();
            using (var stream = File.OpenRead(FilePath))
                return (RecentDataStorage)Serializer.Deserialize(stream);
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            using (var stream = File.Create(FilePath))
                Serializer.Serialize(stream, this);
        }
    }

    public static class RecentDataHelper
    {
        public static string getMenuItemName(string name, RecentData item)
        {
            return string.IsNullOrEmpty(name) ? item.GetMenuName() : name;
        }

        public static string getMenuItemTooltip(string name, RecentData item)
        {
            var tip = LocalizationHelper.__("ui.datainput.sheet") + ": " + item.SheetName + "\n"
                + LocalizationHelper.__("ui.datainput.range") + ": " + item.Address;
            return string.IsNullOrEmpty(name) ? tip : name + "\n" + tip;
        }

        /// <summary>Selects the item's range in the active workbook, its sheet activated.</summary>
        public static void Click(RecentData item, object sender)
        {
            var sheet = StatPlusApp.Application.ActiveSheet.Workbook.Worksheets[item.SheetName];
            sheet.Activate();
            sheet.GetRange(item.Address).Select();
        }
    }
}
