// Stand-in for the Outlook host's interop types (Microsoft.Office.Interop.Outlook) and the Office tools runtime's factory,
// form regions and add-in base (Microsoft.Office.Tools, Microsoft.Office.Tools.Outlook): plain objects that a small host
// program creates and hands to the add-in as Outlook would; no mail store or window of Outlook stands behind them.
using System;
using System.Collections.Generic;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// The running host, as its interface.
    /// </summary>
    public interface _Application
    {
        string Version { get; }

        NameSpace Session { get; }
    }

    /// <summary>
    /// The running host: its version, which the host program gives, and its session.
    /// </summary>
    public class Application : _Application
    {
        public Application(string version)
        {
            Version = version;
        }

        public string Version { get; }

        public NameSpace Session { get; } = new NameSpace();
    }

    /// <summary>
    /// The host's session (its mail stores); no store stands behind it.
    /// </summary>
    public partial class NameSpace
    {
    }

    /// <summary>
    /// A main window of the host, listing a folder.
    /// </summary>
    public class Explorer
    {
    }

    /// <summary>
    /// A window of the host showing one item.
    /// </summary>
    public class Inspector
    {
    }
}

namespace Microsoft.Office.Tools
{
    /// <summary>
    /// What the host hands the add-in to create its ribbons with.
    /// </summary>
    public class Factory
    {
        private readonly RibbonFactory _ribbonFactory = new RibbonFactory();

        public RibbonFactory GetRibbonFactory() => _ribbonFactory;
    }
}

namespace Microsoft.Office.Tools.Outlook
{
    public class Factory : Microsoft.Office.Tools.Factory
    {
        public CustomTaskPaneCollection CreateCustomTaskPaneCollection(object host, object hostItem, string primaryCookie, string identifier, object containerComponent)
            => new CustomTaskPaneCollection();
    }

    /// <summary>
    /// A form region: a part of an Outlook window that the add-in fills.
    /// </summary>
    public interface IFormRegion
    {
    }

    /// <summary>
    /// The form regions of the add-in, for the host or for one window.
    /// </summary>
    public class FormRegionCollectionBase : IEnumerable<IFormRegion>
    {
        private readonly IList<IFormRegion> _formRegions;

        public FormRegionCollectionBase(IList<IFormRegion> formRegions)
        {
            _formRegions = formRegions;
        }

        public IEnumerator<IFormRegion> GetEnumerator() => _formRegions.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// Base of the add-in that the host loads, which the host starts and stops as any add-in (AddInBase). The add-in that
    /// this stand-in serves builds no form region of its own (its one form region class is in no file), so every window
    /// has none.
    /// </summary>
    public class OutlookAddInBase : Microsoft.Office.Tools.AddInBase
    {
        public OutlookAddInBase(Factory factory, IServiceProvider serviceProvider)
            : base(factory, serviceProvider)
        {
        }

        public IList<IFormRegion> GetFormRegions() => new List<IFormRegion>();

        public FormRegionCollectionBase GetFormRegions(object window, Type collectionType)
            => (FormRegionCollectionBase)Activator.CreateInstance(collectionType, new object[] { new List<IFormRegion>() });
    }
}
