using Microsoft.Office.Tools.Ribbon;
using StatFiWinCore.UIReader.Model.GenericModel;
using System;

namespace SolsaVel.UIReader.Model
{
    /// <summary>
    /// Wraps a ribbon separator placed between menu items.
    /// </summary>
    public class RibbonMenuSeparator : IMenuObject<RibbonSeparator>
    {
        public RibbonSeparator Element { get; private set; }

        /// <summary>
        /// The parent must be a ribbon main menu element, whose factory creates the separator; any
        /// other parent throws.
        /// </summary>
        public RibbonMenuSeparator(IMenuElement<object> mainMenuCand)
        {
            RibbonMainMenuElement ribbonMainMenuElement = mainMenuCand as RibbonMainMenuElement;
            if (ribbonMainMenuElement == null)
                throw new ArgumentException("Argument is not " + typeof(RibbonMainMenuElement));
            Element = ribbonMainMenuElement.Factory.CreateRibbonSeparator();
        }
    }
}
