using Microsoft.Office.Tools.Ribbon;
using StatFiWinCore.UIReader.Model.GenericModel;
using System.Drawing;
using System;

namespace SolsaVel.UIReader.Model
{
    /// <summary>
    /// Wraps a ribbon menu so the menu tree can fill it; its children are made through the root
    /// ribbon main menu element, whose factory creates every control.
    /// </summary>
    public class RibbonMenuElement : IMenuElement<RibbonMenu>, IMenuButton<RibbonMenu>, IMenuObject<RibbonMenu>
    {
        private readonly RibbonMainMenuElement _mainMenu;

        public string Label { get { return Element.Label; } set { Element.Label = value; } }

        public Image Image { get { return Element.Image; } set { Element.Image = value; } }

        public bool ShowImage { get { return Element.ShowImage; } set { Element.ShowImage = value; } }

        public RibbonMenu Element { get; private set; }

        /// <summary>
        /// A menu has no click, so the action is ignored.
        /// </summary>
        public void AddClickAction(Action<object> action)
        {
        }

        /// <summary>
        /// Only ribbon controls can be placed in a menu; anything else throws.
        /// </summary>
        public void AddItem(object childElement)
        {
            if (childElement is RibbonControl)
                Element.Items.Add(childElement as RibbonControl);
            else
                throw new ArgumentException("Invalid type");
        }

        public IMenuElement<object> CreateChildMenu()
        {
            return _mainMenu.CreateChildMenu();
        }

        public IMenuButton<object> CreateChildButton()
        {
            return _mainMenu.CreateChildButton();
        }

        public IMenuObject<object> CreateChildSeparator()
        {
            return _mainMenu.CreateChildSeparator();
        }

        /// <summary>
        /// The parent must be a ribbon main menu element, whose factory creates the menu; any
        /// other parent throws.
        /// </summary>
        public RibbonMenuElement(IMenuElement<object> mainMenuCand)
        {
            _mainMenu = mainMenuCand as RibbonMainMenuElement;
            if (_mainMenu == null)
                throw new ArgumentException("Argument is not " + typeof(RibbonMainMenuElement));
            Element = _mainMenu.Factory.CreateRibbonMenu();
        }
    }
}
