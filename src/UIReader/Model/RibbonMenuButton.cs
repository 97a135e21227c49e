/*
 * Adapts a RibbonButton to the generic menu button model; every property except Shortcut reads and
 * writes the button directly, with Description mapped to its SuperTip.
 */
using Microsoft.Office.Tools.Ribbon;
using StatFiWinCore.UIReader.Model.GenericModel;
using System.Drawing;
using System;
using StatFiWinCore.UIReader.Model;

namespace SolsaVel.UIReader.Model
{
    public class RibbonMenuButton : IMenuButton<RibbonButton>, IMenuObject<RibbonButton>
    {
        public string Name { get { return Element.Name; } set { Element.Name = value; } }

        public string Label { get { return Element.Label; } set { Element.Label = value; } }

        public string Description { get { return Element.SuperTip; } set { Element.SuperTip = value; } }

        public Image Image { get { return Element.Image; } set { Element.Image = value; } }

        public bool Visible { get { return Element.Visible; } set { Element.Visible = value; } }

        public bool Enabled { get { return Element.Enabled; } set { Element.Enabled = value; } }

        public void AddClickAction(Action<object> action)
        {
            // Each call adds another handler, so actions accumulate and all run on click, each
            // receiving the clicked control as sender.
            Element.Click += (sender, args) => action(sender);
        }

        public bool ShowImage { get { return Element.ShowImage; } set { Element.ShowImage = value; } }

        public RibbonButton Element { get; private set; }

        /// <summary>
        /// The parent must be a RibbonMainMenuElement because the button is created from its
        /// Factory; any other parent, or null, raises ArgumentException.
        /// </summary>
        public RibbonMenuButton(IMenuElement<object> mainMenuCand)
        {
            RibbonMainMenuElement ribbonMainMenuElement = mainMenuCand as RibbonMainMenuElement;
            if (ribbonMainMenuElement == null)
                throw new ArgumentException("Argument is not " + typeof(RibbonMainMenuElement));
            Element = ribbonMainMenuElement.Factory.CreateRibbonButton();
        }

        /// <summary>
        /// Shortcut always reads null; assigned values are discarded.
        /// </summary>
        public string Shortcut { get { return null; } set { } }
    }
}
