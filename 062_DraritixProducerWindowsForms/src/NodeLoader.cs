/*
 * Lazily loads and caches a tree node's data, its child nodes and its details control, all through
 * delegates passed to the constructor. Child nodes come from GetChildNodesFunc when it is set;
 * otherwise each item returned by GetDataFunc is passed to CreateChildNodeFunc. A child with a
 * non-empty FunctionCode is kept only if the user is privileged for that code. Data, Children and
 * the details control are built on first request and reused afterwards, though only the details
 * control can be cleared. Once the child collection exists, each child added to it raises
 * ChildrenChanged.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

public class NodeLoader
{
    public NodeLoader(
        string functionCode,
        string title,
        string toolTip = null,
        Func<NodeLoader, Task<IEnumerable>> getDataFunc = null,
        Func<NodeLoader, object, Task<NodeLoader>> createChildNodeFunc = null,
        Func<NodeLoader, Task<List<NodeLoader>>> getChildNodesFunc = null,
        bool loadChildNodesOnActivate = true,
        Func<NodeLoader, ImageSet> selectedImageFunc = null,
        Func<NodeLoader, ImageSet> unselectedImageFunc = null,
        Func<NodeLoader, ImageSet> expandedImageFunc = null,
        Func<NodeLoader, Task<Control>> getDetailsControlFunc = null,
        Action<NodeLoader> detailsDestructionAction = null)
    {
        FunctionCode = functionCode;
        Title = title;
        ToolTip = toolTip;
        GetDataFunc = getDataFunc;
        CreateChildNodeFunc = createChildNodeFunc;
        GetChildNodesFunc = getChildNodesFunc;
        LoadChildNodesOnActivate = loadChildNodesOnActivate;
        SelectedImageFunc = selectedImageFunc;
        UnselectedImageFunc = unselectedImageFunc;
        ExpandedImageFunc = expandedImageFunc;
        GetDetailsControlFunc = getDetailsControlFunc;
        DetailsDestructionAction = detailsDestructionAction;
        // Each loader gets its own cache, and every image index in it starts at zero.
        Cache = new NodeLoaderCache();
    }

    public string FunctionCode { get; set; }

    public string Title { get; set; }

    public string ToolTip { get; set; }

    public bool IsLoaded { get; set; }

    private Func<NodeLoader, Task<IEnumerable>> GetDataFunc { get; set; }

    public Func<NodeLoader, object, Task<NodeLoader>> CreateChildNodeFunc { get; private set; }

    private Func<NodeLoader, Task<List<NodeLoader>>> GetChildNodesFunc { get; set; }

    private bool LoadChildNodesOnActivate { get; set; }

    public Func<NodeLoader, ImageSet> SelectedImageFunc { get; set; }

    public Func<NodeLoader, ImageSet> UnselectedImageFunc { get; set; }

    public Func<NodeLoader, ImageSet> ExpandedImageFunc { get; set; }

    private Func<NodeLoader, Task<Control>> GetDetailsControlFunc { get; set; }

    public Action<NodeLoader> DetailsDestructionAction { get; set; }

    public NodeLoaderCache Cache { get; private set; }

    /// <summary>
    /// This is false whenever LoadChildNodesOnActivate is false, even if child delegates are
    /// supplied. Otherwise it needs either GetChildNodesFunc, or both GetDataFunc and
    /// CreateChildNodeFunc.
    /// </summary>
    public bool CanHaveChildren => LoadChildNodesOnActivate && ((GetDataFunc != null && CreateChildNodeFunc != null) || GetChildNodesFunc != null);

    /// <summary>
    /// Any exception from loading goes to the error helper and becomes a null result, so callers
    /// must handle null.
    /// </summary>
    public async Task<IEnumerable> GetData(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            await EnsureDataLoaded();
            return Data;
        }
        catch (Exception e)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            return null;
        }
    }

    private IEnumerable Data { get; set; }

    /// <summary>
    /// A null result from GetDataFunc leaves Data null, so the delegate runs again on the next
    /// call. A non-null result is kept for the loader's lifetime.
    /// </summary>
    private async Task EnsureDataLoaded()
    {
        if (Data == null && GetDataFunc != null)
        {
            Data = await GetDataFunc(this);
        }
    }

    public async Task<ObservableCollection<NodeLoader>> GetChildren(GlobalState owner, ExecutionOptions executionOptions)
    {
        await EnsureChildrenLoaded(owner, executionOptions);
        return Children;
    }

    private ObservableCollection<NodeLoader> Children { get; set; }

    private Control DetailsControlValue { get; set; }

    public Control DetailsControl => DetailsControlValue;

    /// <summary>
    /// The delegate runs only while no control is cached. ResetDetailsControl drops the cached
    /// instance, so the next call builds a new one.
    /// </summary>
    public async Task<Control> GetDetailsControl()
    {
        if (DetailsControlValue == null && GetDetailsControlFunc != null)
        {
            DetailsControlValue = await GetDetailsControlFunc(this);
        }

        return DetailsControlValue;
    }

    public void ResetDetailsControl()
    {
        DetailsControlValue = null;
    }

    public event EventHandler<NodeSelectedEventArgs> ChildrenChanged;

    protected void RaiseChildrenChanged(NodeSelectedEventArgs e)
    {
        ChildrenChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Children is assigned before the first await. A call made while loading is still running
    /// therefore returns at once, and the collection may be only partly filled.
    /// </summary>
    public async Task EnsureChildrenLoaded(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (Children == null)
        {
            Children = new ObservableCollection<NodeLoader>();

            // Subscribing before the fill makes every initially loaded child raise
            // ChildrenChanged. When LoadChildNodesOnActivate is false, the later subscription
            // reports only children added afterwards.
            if (LoadChildNodesOnActivate)
            {
                Children.CollectionChanged += children_CollectionChanged;
            }

            // GetChildNodesFunc takes precedence, and the data path runs only when it is null.
            if (GetChildNodesFunc != null)
            {
                foreach (NodeLoader child in await GetChildNodesFunc(this))
                {
                    if (child == null)
                    {
                        continue;
                    }

                    // A child with a null or empty FunctionCode is always kept.
                    if (!string.IsNullOrEmpty(child.FunctionCode)
                        && !UtilityBase.Current.IsUserPrivileged(owner, executionOptions, child.FunctionCode))
                    {
                        continue;
                    }

                    Children.Add(child);
                }
            }
            else
            {
                // This goes through GetData, so a loading exception is reported and Children stays
                // empty instead of throwing.
                IEnumerable data = await GetData(owner, executionOptions);

                if (data != null)
                {
                    // Without CreateChildNodeFunc, the data is loaded but no children are added.
                    if (CreateChildNodeFunc != null)
                    {
                        foreach (object t in data)
                        {
                            // Each child is awaited before the next item is taken, so children
                            // keep the enumeration order of the data.
                            NodeLoader child = await CreateChildNodeFunc(this, t);

                            if (child == null)
                            {
                                continue;
                            }

                            if (!string.IsNullOrEmpty(child.FunctionCode)
                                && !UtilityBase.Current.IsUserPrivileged(owner, executionOptions, child.FunctionCode))
                            {
                                continue;
                            }

                            Children.Add(child);
                        }
                    }
                }
            }

            if (!LoadChildNodesOnActivate)
            {
                Children.CollectionChanged += children_CollectionChanged;
            }
        }
    }

    void children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // CurrentDispatcher belongs to the thread raising the change, so the handlers run on that
        // same thread.
        System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(
            () =>
                {
                    // Removals and resets carry no NewItems, so only additions notify.
                    if (e.NewItems == null)
                    {
                        return;
                    }

                    foreach (NodeLoader item in e.NewItems)
                    {
                        // One event is raised per added item.
                        RaiseChildrenChanged(new NodeSelectedEventArgs(item));
                    }
                });
    }
}
