// Stand-in for the VSTO runtime (Microsoft.Office.Tools, .Ribbon, .Excel): the add-in's base class,
// the ribbon's base class, factory and controls. Controls keep what is set; a host program (see
// examples/ExcelHost) plays Excel's part through Start, CreateRibbons, RaiseLoad, RaiseClose and
// PerformClick.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Tools
{
    public class AddInBase : Component
    {
        public event EventHandler Startup;
        public event EventHandler Shutdown;

        protected virtual void Initialize()
        {
        }

        protected virtual void FinishInitialization()
        {
            OnStartup();
        }

        protected virtual void OnStartup()
        {
            if (Startup != null)
                Startup(this, EventArgs.Empty);
        }

        protected virtual void OnShutdown()
        {
            if (Shutdown != null)
                Shutdown(this, EventArgs.Empty);
        }

        /// <summary>The host loads the add-in: Initialize, then FinishInitialization, which raises Startup.</summary>
        public void Start()
        {
            Initialize();
            FinishInitialization();
        }

        public void Stop()
        {
            OnShutdown();
        }

        /// <summary>As VSTO does: one of each ribbon class in the add-in's assembly.</summary>
        public RibbonBase[] CreateRibbons()
        {
            return GetType().Assembly.GetTypes()
                .Where(t => typeof(RibbonBase).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => (RibbonBase)Activator.CreateInstance(t)).ToArray();
        }
    }
}

namespace Microsoft.Office.Tools.Excel
{
    public class ApplicationFactory
    {
        private readonly RibbonFactory _ribbonFactory = new RibbonFactory();

        public RibbonFactory GetRibbonFactory()
        {
            return _ribbonFactory;
        }
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public enum RibbonControlSize { RibbonControlSizeLarge }

    public enum RibbonControlIdType { Office }

    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);

    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);

    public class RibbonUIEventArgs : EventArgs
    {
    }

    public class RibbonControlEventArgs : EventArgs
    {
    }

    public class RibbonControlId
    {
        public RibbonControlIdType ControlIdType { get; set; }
    }

    public class RibbonComponent
    {
        public string Name { get; set; }
        public string Label { get; set; }
    }

    public class RibbonControl : RibbonComponent
    {
        public RibbonControl()
        {
            Enabled = true;
            Visible = true;
        }

        public bool Enabled { get; set; }
        public bool Visible { get; set; }
        public Image Image { get; set; }
        public bool ShowImage { get; set; }
        public string ScreenTip { get; set; }
        public string SuperTip { get; set; }
        public RibbonControlSize ControlSize { get; set; }
    }

    public class RibbonButton : RibbonControl
    {
        public event RibbonControlEventHandler Click;

        public void PerformClick()
        {
            if (Click != null)
                Click(this, new RibbonControlEventArgs());
        }
    }

    public class RibbonMenu : RibbonControl
    {
        public RibbonMenu()
        {
            Items = new List<RibbonControl>();
        }

        public List<RibbonControl> Items { get; private set; }
        public bool Dynamic { get; set; }
    }

    public class RibbonSeparator : RibbonControl
    {
    }

    public class RibbonGroup : RibbonComponent
    {
        public RibbonGroup()
        {
            Items = new List<RibbonControl>();
        }

        public List<RibbonControl> Items { get; private set; }
    }

    public class RibbonTab : RibbonComponent
    {
        public RibbonTab()
        {
            Groups = new List<RibbonGroup>();
            ControlId = new RibbonControlId();
        }

        public List<RibbonGroup> Groups { get; private set; }
        public RibbonControlId ControlId { get; private set; }

        public void SuspendLayout()
        {
        }

        public void ResumeLayout(bool performLayout)
        {
        }

        public void PerformLayout()
        {
        }
    }

    public class RibbonFactory
    {
        internal readonly List<RibbonBase> Ribbons = new List<RibbonBase>();

        public RibbonTab CreateRibbonTab() { return new RibbonTab(); }
        public RibbonGroup CreateRibbonGroup() { return new RibbonGroup(); }
        public RibbonMenu CreateRibbonMenu() { return new RibbonMenu(); }
        public RibbonButton CreateRibbonButton() { return new RibbonButton(); }
        public RibbonSeparator CreateRibbonSeparator() { return new RibbonSeparator(); }
    }

    public class RibbonBase : Component
    {
        public RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
            Tabs = new List<RibbonTab>();
            factory.Ribbons.Add(this);
        }

        public RibbonFactory Factory { get; private set; }
        public List<RibbonTab> Tabs { get; private set; }
        public string Name { get; set; }
        public string RibbonType { get; set; }

        public event RibbonUIEventHandler Load;
        public event EventHandler Close;

        public void RaiseLoad()
        {
            if (Load != null)
                Load(this, new RibbonUIEventArgs());
        }

        public void RaiseClose()
        {
            if (Close != null)
                Close(this, EventArgs.Empty);
        }
    }

    public class RibbonCollectionBase
    {
        private readonly RibbonFactory _factory;

        public RibbonCollectionBase(RibbonFactory factory)
        {
            _factory = factory;
        }

        /// <summary>The last ribbon of that class made through the factory.</summary>
        public T GetRibbon<T>() where T : RibbonBase
        {
            return _factory.Ribbons.OfType<T>().LastOrDefault();
        }
    }
}
