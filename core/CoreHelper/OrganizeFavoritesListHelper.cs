/*
 * Edits the favourite ranges as working copies inside a modal dialog. Both list boxes are filled
 * from RecentDataStorage, and Add, Rename and Remove change only the favourites box. Only OK
 * replaces the stored favourites with the box's items, saves them and announces the change through
 * UpdateRecent(true).
 */
using System.Linq;
using System.Windows.Forms;
using StatFiWinCore.UIReader;

namespace StatFiWinCore.CoreHelper
{
    public static class OrganizeFavoritesListHelper
    {
        /// <summary>
        /// The favourites manager: adds a recent range to the favourites under a name, renames or
        /// removes a favourite. OK saves and updates the Favourites menu; Cancel changes nothing.
        /// </summary>
        public static void OrganizeFavorites()
        {
            var storage = RecentDataStorage.Instance;
            var favorites = new ListBox { Width = 320, Height = 120, FormattingEnabled = true };
            var recent = new ListBox { Width = 320, Height = 120, FormattingEnabled = true };
            var name = new TextBox { Width = 320 };
            // Favourites are copied into new objects, so dialog edits never reach the stored
            // entries before OK; recent items are only read, so they are added as the stored
            // objects.
            favorites.Items.AddRange(storage.FavoritesList.Select(f => (object)new RecentData { Name = f.Name, SheetName = f.SheetName, Address = f.Address }).ToArray());
            recent.Items.AddRange(storage.RecentList.Cast<object>().ToArray());
            // A favourite shows its name and then its range, for example "Sales (Sheet1!A1:C10)".
            favorites.Format += (s, e) => e.Value = ((RecentData)e.ListItem).Name + " (" + ((RecentData)e.ListItem).GetMenuName() + ")";
            recent.Format += (s, e) => e.Value = ((RecentData)e.ListItem).GetMenuName();

            var add = new Button { Text = LocalizationHelper.__("ui.favs.add"), AutoSize = true };
            var rename = new Button { Text = LocalizationHelper.__("ui.favs.rename"), AutoSize = true };
            var remove = new Button { Text = LocalizationHelper.__("ui.favs.remove"), AutoSize = true };
            add.Click += (s, e) =>
            {
                var item = recent.SelectedItem as RecentData;
                // Nothing is added unless a recent item is selected; an empty name box falls back
                // to that item's Sheet!Address text as the name.
                if (item != null)
                    favorites.Items.Add(new RecentData { Name = name.Text.Length > 0 ? name.Text : item.GetMenuName(), SheetName = item.SheetName, Address = item.Address });
            };
            rename.Click += (s, e) =>
            {
                var item = favorites.SelectedItem as RecentData;
                // Rename puts a new object in the selected slot instead of changing Name, which
                // makes the box show the new text; an empty name leaves the favourite as it was.
                if (item != null && name.Text.Length > 0)
                    favorites.Items[favorites.SelectedIndex] = new RecentData { Name = name.Text, SheetName = item.SheetName, Address = item.Address };
            };
            remove.Click += (s, e) =>
            {
                if (favorites.SelectedIndex >= 0)
                    favorites.Items.RemoveAt(favorites.SelectedIndex);
            };
            var buttons = new FlowLayoutPanel { AutoSize = true };
            buttons.Controls.AddRange(new Control[] { add, rename, remove });

            using (var form = DialogHelper.Create(LocalizationHelper.__("ui.datainput.favs.manager"),
                new Label { Text = LocalizationHelper.__("ui.datainput.favs"), AutoSize = true }, favorites,
                new Label { Text = LocalizationHelper.__("ui.datainput.recent"), AutoSize = true }, recent,
                new Label { Text = LocalizationHelper.__("ui.favs.name"), AutoSize = true }, name, buttons))
            {
                if (form.ShowDialog() != DialogResult.OK)
                    return;
                // Clear and AddRange keep the list instance that RecentDataStorage.Instance holds,
                // and Save writes it to disk before the Favourites menu is rebuilt.
                storage.FavoritesList.Clear();
                storage.FavoritesList.AddRange(favorites.Items.Cast<RecentData>());
                storage.Save();
                StatPlusApp.Application.UpdateRecent(true);
            }
        }
    }
}
