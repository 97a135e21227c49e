/*
 * Maps the command names that menu buttons carry to core actions. About shows the edition and the
 * assembly version in a message box, and Import, Export and Settings pass the clicking sender on
 * to the StatIOHelper dialogs.
 */
using System;
using System.Windows.Forms;
using StatFiWinCore.UIReader;

namespace StatFiWinCore.CoreHelper
{
    /// <summary>The core commands that the menu description's buttons name.</summary>
    public static class CoreCommands
    {
        public static void Execute(string command, object sender)
        {
            // An unknown or null command matches no case and does nothing.
            switch (command)
            {
                case "About":
                    MessageBox.Show(StatPlusApp.appVerSKU + " " + typeof(CoreCommands).Assembly.GetName().Version,
                        LocalizationHelper.__("ui.menu.about"));
                    break;
                case "Import":
                    StatIOHelper.DoImportUI(sender, EventArgs.Empty);
                    break;
                case "Export":
                    StatIOHelper.DoExportUI(sender, EventArgs.Empty);
                    break;
                case "Settings":
                    StatIOHelper.DoSettingsUI(sender, EventArgs.Empty);
                    break;
            }
        }
    }
}
