// Stand-in for the Outlook host's interop types (Microsoft.Office.Interop.Outlook) and the Office tools runtime's factory,
// form regions and add-in base (Microsoft.Office.Tools, Microsoft.Office.Tools.Outlook): plain objects that a small host
// program creates and hands to the add-in as Outlook would; no mail store or window of Outlook stands behind them.
using System;
using System.Collections.Generic;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// The running host.
    /// </summary>
    public class Application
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
    /// Base of the add-in that the host loads. The add-in that this stand-in serves builds no form region of its own (its
    /// one form region class is left out), so every window has none.
    /// </summary>
    public class OutlookAddInBase
    {
        public IList<IFormRegion> GetFormRegions() => new List<IFormRegion>();

        public FormRegionCollectionBase GetFormRegions(object window, Type collectionType)
            => (FormRegionCollectionBase)Activator.CreateInstance(collectionType, new object[] { new List<IFormRegion>() });
    }
}
