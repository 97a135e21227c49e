/*
 * Builds the add-in's Excel ribbon tab and keeps its recent and favorites menus current. The
 * constructor creates the tab and resets the shared RibbonMainTab registries. It then reads the
 * main menu model through a RibbonMainMenuElement and passes it to BuildExtraRibbonRecent, which
 * places each control in the last ribbon group through AddRibbonControl. The recent and favorites
 * menus are built when the help menu is reached, and Application_OnUpdateRecentNeeded fills them
 * on load and on later requests. Closing the ribbon clears RibbonMainTab.mainTab, and the refresh
 * handler checks that field first.
 */
using System.Drawing;
using StatFiWinCore.UIReader.Model;
using StatFiWinCore.UIReader.Model.GenericModel;

using System;
using StatFiWinCore;
using Microsoft.Office.Core;
using StatFiWinCore.CoreHelper;
using StatFiWinCore.Table;
using StatFiWinCore.UIReader;
using System.Collections.Generic;
using Microsoft.Office.Tools.Ribbon;

namespace SolsaVel
{
    public partial class Ribbon : RibbonBase
    {
        /// <summary>
        /// Only BuildRecentFavoritesMenu creates these menus, so both stay null unless the main
        /// menu contains the help menu.
        /// </summary>
        private RibbonMenu _subMenuRecent;
        private RibbonMenu _subMenuFavorite;

        public Ribbon()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
            // Publishes the tab through the static RibbonMainTab; the refresh handler checks this
            // field and Ribbon_Close clears it.
            RibbonMainTab.mainTab = mainTab;
            // The registries must exist before BuildExtraRibbonRecent runs, because
            // AddRibbonControl adds every placed control to one of them.
            RibbonMainTab.ctrlsMain = new Dictionary<RibbonControl, Tuple<string, UIElement>>();
            RibbonMainTab.ctrlsExtra = new Dictionary<RibbonControl, Tuple<string, int>>();
            BuildExtraRibbonRecent(MainMenu.Read(new UIReader.Model.RibbonMainMenuElement(Factory)));
        }

        /// <summary>
        /// Rebuilds the favorites menu when Value is true and the recent menu otherwise, replacing
        /// its items from RecentDataStorage.
        /// </summary>
        private void Application_OnUpdateRecentNeeded(object senderM, EventArgsBool isFavorite)
        {
            // After Ribbon_Close has nulled the tab, refresh requests return here.
            if (RibbonMainTab.mainTab == null)
                return;

            // Labels are re-read from localization on each refresh.
            if (isFavorite.Value)
                _subMenuFavorite.Label = StatFiWinCore.UIReader.LocalizationHelper.__("ui.datainput.favs");
            else
                _subMenuRecent.Label = StatFiWinCore.UIReader.LocalizationHelper.__("ui.datainput.recent");

            var ribbonMenu = isFavorite.Value ? _subMenuFavorite : _subMenuRecent;
            if (ribbonMenu == null)
                return;

            // The reversal is done on a copy, so the stored recent list keeps its order; recent
            // entries appear in reverse storage order, while favorites keep stored order.
            var list = new List<RecentData>(RecentDataStorage.Instance.RecentList);
            list.Reverse();
            var entries = isFavorite.Value ? RecentDataStorage.Instance.FavoritesList : list;
            // Only favorites refreshes raise the counter; recent refreshes add zero.
            RibbonMainTab.RecentUpdateCounter += isFavorite.Value ? 1 : 0;

            // Clearing first makes each call replace the whole item set rather than append, which
            // relies on the menu being Dynamic.
            ribbonMenu.Items.Clear();

            // The favorites menu always opens with the manager entry and a separator, even when
            // there are no favorites.
            if (isFavorite.Value)
            {
                RibbonButton menuItem = Factory.CreateRibbonButton();

                menuItem.Label = StatFiWinCore.UIReader.LocalizationHelper.__("ui.datainput.favs.manager")+"...";
                menuItem.Click += (s, o) => OrganizeFavoritesListHelper.OrganizeFavorites();

                ribbonMenu.Items.Add(menuItem);
                ribbonMenu.Items.Add(Factory.CreateRibbonSeparator());
            }
           
            foreach (var item in entries)
            {
                // Favorites pass their stored Name to the label and tooltip helpers; recent
                // entries pass an empty string.
                string itemName = RecentDataHelper.getMenuItemName(isFavorite.Value ? item.Name : "", item);
                RibbonButton menuItem = Factory.CreateRibbonButton();
                ribbonMenu.Items.Add(menuItem);
                menuItem.Label = itemName;
                menuItem.ScreenTip = item.GetMenuName();
                menuItem.SuperTip = RecentDataHelper.getMenuItemTooltip(isFavorite.Value ? item.Name : "", item);
                // Each handler captures its own item, since a C# foreach variable is fresh on
                // every iteration.
                menuItem.Click += (sender, e) => RecentDataHelper.Click(item, sender);
            }

            // An empty list gets a disabled placeholder; for favorites it follows the manager
            // entry and separator.
            if (entries.Count == 0)
            {
                RibbonButton menuItem = Factory.CreateRibbonButton();                
                menuItem.Label = StatFiWinCore.UIReader.LocalizationHelper.__("ui.datainput.recent.empty");
                menuItem.Enabled = false;
                ribbonMenu.Items.Add(menuItem);
            }         
        }
     

        /// <summary>
        /// Group 0 is opened first, and every control placed before the help menu lands there.
        /// Example: elements [Menu with icon, help Menu, SettingsMenuItem] give group 0 with the
        /// first menu, group 1 with recent and favorites, and group 2 with help, settings and the
        /// file menu.
        /// </summary>
        private void BuildExtraRibbonRecent(MainMenu mainMenu)
        {
          mainTab.Groups.Add(Factory.CreateRibbonGroup());
          for( int i = 0; i < mainMenu.MenuElements.Length; i++)
          {
            if (mainMenu.MenuElements[i] is Menu)
            {
              var extraMenu = mainMenu.MenuElements[i] as Menu;
              // The help menu is found by its unlocalized label key.
              if (extraMenu.Label == "ui.menu.help")
              {
                BuildRecentFavoritesMenu();
                extraMenu.IconNameMenu = "cmd_help";
                AddRibbonControl(extraMenu,true);
              }
              else
              {
                // A menu without IconNameMenu is not placed itself; only its direct Menu children
                // are, each as its own control.
                if (!string.IsNullOrEmpty(extraMenu.IconNameMenu))
                  AddRibbonControl(extraMenu);
                else
                {
                  foreach (var item in extraMenu.Items)
                  {
                    if (item is Menu)
                      AddRibbonControl(item as Menu);
                  }
                }
              }
            }

            if (mainMenu.MenuElements[i] is SettingsMenuItem)
            {
              var settingsMenu = (SettingsMenuItem)mainMenu.MenuElements[i];
              settingsMenu.IconName = "cmd_settings";
              // The settings item goes straight to the control overload, so the license filter of
              // the Menu overload does not apply to it.
              AddRibbonControl((RibbonControl)settingsMenu.Element.Element, settingsMenu.IconName,false, settingsMenu);
            }
          }

          // The file menu is built last, so it always ends up at the end of the final group.
          RibbonMenu ribbonFileMenu = Factory.CreateRibbonMenu();       
          ribbonFileMenu.Enabled = true;
          ribbonFileMenu.Visible = true;
          ribbonFileMenu.Label = StatFiWinCore.UIReader.LocalizationHelper.__("ui.win6.fileMenu");

          RibbonButton importButton = Factory.CreateRibbonButton();
          importButton.Label = StatFiWinCore.UIReader.LocalizationHelper.__("ui.menu.import");
          importButton.Click += (sender, args) =>StatIOHelper.DoImportUI(sender, null);

          RibbonButton exportButton = Factory.CreateRibbonButton();
          exportButton.Label = StatFiWinCore.UIReader.LocalizationHelper.__("ui.menu.export");
          exportButton.Click += (sender, args) =>StatIOHelper.DoExportUI(sender, null);

          ribbonFileMenu.Items.Add(importButton);
          ribbonFileMenu.Items.Add(exportButton);

          AddRibbonControl(ribbonFileMenu, "cmd_fileio", false, null);
        }

        /// <summary>
        /// Dynamic lets the items be replaced after the ribbon has loaded. The Load lambda is
        /// attached after the designer's Ribbon_Load handler and so runs after it; it subscribes to
        /// later refresh requests and then fills favorites first, then recent.
        /// </summary>
        private void BuildRecentFavoritesMenu()
        {
            _subMenuFavorite = Factory.CreateRibbonMenu();
            _subMenuFavorite.Dynamic = true;
            _subMenuFavorite.ControlSize = RibbonControlSize.RibbonControlSizeLarge;                
            _subMenuFavorite.Label = "";
         
            _subMenuRecent = Factory.CreateRibbonMenu();
            _subMenuRecent.Dynamic = true;

            _subMenuFavorite.Label = StatFiWinCore.UIReader.LocalizationHelper.__("ui.datainput.favs");
            _subMenuRecent.Label = StatFiWinCore.UIReader.LocalizationHelper.__("ui.datainput.recent");
            _subMenuRecent.ControlSize = RibbonControlSize.RibbonControlSizeLarge;

            AddRibbonControl(_subMenuRecent, "icon_menu_recent",true, null);
            AddRibbonControl(_subMenuFavorite, "icon_menu_fav", false, null);

            // We're doing this in load, because Application wasn't set yet in the constructor.
            Load += (o, e) =>
                {
                  // When Application is null, neither subscribing nor the first fill happens.
                  if (StatPlusApp.Application != null)
                  {
                    StatPlusApp.Application.OnUpdateRecentNeeded += Application_OnUpdateRecentNeeded;
                    Application_OnUpdateRecentNeeded(this, new EventArgsBool(true));
                    Application_OnUpdateRecentNeeded(this, new EventArgsBool(false));
                  }
                };
        }

        /// <summary>
        /// A menu is dropped when its LicenseDisabled equals the lowercased name of appSKU or
        /// appVerSKU; an empty LicenseDisabled never filters.
        /// </summary>
        private void AddRibbonControl(Menu menu, bool isNewGroup = false)
        {         
            // Filter out wanted items
            if (!string.IsNullOrEmpty(menu.LicenseDisabled)
                && menu.LicenseDisabled == StatPlusApp.appSKU.ToString().ToLower())
                return;
            if (!string.IsNullOrEmpty(menu.LicenseDisabled)
                && menu.LicenseDisabled == StatPlusApp.appVerSKU.ToString().ToLower())
                return;

            AddRibbonControl((RibbonControl)menu.Element.Element, menu.IconName, isNewGroup, menu);
        }

        /// <summary>
        /// The control always goes into the last group, and isNewGroup opens a fresh group first.
        /// Group 0 controls are recorded in ctrlsMain with their source element, others in
        /// ctrlsExtra with their group index; adding the same control twice makes Dictionary.Add
        /// throw ArgumentException.
        /// </summary>
        private void AddRibbonControl(RibbonControl control, string iconName, bool isNewGroup, UIElement menu)
        {
            Image icon = UIHelper.getResourceImageForCmd(iconName, 32, true);

            if (isNewGroup)
              mainTab.Groups.Add(Factory.CreateRibbonGroup());
            
            var ribbonGroupIndex = mainTab.Groups.Count - 1;
            var ribbonGroup = mainTab.Groups[ribbonGroupIndex];
            ribbonGroup.Items.Add(control);
            if(ribbonGroupIndex == 0)
              RibbonMainTab.ctrlsMain.Add(control, Tuple.Create(iconName, menu));
            else
              RibbonMainTab.ctrlsExtra.Add(control, Tuple.Create(iconName, ribbonGroupIndex));

            if (control is RibbonMenu)
            {
                RibbonMenu ribbonMenu = (RibbonMenu)control;
                
                // A missing icon leaves the current image in place, but ShowImage is still turned
                // on.
                if (icon != null)
                    ribbonMenu.Image = icon;
                ribbonMenu.ShowImage = true;
                ribbonMenu.ControlSize = RibbonControlSize.RibbonControlSizeLarge;
            }
            if (control is RibbonButton)
            {
                RibbonButton ribbonButton = (RibbonButton)control;
                if (icon != null)
                    ribbonButton.Image = icon;
                ribbonButton.ShowImage = true;
                ribbonButton.ControlSize = RibbonControlSize.RibbonControlSizeLarge;
                // Buttons placed on the tab get both tips cleared.
                ribbonButton.ScreenTip = "";
                ribbonButton.SuperTip = "";
            }
        }

        /// <summary>
        /// These calls run before the Load lambda from BuildRecentFavoritesMenu subscribes, because
        /// that lambda is attached after this handler.
        /// </summary>
        private void Ribbon_Load(object sender, RibbonUIEventArgs e)
        {
            StatPlusApp.Application.UpdateRecent(true);
            StatPlusApp.Application.UpdateRecent(false);
        }

        private void Ribbon_Close(object sender, EventArgs e)
        {
            RibbonMainTab.mainTab = null;
        }    
    }

    /// <summary>
    /// Static state shared with the ribbon: the tab reference (null once closed), registries of
    /// placed controls by group, and a count of favorites refreshes.
    /// </summary>
    public static class RibbonMainTab
    {
        public static Dictionary<RibbonControl, Tuple<string, UIElement>> ctrlsMain;
        public static Dictionary<RibbonControl, Tuple<string, int>> ctrlsExtra;
        public static int RecentUpdateCounter = 0;

        public static RibbonTab mainTab = null;
    }
}
