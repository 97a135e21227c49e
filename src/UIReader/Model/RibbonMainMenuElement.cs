/*
 * Serves as the root of the generic menu model for the ribbon, backed by one RibbonGroup made from
 * the ribbon factory. Child buttons, menus and separators receive this element and take the
 * factory from it.
 */
using StatFiWinCore.UIReader.Model.GenericModel;
using Microsoft.Office.Tools.Ribbon;
using System.Drawing;
using System;

namespace SolsaVel.UIReader.Model
{
    public class RibbonMainMenuElement : IMenuElement<RibbonGroup>, IMenuButton<RibbonGroup>, IMenuObject<RibbonGroup>
    {
        public string Name { get; set; }

        public RibbonGroup Element { get; private set; }

        public readonly RibbonFactory Factory;

        public void AddItem(RibbonControl childElement)
        {
            Element.Items.Add(childElement);
        }  
      
        public RibbonMainMenuElement(RibbonFactory factory)
        {
            Factory = factory;
            Element = Factory.CreateRibbonGroup();
        }

        /// <summary>
        /// Only RibbonControl items are accepted; any other object raises ArgumentException.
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
            return new RibbonMenuElement(this);
        }

        public IMenuButton<object> CreateChildButton()
        {
            return new RibbonMenuButton(this);
        }

        public IMenuObject<object> CreateChildSeparator()
        {
            return new RibbonMenuSeparator(this);
        }


        /// <summary>
        /// Only Label reaches the group; Name, Description, Visible, Enabled, Image and ShowImage
        /// are just stored here.
        /// </summary>
        public string Label { get { return Element.Label; } set { Element.Label = value; } }

        public string Description { get; set; }

        public bool Visible { get; set; }

        public bool Enabled { get; set; }

        public Image Image { get; set; }

        /// <summary>
        /// Click actions are dropped, and Shortcut always reads null whatever is assigned.
        /// </summary>
        public void AddClickAction(Action<object> action)
        {
        }

        public bool ShowImage { get; set; }

        public string Shortcut { get { return null; } set { } }
    }
}
