/*
 * Shows a searchable tree of the database objects the current connection offers, with a details
 * pane beside it that describes the selected node. Activate starts the first Bind, and a
 * successful log on starts another. GetAvailableObjectsAsync runs one retrieval at a time behind a
 * one-slot semaphore, fetches the metadata (on a worker thread unless a thread-bound provider is
 * active), and then rebuilds either only the changed data container branches or the whole tree
 * through BuildDataContainerBranch and BuildTreeWideBranch. PutOutEmptyFolders and
 * AssignNamesFresh then add folder counts and dotted names, which ApplySearchFilter matches on
 * before it shows ElidedTreeNode wrappers that create their children only when expanded. Metadata
 * reset events only record the changed container names under a lock, and the rebuild waits until
 * the control is activated or the active query stops executing. A progress overlay is tied to a
 * run number, so late updates from an earlier run are ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Sql;
using Draritix.Sql.V1;

using Helpers = Draritix.Basics.Helpers;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Gives an controller or presenter access to a list of available objects.
/// </summary>
public class AvailableObjectsList : AdvancedControl, IDocument
{
  /// <summary>
  /// Indexes into treeViewImageList. They must match the order in which the constructor adds the
  /// images, so inserting an image in the middle means renumbering every constant after it.
  /// </summary>
  private const int CNoNodeImage = 0;
  private const int CCatalogImage = 1;
  private const int CSchemaImage = 2;
  private const int CTableImage = 3;
  private const int CViewImage = 4;
  private const int CTriggerImage = 5;
  private const int CFunctionImage = 6;
  private const int CProcedureImage = 7;
  private const int CPackageImage = 8;
  private const int CDataContainer = 9;
  private const int CTableFunction = 10;
  private const int CTableOrViewSynonym = 11;
  private const int CPackages = 12;
  private const int CPackageFunctionPipelined = 13;
  private const int CFunctionsProcedures = 14;
  private const int CViews = 15;

  /// <summary>
  /// Checked through CheckFormFunctionAccess on every Activate call, before any binding happens.
  /// </summary>
  private const string FormFunctionCode = "fenladex_querytool_object_explorer";

  /// <summary>
  /// Raised by FireObjectSelected on Enter or double click. Only nodes whose Tag is a KeyValuePair
  /// of alias and object are ever passed on, so folder nodes without such a tag raise nothing.
  /// </summary>
  public event EventHandler<SelectedObject> ObjectSelected;

  private TreeView treeView;
  private ToolStrip searchToolStrip;
  /// <summary>
  /// Names of data containers whose metadata was reset since the last TakeChangedContainerNames,
  /// compared case-insensitively. A null set means the changes are unknown and the whole tree must
  /// be rebuilt; once null, later names are not added, so it stays null until the next take
  /// replaces it. It is read and replaced only while holding changedDataContainersSync.
  /// </summary>
  private HashSet<string> changedDataContainers = new(StringComparer.OrdinalIgnoreCase);
  private readonly object changedDataContainersSync = new();
  /// <summary>
  /// Set by a metadata reset event and cleared when a deferred rebuild starts. Activate and
  /// ViewModel_IsExecutingChanged check it to decide whether to rebuild.
  /// </summary>
  private bool invalidatedDataContainerList;

  private SearchToolStripBox searchToolStripBox;
  private ToolStripLabel searchResultCountToolStripLabel;
  private ImageList treeViewImageList;
  /// <summary>
  /// The full source tree of real nodes. The TreeView shows ElidedTreeNode wrappers over it. A
  /// rebuild always assigns a new list, and ApplySearchFilter compares this reference with
  /// lastFilteredTreeSource to detect that.
  /// </summary>
  private List<TreeNode> availableObjectsTree;
  private IDocumentManager documentManager;
  /// <summary>
  /// Makes Activate call Bind only once. Later rebuilds come from log on events or from changed
  /// data container metadata.
  /// </summary>
  private bool dataBound;
  private bool _activated;
  /// <summary>
  /// Created lazily by BindingSemaphore with one slot, so at most one GetAvailableObjectsAsync run
  /// builds the tree at a time.
  /// </summary>
  private SemaphoreSlimInstrumented? bindingSemaphore;
  private object bindingSemaphoreSync = new object();

  private SplitContainer objectsSplitContainer;
  private Describe describe;
  private TableLayoutPanel detailsLayoutPanel;
  private Label objectNameLabel;

  /// <summary>
  /// Keeps a reference to the cancellation token source to cancel operations when the program shuts down
  /// or the control is disposed.
  /// </summary>
  private readonly CancellationTokenSource availableObjectsListStaticCancellationTokenSource
    = CancellationTokenSource.CreateLinkedTokenSource(
      BaseSystemHelper.ShutdownToken);

  /// <summary>
  /// Upper limit of matched nodes for expanding the filtered tree: a search that matches 2,500
  /// nodes leaves the tree collapsed, and one that matches 300 nodes expands it fully.
  /// </summary>
  private const int NodeCountBatchForTranslations = 2000;

  /// <summary>
  /// Cache of the previous filtering: its result, the source list it came from (compared by
  /// reference) and its text (compared case-insensitively). ApplySearchFilter uses the cache to
  /// skip work or to narrow a previous result.
  /// </summary>
  private List<TreeNode> lastFilteredTree;
  private List<TreeNode> lastFilteredTreeSource;
  private string lastFilteredText;
  /// <summary>
  /// totalTreeNodeCount counts every node, folders included, and decides when a tree counts as
  /// large. totalNodeCount counts only nodes that carry a Tag, and is the object count shown to the
  /// user.
  /// </summary>
  private int totalTreeNodeCount;
  private int totalNodeCount;
  /// <summary>
  /// Duration of the last ApplySearchFilter run. A run of 500 ms or more makes the next run show a
  /// wait cursor. A full rebuild resets it to zero.
  /// </summary>
  private long lastFilteringMilliseconds;

  private const int FilteringProgressThresholdMilliseconds = 500;
  private const int TotalNodesWhenLargeTree = 3000;

  /// <summary>
  /// Maps resource placeholders to their translated texts for GetDescriptionI18n.
  /// ProvideAvailableObjects fills it. GetDescriptionI18n throws while it is null, and
  /// TryRebuildChangedDataContainerBranches refuses a partial rebuild until it exists.
  /// </summary>
  private Dictionary<string, string> descriptionI18nPreCooked;

  private QueryToolViewModel queryToolViewModel;

  private QueryToolAvailableObjectsViewModel queryToolAvailableObjectsViewModel;

  /// <summary>
  /// Delay before the progress overlay covers the tree, so short retrievals never show it.
  /// </summary>
  private const int ProgressOverlayDelayMilliseconds = 500;

  private readonly Stopwatch sinceFilteringProgressOverlay
    = new Stopwatch();

  /// <summary>
  /// filteringProgressRun holds the number of the active progress run, or 0 when none is active.
  /// progressRunCounter only grows, so each run of this instance gets a new number.
  /// </summary>
  private int filteringProgressRun;
  private int progressRunCounter;
  private Label progressOverlayLabel;
  private ProgressBar progressOverlayBar;
  private Panel progressOverlayHost;
  private System.Windows.Forms.Timer progressOverlayTimer;
  /// <summary>
  /// Thread that built the overlay. ReportFilteringProgress compares the current thread with it to
  /// choose between updating directly and posting through BeginInvoke.
  /// </summary>
  private int filteringProgressUiThreadId;
  /// <summary>
  /// Unformatted step text that was announced last to UI automation clients. Progress within the
  /// same step is not announced again.
  /// </summary>
  private string filteringProgressLastStep;

  /// <summary>
  /// Outside shutdown, disposes the tree view after cancelling the retrieval. During shutdown it
  /// skips that and disposes only the describe control.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (disposing)
    {
      // Unsubscribes the handler the constructor added, so the connection manager no longer calls
      // into a disposed control.
      Producer.Data.DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass).StatusChange
        -= Current_StatusChange;

      try
      {
        // Cancelling first signals any running GetAvailableObjectsAsync, whose execution options
        // carry this token; it checks the token before touching the control and between data
        // containers.
        availableObjectsListStaticCancellationTokenSource.Cancel();
        availableObjectsListStaticCancellationTokenSource.Dispose();
      }
      catch (ObjectDisposedException)
      {
        // It was already disposed.
      }

      if (BaseSystemHelper.IsShuttingDown)
      {
        // Disposing the TreeView disposes all its TreeNodes which in turn is causing a deadlock
        // with the metadata retrieval we'd like to break with the cancellation token.
        // So, during shut down we do not dispose the tree view at all, because
        // we are closing down anyway and we will keep the cancellation tokens over the tree nodes.
        describe?.Dispose();
        return;
      }

      // Outside shutdown the tree view and its nodes are disposed explicitly, before the base
      // class disposal.
      treeView?.Dispose();
    }

    base.Dispose(disposing);
  }

  public AvailableObjectsList()
  {
    try
    {
      InitializeComponent();

      // The images are added in the order of the CNoNodeImage to CViews constants; every
      // ImageIndex set while building the tree relies on this order.
      treeViewImageList.Images.Add(Properties.Resources.unknown_image_16);
      treeViewImageList.Images.Add(Properties.Resources.catalog_16);
      treeViewImageList.Images.Add(Properties.Resources.schema_16);
      treeViewImageList.Images.Add(Properties.Resources.table_16);
      treeViewImageList.Images.Add(Properties.Resources.view_16);
      treeViewImageList.Images.Add(Properties.Resources.trigger_16);
      treeViewImageList.Images.Add(Properties.Resources.dbfunction_16);
      treeViewImageList.Images.Add(Properties.Resources.procedure_16);
      treeViewImageList.Images.Add(Properties.Resources.package_16);
      treeViewImageList.Images.Add(Properties.Resources.data_container_16);
      treeViewImageList.Images.Add(Properties.Resources.table_function_16);
      treeViewImageList.Images.Add(Properties.Resources.table_or_view_synonym_16);
      treeViewImageList.Images.Add(Properties.Resources.packages_16);
      treeViewImageList.Images.Add(Properties.Resources.package_function_pipelined_16);
      treeViewImageList.Images.Add(Properties.Resources.functions_procedures_16);
      treeViewImageList.Images.Add(Properties.Resources.views_16);

      // AfterSelect fills the details pane. BeforeExpand creates the children of elided nodes.
      // Double click and Enter raise ObjectSelected.
      this.treeView.AfterSelect += listView_AfterSelect;
      this.treeView.BeforeExpand += treeView_BeforeExpand;
      this.treeView.DoubleClick += listView_DoubleClick;
      this.treeView.KeyDown += treeView_KeyDown;
      this.treeView.ShowNodeToolTips = true;

      // Follow the application theme.
      this.treeView.BackColor = AppTheme.WindowBackground;
      this.treeView.ForeColor = AppTheme.WindowText;
      WindowsUIHelper.ApplyDarkModeWindowTheme(
        this.treeView, AppTheme.IsDark);

      // Keep the UI automation name bound to the translated application language.
      AutomationNaming.SetName(
        this.treeView,
        DataContext.Current.Translations.fenladex_available_objects);

      InitializeFilteringProgressOverlay();

      searchResultCountToolStripLabel = new ToolStripLabel();
      this.searchToolStrip.Items.Add(searchResultCountToolStripLabel);
      // SearchTextChanged runs on each change of the search text. Its result reports whether the
      // filter left any node shown.
      this.searchToolStripBox = SearchToolStripBox.AddFilter(
        ownerClass,
        executionOptionsClass,
        this,
        this.searchToolStrip,
        DataContext.Current.Translations.fenladex_search,
        string.Join(" ", new[] { DataContext.Current.Translations.fenladex_querytool_search_objects_supertip,
                                  DataContext.Current.Translations.fenladex_search_ignores_case }),
        SearchTextChanged);
      AutomationNaming.SetName(
        this.searchToolStrip,
        DataContext.Current.Translations.fenladex_available_objects);

      // The describe menu item is created on every path but is visible only for users with the
      // describe privilege.
      var describeMenuItem = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_describe_object, WindowsUIHelper.LoadResourceImage("describe-object-16.png"), describeMenuItem_Click)
      {
        Visible = UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_querytool_describe")
      };

      // An existing context menu is kept and gets the item appended; a new menu is created only
      // when there is none.
      treeView.ContextMenuStrip ??= new ContextMenuStrip();
      treeView.ContextMenuStrip.Items.Add(describeMenuItem);

      // The details pane stays collapsed until a node that can be described is selected.
      objectsSplitContainer.Panel2Collapsed = true;

      // Dispose removes this subscription again.
      Producer.Data.DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass).StatusChange
        += Current_StatusChange;
    }
    catch (Exception e)
    {
      // A failure is handed to the error handler instead of leaving the constructor, so every step
      // after the failing one is skipped and the control stays partly set up.
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e);
    }
  }

  /// <summary>
  /// Selects the object on Enter.
  /// </summary>
  private void treeView_KeyDown(object sender, KeyEventArgs e)
  {
    try
    {
      // Marking the key as handled keeps the tree view from treating Enter on its own.
      if (e.KeyCode == Keys.Enter)
      {
        e.Handled = true;
        FireObjectSelected();
      }
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
    }
  }

  /// <summary>
  /// Shows the details of the selected object.
  /// </summary>
  private void listView_AfterSelect(
    object sender,
    EventArgs e)
  {
    try
    {
      // The type of the selected Item decides which describe overload runs and what the name label
      // shows. Each branch either shows the details pane or collapses it.
      var selectedObject = GetSelectedObject();

      if (selectedObject is not null)
      {
        var selectedObjectItem = selectedObject.Item;

        if (selectedObjectItem is ObjectDefinition selectedObjectDefinition)
        {
          string labelText;

          // A table with a LabelPlural is shown as its table name, a colon and the translated
          // plural label; without a LabelPlural only the table name appears.
          if (!string.IsNullOrEmpty(selectedObjectDefinition.LabelPlural))
            labelText = $"{selectedObjectDefinition.TableName}: " + Helpers.Translations.GetTranslation(ownerClass, executionOptionsClass, selectedObjectDefinition.LabelPlural);
          else
            labelText = selectedObjectDefinition.TableName;

          objectNameLabel.Text = labelText;
          describe.SetDataSource(selectedObjectDefinition, selectedObject.DataContainerAlias);
          objectsSplitContainer.Panel2Collapsed = false;
        }
        else if (selectedObjectItem is
                 (PredefinedPackage selectedPsqlPackage,
                   PredefinedPackageFunction selectedPsqlPackageFunction))
        {
          var psqlLabelText = $"{selectedPsqlPackage.Name}.{selectedPsqlPackageFunction.Name}";

          objectNameLabel.Text = psqlLabelText;
          describe.SetDataSource(selectedPsqlPackage, selectedPsqlPackageFunction, selectedObject.DataContainerAlias);
          objectsSplitContainer.Panel2Collapsed = false;
        }
        else if (selectedObjectItem is NativeRoutine selectedNativeRoutine)
        {
          objectNameLabel.Text = selectedNativeRoutine.QualifiedName;
          // The parameters and parent names are loaded for every routine; the pane is shown only
          // when one of them, or a child routine, gives something to describe.
          var selectedParameters = NativeRoutineHelper.ProvideParameters(ownerClass, executionOptionsClass, selectedObject.DataContainerAlias, selectedNativeRoutine);

          // Packages are nodes that hold child routines. We don't show routine parameters
          // for á package, instead we pass the child routines to the describe control.
          (string catalogName, string schemaName) = NativeRoutineHelper.GetParentNames(ownerClass, executionOptionsClass, selectedObject.DataContainerAlias, selectedNativeRoutine);

          var childRoutines = new List<NativeRoutine>();
          // A shown node is usually an ElidedTreeNode whose children are placeholders until it is
          // expanded, so the child routines are read from the real node.
          var selectedNode = treeView.SelectedNode is ElidedTreeNode ? ((ElidedTreeNode)treeView.SelectedNode).RealNode : treeView.SelectedNode;

          if (selectedNode is not null)
          {
            foreach (TreeNode childNode in selectedNode.Nodes)
            {
              // Only children tagged with a NativeRoutine count, such as the routines placed under
              // a package node.
              if (childNode.Tag is KeyValuePair<string, object> nodeKvp && nodeKvp.Value is NativeRoutine childNativeRoutine)
                childRoutines.Add(childNativeRoutine);
            }
          }

          // A routine with no child routines, no parameters and neither catalog nor schema name
          // collapses the pane instead of showing an empty description.
          if (childRoutines.Count > 0 || selectedParameters.Any() || !string.IsNullOrEmpty(catalogName) || !string.IsNullOrEmpty(schemaName))
          {
            // Describe the native routine and its parameters.
            describe.SetDataSource(selectedNativeRoutine, selectedParameters, selectedObject.DataContainerAlias, childRoutines);
            objectsSplitContainer.Panel2Collapsed = false;
          }
          else
          {
            // Nothing to describe when it has no parameters nor parents.
            objectsSplitContainer.Panel2Collapsed = true;
          }
        }
        else if (selectedObjectItem is ObjectGroup selectedObjectGroup)
        {
          // Folder nodes such as Tables or Packages carry an ObjectGroup of their items, so the
          // folder itself can be described.
          objectNameLabel.Text = selectedObjectGroup.Label;
          describe.SetDataSource(selectedObjectGroup);
          objectsSplitContainer.Panel2Collapsed = false;
        }
        else if (selectedObjectItem is DataContainerMetadata selectedDataContainerMetadata)
        {
          // With an alias the label reads as alias, colon and container label; without one it
          // reads as the label alone.
          objectNameLabel.Text = string.IsNullOrEmpty(selectedObject.DataContainerAlias)
            ? selectedDataContainerMetadata.Label
            : selectedObject.DataContainerAlias + ": " + selectedDataContainerMetadata.Label;
          describe.SetDataSource(selectedDataContainerMetadata);
          objectsSplitContainer.Panel2Collapsed = false;
        }
        else if (selectedObjectItem is IDmlObjectSpec selectedDmlObjektSpecification)
        {
          var objectType = selectedDmlObjektSpecification.ObjectType;

          // Only the "view", "procedure" and "function" object types are handled; any other type
          // leaves the label and the pane as they were.
          switch (objectType)
          {
            case "view":

              var connectionManager = DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass);

              // The view is looked up by name through the connection manager, and only the first
              // match is used.
              var foundObject =
                connectionManager.GetObjectMetadata(ownerClass,
                    executionOptionsClass,
                    null,
                    selectedDmlObjektSpecification.Name,
                    "itgenaot012")
                  .FirstOrDefault();

              // FirstOrDefault on an empty result gives a default pair with a null Value, which
              // clears the label and collapses the pane.
              if (foundObject.Value is not null)
              {
                string labelText;

                if (!string.IsNullOrEmpty(foundObject.Value.LabelPlural))
                  labelText =
                    $"{foundObject.Value.TableName}: {Helpers.Translations.GetTranslation(ownerClass, executionOptionsClass, foundObject.Value.LabelPlural)}";
                else
                  labelText = foundObject.Value.TableName;

                objectNameLabel.Text = labelText;
                describe.SetDataSource(foundObject.Value, selectedObject.DataContainerAlias);
                objectsSplitContainer.Panel2Collapsed = false;
              }
              else
              {
                objectNameLabel.Text = null;
                objectsSplitContainer.Panel2Collapsed = true;
              }
              break;

            case "procedure":
            case "function":
              string proofLabelText = selectedDmlObjektSpecification.Name;

              objectNameLabel.Text = proofLabelText;
              describe.SetDataSource(selectedDmlObjektSpecification, selectedObject.DataContainerAlias);
              objectsSplitContainer.Panel2Collapsed = false;
              break;
          }
        }
        else
        {
          // A tagged item of any other type has nothing to describe.
          objectNameLabel.Text = null;
          objectsSplitContainer.Panel2Collapsed = true;
        }
      }
      else
      {
        // No selection or a folder without a usable tag also clears the label and collapses the
        // pane.
        objectNameLabel.Text = null;
        objectsSplitContainer.Panel2Collapsed = true;
      }
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
    }
  }

  private void listView_DoubleClick(object sender, EventArgs e)
  {
    try
    {
      FireObjectSelected();
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
    }
  }

  /// <summary>
  /// Throws when the tree view is missing. Returns null, with a debug trace, when nothing is
  /// selected or when the selected node's Tag is not a KeyValuePair of alias and object, as on
  /// catalog and schema folders. Elided nodes copy the Tag of their real node, so they qualify like
  /// the real ones.
  /// </summary>
  private SelectedObject GetSelectedObject()
  {
    if (treeView == null)
      throw new DraritixSystemException(
        ownerClass,
        executionOptionsClass,
        "itgenaot001", "Missing tree view.");

    SelectedObject retval;

    if (treeView.SelectedNode is not null)
    {
      if (treeView.SelectedNode.Tag is KeyValuePair<string, object> tag)
        retval = new SelectedObject(tag.Key, tag.Value);
      else
      {
        DraritixTrace.WriteLine(
          ownerClass,
          executionOptionsClass,
          "Ignoring selected object node, because it does not meet our definition for a database object.",
          "itgenaot003",
          null,
          null,
          null,
          null,
          LoggingLevel.Debug);

        retval = null;
      }
    }
    else
    {
      DraritixTrace.WriteLine(
        ownerClass,
        executionOptionsClass,
        "Ignoring selected object node, because it is empty.",
        "itgenaot004",
        null,
        null,
        null,
        null,
        LoggingLevel.Debug);

      retval = null;
    }

    return retval;
  }

  /// <summary>
  /// Only a node that GetSelectedObject accepts raises ObjectSelected.
  /// </summary>
  private void FireObjectSelected()
  {
    var selectedObject = GetSelectedObject();

    if (selectedObject is not null)
      OnObjectSelected(selectedObject);
  }

  private void OnObjectSelected(SelectedObject aliasAndObjectDefinition)
  {
    ObjectSelected?.Invoke(this, aliasAndObjectDefinition);
  }

  /// <summary>
  /// Responds to a log on or a metadata change event.
  /// </summary>
  private bool Current_StatusChange(
    object sender,
    StatusChangeEventArgs e)
  {
    try
    {
      if (e.EventType == EventType.LogOnSucceeded)
      {
        if (IsHandleCreated)
        {
          // BeginInvoke posts the bind to the UI thread and needs a window handle, hence the
          // IsHandleCreated check.
          BeginInvoke(
            new Action(
              BindAfterLogOn));
        }
      }
      else if (e.EventType == EventType.ResetDataContainerMetadata && IsHandleCreated)
      {
        // A missing container name means the changed containers are unknown,
        // so the whole tree will be rebuilt.
        string changedContainerName = string.IsNullOrEmpty(e.EventContext?.DataContainerAlias)
          ? e.EventContext?.ProviderName
          : e.EventContext.DataContainerAlias;

        lock (changedDataContainersSync)
        {
          // Setting the set to null records that the whole tree must be rebuilt; the
          // null-conditional Add keeps it null until the next take.
          if (string.IsNullOrEmpty(changedContainerName))
          {
            changedDataContainers = null;
          }
          else
          {
            changedDataContainers?.Add(changedContainerName);
          }
        }

        invalidatedDataContainerList = true;
      }
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
    }

    return true;
  }

  /// <summary>
  /// Binds all available objects to the <see cref="TreeView"/>.
  /// </summary>
  private void Bind()
  {
    try
    {
      GetAvailableObjectsAsync()
       .ContinueWith(
          OnTreeLoaded);
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
    }
  }

  /// <summary>
  /// Document manager to use, it needs a manager.
  /// </summary>
  private IDocumentManager DocumentManager
  {
    get => documentManager;

    set => documentManager = value;
  }

  /// <summary>
  /// Document is currently activated?
  /// </summary>
  private bool ActivatedIntern
  {
    get => _activated;

    set => _activated = value;
  }

  private void describeMenuItem_Click(object sender, EventArgs e)
  {
    try
    {
      var selectedNode = treeView.SelectedNode;

      if (selectedNode is not null)
      {
        if (selectedNode.Tag is KeyValuePair<string, object> tag)
        {
          if (tag.Value is ObjectDefinition objectDefinition)
          {
            var objectName = objectDefinition.GetFullQualifiedName(ownerClass, executionOptionsClass);

            var fullyQualifiedName = string.IsNullOrEmpty(tag.Key)
              ? objectName
              : objectName + "@" + tag.Key;

            // ReSharper disable once UseObjectOrCollectionInitializer
            var describeForm = new DescribeForm();

            describeForm.SetDataSource(ownerClass, executionOptionsClass, null, fullyQualifiedName, true);
            describeForm.Show(this);
          }
          else if (tag.Value is
            (PredefinedPackage predefinedPackage,
              PredefinedPackageFunction predefinedPackageFunction))
          {
            // ReSharper disable once UseObjectOrCollectionInitializer
            var describeForm = new DescribeForm();

            describeForm.SetDataSource(predefinedPackage, predefinedPackageFunction, null);
            describeForm.Show(this);
          }
        }
      }
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
    }
  }

  #region Filter the tree using the toolstrip

  /// <summary>
  /// Semaphore to make sure only one user of <see cref="GetAvailableObjectsAsync"/> is running
  /// at a time.
  /// We must make sure we only have one async object retrieval task running at a time to prevent
  /// deadlocks.
  /// </summary>
  private SemaphoreSlimInstrumented BindingSemaphore(GlobalState state, ExecutionOptions options)
  {
    if (bindingSemaphore != null)
      return bindingSemaphore;

    lock (bindingSemaphoreSync)
    {
      bindingSemaphore ??=
        new SemaphoreSlimInstrumented(
          state,
          options,
          null,
          "Static",
          1,
          1,
          "Editor.AvailableObjects",
          "itgenaot008");
    }

    return bindingSemaphore;
  }

  /// <summary>
  /// Adds the number of child nodes to the text of every folder node.
  /// </summary>
  private static void PutOutEmptyFolders(IEnumerable tree)
  {
    if (tree is null)
      return;

    foreach (TreeNode node in tree)
    {
      if (node.Nodes.Count > 0)
      {
        node.Text = string.Format("{0} ({1})", node.Text, node.Nodes.Count);
        PutOutEmptyFolders(node.Nodes);
      }
    }
  }

  /// <summary>
  /// Assigns the full dotted node names for a whole tree, leaving out the count suffixes
  /// that folders carry in their texts.
  /// </summary>
  private static void AssignNamesFresh(IEnumerable tree, string prefix)
  {
    foreach (TreeNode node in tree)
    {
      // Only nodes with children can carry a count suffix, so leaf texts such as a table name
      // followed by its label in parentheses are kept whole.
      string strippedOwnText = node.Nodes.Count > 0 && TryRemoveDescendantCountFromText(node.Text, out string ownText)
        ? ownText
        : node.Text;

      node.Name = string.IsNullOrEmpty(prefix)
        ? strippedOwnText
        : prefix + "." + strippedOwnText;

      if (node.Nodes.Count > 0)
      {
        AssignNamesFresh(node.Nodes, node.Name);
      }
    }
  }

  /// <summary>
  /// Accepts only a text ending in a space, an opening parenthesis, one or more digits and a
  /// closing parenthesis. "Tables (12)" gives "Tables". "Tables ()" and "ORDERS (Orders)" are
  /// rejected and give a null out value.
  /// </summary>
  private static bool TryRemoveDescendantCountFromText(
    string text,
    [NotNullWhen(true)] out string withoutCount)
  {
    withoutCount = null;

    if (string.IsNullOrEmpty(text) || text[text.Length - 1] != ')')
      return false;

    var openingParenthesisIndex = text.LastIndexOf(" (", StringComparison.Ordinal);

    // The index check rejects empty parentheses: in "Tables ()" the digits would start at 8 but
    // the last one would sit at 7.
    if (openingParenthesisIndex < 0 || openingParenthesisIndex + 2 > text.Length - 2)
      return false;

    for (var characterIndex = openingParenthesisIndex + 2; characterIndex < text.Length - 1; characterIndex++)
    {
      if (!char.IsDigit(text[characterIndex]))
        return false;
    }

    withoutCount = text.Substring(0, openingParenthesisIndex);
    return true;
  }

  /// <summary>
  /// Returns true while no tree is loaded yet; otherwise it filters and returns whether any
  /// top-level node is shown.
  /// </summary>
  private bool SearchTextChanged(string text)
  {
    if (availableObjectsTree is null)
      return true;

    ApplySearchFilter();

    return treeView.Nodes.Count > 0;
  }

  /// <summary>
  /// Shows the available objects that match the search text.
  /// </summary>
  private void ApplySearchFilter()
  {
    List<TreeNode> sourceTree = availableObjectsTree;

    if (sourceTree is null)
      return;

    // Without a search box the text is empty, which shows the whole tree.
    var searchText = searchToolStripBox?.EffectiveText ?? string.Empty;

    // The early return also means the code further down never meets the same source together with
    // the same text.
    if (ReferenceEquals(lastFilteredTreeSource, sourceTree) &&
        string.Equals(lastFilteredText, searchText, StringComparison.OrdinalIgnoreCase))
    {
      // The source tree and the filtering text match the current tree,
      // so reapplying the tree would only duplicate the work already done.
      return;
    }

    // Reuse the previous filtering result when the new text only narrows it down:
    // the tree nodes of a narrower filtering are a subset of a broader one,
    // so matching and cloning only have to run over those nodes.
    List<TreeNode> filterSource;

    // For example, after filtering on "ord", typing "orde" filters the previous result instead of
    // the whole tree. This relies on the previous result keeping the Name of each copied node.
    if (searchText.Length > 0 &&
        lastFilteredTree is not null &&
        ReferenceEquals(lastFilteredTreeSource, sourceTree) &&
        !string.IsNullOrEmpty(lastFilteredText) &&
        searchText.StartsWith(lastFilteredText, StringComparison.OrdinalIgnoreCase))
    {
      filterSource = lastFilteredTree;
    }
    else
    {
      filterSource = sourceTree;
    }

    // Show a wait cursor when a large tree is filtered from scratch
    // or when the previous filtering took long.
    bool showWaitCursor = (searchText.Length == 0 || ReferenceEquals(filterSource, sourceTree)) && totalTreeNodeCount >= TotalNodesWhenLargeTree
                          || lastFilteringMilliseconds >= FilteringProgressThresholdMilliseconds;

    var runFilteringOperationWatch = Stopwatch.StartNew();

    if (showWaitCursor)
    {
      UseWaitCursor = true;
      Cursor.Current = Cursors.WaitCursor;
    }

    try
    {
      List<TreeNode> result;
      int matchedNodeCount = 0;

      // An empty text shows the source tree itself, without copying.
      if (searchText.Length == 0)
      {
        result = sourceTree;
      }
      else
      {
        result = new List<TreeNode>(filterSource.Count);

        foreach (TreeNode node in filterSource)
        {
          TreeNode filteredNode = FilterNode(node, searchText, ref matchedNodeCount);

          if (filteredNode is not null)
            result.Add(filteredNode);
        }
      }

      // When only the source tree changed under the same text, merge into the
      // shown nodes so their expanded state is kept.
      bool isIncrementalChange = lastFilteredTree is not null &&
                                 string.Equals(lastFilteredText, searchText, StringComparison.OrdinalIgnoreCase);

      // BeginUpdate and EndUpdate bracket the changes, and the finally block makes sure EndUpdate
      // runs even when a step throws.
      treeView.BeginUpdate();

      try
      {
        if (isIncrementalChange)
        {
          ApplyTreeIncremental(treeView.Nodes, result);
        }
        else
        {
          // A full replacement wraps each top node in an ElidedTreeNode, so only the top level is
          // created now.
          treeView.Nodes.Clear();
          treeView.Nodes.AddRange(result.Select(node => (TreeNode)new ElidedTreeNode(node)).ToArray());
        }

        // Only expand at auto complete search operations.
        if (searchText.Length > 0 &&
            matchedNodeCount <= NodeCountBatchForTranslations)
        {
          treeView.ExpandAll();
        }
      }
      finally
      {
        treeView.EndUpdate();
      }

      // Recorded only after the tree was updated, so a failing update leaves the previous cache in
      // place.
      lastFilteredTree = result;
      lastFilteredTreeSource = sourceTree;
      lastFilteredText = searchText;

      // Update result count.
      if (searchResultCountToolStripLabel is not null)
      {
        // Without a search text the label shows the total object count; with a text it shows the
        // count of tagged nodes in the result next to the total.
        if (searchText.Length == 0)
        {
          searchResultCountToolStripLabel.Text = StringifyFormat.FormatSafe(
            DataContext.Current.Translations.fenladex_objects_count_par1,
            totalNodeCount);
        }
        else
        {
          searchResultCountToolStripLabel.Text = StringifyFormat.FormatSafe(
            DataContext.Current.Translations.fenladex_objects_count_shown_par2,
            CountNodes(result),
            totalNodeCount);
        }
      }
    }
    finally
    {
      // The time is taken in finally, so a failing run still sets the threshold for the next wait
      // cursor.
      lastFilteringMilliseconds = runFilteringOperationWatch.ElapsedMilliseconds;

      if (showWaitCursor)
      {
        UseWaitCursor = false;
        Cursor.Current = Cursors.Default;
      }
    }
  }

  /// <summary>
  /// Creates the child nodes of an elided node when it is expanded for the first time.
  /// </summary>
  private void treeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
  {
    try
    {
      var elidedNode = e.Node as ElidedTreeNode;

      if (elidedNode is null || elidedNode.ChildrenMaterialized)
        return;

      elidedNode.ChildrenMaterialized = true;

      TreeNode[] childNodes = elidedNode.RealNode.Nodes
        .Cast<TreeNode>()
        .Select(node => (TreeNode)new ElidedTreeNode(node))
        .ToArray();

      treeView.BeginUpdate();

      try
      {
        elidedNode.Nodes.Clear();
        elidedNode.Nodes.AddRange(childNodes);
      }
      finally
      {
        treeView.EndUpdate();
      }
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
    }
  }

  /// <summary>
  /// Merges the wanted nodes into the shown nodes, reusing shown nodes with the same name
  /// so their expanded state is kept. Falls back to a full replacement when the shown
  /// nodes can not be reused in order.
  /// </summary>
  private static void ApplyTreeIncremental(TreeNodeCollection shownNodes, IReadOnlyList<TreeNode> wantedNodes)
  {
    // Equal names queue up in shown order, so duplicates are paired with wanted nodes first come,
    // first served.
    var shownNodesByName = new Dictionary<string, Queue<ElidedTreeNode>>(shownNodes.Count, StringComparer.Ordinal);
    bool allElided = true;

    foreach (TreeNode shownNode in shownNodes)
    {
      if (shownNode is not ElidedTreeNode elidedShownNode)
      {
        allElided = false;
        break;
      }

      if (!shownNodesByName.TryGetValue(elidedShownNode.Name, out var sameNameNodes))
      {
        sameNameNodes = new Queue<ElidedTreeNode>(1);
        shownNodesByName.Add(elidedShownNode.Name, sameNameNodes);
      }

      sameNameNodes.Enqueue(elidedShownNode);
    }

    var reusedNodes = new ElidedTreeNode[wantedNodes.Count];
    var keptNodes = new HashSet<TreeNode>();
    int previousIndex = -1;
    bool inOrder = true;

    for (int wantedIndex = 0; allElided && wantedIndex < wantedNodes.Count; wantedIndex++)
    {
      if (shownNodesByName.TryGetValue(wantedNodes[wantedIndex].Name, out var candidates) && candidates.Count > 0)
      {
        ElidedTreeNode candidate = candidates.Dequeue();

        // inOrder stays true only while every reused node sits further down than the previous one;
        // inserting at the wanted index depends on that order.
        inOrder &= candidate.Index > previousIndex;
        previousIndex = candidate.Index;
        reusedNodes[wantedIndex] = candidate;
        keptNodes.Add(candidate);
      }
    }

    int nodesToRemove = shownNodes.Count - keptNodes.Count;

    if (!allElided || !inOrder || keptNodes.Count == 0 || nodesToRemove > keptNodes.Count)
    {
      shownNodes.Clear();
      shownNodes.AddRange(wantedNodes.Select(node => (TreeNode)new ElidedTreeNode(node)).ToArray());
      return;
    }

    // Removing from the end keeps the indexes of the nodes still to be checked valid.
    for (int shownIndex = shownNodes.Count - 1; shownIndex >= 0 && nodesToRemove > 0; shownIndex--)
    {
      if (!keptNodes.Contains(shownNodes[shownIndex]))
      {
        shownNodes.RemoveAt(shownIndex);
        nodesToRemove--;
      }
    }

    // After the removals only the reused nodes are left, in wanted order, so inserting each new
    // node at its wanted index puts every node in its final place.
    for (int wantedIndex = 0; wantedIndex < wantedNodes.Count; wantedIndex++)
    {
      ElidedTreeNode reusedNode = reusedNodes[wantedIndex];

      if (reusedNode is null)
      {
        shownNodes.Insert(wantedIndex, new ElidedTreeNode(wantedNodes[wantedIndex]));
      }
      else
      {
        UpdateElidedNode(reusedNode, wantedNodes[wantedIndex]);
      }
    }
  }

  /// <summary>
  /// Points a shown node to a new source node and takes over its changed properties.
  /// </summary>
  private static void UpdateElidedNode(ElidedTreeNode shownNode, TreeNode sourceNode)
  {
    shownNode.RealNode = sourceNode;
    shownNode.Tag = sourceNode.Tag;
    shownNode.ToolTipText = sourceNode.ToolTipText;

    if (!string.Equals(shownNode.Text, sourceNode.Text, StringComparison.Ordinal))
    {
      shownNode.Text = sourceNode.Text;
    }

    if (shownNode.ImageIndex != sourceNode.ImageIndex)
    {
      shownNode.ImageIndex = sourceNode.ImageIndex;
    }

    if (shownNode.SelectedImageIndex != sourceNode.SelectedImageIndex)
    {
      shownNode.SelectedImageIndex = sourceNode.SelectedImageIndex;
    }

    if (shownNode.ChildrenMaterialized)
    {
      ApplyTreeIncremental(shownNode.Nodes, sourceNode.Nodes.Cast<TreeNode>().ToArray());
      return;
    }

    if (sourceNode.Nodes.Count > 0 && shownNode.Nodes.Count == 0)
    {
      // Placeholder so the node can be expanded.
      shownNode.Nodes.Add(new TreeNode());
      return;
    }

    if (sourceNode.Nodes.Count == 0 && shownNode.Nodes.Count > 0)
    {
      shownNode.Nodes.Clear();
    }
  }

  /// <summary>
  /// Returns a copy of the node restricted to the parts whose name matches the search text,
  /// or null when nothing matches.
  /// </summary>
  private static TreeNode FilterNode(TreeNode node, string searchText, ref int matchedNodeCount)
  {
    if (node.Name.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0)
    {
      matchedNodeCount += TotalNodesCount(node);
      return (TreeNode)node.Clone();
    }

    List<TreeNode> matchingChildren = null;

    foreach (TreeNode childNode in node.Nodes)
    {
      TreeNode filteredChild = FilterNode(childNode, searchText, ref matchedNodeCount);

      if (filteredChild is not null)
      {
        matchingChildren ??= new List<TreeNode>(node.Nodes.Count);
        matchingChildren.Add(filteredChild);
      }
    }

    if (matchingChildren is null)
      return null;

    // An ancestor kept only for its matching children counts as one matched node of its own.
    matchedNodeCount += 1;

    return new TreeNode(
      TryRemoveDescendantCountFromText(node.Text, out string ownText)
        ? StringifyFormat.FormatSafe("{0} ({1})", ownText, matchingChildren.Count)
        : node.Text,
      node.ImageIndex,
      node.SelectedImageIndex,
      matchingChildren.ToArray())
    {
      Name = node.Name,
      Tag = node.Tag,
      ToolTipText = node.ToolTipText
    };
  }

  /// <summary>
  /// Counts the nodes that represent an object.
  /// </summary>
  private static int CountNodes(IEnumerable tree)
  {
    int count = 0;

    foreach (TreeNode node in tree)
    {
      if (node.Tag != null)
        count++;

      if (node.Nodes.Count > 0)
        count += CountNodes(node.Nodes);
    }

    return count;
  }

  /// <summary>
  /// Counts a node and all its descendants.
  /// </summary>
  private static int TotalNodesCount(TreeNode node)
  {
    int count = 1;

    foreach (TreeNode childNode in node.Nodes)
    {
      count += TotalNodesCount(childNode);
    }

    return count;
  }

  /// <summary>
  /// Rebuilds only the branches of the changed data containers, keeping the other branches.
  /// Returns false when the whole tree must be rebuilt instead.
  /// </summary>
  private bool TryRebuildChangedDataContainerBranches(
    GlobalState state,
    ExecutionOptions options,
    DatabaseMetadata databaseMetadata,
    IReadOnlyCollection<string> changedDataContainers,
    int runId)
  {
    List<TreeNode> currentTree = availableObjectsTree;

    if (currentTree is null || descriptionI18nPreCooked is null)
      return TraceFullRebuild(
        state,
        options,
        "there is no tree yet");

    ConnectionManager connectionManager = DataContext.Current.GetConnectionManager(state, options);

    if (databaseMetadata is null)
      return TraceFullRebuild(
        state,
        options,
        "the session has no metadata");

    int totalDataContainerNodes = databaseMetadata.Count;

    // The data container branches lead the tree; the tree-wide branches follow them.
    int dataContainerBranchCount = 0;

    // Counts the leading top nodes that stand for a data container. The tree-wide branches that
    // follow them carry other tags or no tag at all.
    while (dataContainerBranchCount < currentTree.Count &&
           currentTree[dataContainerBranchCount].Tag is KeyValuePair<string, object> existingTag &&
           existingTag.Value is DataContainerMetadata)
    {
      dataContainerBranchCount++;
    }

    // With fewer than two data containers, BuildDataContainerBranch creates no container node, so
    // there is no per-container branch to replace.
    if (totalDataContainerNodes < 2 ||
        dataContainerBranchCount == 0)
      return TraceFullRebuild(
        state,
        options,
        string.Format(
          "the tree does not hold a branch per data container ({0:N0} data containers, {1:N0} branches)",
          totalDataContainerNodes,
          dataContainerBranchCount));

    HashSet<string> changed = new(changedDataContainers, StringComparer.OrdinalIgnoreCase);

    // Changes in a DataDictionaryProvider container also alter the tree-wide functions, procedures
    // and views, so those branches must be rebuilt too.
    bool tree_wide_ddp_changed = databaseMetadata.DataContainersInDisplayOrder
      .Any(kvp => changed.Contains(kvp.Key) && kvp.Value.OriginatingProvider is DataDictionaryProvider);

    Dictionary<string, TreeNode> previousBranchesBySource = new(StringComparer.OrdinalIgnoreCase);

    // A container node's Name equals its data container key, because AssignNamesFresh starts with
    // no prefix and strips the count suffix.
    foreach (TreeNode existingNode in currentTree.Take(dataContainerBranchCount))
      previousBranchesBySource[existingNode.Name] = existingNode;

    List<TreeNode> newTree = new(currentTree.Count + 1);
    List<string> refetchedSources = [];
    int dataContainersTotal = 0;

    // Only containers that are still visible are put into the new tree, in display order; branches
    // of containers that are gone or hidden are dropped.
    foreach (KeyValuePair<string, DataContainerMetadata> dataContainerKvp in
             databaseMetadata.DataContainersInDisplayOrder.Where(kvp => kvp.Value.Visible))
    {
      dataContainersTotal++;

      // Reusing the same node instance lets ApplySearchFilter and ApplyTreeIncremental keep the
      // shown state of this branch.
      if (!changed.Contains(dataContainerKvp.Key) &&
          previousBranchesBySource.TryGetValue(dataContainerKvp.Key, out TreeNode unchangedBranch))
      {
        newTree.Add(unchangedBranch);
        continue;
      }

      // Build this one data container branch with the full providers
      // and routine caches, because its metadata has changed.
      List<TreeNode> refetchedBranch = new(1);
      int branchI18nCount = 0;

      BuildDataContainerBranch(
        state,
        options,
        connectionManager,
        dataContainerKvp,
        totalDataContainerNodes,
        refetchedBranch,
        ref branchI18nCount);

      // Anything other than exactly one container node falls back to a full rebuild.
      if (refetchedBranch.Count != 1)
      {
        return TraceFullRebuild(
          state,
          options,
          string.Format(
            "the data container '{0}' did not make one branch but {1:N0}", dataContainerKvp.Key,
            refetchedBranch.Count));
      }

      // The new branch gets the same count suffixes and dotted names that a full build would give
      // it.
      PutOutEmptyFolders(refetchedBranch);
      AssignNamesFresh(refetchedBranch, null);

      newTree.Add(refetchedBranch[0]);
      refetchedSources.Add(dataContainerKvp.Key);

      // The total is at least the number of branches done so far, so the bar never runs past its
      // maximum when more containers are rebuilt than were reported as changed.
      ShowAvailableObjectsFilterProgress(
        runId,
        refetchedSources.Count,
        Math.Max(refetchedSources.Count, changed.Count));
    }

    // A tree-wide DDP change can put new objects at the top of the tree.
    if (tree_wide_ddp_changed)
    {
      List<TreeNode> treeWideBranch = [];
      int treeWideI18nCount = 0;

      ReportFilteringProgress(
        runId,
        DataContext.Current.Translations.fenladex_querytool_objects_adding_tree_wide,
        DataContext.Current.Translations.fenladex_querytool_objects_adding_tree_wide,
        0,
        0);

      BuildTreeWideBranch(state, options, connectionManager, treeWideBranch, ref treeWideI18nCount);

      PutOutEmptyFolders(treeWideBranch);
      AssignNamesFresh(treeWideBranch, null);

      newTree.AddRange(treeWideBranch);
    }
    else
    {
      // Keep the tree-wide branches as they were, unchanged instances included.
      newTree.AddRange(currentTree.Skip(dataContainerBranchCount));
    }

    // The new list reference makes ApplySearchFilter treat this as a new source, so under
    // unchanged search text it merges into the shown nodes.
    availableObjectsTree = newTree;
    totalTreeNodeCount = newTree.Sum(m => TotalNodesCount(m));
    totalNodeCount = CountNodes(newTree);

    if (searchToolStripBox is not null)
      searchToolStripBox.ItemCount = totalNodeCount;

    ShowFilterResultCountOnLabel(runId);

    ApplySearchFilter();

    string treeWideText = tree_wide_ddp_changed ? " and the objects at the top of the tree" : string.Empty;

    DraritixTrace.WriteLine(
      state,
      options,
      string.Format(
        "Put back the objects of {0:N0} of {1:N0} data containers{2}, whose metadata changed: {3}.", refetchedSources.Count,
        dataContainersTotal, treeWideText, string.Join(", ", refetchedSources)),
      "itgenaot010",
      null,
      null,
      null,
      refetchedSources.Count,
      LoggingLevel.Debug);

    return true;
  }

  /// <summary>
  /// Always returns false, so callers can write return TraceFullRebuild(...) to decline a partial
  /// rebuild.
  /// </summary>
  private static bool TraceFullRebuild(
    GlobalState state,
    ExecutionOptions options,
    string reason)
  {
    DraritixTrace.WriteLine(
      state,
      options,
      $"Built the whole tree of the available objects, since {reason}.",
      "itgenaot011",
      null,
      null,
      null,
      null,
      LoggingLevel.Debug);

    return false;
  }

  /// <summary>
  /// Builds the complete source tree from the metadata: one branch per visible data container, then
  /// the tree-wide branches, then count suffixes and names. It works only on new TreeNode objects
  /// that are not yet attached to the TreeView, which lets GetAvailableObjectsAsync run it through
  /// Task.Run. Null metadata yields an empty list.
  /// </summary>
  private List<TreeNode> ProvideAvailableObjects(
    GlobalState state,
    ExecutionOptions options,
    DatabaseMetadata databaseMetadataResultSet,
    int runId)
  {
    ConnectionManager connectionManager = DataContext.Current.GetConnectionManager(state, options);

    List<TreeNode> retval = new(databaseMetadataResultSet?.ObjectCount ?? 0);

    if (databaseMetadataResultSet is not null)
    {
      int totalDataContainerNodes = databaseMetadataResultSet.Count();
      int translationCountTop = 0;

      // This map is used only for labels longer than 1,000 characters. GetDescriptionI18n replaces
      // these placeholders itself and can skip a translation call when none are left.
      descriptionI18nPreCooked = new(20)
      {
        {
          "{res:fenladex_documentation}", DataContext.Current.Translations.fenladex_documentation
        },
        {
          "{res:fenladex_colon_as_separator}", DataContext.Current.Translations.fenladex_colon_as_separator
        },
        {
          "{res:fenladex_example}", DataContext.Current.Translations.fenladex_example
        },
        {
          "{res:fenladex_valid_flag}", DataContext.Current.Translations.fenladex_valid_flag
        },
        {
          "{res:fenladex_date_created}", DataContext.Current.Translations.fenladex_date_created
        },
        {
          "{res:fenladex_date_last_updated}", DataContext.Current.Translations.fenladex_date_last_updated
        },
        {
          "{res:fenladex_estimated_number_of_rows}", DataContext.Current.Translations.fenladex_estimated_number_of_rows
        },
        {
          "{res:fenladex_select_flag}", DataContext.Current.Translations.fenladex_select_flag
        },
        {
          "{res:fenladex_insert_flag}", DataContext.Current.Translations.fenladex_insert_flag
        },
        {
          "{res:fenladex_update_flag}", DataContext.Current.Translations.fenladex_update_flag
        },
        {
          "{res:fenladex_delete_flag}", DataContext.Current.Translations.fenladex_delete_flag
        },
        {
          "{res:fenladex_client_side_cacheable}", DataContext.Current.Translations.fenladex_client_side_cacheable
        },
        {
          "{res:fenladex_webhook_topic}", DataContext.Current.Translations.fenladex_webhook_topic
        },
        {
          "{res:fenladex_webhook_key_field}", DataContext.Current.Translations.fenladex_webhook_key_field
        },
        {
          "{res:fenladex_parameters_supported}", DataContext.Current.Translations.fenladex_parameters_supported
        },
        {
          "{res:fenladex_required}", DataContext.Current.Translations.fenladex_required
        },
        {
          "{res:fenladex_database_data_type}", DataContext.Current.Translations.fenladex_database_data_type
        },
        {
          "{res:fenladex_optional}", DataContext.Current.Translations.fenladex_optional
        },
        {
          "{res:fenladex_default_value}", DataContext.Current.Translations.fenladex_default_value
        }
      };

      var dataContainers = databaseMetadataResultSet.DataContainersInDisplayOrder
        .Where(m => m.Value.Visible)
        .ToList();

      for (var currentDataContainer = 0; currentDataContainer < dataContainers.Count; currentDataContainer++)
      {
        // On cancellation the partial list is returned; GetAvailableObjectsAsync checks the token
        // again and discards it.
        if (options!.CancellationToken.IsCancellationRequested)
          return retval;

        BuildDataContainerBranch(
          state,
          options,
          connectionManager,
          dataContainers[currentDataContainer],
          totalDataContainerNodes,
          retval,
          ref translationCountTop);

        ShowAvailableObjectsFilterProgress(
          runId,
          currentDataContainer + 1,
          dataContainers.Count);
      }

      ReportFilteringProgress(
        runId,
        DataContext.Current.Translations.fenladex_querytool_objects_adding_tree_wide,
        DataContext.Current.Translations.fenladex_querytool_objects_adding_tree_wide,
        0,
        0);

      BuildTreeWideBranch(state, options, connectionManager, retval, ref translationCountTop);

      DraritixTrace.WriteLine(
        state,
        options,
        string.Format(
          "Available object binding raised {0:N0} translation actions.",
          translationCountTop),
        "itgenaot005",
        null,
        null,
        null,
        translationCountTop,
        LoggingLevel.Debug);
    }

    PutOutEmptyFolders(retval);
    AssignNamesFresh(retval, null);

    return retval;
  }

  /// <summary>
  /// Adds one data container's nodes to branchNodes. With more than one container everything sits
  /// below a single container node. Below that come catalog and schema folders (only where names
  /// vary), a Tables folder, a Packages folder for native routines and, with the Draritix SQL
  /// engine, a PL/SQL packages folder. translationCountTop adds up the translation calls made.
  /// </summary>
  private void BuildDataContainerBranch(
    GlobalState state,
    ExecutionOptions options,
    ConnectionManager connectionManager,
    KeyValuePair<string, DataContainerMetadata> dataContainerKvp,
    int totalDataContainerNodes,
    List<TreeNode> branchNodes,
    ref int translationCountTop)
  {
    // A data container renamed with an alias is known under its alias name in the query tool.
    string nodeKey = dataContainerKvp.Value.OriginatingProvider is IConnectionDataProvider connectionDataProvider
      ? connectionDataProvider.DataContainerAlias
      : dataContainerKvp.Key;

    TreeNode dataContainerNode;

    // When there is only one data container, there is no need for another node level.
    // In that case the branch nodes below are appended directly to the tree.
    if (totalDataContainerNodes > 1)
    {
      dataContainerNode = new TreeNode(dataContainerKvp.Key, CDataContainer, CDataContainer)
      {
        ToolTipText = DataContext.Current.Translations.fenladex_data_container,
        Tag = new KeyValuePair<string, object>(nodeKey, dataContainerKvp.Value)
      };

      branchNodes.Add(dataContainerNode);
    }
    else
      dataContainerNode = null;

    // Native routines are loaded only without the Draritix SQL engine; with the engine the
    // container's PL/SQL packages are shown further down instead.
    NativeRoutine[] nativeRoutinesArr =
      connectionManager.RequireDraritixSqlEngine
        ? []
        : dataContainerKvp.Value.OriginatingProvider
          .GetNativeRoutines(state, options)
          .ToArray();

    var nativeRoutinesPerCatalogAndSchema =
      nativeRoutinesArr.ToLookup(
        routine => (routine.CatalogName, routine.SchemaName));

    // Objects are grouped by catalog and schema and sorted by table name within each group.
    var objectDefinitionsPerCatalogAndSchema =
      dataContainerKvp.Value
        .GroupBy(
          objectKvp => (objectKvp.Value.CatalogName, objectKvp.Value.SchemaName))
        .ToDictionary(
          group => group.Key,
          group => group
            .OrderBy(objectKvp => objectKvp.Value.TableName)
            .ToArray());

    // Build the per catalog per schema per data container nodes.

    var catalogNameSchemaNames =
      objectDefinitionsPerCatalogAndSchema.Keys // Catalogs and schemas with metadata but ...
        .Concat(nativeRoutinesPerCatalogAndSchema.Select(group => group.Key)) // Catalogs and schemas with native routines but ...
        .Distinct() // Catalogs and schema combinations could occur double.
        .GroupBy(key => key.Item1) // Catalog name groups with a list of schema names.
        .OrderBy(group => group.Key)
        .Select(
          group => new
          {
            CatalogName = group.Key,
            SchemaNames = group
              .Select(key => key.Item2)
              .Distinct()
              .OrderBy(schemaName => schemaName)
              .ToArray()
          })
        .ToArray();

    int totalCatalogNames = catalogNameSchemaNames.Count();

    const string customSchemaName = "Custom";
    PredefinedPackages psqlPackages;

    foreach (var catalogNameSchemaName in catalogNameSchemaNames)
    {
      TreeNode catalogNode;

      // A catalog folder appears only for a named catalog when the container has more than one
      // catalog; otherwise its content goes one level up.
      if (!string.IsNullOrEmpty(catalogNameSchemaName.CatalogName) && totalCatalogNames > 1)
      {
        catalogNode = new TreeNode(catalogNameSchemaName.CatalogName, CCatalogImage, CCatalogImage)
        {
          ToolTipText = DataContext.Current.Translations.fenladex_catalog
        };

        if (dataContainerNode is not null)
          dataContainerNode.Nodes.Add(catalogNode);
        else
          branchNodes.Add(catalogNode);
      }
      else
        catalogNode = null;

      var schemaCount = catalogNameSchemaName.SchemaNames.Count();

      foreach (var schemaName in catalogNameSchemaName.SchemaNames)
      {
        // A Custom schema is meant for DDP filter parameter specific user objects and should not appear in the query tool.
        if (dataContainerKvp.Value.OriginatingProvider is DataDictionaryProvider &&
            schemaName == customSchemaName)
          continue;

        TreeNode schemaNode;

        // A schema folder appears only for a named schema when its catalog has more than one
        // schema.
        if (!string.IsNullOrEmpty(schemaName) && schemaCount > 1)
        {
          schemaNode = new TreeNode(schemaName, CSchemaImage, CSchemaImage)
          {
            ToolTipText = DataContext.Current.Translations.fenladex_schema
          };

          var schemaParentNode = catalogNode ?? dataContainerNode;

          if (schemaParentNode is not null)
            schemaParentNode.Nodes.Add(schemaNode);
          else
            branchNodes.Add(schemaNode);
        }
        else
          schemaNode = null;

        if (!objectDefinitionsPerCatalogAndSchema.TryGetValue(
          (catalogNameSchemaName.CatalogName, schemaName),
            out var objectsInCatalogNameAndSchemaName))
        {
          objectsInCatalogNameAndSchemaName =
            Array.Empty<KeyValuePair<string, ObjectDefinition>>();
        }

        TreeNode tablesNode;

        // The Tables folder carries an ObjectGroup of its objects, so selecting the folder
        // describes them as a group.
        if (objectsInCatalogNameAndSchemaName.Any())
        {
          tablesNode = new TreeNode(DataContext.Current.Translations.fenladex_tables, CTableImage, CTableImage)
          {
            Tag = new KeyValuePair<string, object>(nodeKey,
              new ObjectGroup(DataContext.Current.Translations.fenladex_tables, objectsInCatalogNameAndSchemaName.Select(objectKvp => objectKvp.Value)))
          };

          var tablesParentNode = schemaNode ?? catalogNode ?? dataContainerNode;

          if (tablesParentNode is not null)
            tablesParentNode.Nodes.Add(tablesNode);
          else
            branchNodes.Add(tablesNode);
        }
        else
          tablesNode = null;

        foreach (var pair in objectsInCatalogNameAndSchemaName)
        {
          string labelI18nText;

          // A table with a plural label is shown as its table name followed by the translated
          // label in parentheses.
          if (!string.IsNullOrEmpty(pair.Value.LabelPlural))
          {
            labelI18nText = GetDescriptionI18n(pair.Value.LabelPlural, out var translationCount);
            labelI18nText = $"{pair.Value.TableName} ({labelI18nText})";

            // Interlocked.Add is used to update the shared translation counter.
            Interlocked.Add(ref translationCountTop, translationCount);
          }
          else
            labelI18nText = pair.Value.TableName;

          // Note that the same table name might occur in different catalogs and schemas.
          var childTreeNode = new TreeNode(labelI18nText);
          childTreeNode.Tag = new KeyValuePair<string, object>(nodeKey, pair.Value);

          // The table type picks the image; an unknown type shows the unknown-object image.
          switch (pair.Value.TableType)
          {
            case "table":
            case "system table":
            case "base table":
              childTreeNode.SelectedImageIndex = childTreeNode.ImageIndex = CTableImage;
              break;

            case "tablefunction":
              childTreeNode.SelectedImageIndex = childTreeNode.ImageIndex = CTableFunction;
              break;

            case "view":
            case "system view":
            case "base view":
              childTreeNode.SelectedImageIndex = childTreeNode.ImageIndex = CViewImage;
              break;

            case "trigger":
              childTreeNode.SelectedImageIndex = childTreeNode.ImageIndex = CTriggerImage;
              break;

            case "function":
              childTreeNode.SelectedImageIndex = childTreeNode.ImageIndex = CFunctionImage;
              break;

            case "procedure":
              childTreeNode.SelectedImageIndex = childTreeNode.ImageIndex = CProcedureImage;
              break;

            case "package":
              childTreeNode.SelectedImageIndex = childTreeNode.ImageIndex = CPackageImage;
              break;

            case "tableorviewsynonym":
              childTreeNode.SelectedImageIndex = childTreeNode.ImageIndex = CTableOrViewSynonym;
              break;

            default:
              childTreeNode.SelectedImageIndex = childTreeNode.ImageIndex = CNoNodeImage;
              break;
          }

          var shortDescription = pair.Value.ToolTipText();

          if (!string.IsNullOrEmpty(shortDescription))
          {
            childTreeNode.ToolTipText = GetDescriptionI18n(shortDescription, out var translationCount);
            Interlocked.Add(ref translationCountTop, translationCount);
          }

          // Each object goes under the nearest folder that exists; without any folder it becomes a
          // top-level node.
          var parentNode = tablesNode ?? schemaNode ?? catalogNode ?? dataContainerNode;

          if (parentNode is not null)
            parentNode.Nodes.Add(childTreeNode);
          else
            branchNodes.Add(childTreeNode);
        }

        // A lookup returns an empty sequence for a missing key, so schemas without routines get no
        // Packages folder.
        var nativeRoutines = nativeRoutinesPerCatalogAndSchema[(catalogNameSchemaName.CatalogName, schemaName)].ToArray();

        if (nativeRoutines.Length != 0)
        {
          var packagesNode = new TreeNode(DataContext.Current.Translations.fenladex_packages, CPackages, CPackages)
          {
            Tag = new KeyValuePair<string, object>(nodeKey, new ObjectGroup(DataContext.Current.Translations.fenladex_packages, nativeRoutines))
          };

          var parentNode = schemaNode ?? catalogNode ?? dataContainerNode;

          if (parentNode is not null)
            parentNode.Nodes.Add(packagesNode);
          else
            branchNodes.Add(packagesNode);

          // Package nodes by name, case-insensitive, so routines can be placed under the package
          // they belong to.
          var packages = new Dictionary<string, TreeNode>(StringComparer.OrdinalIgnoreCase);

          foreach (var package in nativeRoutines.Where(routine => routine.ObjectType == "package").OrderBy(routine => routine.Name))
          {
            var packageNode = new TreeNode(package.Name)
            {
              Tag = new KeyValuePair<string, object>(nodeKey, package)
            };
            packageNode.SelectedImageIndex = packageNode.ImageIndex = CPackageImage;
            packagesNode.Nodes.Add(packageNode);

            packages[package.Name] = packageNode;
          }

          // Routines are grouped by package and name. For example, two routines named GET in
          // package PKG become "GET (1)" and "GET (2)"; a routine whose name occurs once keeps it
          // unchanged.
          foreach (var nr in nativeRoutines.Where(routine => routine.ObjectType != "package")
                     .ToLookup(
                       routine => routine.PackageName + "." + routine.Name,
                       StringComparer.OrdinalIgnoreCase)
                     .OrderBy(
                       group => group.Key,
                       StringComparer.OrdinalIgnoreCase))
          {
            var uniqueObject = nr.Count() > 1;
            var objectOrdinal = 0;

            foreach (var native in nr)
            {
              objectOrdinal++;

              string postfixedName;

              if (uniqueObject)
                postfixedName = $"{native.Name} ({objectOrdinal})";
              else
                postfixedName = native.Name;

              var childTreeNode = new TreeNode(postfixedName)
              {
                Tag = new KeyValuePair<string, object>(nodeKey, native)
              };

              if (native.ObjectType == "function")
              {
                childTreeNode.SelectedImageIndex = childTreeNode.ImageIndex = CFunctionImage;
              }
              else
              {
                childTreeNode.SelectedImageIndex = childTreeNode.ImageIndex = CProcedureImage;
              }

              // A routine without a package, or whose package has no node, is placed directly
              // under the Packages folder.
              if (!string.IsNullOrEmpty(native.PackageName) &&
                  packages.TryGetValue(native.PackageName, out var parentNativeNode))
              {
                parentNativeNode.Nodes.Add(childTreeNode);
              }
              else
              {
                packagesNode.Nodes.Add(childTreeNode);
              }
            }
          }
        }
      }
    }

    // PL/SQL packages.

    var isDraritixSqlEngine = connectionManager.RequireDraritixSqlEngine;

    if (isDraritixSqlEngine)
    {
      psqlPackages = dataContainerKvp.Value.OriginatingProvider.GetPsqlPackages(state, options, null);
    }
    else
    {
      psqlPackages = null;
    }

    if (psqlPackages is not null && psqlPackages.Any())
    {
      var psqlPackagesNode =
        new TreeNode(DataContext.Current.Translations.fenladex_psql_packages)
        {
          Tag =
            new KeyValuePair<string, object>(nodeKey,
              new ObjectGroup(DataContext.Current.Translations.fenladex_psql_packages, psqlPackages.Values))
        };

      psqlPackagesNode.SelectedImageIndex =
        psqlPackagesNode.ImageIndex =
          CPackages;

      // The PL/SQL packages folder goes under the container node, or to the top level when there
      // is none, and never into a catalog or schema folder.
      var psqlPackagesParentNode =
        dataContainerNode;

      if (psqlPackagesParentNode is not null)
        psqlPackagesParentNode.Nodes.Add(psqlPackagesNode);
      else
        branchNodes.Add(psqlPackagesNode);

      foreach (var psqlPackage in psqlPackages.Values
                 .OrderBy(
                   package => package.Name))
      {
        string psqlLabelI18nText;

        // Descriptions are translated, joined into one line and cut to 128 characters before they
        // are put into the node text.
        if (!string.IsNullOrEmpty(psqlPackage.Description))
        {
          var description = Helpers.Translations.GetTranslation(state, options, psqlPackage.Description);

          if (!string.IsNullOrEmpty(description))
            description = description.ReplaceLineEndings2(" ").TruncateWithEllipsis(128);

          psqlLabelI18nText =
            $"{psqlPackage.Name} ({description})";
        }
        else
          psqlLabelI18nText = psqlPackage.Name;

        string descriptionText;

        // The translated documentation becomes the tooltip, after GetDescriptionI18n has resolved
        // its placeholders.
        if (!string.IsNullOrEmpty(psqlPackage.Documentation))
        {
          descriptionText =
            Helpers.Translations.GetTranslation(state, options, psqlPackage.Documentation);
        }
        else
          descriptionText = null;

        // Note that the same table name might occur in different catalogs and schemas.
        var psqlPackageNode = new TreeNode(psqlLabelI18nText);

        psqlPackageNode.Tag =
          new KeyValuePair<string, object>(nodeKey, psqlPackage);

        psqlPackageNode.SelectedImageIndex =
          psqlPackageNode.ImageIndex =
            CPackageImage;

        if (!string.IsNullOrEmpty(descriptionText))
        {
          psqlPackageNode.ToolTipText =
            GetDescriptionI18n(descriptionText, out var translationCount);

          Interlocked.Add(ref translationCountTop, translationCount);
        }

        psqlPackagesNode.Nodes.Add(psqlPackageNode);

        foreach (var psqlPackageFunction in psqlPackage.Functions.Values
                   .OrderBy(
                     function => function.Name))
        {
          if (!psqlPackage.Functions.Any())
            continue;

          string psqlFunctionLabelI18nText;

          if (!string.IsNullOrEmpty(psqlPackageFunction.Description))
          {
            var description =
              Helpers.Translations.GetTranslation(state, options, psqlPackageFunction.Description);

            if (!string.IsNullOrEmpty(description))
              description = description.ReplaceLineEndings2(" ").TruncateWithEllipsis(128);

            psqlFunctionLabelI18nText =
              $"{psqlPackageFunction.Name} ({description})";
          }
          else
            psqlFunctionLabelI18nText = psqlPackageFunction.Name;

          string psqlFunctionDescriptionText;

          if (!string.IsNullOrEmpty(psqlPackageFunction.Documentation))
          {
            psqlFunctionDescriptionText =
              Helpers.Translations.GetTranslation(state, options, psqlPackageFunction.Documentation);
          }
          else
            psqlFunctionDescriptionText = null;

          int psqlFunctionImageIndex;

          switch (psqlPackageFunction.ObjectType)
          {
            case "piplinedtablefunction":
              psqlFunctionImageIndex = CPackageFunctionPipelined;
              break;

            case "function":
              psqlFunctionImageIndex = CFunctionImage;
              break;

            case "procedure":
              psqlFunctionImageIndex = CProcedureImage;
              break;

            default:
              psqlFunctionImageIndex = CFunctionImage;
              break;
          }

          // Note that the same table name might occur in different catalogs and schemas.
          var psqlFunctionNode = new TreeNode(psqlFunctionLabelI18nText);

          // The tag pairs the package with its function; AfterSelect and the describe menu item
          // deconstruct this tuple.
          psqlFunctionNode.Tag =
            new KeyValuePair<string, object>(nodeKey,
              (psqlPackage, psqlPackageFunction));

          psqlFunctionNode.SelectedImageIndex =
            psqlFunctionNode.ImageIndex =
              psqlFunctionImageIndex;

          if (!string.IsNullOrEmpty(psqlFunctionDescriptionText))
          {
            psqlFunctionNode.ToolTipText =
              GetDescriptionI18n(psqlFunctionDescriptionText, out var translationCount);

            Interlocked.Add(ref translationCountTop, translationCount);
          }

          psqlPackageNode.Nodes.Add(psqlFunctionNode);
        }
      }
    }
  }

  /// <summary>
  /// Adds the branches that belong to no single data container: the default PL/SQL packages with
  /// the Draritix SQL engine, then the DataDictionaryProvider functions and procedures, then its
  /// views. Every node here is built from the provider's data, without a data container key.
  /// </summary>
  private void BuildTreeWideBranch(
    GlobalState state,
    ExecutionOptions options,
    ConnectionManager connectionManager,
    List<TreeNode> retval,
    ref int translationCountTop)
  {
    // Default PL/SQL packages of the SQL engine.
    PredefinedPackages defaultPsqlPackages;

    if (connectionManager.RequireDraritixSqlEngine)
    {
      defaultPsqlPackages = DefaultPSqlPackages.GetDefaultPsqlPackages(state, options);
    }
    else
    {
      defaultPsqlPackages = null;
    }

    if (defaultPsqlPackages is not null && defaultPsqlPackages.Any())
    {
      // The package and function nodes get a null alias, while the folder and the
      // DataDictionaryProvider nodes use an empty string.
      string packageNodeKey = null;

      var psqlPackagesNode = new TreeNode(DataContext.Current.Translations.fenladex_psql_packages);
      psqlPackagesNode.SelectedImageIndex = psqlPackagesNode.ImageIndex = CPackages;
      psqlPackagesNode.Tag = new KeyValuePair<string, object>(
        string.Empty,
        new ObjectGroup(DataContext.Current.Translations.fenladex_psql_packages, defaultPsqlPackages.Values));

      retval.Add(psqlPackagesNode);

      foreach (var psqlPackage in defaultPsqlPackages.Values.OrderBy(package => package.Name))
      {
        string psqlLabelI18nText;

        if (!string.IsNullOrEmpty(psqlPackage.Description))
        {
          var description = Helpers.Translations.GetTranslation(state, options, psqlPackage.Description);

          if (!string.IsNullOrEmpty(description))
            description = description.ReplaceLineEndings2(" ").TruncateWithEllipsis(128);

          psqlLabelI18nText = $"{psqlPackage.Name} ({description})";
        }
        else
          psqlLabelI18nText = psqlPackage.Name;

        string descriptionText;

        if (!string.IsNullOrEmpty(psqlPackage.Documentation))
        {
          descriptionText = Helpers.Translations.GetTranslation(state, options, psqlPackage.Documentation);
        }
        else
          descriptionText = null;

        var psqlPackageNode = new TreeNode(psqlLabelI18nText);
        psqlPackageNode.Tag = new KeyValuePair<string, object>(packageNodeKey, psqlPackage);
        psqlPackageNode.SelectedImageIndex = psqlPackageNode.ImageIndex = CPackageImage;

        if (!string.IsNullOrEmpty(descriptionText))
        {
          psqlPackageNode.ToolTipText = GetDescriptionI18n(descriptionText, out var translationCount);
          translationCountTop += translationCount;
        }

        psqlPackagesNode.Nodes.Add(psqlPackageNode);

        foreach (var psqlPackageFunction in psqlPackage.Functions.Values.OrderBy(function => function.Name))
        {
          if (!psqlPackage.Functions.Any())
            continue;

          string psqlFunctionLabelI18nText;

          if (!string.IsNullOrEmpty(psqlPackageFunction.Description))
          {
            var description = Helpers.Translations.GetTranslation(state, options, psqlPackageFunction.Description);

            if (!string.IsNullOrEmpty(description))
              description = description.ReplaceLineEndings2(" ").TruncateWithEllipsis(128);

            psqlFunctionLabelI18nText = $"{psqlPackageFunction.Name} ({description})";
          }
          else
            psqlFunctionLabelI18nText = psqlPackageFunction.Name;

          string psqlFunctionDescriptionText;

          if (!string.IsNullOrEmpty(psqlPackageFunction.Documentation))
          {
            psqlFunctionDescriptionText = Helpers.Translations.GetTranslation(state, options, psqlPackageFunction.Documentation);
          }
          else
            psqlFunctionDescriptionText = null;

          int psqlFunctionImageIndex;

          switch (psqlPackageFunction.ObjectType)
          {
            case "piplinedtablefunction":
              psqlFunctionImageIndex = CPackageFunctionPipelined;
              break;

            case "function":
              psqlFunctionImageIndex = CFunctionImage;
              break;

            case "procedure":
              psqlFunctionImageIndex = CProcedureImage;
              break;

            default:
              psqlFunctionImageIndex = CFunctionImage;
              break;
          }

          var psqlFunctionNode = new TreeNode(psqlFunctionLabelI18nText);
          psqlFunctionNode.Tag = new KeyValuePair<string, object>(packageNodeKey, (psqlPackage, psqlPackageFunction));
          psqlFunctionNode.SelectedImageIndex = psqlFunctionNode.ImageIndex = psqlFunctionImageIndex;

          if (!string.IsNullOrEmpty(psqlFunctionDescriptionText))
          {
            psqlFunctionNode.ToolTipText = GetDescriptionI18n(psqlFunctionDescriptionText, out var translationCount);
            Interlocked.Add(ref translationCountTop, translationCount);
          }

          psqlPackageNode.Nodes.Add(psqlFunctionNode);
        }
      }
    }

    // Without an active DataDictionaryProvider no user functions, procedures or views are shown.
    var ddp =
      connectionManager.GetActiveDataProviderByType<DataDictionaryProvider>(state, options);

    if (ddp is not null)
    {
      var dataDictionaryProviderFunctions = ddp.GetFunctions(state, options, null);
      var dataDictionaryProviderProcedures = ddp.GetProcedures(state, options, null);

      var userFunctionsAndProcedures =
        dataDictionaryProviderFunctions
          .Concat(dataDictionaryProviderProcedures)
          .ToArray();

      if (userFunctionsAndProcedures.Any())
      {
        // This folder gets no Tag, so selecting it collapses the details pane and CountNodes does
        // not count it.
        var tablesNode = new TreeNode(DataContext.Current.Translations.fenladex_functions_and_procedures);
        tablesNode.SelectedImageIndex = tablesNode.ImageIndex = CFunctionsProcedures;

        retval.Add(tablesNode);

        foreach (var pair in userFunctionsAndProcedures.OrderBy(spec => spec.Name))
        {
          var outputItemName = pair.Name;

          var childTreeNode = new TreeNode(outputItemName);

          int imageIndex;

          switch (pair.ObjectType)
          {
            case "piplinedtablefunction":
              imageIndex = CPackageFunctionPipelined;
              break;

            case "function":
              imageIndex = CFunctionImage;
              break;

            case "procedure":
              imageIndex = CProcedureImage;
              break;

            default:
              imageIndex = CFunctionImage;
              break;
          }

          // The items carry an empty alias, because they are not bound to a data container.
          childTreeNode.Tag = new KeyValuePair<string, object>(string.Empty, pair);
          childTreeNode.SelectedImageIndex = childTreeNode.ImageIndex = imageIndex;
          tablesNode.Nodes.Add(childTreeNode);
        }
      }

      var userViews =
        ddp.GetSqlViews(state, options, null).ToArray();

      if (userViews.Any())
      {
        // Unlike the functions folder, the views folder carries an ObjectGroup and can be
        // described.
        var tablesNode = new TreeNode(DataContext.Current.Translations.fenladex_database_views);
        tablesNode.SelectedImageIndex = tablesNode.ImageIndex = CViews;

        tablesNode.Tag = new KeyValuePair<string, object>(
          string.Empty,
          new ObjectGroup(DataContext.Current.Translations.fenladex_database_views, userViews));

        retval.Add(tablesNode);

        foreach (var pair in userViews.OrderBy(view => view.Name))
        {
          var childTreeNode = new TreeNode(pair.Name);
          childTreeNode.Tag = new KeyValuePair<string, object>(string.Empty, pair);
          childTreeNode.SelectedImageIndex = childTreeNode.ImageIndex = CViewImage;

          tablesNode.Nodes.Add(childTreeNode);
        }
      }
    }
  }

  /// <summary>
  /// Atomically takes the names of the data containers changed so far,
  /// so changes that arrive during the run are kept for the next one.
  /// </summary>
  private HashSet<string> TakeChangedContainerNames()
  {
    lock (changedDataContainersSync)
    {
      HashSet<string> taken = changedDataContainers;

      changedDataContainers = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

      return taken;
    }
  }

  /// <summary>
  /// Binds all available objects to the <see cref="TreeView"/>.
  /// </summary>
  /// <param name="changedDataContainers">
  /// Aliases of the data containers whose metadata changed and should therefore
  /// get a new branch in the tree, or <c>null</c> to rebuild the whole tree.
  /// </param>
  private async Task GetAvailableObjectsAsync(IReadOnlyCollection<string> changedDataContainers = null)
  {
    var applicationGlobalOptions = ProducerExecutionOptions.GetExecutionOptions(ownerClass, null);
    // The options are cloned so that setting the token below affects only this run.
    var executionOptions = applicationGlobalOptions.Clone(ownerClass, applicationGlobalOptions);
    executionOptions.CancellationToken = availableObjectsListStaticCancellationTokenSource.Token;

    if (executionOptions.CancellationToken.IsCancellationRequested)
    {
      DraritixTrace.WriteLine(
        ownerClass,
        executionOptions,
        "Skipped retrieval of the available objects since the application is closing.",
        "itgenaot009",
        null,
        null,
        null,
        null,
        LoggingLevel.Debug);

      return;
    }

    // Take only one binding action at a time.
    await BindingSemaphore(ownerClass, executionOptions).WaitAsync(
      ownerClass,
      executionOptions,
      "itgenaot006").ConfigureAwait(true);

    // The run number is taken after the semaphore, so the overlay follows the run that actually
    // does the work.
    int runId = BeginFilteringProgress();

    try
    {
      GlobalState owner = ownerClass;

      var connectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);
      // A thread-bound provider must be queried on the current thread, so then the metadata and
      // the tree are built without Task.Run.
      var mayLeaveUiThread = !connectionManager.GetActiveDataProvidersSortedByPreference(owner, executionOptions)
        .Any(m => m is IThreadBoundDataProvider);

      // Passed to GetDatabaseMetadata, which can report progress on a worker thread;
      // ReportFilteringProgress posts such updates to the UI thread.
      var metadataProgress = new MetadataProgress(this, runId);

      DatabaseMetadata databaseMetadata;

      if (mayLeaveUiThread)
        databaseMetadata = await Task.Run(() => connectionManager.GetDatabaseMetadata(
          owner,
          executionOptions,
          null,
          metadataProgress)).ConfigureAwait(true);
      else
        databaseMetadata = connectionManager.GetDatabaseMetadata(
          owner,
          executionOptions,
          null,
          metadataProgress);

      // Do not update the control when disposed due to shut down in progress.
      if (IsDisposed || executionOptions.CancellationToken.IsCancellationRequested)
        return;

      // With known changed data containers, put back the branches of those only,
      // keeping the other branches (with their expanded state) untouched.
      if (changedDataContainers is not null &&
          TryRebuildChangedDataContainerBranches(
            owner,
            executionOptions,
            databaseMetadata,
            changedDataContainers,
            runId))
        return;

      // Discard the changed container names accumulated before the full rebuild.
      TakeChangedContainerNames();

      List<TreeNode> availableObjects;

      if (mayLeaveUiThread)
        availableObjects = await Task.Run(() => ProvideAvailableObjects(
          owner,
          executionOptions,
          databaseMetadata,
          runId)).ConfigureAwait(true);
      else
        availableObjects = ProvideAvailableObjects(
          owner,
          executionOptions,
          databaseMetadata,
          runId);

      // Do not update the control when disposed due to shut down in progress.
      if (IsDisposed || executionOptions.CancellationToken.IsCancellationRequested)
        return;

      availableObjectsTree = availableObjects;
      totalTreeNodeCount = availableObjects.Sum(m => TotalNodesCount(m));
      totalNodeCount = CountNodes(availableObjects);
      // The new tree has not been filtered yet, so the next filtering starts without a wait cursor
      // from earlier timings.
      lastFilteringMilliseconds = 0;

      if (searchToolStripBox is not null)
        searchToolStripBox.ItemCount = totalNodeCount;

      ShowFilterResultCountOnLabel(runId);

      // Now search indicates the number of found objects based on the all list we've just obtained.
      ApplySearchFilter();
    }
    finally
    {
      // Ending the run first hides the overlay before another waiting run can start its own.
      EndFilteringProgress(runId);
      BindingSemaphore(ownerClass, executionOptions).Release(ownerClass, executionOptions, "itgenaot007");
    }
  }

  /// <summary>
  /// Empty labels come back unchanged with a count of zero. A label longer than 1,000 characters
  /// first gets the precooked replacements; if no "{res:" placeholder is left after that, it is
  /// returned with count zero. Every other label goes through one GetTranslation call and reports a
  /// count of one.
  /// </summary>
  [return: NotNullIfNotNull(nameof(label))]
  private string GetDescriptionI18n(string label, out int translationCount)
  {
    if (string.IsNullOrEmpty(label))
    {
      translationCount = 0;

      return label;
    }

    if (descriptionI18nPreCooked is null)
      throw new DraritixSystemException(
        ownerClass,
        executionOptionsClass,
        "itgenaot002", "Missing pre-cooked translations.");

    if (label.Length > 1000)
    {
      foreach (KeyValuePair<string, string> pair in descriptionI18nPreCooked)
      {
        label = label.Replace(pair.Key, pair.Value);
      }

      if (label.IndexOf("{res:", StringComparison.Ordinal) == -1)
      {
        translationCount = 0;

        return label;
      }
    }

    translationCount = 1;

    return Helpers.Translations.GetTranslation(ownerClass, executionOptionsClass, label);
  }

  /// <summary>
  /// Checks form access, starts the first bind once, activates the describe control, subscribes to
  /// query execution changes, and posts a pending rebuild. All of this runs only on the change from
  /// inactive to active, and any failure goes to the error handler.
  /// </summary>
  public void Activate()
  {
    try
    {
      UtilityBase.Current.CheckFormFunctionAccess(ownerClass, executionOptionsClass, FormFunctionCode);

      if (!ActivatedIntern)
      {
        if (!dataBound)
        {
          Bind();
          dataBound = true;
        }

        describe.Activate();

        // SetDataSource must run before Activate for this subscription to happen; Deactivate
        // removes it again.
        if (queryToolViewModel is not null)
          queryToolViewModel.IsExecutingChanged += ViewModel_IsExecutingChanged;

        if (invalidatedDataContainerList &&
            IsHandleCreated)
        {
          BeginInvoke(
            new Action(
              AvailableObjectsList_BindAfterDataContainerListChanged));
        }

        ActivatedIntern = true;
      }
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
    }
  }

  /// <summary>
  /// The finally block unsubscribes and clears the active flag even when the describe control
  /// throws. Such a failure is handed to the error handler and makes the method return false.
  /// </summary>
  public bool Deactivate()
  {
    try
    {
      if (ActivatedIntern)
      {
        try
        {
          describe.Deactivate();
        }
        finally
        {
          if (queryToolViewModel is not null)
            queryToolViewModel.IsExecutingChanged -= ViewModel_IsExecutingChanged;

          ActivatedIntern = false;
        }
      }

      return true;
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
    }

    return false;
  }

  public void Initialize(IDocumentManager documentManager)
  {
    try
    {
      DocumentManager = documentManager;
      describe.Initialize(DocumentManager);
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
    }
  }

  /// <summary>
  /// Only stores the view models; Activate and Deactivate use the master one for the execution
  /// subscription.
  /// </summary>
  public void SetDataSource(QueryToolViewModel masterViewModel, QueryToolAvailableObjectsViewModel availableObjectsViewModel)
  {
    queryToolViewModel = masterViewModel;
    queryToolAvailableObjectsViewModel = availableObjectsViewModel;
  }

  /// <summary>
  /// A pending rebuild starts only once the active document has stopped executing, so the tree is
  /// not rebuilt while a query runs.
  /// </summary>
  private void ViewModel_IsExecutingChanged(object sender, EventArgs e)
  {
    var currentDocument = queryToolViewModel?.ActiveDocument;

    if (invalidatedDataContainerList &&
        currentDocument is not null &&
        !currentDocument.IsExecuting &&
        IsHandleCreated)
    {
      BeginInvoke(
        new Action(
          ViewModel_BindAfterExecutionEnded));
    }
  }

  /// <summary>
  /// Designer layout: Panel1 holds the tree and the search strip above it, Panel2 holds the name
  /// label above the describe control. Panel1 keeps its width when the control is resized.
  /// </summary>
  private void InitializeComponent()
  {
    treeView = new TreeView();
    searchToolStrip = new ToolStrip();
    treeViewImageList = new ImageList(components);
    objectsSplitContainer = new SplitContainer();
    describe = new Describe();
    detailsLayoutPanel = new TableLayoutPanel();
    objectNameLabel = new Label();
    ((ISupportInitialize)objectsSplitContainer).BeginInit();
    objectsSplitContainer.Panel1.SuspendLayout();
    objectsSplitContainer.Panel2.SuspendLayout();
    objectsSplitContainer.SuspendLayout();
    detailsLayoutPanel.SuspendLayout();
    SuspendLayout();
    // 
    // treeView
    // 
    treeView.Dock = DockStyle.Fill;
    treeView.FullRowSelect = true;
    treeView.ImageIndex = 0;
    treeView.ImageList = treeViewImageList;
    treeView.Location = new Point(0, 0);
    treeView.Name = "treeView";
    treeView.SelectedImageIndex = 0;
    treeView.Size = new Size(574, 548);
    treeView.TabIndex = 0;
    // 
    // searchToolStrip
    // 
    searchToolStrip.Dock = DockStyle.Top;
    searchToolStrip.GripStyle = ToolStripGripStyle.Hidden;
    searchToolStrip.Location = new Point(0, 0);
    searchToolStrip.Name = "searchToolStrip";
    searchToolStrip.Size = new Size(574, 25);
    searchToolStrip.TabIndex = 2;
    // 
    // treeViewImageList
    // 
    treeViewImageList.ColorDepth = ColorDepth.Depth32Bit;
    // The images have the order of the constants CNoNodeImage etc.
    treeViewImageList.ImageSize = new Size(16, 16);
    treeViewImageList.TransparentColor = Color.Transparent;
    // 
    // objectsSplitContainer
    // 
    objectsSplitContainer.Dock = DockStyle.Fill;
    objectsSplitContainer.FixedPanel = FixedPanel.Panel1;
    objectsSplitContainer.Location = new Point(0, 0);
    objectsSplitContainer.Name = "objectsSplitContainer";
    // 
    // objectsSplitContainer.Panel1
    // 
    objectsSplitContainer.Panel1.Controls.Add(treeView);
    objectsSplitContainer.Panel1.Controls.Add(searchToolStrip);
    objectsSplitContainer.Panel1MinSize = 250;
    // 
    // objectsSplitContainer.Panel2
    // 
    objectsSplitContainer.Panel2.Controls.Add(detailsLayoutPanel);
    objectsSplitContainer.Size = new Size(1306, 548);
    objectsSplitContainer.SplitterDistance = 574;
    objectsSplitContainer.TabIndex = 1;
    // 
    // describe
    // 
    describe.Dock = DockStyle.Fill;
    describe.Location = new Point(3, 33);
    describe.Name = "describe";
    describe.Size = new Size(722, 512);
    describe.TabIndex = 0;
    // 
    // detailsLayoutPanel
    // 
    detailsLayoutPanel.AutoScroll = false;
    detailsLayoutPanel.ColumnCount = 1;
    detailsLayoutPanel.ColumnStyles.Add(new ColumnStyle());
    detailsLayoutPanel.Controls.Add(describe, 0, 1);
    detailsLayoutPanel.Controls.Add(objectNameLabel, 0, 0);
    detailsLayoutPanel.Dock = DockStyle.Fill;
    detailsLayoutPanel.Location = new Point(0, 0);
    detailsLayoutPanel.Name = "detailsLayoutPanel";
    detailsLayoutPanel.RowCount = 2;
    detailsLayoutPanel.RowStyles.Add(new RowStyle());
    detailsLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
    detailsLayoutPanel.Size = new Size(728, 548);
    detailsLayoutPanel.TabIndex = 1;
    // 
    // objectNameLabel
    // 
    objectNameLabel.Anchor = AnchorStyles.Left;
    objectNameLabel.AutoSize = true;
    objectNameLabel.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
    objectNameLabel.Location = new Point(3, 7);
    objectNameLabel.Name = "objectNameLabel";
    objectNameLabel.Size = new Size(13, 16);
    objectNameLabel.TabIndex = 1;
    objectNameLabel.Text = "-";
    // 
    // AvailableObjectsList
    // 
    AutoScaleDimensions = new SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    Controls.Add(objectsSplitContainer);
    Name = "AvailableObjectsList";
    Size = new Size(1306, 548);
    objectsSplitContainer.Panel1.ResumeLayout(false);
    objectsSplitContainer.Panel1.PerformLayout();
    objectsSplitContainer.Panel2.ResumeLayout(false);
    ((ISupportInitialize)objectsSplitContainer).EndInit();
    objectsSplitContainer.ResumeLayout(false);
    detailsLayoutPanel.ResumeLayout(false);
    detailsLayoutPanel.PerformLayout();
    ResumeLayout(false);
  }

  /// <summary>
  /// Builds the overlay that covers the tree view of the
  /// available objects list while the objects are retrieved.
  /// </summary>
  private void InitializeFilteringProgressOverlay()
  {
    // Runs from the constructor, so the thread recorded here is the one that created the control.
    filteringProgressUiThreadId = Environment.CurrentManagedThreadId;

    progressOverlayLabel = new Label
    {
      AutoSize = true,
      Anchor = AnchorStyles.None,
      TextAlign = ContentAlignment.MiddleCenter,
      BackColor = AppTheme.WindowBackground,
      ForeColor = AppTheme.WindowText,
      Margin = new Padding(12, 12, 12, 6)
    };

    progressOverlayBar = new ProgressBar
    {
      Anchor = AnchorStyles.Left | AnchorStyles.Right,
      Height = 16,
      Margin = new Padding(12, 0, 12, 12),
      Style = ProgressBarStyle.Marquee
    };

    // The two 50% rows above and below center the label and the bar vertically.
    var overlayLayout = new TableLayoutPanel
    {
      Dock = DockStyle.Fill,
      ColumnCount = 1,
      RowCount = 4,
      BackColor = AppTheme.WindowBackground
    };

    overlayLayout.ColumnStyles.Add(
      new ColumnStyle(SizeType.Percent, 100F));

    overlayLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
    overlayLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
    overlayLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
    overlayLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));

    overlayLayout.Controls.Add(progressOverlayLabel, 0, 1);
    overlayLayout.Controls.Add(progressOverlayBar, 0, 2);

    // The hidden host is a sibling of the tree view in Panel1 and is laid over the tree's bounds
    // when it is shown.
    progressOverlayHost = new Panel
    {
      Visible = false,
      BackColor = AppTheme.WindowBackground
    };

    progressOverlayHost.Controls.Add(overlayLayout);

    AutomationNaming.SetName(progressOverlayHost, DataContext.Current.Translations.fenladex_available_objects);
    AutomationNaming.SetName(progressOverlayBar, DataContext.Current.Translations.fenladex_available_objects);

    objectsSplitContainer.Panel1.Controls.Add(progressOverlayHost);

    // Keeps the overlay covering the tree while the tree moves or changes size.
    treeView.SizeChanged += TreeView_BoundsChanged;
    treeView.LocationChanged += TreeView_BoundsChanged;

    // The Tick handler stops the timer, so it fires at most once per Start.
    progressOverlayTimer = new System.Windows.Forms.Timer(components)
    {
      Interval = ProgressOverlayDelayMilliseconds
    };

    progressOverlayTimer.Tick += ProgressOverlayTimer_Tick;
  }

  /// <summary>
  /// Keeps the visible overlay covering the tree view.
  /// </summary>
  private void TreeView_BoundsChanged(object sender, EventArgs e)
  {
    if (progressOverlayHost is not null &&
        progressOverlayHost.Visible)
    {
      progressOverlayHost.Bounds = treeView.Bounds;
    }
  }

  /// <summary>
  /// Shows the overlay after the delay if the run has not ended by then.
  /// </summary>
  private void ProgressOverlayTimer_Tick(object sender, EventArgs e)
  {
    try
    {
      progressOverlayTimer?.Stop();

      if (filteringProgressRun != 0)
        ShowFilteringProgressOverlayIfNeeded();
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
    }
  }

  /// <summary>
  /// Starts a new progress cycle and returns its number for the UI updates to correlate with.
  /// </summary>
  private int BeginFilteringProgress()
  {
    progressRunCounter++;
    filteringProgressRun = progressRunCounter;
    filteringProgressLastStep = null;

    if (progressOverlayLabel is not null &&
        progressOverlayBar is not null)
    {
      progressOverlayLabel.Text = string.Empty;
      progressOverlayBar.Style = ProgressBarStyle.Marquee;
    }

    sinceFilteringProgressOverlay.Restart();
    progressOverlayTimer?.Start();

    return filteringProgressRun;
  }

  /// <summary>
  /// Marks the cycle as finished so late progress updates of the previous
  /// operation cannot mess with the following one.
  /// </summary>
  private void EndFilteringProgress(int runId)
  {
    if (filteringProgressRun != runId)
      return;

    filteringProgressRun = 0;
    sinceFilteringProgressOverlay.Stop();
    progressOverlayTimer?.Stop();

    if (progressOverlayHost is not null && !progressOverlayHost.IsDisposed)
    {
      progressOverlayHost.Visible = false;
    }
  }

  /// <summary>
  /// Reports progress of the retrieval, directly on the UI thread or else through the message loop.
  /// </summary>
  private void ReportFilteringProgress(int runId, string step, string text, int done, int total)
  {
    if (Environment.CurrentManagedThreadId == filteringProgressUiThreadId)
    {
      ApplyFilteringProgress(runId, step, text, done, total);

      return;
    }

    if (IsDisposed || !IsHandleCreated)
      return;

    try
    {
      BeginInvoke(new Action(() => ApplyFilteringProgress(runId, step, text, done, total)));
    }
    catch (InvalidOperationException)
    {
      // The handle was closed between the check and the invoke: no UI left to update.
    }
  }

  /// <summary>
  /// Ignores updates from runs other than the current one. A positive total shows a continuous bar
  /// with the done value clamped, so done 7 of total 5 shows 5; a total of zero switches to
  /// marquee.
  /// </summary>
  private void ApplyFilteringProgress(int runId, string step, string text, int done, int total)
  {
    try
    {
      if (runId != filteringProgressRun ||
          IsDisposed ||
          progressOverlayHost == null ||
          progressOverlayLabel == null ||
          progressOverlayBar == null)
        return;

      progressOverlayLabel.Text = text;

      if (total > 0)
      {
        progressOverlayBar.Style = ProgressBarStyle.Continuous;
        progressOverlayBar.Maximum = total;
        progressOverlayBar.Value = Math.Max(0, Math.Min(done, total));
      }
      else
      {
        progressOverlayBar.Style = ProgressBarStyle.Marquee;
      }

      // While the work runs on the UI thread the timer cannot tick, so the elapsed time is checked
      // here as well to show the overlay.
      if (!progressOverlayHost.Visible &&
          sinceFilteringProgressOverlay.ElapsedMilliseconds >= ProgressOverlayDelayMilliseconds)
      {
        // The progress took too long: show the overlay already.
        ShowFilteringProgressOverlayIfNeeded();
      }

      if (progressOverlayHost.Visible)
      {
        // Announce the changed step to the UI automation clients; an assistive
        // technology watches the bar, and the text carries the step's meaning.
        if (!string.Equals(step, filteringProgressLastStep, StringComparison.Ordinal))
        {
          filteringProgressLastStep = step;

          progressOverlayLabel.AccessibilityObject.RaiseAutomationNotification(
            System.Windows.Forms.Automation.AutomationNotificationKind.Other,
            System.Windows.Forms.Automation.AutomationNotificationProcessing.MostRecent,
            text);
        }

        // Update repaints the overlay at once, which matters while the UI thread is busy building
        // the tree.
        progressOverlayHost.Update();
      }
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
    }
  }

  /// <summary>
  /// The format template serves as the step, so every container update belongs to the same
  /// announced step.
  /// </summary>
  private void ShowAvailableObjectsFilterProgress(
    int runId,
    int currentProvider,
    int totalProviders)
  {
    string text = DataContext.Current.Translations.fenladex_querytool_objects_containers_added_par2;

    ReportFilteringProgress(
      runId,
      text,
      StringifyFormat.FormatSafe(text, currentProvider, totalProviders),
      currentProvider,
      totalProviders);
  }

  /// <summary>
  /// Announces the number of objects in the text the bar carries.
  /// </summary>
  private void ShowFilterResultCountOnLabel(int runId)
  {
    string text = DataContext.Current.Translations.fenladex_querytool_objects_showing_par1;

    ReportFilteringProgress(
      runId,
      text,
      StringifyFormat.FormatSafe(text, totalNodeCount),
      0,
      0);
  }

  /// <summary>
  /// Covers the tree view with the overlay and brings it to the front, unless it is already shown
  /// or disposed.
  /// </summary>
  private void ShowFilteringProgressOverlayIfNeeded()
  {
    if (progressOverlayHost is null ||
        progressOverlayHost.IsDisposed ||
        progressOverlayHost.Visible)
      return;

    progressOverlayHost.Bounds = treeView.Bounds;
    progressOverlayHost.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
    progressOverlayHost.Visible = true;
    progressOverlayHost.BringToFront();
    progressOverlayHost.Update();
  }

  private void BindAfterLogOn()
  {
    try
    {
      Bind();
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
    }
  }

  /// <summary>
  /// Only a faulted task has an exception to report; a cancelled or successful run is ignored.
  /// </summary>
  private void OnTreeLoaded(Task t)
  {
    if (t.Exception is not null)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, t.Exception);
    }
  }

  /// <summary>
  /// Rebuilds the tree after the metadata of data containers changed.
  /// </summary>
  private void AvailableObjectsList_BindAfterDataContainerListChanged()
  {
    try
    {
      invalidatedDataContainerList = false;

      GetAvailableObjectsAsync(TakeChangedContainerNames())
       .ContinueWith(
          AvailableObjectsList_BindAfterDataContainerListChangedDone);
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
    }
  }

  private void AvailableObjectsList_BindAfterDataContainerListChangedDone(
    Task t)
  {
    if (t.Exception is not null)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, t.Exception);
    }
  }

  /// <summary>
  /// Rebuilds the tree once the active query has finished after the metadata of data containers changed.
  /// </summary>
  private void ViewModel_BindAfterExecutionEnded()
  {
    // Does the same as the rebuild on activation but is started once query execution has ended.
    try
    {
      invalidatedDataContainerList = false;

      GetAvailableObjectsAsync(TakeChangedContainerNames())
       .ContinueWith(
          ViewModel_BindAfterExecutionEndedDone);
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
    }
  }

  private void ViewModel_BindAfterExecutionEndedDone(
    Task t)
  {
    if (t.Exception is not null)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, t.Exception);
    }
  }

  #endregion Filter the tree using the toolstrip

  /// <summary>
  /// An object selected in the tree with the alias of its data container.
  /// </summary>
  public class SelectedObject
  {
    public SelectedObject(string dataContainerAlias, object item)
    {
      DataContainerAlias = dataContainerAlias;
      Item = item;
    }

    public string DataContainerAlias { get; private set; }

    public object Item { get; private set; }
  }

  /// <summary>
  /// Shown tree node that creates its child nodes only when expanded.
  /// </summary>
  private sealed class ElidedTreeNode : TreeNode
  {
    internal ElidedTreeNode(TreeNode realNode)
      : base(realNode.Text, realNode.ImageIndex, realNode.SelectedImageIndex)
    {
      RealNode = realNode;
      Name = realNode.Name;
      Tag = realNode.Tag;
      ToolTipText = realNode.ToolTipText;

      if (realNode.Nodes.Count > 0)
      {
        // Placeholder so the node can be expanded.
        Nodes.Add(new TreeNode());
      }
    }

    /// <summary>
    /// The source node holding the real child nodes.
    /// </summary>
    internal TreeNode RealNode { get; set; }

    /// <summary>
    /// Whether the child nodes have been created.
    /// </summary>
    internal bool ChildrenMaterialized { get; set; }
  }

  /// <summary>
  /// Reports the metadata retrieval progress to the overlay.
  /// </summary>
  private sealed class MetadataProgress : IProgress<(int Done, int Total)>
  {
    private readonly AvailableObjectsList owner;
    private readonly int runId;

    internal MetadataProgress(AvailableObjectsList owner, int runId)
    {
      this.owner = owner;
      this.runId = runId;
    }

    public void Report((int Done, int Total) value)
    {
      string step = DataContext.Current.Translations.fenladex_querytool_objects_metadata_retrieved_par2;

      owner.ReportFilteringProgress(
        runId,
        step,
        StringifyFormat.FormatSafe(step, value.Done, value.Total),
        value.Done,
        value.Total);
    }
  }
}
