using System;
using System.Drawing;

namespace StatFiWinCore.UIReader.Model.GenericModel
{
    // The menu model's view of a host's menu controls: the host wraps its controls in these, and
    // the core builds its menus through them. Covariant, so a host's element of any control type
    // is taken where an element of object is.

    public interface IMenuObject<out T>
    {
        T Element { get; }
    }

    public interface IMenuButton<out T> : IMenuObject<T>
    {
        string Label { get; set; }
        Image Image { get; set; }
        bool ShowImage { get; set; }
        void AddClickAction(Action<object> action);
    }

    public interface IMenuElement<out T> : IMenuButton<T>
    {
        /// <summary>Places a child's control, made by this element's factories, in this element.</summary>
        void AddItem(object childElement);
        IMenuElement<object> CreateChildMenu();
        IMenuButton<object> CreateChildButton();
        IMenuObject<object> CreateChildSeparator();
    }
}
