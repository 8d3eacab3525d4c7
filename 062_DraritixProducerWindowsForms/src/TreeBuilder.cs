using Draritix.Basics;
using Draritix.Producer.Windows.Forms.Properties;

using System;
using System.Drawing;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;
using Image = System.Drawing.Image;
using System.Windows.Threading;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Helper which takes care of ferrying our task tree nodes, add/remove Nodes,
/// Populate task nodes when expanded for first time, and link node selection.
/// </summary>
public class TreeBuilder
{
    /// <summary>
    /// Fires when node select is cancelled.
    /// </summary>
    public event EventHandler<NodeSelectCancelEventArgs> NodeUnselected;

    /// <summary>
    /// Constant for the default image index of a new Node.
    /// </summary>
    private const int ICON_COUNT = 0;

    /// <summary>
    /// Constant for the position in the Node image collection of the connection icon.
    /// </summary>
    private const int TOP_CONNECTION_ICONINDEX = 0;

    /// <summary>
    /// Constant for the position in the Node image collection of the project icon.
    /// </summary>
    private const int CHILD_ICONINDEX = 1;

    /// <summary>
    /// Image list for connections.
    /// </summary>
    private ImageList _imageList;

    /// <summary>
    /// The state which will be queried to retrieve the information to display.
    /// </summary>
    private GlobalState _owner;

    /// <summary>
    /// The options to use when querying for data.
    /// </summary>
    private ExecutionOptions _executionOptions;

    /// <summary>
    /// Used to properly access the TreeView from another thread.
    /// </summary>
    private Dispatcher _dispatcher;

    /// <summary>
    /// Cached copy of the master node.
    /// </summary>
    private NodeLoader _master;

    /// <summary>
    /// Fires when node select is has occurred.
    /// </summary>
    public event EventHandler<NodeSelectedEventArgs> NodeSelected;

    /// <summary>
    /// Initialize our tree control builder.
    /// </summary>
    /// <param name="owner">The state which will be used to process the data.</param>
    /// <param name="executionOptions">The options to use when the data is queried.</param>
    /// <param name="dispatcher">Dispatcher to access GUI component from caller context.</param>
    /// <param name="treeView">The tree control we are to build into.</param>
    /// <param name="masterBuilderFunc">The master builder to use.</param>
    public TreeBuilder(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Dispatcher dispatcher,
        TreeView treeView,
        Func<NodeLoader> masterBuilderFunc)
    {
        _owner = owner;
        _executionOptions = executionOptions;
        _dispatcher = dispatcher;

        TreeView = treeView;
        MasterBuilderFunc = masterBuilderFunc;

        if (TreeView != null)
        {
            TreeView.BeforeExpand += TreeView_BeforeExpand;
            TreeView.AfterExpand += TreeView_AfterExpand;
            TreeView.AfterCollapse += TreeView_AfterCollapse;

            TreeView.BeforeSelect += TreeView_BeforeSelect;
            TreeView.AfterSelect += TreeView_AfterSelect;

            // prepare the image list from the tree view control
            _imageList = TreeView.ImageList ?? new ImageList();
            TreeView.ImageList = _imageList;
            // The image list is shared with any one the TreeView already had. Appending the two
            // folder icons keeps the built-in indices 0 and 1 only when that list started empty.
            _imageList.ColorDepth = TreeView.ImageList.ColorDepth = ColorDepth.Depth32Bit;
            _imageList.ImageSize = WindowsUIHelper.PictureBoxSize;

            // apply our custom icons
            _imageList.Images.Add(Resources.folder_32);

            // The same folder image is added a second time, so CHILD_ICONINDEX (1) has its own
            // slot beside TOP_CONNECTION_ICONINDEX (0).
            _imageList.Images.Add(Resources.folder_32);

            TreeView.ImageIndex = TOP_CONNECTION_ICONINDEX;
            TreeView.SelectedImageIndex = TOP_CONNECTION_ICONINDEX;
        }
    }

    /// <summary>
    /// Gets the master Node in the tree control.
    /// </summary>
    /// <value>The master Node.</value>
    public NodeLoader Master
    {
        get
        {
            // The master is built lazily on first access and cached. If the builder returns null,
            // it is called again on every access.
            if (_master == null && MasterBuilderFunc != null)
            {
                // use our provided function to load the services
                _master = MasterBuilderFunc.Invoke();
            }

            return _master;
        }
    }

    /// <summary>
    /// Gets or sets the TreeView we are attached to.
    /// </summary>
    /// <value>The TreeView object.</value>
    public TreeView TreeView { get; set; }

    /// <summary>
    /// Gets or sets the master Node builder function.
    /// </summary>
    /// <value>The function which will build out the master NodeLoader.</value>
    public Func<NodeLoader> MasterBuilderFunc { get; set; }

    /// <summary>
    /// Builds the controls main Nodes and its children.
    /// </summary>
    public void BuildTree()
    {
        Trace.Assert(TreeView != null, "Tree view can't be null!");
        if (TreeView != null)
        {
            var service = Master;

            // Clearing the nodes first means repeated calls replace the tree rather than appending
            // a second root.
            TreeView.Nodes.Clear();
            if (service != null)
            {
                TreeView.Nodes.Add(BuildNode(service));

                // Setting the selected Node to the first item in the tree control
                if (TreeView.TopNode != null)
                {
                    TreeView.SelectedNode = TreeView.TopNode;
                }
            }
        }
    }

    /// <summary>
    /// Cleans up the Nodes.
    /// </summary>
    public void Reset()
    {
        // This gives NodeUnselected handlers a chance to react to the current node, but its cancel
        // result is ignored: the cached master is dropped anyway. A later Master read calls
        // MasterBuilderFunc again.
        networkExplorerPane_Closed(TreeView.SelectedNode);

        _master = null;
    }

    /// <summary>
    /// Builds our nodes from the services.
    /// </summary>
    /// <param name="service">The service that will serve as the base.</param>
    /// <returns>Returns the generated node.</returns>
    private TreeNode BuildNode(NodeLoader service)
    {
        // The handler is attached on every BuildNode call and is never detached in this class.
        // Rebuilding the tree for a loader that was built before subscribes it again, and each
        // ChildrenChanged then adds its child once per subscription.
        service.ChildrenChanged += n_ChildrenChanged;

        var Node = new TreeNode(service.Title, ICON_COUNT, ICON_COUNT)
        {
            ToolTipText = service.ToolTip, 
            Tag = service
        };

        // use our provided image info
        service.Cache.SelectedImageIndex = GetImageIndex(
            service,
            service.SelectedImageFunc,
            TOP_CONNECTION_ICONINDEX);
        // A node's unselected icon falls back to its selected index. The expanded icons fall back
        // to the matching collapsed index, and then to CHILD_ICONINDEX. A result equal to
        // ICON_COUNT (0) counts as "unset" for these fallbacks, so a custom image placed at index
        // 0 cannot be inherited.
        service.Cache.UnselectedImageIndex = GetImageIndex(
            service,
            service.UnselectedImageFunc,
            service.Cache.SelectedImageIndex != ICON_COUNT ? service.Cache.SelectedImageIndex : TOP_CONNECTION_ICONINDEX);
        service.Cache.ExpandedSelectedImageIndex = GetImageIndex(
            service,
            service.ExpandedImageFunc,
            service.Cache.SelectedImageIndex != ICON_COUNT ? service.Cache.SelectedImageIndex : CHILD_ICONINDEX);
        // Both expanded indices are built from ExpandedImageFunc. When it yields an image set,
        // selected and unselected expanded icons resolve to the same index.
        service.Cache.ExpandedUnselectedImageIndex = GetImageIndex(
            service,
            service.ExpandedImageFunc,
            service.Cache.UnselectedImageIndex != ICON_COUNT ? service.Cache.UnselectedImageIndex : CHILD_ICONINDEX);

        // apply the cached image index of the service
        Node.ImageIndex = service.Cache.UnselectedImageIndex;
        Node.SelectedImageIndex = service.Cache.SelectedImageIndex;

        // add dummy Node if the server group has children
        if (service.CanHaveChildren)
        {
            // The placeholder makes the tree draw an expand glyph before any children exist.
            // queryMasterElements_DoWork clears it on the first selection.
            Node.Nodes.Add("DUMMY");
        }

        return Node;
    }

    /// <summary>
    /// Handles the OnChildrenChanged event of the Node.NodeLoader object
    /// </summary>
    /// <param name="sender">The control that fired the event.</param>
    /// <param name="e">The arguments for the fired event.</param>
    private void n_ChildrenChanged(
        object sender,
        NodeSelectedEventArgs e)
    {
        // ChildrenChanged can fire off the UI thread while children load, so the TreeView is
        // touched only through the dispatcher. The child is attached to the node of the loader
        // that raised the event, or to the selected node when no such node is found.
        _dispatcher.Invoke(() =>
            {
                // build the node that was just added
                var wpfNode = BuildNode(e.Node);

                // add to the tree
                var parentNode = FindNode(TreeView.Nodes, sender) ?? TreeView.SelectedNode;
                Trace.Assert(parentNode != null, "Selected node can't be null!");
                if (parentNode != null)
                {
                    parentNode.Nodes.Add(wpfNode);

                    if (!parentNode.IsExpanded && parentNode == TreeView.SelectedNode)
                    {
                        parentNode.Expand();
                    }
                }
            });
    }

    /// <summary>
    /// Finds the node whose tag is the given loader.
    /// </summary>
    /// <param name="nodes">The nodes to search.</param>
    /// <param name="loader">The loader to look for.</param>
    /// <returns>Returns the matching node, or null when none matches.</returns>
    private TreeNode FindNode(TreeNodeCollection nodes, object loader)
    {
        foreach (TreeNode n in nodes)
        {
            if (n.Tag == loader)
            {
                return n;
            }

            var found = FindNode(n.Nodes, loader);
            if (found != null)
            {
                return found;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the image index of named image index which is provided.
    /// </summary>
    /// <param name="nodeLoader">The NodeLoader which will be queried for the information.</param>
    /// <param name="imageFunc">The image function to execute.</param>
    /// <param name="defaultImageIndex">The default image index to use.</param>
    /// <returns>Returns the image index for the node loader based on the provided function, or default if null was provided.</returns>
    private int GetImageIndex(
        NodeLoader nodeLoader,
        Func<NodeLoader, ImageSet> imageFunc,
        int defaultImageIndex)
    {
        // execute the func, if provided, or default to passed in index
        var imageSet = imageFunc?.Invoke(nodeLoader);
        if (imageSet == null)
        {
            return defaultImageIndex;
        }

        // figure out the key for this node
        if (!_imageList.Images.ContainsKey(imageSet.Key))
        {
            Trace.Assert (imageSet.ImageFunc != null, StringifyFormat.FormatSafe("Image func for key '{0}' is null!", imageSet.Key));
            if (imageSet.ImageFunc != null)
            {
                // execute the image function to load the image
                var image = imageSet.ImageFunc.Invoke();
                if (image != null)
                {
                    _imageList.Images.Add(imageSet.Key, image);
                }
            }
        }

        // A null image, or a null ImageFunc for a key not yet loaded, leaves the key absent. It is
        // then logged and the caller's default is used.
        var index = _imageList.Images.IndexOfKey(imageSet.Key);
        if (index < 0)
        {
            DraritixTrace.WriteLine(
            _owner,
            _executionOptions,
            StringifyFormat.FormatSafe("Can't load image from key '{0}'.", imageSet.Key),
            "itgentbr001",
            null,
            null,
            null,
            null,
            LoggingLevel.Error);

            return defaultImageIndex;
        }

        return index;
    }

    /// <summary>
    /// Handles the BeforeExpand event of the TreeView1 control.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.TreeViewCancelEventArgs"/> instance containing the event data.</param>
    private void TreeView_BeforeExpand(
        object sender,
        TreeViewCancelEventArgs e)
    {
        // Expanding a node also selects it. That runs the BeforeSelect veto and AfterSelect, which
        // triggers the lazy load, so children appear the first time a node is opened.
        if (e?.Node != null &&
            TreeView != null &&
            TreeView.SelectedNode != e.Node)
        {
            TreeView.SelectedNode = e.Node;
        }
    }

    /// <summary>
    /// Handles the AfterExpand event of the TreeView1 control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.TreeViewEventArgs"/> instance containing the event data.</param>
    private void TreeView_AfterExpand(
        object sender,
        TreeViewEventArgs e)
    {
        if (e?.Node != null &&
            TreeView != null)
        {
            var loaderNode = e.Node.Tag as NodeLoader;
            if (loaderNode != null)
            {
                // The expanded icons are applied only while the node is open. AfterCollapse
                // restores the cached collapsed pair.
                e.Node.ImageIndex = loaderNode.Cache.ExpandedUnselectedImageIndex;
                e.Node.SelectedImageIndex = loaderNode.Cache.ExpandedSelectedImageIndex;
            }
        }
    }

    /// <summary>
    /// Handles the AfterCollapse event of the TreeView1 control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.TreeViewEventArgs"/> instance containing the event data.</param>
    private void TreeView_AfterCollapse(
        object sender,
        TreeViewEventArgs e)
    {
        if ((e?.Node != null) && (TreeView != null))
        {
            if (e.Node.Tag is NodeLoader loaderNode)
            {
                e.Node.ImageIndex = loaderNode.Cache.UnselectedImageIndex;
                e.Node.SelectedImageIndex = loaderNode.Cache.SelectedImageIndex;
            }
        }
    }

    /// <summary>
    /// Handles the BeforeSelect event of the TreeView1 control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.TreeViewCancelEventArgs"/> instance containing the event data.</param>
    private void TreeView_BeforeSelect(
        object sender,
        TreeViewCancelEventArgs e)
    {
        // The veto is asked of the node being left, not of e.Node. With nothing selected yet, or a
        // node without a NodeLoader tag, the change is never cancelled. TreeView must be non-null
        // here.
        e.Cancel = networkExplorerPane_Closed(TreeView.SelectedNode);
    }

    /// <summary>
    /// Handles the AfterSelect event of the TreeView1 control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.TreeViewEventArgs"/> instance containing the event data.</param>
    private async void TreeView_AfterSelect(
        object sender,
        TreeViewEventArgs e)
    {
        var node = e.Node;
        await queryMasterElements_DoWork(_owner, _executionOptions, node);
    }

    /// <summary>
    /// Checks whether the node selection may be changed.
    /// </summary>
    /// <param name="tn">The selected node.</param>
    /// <returns>Returns <c>true</c> when the change of selection is cancelled, <c>false</c> otherwise.</returns>
    private bool networkExplorerPane_Closed(TreeNode tn)
    {
        if (tn != null)
        {
            var tvNavigatorNode = tn.Tag as NodeLoader;
            if (tvNavigatorNode != null)
            {
                return RaiseNodeUnselected(tvNavigatorNode);
            }
        }

        return false;
    }

    /// <summary>
    /// Retrieves the element for the selected master.
    /// </summary>
    /// <param name="owner">The <code>GlobalState</code> which is being queried for the information.</param>
    /// <param name="executionOptions">The options to use while executing the query.</param>
    /// <param name="node">The node for which we are to query information.</param>
    private async Task queryMasterElements_DoWork(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TreeNode node)
    {
        if (node != null)
        {
            var nodeLoader = node.Tag as NodeLoader;
            if (nodeLoader != null)
            {
                if (!nodeLoader.IsLoaded)
                {
                    // Detach the lazy-load placeholder and select the node before the loader fills
                    // in children. n_ChildrenChanged adds each new child under this node, and
                    // expands it only while it is still TreeView.SelectedNode when
                    // EnsureChildrenLoaded raises ChildrenChanged.
                    await _dispatcher.InvokeAsync(() =>
                    {
                        node.Nodes.Clear();
                        TreeView.SelectedNode = node;
                    });

                    await nodeLoader.EnsureChildrenLoaded(owner, executionOptions);

                    // IsLoaded is set only after the await completes. If EnsureChildrenLoaded
                    // throws, the flag stays false and the next selection tries the load again.
                    // Because this runs from an async void handler, that exception escapes to the
                    // synchronization context.
                    nodeLoader.IsLoaded = true;
                }

                // NodeSelected is raised on every selection, including ones that needed no
                // loading, and only after any load has finished.
                RaiseNodeSelected(nodeLoader);
            }
        }
    }

    /// <summary>
    /// Raises the NodeUnselected event.
    /// </summary>
    /// <param name="nodeLoader">The node being unselected.</param>
    /// <returns>Returns <c>true</c> when a handler cancelled the change, <c>false</c> otherwise.</returns>
    private bool RaiseNodeUnselected(NodeLoader nodeLoader)
    {
        var handler = NodeUnselected;
        if (handler != null)
        {
            var args = new NodeSelectCancelEventArgs(nodeLoader);
            // The same args object goes to every subscriber in turn, so the last handler to set
            // Cancel decides the outcome.
            handler(this, args);
            return args.Cancel;
        }

        return false;
    }

    /// <summary>
    /// Raises the NodeSelected event.
    /// </summary>
    /// <param name="nodeLoader">The node which was selected.</param>
    private void RaiseNodeSelected(NodeLoader nodeLoader)
    {
        NodeSelected?.Invoke(this, new NodeSelectedEventArgs(nodeLoader));
    }
}
