// Stand-in for the Office tools ribbon (Microsoft.Office.Tools.Ribbon) and its size enum: plain objects holding what the
// add-ins set (labels, images, visibility, items) and raising Click when a button is pressed; no Office UI is drawn.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Microsoft.Office.Core
{
    public enum RibbonControlSize
    {
        RibbonControlSizeRegular = 0,
        RibbonControlSizeLarge = 1
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);

    public class RibbonControlEventArgs : EventArgs
    {
        public RibbonControlEventArgs(RibbonControl control)
        {
            Control = control;
        }

        public RibbonControl Control { get; }
    }

    public class RibbonUIEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A control of the ribbon. Pressing it (<see cref="PerformClick"/>) raises Click, as the host does on a user's click.
    /// </summary>
    public abstract class RibbonControl : Component
    {
        public string Name { get; set; }
        public object Tag { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public string Label { get; set; }
        public string KeyTip { get; set; }
        public string SuperTip { get; set; }
        public Image Image { get; set; }
        public bool ShowImage { get; set; }
        public string OfficeImageId { get; set; }
        public Microsoft.Office.Core.RibbonControlSize ControlSize { get; set; }
        public RibbonControl Parent { get; internal set; }

        /// <summary>
        /// The ribbon that the control stands on, through the menus, groups and tab that hold it.
        /// </summary>
        public RibbonBase Ribbon => Parent != null ? Parent.Ribbon : _ribbon;

        internal RibbonBase _ribbon;

        public event RibbonControlEventHandler Click;

        public void PerformClick()
        {
            if (Visible && Enabled)
            {
                Click?.Invoke(this, new RibbonControlEventArgs(this));
            }
        }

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

    /// <summary>
    /// The items of a menu, group, box or split button, or the tabs and office menu items of a ribbon; each added item
    /// gets the control or ribbon that holds it.
    /// </summary>
    public class RibbonControlCollection<T> : System.Collections.ObjectModel.Collection<T> where T : RibbonControl
    {
        private readonly RibbonControl _owner;
        private readonly RibbonBase _ribbon;

        internal RibbonControlCollection(RibbonControl owner)
        {
            _owner = owner;
        }

        internal RibbonControlCollection(RibbonBase ribbon)
        {
            _ribbon = ribbon;
        }

        protected override void InsertItem(int index, T item)
        {
            item.Parent = _owner;
            item._ribbon = _ribbon;
            base.InsertItem(index, item);
        }
    }

    public class RibbonButton : RibbonControl
    {
        public string Description { get; set; }

        public bool ShowLabel { get; set; } = true;

        public string ScreenTip { get; set; }
    }

    public class RibbonCheckBox : RibbonControl
    {
        public bool Checked { get; set; }
    }

    public class RibbonToggleButton : RibbonControl
    {
        public bool Checked { get; set; }
    }

    public class RibbonLabel : RibbonControl
    {
    }

    public class RibbonSeparator : RibbonControl
    {
    }

    public class RibbonGallery : RibbonControl
    {
    }

    public class RibbonComboBox : RibbonControl
    {
    }

    public class RibbonBox : RibbonControl
    {
        public RibbonBox()
        {
            Items = new RibbonControlCollection<RibbonControl>(this);
        }

        public IList<RibbonControl> Items { get; }
    }

    public class RibbonMenu : RibbonControl
    {
        public RibbonMenu()
        {
            Items = new RibbonControlCollection<RibbonControl>(this);
        }

        public IList<RibbonControl> Items { get; }
        public bool Dynamic { get; set; }
        public string Title { get; set; }
        public Microsoft.Office.Core.RibbonControlSize ItemSize { get; set; }
        public event RibbonControlEventHandler ItemsLoading;
    }

    public class RibbonSplitButton : RibbonControl
    {
        public RibbonSplitButton()
        {
            Items = new RibbonControlCollection<RibbonControl>(this);
        }

        public IList<RibbonControl> Items { get; }
        public bool ButtonEnabled { get; set; } = true;
        public Microsoft.Office.Core.RibbonControlSize ItemSize { get; set; }
    }

    public class RibbonGroup : RibbonControl
    {
        public RibbonGroup()
        {
            Items = new RibbonControlCollection<RibbonControl>(this);
        }

        public IList<RibbonControl> Items { get; }
    }

    public class RibbonTab : RibbonControl
    {
        public RibbonTab()
        {
            Groups = new RibbonControlCollection<RibbonGroup>(this);
        }

        public IList<RibbonGroup> Groups { get; }

        /// <summary>
        /// The tab's id in the host: its own (custom) id is its name.
        /// </summary>
        public RibbonControlId ControlId => new RibbonControlId { CustomId = Name };
    }

    public class RibbonOfficeMenu
    {
        internal RibbonOfficeMenu(RibbonBase ribbon)
        {
            Items = new RibbonControlCollection<RibbonControl>(ribbon);
        }

        public IList<RibbonControl> Items { get; }
    }

    /// <summary>
    /// Creates the ribbon's controls, and keeps the ribbons made with it for the ribbon collections.
    /// </summary>
    public class RibbonFactory
    {
        internal List<RibbonBase> Ribbons { get; } = new List<RibbonBase>();

        public RibbonButton CreateRibbonButton() => new RibbonButton();
        public RibbonCheckBox CreateRibbonCheckBox() => new RibbonCheckBox();
        public RibbonGroup CreateRibbonGroup() => new RibbonGroup();
        public RibbonMenu CreateRibbonMenu() => new RibbonMenu();
        public RibbonSeparator CreateRibbonSeparator() => new RibbonSeparator();
        public RibbonSplitButton CreateRibbonSplitButton() => new RibbonSplitButton();
        public RibbonTab CreateRibbonTab() => new RibbonTab();
        public RibbonLabel CreateRibbonLabel() => new RibbonLabel();
        public RibbonToggleButton CreateRibbonToggleButton() => new RibbonToggleButton();
    }

    /// <summary>
    /// A ribbon of the add-in. The host raises Load (<see cref="OnLoad"/>) once the ribbon is shown.
    /// </summary>
    public class RibbonBase : Component, IRibbonExtension
    {
        public RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
            Tabs = new RibbonControlCollection<RibbonTab>(this);
            OfficeMenu = new RibbonOfficeMenu(this);
            factory.Ribbons.Add(this);
        }

        public RibbonFactory Factory { get; }
        public string Name { get; set; }
        public string RibbonType { get; set; }
        public IList<RibbonTab> Tabs { get; }
        public RibbonOfficeMenu OfficeMenu { get; }

        /// <summary>
        /// The add-in's own ribbon object (the class derived from this one).
        /// </summary>
        public object Extension => this;

        public event RibbonUIEventHandler Load;

        public void OnLoad()
        {
            Load?.Invoke(this, new RibbonUIEventArgs());
        }

        public void SuspendLayout()
        {
        }

        public void ResumeLayout(bool performLayout)
        {
        }

        public void PerformLayout()
        {
        }

        /// <summary>
        /// The ribbon's user interface in the host, which activates a tab by its id.
        /// </summary>
        public Microsoft.Office.Core.IRibbonUI RibbonUI { get; } = new RibbonUserInterface();
    }

    /// <summary>
    /// The ribbons made with one factory. The stand-in host shows one ribbon of each kind for all its windows, so the
    /// collection for one window holds the same ribbons.
    /// </summary>
    public class RibbonCollectionBase
    {
        private readonly RibbonFactory _factory;

        protected RibbonCollectionBase(RibbonFactory factory)
        {
            _factory = factory;
        }

        protected T GetRibbon<T>() where T : RibbonBase => (T)_factory.Ribbons.Find(ribbon => ribbon is T);

        protected T GetRibbonContextCollection<T>(object window) where T : RibbonCollectionBase
            => (T)Activator.CreateInstance(
                typeof(T), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
                null, new object[] { _factory }, null);
    }
}

namespace Microsoft.Office.Core
{
    public interface IRibbonUI
    {
        void ActivateTab(string ControlID);
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);

    public class RibbonControlId
    {
        public string CustomId { get; set; }
        public string OfficeId { get; set; }
    }

    /// <summary>
    /// The stand-in host's ribbon interface: it keeps the id of the tab last activated.
    /// </summary>
    public class RibbonUserInterface : Microsoft.Office.Core.IRibbonUI
    {
        public string ActiveTabId { get; private set; }

        public void ActivateTab(string ControlID)
        {
            ActiveTabId = ControlID;
        }
    }
}
