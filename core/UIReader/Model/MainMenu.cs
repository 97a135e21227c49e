/*
 * Deserializes the menu description into a tree of Menu, MenuItem, SettingsMenuItem and
 * MenuSeparator objects, then walks it. Each element asks its parent's host element for a matching
 * child, labels it and adds it. A child is created and filled before AddItem places it in its
 * parent, and each button's click runs its Command through CoreCommands.Execute.
 */
using System.IO;
using System.Xml.Serialization;
using StatFiWinCore.CoreHelper;
using StatFiWinCore.UIReader.Model.GenericModel;

namespace StatFiWinCore.UIReader.Model
{
    /// <summary>
    /// The core's menu description, read from the embedded MainMenu.xml; each element is then made
    /// through the host's menu model.
    /// </summary>
    public class MainMenu
    {
        /// <summary>
        /// Top-level children are either Menu elements or Settings elements; the latter are read as
        /// SettingsMenuItem, a button with a Command.
        /// </summary>
        [XmlElement("Menu", typeof(Menu))]
        [XmlElement("Settings", typeof(SettingsMenuItem))]
        public object[] MenuElements;

        public static MainMenu Read(IMenuElement<object> root)
        {
            using (var xml = typeof(MainMenu).Assembly.GetManifestResourceStream("StatFiWinCore.Resources.MainMenu.xml"))
                return Read(root, xml);
        }

        public static MainMenu Read(IMenuElement<object> root, Stream xml)
        {
            var mainMenu = (MainMenu)new XmlSerializer(typeof(MainMenu)).Deserialize(xml);
            foreach (UIElement element in mainMenu.MenuElements)
                element.Create(root);
            return mainMenu;
        }
    }

    public abstract class UIElement
    {
        /// <summary>The localization key of the element's text.</summary>
        [XmlAttribute]
        public string Label;

        /// <summary>
        /// IconName is not read from XML itself; Menu maps it onto its IconNameMenu attribute, so
        /// buttons and separators have none.
        /// </summary>
        [XmlIgnore]
        public virtual string IconName { get; set; }

        /// <summary>The host's element made for this one.</summary>
        [XmlIgnore]
        public IMenuObject<object> Element;

        public abstract void Create(IMenuElement<object> parent);

        protected void Describe(IMenuButton<object> element)
        {
            element.Label = LocalizationHelper.__(Label);
            // With no icon name, the host's image settings stay as they were made; a name with no
            // matching resource still sets ShowImage, with a null Image.
            if (!string.IsNullOrEmpty(IconName))
            {
                element.Image = UIHelper.getResourceImageForCmd(IconName, 32, true);
                element.ShowImage = true;
            }
        }
    }

    public class Menu : UIElement
    {
        [XmlAttribute]
        public string IconNameMenu;

        /// <summary>A menu not shown in the edition of that name (lower case).</summary>
        [XmlAttribute]
        public string LicenseDisabled;

        [XmlElement("Menu", typeof(Menu))]
        [XmlElement("Button", typeof(MenuItem))]
        [XmlElement("Separator", typeof(MenuSeparator))]
        public object[] Items;

        public override string IconName
        {
            get { return IconNameMenu; }
            set { IconNameMenu = value; }
        }

        public override void Create(IMenuElement<object> parent)
        {
            var menu = parent.CreateChildMenu();
            Element = menu;
            Describe(menu);
            // A menu's children are created before the menu is added to its parent, and a menu
            // whose Items deserialized as null runs an empty loop.
            foreach (UIElement item in Items ?? new object[0])
                item.Create(menu);
            parent.AddItem(menu.Element);
        }
    }

    /// <summary>A button that runs a core command.</summary>
    public class MenuItem : UIElement
    {
        [XmlAttribute]
        public string Command;

        public override void Create(IMenuElement<object> parent)
        {
            var button = parent.CreateChildButton();
            Element = button;
            Describe(button);
            // The lambda reads Command when clicked and passes the host's sender on to the
            // command.
            button.AddClickAction(sender => CoreCommands.Execute(Command, sender));
            parent.AddItem(button.Element);
        }
    }

    public class SettingsMenuItem : MenuItem
    {
    }

    public class MenuSeparator : UIElement
    {
        public override void Create(IMenuElement<object> parent)
        {
            Element = parent.CreateChildSeparator();
            parent.AddItem(Element.Element);
        }
    }
}
