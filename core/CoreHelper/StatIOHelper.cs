/*
 * Moves data between delimited text files and the host workbook through the Worksheet and IRange
 * contracts, using the delimiter held in RecentDataStorage. The three UI handlers only show a file
 * or settings dialog, then call Import or Export or store the chosen delimiter. Import also
 * appends the new range to the Recent list and raises the Recent update. DialogHelper builds the
 * OK/Cancel forms shown here and by the favourites manager.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using StatFiWinCore.Table;
using StatFiWinCore.UIReader;

namespace StatFiWinCore.CoreHelper
{
    /// <summary>
    /// Import and export of delimited text through the table contracts; the dialogs only choose
    /// what Import, Export and the delimiter setting then do.
    /// </summary>
    public static class StatIOHelper
    {
        public static void DoImportUI(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = LocalizationHelper.__("ui.io.filter") })
                if (dialog.ShowDialog() == DialogResult.OK)
                    Import(dialog.FileName);
        }

        public static void DoExportUI(object sender, EventArgs e)
        {
            using (var dialog = new SaveFileDialog { Filter = LocalizationHelper.__("ui.io.filter") })
                if (dialog.ShowDialog() == DialogResult.OK)
                    Export(dialog.FileName);
        }

        public static void DoSettingsUI(object sender, EventArgs e)
        {
            var delimiters = new[] { ',', ';', '\t' };
            var list = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
            list.Items.AddRange(new object[] { LocalizationHelper.__("ui.settings.comma"),
                LocalizationHelper.__("ui.settings.semicolon"), LocalizationHelper.__("ui.settings.tab") });
            // The combo items must stay in the same order as delimiters, since the selected index
            // picks the char; a stored delimiter outside the three gives IndexOf -1, which
            // Math.Max turns into 0, the comma.
            list.SelectedIndex = Math.Max(0, Array.IndexOf(delimiters, RecentDataStorage.Instance.Delimiter));
            using (var form = DialogHelper.Create(LocalizationHelper.__("ui.settings.delimiter"), list))
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // Only OK saves; Cancel leaves the delimiter as it was.
                    RecentDataStorage.Instance.Delimiter = delimiters[list.SelectedIndex];
                    RecentDataStorage.Instance.Save();
                }
        }

        /// <summary>
        /// Each line, split by the delimiter, becomes a row of a new sheet named after the file:
        /// numbers (invariant culture) as numbers, other fields as text. The range joins Recent.
        /// </summary>
        public static Worksheet Import(string path)
        {
            // Each line is split on the single delimiter char with no quoting, so every occurrence
            // of it starts a new field.
            var lines = File.ReadAllLines(path).Select(l => l.Split(RecentDataStorage.Instance.Delimiter)).ToList();
            var sheet = StatPlusApp.Application.ActiveSheet.Workbook.Worksheets.Add();
            sheet.Name = Path.GetFileNameWithoutExtension(path);
            sheet.Activate();
            for (var row = 0; row < lines.Count; row++)
                for (var col = 0; col < lines[row].Length; col++)
                {
                    double number;
                    var field = lines[row][col];
                    // Empty fields leave their cell alone; "3.5" or "1e3" parse under the
                    // invariant culture and become doubles, while "3,5" stays text.
                    if (field.Length > 0)
                        sheet.Cells[row + 1, col + 1].Value = double.TryParse(field, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (object)number : field;
                }
            // The recorded block runs from A1 to the line count by the longest line's field count,
            // each at least 1. Lines of 2, 4 and 1 fields give rows 1-3 by columns 1-4; an empty
            // file makes Max return null, so the block is just A1.
            var range = sheet.Cells[1, 1, Math.Max(1, lines.Count), Math.Max(1, lines.Max(l => (int?)l.Length) ?? 1)];
            RecentDataStorage.Instance.RecentList.Add(new RecentData { SheetName = sheet.Name, Address = range.GetAddress(false, false, false) });
            RecentDataStorage.Instance.Save();
            StatPlusApp.Application.UpdateRecent(false);
            return sheet;
        }

        /// <summary>Writes the active sheet's used range, a line a row, fields joined by the delimiter.</summary>
        public static void Export(string path)
        {
            var used = StatPlusApp.Application.ActiveSheet.UsedRange;
            var delimiter = RecentDataStorage.Instance.Delimiter.ToString();
            // Values go through Convert.ToString with the invariant culture, so 3.5 is written as
            // "3.5" under any locale and an empty (null) cell as an empty field.
            File.WriteAllLines(path, Enumerable.Range(1, used.RowsCount).Select(row => string.Join(delimiter,
                Enumerable.Range(1, used.ColumnsCount).Select(col => Convert.ToString(used[row, col].Value, CultureInfo.InvariantCulture)))));
        }
    }

    public static class DialogHelper
    {
        /// <summary>A small fixed dialog: the controls in a column, then OK and Cancel.</summary>
        public static Form Create(string title, params Control[] controls)
        {
            var form = new Form { Text = title, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink,
                FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, StartPosition = FormStartPosition.CenterScreen };
            var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(8) };
            panel.Controls.AddRange(controls);
            var ok = new Button { Text = LocalizationHelper.__("ui.button.ok"), DialogResult = DialogResult.OK };
            var cancel = new Button { Text = LocalizationHelper.__("ui.button.cancel"), DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { AutoSize = true };
            buttons.Controls.AddRange(new Control[] { ok, cancel });
            panel.Controls.Add(buttons);
            form.Controls.Add(panel);
            // AcceptButton and CancelButton tie Enter and Esc to OK and Cancel, the results that
            // callers check after ShowDialog.
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            return form;
        }
    }
}
