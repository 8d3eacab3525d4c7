/*
 * Shows the progress of a running SQL statement as a graph of cards and lets the user steer its
 * steps. When collecting is on, the result pane asks GetRowTapForNextStatement for a row tap and
 * then calls NotifyStatementStarted and NotifyStatementEnded. A 500 ms timer then has ReadStepNow
 * hand snapshot reads to the reading scheduler, and each snapshot is drawn into Graph, the open
 * card drawer and the open details windows. After the statement ends and a few more readings are
 * done, the timer stops and the final reading joins a history of at most ten statements offered in
 * a choice list. Card menus, the toolbar and the mouse wheel act on the current row tap, on the
 * drawer under the graph and on the viewport of Editor, which is recentered after layout changes
 * until the user scrolls or zooms.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Draritix.Basics;
using Draritix.Producer.Data;
using Translations = Draritix.Producer.Data.Translations; // the Producer's translations, which these texts read

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The visual plan of a SQL statement in the workbench: detached from the
/// results, so the progress can be examined on its own screen.
/// </summary>
public partial class QueryToolProgressView : UserControl, IProgressStatementViewer, DrabeDexProgressHelper, INotifyPropertyChanged {
  /// <summary>
  /// Smallest height of the drawer.
  /// </summary>
  private const double MinimumDrawerHeight = 80;

  /// <summary>
  /// Largest share of the view the drawer may take.
  /// </summary>
  private const double MaximumDrawerShare = 0.8;

  /// <summary>
  /// Number of statements remembered in the choice list.
  /// </summary>
  private const int c_historyLength = 10;

  /// <summary>
  /// Number of readings still made after the statement ended.
  /// </summary>
  private const int ReadingsAfterEnd = 4;

  /// <summary>
  /// Distance in pixels under which the viewport counts as still centered.
  /// </summary>
  private const double CenteringTolerance = 0.5;

  /// <summary>
  /// Windows message of the horizontal wheel.
  /// </summary>
  private const int WmMouseHWheel = 0x020E;

  /// <summary>
  /// Wheel delta that doubles the zoom.
  /// </summary>
  private const double WheelDeltaPerDoubling = 360;

  /// <summary>
  /// Pixels scrolled per line of the wheel.
  /// </summary>
  private const double PixelsPerLine = 16;

  /// <summary>
  /// Details windows now open, at most one per card id: MenuDetails_Click activates an existing
  /// window instead of adding a second, and DetailsWindow_Closed removes a window once it closes,
  /// so each new reading refreshes only windows still on screen.
  /// </summary>
  private readonly List<ProgressStepDetailsWindow> _stepDetailsWindows = [];

  /// <summary>
  /// Tells whether the platform of a card can report partitions.
  /// </summary>
  private readonly ProgressPlatformReader _platformReader = new();

  #region History of statements
  /// <summary>
  /// The statements who have reported a reading, most recent first.
  /// </summary>
  private readonly List<ProgressStatementHistoryEntry> _history = [];

  /// <summary>
  /// True while _fillStatementChoice rebuilds the choice list; StatementChoice_SelectionChanged
  /// returns early meanwhile, so selecting the newest entry during the rebuild neither clears nor
  /// redraws the graph.
  /// </summary>
  private bool _fillingStatements;
  #endregion

  #region Initialization
  /// <summary>
  /// A non-owner, priority global state for the control itself, since the control is not connected
  /// to a single statement.
  /// </summary>
  private GlobalState _owner = GlobalState.ForConstructor(nameof(QueryToolProgressView));

  /// <summary>
  /// Takes the snapshots of the followed statement; ReadStepNow hands its Read call to the reading
  /// scheduler, with values copied from the statement fields.
  /// </summary>
  private readonly ProgressSnapshotReader _snapshotReader = new() {
    PlatformReader = new ProgressPlatformReader()
  };

  /// <summary>
  /// Started by OnStatementStarted, each tick calls ReadStepNow; stopped by StopReadingWhenEnded,
  /// by switching collecting off and by the clear button. A DispatcherTimer raises Tick on the
  /// dispatcher it was created on, here the one of the view.
  /// </summary>
  private readonly DispatcherTimer _readTimer = new();

  /// <summary>
  /// Built in the constructor with the view's dispatcher; it runs the snapshot reads and passes
  /// their result or exception to Step_ReadingRead or Step_ReadingFailed. Forget is called when a
  /// new statement starts and on clear.
  /// </summary>
  private readonly ProgressReadingScheduler _readingScheduler;

  #region Dependency fields
  /// <summary>
  /// Raised by NotifyPropertyChanged with the name of the calling member.
  /// </summary>
  public event PropertyChangedEventHandler? PropertyChanged;
  #endregion

  /// <summary>
  /// The graph showing the progress of the statements.
  /// </summary>
  public ProgressGraphViewModel Graph { get; }

  #region Pace of the next statement
  /// <summary>
  /// Set in the constructor and again by Initialize, each time from the owner in place at that
  /// moment.
  /// </summary>
  private ExecutionOptions _executionOptions;

  /// <summary>
  /// Pace handed to the row tap of the next statement unless everything is frozen. Pace_Changed
  /// sets it from the pace list, and FreezeEverythingButton_Click sets Frozen or FullSpeed.
  /// </summary>
  private ProgressPace _statementPace = ProgressPace.FullSpeed;

  /// <summary>
  /// When true, GetRowTapForNextStatement freezes the whole new row tap instead of setting its
  /// pace.
  /// </summary>
  private bool _freezeEverything;

  /// <summary>
  /// Follows the collect toggle. While false, GetRowTapForNextStatement gives no row tap and
  /// NotifyStatementStarted ignores the statement, so switching it on takes effect at the next
  /// statement.
  /// </summary>
  private bool _collectProgress;
  #endregion
  #endregion

  #region Statement being followed
  /// <summary>
  /// Set by Initialize.
  /// </summary>
  private QueryToolDocumentViewModel? _document;

  /// <summary>
  /// Root step of the statement being read; null before the first statement and after the clear
  /// button, and then ReadStepNow does nothing.
  /// </summary>
  private SqlExecutionStep? _rootSqlExecutionStep;

  private string? _statement;

  /// <summary>
  /// Start time given by NotifyStatementStarted; passed with the other statement fields to each
  /// snapshot read.
  /// </summary>
  private DateTime? _statementStartedUtc;

  /// <summary>
  /// Set when the statement ends; a read started after that is told the statement ended, which
  /// makes its result count down towards the stop.
  /// </summary>
  private DateTime? _statementEndedUtc;

  /// <summary>
  /// Message of a failed statement; null while it runs and when it succeeded.
  /// </summary>
  private string? _statementFailure;

  /// <summary>
  /// Readings still to take after the end; set to ReadingsAfterEnd by NotifyStatementEnded and
  /// counted down by StopReadingWhenEnded. With 4, the fifth reading of the ended statement stops
  /// the timer, about two and a half seconds after the end at one reading per 500 ms tick.
  /// </summary>
  private int _readingsToSkip;

  /// <summary>
  /// Row tap of the latest statement; the menus and toolbar steer through it, and without it every
  /// steering item of a card menu is disabled.
  /// </summary>
  private ProgressRowTap? _rowTap;
  #endregion

  #region Drawer
  /// <summary>
  /// Made on first use by ShowCardDrawer and kept afterwards; HideDrawer only clears it and
  /// collapses its border.
  /// </summary>
  private ProgressDrawer? _drawer;

  /// <summary>
  /// Card whose drawer is open; UpdateCardDrawers refreshes the drawer for this id on each reading.
  /// </summary>
  private long _drawerNodeId;
  #endregion

  /// <summary>
  /// The command telling what the user did to the cards of the graph. Bound to in the Xaml.
  /// </summary>
  public RelayCommand CardsMovedCommand { get; }

  #region Drawing the reading
  /// <summary>Size of the drawing made of the reading; memorized to detect it grew into another size.</summary>
  private Rect _lastDrawingSize;

  /// <summary>Location the viewport was last centered on.</summary>
  private Point? _centeredLocation;
  #endregion

  #region Scrolling the drawing
  /// <summary>Whether the user scrolled or zoomed the drawing himself.</summary>
  private bool _keepScrolling;

  /// <summary>
  /// Window source hooked for the horizontal wheel; null while nothing is hooked, which also keeps
  /// Editor_EnableTiltWheel from adding the hook twice.
  /// </summary>
  private HwndSource? _wheelSource;
  #endregion

  /// <summary>
  /// The order matters: the default options come before the scheduler and the graph, which take
  /// them; InitializeComponent comes before any named element such as Editor or RootGrid is
  /// touched; and RootGrid gets this view as data context so bindings under it resolve against
  /// Graph and CardsMovedCommand.
  /// </summary>
  public QueryToolProgressView() {
    _executionOptions = ExecutionOptions.GetDefaultExecutionOptions(_owner);

    InitializeComponent();

    _readingScheduler = new ProgressReadingScheduler(_owner, _executionOptions, Dispatcher);
    Graph = new ProgressGraphViewModel(_owner, _executionOptions);
    CardsMovedCommand = new RelayCommand(_ => OnCardsMoved(), null);

    InitializeSkin(_owner, _executionOptions);
    FillStrings(_owner, _executionOptions);
    FillPaces(_owner, _executionOptions);

    // Two readings per second while a statement is followed.
    _readTimer.Interval = TimeSpan.FromMilliseconds(500);
    _readTimer.Tick += ReadTimer_Tick;

    // A changed drawing extent and a resized editor both lead to recentering.
    Editor.LayoutUpdated += Editor_LayoutUpdated;
    Editor.SizeChanged += Editor_SizeChanged;

    Unloaded += UserControl_Unloaded;
    Loaded += UserControl_Loaded;
    RootGrid.DataContext = this;
    // The lamp starts red, since collecting stays off until the toggle is checked.
    UpdateCollectLamp(_owner, _executionOptions);
  }

  #region Resizing the drawer
  /// <summary>
  /// Dragging upward gives a negative VerticalChange and so a taller drawer. The height stays
  /// between MinimumDrawerHeight and 80% of the root grid, never below 80 even in a small grid.
  /// Example: height 200, dragged up 30 in a grid 500 high, gives 230 under a maximum of 400; in a
  /// grid 90 high the maximum 72 is raised to 80, so the height becomes 80.
  /// </summary>
  private void DrawerSplitter_DragDelta(object sender, DragDeltaEventArgs e) {
    try {
      double wanted = DrawerBorder.Height - e.VerticalChange;
      double maximum = Math.Max(MinimumDrawerHeight, RootGrid.ActualHeight * MaximumDrawerShare);

      DrawerBorder.Height = Math.Min(maximum, Math.Max(MinimumDrawerHeight, wanted));
    } catch (Exception ex) {
      DraritixTrace.WriteLine(_owner, _executionOptions, $"Moving the height of the drawer failed with: {ex}", "itgenqtp001", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
    }
  }
  #endregion

  #region Eyes and menus of the cards
  /// <summary>
  /// Toggles peeking on the step control of the eye's card and, when it was just armed, opens the
  /// peek drawer for that card. Nothing happens without a row tap. Disarming leaves an open drawer
  /// as it is.
  /// </summary>
  private void Eye_Click(object sender, RoutedEventArgs e) {
    try {
      if (sender is not FrameworkElement { DataContext: ProgressGraphEyeViewModel eye } || _rowTap == null) {
        return;
      }

      ProgressStepControl control = GetControlOfCard(_rowTap, eye.NodeId);
      control.IsPeeking = !control.IsPeeking;

      ProgressGraphNodeViewModel? card = null;

      // The card is looked up in Graph.Nodes to give the drawer its title; when no node matches,
      // peeking is still toggled but no drawer opens.
      foreach (ProgressGraphNodeViewModel node in Graph.Nodes) {
        if (node.Id == eye.NodeId) {
          card = node;
          break;
        }
      }

      if (control.IsPeeking && card != null) {
        ShowCardDrawer(ProgressDrawerKind.Peek, card);
      }
    } catch (Exception ex) {
      DraritixTrace.WriteLine(_owner, _executionOptions, $"Arming the eye of an edge failed with: {ex}", "itgenqtp001", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
    }
  }

  /// <summary>
  /// Opens the menu of a card below the anchor.
  /// </summary>
  public void ShowCardMenu(FrameworkElement anchor, ProgressGraphNodeViewModel node) {
    // The menu carries the node as data context but gets its items only when it opens, from
    // CardMenu_Opened.
    try {
      var menu = new ContextMenu {
        PlacementTarget = anchor,
        Placement = PlacementMode.Bottom,
        DataContext = node
      };

      menu.Opened += CardMenu_Opened;
      menu.IsOpen = true;
    } catch (Exception ex) {
      DraritixTrace.WriteLine(_owner, _executionOptions, $"Opening the menu of a card failed with: {ex}", "itgenqtp001", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
    }
  }

  /// <summary>
  /// The card a menu belongs to: the first one up the tree from its target, else its own data context.
  /// </summary>
  private static ProgressGraphNodeViewModel? FindCardOfMenu(GlobalState owner, ExecutionOptions executionOptions, ContextMenu menu) {
    // Walks up from the anchor through visual parents, taking the logical parent where an element
    // has no visual one, and stops at the first element whose data context is a card; a menu
    // without target or card falls back to its own data context.
    for (DependencyObject? element = menu.PlacementTarget; element != null; element = VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element)) {
      if (element is FrameworkElement { DataContext: ProgressGraphNodeViewModel card }) {
        return card;
      }
    }

    return menu.DataContext as ProgressGraphNodeViewModel;
  }

  /// <summary>
  /// Fills a menu opened by ShowCardMenu with the items of its card; when no card is found the menu
  /// stays as it was.
  /// </summary>
  private void CardMenu_Opened(object sender, RoutedEventArgs e) {
    if (sender is not ContextMenu menu) {
      return;
    }

    ProgressGraphNodeViewModel? card = FindCardOfMenu(_owner, _executionOptions, menu);

    if (card == null) {
      return;
    }

    FillCardMenu(_owner, _executionOptions, menu, card);
  }

  /// <summary>
  /// Fills a card's own context menu just before it opens, from the card in the element's data
  /// context.
  /// </summary>
  private void Card_ContextMenuOpening(object sender, ContextMenuEventArgs e) {
    if (sender is not FrameworkElement { ContextMenu: ContextMenu menu, DataContext: ProgressGraphNodeViewModel card }) {
      return;
    }

    FillCardMenu(_owner, _executionOptions, menu, card);
  }

  /// <summary>
  /// Fills the menu of a card with the drawers and the ways to steer its step.
  /// </summary>
  public void FillCardMenu(GlobalState owner, ExecutionOptions executionOptions, ContextMenu menu, ProgressGraphNodeViewModel node) {
    // The menu is rebuilt on each opening, so its items follow the latest snapshot and step
    // controls: details first, partitions when the step may report them, calls, the merged work
    // for a merged card, and then for every card but the platform the steering items.
    try {
      var translations = Draritix.Producer.Data.DataContext.Current.Translations;

      menu.Items.Clear();

      menu.Items.Add(CreateMenuItem(translations.fenladex_querytool_progress_menu_details, node, MenuDetails_Click));
      menu.Items.Add(new Separator());

      // The snapshot node decides whether partitions apply; without a snapshot or a node the
      // partitions item is left out.
      ProgressNode? progressNode = Graph.Snapshot?.GetNodeById(owner, executionOptions, node.Id);

      if (progressNode != null && _mayReadPartitions(owner, executionOptions, progressNode)) {
        MenuItem partitionsItem = CreateMenuItem(translations.fenladex_querytool_progress_menu_partitions, node, MenuPartitions_Click);

        // A step that may report partitions but does not run over them keeps the item, disabled,
        // with the reason as tool tip and as automation help text.
        if (!node.IsOverPartitions) {
          partitionsItem.IsEnabled = false;
          partitionsItem.ToolTip = translations.fenladex_querytool_progress_no_partitions;
          ToolTipService.SetShowOnDisabled(partitionsItem, true);
          AutomationProperties.SetHelpText(partitionsItem, translations.fenladex_querytool_progress_no_partitions);
        }

        menu.Items.Add(partitionsItem);
      }

      menu.Items.Add(CreateMenuItem(translations.fenladex_querytool_progress_menu_calls, node, MenuCalls_Click));

      if (node.IsMerged) {
        menu.Items.Add(CreateMenuItem(translations.fenladex_querytool_progress_menu_merged, node, MenuMerged_Click));
      }

      // The platform itself cannot be steered.
      if (node.IsPlatform) {
        return;
      }

      // Collects every item that steers the step, so the merged notice and the disabling without a
      // row tap below reach all of them.
      var steeringItems = new List<MenuItem>();

      // The check mark shows the control's current peeking; FindControl only looks the control up,
      // so a card without one shows unchecked.
      MenuItem peekItem = CreateCheckMenuItem(translations.fenladex_querytool_progress_menu_peek, node, FindControl(node.Id)?.IsPeeking ?? false, MenuPeek_Click);
      menu.Items.Add(peekItem);
      steeringItems.Add(peekItem);

      menu.Items.Add(new Separator());

      var paceItem = new MenuItem { Header = translations.fenladex_querytool_progress_menu_pace };

      // One checkable item per pace, fastest first; the tag holds the card and the pace together
      // so MenuPace_Checked and EntryFromSender can read both. Only the pace the control has now
      // is checked.
      foreach (var (pace, label) in GetPaceItems(_owner, _executionOptions)) {
        var item = new MenuItem {
          Header = label,
          Tag = new object[] { node, pace },
          IsCheckable = true,
          IsChecked = FindControl(node.Id)?.Pace == pace
        };

        item.Checked += MenuPace_Checked;
        paceItem.Items.Add(item);
      }

      menu.Items.Add(paceItem);
      steeringItems.Add(paceItem);

      // Checked when the control's pace is Frozen; a merged card gets the header that speaks of
      // the merged work.
      MenuItem freezeItem = CreateCheckMenuItem(
        node.IsMerged ? translations.fenladex_querytool_progress_menu_freeze_merged : translations.fenladex_querytool_progress_menu_freeze,
        node,
        FindControl(node.Id)?.Pace == ProgressPace.Frozen,
        MenuFreeze_Changed);
      MenuItem stepItem = CreateMenuItem(translations.fenladex_querytool_progress_menu_step, node, MenuStep_Click);
      MenuItem freezeAtItem = CreateMenuItem(translations.fenladex_querytool_progress_menu_freeze_at, node, MenuFreezeAt_Click);
      MenuItem stopAfterItem = CreateMenuItem(translations.fenladex_querytool_progress_menu_stop_after, node, MenuStopAfter_Click);

      menu.Items.Add(freezeItem);
      menu.Items.Add(stepItem);
      menu.Items.Add(freezeAtItem);
      menu.Items.Add(stopAfterItem);

      steeringItems.AddRange(new[] { freezeItem, stepItem, freezeAtItem, stopAfterItem });

      // On a merged card every steering item gets the notice that the merged steps are steered
      // together.
      if (node.IsMerged) {
        foreach (MenuItem mergedItem in steeringItems) {
          mergedItem.ToolTip = translations.fenladex_querytool_progress_menu_merged_together;
          AutomationProperties.SetHelpText(mergedItem, translations.fenladex_querytool_progress_menu_merged_together);
        }
      }

      // Write steps get one more item, which freezes all the writing steps of the snapshot at
      // once.
      if (node.Kind == ProgressOperatorKind.Write) {
        MenuItem freezeWritesItem = CreateMenuItem(translations.fenladex_querytool_progress_menu_freeze_writes, node, MenuFreezeWrites_Click);

        menu.Items.Add(new Separator());
        menu.Items.Add(freezeWritesItem);
        steeringItems.Add(freezeWritesItem);
      }

      // Without a row tap there is nothing to steer.
      if (_rowTap == null) {
        foreach (MenuItem disabledItem in steeringItems) {
          disabledItem.IsEnabled = false;
          disabledItem.ToolTip = translations.fenladex_querytool_progress_menu_no_watcher;
          ToolTipService.SetShowOnDisabled(disabledItem, true);
          AutomationProperties.SetHelpText(disabledItem, translations.fenladex_querytool_progress_menu_no_watcher);
        }
      }
    } catch (Exception ex) {
      DraritixTrace.WriteLine(_owner, _executionOptions, $"Opening the menu of a card failed with: {ex}", "itgenqtp001", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
    }
  }

  /// <summary>
  /// The card goes into the tag, where EntryFromSender reads it back.
  /// </summary>
  private MenuItem CreateMenuItem(string header, ProgressGraphNodeViewModel card, RoutedEventHandler click) {
    var item = new MenuItem {
      Header = header,
      Tag = card
    };

    item.Click += click;

    return item;
  }

  /// <summary>
  /// Same, checkable; Checked and Unchecked both go to the handler, which reads IsChecked to tell
  /// them apart.
  /// </summary>
  private MenuItem CreateCheckMenuItem(string header, ProgressGraphNodeViewModel card, bool isChecked, RoutedEventHandler changed) {
    var item = new MenuItem {
      Header = header,
      Tag = card,
      IsCheckable = true,
      IsChecked = isChecked
    };

    item.Checked += changed;
    item.Unchecked += changed;

    return item;
  }

  /// <summary>
  /// Looks up the row tap's control for a card; null when there is no row tap or no control for the
  /// card.
  /// </summary>
  private ProgressStepControl? FindControl(long cardId) {
    return _rowTap?.FindControl(_owner, _executionOptions, cardId);
  }

  /// <summary>
  /// Gets the step control of a card through the root step and the current snapshot; the steering
  /// handlers change its pace, peeking and limits.
  /// </summary>
  private ProgressStepControl GetControlOfCard(ProgressRowTap rowTap, long cardId) {
    return ProgressCardControl.GetControlOfCard(_owner, _executionOptions, rowTap, _rootSqlExecutionStep, cardId, Graph.Snapshot);
  }

  /// <summary>
  /// The card a menu item was made for.
  /// </summary>
  private static ProgressGraphNodeViewModel? EntryFromSender(object sender) {
    // Reads the card from either kind of tag: the card itself, as CreateMenuItem and
    // CreateCheckMenuItem set it, or a two-part array starting with the card, as the pace items
    // carry. Any other sender or tag gives null.
    if (sender is MenuItem item) {
      if (item.Tag is ProgressGraphNodeViewModel card) {
        return card;
      }

      if (item.Tag is object[] { Length: 2 } parts && parts[0] is ProgressGraphNodeViewModel taggedCard) {
        return taggedCard;
      }
    }

    return null;
  }
  #endregion

  #region Called by the result pane
  /// <summary>
  /// Linked to the document tab hosting the view.
  /// </summary>
  public void Initialize(QueryToolDocumentViewModel document) {
    // Takes the owner of the document's view model, and default options for it, for the calls made
    // from now on.
    _document = document;
    _owner = ((IViewModelHelper)document).Owner;
    _executionOptions = ExecutionOptions.GetDefaultExecutionOptions(_owner);
  }

  /// <summary>
  /// Gives the row collector of the statement about to start, when progress is collected.
  /// </summary>
  public DrabeDexExecutionRowTap? GetRowTapForNextStatement(GlobalState owner, ExecutionOptions executionOptions) {
    // Null while collecting is off. Otherwise a fresh row tap is built, frozen as a whole or set
    // to the chosen pace, and kept in _rowTap, replacing the tap of the previous statement for all
    // later steering.
    if (!_collectProgress) {
      return null;
    }

    var rowTap = new ProgressRowTap(owner, executionOptions, new Draritix.Data.ProgressRowFormatter());
    if (_freezeEverything) {
      rowTap.FreezeEverything(owner, executionOptions, true);
    } else {
      rowTap.StatementPace = _statementPace;
    }

    _rowTap = rowTap;

    return _rowTap;
  }

  /// <summary>
  /// Remembers the statement, so the progress can be drawn for it.
  /// </summary>
  public void NotifyStatementStarted(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep rootSqlExecutionStep, string statement, DateTime startedUtc) {
    // Ignores the statement while collecting is off. The scheduler is told to forget earlier work
    // before the fields switch to the new statement.
    if (!_collectProgress) {
      return;
    }

    _readingScheduler.Forget(owner, executionOptions);

    _rootSqlExecutionStep = rootSqlExecutionStep;
    _statement = statement;
    _statementStartedUtc = startedUtc;
    _statementEndedUtc = null;
    _statementFailure = null;
    // Reset so the new statement counts as running, without failure and without an end countdown.
    _readingsToSkip = 0;

    // The recentering, clearing, first reading and timer start are queued onto the view's
    // dispatcher, so they run on its thread whichever thread calls this.
    Dispatcher.BeginInvoke(new Action(OnStatementStarted));
  }

  /// <summary>
  /// Remembers the end and outcome of the statement.
  /// </summary>
  public void NotifyStatementEnded(GlobalState owner, ExecutionOptions executionOptions, bool successful, string message) {
    // An end arriving when no root step is set, as after the clear button, is not noted.
    if (_rootSqlExecutionStep == null) {
      return;
    }

    _statementEndedUtc = DateTime.UtcNow;
    _statementFailure = successful ? null : message;

    // A few more readings, so the final counts get drawn.
    _readingsToSkip = ReadingsAfterEnd;
  }
  #endregion

  /// <summary>
  /// Reads the steps of the current statement in the background and draws them.
  /// </summary>
  private void ReadStepNow(GlobalState owner, ExecutionOptions executionOptions) {
    // The statement fields are copied to locals so the read and both callbacks work with the
    // values of this call, even if a new statement starts meanwhile. Whether the statement had
    // ended is settled here too: a read started before the end reports it as running, and only
    // reads started afterwards count towards the stop.
    SqlExecutionStep? step = _rootSqlExecutionStep;

    if (step == null) {
      return;
    }

    var statement   = _statement;
    var startedUtc  = _statementStartedUtc;
    var endedUtc    = _statementEndedUtc;
    var statementFailure = _statementFailure;

    _readingScheduler.TryStart(owner, executionOptions,
      () => _snapshotReader.Read(owner, executionOptions, step, statement, startedUtc, endedUtc, statementFailure),
      (snapshot) => Step_ReadingRead(owner, executionOptions, step, snapshot, endedUtc.HasValue),
      (exception) => Step_ReadingFailed(owner, executionOptions, step, exception, endedUtc.HasValue));
  }

  /// <summary>
  /// Sets the column count for the current editor size, draws the snapshot, then refreshes the open
  /// drawer and details windows. A drawing error is logged and the end check still runs, so the
  /// countdown goes on even when drawing fails.
  /// </summary>
  private void Step_ReadingRead(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, ProgressSnapshot snapshot, bool statementEnded) {
    try {
      Graph.ColumnsPerRow = GetColumnsPerRow(owner, executionOptions);
      Graph.Show(owner, executionOptions, snapshot);
      UpdateCardDrawers(owner, executionOptions);
      Details_FillOpenWindows(owner, executionOptions);
    } catch (Exception ex) {
      DraritixTrace.WriteLine(owner, executionOptions, $"Drawing the progress of a statement failed with: {ex}", "itgenqtp001", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
    }

    StopReadingWhenEnded(owner, executionOptions, step, snapshot, statementEnded);
  }

  /// <summary>
  /// A failed read is logged and still counts towards the end; with no snapshot,
  /// StopReadingWhenEnded records the reading the graph holds.
  /// </summary>
  private void Step_ReadingFailed(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, Exception exception, bool statementEnded) {
    DraritixTrace.WriteLine(owner, executionOptions, $"Reading the progress of a statement failed with: {exception}", "itgenqtp001", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);

    StopReadingWhenEnded(owner, executionOptions, step, null, statementEnded);
  }

  /// <summary>
  /// Stops the reading of a statement that has ended, after the last few readings, and records
  /// its final reading in the history.
  /// </summary>
  private void StopReadingWhenEnded(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step, ProgressSnapshot? snapshot, bool statementEnded) {
    // Only readings of an ended statement count. Each takes one off _readingsToSkip; the one
    // finding it at zero stops the timer, detaches the row tap from the step and records the new
    // snapshot, or else the graph's reading, in the history.
    if (!statementEnded) {
      return;
    }

    if (_readingsToSkip > 0) {
      _readingsToSkip--;
      return;
    }

    _readTimer.Stop();
    step.RowTap = null;

    ProgressSnapshot? reading = snapshot ?? Graph.Reading;

    if (reading != null) {
      RecordStatement(owner, executionOptions, reading);
    }
  }

  /// <summary>
  /// The number of columns per row of the graph; null to let it arrange the work itself.
  /// </summary>
  private int? GetColumnsPerRow(GlobalState owner, ExecutionOptions executionOptions) {
    // Only a wrapped graph gets a column count. With columns side by side the editor width is cut
    // into slots of 320, otherwise the height into slots of 152, with at least one; a width of
    // 1000 gives 3, a width of 200 gives 1. An editor not measured yet gives null.
    if (!Graph.IsWrapped) {
      return null;
    }

    if (ProgressLayout.AreColumnsBesideEachOther(Graph.Orientation)) {
      return Editor.ActualWidth > 0 ? Math.Max(1, (int)(Editor.ActualWidth / 320)) : null;
    }

    return Editor.ActualHeight > 0 ? Math.Max(1, (int)(Editor.ActualHeight / 152)) : null;
  }

  #region Opening a statement
  /// <summary>
  /// Each tick starts a reading of the followed statement.
  /// </summary>
  private void ReadTimer_Tick(object? sender, EventArgs e) {
    ReadStepNow(_owner, _executionOptions);
  }
  #endregion

  #region Leaving the tab
  /// <summary>
  /// Leaving the tab drops the view's registrations and unhooks the horizontal wheel;
  /// UserControl_Loaded does both again.
  /// </summary>
  private void UserControl_Unloaded(object? sender, RoutedEventArgs e) {
    ProgressStatementRegistry.Deregister(_owner, _executionOptions, this);
    Editor_DisableTiltWheel(_owner, _executionOptions);
  }
  #endregion

  #region Listening to the horizontal wheel
  /// <summary>
  /// Listens to the horizontal wheel, so the drawing can be scrolled sideways too.
  /// </summary>
  private void Editor_EnableTiltWheel(GlobalState owner, ExecutionOptions executionOptions) {
    // The hook goes on the window source of the editor, which exists only once the view is shown,
    // hence the call from UserControl_Loaded. When the editor has no Win32 window source the cast
    // gives null and nothing is hooked.
    try {
      if (_wheelSource != null) {
        return;
      }

      _wheelSource = PresentationSource.FromVisual(Editor) as HwndSource;
      _wheelSource?.AddHook(TiltWheelHook);
    } catch (Exception ex) {
      DraritixTrace.WriteLine(owner, executionOptions, $"Listening to the horizontal wheel failed with: {ex}", "itgenqtp001", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
    }
  }

  private void Editor_DisableTiltWheel(GlobalState owner, ExecutionOptions executionOptions) {
    try {
      // Clearing the field lets the next load hook the window source again.
      _wheelSource?.RemoveHook(TiltWheelHook);
      _wheelSource = null;
    } catch (Exception ex) {
      DraritixTrace.WriteLine(owner, executionOptions, $"Releasing the horizontal wheel failed with: {ex}", "itgenqtp001", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
    }
  }

  /// <summary>
  /// Reaction to a turn of the horizontal wheel: scrolls the drawing sideways.
  /// </summary>
  private nint TiltWheelHook(nint hwnd, int message, nint wParam, nint lParam, ref bool handled) {
    // Only horizontal wheel messages over the editor are taken; all others pass on with handled
    // left alone. The delta is the signed high word of wParam, 120 per notch, and goes to
    // ScrollDrawing as a sideways scroll without the sign change used for the vertical wheel.
    if (message != WmMouseHWheel || !Editor.IsMouseOver) {
      return 0;
    }

    short tilt = (short)((long)wParam >> 16);

    ScrollDrawing(_owner, _executionOptions, wheelToTheRight: true, tilt);

    // Marked handled so the window does not process the message further.
    handled = true;

    return 0;
  }
  #endregion

  #region Zooming the drawing with the wheel
  /// <summary>
  /// Handled in the tunnelling preview: Ctrl zooms, anything else scrolls. The delta is negated for
  /// scrolling, so turning the wheel towards the user, a negative delta, moves the viewport down,
  /// or right with Shift. Marking the event handled keeps it from handlers that skip handled
  /// events.
  /// </summary>
  private void Editor_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e) {
    if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control)) {
      // Ctrl zooms around the spot under the wheel.
      ZoomDrawing(_owner, _executionOptions, e);
    } else {
      // A plain turn scrolls up and down, with shift sideways.
      ScrollDrawing(_owner, _executionOptions, Keyboard.Modifiers.HasFlag(ModifierKeys.Shift), -e.Delta);
    }

    e.Handled = true;
  }

  /// <summary>
  /// Example: one notch, delta 120, gives 2^(1/3) ≈ 1.26; three notches double the zoom, and −120
  /// gives about 0.79. Setting _keepScrolling stops automatic centering from moving the view
  /// afterwards.
  /// </summary>
  private void ZoomDrawing(GlobalState owner, ExecutionOptions executionOptions, System.Windows.Input.MouseWheelEventArgs e) {
    try {
      // The zoom doubles per three clicks; continuous for a touch pad's small turns.
      double factor = Math.Pow(2, e.Delta / WheelDeltaPerDoubling);

      Editor.ZoomAtPosition(factor, Editor.GetLocationInsideEditor(e));

      ShowZoom(_owner, _executionOptions);

      _keepScrolling = true;
    } catch (Exception ex) {
      DraritixTrace.WriteLine(owner, executionOptions, $"Zooming the progress of a statement failed with: {ex}", "itgenqtp001", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
    }
  }
  #endregion

  #region Scrolling the drawing with the wheel
  /// <summary>
  /// Keeps the viewport within the drawing plus a margin; the zoom of the drawing is left alone.
  /// </summary>
  private Point KeepScrollingInsideDrawing(GlobalState owner, ExecutionOptions executionOptions, Point viewportLocation) {
    // The allowed area is the items' extent joined with the decorators' extent when those have a
    // size; while the drawing or the viewport has no size, the wanted location comes back
    // unchanged.
    Rect extent = Editor.ItemsExtent;
    Rect decorated = Editor.DecoratorsExtent;

    if (!decorated.IsEmpty && decorated.Width > 0 && decorated.Height > 0) {
      extent.Union(decorated);
    }

    Size viewport = Editor.ViewportSize;

    if (extent.IsEmpty || extent.Width <= 0 || extent.Height <= 0 || viewport.Width <= 0 || viewport.Height <= 0) {
      return viewportLocation;
    }

    // Margin around the drawing.
    const double sea = 24;

    // Example: drawing from 0 to 1000 wide and a viewport 400 wide keep X between −24 and 624;
    // with a viewport 1200 wide the range is empty and Clamp puts X at −100, the middle of −24 and
    // −176.
    return new Point(
      Clamp(viewportLocation.X, extent.Left - sea, extent.Right + sea - viewport.Width),
      Clamp(viewportLocation.Y, extent.Top - sea, extent.Bottom + sea - viewport.Height));
  }

  /// <summary>
  /// A positive wheelClick moves the viewport right or down; a zoom of 0 or less scrolls nothing.
  /// </summary>
  private void ScrollDrawing(GlobalState owner, ExecutionOptions executionOptions, bool wheelToTheRight, double wheelClick) {
    try {
      double zoom = Editor.ViewportZoom;

      if (zoom <= 0) {
        return;
      }

      // One click scrolls the configured number of lines on the screen, whatever the zoom.
      double pixels = wheelClick / 120 * Math.Max(1, SystemParameters.WheelScrollLines) * PixelsPerLine / zoom;

      // Example: one notch of 120 with three wheel lines at zoom 2 gives 120 / 120 × 3 × 16 / 2 =
      // 24 drawing units, 48 screen pixels; at zoom 0.5 the same notch moves 96 units. A
      // WheelScrollLines below 1 counts as 1.
      Point location = Editor.ViewportLocation;

      Point wanted = wheelToTheRight
        ? new Point(location.X + pixels, location.Y)
        : new Point(location.X, location.Y + pixels);

      // The new location is clamped to the drawing plus its margin, and _keepScrolling is set so
      // automatic centering no longer moves the view.
      Editor.ViewportLocation = KeepScrollingInsideDrawing(_owner, _executionOptions, wanted);

      _keepScrolling = true;
    } catch (Exception ex) {
      DraritixTrace.WriteLine(owner, executionOptions, $"Scrolling the progress of a statement failed with: {ex}", "itgenqtp001", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
    }
  }
  #endregion

  #region Start and stop
  /// <summary>
  /// On each load, a return to the tab included, the view registers again for the statements in its
  /// history and hooks the horizontal wheel.
  /// </summary>
  private void UserControl_Loaded(object? sender, RoutedEventArgs e) {
    ProgressStatementRegistry_Claim(_owner, _executionOptions);
    Editor_EnableTiltWheel(_owner, _executionOptions);
  }

  /// <summary>
  /// Switches collecting the progress on or off. Takes effect on the next statement sent, not on
  /// the one running.
  /// </summary>
  private void Start_Changed(object sender, RoutedEventArgs e) {
    // Switching off also stops the timer, so the running statement stops being read; switching on
    // only prepares the next statement.
    _collectProgress = Start.IsChecked.GetValueOrDefault();

    if (!_collectProgress) {
      _readTimer.Stop();
    }

    UpdateCollectLamp(_owner, _executionOptions);
  }
  #endregion

  #region Clearing and exporting
  /// <summary>
  /// Stops reading and drops the followed statement, so later ticks and an end notice do nothing;
  /// the drawing is recentered and emptied. The row tap, the history and the choice list are kept.
  /// </summary>
  private void ClearButton_Click(object sender, RoutedEventArgs e) {
    _readTimer.Stop();
    _readingScheduler.Forget(_owner, _executionOptions);

    _rootSqlExecutionStep = null;
    _statement = null;

    UpdateDrawer(_owner, _executionOptions);
    Graph.Clear(_owner, _executionOptions);
  }

  /// <summary>
  /// Offers the formats the progress can be written in.
  /// </summary>
  private void ExportButton_Click(object sender, RoutedEventArgs e) {
    try {
      // Nothing is offered before a snapshot exists. Each format's item carries its file extension
      // as tag, which MenuExport_Click uses both for the dialog filter and to pick the writer.
      if (Graph.Snapshot == null || sender is not FrameworkElement anchor) {
        return;
      }

      var translations = Draritix.Producer.Data.DataContext.Current.Translations;

      var menu = new ContextMenu {
        PlacementTarget = anchor,
        Placement = PlacementMode.Bottom
      };

      var formats = new[] {
        (translations.fenladex_querytool_progress_export_text, "txt"),
        (translations.fenladex_querytool_progress_export_json, "json"),
        (translations.fenladex_querytool_progress_export_svg, "svg"),
        (translations.fenladex_querytool_progress_export_html, "html"),
        (translations.fenladex_querytool_progress_export_mermaid, "mmd")
      };

      foreach (var (label, extension) in formats) {
        var item = new MenuItem {
          Header = label,
          Tag = extension
        };

        item.Click += MenuExport_Click;
        menu.Items.Add(item);
      }

      menu.IsOpen = true;
    } catch (Exception ex) {
      DraritixTrace.WriteLine(_owner, _executionOptions, $"Offering the ways of writing the progress of a statement failed with: {ex}", "itgenqtp002", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
    }
  }

  private void MenuExport_Click(object sender, RoutedEventArgs e) {
    // The snapshot is taken before the dialog opens, so the file holds the reading shown when the
    // format was chosen. An unknown extension falls back to text in both switches.
    ProgressSnapshot? snapshot = Graph.Snapshot;

    if (snapshot == null || sender is not MenuItem { Tag: string extension }) {
      return;
    }

    try {
      using (System.Windows.Forms.SaveFileDialog dialog = UtilityBase.Current.GetSaveFileDialog("progress")) {
        dialog.Filter = extension switch {
          "json" => "JSON (*.json)|*.json",
          "svg" => "Picture (*.svg)|*.svg",
          "html" => "Report (*.html)|*.html",
          "mmd" => "Mermaid (*.mmd)|*.mmd",
          _ => "Text (*.txt)|*.txt"
        };
        dialog.DefaultExt = extension;
        dialog.FileName = "progress." + extension;

        if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK || string.IsNullOrEmpty(dialog.FileName)) {
          return;
        }

        // The column count goes to the writers only while wrapping is on; SVG and HTML also take
        // the card arrangement and orientation, Mermaid only the orientation and the row flow,
        // text and JSON none of the layout.
        int? columnsPerRow = WrapButton.IsChecked.GetValueOrDefault() ? Graph.ColumnsPerRow : null;
        IReadOnlyDictionary<long, ProgressLayout.Placement> arrangement = Graph.GetArrangement(_owner, _executionOptions);

        string text = extension switch {
          "json" => ProgressWriter.ToJson(_owner, _executionOptions, snapshot),
          "svg" => ProgressWriter.ToSvg(_owner, _executionOptions, snapshot, columnsPerRow, arrangement, Graph.Orientation),
          "html" => ProgressWriter.ToHtml(_owner, _executionOptions, snapshot, columnsPerRow, arrangement, Graph.Orientation),
          "mmd" => ProgressWriter.ToMermaid(_owner, _executionOptions, snapshot, Graph.Orientation, Graph.RowsFlowToTheRight),
          _ => ProgressWriter.ToText(_owner, _executionOptions, snapshot)
        };

        FileBasicUtility.WriteAllTextToFile(_owner, _executionOptions, dialog.FileName, text, false, null, false, 3, 250, 100, null, null, true);
      }
    } catch (Exception ex) {
      DraritixTrace.WriteLine(_owner, _executionOptions, $"Writing the progress of a statement failed with: {ex}", "itgenqtp002", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
    }
  }
  #endregion

  #region Opening and closing the drawer
  /// <summary>
  /// Folding changes what is drawn, so the graph's reading is drawn again at once rather than on
  /// the next tick, which also works after the statement ended.
  /// </summary>
  private void FoldDoneButton_Click(object sender, RoutedEventArgs e) {
    Graph.FoldDone(_owner, _executionOptions);

    ShowOnScreen(_owner, _executionOptions);
  }

  private void UnfoldButton_Click(object sender, RoutedEventArgs e) {
    Graph.Unfold(_owner, _executionOptions);

    ShowOnScreen(_owner, _executionOptions);
  }
  #endregion

  /// <summary>
  /// Toggles the fold of one card and redraws the same way.
  /// </summary>
  internal void FoldCard(ProgressGraphNodeViewModel card) {
    Graph.ToggleFold(_owner, _executionOptions, card.Id);

    ShowOnScreen(_owner, _executionOptions);
  }

  /// <summary>
  /// Draws the reading of the selected statement back on the screen, with the folds kept.
  /// </summary>
  private void ShowOnScreen(GlobalState owner, ExecutionOptions executionOptions) {
    // Nothing is drawn before a first reading.
    ProgressSnapshot? reading = Graph.Reading;

    if (reading == null) {
      return;
    }

    Graph.Show(owner, executionOptions, reading);
  }

  #region Drawing the reading
  /// <summary>
  /// Recenters the drawing and has the graph lay its cards out again.
  /// </summary>
  private void Layout_Click(object sender, RoutedEventArgs e) {
    UpdateDrawer(_owner, _executionOptions);
    Graph.ReLayout(_owner, _executionOptions);
  }
  #endregion

  /// <summary>
  /// Forgets that the user scrolled and centers the drawing again.
  /// </summary>
  private void UpdateDrawer(GlobalState owner, ExecutionOptions executionOptions) {
    // This UpdateDrawer is about the drawing's viewport, unlike the overload with a kind, which
    // fills the card drawer. The centered location is forgotten too; otherwise
    // CenterDrawingByOwner would measure against the old spot and take the difference for a user
    // scroll.
    _keepScrolling = false;
    _centeredLocation = null;

    CenterDrawing(owner, executionOptions);
  }

  /// <summary>
  /// Queued at Loaded priority, below layout and rendering, so it runs once the pending layout pass
  /// is done; every call queues its own centering.
  /// </summary>
  private void CenterDrawing(GlobalState owner, ExecutionOptions executionOptions) {
    GlobalState capturedOwner = owner;
    ExecutionOptions capturedExecutionOptions = executionOptions;

    // After the layout pass: the size of the drawings, and the size of the viewport, must be known.
    Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => CenterDrawingByOwner(capturedOwner, capturedExecutionOptions)));
  }

  /// <summary>
  /// Puts the drawing in the middle of the window, when the layout of the drawing has changed.
  /// </summary>
  private void Editor_LayoutUpdated(object? sender, EventArgs e) {
    // LayoutUpdated is raised on every layout pass, so the drawing is recentered only when the
    // items' extent differs from the last one seen; without that check every pass would queue a
    // centering.
    Rect extent = Editor.ItemsExtent;

    if (extent == _lastDrawingSize) {
      return;
    }

    _lastDrawingSize = extent;

    CenterDrawing(_owner, _executionOptions);
  }

  /// <summary>
  /// Nothing is done once the user has taken over. A viewport more than half a pixel away from
  /// where it was last centered counts as moved by the user, and centering stops until the
  /// parameterless UpdateDrawer resets it.
  /// </summary>
  private void CenterDrawingByOwner(GlobalState owner, ExecutionOptions executionOptions) {
    if (_keepScrolling) {
      return;
    }

    // The viewport moved away from where it was centered: the user took over.
    if (_centeredLocation.HasValue) {
      if (Math.Abs(Editor.ViewportLocation.X - _centeredLocation.Value.X) > CenteringTolerance
          || Math.Abs(Editor.ViewportLocation.Y - _centeredLocation.Value.Y) > CenteringTolerance) {
        _keepScrolling = true;
        return;
      }
    }

    Size viewport = Editor.ViewportSize;

    if (viewport.Width <= 0 || viewport.Height <= 0) {
      return;
    }

    Rect extent = Editor.ItemsExtent;

    if (extent.IsEmpty || extent.Width <= 0 || extent.Height <= 0) {
      return;
    }

    Rect decorated = Editor.DecoratorsExtent;

    if (!decorated.IsEmpty && decorated.Width > 0 && decorated.Height > 0) {
      extent.Union(decorated);
    }

    // Per axis, a drawing that fits with 24 on each side is centered, else its start is shown with
    // a margin of 24. Example: extent X 0, width 300, viewport 500: 348 ≤ 500, so X = (300 − 500)
    // / 2 = −100; with width 600, X is −24.
    var viewportLocation = new Point(
      extent.Width  + 48 <= viewport.Width  ? extent.X + (extent.Width  - viewport.Width)  / 2 : extent.X - 24,
      extent.Height + 48 <= viewport.Height ? extent.Y + (extent.Height - viewport.Height) / 2 : extent.Y - 24);

    Editor.ViewportLocation = viewportLocation;

    // The location is remembered only when the editor kept exactly the value set; it is the
    // reference for the user-scroll check above.
    if (Editor.ViewportLocation == viewportLocation) {
      _centeredLocation = viewportLocation;
    }
  }

  /// <summary>
  /// A resized editor changes the viewport, so the drawing is centered again unless the user has
  /// scrolled.
  /// </summary>
  private void Editor_SizeChanged(object sender, SizeChangedEventArgs e) {
    CenterDrawing(_owner, _executionOptions);
  }

  #region Fitting the drawing on the screen
  /// <summary>
  /// Fits the drawing and updates the zoom text; unlike the wheel, this leaves _keepScrolling as it
  /// is.
  /// </summary>
  private void FitButton_Click(object sender, RoutedEventArgs e) {
    Editor.FitToScreen();

    ShowZoom(_owner, _executionOptions);
  }
  #endregion

  #region Zooming the drawing
  /// <summary>
  /// Zooms by 1.25 around the viewport location, and ZoomOutButton_Click by 0.8, its inverse; the
  /// buttons leave _keepScrolling as it is.
  /// </summary>
  private void ZoomInButton_Click(object sender, RoutedEventArgs e) {
    Editor.ZoomAtPosition(1.25, Editor.ViewportLocation);

    ShowZoom(_owner, _executionOptions);
  }

  private void ZoomOutButton_Click(object sender, RoutedEventArgs e) {
    Editor.ZoomAtPosition(1 / 1.25, Editor.ViewportLocation);

    ShowZoom(_owner, _executionOptions);
  }
  #endregion

  #region Orientation of the drawing
  /// <summary>
  /// Switching wrapping recenters the drawing and has the graph lay it out again.
  /// </summary>
  private void WrapButton_Click(object sender, RoutedEventArgs e) {
    Graph.IsWrapped = WrapButton.IsChecked.GetValueOrDefault();

    UpdateDrawer(_owner, _executionOptions);
    Graph.ReLayout(_owner, _executionOptions);
  }
  #endregion

  #region Rotating the drawing
  /// <summary>
  /// The column count depends on the orientation, so it is worked out again before the new layout;
  /// the rotate button then tells the new orientation.
  /// </summary>
  private void RotateButton_Click(object sender, RoutedEventArgs e) {
    Graph.Orientation = ProgressLayout.Turn(Graph.Orientation);
    Graph.ColumnsPerRow = GetColumnsPerRow(_owner, _executionOptions);

    UpdateOrientationButton(_owner, _executionOptions);

    UpdateDrawer(_owner, _executionOptions);
    Graph.ReLayout(_owner, _executionOptions);
  }

  /// <summary>
  /// Builds the tool tip from the rotate texts with the orientation's name filled into the last
  /// one, uses it as automation name as well, and returns the name; an orientation not listed falls
  /// back to left to right.
  /// </summary>
  private string UpdateOrientationButton(GlobalState owner, ExecutionOptions executionOptions) {
    // The accessibility name of the rotate button also tells the current orientation.
    var translations = Draritix.Producer.Data.DataContext.Current.Translations;

    var orientation     = Graph.Orientation switch {
      ProgressOrientation.TopToBottom => translations.fenladex_querytool_progress_orientation_top_to_bottom,
      ProgressOrientation.RightToLeft => translations.fenladex_querytool_progress_orientation_right_to_left,
      ProgressOrientation.BottomToTop => translations.fenladex_querytool_progress_orientation_bottom_to_top,
      _ => translations.fenladex_querytool_progress_orientation_left_to_right
    };

    var toolTip = $"{translations.fenladex_querytool_progress_rotate_supertip} {translations.fenladex_querytool_progress_rotate_use} {translations.fenladex_querytool_progress_rotate_cycle} {string.Format(CultureInfo.CurrentCulture, translations.fenladex_querytool_progress_rotate_now_par1, orientation)}";

    RotateButton.Content       = translations.fenladex_querytool_progress_rotate;
    RotateButton.ToolTip       = toolTip;
    AutomationProperties.SetName(RotateButton, toolTip);

    return orientation;
  }
  #endregion

  #region Freezing all the work
  /// <summary>
  /// Reads the pace from the tag of the chosen item; it applies at once to the current row tap and
  /// to those of later statements. Items without a pace tag are ignored.
  /// </summary>
  private void Pace_Changed(object sender, SelectionChangedEventArgs e) {
    if (CmbReadingPace.SelectedItem is System.Windows.Controls.ComboBoxItem { Tag: ProgressPace pace }) {
      _statementPace = pace;

      if (_rowTap != null) {
        _rowTap.StatementPace = pace;
      }
    }
  }

  /// <summary>
  /// The button text switches to the opposite action. Freezing sets the pace of later statements to
  /// Frozen and unfreezing sets FullSpeed; the current row tap, if any, is frozen or released at
  /// once.
  /// </summary>
  private void FreezeEverythingButton_Click(object sender, RoutedEventArgs e) {
    var frozen = FreezeButton.IsChecked.GetValueOrDefault();

    FreezeButton.Content    = frozen
      ? Draritix.Producer.Data.DataContext.Current.Translations.fenladex_querytool_progress_unleash_all
      : Draritix.Producer.Data.DataContext.Current.Translations.fenladex_querytool_progress_freeze_all;
    _freezeEverything = frozen;
    _statementPace    = frozen
      ? ProgressPace.Frozen
      : ProgressPace.FullSpeed;

    _rowTap?.FreezeEverything(_owner, _executionOptions, frozen);
  }

  /// <summary>
  /// Lets a few rows of the frozen work go by.
  /// </summary>
  private void StepButton_Click(object sender, RoutedEventArgs e) {
    // Lets 10 rows go on the row tap without naming a card; nothing without a row tap.
    _rowTap?.Step(_owner, _executionOptions, null, 10);
  }

  /// <summary>
  /// The help window is modal and owned by the view's window.
  /// </summary>
  private void HelpButton_Click(object sender, RoutedEventArgs e) {
    new ProgressHelpWindow(_owner, _executionOptions) {
      Owner = Window.GetWindow(this)
    }.ShowDialog();
  }
  #endregion

  #region Details of a card
  /// <summary>
  /// One details window per card: an open one is brought forward; otherwise a new window, titled
  /// with the card's automation name cut to 80 characters, is listed, filled with the current
  /// reading and shown without blocking.
  /// </summary>
  private void MenuDetails_Click(object sender, RoutedEventArgs e) {
    ProgressGraphNodeViewModel? card = EntryFromSender(sender);

    if (card == null) {
      return;
    }

    try {
      ProgressStepDetailsWindow? details = _stepDetailsWindows.Find(window => window.NodeId == card.Id);

      if (details != null) {
        details.Activate();
        return;
      }

      details = new ProgressStepDetailsWindow(_owner, _executionOptions, card.Id, card.AutomationName.CutOutWithEllipsis(80)) {
        Owner = Window.GetWindow(this)
      };
      details.Closed += DetailsWindow_Closed;
      _stepDetailsWindows.Add(details);

      Details_FillWindow(_owner, _executionOptions, details);

      details.Show();
    } catch (Exception ex) {
      DraritixTrace.WriteLine(_owner, _executionOptions, $"Opening the details of a card failed with: {ex}", "itgenqtp001", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
    }
  }

  private void DetailsWindow_Closed(object? sender, EventArgs e) {
    if (sender is ProgressStepDetailsWindow details) {
      _stepDetailsWindows.Remove(details);
    }
  }

  /// <summary>
  /// Fills the details windows still open with the latest reading of their card.
  /// </summary>
  private void Details_FillOpenWindows(GlobalState owner, ExecutionOptions executionOptions) {
    // Called after each drawn reading.
    foreach (var openWindow in _stepDetailsWindows) {
      Details_FillWindow(owner, executionOptions, openWindow);
    }
  }

  private void Details_FillWindow(GlobalState owner, ExecutionOptions executionOptions, ProgressStepDetailsWindow detailsWindow) {
    // A window whose card is not in the current snapshot keeps what it showed; otherwise it gets
    // the node, the snapshot, the steps found for the card from the root step, snapshot and merge
    // state, and whether partitions may be shown.
    ProgressSnapshot? snapshot  = Graph.Snapshot;
    ProgressNode?     progressNode = snapshot?.GetNodeById(owner, executionOptions, detailsWindow.NodeId);

    if (snapshot == null || progressNode == null) {
      return;
    }

    bool supportsPartitions = _mayReadPartitions(owner, executionOptions, progressNode);

    detailsWindow.ShowReading(
      owner,
      executionOptions,
      progressNode,
      snapshot,
      ProgressDrawerReader.FindStepsOfCard(owner, executionOptions, _rootSqlExecutionStep, detailsWindow.NodeId, snapshot, Graph.Merged),
      supportsPartitions);
  }

  /// <summary>
  /// Whether partitions can be shown for the step: not for an exchange, and only when the step runs
  /// over partitions or its platform can report them.
  /// </summary>
  private bool _mayReadPartitions(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node)
    => node.Kind != ProgressOperatorKind.Worker
       && (node.IsOverPartitions || _platformReader.SupportsPartitions(owner, executionOptions, node.DataContainerAlias, node.ProviderName));
  #endregion

  #region Statements, the partitions, the calls and the peek
  /// <summary>
  /// Opens the partitions drawer for the item's card.
  /// </summary>
  private void MenuPartitions_Click(object sender, RoutedEventArgs e) {
    ShowCardDrawer(ProgressDrawerKind.Partitions, EntryFromSender(sender));
  }

  private void MenuCalls_Click(object sender, RoutedEventArgs e) {
    ShowCardDrawer(ProgressDrawerKind.Calls, EntryFromSender(sender));
  }

  /// <summary>
  /// A checkable item has already toggled its check mark when Click is raised, so IsChecked is the
  /// state the user wants.
  /// </summary>
  private void MenuPeek_Click(object sender, RoutedEventArgs e) {
    ProgressGraphNodeViewModel? card = EntryFromSender(sender);

    if (card == null || _rowTap == null) {
      return;
    }

    ProgressStepControl control = GetControlOfCard(_rowTap, card.Id);
    control.IsPeeking = sender is MenuItem { IsChecked: true };

    // Opens the peek as well, when arming.
    if (control.IsPeeking) {
      ShowCardDrawer(ProgressDrawerKind.Peek, card);
    }
  }

  /// <summary>
  /// Only Checked is wired; the submenu is built again on each opening, so its marks then follow
  /// the control's pace.
  /// </summary>
  private void MenuPace_Checked(object sender, RoutedEventArgs e) {
    if (sender is not MenuItem { Tag: object[] { Length: 2 } parts }) {
      return;
    }

    if (parts[0] is not ProgressGraphNodeViewModel card || parts[1] is not ProgressPace pace || _rowTap == null) {
      return;
    }

    GetControlOfCard(_rowTap, card.Id).Pace = pace;
  }

  /// <summary>
  /// Unchecking sets Inherited, not the pace the step had before the freeze.
  /// </summary>
  private void MenuFreeze_Changed(object sender, RoutedEventArgs e) {
    ProgressGraphNodeViewModel? card = EntryFromSender(sender);

    if (card == null || _rowTap == null) {
      return;
    }

    bool frozen = sender is MenuItem { IsChecked: true };

    GetControlOfCard(_rowTap, card.Id).Pace = frozen ? ProgressPace.Frozen : ProgressPace.Inherited;
  }

  /// <summary>
  /// Lets 10 rows of this card's step go by.
  /// </summary>
  private void MenuStep_Click(object sender, RoutedEventArgs e) {
    ProgressGraphNodeViewModel? card = EntryFromSender(sender);

    if (card == null || _rowTap == null) {
      return;
    }

    GetControlOfCard(_rowTap, card.Id);
    _rowTap.Step(_owner, _executionOptions, card.Id, 10);
  }

  /// <summary>
  /// Freezes every step that writes.
  /// </summary>
  private void MenuFreezeWrites_Click(object sender, RoutedEventArgs e) {
    // Freezes every Write node of the current snapshot, whichever write card the menu came from.
    if (_rowTap == null || Graph.Snapshot == null) {
      return;
    }

    foreach (ProgressNode node in Graph.Snapshot.Nodes) {
      if (node.Kind == ProgressOperatorKind.Write) {
        GetControlOfCard(_rowTap, node.Id).Pace = ProgressPace.Frozen;
      }
    }
  }

  /// <summary>
  /// The dialog opens with the control's current column and value; they change only when it closes
  /// with OK.
  /// </summary>
  private void MenuFreezeAt_Click(object sender, RoutedEventArgs e) {
    ProgressGraphNodeViewModel? card = EntryFromSender(sender);

    if (card == null || _rowTap == null) {
      return;
    }

    ProgressStepControl control = GetControlOfCard(_rowTap, card.Id);

    using (var form = new ProgressFreezeAtForm(_owner, _executionOptions, control.FreezeOnColumn, control.FreezeOnValue)) {
      if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK) {
        return;
      }

      control.FreezeOnColumn = form.ColumnNumber;
      control.FreezeOnValue = form.Value;
    }
  }

  /// <summary>
  /// The dialog opens with the control's current row limit, which changes only when it closes with
  /// OK.
  /// </summary>
  private void MenuStopAfter_Click(object sender, RoutedEventArgs e) {
    ProgressGraphNodeViewModel? card = EntryFromSender(sender);

    if (card == null || _rowTap == null) {
      return;
    }

    ProgressStepControl control = GetControlOfCard(_rowTap, card.Id);

    using (var form = new ProgressStopAfterForm(_owner, _executionOptions, control.StopAfterRows)) {
      if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK) {
        return;
      }

      control.StopAfterRows = form.RowCount;
    }
  }

  /// <summary>
  /// Opens one of the drawers of a card under the graph.
  /// </summary>
  private void ShowCardDrawer(ProgressDrawerKind kind, ProgressGraphNodeViewModel? card) {
    // The drawer is made once, its close request wired to HideDrawer and placed in DrawerHost;
    // later calls reuse it. The card id is kept so each reading refreshes the drawer through
    // UpdateCardDrawers.
    if (card == null) {
      return;
    }

    try {
      if (_drawer == null) {
        _drawer = new ProgressDrawer();

        _drawer.CloseRequested += (_, _) => HideDrawer();
        DrawerHost.Child = _drawer;
      }

      _drawerNodeId        = card.Id;
      DrawerBorder.Visibility = Visibility.Visible;
      DrawerSplitter.Visibility = Visibility.Visible;

      UpdateDrawer(_owner, _executionOptions, kind, card.Id, card.Title);
    } catch (Exception ex) {
      DraritixTrace.WriteLine(_owner, _executionOptions, $"Opening the drawer of a card failed with: {ex}", "itgenqtp001", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
    }
  }

  /// <summary>
  /// Reads the contents of a drawer about a card and shows it; nothing when the card has no
  /// step yet.
  /// </summary>
  private void UpdateDrawer(GlobalState owner, ExecutionOptions executionOptions, ProgressDrawerKind kind, long cardId, string title) {
    // Peek and merged drawers are filled on each call. Partitions and calls are read only when the
    // change count of the card's steps differs from the one the drawer was filled from, so an
    // unchanged reading reads nothing again; a card with no steps yet leaves the drawer as it is.
    if (_drawer == null) {
      return;
    }

    var translations = Draritix.Producer.Data.DataContext.Current.Translations;

    if (kind == ProgressDrawerKind.Peek) {
      ProgressStepControl? control = FindControl(cardId);
      // Without a step control the peek shows an empty table.
      System.Data.DataTable peek    = control == null
        ? new System.Data.DataTable("Peek")
        : ProgressDrawerReader.ReadPeek(owner, executionOptions, control);

      _drawer.ShowPeek(
        owner,
        executionOptions,
        StringifyFormat.FormatSafe(translations.fenladex_querytool_progress_peek_title_par1, title),
        cardId,
        peek);

      return;
    }

    if (kind == ProgressDrawerKind.Merged) {
      // The merged count is written with group separators, 0 when the node is missing; 1234 reads
      // "1,234" in an English culture.
      ProgressNode? folder = Graph.Snapshot?.GetNodeById(owner, executionOptions, cardId);

      _drawer.ShowMerged(
        owner,
        executionOptions,
        StringifyFormat.FormatSafe(
          translations.fenladex_querytool_progress_merged_title_par1,
          (folder?.MergedCount ?? 0).ToString("N0", CultureInfo.CurrentCulture)),
        cardId,
        ProgressDrawerReader.ReadMerged(owner, executionOptions, folder));

      return;
    }

    var steps = ProgressDrawerReader.FindStepsOfCard(owner, executionOptions, _rootSqlExecutionStep, cardId, Graph.Snapshot, Graph.Merged);

    if (steps.Count == 0) {
      return;
    }

    // A reading without a change leaves the drawer alone.
    long changes = ProgressDrawerReader.GetChanges(owner, executionOptions, steps);

    if (_drawer.IsFilledFrom(kind, cardId, changes)) {
      return;
    }

    if (kind == ProgressDrawerKind.Partitions) {
      var partitions = ProgressDrawerReader.ReadPartitions(owner, executionOptions, steps);

      _drawer.ShowPartitions(
        owner,
        executionOptions,
        StringifyFormat.FormatSafe(translations.fenladex_querytool_progress_partitions_title_par1, title),
        cardId,
        partitions);

      _drawer.MarkFilledFrom(kind, cardId, changes);
    } else if (kind == ProgressDrawerKind.Calls) {
      var calls = ProgressDrawerReader.ReadCalls(owner, executionOptions, steps, out int shown);

      // When fewer calls are listed than the count returned in shown, the title names both
      // numbers, such as 200 and 1,500; otherwise the plain title is used.
      string callsTitle = calls.Count < shown
        ? StringifyFormat.FormatSafe(
          translations.fenladex_querytool_progress_calls_bounded_title_par3,
          title,
          calls.Count.ToString("N0", CultureInfo.CurrentCulture),
          shown.ToString("N0", CultureInfo.CurrentCulture))
        : StringifyFormat.FormatSafe(translations.fenladex_querytool_progress_calls_title_par1, title);

      _drawer.ShowCalls(
        owner,
        executionOptions,
        callsTitle,
        cardId,
        calls);

      _drawer.MarkFilledFrom(kind, cardId, changes);
    }
  }

  private void MenuMerged_Click(object sender, RoutedEventArgs e) {
    ShowCardDrawer(ProgressDrawerKind.Merged, EntryFromSender(sender));
  }

  /// <summary>
  /// Shows the work merged into a card.
  /// </summary>
  internal void ShowMerged(ProgressGraphNodeViewModel card) {
    ShowCardDrawer(ProgressDrawerKind.Merged, card);
  }

  /// <summary>
  /// Keeps the open drawer in step with the latest reading.
  /// </summary>
  private void UpdateCardDrawers(GlobalState owner, ExecutionOptions executionOptions) {
    // Only a visible drawer with a kind is refreshed; a card missing from the snapshot gets an
    // empty title.
    if (_drawer == null || _drawer.Kind == ProgressDrawerKind.None || DrawerBorder.Visibility != Visibility.Visible) {
      return;
    }

    ProgressNode? node = Graph.Snapshot?.GetNodeById(owner, executionOptions, _drawerNodeId);
    UpdateDrawer(owner, executionOptions, _drawer.Kind, _drawerNodeId, node?.Title ?? string.Empty);
  }
  #endregion

  /// <summary>
  /// The drawer stays in DrawerHost for reuse; its content is cleared and border and splitter
  /// collapsed, which also stops UpdateCardDrawers refreshing it.
  /// </summary>
  private void HideDrawer() {
    _drawer?.Clear();

    DrawerBorder.Visibility   = Visibility.Collapsed;
    DrawerSplitter.Visibility = Visibility.Collapsed;
  }

  #region Collecting the progress
  /// <summary>
  /// Remembers the reading of the statement just made, and offers it next to the previous ones.
  /// </summary>
  private void RecordStatement(GlobalState owner, ExecutionOptions executionOptions, ProgressSnapshot snapshot) {
    // The newest entry goes first, and beyond ten the oldest fall off the end, so an eleventh
    // statement pushes out the first. An entry with a statement id is registered for this view
    // under that id; one without is only listed.
    var entry = new ProgressStatementHistoryEntry(owner, executionOptions, snapshot);

    _history.Insert(0, entry);

    while (_history.Count > c_historyLength) {
      _history.RemoveAt(_history.Count - 1);
    }

    if (entry.SqlStatementId.HasValue) {
      ProgressStatementRegistry.Register(owner, executionOptions, entry.SqlStatementId.Value, this);
    }

    _fillStatementChoice(owner, executionOptions);
  }

  /// <summary>
  /// Lists the memorized statements in the choice list, the newest first, and shows the newest.
  /// </summary>
  private void _fillStatementChoice(GlobalState owner, ExecutionOptions executionOptions) {
    // The flag is reset in finally, so an exception while filling does not leave the list ignoring
    // later selections.
    _fillingStatements = true;

    try {
      StatementChoice.Items.Clear();

      foreach (var entry in _history) {
        StatementChoice.Items.Add(new System.Windows.Controls.ComboBoxItem { Content = entry.Label, Tag = entry });
      }

      if (StatementChoice.Items.Count > 0) {
        StatementChoice.SelectedIndex = 0;
      }
    } finally {
      _fillingStatements = false;
    }
  }

  /// <summary>
  /// A choice by the user recenters, clears the graph and draws the chosen entry's snapshot with
  /// columns for the current editor size.
  /// </summary>
  private void StatementChoice_SelectionChanged(object sender, SelectionChangedEventArgs e) {
    try {
      if (_fillingStatements) {
        return;
      }

      if (StatementChoice.SelectedItem is not System.Windows.Controls.ComboBoxItem { Tag: ProgressStatementHistoryEntry entry }) {
        return;
      }

      // The graph positions of the previous statement are no use for this one.
      UpdateDrawer(_owner, _executionOptions);
      Graph.Clear(_owner, _executionOptions);

      Graph.ColumnsPerRow = GetColumnsPerRow(_owner, _executionOptions);
      Graph.Show(_owner, _executionOptions, entry.Snapshot);
    } catch (Exception ex) {
      DraritixTrace.WriteLine(_owner, _executionOptions, $"Showing a statement of the list failed with: {ex}", "itgenqtp001", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
    }
  }

  /// <summary>
  /// Registers this view again for the statements it remembers, when it is loaded again.
  /// </summary>
  private void ProgressStatementRegistry_Claim(GlobalState owner, ExecutionOptions executionOptions) {
    // Only entries with a statement id are registered.
    foreach (var entry in _history) {
      if (entry.SqlStatementId.HasValue) {
        ProgressStatementRegistry.Register(owner, executionOptions, entry.SqlStatementId.Value, this);
      }
    }
  }
  #endregion

  #region Opening collected statements
  /// <summary>
  /// Brings this view forward and shows the reading the statement left behind.
  /// </summary>
  public bool ShowStatement(GlobalState owner, ExecutionOptions executionOptions, Guid sqlStatementId) {
    // Returns at once whether the statement is in the history; selecting it and activating the
    // window are queued onto the dispatcher. The index is checked again when the action runs,
    // since the list can change before then, and the selection draws the reading through
    // StatementChoice_SelectionChanged.
    bool found = false;

    for (int i = 0; i < _history.Count; i++) {
      if (_history[i].SqlStatementId != sqlStatementId) {
        continue;
      }

      found = true;
      int selected = i;

      Dispatcher.BeginInvoke(new Action(() => {
        if (selected < StatementChoice.Items.Count) {
          StatementChoice.SelectedIndex = selected;
        }

        Window.GetWindow(this)?.Activate();
      }));

      break;
    }

    return found;
  }
  #endregion

  #region Zooming
  /// <summary>
  /// The zoom as a whole percentage in the current culture: 1.25 reads "125 %".
  /// </summary>
  private void ShowZoom(GlobalState owner, ExecutionOptions executionOptions) {
    ZoomText.Text = string.Format("{0:N0} %", Editor.ViewportZoom * 100);
  }
  #endregion

  #region Appearance
  /// <summary>
  /// Colors the lamp of the collect button: green when collecting, red when not.
  /// </summary>
  private void UpdateCollectLamp(GlobalState owner, ExecutionOptions executionOptions) {
    // A new brush is made on each call.
    CollectLamp.Fill = _collectProgress
      ? new SolidColorBrush(Color.FromRgb(34, 139, 34))
      : new SolidColorBrush(Color.FromRgb(178, 34, 34));
  }

  /// <summary>
  /// Texts, tool tips and automation names come from the translations of the current data context;
  /// the rotate button's texts come from UpdateOrientationButton.
  /// </summary>
  private void FillStrings(GlobalState owner, ExecutionOptions executionOptions) {
    Translations translations = Draritix.Producer.Data.DataContext.Current.Translations;

    CollectText.Text    = translations.fenladex_querytool_progress_collect;
    Start.ToolTip       = translations.fenladex_querytool_progress_collect_supertip;

    ClearButton.Content = translations.fenladex_clear;
    ClearButton.ToolTip = translations.fenladex_querytool_progress_clear_supertip;

    ExportButton.Content = translations.fenladex_querytool_progress_export;
    ExportButton.ToolTip = translations.fenladex_querytool_progress_export_supertip;

    FoldDoneButton.Content = translations.fenladex_querytool_progress_fold_done;
    FoldDoneButton.ToolTip = translations.fenladex_querytool_progress_fold_done_tip;

    UnfoldButton.Content = translations.fenladex_querytool_progress_unfold;
    UnfoldButton.ToolTip = translations.fenladex_querytool_progress_unfold_tip;

    LayoutButton.Content = translations.fenladex_querytool_progress_relayout;
    LayoutButton.ToolTip = translations.fenladex_querytool_progress_relayout_supertip;

    FitButton.Content = translations.fenladex_querytool_progress_fit;
    FitButton.ToolTip = translations.fenladex_querytool_progress_fit_supertip;

    ZoomOutButton.ToolTip = translations.fenladex_querytool_progress_zoom_out_supertip;
    ZoomInButton.ToolTip  = translations.fenladex_querytool_progress_zoom_in_supertip;

    WrapButton.Content    = translations.fenladex_querytool_progress_wrap;
    WrapButton.ToolTip    = translations.fenladex_querytool_progress_wrap_supertip;

    UpdateOrientationButton(owner, executionOptions);

    CmbReadingPace.ToolTip     = translations.fenladex_querytool_progress_pace_supertip;
    StatementChoice.ToolTip    = translations.fenladex_querytool_progress_statements_supertip;
    FreezeButton.Content       = translations.fenladex_querytool_progress_freeze_all;
    FreezeButton.ToolTip       = translations.fenladex_querytool_progress_freeze_all_supertip;
    StepButton.Content         = translations.fenladex_querytool_progress_step;
    StepButton.ToolTip         = translations.fenladex_querytool_progress_step_supertip;
    HelpButton.ToolTip         = translations.fenladex_querytool_progress_help_supertip;

    AutomationProperties.SetName(Start,           translations.fenladex_querytool_progress_collect);
    AutomationProperties.SetName(ClearButton,     translations.fenladex_clear);
    AutomationProperties.SetName(ExportButton,    translations.fenladex_querytool_progress_export);
    AutomationProperties.SetName(LayoutButton,    translations.fenladex_querytool_progress_relayout);
    AutomationProperties.SetName(FitButton,       translations.fenladex_querytool_progress_fit);
    AutomationProperties.SetName(ZoomOutButton,   translations.fenladex_querytool_progress_zoom_out_supertip);
    AutomationProperties.SetName(ZoomInButton,    translations.fenladex_querytool_progress_zoom_in_supertip);
    AutomationProperties.SetName(WrapButton,      translations.fenladex_querytool_progress_wrap);
    AutomationProperties.SetName(CmbReadingPace,  translations.fenladex_querytool_progress_pace_supertip);
    AutomationProperties.SetName(StatementChoice, translations.fenladex_querytool_progress_statements);
    AutomationProperties.SetName(FreezeButton,    translations.fenladex_querytool_progress_freeze_all);
    AutomationProperties.SetName(StepButton,      translations.fenladex_querytool_progress_step);
    AutomationProperties.SetName(HelpButton,      translations.fenladex_querytool_progress_help_supertip);
  }

  /// <summary>
  /// The same list feeds the pace box and the pace submenu of the card menus, so both show the
  /// paces in this order; the rates from 10000 down to 10 fill one translated pattern.
  /// </summary>
  private static (ProgressPace Pace, string Label)[] GetPaceItems(GlobalState owner, ExecutionOptions executionOptions) {
    var translations = Draritix.Producer.Data.DataContext.Current.Translations;

    // Fastest first, slowest last.
    return
      new[] {
        (ProgressPace.FullSpeed,                   translations.fenladex_querytool_progress_pace_full_speed),
        (ProgressPace.TenThousandPerSecond,       StringifyFormat.FormatSafe(translations.fenladex_querytool_progress_pace_par1, 10000)),
        (ProgressPace.ThousandPerSecond,          StringifyFormat.FormatSafe(translations.fenladex_querytool_progress_pace_par1, 1000)),
        (ProgressPace.HundredPerSecond,           StringifyFormat.FormatSafe(translations.fenladex_querytool_progress_pace_par1, 100)),
        (ProgressPace.TenPerSecond,               StringifyFormat.FormatSafe(translations.fenladex_querytool_progress_pace_par1, 10)),
        (ProgressPace.OnePerSecond,                 translations.fenladex_querytool_progress_pace_one_row),
        (ProgressPace.Frozen,                     translations.fenladex_querytool_progress_pace_frozen)
      };
  }

  /// <summary>
  /// Each item reads as the pace header, a colon and the label; full speed is selected at start,
  /// matching the initial _statementPace.
  /// </summary>
  private void FillPaces(GlobalState owner, ExecutionOptions executionOptions) {
    var paces = GetPaceItems(owner, executionOptions);

    var translations = Draritix.Producer.Data.DataContext.Current.Translations;

    foreach (var pace in paces) {
      // The pace travels as the tag, not parsed from the label, which is
      // translated.
      var item = new System.Windows.Controls.ComboBoxItem {
        Content = translations.fenladex_querytool_progress_menu_pace + ": " + pace.Label,
        Tag     = pace.Pace
      };

      CmbReadingPace.Items.Add(item);

      if (pace.Pace == ProgressPace.FullSpeed) {
        CmbReadingPace.SelectedItem = item;
      }
    }
  }

  /// <summary>
  /// The brushes go into the control's own resources under constant keys, theme colors and a few
  /// set colors; renaming a key breaks any lookup by that key.
  /// </summary>
  private void InitializeSkin(GlobalState owner, ExecutionOptions executionOptions) {
    Resources["ProgressCanvasBrush"]       = _toBrush(AppTheme.WindowBackground);
    Resources["ProgressChromeBrush"]       = _toBrush(AppTheme.ControlBackground);
    Resources["ProgressCardBackgroundBrush"]  = _toBrush(AppTheme.ControlBackground);
    Resources["ProgressBorderBrush"]       = _toBrush(AppTheme.Border);
    Resources["ProgressTextBrush"]         = _toBrush(AppTheme.WindowText);
    Resources["ProgressDimmedBrush"]       = _toBrush(AppTheme.DimmedText);
    Resources["ProgressAccentBrush"]       = _toBrush(AppTheme.Accent);
    Resources["ProgressHoverBrush"]        = _toBrush(AppTheme.Highlight);
    Resources["ProgressPressedBrush"]      = _toBrush(AppTheme.EditorMarkerBackground);
    Resources["ProgressDisabledTextBrush"] = _toBrush(AppTheme.DisabledText);
    Resources["ProgressErrorBrush"]        = _toBrush(AppTheme.ErrorText);
    Resources["ProgressIoBrush"]           = _toBrush(System.Drawing.Color.FromArgb(alpha: 255, red: 255, green: 140, blue: 0));
    Resources["ProgressDoneBrush"]         = _toBrush(System.Drawing.Color.ForestGreen);
    Resources["ProgressSleepBrush"]        = _toBrush(AppTheme.DimmedText);
    Resources["ProgressLimiterBrush"]      = _toBrush(System.Drawing.Color.FromArgb(alpha: 255, red: 255, green: 215, blue: 0));
    Resources["ProgressPaceBrush"]         = _toBrush(System.Drawing.Color.ForestGreen);
  }

  /// <summary>
  /// Converts a System.Drawing color to a WPF brush, alpha included, and freezes it, so it is
  /// read-only and usable from any thread.
  /// </summary>
  private static Brush _toBrush(System.Drawing.Color color) {
    var brush = new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));

    brush.Freeze();

    return brush;
  }

  /// <summary>
  /// Notifies a change of a property.
  /// </summary>
  private void NotifyPropertyChanged([CallerMemberName] string? propertyName = null) {
    // CallerMemberName fills in the calling member; a null name becomes an empty string, which
    // tells listeners that any property may have changed.
    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName ?? string.Empty));
  }
  #endregion

  /// <summary>
  /// Tells the graph that the user moved cards.
  /// </summary>
  private void OnCardsMoved() {
    // Runs for CardsMovedCommand.
    Graph.NotifyCardsMoved(_owner, _executionOptions);
  }

  /// <summary>
  /// Starts drawing a new statement from scratch and reads its progress on the timer.
  /// </summary>
  private void OnStatementStarted() {
    // Recenters, empties the graph and reads once right away, so the first drawing does not wait a
    // full interval, then starts the timer.
    UpdateDrawer(_owner, _executionOptions);
    Graph.Clear(_owner, _executionOptions);
    ReadStepNow(_owner, _executionOptions);

    _readTimer.Start();
  }

  #region Internal
  /// <summary>
  /// Clamps a location so that the viewport does not sink into the empty sea; the middle when
  /// the range is empty.
  /// </summary>
  internal static double Clamp(double value, double min, double max) {
    // An inverted range, as when the viewport is wider than the drawing plus its margins, gives
    // the middle: −24 and −176 give −100, while 5 within 0 and 10 stays 5.
    if (max < min) {
      return (min + max) / 2;
    }

    return Math.Min(max, Math.Max(min, value));
  }
  #endregion
}
