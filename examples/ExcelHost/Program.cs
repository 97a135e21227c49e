/*
 * Drives the add-in the way Excel would. The application gets one workbook before ThisAddIn is
 * created and started, ribbons are created and loaded only after Start, and Stop runs only once
 * the input loop ends. Only the first tab across all ribbons is printed and searched for buttons,
 * and a click's exception is printed without ending the session.
 */
using System;
using System.Linq;
using Microsoft.Office.Tools.Ribbon;
using SolsaVel;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelHost
{
    /// <summary>
    /// Plays Excel's part: loads the add-in into the Excel stand-in, prints its ribbon tab, then
    /// takes commands from standard input (click LABEL, sheet, ribbon, close, quit).
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var excel = new Excel.Application();
            excel.Workbooks.Add();
            var addIn = new ThisAddIn(new Microsoft.Office.Tools.Excel.ApplicationFactory(), excel);
            addIn.Start();
            var ribbons = addIn.CreateRibbons();
            foreach (var ribbon in ribbons)
                ribbon.RaiseLoad();
            // First throws if no ribbon has any tab.
            var tab = ribbons.SelectMany(r => r.Tabs).First();
            Print(tab);

            // Each line is one command; close raises Close on every ribbon but the loop keeps
            // reading, and only quit or end of input ends it before Stop.
            for (var line = Console.ReadLine(); line != null && line != "quit"; line = Console.ReadLine())
            {
                if (line.StartsWith("click "))
                {
                    // Buttons are matched by their exact label after "click ", nested menus
                    // included; with duplicate labels, the first in group and depth-first order
                    // wins.
                    var button = tab.Groups.SelectMany(g => Controls(g.Items)).OfType<RibbonButton>().FirstOrDefault(b => b.Label == line.Substring(6));
                    if (button == null)
                        Console.WriteLine("no button " + line.Substring(6));
                    else
                        try
                        {
                            button.PerformClick();
                        }
                        catch (Exception e)
                        {
                            // Excel reports an add-in's failure and goes on.
                            Console.WriteLine("error: " + e.Message);
                        }
                }
                else if (line == "sheet")
                {
                    Excel._Worksheet sheet = excel.ActiveSheet;
                    // The selection is printed as sheet!address, the same form RecentData uses for
                    // menu names, so a Recent click can be checked against it.
                    Console.WriteLine("sheet {0}, used range {1}, selection {2}", sheet.Name, sheet.UsedRange.get_Address(false, false),
                        excel.Selection == null ? "none" : ((Excel.Range)excel.Selection).Worksheet.Name + "!" + ((Excel.Range)excel.Selection).get_Address(false, false));
                }
                else if (line == "ribbon")
                    Print(tab);
                else if (line == "close")
                    foreach (var ribbon in ribbons)
                        ribbon.RaiseClose();
                else if (line.Length > 0)
                    Console.WriteLine("commands: click LABEL, sheet, ribbon, close, quit");
            }
            addIn.Stop();
        }

        private static System.Collections.Generic.IEnumerable<RibbonControl> Controls(System.Collections.Generic.IEnumerable<RibbonControl> items)
        {
            // Flattens depth-first: each control comes before the contents of a RibbonMenu,
            // recursively, so a menu's own entry and all its descendants are searched.
            return items.SelectMany(c => new[] { c }.Concat(c is RibbonMenu ? Controls(((RibbonMenu)c).Items) : new RibbonControl[0]));
        }

        private static void Print(RibbonTab tab)
        {
            Console.WriteLine("Tab: " + tab.Label);
            for (var i = 0; i < tab.Groups.Count; i++)
            {
                // Groups are numbered from 1 in the printout instead of by label.
                Console.WriteLine("  Group " + (i + 1));
                Print(tab.Groups[i].Items, "    ");
            }
        }

        private static void Print(System.Collections.Generic.IEnumerable<RibbonControl> items, string indent)
        {
            foreach (var control in items)
            {
                // Separators print as ----, and markers note an attached image or a disabled
                // control; a menu then lists its items two spaces further in.
                Console.WriteLine(indent + (control is RibbonSeparator ? "----" : control.Label)
                    + (control.Image != null ? " [image]" : "") + (control.Enabled ? "" : " (disabled)"));
                if (control is RibbonMenu)
                    Print(((RibbonMenu)control).Items, indent + "  ");
            }
        }
    }
}
