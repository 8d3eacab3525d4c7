// Stand-in for the Office tools runtime's pieces around an add-in (cached data, task panes, the ribbon extension, the
// start-up attribute) that the add-ins' generated code names; the host program itself can't be had here.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Tools
{
    /// <summary>
    /// A host that caches data in the document.
    /// </summary>
    public interface ICachedDataProvider
    {
        bool IsCacheInitialized { get; }
        void FillCachedData(object owner);
        void StartCaching(object owner, string memberName);
        void StopCaching(object owner, string memberName);
        bool IsCached(object owner, string memberName);
        bool NeedsFill(object owner, string memberName);
    }

    /// <summary>
    /// The task panes of an add-in; the stand-in host shows none.
    /// </summary>
    public class CustomTaskPaneCollection : IDisposable
    {
        private readonly List<object> _panes = new List<object>();

        public int Count => _panes.Count;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void Dispose()
        {
            _panes.Clear();
        }
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    /// <summary>
    /// A ribbon that an add-in hands to the host.
    /// </summary>
    public interface IRibbonExtension
    {
    }
}

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute
    {
        public StartupObjectAttribute(int index)
        {
            Index = index;
        }

        public int Index { get; }
    }
}
