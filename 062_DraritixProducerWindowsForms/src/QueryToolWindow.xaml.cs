using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Threading;
using AvalonDock;
using AvalonDock.Controls;
using AvalonDock.Layout;
using Fluent;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Nodify;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Interaction logic for QueryToolWindow.xaml
/// </summary>
public partial class QueryToolWindow : RibbonWindowBase<QueryToolViewModel>
{
  private const string setHintMenuItemName = "setHintMenuItem";

  private ConnectionActivityPlacement? gConnectionActivityPlacement;

  private Type? wantedPaneType;

  public QueryToolWindow(GlobalState owner, ExecutionOptions executionOptions, QueryToolViewModel model) : base(owner, executionOptions, model)
  {
    this.InitializeComponent();

    WindowPlacementPersistence.Attach(
      owner,
      executionOptions,
      this);

    ThemeBootstrap.ApplyToDockingManager(DockingManagerControl);

    ThemeBootstrap.ApplyAccessibilityToDockingManager(DockingManagerControl);

    this.Model.ToolPanesSwapping += Model_ToolPanesSwapping;
    this.Model.ToolPanesSwapped  += Model_ToolPanesSwapped;

    Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions).StatusChange += ConnectionManager_StatusChange;

    gConnectionActivityPlacement = ConnectionActivityPlacement.PlaceInContent(
                                                                  owner,
                                                                  executionOptions,
                                                                   Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions),
                                                                   gPartitionComboBoxPlaceHolder);

    LoadPartitions(owner, executionOptions);

    Loaded += NOEXTRACT_Window_Loaded;

    Loaded += NOEXTRACT_Window_LoadedDocumentContextMenu;

    DockingManagerControl.ContentFloating         += DockingManager_ContentFloating;
    DockingManagerControl.ContentDocked           += DockingManager_ContentDocked;
    DockingManagerControl.LayoutFloatingWindowControlClosed += DockingManager_LayoutFloatingWindowControlClosed;
  }

  /// <summary>
  /// Constrains floating content to this window.
  /// </summary>
  private void DockingManager_ContentFloating(object? sender, ContentFloatingEventArgs e)
  {
    try
    {
      QueryToolWindowHelper.ConstrainFloatingContent(globalState, executionOptions, e.Content, this);
    }
    catch (System.Exception E)
    {
      ApplicationErrorHelper.HandleUnexpectedException(globalState, executionOptions, null, E, false);
    }
  }

  /// <summary>
  /// Remembers the float layout when a floating pane is redocked.
  /// </summary>
  private void DockingManager_ContentDocked(object? sender, ContentDockedEventArgs e)
  {
    try
    {
      QueryToolWindowHelper.RememberFloatLayout(globalState, executionOptions, DockingManagerControl);
    }
    catch (System.Exception E)
    {
      ApplicationErrorHelper.HandleUnexpectedException(globalState, executionOptions, null, E, false);
    }
  }

  /// <summary>
  /// Remembers the float layout at the moment a floating window is closed.
  /// </summary>
  private void DockingManager_LayoutFloatingWindowControlClosed(object? sender, LayoutFloatingWindowControlClosedEventArgs e)
  {
    try
    {
      QueryToolWindowHelper.RememberFloatLayout(globalState, executionOptions, DockingManagerControl);
    }
    catch (System.Exception E)
    {
      ApplicationErrorHelper.HandleUnexpectedException(globalState, executionOptions, null, E, false);
    }
  }

  /// <summary>
  /// Adds a Set hint entry to the context menu of the documents; the entry is only added
  /// once.
  /// </summary>
  private void ExtendDocumentContextMenu()
  {
    try
    {
      // This is called on Loaded. The menu is a shared instance, so the name check below keeps a
      // repeated Loaded from adding a second entry and separator.
      System.Windows.Controls.ContextMenu? contextMenu = DockingManagerControl.DocumentContextMenu;

      if (contextMenu is null)
      {
        DraritixTrace.WriteLine(globalState, executionOptions,
                           "The documents of the docking control carry no context menu; the hint of a document cannot be set.", "itgenqww005", logLevel: LoggingLevel.Warning);
        return;
      }

      foreach (object item in contextMenu.Items)
      {
        if (item is System.Windows.Controls.MenuItem { Name: setHintMenuItemName })
        {
          return;
        }
      }

      var setHintMenuItem = new System.Windows.Controls.MenuItem
                            {
                              Name   = setHintMenuItemName,
                              Header = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_querytool_set_hint
                            };

      setHintMenuItem.Click += SetHintMenuItem_Click;

      contextMenu.Items.Add(new System.Windows.Controls.Separator());
      contextMenu.Items.Add(setHintMenuItem);
    }
    catch (System.Exception E)
    {
      ApplicationErrorHelper.HandleUnexpectedException(globalState, executionOptions, null, E, false);
    }
  }

  /// <summary>
  /// Sets the Draritix hint of the document the context menu belongs to.
  /// </summary>
  private void SetHintMenuItem_Click(object sender, RoutedEventArgs e)
  {
    try
    {
      // The menu item's DataContext can be a LayoutItem, a LayoutContent or the document itself,
      // depending on how the docking control set it. When none resolves, the active document is
      // used.
      QueryToolDocumentViewModel? document = QueryToolWindow.DocumentFromMenuItem(sender) ?? Model.ActiveDocument;

      if (document is null)
      {
        DraritixTrace.WriteLine(globalState, executionOptions,
                           "The document whose hint is to be set could not be established from the context menu.", "itgenqww006", logLevel: LoggingLevel.Warning);
        return;
      }

      // The returned task is not awaited, so errors raised after the first await do not reach the
      // catch below.
      document.SetHintFromUserAsync(globalState, executionOptions);
    }
    catch (System.Exception E)
    {
      ApplicationErrorHelper.HandleUnexpectedException(globalState, executionOptions, null, E, false);
    }
  }

  /// <summary>
  /// Establishes the document from the data context of the menu item.
  /// </summary>
  /// <param name="sender">The menu item.</param>
  /// <returns>The document, or null when none can be found.</returns>
  private static QueryToolDocumentViewModel? DocumentFromMenuItem(object sender)
  {
    object? dataContext = (sender as FrameworkElement)?.DataContext;

    if (dataContext is LayoutItem layoutItem)
    {
      return layoutItem.Model as QueryToolDocumentViewModel;
    }

    if (dataContext is LayoutContent layoutContent)
    {
      return layoutContent.Content as QueryToolDocumentViewModel;
    }

    return dataContext as QueryToolDocumentViewModel;
  }

  /// <summary>
  /// Puts the statements of the command line in a new document and executes them when the
  /// editor is available; documents may be restored asynchronously.
  /// </summary>
  private void FillEditorFromCommandLine()
  {
    try
    {
      // Take is assumed to hand the pending statements out once. A later call, for example after
      // another log-on, gets nothing and returns at the blank check below.
      string statements = StartupWork.Take();

      if (string.IsNullOrWhiteSpace(statements))
      {
        return;
      }

      // New is run only when it can execute. When it cannot, the statements go into whatever
      // document is already active.
      if (Model?.NewCommand?.CanExecute(null) == true)
      {
        Model.NewCommand.Execute(null);
      }

      QueryToolDocumentViewModel? document = Model?.ActiveDocument;

      DraritixTrace.WriteLine(globalState, executionOptions,
                         $"""
                          Startup work: {statements.Length} characters, document present: {document is not null}.
                          """, "itgenthm002", logLevel: LoggingLevel.Info);

      if (document is null)
      {
        DraritixTrace.WriteLine(globalState, executionOptions,
                           "No active document to execute the statements of the command line in.", "itgenthm003", logLevel: LoggingLevel.Warning);
        return;
      }

      // The document's editor is created on demand: poll until the document shows the
      // statements, then execute.

      FillAndRun(document, statements, attemptsLeft: 40);
    }
    catch (System.Exception E)
    {
      ApplicationErrorHelper.HandleUnexpectedException(globalState, executionOptions, null, E, false);
    }
  }

  /// <summary>
  /// Writes the statements of the command line to the document's editor until the
  /// document holds them, polling while the editor is created on demand, then executes.
  /// </summary>
  private void FillAndRun(
    QueryToolDocumentViewModel document,
    string                     statements,
    int                        attemptsLeft)
  {
    bool filled = false;

    try
    {
      document.InsertOrReplaceText(statements);

      // The text counts as written only when the editor hands back the statements, compared
      // ordinally after trimming at both ends. If the editor does not exist yet, the text is empty
      // or the call throws, and another attempt follows.
      filled = string.Equals(
                             document.GetEditorText()?.Trim(),
                             statements.Trim(),
                             StringComparison.Ordinal);
    }
    catch (System.Exception)
    {
      filled = false;
    }

    if (!filled)
    {
      if (attemptsLeft <= 0)
      {
        DraritixTrace.WriteLine(globalState, executionOptions,
                           "The editor of the new document never became available; the statements of the command line were not executed.", "itgenthm003", logLevel: LoggingLevel.Warning);
        return;
      }

      // Each attempt starts a new one-shot timer that stops itself on the first tick. With 40
      // attempts at 250 ms, the statements are retried for about 10 seconds before giving up.
      var timer = new System.Windows.Threading.DispatcherTimer
      {
        Interval = TimeSpan.FromMilliseconds(250)
      };

      timer.Tick += (_, _) =>
      {
        timer.Stop();
        FillAndRun(document, statements, attemptsLeft - 1);
      };

      timer.Start();

      return;
    }

    if (StartupWork.ExitAfterExecute)
    {
      // Subscribe before RunAllCommand executes; if execution started first, the change to
      // executing could be missed and the handler would wait for a start it never sees.
      CloseWhenExecutionFinished(document);
    }

    Model.RunAllCommand.Execute(null);
  }

  /// <summary>
  /// Shuts down the application when the document has finished its execution (started and
  /// stopped).
  /// </summary>
  private void CloseWhenExecutionFinished(QueryToolDocumentViewModel document)
  {
    bool started = false;

    // Raised on every change of IsExecuting. The first raise seen while executing marks the start;
    // only a later raise seen while idle counts as the finish. The handler detaches itself before
    // shutting down, so shutdown is requested at most once.
    void handler(object? _, EventArgs __)
    {
      if (document.IsExecuting)
      {
        started = true;
        return;
      }

      if (!started)
      {
        return;
      }

      document.IsExecutingChanged -= handler;

      // Shutdown is queued instead of run inside the handler, so the handler returns and the event
      // raise completes before the application starts to close.
      Dispatcher.BeginInvoke(static () =>
      {
        System.Windows.Application.Current?.Shutdown(0);
      });
    }

    document.IsExecutingChanged += handler;
  }

  /// <summary>
  /// Handles the event to change the status of providers in the connection registry.
  /// </summary>
  /// <param name="sender">Sender of the event.</param>
  /// <param name="e">Event information.</param>
  /// <returns>True when the event is to be echoed to the GlobalState.</returns>
  private bool ConnectionManager_StatusChange(object sender, StatusChangeEventArgs e)
  {
    // A successful log-on reloads the partitions here, synchronously on the window thread.
    // Translations are then refreshed without a second partition load, and startup work is carried
    // out.
    if (e.EventType == EventType.LogOnSucceeded)
    {
      LoadPartitions(e.Owner, e.ExecutionOptions);

      WhenConnectionChanged(e.Owner, e.ExecutionOptions, reloadPartitions: false);

      CarryOutStartupWork();
    }
    else
    if (e.EventType == EventType.LanguageChanged)
    {
      LoadPartitions(e.Owner, e.ExecutionOptions);
    }
    else
    if (e.EventType == EventType.Disconnected)
    {
      // A closed database changes what is connected, so translations and the partition list are
      // both refreshed.
      WhenConnectionChanged(e.Owner,
                            e.ExecutionOptions,
                            reloadPartitions: true);
    }

    // Returning true always echoes the event to the GlobalState, whatever its type.
    return true;
  }

  /// <summary>
  /// Handles a change of the connection which warrants to refresh or reset the displayed translations or partitions.
  /// </summary>
  /// <param name="owner">General object providing access to everything for the query tool to run.</param>
  /// <param name="executionOptions">Configuration and thread-specific wishes.</param>
  /// <param name="reloadPartitions">True when the partition list is to be reloaded as well.</param>
  private void WhenConnectionChanged(GlobalState owner, ExecutionOptions? executionOptions, bool reloadPartitions)
  {
    // The status change callback is called from another thread; run within the Dispatcher.

    Dispatcher.BeginInvoke(() =>
    {
      try
      {
        var viewModel = Model;

        if (viewModel is null)
        {
          return;
        }

        viewModel.ChangeTranslations();

        if (reloadPartitions)
        {
          WpfPartitionHelper.LoadPartitions(
                                            owner,
                                            executionOptions,
                                            viewModel,
                                            gPartitionComboBox);

        }
      }
      catch (System.Exception E)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, E, false);
      }
    });
  }

  /// <summary>
  /// Loads the saved selected partitions and fills the partition list, on the thread of the window.
  /// </summary>
  /// <param name="owner">General object providing access to everything.</param>
  /// <param name="executionOptions">Configuration and thread-specific wishes.</param>
  private void LoadPartitions(GlobalState owner, ExecutionOptions? executionOptions)
  {
    void LoadPartitionsNow()
    {
      try
      {
        var viewModel = Model;

        if (viewModel is null)
        {
          return;
        }

        // The saved selection is loaded first so the list that is then filled shows it.
        UtilityBase.Current.LoadSavedSelectedPartitions(owner, executionOptions);

        WpfPartitionHelper.LoadPartitions(
                                          owner,
                                          executionOptions,
                                          viewModel,
                                          gPartitionComboBox);
      }
      catch (System.Exception E)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, E, false);
      }
    }

    // Status changes may arrive from another thread. Invoke blocks the caller until the list is
    // filled; on the window thread the list is filled directly to avoid a self-dispatch.
    if (Dispatcher.CheckAccess())
    {
      LoadPartitionsNow();
      return;
    }

    Dispatcher.Invoke(LoadPartitionsNow);
  }

  /// <summary>
  /// Whether closing the tool window ends the application.
  /// </summary>
  public bool ClosingEndsApplication { get; set; }

  protected override bool DisableEscapeKey => true;

  private void CarryOutStartupWork()
  {
    DraritixTrace.WriteLine(globalState, executionOptions,
                       $"""
                        Startup work requested: {StartupWork.HasWork}.
                        """, "itgenthm001", logLevel: LoggingLevel.Info);

    if (!StartupWork.HasWork)
    {
      return;
    }

    // Queued at ApplicationIdle so pending layout and the restoring of documents finish before the
    // statements are placed. This runs both on Loaded and after each successful log-on.
    Dispatcher.BeginInvoke(new Action(FillEditorFromCommandLine), DispatcherPriority.ApplicationIdle);
  }

  /// <summary>
  /// Called when window has been loaded.
  /// </summary>
  private void NOEXTRACT_Window_Loaded(object sender, RoutedEventArgs e)
  {
    CarryOutStartupWork();
  }

  /// <summary>
  /// Called when window has been loaded.
  /// </summary>
  private void NOEXTRACT_Window_LoadedDocumentContextMenu(object sender, RoutedEventArgs e)
  {
    ExtendDocumentContextMenu();
  }

  /// <summary>
  /// Connect the non visual constructs of the query tool window to the new editor
  /// when it is selected as active document.
  /// </summary>
  /// <param name="sender">Sender of the event.</param>
  /// <param name="eventArgs">Event information.</param>
  private void QueryTool_ChildChanged(object sender, ChildChangedEventArgs eventArgs)
  {
    if (sender is not WindowsFormsHost host)
    {
      return;
    }

    // Deferred to Loaded priority so DataContext and Child are both settled before the editor is
    // bound to the document. A child disposed in the meantime is skipped.
    host.Dispatcher.BeginInvoke(() =>
    {
      try
      {
        if (host.DataContext is QueryToolDocumentViewModel document &&
            host.Child       is QueryTool2                        sqlEditor &&
            !sqlEditor.IsDisposed)
        {
          document.SetSqlEditorHelper(sqlEditor);
        }
      }
      catch (System.Exception E)
      {
        ApplicationErrorHelper.HandleUnexpectedException(globalState, executionOptions, null, E, false);
      }
    }, DispatcherPriority.Loaded);
  }

  /// <summary>
  /// Places the list of available objects in the host when the host is loaded.
  /// </summary>
  /// <param name="sender">Sender of the event.</param>
  /// <param name="E">Event information.</param>
  private void AvailableObjectsList_HostLoaded(object sender, RoutedEventArgs E)

  {
    try
    {
      if (sender is not WindowsFormsHost host)
      {
        return;
      }

      if (host.DataContext is not QueryToolAvailableObjectsViewModel availableObjectsViewModel)
      {
        return;
      }

      // Each control is created once and cached in the view model's Tag. Unloading only detaches
      // it from the host, so a pane that is re-docked or floated gets the same instance back with
      // its state.
      if (availableObjectsViewModel.Tag is not AvailableObjectsList availableObjectsListView)
      {
        availableObjectsListView = new AvailableObjectsList();
        availableObjectsListView.Initialize(null);

        availableObjectsListView.SetDataSource(this.Model, availableObjectsViewModel);

        availableObjectsListView.ObjectSelected += AvailableObjectsListView_ObjectSelected;

        availableObjectsViewModel.Tag = availableObjectsListView;
      }

      if (!ReferenceEquals(host.Child, availableObjectsListView))
      {
        host.Child = availableObjectsListView;
      }

      availableObjectsListView.Activate();
    }
    catch (System.Exception SE)
    {
      ApplicationErrorHelper.HandleUnexpectedException(globalState, executionOptions, null, SE, false);
    }
  }

  /// <summary>
  /// Called when the host is unloaded.
  /// </summary>
  /// <param name="sender">Sender of the event.</param>
  /// <param name="E">Event information.</param>
  private void AvailableObjectsList_HostUnloaded(object sender, RoutedEventArgs E)

  {
    WhenFormUnloaded(sender);
  }

  /// <summary>
  /// Places the results in the host when the host is loaded.
  /// </summary>
  /// <param name="sender">Sender of the event.</param>
  /// <param name="E">Event information.</param>
  private void QueryToolResults_HostLoaded(object sender, RoutedEventArgs E)
  {
    try
    {
      if (sender is not WindowsFormsHost host)
      {
        return;
      }

      if (host.DataContext is not QueryToolResultsViewModel resultsViewModel)
      {
        return;
      }

      if (resultsViewModel.Tag is not QueryToolResults results)
      {
        results = new()
                  {
                    ExcelNameResolverFunc = Model?.ExcelNameResolverFunc
                  };

        resultsViewModel.Tag = results;

        // Done only for a new instance, so each results control is registered with its document
        // exactly once.
        resultsViewModel.Document.SetSqlResultsHelper(results);
      }

      if (!ReferenceEquals(host.Child, results))
      {
        host.Child = results;
      }
    }
    catch (System.Exception SE)
    {
      ApplicationErrorHelper.HandleUnexpectedException(globalState, executionOptions, null, SE, false);
    }
  }

  /// <summary>
  /// Called when the host is unloaded.
  /// </summary>
  /// <param name="sender">Sender of the event.</param>
  /// <param name="E">Event information.</param>
  private void QueryToolResults_HostUnloaded(object sender, RoutedEventArgs E)
  {
    WhenFormUnloaded(sender);
  }

  private void Model_ToolPanesSwapping(object sender, EventArgs e)
  {
    try
    {
      // The type of the selected tool pane is remembered because swapping replaces the pane
      // instances, so only the type can be found again afterwards.
      var visibleAnchorableLayout = this.DockingManagerControl.Layout.Descendents().OfType<LayoutAnchorable>().FirstOrDefault(b => b.IsSelected);

      wantedPaneType = visibleAnchorableLayout?.Content?.GetType();
    }
    catch (System.Exception SE)
    {
      ApplicationErrorHelper.HandleUnexpectedException(globalState, executionOptions, null, SE, false);
    }
  }

  private void Model_ToolPanesSwapped(object sender, EventArgs e)
  {
    try
    {
      Type? wanted = wantedPaneType;

      if (wanted is null)
      {
        return;
      }

      void EnsureWantedDocumentSelected()
      {
        var visibleAnchorableLayoutToMakeSelected = this.DockingManagerControl.Layout.Descendents().OfType<LayoutAnchorable>().FirstOrDefault(
          b =>
            b.Content is not null &&
            b.Content.GetType() == wanted);

        if (visibleAnchorableLayoutToMakeSelected is not null && !visibleAnchorableLayoutToMakeSelected.IsSelected)
        {
          visibleAnchorableLayoutToMakeSelected.IsSelected = true;
        }
      }

      EnsureWantedDocumentSelected();

      // A second pass runs after layout, because the docking control may reselect a pane while it
      // builds the new panes.
      Dispatcher.BeginInvoke(new Action(EnsureWantedDocumentSelected), DispatcherPriority.Loaded);
    }
    catch (System.Exception SE)
    {
      ApplicationErrorHelper.HandleUnexpectedException(globalState, executionOptions, null, SE, false);
    }
  }

  private void WhenFormUnloaded(object sender)
  {
    try
    {
      if (sender is not WindowsFormsHost windowsFormsHost)
      {
        return;
      }

      if (windowsFormsHost.Child is null)
      {
        return;
      }

      // Detaching keeps the cached control from being disposed with the host when the host leaves
      // the tree, so it can be placed in the next host.
      windowsFormsHost.Child = null;
    }
    catch (System.Exception SE)
    {
      ApplicationErrorHelper.HandleUnexpectedException(globalState, executionOptions, null, SE, false);
    }
  }

  /// <summary>
  /// Places the history in the host and refreshes it when the host is loaded.
  /// </summary>
  /// <param name="sender">Sender of the event.</param>
  /// <param name="E">Event information.</param>
  private void QueryToolHistory_HostLoaded(object sender, RoutedEventArgs E)

  {
    try
    {
      if (sender is not WindowsFormsHost host)
      {
        return;
      }

      if (host.DataContext is not QueryToolHistoryViewModel historyViewModel)
      {
        return;
      }

      if (historyViewModel.Tag is not QueryToolHistory history)
      {
        history = new QueryToolHistory();
        history.Initialize(globalState, executionOptions);

        historyViewModel.Tag = history;
      }

      if (!ReferenceEquals(host.Child, history))
      {
        host.Child = history;
      }

      history.RefreshContent(globalState, executionOptions);
    }
    catch (System.Exception SE)
    {
      ApplicationErrorHelper.HandleUnexpectedException(globalState, executionOptions, null, SE, false);
    }
  }

  /// <summary>
  /// Called when the host is unloaded.
  /// </summary>
  /// <param name="sender">Sender of the event.</param>
  /// <param name="E">Event information.</param>
  private void QueryToolHistory_HostUnloaded(object sender, RoutedEventArgs E)

  {
    WhenFormUnloaded(sender);
  }

  /// <summary>
  /// Connect the DBMS output control to its document.
  /// </summary>
  /// <param name="sender">Sender of the event.</param>
  /// <param name="eventArgs">Event information.</param>
  private void QueryToolDbmsOutput_ChildChanged(object sender, ChildChangedEventArgs eventArgs)
  {
    if (sender is WindowsFormsHost host &&
        host.DataContext is QueryToolDbmsOutputViewModel dbmsOutputViewModel &&
        host.Child is QueryToolDbmsOutput queryToolDbmsOutput)
    {
      dbmsOutputViewModel.Document.SetSqlDbmsOutputHelper(queryToolDbmsOutput);
    }
  }

  private void QueryToolProgress_Loaded(object sender, RoutedEventArgs eventArgs)
  {
    if (sender is QueryToolProgressView queryToolProgressView &&
        queryToolProgressView.DataContext is QueryToolProgressViewModel queryToolProgressViewModel)
    {
      queryToolProgressViewModel.Document.SetSqlProgressHelper(queryToolProgressView);
    }
  }

  /// <summary>
  /// Connect the trace control to its document.
  /// </summary>
  /// <param name="sender">Sender of the event.</param>
  /// <param name="eventArgs">Event information.</param>
  private void QueryToolTrace_ChildChanged(object sender, ChildChangedEventArgs eventArgs)
  {
    if (sender is WindowsFormsHost host &&
        host.DataContext is QueryToolTraceViewModel traceViewModel &&
        host.Child is QueryToolTrace queryToolTrace)
    {
      traceViewModel.Document.SetSqlTraceHelper(queryToolTrace);
    }
  }

  private void AvailableObjectsListView_ObjectSelected(object? sender, AvailableObjectsList.SelectedObject e)
  {
    try
    {
      Model.ActiveDocument?.FireObjectSelected(e.Item, e.DataContainerAlias);
    }
    catch (System.Exception SE)
    {
      ApplicationErrorHelper.HandleUnexpectedException(globalState, executionOptions, null, SE, false);
    }
  }

  protected override void OnClosing(CancelEventArgs e)
  {
    // Shutdown is begun before the view model gets its chance to cancel. A veto below therefore
    // does not stop a shutdown that has already started.
    base.OnClosing(e);

    if (ClosingEndsApplication)
    {
      try
      {
        BaseSystemHelper.RequestShutdown(globalState, executionOptions);
      }
      catch (System.Exception E)
      {
        ApplicationErrorHelper.HandleUnexpectedException(globalState, executionOptions, null, E, false, null, false);
      }
    }

    try {
      DateTime startUtc = DateTime.UtcNow;
      DraritixTrace.WriteLine(globalState, executionOptions,
                         "Start closing the Query Tool window.", "itgenqww002"
                         , logLevel: LoggingLevel.Debug);

      bool cancel = e.Cancel;
      // The float layout is saved before the view model decides, so it is kept even when closing
      // is cancelled.
      QueryToolWindowHelper.RememberFloatLayout(globalState, executionOptions, DockingManagerControl);
      Model.OnClosing(ref cancel);

      e.Cancel = cancel;

      if (cancel) {
        // Resets the closing flag of the base window so a later close attempt is handled again.
        IsClosing = false;
      }

      double duration = (DateTime.UtcNow - startUtc).TotalMilliseconds;
      DraritixTrace.WriteLine(globalState, executionOptions,
                         $"Done closing the Query Tool window in {duration:N0} ms; closing cancelled: {cancel}.", "itgenqww003"
                         , durationMs: duration, logLevel: LoggingLevel.Debug);
    }
    catch (System.Exception E) {
      ApplicationErrorHelper.HandleUnexpectedException(globalState, executionOptions, null, E, false);
    }
  }

  protected override void OnClosed(EventArgs e)
  {
    DateTime closedAt = DateTime.UtcNow;

    // Disposed and cleared so a second close does nothing here.
    gConnectionActivityPlacement?.Dispose();
    gConnectionActivityPlacement = null;

    // Stop listening

    try
    {
      // Unsubscribed so the connection manager, which outlives the window, no longer calls into a
      // closed window.
      Draritix.Producer.Data.DataContext.Current
                           .GetConnectionManager(globalState, executionOptions)
                           .StatusChange -= ConnectionManager_StatusChange;
    }
    catch (System.Exception E)
    {
      DraritixTrace.WriteLine(globalState, executionOptions,
                         $$"""Detaching the Query Tool window from the connection manager failed with: {{E}}.""", "itgenqww007", logLevel: LoggingLevel.Warning, tags: Draritix.Basics.LoggingTags.ExceptionHandlingTags);
    }

    base.OnClosed(e);

    try
    {
      double duration = (DateTime.UtcNow - closedAt).TotalMilliseconds;
      DraritixTrace.WriteLine(globalState, executionOptions,
                         $"The Query Tool window was closed in {duration:N0} ms."
                       , "itgenqww004"
                       , durationMs: duration, logLevel: LoggingLevel.Debug
                       );
    }
    catch (System.Exception)
    {
    }
  }

  /// <summary>
  /// Maintenance of the open and closed list of documents.
  /// </summary>
  /// <param name="sender">Sender of the event.</param>
  /// <param name="e">Event information.</param>
  private void DockingManager_DocumentClosed(object sender, DocumentClosedEventArgs e)
  {
    try
    {
      if (e.Document?.Content is QueryToolDocumentViewModel viewModel)
      {
        Model.CloseDocument(viewModel);
      }
      else
      if (Model.Documents.FirstOrDefault(b => b.TitleWithChangeIndicator == e.Document?.Title) is { } viewModel2)
      {
        Model.CloseDocument(viewModel2);
      }
      else
      {
        throw new DraritixSystemException(globalState, executionOptions, "itgenqww001", "Could not find document to close '" + e.Document?.Title + "'.");
      }
    }
    catch (Exception E)
    {
      ApplicationErrorHelper.HandleUnexpectedException(globalState, executionOptions, null, E, false);
    }
  }

  private void DockingManager_DocumentClosing(object? sender, DocumentClosingEventArgs e)
  {
    try
    {
      // Only query documents can veto; any other content closes without asking.
      if (e.Document?.Content is QueryToolDocumentViewModel queryToolDocument &&
          !Model.CanCloseDocument(queryToolDocument))
      {
        e.Cancel = true;
      }
    }
    catch (Exception E)
    {
      ApplicationErrorHelper.HandleUnexpectedException(globalState, executionOptions, null, E, false);
    }
  }
}
