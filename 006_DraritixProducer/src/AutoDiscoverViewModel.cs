using System.Collections.Concurrent;
using System.Reflection;
using System.Windows.Input;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// View model of the screen showing all database definitions.
/// </summary>
public class AutoDiscoverViewModel : AsyncNotifyViewModel, IApplicationHelper, IDatabaseDefinitionHelper
{
  /// <summary>
  /// How many milliseconds to wait for all discovery tasks to complete before showing the screen with what is available by then.
  /// Completeness can be a poor reason to not have responsive user interface.
  /// </summary>
  private const int DEFAULT_DISCOVERY_GATE_BUDGET_MS = 3000;

  private readonly IDatabaseEditorHost? host;
  private readonly IDiscoveryEnvironment environment;
  private readonly DiscoveryMerger merger;

  private List<DiscoveryTask>? discoveryTasks;
  private TaskCompletionSource<bool>? discoveryCompletion;
  private List<SettingsFileInfo>? settingsFiles;
  private List<DefinedDatabaseLocation>? databaseLocations;

  /// <summary>
  /// Keyed by group id for the merge. ReloadFromFiles and RemoveDatabaseFromScreen match groups by
  /// name instead.
  /// </summary>
  private readonly ConcurrentDictionary<Guid, PlatformItem> groupsById = new();
  /// <summary>
  /// Guards groupsById together with the adds to Platforms and to each group's Databases.
  /// </summary>
  private readonly object mergeLocker = new();
  /// <summary>
  /// Serialises the background order writes, so each one reads the files after the previous one
  /// wrote them.
  /// </summary>
  private readonly object orderWriteLocker = new();
  /// <summary>
  /// Guards the two pending task fields below, which are chained from several threads.
  /// </summary>
  private readonly object backgroundWorkLocker = new();
  /// <summary>
  /// Starts completed so WaitForBackgroundWork returns at once when nothing was asked for.
  /// </summary>
  private Task pendingOrderWrites = Task.CompletedTask;
  private Task pendingRefreshes = Task.CompletedTask;

  /// <summary>
  /// Constructor.
  /// </summary>
  /// <param name="owner">Global state owner of this view model.</param>
  /// <param name="executionOptions">Execution options for this view model.</param>
  /// <param name="discoveryRequired">Whether a discovery is required to fill the database.</param>
  /// <param name="askedDiscovery">Whether a discovery was asked.</param>
  /// <param name="host">Effects of the tiles on the platform. Can be null when a screen is prepared, to be attached later.</param>
  /// <param name="environment">Effects of the containing application. Defaults to what was not registered otherwise.</param>
  public AutoDiscoverViewModel(
    GlobalState owner,
    ExecutionOptions executionOptions,
    bool discoveryRequired,
    bool askedDiscovery,
    IDatabaseEditorHost? host = null,
    IDiscoveryEnvironment? environment = null)
    : base(owner, executionOptions)
  {
    this.host = host;
    // Without an environment the default one is used, so the screen still works when nothing was
    // registered.
    this.environment = environment ?? new UtilityDiscoveryEnvironment();
    merger = new (owner, executionOptions);

    // Callers such as tests may lower this after construction and before RunDiscovery.
    DiscoveryGateBudgetMs = DEFAULT_DISCOVERY_GATE_BUDGET_MS;

    // A required discovery disables continuing. WhenAllDiscoveriesReady then saves and closes on
    // its own, and the gate waits for every source.
    if (discoveryRequired)
    {
      AllowContinue = false;
      AllowRefreshGroup = false;
      AllowDownloadDriverUrl = false;
      AllowCustomActions = false;
    }
    else
    {
      AllowContinue = true;
      AllowRefreshGroup = true;
      AllowDownloadDriverUrl = true;
      AllowCustomActions = true;
    }

    ForumsUri = Product.GetCommunityForumsUrl(owner, executionOptions);

    // Users with this privilege get the forums, when a URL is known, instead of online assistance.
    if (this.environment.IsUserPrivilegedVisitForums(owner, executionOptions))
    {
      AllowOnlineAssistance = false;
      // No URL means no forums, even for privileged users.
      AllowForums = !string.IsNullOrEmpty(ForumsUri);
    }
    else
    {
      AllowOnlineAssistance = true;
      AllowForums = false;
    }

    // Bound to the dispatcher so that changes made away from the user interface thread still reach
    // the screen.
    Platforms = new(Dispatcher);

    // Subscribed before the first title refresh, so every platform added later updates the count.
    Platforms.CollectionChanged += Platforms_CollectionChanged;

    RefreshTitle();
  }

  /// <summary>
  /// Effects of the tiles on the platform, or null when none are attached.
  /// </summary>
  public IDatabaseEditorHost? Host => host;

  /// <summary>
  /// How many milliseconds to wait for all discovery tasks to complete before showing the screen with what is available by then.
  /// Completeness can be a poor reason to not have responsive user interface.
  /// </summary>
  public int DiscoveryGateBudgetMs { get; set; }

  /// <summary>
  /// Shows the editor of a database definition as a modal screen.
  /// </summary>
  public Func<DatabaseEditorViewModel, bool?>? ShowEditorWindow { get; set; }

  /// <summary>
  /// Shows the wizard for a new database definition as a modal screen.
  /// </summary>
  public Func<DatabaseWizardViewModel, bool?>? ShowWizardWindow { get; set; }

  /// <summary>
  /// Shows the test of a database definition as a modal screen.
  /// </summary>
  public Func<DatabaseTestViewModel, bool?>? ShowTestWindow { get; set; }

  /// <summary>
  /// Shows the deletion of a database definition as a modal screen.
  /// </summary>
  public Func<DeleteDatabaseViewModel, bool?>? ShowDeleteWindow { get; set; }

  /// <summary>
  /// Shows the management of the settings files as a modal screen.
  /// </summary>
  public Func<SettingsFilesViewModel, bool?>? ShowSettingsFilesWindow { get; set; }

  /// <summary>
  /// Shows the editor of a group as a modal screen.
  /// </summary>
  public Func<GroupEditorViewModel, bool?>? ShowGroupEditorWindow { get; set; }

  /// <summary>
  /// Creates the icon with the given resource name, as a window icon can not be bound directly.
  /// </summary>
  /// <param name="resourceName">Resource name (file name) of the icon.</param>
  /// <returns>Icon, or null when not found.</returns>
  public object? CreateIcon(string resourceName)
  {
    // A null or empty resource name gives no icon, without asking the host.
    if (string.IsNullOrEmpty(resourceName))
    {
      return null;
    }

    // Null while no host is attached.
    return host?.CreateIcon(resourceName);
  }

  /// <summary>
  /// Whether the user belongs to the given privilege.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="functionCode">Code of the privilege.</param>
  /// <returns>True when the user is privileged, otherwise false.</returns>
  public bool IsUserPrivileged(GlobalState owner, ExecutionOptions executionOptions, string functionCode)
  {
    return environment.IsUserPrivileged(owner, executionOptions, functionCode);
  }

  /// <summary>
  /// Opens the given URL in the default browser.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="url">URL to open.</param>
  public void OpenUrl(GlobalState owner, ExecutionOptions executionOptions, string url)
  {
    environment.OpenUrl(owner, executionOptions, url);
  }

  /// <summary>
  /// Asks the discovery tasks, adds the databases they report and saves everything when told to continue.
  /// </summary>
  public void RunDiscovery()
  {
    // The returned task is discarded. Failures are handled inside the background work, so nothing
    // is left unobserved here.
    _ = RunDiscoveryAsync();
  }

  /// <summary>
  /// Asks the discovery tasks, adds the databases they report and saves everything when told to continue,
  /// signalling the returned task when the discovery has finished; intended for unattended use.
  /// </summary>
  /// <returns>Task which completes when the discovery has finished and its result has been applied.</returns>
  public Task RunDiscoveryAsync()
  {
    // Continuations run asynchronously. An awaiter of the returned task then does not run inline
    // on the user interface thread inside WhenAllDiscoveriesReady when TrySetResult is called.
    TaskCompletionSource<bool> completion = new(TaskCreationOptions.RunContinuationsAsynchronously);
    // Kept in a field because WhenAllDiscoveriesReady completes it later from another call path.
    discoveryCompletion = completion;

    IsDiscovering = true;

#pragma warning disable CA2008 // Do not create tasks without passing a TaskScheduler.
    _ = Task.Run(() =>
    {
      try
      {
        // Written on the pool thread; UpdateDiscoveryWaitingFor returns early until this is set.
        // The list is later appended to, so callers must not cache its count.
        discoveryTasks = [.. environment.DiscoverAsync(owner, executionOptions)];

        // Applied in the background as each task completes; started before the wait below, so this wait does not affect that.
        List<Task> appliedTasks = [];

        foreach (var applyDiscoveryTask in discoveryTasks)
        {
          // Each apply is hooked up before the existing groups are read. Results of fast sources
          // can therefore land on the screen while that read and the gate wait below are still
          // running.
          appliedTasks.Add(ApplyWhenDone(applyDiscoveryTask, false));
        }

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Start file discovery via GetExistingConnectionsForDiscovery.",
          "itgenadl004",
          LoggingLevel.Debug);

        DateTime startedAt = DateTime.UtcNow;

        SerializableDatabaseGroup[] existingGroups = environment.GetExistingGroups(owner, executionOptions);

        double existingMs = (DateTime.UtcNow - startedAt).TotalMilliseconds;

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Done file discovery via GetExistingConnectionsForDiscovery in {existingMs:N0} ms; found {existingGroups.Length:N0} group(s).",
          "itgenadl005",
          LoggingLevel.Debug,
          null,
          null,
          existingMs,
          existingGroups.Length);

        // Already completed, so its apply is posted at once instead of waiting for any source.
        var existingTask = Task.FromResult(existingGroups);

        DiscoveryTask existingDiscoveryTask = new(null, existingTask, "GetExistingConnectionsForDiscovery");

        // Must come before the Add below, and after the loop above, so that this apply task takes
        // the same index in appliedTasks as its discovery task takes in discoveryTasks.
        appliedTasks.Add(ApplyWhenDone(existingDiscoveryTask, true));

        // Appended last so the index pairing with appliedTasks holds. From here on
        // UpdateDiscoveryWaitingFor also counts the existing groups.
        discoveryTasks.Add(existingDiscoveryTask);

        UpdateDiscoveryWaitingFor();

        // Let the platform paint the empty screen now, before blocking on the tasks below.
        if (Dispatcher is IUiBackgroundDispatcher backgroundDispatcher)
        {
          backgroundDispatcher.WaitForPaint();
        }

        var allDiscoveryTasks = discoveryTasks.Select(_dt => (Task)_dt.Task).ToList();

        List<Task> waitingFor = allDiscoveryTasks;
        List<Task> waitingForApplied = appliedTasks;

        // The wait is only bounded when the user can continue. Otherwise the screen saves and
        // closes once discovery is ready, so every task is waited for and its result is included
        // in the save.
        if (AllowContinue)
        {
          // Bounded wait: a slow source must not hold the screen.
          if (!Task
            .WhenAll(allDiscoveryTasks)
            .ContinueWith(_ => { }, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default)
            .Wait(DiscoveryGateBudgetMs))
          {
            // Screen shows what is already available; the rest lands as it completes.
            waitingFor = allDiscoveryTasks.Where(_t => _t.IsCompleted).ToList();
            // The index i picks the apply task that belongs to discovery task i. This only holds
            // because appliedTasks and discoveryTasks are filled in the same order, with the
            // existing-groups entry appended last to both. For example, with three tasks where
            // only 0 and 2 are complete, this yields appliedTasks[0] and appliedTasks[2].
            waitingForApplied = Enumerable.Range(0, allDiscoveryTasks.Count).Where(_i => allDiscoveryTasks[_i].IsCompleted).Select(_i => appliedTasks[_i]).ToList();

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"{allDiscoveryTasks.Count - waitingFor.Count:N0} of {allDiscoveryTasks.Count:N0} discovery task(s) did not complete within the {DiscoveryGateBudgetMs:N0} ms gate budget; " +
              $"continuing without them, their result is still applied to Platforms whenever each one finishes.",
              "itgenadl010",
              LoggingLevel.Debug,
              null, null, null, allDiscoveryTasks.Count - waitingFor.Count,
              null, null, null, null, null, null,
              null, null, null, null, null, null, null, null, null, null,
              null, null, null, null, null,
              false, DiscoveryGateBudgetMs);
          }
        }

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Registering Task.WhenAll continuation for {waitingFor.Count:N0} of {discoveryTasks.Count:N0} discovery task(s) " +
          $"({discoveryTasks.Count - waitingFor.Count:N0} excluded as background-only).",
          "itgenadl006",
          LoggingLevel.Debug,
          null,
          null,
          null,
          waitingFor.Count);

        // WhenAll over the apply tasks, not the discovery tasks. It only completes after each
        // result has been applied on the user interface thread, so the save in
        // WhenAllDiscoveriesReady sees them. The apply tasks never fault, because they are set in
        // a finally block.
        Task
          .WhenAll(waitingForApplied)
          .ContinueWith(_t =>
          {
            // Posted through the same background queue as the applies. The apply tasks only
            // complete after their apply ran, so this runs after every included result is on
            // screen.
            PostBackground(() => WhenAllDiscoveriesReady(_t));
          });
      }
      catch (Exception e)
      {
        // Keep the user interface responsive; Task.Run swallows the exception, so handle it here.
        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);

        // The user interface is still unblocked below even though no result was applied.
        // IsDiscovering is cleared, and the returned task completes.
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "RunDiscovery's background task faulted before reaching Task.WhenAll registration: " + e.GetType().FullName + ": " + e.Message,
          "itgenadl012",
          LoggingLevel.Error);

        // Unblock the user interface.
        PostBackground(() => WhenAllDiscoveriesReady(Task.CompletedTask));
      }
    });
#pragma warning restore CA2008 // Do not create tasks without passing a TaskScheduler.

    return completion.Task;
  }

  /// <summary>
  /// Runs the given action at the lowest priority on the user interface thread when the dispatcher supports that,
  /// otherwise posts it to the dispatcher.
  /// </summary>
  /// <param name="action">Action to run.</param>
  private void PostBackground(Action action)
  {
    if (Dispatcher is IUiBackgroundDispatcher backgroundDispatcher)
    {
      backgroundDispatcher.PostBackground(action);
    }
    else
    {
      Dispatcher.Post(action);
    }
  }

  /// <summary>
  /// Applies the result of the discovery task on the user interface thread, as soon as that task completes.
  /// </summary>
  /// <param name="discoveryTask">Discovery task to apply.</param>
  /// <param name="existing">True when the groups were read from the existing connections, otherwise false.</param>
  /// <returns>Task which completes when the result has been applied.</returns>
  private Task ApplyWhenDone(DiscoveryTask discoveryTask, bool existing)
  {
    TaskCompletionSource<bool> applied = new(TaskCreationOptions.RunContinuationsAsynchronously);

    // The continuation runs whatever state the task ends in. A faulted or cancelled task then
    // throws when its Result is read, and ApplyDiscoveryResult catches that.
    discoveryTask.Task.ContinueWith(_t =>
    {
      PostBackground(() =>
      {
        try
        {
          ApplyDiscoveryResult(executionOptions, discoveryTask, existing);
        }
        finally
        {
          // In a finally block so the gate over the apply tasks never hangs on one failing result.
          applied.TrySetResult(true);
        }
      });
    });

    return applied.Task;
  }

  /// <summary>
  /// Applies the result of a completed discovery task, keeping the wait for the remaining tasks unaffected.
  /// </summary>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="discoveryTask">Completed discovery task.</param>
  /// <param name="existing">True when the groups were read from the existing connections, otherwise false.</param>
  private void ApplyDiscoveryResult(ExecutionOptions executionOptions, DiscoveryTask discoveryTask, bool existing)
  {
    try
    {
      WhenDiscoveryReady(executionOptions, discoveryTask, existing);
    }
    catch (Exception e)
    {
      // Keep the user interface responsive; faulted tasks would swallow the exception otherwise.
      ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
    }
    finally
    {
      // Runs on failure as well, so the pending count still drops as each task ends.
      UpdateDiscoveryWaitingFor();
    }
  }

  /// <summary>
  /// Runs the given action on the user interface thread.
  /// </summary>
  /// <param name="action">Action to run.</param>
  private void RunOnUserInterfaceThread(Action action)
  {
    // Inline when already on the user interface thread. Invoking from that thread would otherwise
    // block on itself.
    if (Dispatcher.CheckAccess())
    {
      action();
    }
    else
    {
      // Invoke blocks the calling thread until the action has run, so callers can rely on the
      // change being on screen when this returns.
      Dispatcher.Invoke(action);
    }
  }

  /// <summary>
  /// Applies the groups of one discovery task as its result became known.
  /// The changes are determined on the calling thread; only applying them touches the collections, and runs on the user interface thread.
  /// </summary>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="discoveryTask">Completed discovery task.</param>
  /// <param name="existing">True when the groups were read from the existing connections, otherwise false.</param>
  private void WhenDiscoveryReady(ExecutionOptions executionOptions, DiscoveryTask discoveryTask, bool existing)
  {
    // Read only after the task has completed, so this does not block. It rethrows when the task
    // faulted or was cancelled.
    SerializableDatabaseGroup[]? groups = discoveryTask.Task.Result;

    // A source that reports null adds nothing and creates no group.
    if (groups == null)
    {
      return;
    }

    var provider = discoveryTask.Provider;

    // The merge itself runs on the calling thread, which may be a pool thread. Only the resulting
    // changes are applied on the user interface thread.
    var changes = merger.Merge(provider, groups, existing);

    RunOnUserInterfaceThread(() =>
    {
      foreach (var change in changes)
      {
        ApplyMergeChange(owner, executionOptions, provider, change, existing);
      }
    });
  }

  /// <summary>
  /// Applies one merged change to the view models; runs on the user interface thread.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="provider">Provider which produced the change.</param>
  /// <param name="change">Merged change.</param>
  /// <param name="existing">True when the groups were read from the existing connections, otherwise false.</param>
  private void ApplyMergeChange(GlobalState owner, ExecutionOptions executionOptions, IConnectionDataProvider? provider, DiscoveryMergeChange change, bool existing)
  {
    var group = change.Group;

    PlatformItem platformItem;

    // Take the lock on a variable which does not change structurally over time.
    lock (mergeLocker)
    {
      // The lookup, the insert and the add to Platforms happen under one lock. Two merges for the
      // same group id therefore never create two PlatformItem objects or two entries on screen.
      if (!groupsById.TryGetValue(group.Id, out var existingGroup))
      {
        existingGroup = new(
          owner, executionOptions, this,
          group.Id, group.Name, group.SortingOrder, group.IconResourceName16, group.IconResourceName32, group.DocumentationUrl, null, null);

        groupsById[group.Id] = existingGroup;

        Platforms.Add(existingGroup);
      }

      platformItem = existingGroup;
    }

    // The remembered provider is what RefreshGroup uses later to rerun discovery for this group.
    // For existing groups the provider is null.
    platformItem.RememberDiscoveredBy(provider);

    // Name and ordering of existing groups come from the definitions already shown and are not overwritten.
    if (!existing)
    {
      if (platformItem.Name != group.Name)
      {
        platformItem.Name = group.Name;
      }

      if (platformItem.SortingOrder != group.SortingOrder)
      {
        platformItem.SortingOrder = group.SortingOrder;
      }
    }

    foreach (var discoveredDatabase in change.Added)
    {
      // Tiles are matched by name, ignoring case. A second database with the same name in a group
      // is dropped, and the first one applied stays.
      if (!platformItem.Databases.Any(_x => string.Equals(_x.Name, discoveredDatabase.Name, StringComparison.OrdinalIgnoreCase)))
      {
        var connectionItem = new ConnectionItem(
          owner, executionOptions, discoveredDatabase.Database.Id, discoveredDatabase.Name,
          discoveredDatabase.Database, true, discoveredDatabase.Database.Manual, existing,
          discoveredDatabase.Database.SortingOrder, discoveredDatabase.IconResourceName16, this)
        {
          Platform = platformItem
        };

        // Stamped before the add, so the collection change handlers and the screen see the tile
        // with its final marks.
        StampSettingsFileState(owner, executionOptions, connectionItem);

        // Take the lock on a variable which does not change structurally over time.
        lock (mergeLocker)
        {
          // The same lock as the group creation above, which keeps adds from concurrent merges
          // apart.
          platformItem.Databases.Add(connectionItem);
        }
      }
    }
  }

  /// <summary>
  /// Gets called when the task for running all discoveries has completed.
  /// The task itself must not be awaited on the user interface thread, as the actions to complete the discovery, including this, are run on that thread.
  /// </summary>
  /// <param name="task">Task which completed, may be faulted.</param>
  private void WhenAllDiscoveriesReady(Task task)
  {
    try
    {
      // This local shadows the field for the trace below.
      ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null)!;

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"WhenAllDiscoveriesReady invoked; task status {task.Status}.",
        "itgenadl007",
        LoggingLevel.Debug);

      // Cleared before the save, so the screen no longer reports that discovery is running.
      IsDiscovering = false;

      // Save at once when the user is not offered to continue.
      if (!AllowContinue)
      {
        SaveAndClose();
      }
    }
    finally
    {
      // Unattended use waits for this, also on failure.
      discoveryCompletion?.TrySetResult(true);
    }
  }

  /// <summary>
  /// Shows the number of tasks still to do in a human readable way.
  /// Cheap to call; may be called often.
  /// </summary>
  private void UpdateDiscoveryWaitingFor()
  {
    try
    {
      if (discoveryTasks == null)
      {
        return;
      }

      // Counts tasks by completion of the discovery, not of its apply. The text may therefore say
      // all are done just before the last result is applied.
      var tasksPending = discoveryTasks
        .Where(_dt => !_dt.Task.IsCompleted)
        .ToList();

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"UpdateDiscoveryWaitingFor: {tasksPending.Count:N0} of {discoveryTasks.Count:N0} discovery task(s) still pending.",
        "itgenadl011",
        LoggingLevel.Debug,
        null,
        null,
        null,
        tasksPending.Count);

      // Zero, one and many pending tasks each get their own translation. With one pending task its
      // name is shown; with more, only the count.
      if (tasksPending.Count == 0)
      {
        DiscoveryWaitingFor = DataContext.Current.Translations.fenladex_autodiscovery_all_tasks_completed;
      }
      else if (tasksPending.Count == 1)
      {
        DiscoveryWaitingFor = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_autodiscovery_waiting_for_one_par1, tasksPending[0].ToString());
      }
      else
      {
        DiscoveryWaitingFor = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_autodiscovery_waiting_for_count_par1, tasksPending.Count);
      }
    }
    catch (Exception e)
    {
      // Must not take the discovery pipeline down.
      ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
    }
  }

  /// <summary>
  /// Text typed in the search box; empty when showing all.
  /// </summary>
  public string SearchText
  {
    get => GetValue<string>();
    set => SetValue(value);
  }

  /// <summary>
  /// Applies the current search text, setting the visibility of all platforms and their databases.
  /// </summary>
  private void ApplySearch()
  {
    // Captured here, so the loop works on one value even if the text changes meanwhile.
    string search = SearchText;

    // The collections live on the user interface thread.
    RunOnUserInterfaceThread(() =>
    {
      // Whitespace-only search text shows everything.
      bool showAll = string.IsNullOrWhiteSpace(search);
      // Guards against a null value before the first search is typed.
      string term = search ?? string.Empty;

      foreach (var platform in Platforms)
      {
        // A platform without a name never matches, because the null result falls back to -1.
        bool platformMatches = showAll ||
          (platform.Name?.IndexOf(term, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0;

        bool anyDatabaseVisible = false;

        foreach (var database in platform.Databases)
        {
          // A matching platform shows all of its databases, even those whose own name does not
          // match.
          bool visible = platformMatches ||
            (database.Name?.IndexOf(term, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0;

          database.IsVisible = visible;

          anyDatabaseVisible |= visible;
        }

        // A platform stays visible while any of its databases matches, even when its own name does
        // not.
        platform.IsVisible = platformMatches || anyDatabaseVisible;
      }
    });
  }

  /// <summary>
  /// Title of the screen, shows the number of databases found.
  /// </summary>
  public string TitleText
  {
    get => GetValue<string>();
    private set => SetValue(value);
  }

  /// <summary>
  /// Refreshes the title, to show the number of databases found.
  /// </summary>
  private void RefreshTitle()
  {
    // Null guards cover calls before Platforms is assigned. Databases that are hidden by the
    // search still count toward the title.
    int count = Platforms?.Sum(_x => _x.Databases?.Count ?? 0) ?? 0;

    // Zero databases shows the plain title. One uses the singular text, and more use the text with
    // the count, such as 5 for five tiles.
    if (count == 0)
    {
      TitleText = DataContext.Current.Translations.fenladex_discovery_title;
    }
    else
    {
      TitleText = StringifyFormat.FormatSafe(count == 1
        ? ((ITranslator)Helpers.Translations).GetTranslationOfKey(Owner, ExecutionOptions, "fenladex_dde_discovered_one")
        : ((ITranslator)Helpers.Translations).GetTranslationOfKey(Owner, ExecutionOptions, "fenladex_dde_discovered_par1"), count);
    }
  }

  /// <summary>
  /// Gets called when a platform is added or removed, to keep the database counts up to date.
  /// </summary>
  /// <param name="sender">Sender of the event.</param>
  /// <param name="e">Event arguments.</param>
  private void Platforms_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
  {
    foreach (var platform in e.NewItems?.OfType<PlatformItem>() ?? Enumerable.Empty<PlatformItem>())
    {
      if (platform.Databases != null)
      {
        // Removed before being added, so a platform added again is not subscribed twice and does
        // not refresh twice per change.
        platform.Databases.CollectionChanged -= Databases_CollectionChanged;
        platform.Databases.CollectionChanged += Databases_CollectionChanged;
      }
    }

    foreach (var platform in e.OldItems?.OfType<PlatformItem>() ?? Enumerable.Empty<PlatformItem>())
    {
      if (platform.Databases != null)
      {
        // Unsubscribed so a removed platform no longer drives the title or the search.
        platform.Databases.CollectionChanged -= Databases_CollectionChanged;
      }
    }

    // New platforms also need the current search applied, or they would show unfiltered.
    RefreshTitle();

    ApplySearch();
  }

  /// <summary>
  /// Gets called when a database is added or removed, to keep the database count up to date.
  /// </summary>
  /// <param name="sender">Sender of the event.</param>
  /// <param name="e">Event arguments.</param>
  private void Databases_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
  {
    RefreshTitle();

    ApplySearch();
  }

  /// <summary>
  /// All platforms.
  /// </summary>
  public AsyncObservableCollection<PlatformItem> Platforms { get; }

  /// <summary>
  /// Whether the background discovery tasks are running.
  /// The database collection is still growing as long as this holds.
  /// </summary>
  public bool IsDiscovering
  {
    get => GetValue<bool>();
    private set => SetValue(value);
  }

  /// <summary>
  /// Whether requesting online assistance is allowed.
  /// </summary>
  public bool AllowOnlineAssistance
  {
    get => GetValue<bool>();
    set => SetValue(value);
  }

  /// <summary>
  /// Whether discovery forums are allowed.
  /// </summary>
  public bool AllowForums
  {
    get => GetValue<bool>();
    set => SetValue(value);
  }

  /// <summary>
  /// Whether to allow for continue.
  /// </summary>
  public bool AllowContinue  
  {
    get => GetValue<bool>();
    set => SetValue(value);
  }

  /// <summary>
  /// Whether to allow refreshing of the group.
  /// </summary>
  public bool AllowRefreshGroup
  {
    get => GetValue<bool>();
    set => SetValue(value);
  }

  /// <summary>
  /// Whether to allow download.
  /// </summary>
  public bool AllowDownloadDriverUrl { get; private set; }

  /// <summary>
  /// Whether to allow custom actions.
  /// </summary>
  public bool AllowCustomActions { get; private set; }

  /// <summary>
  /// Forums Uri.
  /// </summary>
  public string? ForumsUri
  {
    get => GetValue<string>();
    private set => SetValue(value);
  }

  /// <summary>
  /// Which discovery task are we waiting for.
  /// </summary>
  public string? DiscoveryWaitingFor
  {
    get => GetValue<string>();
    private set => SetValue(value);
  }

  /// <summary>
  /// Whether to manage the settings files.
  /// </summary>
  public bool AllowManageSettingsFiles =>
    environment.IsUserPrivileged(Owner, ExecutionOptions, "fenladex_discovery_manage_settings_files") &&
    AllowContinue;

  /// <summary>
  /// Selected tile.
  /// </summary>
  public ConnectionItem? SelectedConnection
  {
    get => GetValue<ConnectionItem>();
    set => SetValue(value);
  }

  /// <summary>
  /// Selected group.
  /// </summary>
  public PlatformItem? SelectedGroup
  {
    get => GetValue<PlatformItem>();
    set => SetValue(value);
  }

  /// <summary>
  /// The selection rules below keep SelectedConnection inside SelectedGroup.
  /// </summary>
  protected override void OnValueChanged(string propertyName, object? oldValue, object? newValue)
  {
    if (propertyName == nameof(SearchText))
    {
      ApplySearch();

      return;
    }

    if (propertyName == nameof(AllowContinue))
    {
      // AllowManageSettingsFiles depends on AllowContinue, so the screen and the command must be
      // told again.
      OnPropertyChanged(nameof(AllowManageSettingsFiles));
      (ManageSettingsFilesCommand as RelayCommand)?.UpdateCanExecuteState();

      return;
    }

    // Selecting a tile also selects its group.
    if (propertyName == nameof(SelectedConnection))
    {
      // The inequality check stops the recursion. Setting SelectedGroup re-enters here through the
      // SelectedGroup branch, which keeps the tile because its group now matches.
      if (newValue is ConnectionItem selectedConnection &&
          selectedConnection.Platform is { } group &&
          SelectedGroup != group)
      {
        SelectedGroup = group;
      }

      return;
    }

    // A tile is not edited under another group.
    if (propertyName == nameof(SelectedGroup))
    {
      // When the group is cleared, newValue is null, so any selected tile is cleared as well.
      if (SelectedConnection is { } tile && tile.Platform != (PlatformItem)newValue!)
      {
        SelectedConnection = null;
      }

      return;
    }
  }

  /// <summary>
  /// Adds a database definition to the given group, allowing test and edit.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="platformItem">Group to add the definition to.</param>
  public void AddConnection(GlobalState owner, ExecutionOptions executionOptions, PlatformItem platformItem)
  {
    try
    {
      ShowConnectionStringWindow(owner, executionOptions, platformItem, null);
    }
    catch (Exception e)
    {
      ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
    }
  }

  /// <summary>
  /// Edits the given database definition.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="platformItem">Group of the connection.</param>
  /// <param name="connectionItem">Connection to edit.</param>
  public void EditConnection(GlobalState owner, ExecutionOptions executionOptions, PlatformItem platformItem, ConnectionItem connectionItem)
  {
    try
    {
      ShowConnectionStringWindow(owner, executionOptions, platformItem, connectionItem);
    }
    catch (Exception e)
    {
      ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
    }
  }

  /// <summary>
  /// Tests the given database definition.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="platformItem">Group of the connection.</param>
  /// <param name="connectionItem">Connection to test.</param>
  public void TestConnection(GlobalState owner, ExecutionOptions executionOptions, PlatformItem platformItem, ConnectionItem connectionItem)
  {
    try
    {
      ShowDatabaseTest(owner, executionOptions, platformItem, connectionItem);
    }
    catch (Exception e)
    {
      ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
    }
  }

  /// <summary>
  /// Duplicates the given database definition; the duplicate is created in the user settings file and opened in edit.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="platformItem">Group of the connection.</param>
  /// <param name="connectionItem">Connection to duplicate.</param>
  public void DuplicateConnection(GlobalState owner, ExecutionOptions executionOptions, PlatformItem platformItem, ConnectionItem connectionItem)
  {
    try
    {
      ShowDatabaseDuplicate(owner, executionOptions, platformItem, connectionItem);
    }
    catch (Exception e)
    {
      ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
    }
  }

  /// <summary>
  /// Deletes the given database definition.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="platformItem">Group of the connection.</param>
  /// <param name="connectionItem">Connection to delete.</param>
  public void DeleteConnection(GlobalState owner, ExecutionOptions executionOptions, PlatformItem platformItem, ConnectionItem connectionItem)
  {
    try
    {
      ShowDeleteDatabase(owner, executionOptions, platformItem, connectionItem);
    }
    catch (Exception e)
    {
      ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
    }
  }

  /// <summary>
  /// Shows the management of the settings files, reloading the tiles afterwards.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="selectFileNamePath">File to select when showing the screen; null when not asked for.</param>
  public void ShowSettingsFiles(GlobalState owner, ExecutionOptions executionOptions, string? selectFileNamePath)
  {
    try
    {
      if (ShowSettingsFilesWindow is not null)
      {
        SettingsFilesViewModel screenViewModel = new(owner, executionOptions, selectFileNamePath, environment.CreateSettingsFileService(owner, executionOptions), host)
        {
          WindowHelper = this
        };

        ShowSettingsFilesWindow(screenViewModel);
      }

      ReloadFromFiles(owner, executionOptions);
    }
    catch (Exception e)
    {
      ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
    }
  }

  /// <summary>
  /// Edits the group name of the given group.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="platformItem">Group to edit.</param>
  public void EditGroup(GlobalState owner, ExecutionOptions executionOptions, PlatformItem platformItem)
  {
    try
    {
      ShowGroupEditor(owner, executionOptions, platformItem);
    }
    catch (Exception e)
    {
      ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
    }
  }

  /// <summary>
  /// Shows a modal window to add a connection by means of the wizard, or to edit one by means of the <see cref="DatabaseEditorViewModel"/>.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="platformItem">Group of the connection.</param>
  /// <param name="connectionItem">Connection to edit.</param>
  public void ShowConnectionStringWindow(GlobalState owner, ExecutionOptions executionOptions, PlatformItem platformItem, ConnectionItem? connectionItem)
  {
    if (connectionItem is null)
    {
      ShowDatabaseWizard(owner, executionOptions, platformItem);
    }
    else
    {
      ShowDatabaseEditor(owner, executionOptions, platformItem, connectionItem);
    }
  }

  /// <summary>
  /// Shows the editor of the given database definition on its file.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="platformItem">Group of the connection.</param>
  /// <param name="connectionItem">Connection whose definition to edit.</param>
  public void ShowDatabaseEditor(GlobalState owner, ExecutionOptions executionOptions, PlatformItem platformItem, ConnectionItem connectionItem)
  {
    // Throws when the tile or its definition is missing, before anything is selected or shown.
    SerializableDatabase? databaseDefinition = connectionItem?.Database ?? throw new DraritixSystemException(
      owner, executionOptions, "itgenadw001", "Missing database to edit.");

    SerializableDatabase theDefinition = databaseDefinition!;

    // Selected before the modal window opens, so the tile being edited stays highlighted behind
    // it.
    SelectConnection(connectionItem!);

    ShowDatabaseEditorForDefinition(owner, executionOptions, platformItem.Name ?? string.Empty, theDefinition, theDefinition.SourceFileNamePath);

    // Reloaded whatever the editor returned, because a save may have happened before a cancel.
    ReloadFromFiles(owner, executionOptions);
  }

  /// <summary>
  /// Shows a modal window to edit a database definition by means of the <see cref="DatabaseEditorViewModel"/>.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="groupName">Name of the group the definition belongs to.</param>
  /// <param name="database">Database definition to edit.</param>
  /// <param name="fileNamePath">File the definition is saved in.</param>
  public void ShowDatabaseEditorForDefinition(GlobalState owner, ExecutionOptions executionOptions, string groupName, SerializableDatabase database, string? fileNamePath)
  {
    if (ShowEditorWindow is null)
    {
      return;
    }

    // Without an explicit file, the definition's own source file is edited.
    DatabaseEditorViewModel screenViewModel = new(owner, executionOptions, groupName, database, fileNamePath ?? database.SourceFileNamePath, environment.CreateSettingsFileService(owner, executionOptions), host)
    {
      WindowHelper = this
    };

    ShowEditorWindow(screenViewModel);
  }

  /// <summary>
  /// Shows a modal window for a new database definition by means of the <see cref="DatabaseWizardViewModel"/>.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="platformItem">Group to add the new definition to.</param>
  public void ShowDatabaseWizard(GlobalState owner, ExecutionOptions executionOptions, PlatformItem platformItem)
  {
    // The group is selected even when no wizard window is attached.
    SelectGroup(platformItem);

    if (ShowWizardWindow is null)
    {
      return;
    }

    DatabaseWizardViewModel screenViewModel = new(owner, executionOptions, platformItem?.Name, environment.CreateSettingsFileService(owner, executionOptions), host);

    ShowWizardWindow(screenViewModel);

    // Reloaded first so the new definition has a tile before it is selected by id. When nothing
    // was saved, no tile matches and the selection stays on the group.
    ReloadFromFiles(owner, executionOptions);

    // Select the definition of the wizard on the screen.
    SelectDatabaseOnScreen(screenViewModel.Database.Id);
  }

  /// <summary>
  /// Shows a modal window to test a database definition by means of the <see cref="DatabaseTestViewModel"/>.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="platformItem">Group of the connection.</param>
  /// <param name="connectionItem">Connection to test.</param>
  public void ShowDatabaseTest(GlobalState owner, ExecutionOptions executionOptions, PlatformItem platformItem, ConnectionItem connectionItem)
  {
    SerializableDatabase? database = connectionItem?.Database ?? throw new DraritixSystemException(
      owner, executionOptions, "itgenadw003", "Missing database to test.");

    SelectConnection(connectionItem!);

    ShowDatabaseTestForDefinition(owner, executionOptions, platformItem.Name ?? string.Empty, database!);
  }

  /// <summary>
  /// Shows a modal window to test a database connection by means of the <see cref="DatabaseTestViewModel"/>.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="groupName">Name of the group the definition belongs to.</param>
  /// <param name="database">Database to test.</param>
  public void ShowDatabaseTestForDefinition(GlobalState owner, ExecutionOptions executionOptions, string groupName, SerializableDatabase database)
  {
    if (ShowTestWindow is null)
    {
      return;
    }

    DatabaseTestViewModel screenViewModel = new(owner, executionOptions, groupName, database, host);

    ShowTestWindow(screenViewModel);
  }

  /// <summary>
  /// Duplicates a database definition into the user settings file and opens the duplicate in edit afterwards.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="platformItem">Group of the definition.</param>
  /// <param name="connectionItem">Connection to duplicate.</param>
  public void ShowDatabaseDuplicate(GlobalState owner, ExecutionOptions executionOptions, PlatformItem platformItem, ConnectionItem connectionItem)
  {
    SerializableDatabase? database = connectionItem?.Database ?? throw new DraritixSystemException(
      owner, executionOptions, "itgenadw004", "Missing database to copy.");

    SelectConnection(connectionItem!);

    // The names are taken before the duplicate exists. After the reload, the one tile whose name
    // is not in this list is the duplicate. For example, with A and B present, a new tile named
    // something other than A or B is selected.
    List<string> existingNames = new(16);

    foreach (var groupDatabase in platformItem.Databases)
    {
      // Unnamed tiles are skipped, and they are also never chosen as the duplicate below.
      if (!string.IsNullOrEmpty(groupDatabase.Name))
      {
        existingNames.Add(groupDatabase.Name!);
      }
    }

    ShowDatabaseDuplicateForDefinition(owner, executionOptions, platformItem.Name ?? string.Empty, database!, existingNames);

    ReloadFromFiles(owner, executionOptions);

    // Select the duplicate, being the tile whose name was not there before.
    var editing = platformItem.Databases.FirstOrDefault(_x => !string.IsNullOrEmpty(_x.Name) && !existingNames.Contains(_x.Name, StringComparer.OrdinalIgnoreCase));

    // When the editor did not save, or the name clashed, no new tile exists and the selection
    // stays on the original.
    if (editing is not null)
    {
      SelectConnection(editing);
    }
  }

  /// <summary>
  /// Duplicates a database definition and shows the duplicate by means of the <see cref="DatabaseEditorViewModel"/>.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="groupName">Name of the group the definition belongs to.</param>
  /// <param name="database">Database definition to duplicate.</param>
  /// <param name="existingNames">Names already used within the group.</param>
  public void ShowDatabaseDuplicateForDefinition(GlobalState owner, ExecutionOptions executionOptions, string groupName, SerializableDatabase database, IReadOnlyList<string> existingNames)
  {
    SettingsFileService service = environment.CreateSettingsFileService(owner, executionOptions);

    // Into the user settings file.
    string fileNamePath = service.GetUserSettingsFileNamePath(owner, executionOptions);

    // Loaded before duplicating, so the save appends to the current content of the file.
    SettingsFileSnapshot snapshot = service.LoadFile(owner, executionOptions, fileNamePath);

    // A copy of the names is passed, so the service cannot change the caller's list.
    SerializableDatabase duplicate = service.DuplicateDatabase(owner, executionOptions, database, new List<string>(existingNames));

    // Saved before the editor opens, so the editor works on a definition that already exists in
    // the file.
    service.SaveDatabase(owner, executionOptions, snapshot, groupName, duplicate, null);

    // Straight into edit, for the name at once.
    ShowDatabaseEditorForDefinition(owner, executionOptions, groupName, duplicate, fileNamePath);
  }

  /// <summary>
  /// Shows a modal window to delete a database definition by means of the <see cref="DeleteDatabaseViewModel"/>.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="platformItem">Group of the connection.</param>
  /// <param name="connectionItem">Connection to delete.</param>
  public void ShowDeleteDatabase(GlobalState owner, ExecutionOptions executionOptions, PlatformItem platformItem, ConnectionItem connectionItem)
  {
    SerializableDatabase? database = connectionItem?.Database ?? throw new DraritixSystemException(
      owner, executionOptions, "itgenadw005", "Missing database to delete.");

    SelectConnection(connectionItem!);

    // The visual order is taken before the delete, because the deleted tile leaves the collection
    // and its position would be lost.
    var tilesBeforeDelete = OrderedTiles(platformItem!);

    int deletedIndex = tilesBeforeDelete.IndexOf(connectionItem!);

    ShowDeleteDatabaseForDefinition(owner, executionOptions, platformItem.Name ?? string.Empty, database!, database!.SourceFileNamePath ?? string.Empty);

    // Still there, so the delete was cancelled or did not change a thing.
    if (platformItem.Databases.Contains(connectionItem!))
    {
      return;
    }

    // Select the neighbour in the visual order, which is now shown where the deleted tile was.
    ConnectionItem? neighbour = null;

    // The next tile is tried first, then the previous one. For example, with A, B, C: deleting B
    // selects C, and deleting C selects B.
    for (int i = deletedIndex + 1; i < tilesBeforeDelete.Count && neighbour is null; i++)
    {
      neighbour = platformItem.Databases.Contains(tilesBeforeDelete[i]) ? tilesBeforeDelete[i] : null;
    }

    for (int i = deletedIndex - 1; i >= 0 && neighbour is null; i--)
    {
      neighbour = platformItem.Databases.Contains(tilesBeforeDelete[i]) ? tilesBeforeDelete[i] : null;
    }

    if (neighbour is not null)
    {
      SelectConnection(neighbour);
    }
    else if (Platforms.Contains(platformItem))
    {
      SelectGroup(platformItem);
    }
    else
    {
      // The tile is cleared first, so clearing the group does not have to do it.
      SelectedConnection = null;
      SelectedGroup = null;
    }
  }

  /// <summary>
  /// Shows a modal window to delete a database definition by means of the <see cref="DeleteDatabaseViewModel"/>.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="groupName">Name of the group the definition belongs to.</param>
  /// <param name="database">Database definition to delete.</param>
  /// <param name="fileNamePath">File the definition is saved in.</param>
  public void ShowDeleteDatabaseForDefinition(GlobalState owner, ExecutionOptions executionOptions, string groupName, SerializableDatabase database, string fileNamePath)
  {
    if (ShowDeleteWindow is null)
    {
      return;
    }

    DeleteDatabaseViewModel screenViewModel = new(owner, executionOptions, groupName, database, fileNamePath, environment.CreateSettingsFileService(owner, executionOptions));

    ShowDeleteWindow(screenViewModel);

    if (screenViewModel.Deleted)
    {
      // Removed from the screen by group and name before the reload. The reload only adds and
      // refreshes tiles and never removes one.
      RemoveDatabaseFromScreen(groupName, database.Name);
    }

    // Reloaded even when nothing was deleted, to pick up edits made from the delete window.
    ReloadFromFiles(owner, executionOptions);
  }

  /// <summary>
  /// Shows a modal window to edit a group, its name by means of the <see cref="GroupEditorViewModel"/>.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="platformItem">Group to edit.</param>
  public void ShowGroupEditor(GlobalState owner, ExecutionOptions executionOptions, PlatformItem platformItem)
  {
    SelectGroup(platformItem);

    if (ShowGroupEditorWindow is null)
    {
      return;
    }

    GroupEditorViewModel screenViewModel = new(owner, executionOptions, platformItem?.Name, environment.CreateSettingsFileService(owner, executionOptions));

    bool? result = ShowGroupEditorWindow(screenViewModel);

    // Renamed on screen only on confirmation with a non-empty name. The ordinal comparison lets a
    // change of case alone count as a rename.
    if (platformItem is not null && result == true && !string.IsNullOrEmpty(screenViewModel.Name) && !string.Equals(platformItem.Name, screenViewModel.Name, StringComparison.Ordinal))
    {
      platformItem.Name = screenViewModel.Name;
    }

    ReloadFromFiles(owner, executionOptions);
  }

  /// <summary>
  /// Selects the given tile and its group.
  /// </summary>
  /// <param name="connectionItem">Tile to select.</param>
  public void SelectConnection(ConnectionItem? connectionItem)
  {
    SelectedConnection = connectionItem;

    // The group is set only when the tile has one. Setting the connection first means the group
    // change keeps it.
    if (connectionItem?.Platform is not null)
    {
      SelectedGroup = connectionItem.Platform;
    }
  }

  /// <summary>
  /// Selects the given group, clearing the selected tile.
  /// </summary>
  /// <param name="platformItem">Group to select; null for none.</param>
  public void SelectGroup(PlatformItem? platformItem)
  {
    // The group is set first, so its change handler runs before the tile is cleared here.
    SelectedGroup = platformItem;
    SelectedConnection = null;
  }

  /// <summary>
  /// Selects the tile of the database with the given id on the screen; nothing when there is none.
  /// </summary>
  /// <param name="databaseId">Id of the database to select.</param>
  private void SelectDatabaseOnScreen(Guid databaseId)
  {
    var tile = Platforms
      .SelectMany(_x => _x.Databases)
      .FirstOrDefault(_x => _x.Database != null && _x.Database.Id == databaseId);

    if (tile is not null)
    {
      SelectConnection(tile);
    }
  }

  /// <summary>
  /// Clears the selected tile and group when they are no longer on the screen.
  /// </summary>
  private void EnsureSelectionOnScreen()
  {
    // A tile counts as off screen when its group is missing or no longer holds it.
    if (SelectedConnection is ConnectionItem tile && tile.Platform?.Databases.Contains(tile) != true)
    {
      SelectedConnection = null;
    }

    if (SelectedGroup is PlatformItem group && !Platforms.Contains(group))
    {
      SelectedGroup = null;
    }
  }

  private ICommand? manageSettingsFilesCommand;

  /// <summary>
  /// Manage settings files command to allow handling by multiple view models.
  /// </summary>
  public ICommand? ManageSettingsFilesCommand
  {
    get
    {
      // Created once. Whether it can run follows AllowManageSettingsFiles and is refreshed when
      // AllowContinue changes.
      manageSettingsFilesCommand ??= new RelayCommand(
        _o => ShowSettingsFiles(Owner, ExecutionOptions, null),
        _o => AllowManageSettingsFiles);

      return manageSettingsFilesCommand;
    }
  }

  /// <summary>
  /// Stamps the state a tile must show, according to its settings file.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="connectionItem">Connection to stamp.</param>
  private void StampSettingsFileState(GlobalState owner, ExecutionOptions executionOptions, ConnectionItem connectionItem)
  {
    try
    {
      string? sourceFileNamePath = connectionItem.Database?.SourceFileNamePath;

      if (string.IsNullOrEmpty(sourceFileNamePath))
      {
        return;
      }

      // Decided from the file name alone, so a definition from the discovery file is marked even
      // when that file is not listed.
      connectionItem.IsFromDiscovery = SerializableDefinedDatabases.IsDiscoveryFile(Path.GetFileName(sourceFileNamePath));

      var settingsFile = GetSettingsFiles(owner, executionOptions)
        .FirstOrDefault(_x => string.Equals(_x.FileNamePath, sourceFileNamePath, StringComparison.OrdinalIgnoreCase));

      // Left as is when the file is not listed; records from discovery are not marked read-only.
      if (settingsFile is not null)
      {
        // Definitions from discovery are never marked read-only, even in a file that cannot be
        // written.
        connectionItem.IsInReadOnlyFile = !settingsFile.IsWritable && !connectionItem.IsFromDiscovery;
      }

      // Left as is when the location is not listed.
      var location = GetDatabaseLocations(owner, executionOptions)
        .FirstOrDefault(_x => string.Equals(_x.FileNamePath, sourceFileNamePath, StringComparison.OrdinalIgnoreCase) &&
          string.Equals(_x.Database.Name, connectionItem.Name, StringComparison.OrdinalIgnoreCase));

      if (location is not null)
      {
        // Shadowed when another file's definition with the same name wins the merge.
        connectionItem.IsShadowed = !location.WinsMerge;
      }
    }
    catch (Exception e)
    {
      // Cosmetic mark; a failure to read one file must not take a refresh down.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"The state of the tile '{connectionItem.Name}' could not be determined: {e.Message}",
        "itgenadl017",
        LoggingLevel.Debug,
        noExecutionOptionsHandlerId: e.GetNoExecutionOptionsHandlerId());
    }
  }

  /// <summary>
  /// Settings files involved, cached until the listings are reset.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <returns>Settings files involved.</returns>
  private List<SettingsFileInfo> GetSettingsFiles(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Cached until the field is reset to null, in ReloadFromFiles and after each background order
    // write.
    return settingsFiles ??= environment.CreateSettingsFileService(owner, executionOptions).ListFiles(owner, executionOptions, true);
  }

  /// <summary>
  /// Database locations known, cached until the listings are reset.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <returns>Database locations known.</returns>
  private List<DefinedDatabaseLocation> GetDatabaseLocations(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Listing walks the settings files, so the result is cached between stamps of many tiles.
    return databaseLocations ??= environment.CreateSettingsFileService(owner, executionOptions).ListDatabases(owner, executionOptions);
  }

  /// <summary>
  /// Database locations known, empty when the settings files can not be listed; refreshing the tiles must not stop for that.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <returns>Database locations known.</returns>
  private List<DefinedDatabaseLocation> GetDatabaseLocationsOrEmpty(GlobalState owner, ExecutionOptions executionOptions)
  {
    try
    {
      return GetDatabaseLocations(owner, executionOptions);
    }
    catch (Exception e)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"The settings files could not be listed to refresh the tiles: {e.Message}",
        "itgenadl029",
        LoggingLevel.Debug,
        noExecutionOptionsHandlerId: e.GetNoExecutionOptionsHandlerId());

      // An empty list makes the refresh go on without location data. The next call tries to list
      // again, because nothing was cached.
      return new();
    }
  }

  /// <summary>
  /// Gets the name of the tile of the given database, which may be a translation key.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="database">Database to look at.</param>
  /// <returns>Name of the tile of the given database.</returns>
  private static string GetTileName(GlobalState owner, ExecutionOptions executionOptions, SerializableDatabase database)
  {
    // The name may be a translation key. When the translation comes back empty, the id is used so
    // the tile always has some name.
    string nameTranslated = ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, database.Name);

    if (!string.IsNullOrEmpty(nameTranslated))
    {
      return nameTranslated;
    }

    return $"{database.Id}";
  }

  /// <summary>
  /// Reloads all databases known to the settings files, to merge edits done within another screen.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  public void ReloadFromFiles(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Forget the cached listings; the files may have changed.
    settingsFiles = null;
    databaseLocations = null;

    try
    {
      // Read on the calling thread; merged on the user interface thread.
      var groups = environment.GetExistingGroups(owner, executionOptions);

      RunOnUserInterfaceThread(() =>
      {
        foreach (var platformItem in Platforms)
        {
          // Groups are matched to platforms by name, ignoring case. Groups in the files that have
          // no platform on screen are not added here.
          var groupsUpdated = groups
            .Where(_x => string.Equals(_x.Name, platformItem.Name, StringComparison.OrdinalIgnoreCase))
            .ToList();

          if (groupsUpdated.Count == 0)
          {
            continue;
          }

          // Cached after the first success, so later platforms reuse the same listing.
          var locations = GetDatabaseLocationsOrEmpty(owner, executionOptions);

          foreach (var connectionItem in platformItem.Databases)
          {
            // The state is stamped again only when Refresh reports that the tile changed.
            if (DatabaseTileDefinitions.Refresh(owner, executionOptions, connectionItem, groupsUpdated, locations, _x => GetTileName(owner, executionOptions, _x)))
            {
              StampSettingsFileState(owner, executionOptions, connectionItem);
            }
          }

          // Added elsewhere while the discovery screen was open, shown as a tile of this screen.
          foreach (var database in groupsUpdated.SelectMany(_x => _x.Databases).ToList())
          {
            // Skips names already shown, so only new definitions become tiles.
            AddDatabaseToScreen(owner, executionOptions, platformItem, database);
          }
        }

        // Tiles may have been renamed, so visibility is evaluated again.
        ApplySearch();

        // The selection may no longer be on the screen.
        EnsureSelectionOnScreen();
      });
    }
    catch (Exception e)
    {
      ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
    }
  }

  /// <summary>
  /// Runs the discovery again in the background for the sources of the given group, then reloads the tiles from the files.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="group">Group whose databases to refresh.</param>
  public void RefreshGroup(GlobalState owner, ExecutionOptions executionOptions, PlatformItem group)
  {
    // Which sources the group owes its databases to.
    var providers = group?.DiscoveredBy ?? Array.Empty<IConnectionDataProvider>();

    // Nothing happens for a group already refreshing or with no remembered source, so a second
    // click cannot start a parallel run.
    if (group is null || group.IsDiscovering || providers.Length == 0)
    {
      return;
    }

    // Read only while the definitions are read again.
    group.SetDiscovering(true);

    // Not awaited; the user interface must not hang on it, and the catch keeps faults from going unobserved.
#pragma warning disable CA2008 // Do not create tasks without passing a TaskScheduler.
    Task refreshing = Task.Run(() =>
    {
      try
      {
        // Each source answers for its own databases.
        foreach (var provider in providers)
        {
          // Each source runs in turn and blocks this pool thread. WhenDiscoveryReady then invokes
          // onto the user interface thread and waits for the apply.
          var groups = provider.Discover(owner, executionOptions, null);

          WhenDiscoveryReady(executionOptions, new DiscoveryTask(provider, Task.FromResult(groups), "RefreshGroup"), false);
        }

        // Reloaded after all sources have run, so edits in the files override what discovery
        // reported.
        ReloadFromFiles(owner, executionOptions);
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
      }
      finally
      {
        // In a finally block so the group is never left in the discovering state after a failure.
        group.SetDiscovering(false);
      }
    });
#pragma warning restore CA2008

    // Remembered for anyone who must wait on it.
    lock (backgroundWorkLocker)
    {
      // Chained, so the task completes only after every refresh asked for so far is done, faulted
      // ones included.
      pendingRefreshes = Task.WhenAll(pendingRefreshes, refreshing);
    }
  }

  /// <summary>
  /// Gets a task which completes when the background writes of orders and refreshes asked for so far are done.
  /// Used where there is no user interface at hand, such as tests.
  /// </summary>
  /// <returns>Task which completes when all work asked for earlier has been done.</returns>
  public Task WaitForBackgroundWork()
  {
    lock (backgroundWorkLocker)
    {
      // Taken under the lock, so a write or refresh chained at the same moment is either fully
      // included or not at all.
      return Task.WhenAll(pendingOrderWrites, pendingRefreshes);
    }
  }

  /// <summary>
  /// Groups in the order they are shown in.
  /// </summary>
  private List<PlatformItem> OrderedGroups()
  {
    // Equal sorting orders fall back to the name, ignoring case, so the order is stable when
    // numbers repeat.
    return Platforms
      .OrderBy(_x => _x.SortingOrder)
      .ThenBy(_x => _x.Name, StringComparer.OrdinalIgnoreCase)
      .ToList();
  }

  /// <summary>
  /// Databases of the given group in the order they are shown in.
  /// </summary>
  /// <param name="group">Group to look at.</param>
  private static List<ConnectionItem> OrderedTiles(PlatformItem group)
  {
    return group.Databases
      .OrderBy(_x => _x.SortingOrder)
      .ThenBy(_x => _x.Name, StringComparer.OrdinalIgnoreCase)
      .ToList();
  }

  /// <summary>
  /// Whether the given tile or group may be dragged.
  /// Tiles from discovery and from read-only files can not be dragged.
  /// </summary>
  /// <param name="item">Tile or group to drag.</param>
  /// <returns>True when it may be dragged, otherwise false.</returns>
  public bool CanDrag(object item)
  {
    // Groups can always be dragged. Tiles follow the same rule that MoveDatabaseTile checks before
    // writing.
    return item switch
    {
      PlatformItem _ => true,
      ConnectionItem connectionItem => !connectionItem.IsFromDiscovery && !connectionItem.IsInReadOnlyFile,
      _ => false
    };
  }

  /// <summary>
  /// What dropping the given tile or group on the given one would do.
  /// Evaluated by the screen while the pointer moves, to show whether that spot accepts a drop.
  /// </summary>
  /// <param name="dragged">Dragged tile or group.</param>
  /// <param name="target">Tile or group the pointer hovers over.</param>
  public DiscoveryDropEffect GetDropEffect(object dragged, object target)
  {
    // Anything other than these combinations, such as a group over a tile, accepts no drop.
    return target switch
    {
      PlatformItem _ when dragged is PlatformItem => DiscoveryDropEffect.MoveGroup,
      PlatformItem _ when dragged is ConnectionItem => DiscoveryDropEffect.MoveTileIntoGroup,
      ConnectionItem _ when dragged is ConnectionItem => DiscoveryDropEffect.MoveTileBesideTile,
      _ => DiscoveryDropEffect.None
    };
  }

  /// <summary>
  /// Applies a group or tile dropped on the bar of a group, before or after that bar.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="dragged">Dragged group or tile.</param>
  /// <param name="target">Group the bar belongs to.</param>
  /// <param name="after">True when the pointer was in the lower part of the bar, otherwise false.</param>
  /// <returns>True when the drop changed an order, otherwise false.</returns>
  public bool DropOnGroupBar(GlobalState owner, ExecutionOptions executionOptions, object dragged, PlatformItem target, bool after)
  {
    DraritixTrace.WriteLine(owner, executionOptions, $"Dropped on the bar of group '{target.Name}', after {after}.", "itgenadl021", LoggingLevel.Debug);

    return Drop(owner, executionOptions, dragged, target, after);
  }

  /// <summary>
  /// Applies a group or tile dropped in the empty body of a group, which appends there.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="dragged">Dragged group or tile.</param>
  /// <param name="target">Group the body belongs to.</param>
  /// <returns>True when the drop changed an order, otherwise false.</returns>
  public bool DropOnGroupBody(GlobalState owner, ExecutionOptions executionOptions, object dragged, PlatformItem target)
  {
    DraritixTrace.WriteLine(owner, executionOptions, $"Dropped on the body of group '{target.Name}'.", "itgenadl022", LoggingLevel.Debug);

    // A body drop passes after as true. For a group this places it after the target; for a tile,
    // Drop ignores the flag and appends.
    return Drop(owner, executionOptions, dragged, target, true);
  }

  /// <summary>
  /// Applies a dropped group or tile against its target group, after or before it.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="dragged">Dragged group or tile.</param>
  /// <param name="target">Group onto which was dropped.</param>
  /// <param name="after">True when the pointer was in the lower part, otherwise false.</param>
  private bool Drop(GlobalState owner, ExecutionOptions executionOptions, object dragged, PlatformItem target, bool after)
  {
    if (dragged is PlatformItem platformItem)
    {
      ReorderGroup(owner, executionOptions, platformItem, target, after);

      // Reports a change even when ReorderGroup found nothing to do.
      return true;
    }

    if (dragged is ConnectionItem connectionItem)
    {
      // A null target tile means the tile is appended at the end of the group, so the after flag
      // does not apply.
      MoveDatabaseTile(owner, executionOptions, connectionItem, target, null, true);

      return true;
    }

    return false;
  }

  /// <summary>
  /// Applies a tile dropped on another one, into its group at its spot.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="dragged">Dragged tile.</param>
  /// <param name="target">Tile to drop onto.</param>
  /// <param name="after">True when the pointer was in the lower part, otherwise false.</param>
  /// <returns>True when the drop changed an order, otherwise false.</returns>
  public bool DropOnTile(GlobalState owner, ExecutionOptions executionOptions, object dragged, ConnectionItem target, bool after)
  {
    // A target tile without a group gives no place to land.
    if (dragged is not ConnectionItem connectionItem || target.Platform is null)
    {
      return false;
    }

    DraritixTrace.WriteLine(owner, executionOptions, $"Dropped on the tile of database '{target.Name}', after {after}.", "itgenadl025", LoggingLevel.Debug);

    MoveDatabaseTile(owner, executionOptions, connectionItem, target.Platform, target, after);

    return true;
  }

  /// <summary>
  /// Whether a group lies before or after the given one in the order they are shown in.
  /// </summary>
  /// <param name="group">Group to look at.</param>
  /// <param name="step">-1 for before and 1 for after.</param>
  /// <returns>True when the group moves by that step, otherwise false.</returns>
  public bool CanMoveGroupBy(PlatformItem group, int step)
  {
    var ordered = OrderedGroups();

    int index = ordered.IndexOf(group);

    int target = index + step;

    // IndexOf returns -1 for an unknown group, and with step 1 that would give 0, so the Contains
    // check is needed.
    return ordered.Contains(group) && target >= 0 && target < ordered.Count;
  }

  /// <summary>
  /// Moves the given group one step in the order they are shown in, such as by keyboard; selects it as well.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="group">Group to move.</param>
  /// <param name="step">-1 for before and 1 for after.</param>
  public void MoveGroupBy(GlobalState owner, ExecutionOptions executionOptions, PlatformItem group, int step)
  {
    if (!CanMoveGroupBy(group, step))
    {
      return;
    }

    var ordered = OrderedGroups();

    // Within range, because CanMoveGroupBy accepted this step on the same order.
    var target = ordered[ordered.IndexOf(group) + step];

    // Selected before the reorder, so the moved group stays highlighted.
    SelectGroup(group);

    // After the target when going down, before it when going up.
    ReorderGroup(owner, executionOptions, group, target, step > 0);
  }

  /// <summary>
  /// Whether a tile lies before or after the given one in the order of its group.
  /// </summary>
  /// <param name="connectionItem">Tile to look at.</param>
  /// <param name="step">-1 for before and 1 for after.</param>
  /// <returns>True when the tile moves by that step, otherwise false.</returns>
  public bool CanMoveTileBy(ConnectionItem connectionItem, int step)
  {
    var platform = connectionItem.Platform;

    // CanMove is checked before any index arithmetic.
    if (platform is null || !connectionItem.CanMove)
    {
      return false;
    }

    var ordered = OrderedTiles(platform);

    int target = ordered.IndexOf(connectionItem) + step;

    // Contains guards the -1 from IndexOf, as in CanMoveGroupBy.
    return ordered.Contains(connectionItem) && target >= 0 && target < ordered.Count;
  }

  /// <summary>
  /// Moves the given tile one step within its group, such as by keyboard; selects it as well.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="connectionItem">Tile to move.</param>
  /// <param name="step">-1 for before and 1 for after.</param>
  /// <returns>True when the tile moved, otherwise false.</returns>
  public bool MoveTileBy(GlobalState owner, ExecutionOptions executionOptions, ConnectionItem connectionItem, int step)
  {
    var platform = connectionItem.Platform;

    if (platform is null || !CanMoveTileBy(connectionItem, step))
    {
      return false;
    }

    var ordered = OrderedTiles(platform);

    var target = ordered[ordered.IndexOf(connectionItem) + step];

    SelectConnection(connectionItem);

    // After the target when going down, before it when going up.
    return MoveDatabaseTile(owner, executionOptions, connectionItem, platform, target, step > 0);
  }

  /// <summary>
  /// Makes a dragged group lie before or after another one in the order they are shown in.
  /// The new order is shown at once and written to the settings files in the background.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="dragged">Group being dragged.</param>
  /// <param name="target">Group dropped onto.</param>
  /// <param name="after">True when the group lands after the target group, otherwise false.</param>
  public void ReorderGroup(GlobalState owner, ExecutionOptions executionOptions, PlatformItem dragged, PlatformItem target, bool after)
  {
    string? draggedName = dragged?.Name;
    string? targetName = target?.Name;

    // Both names are needed, because the plan and the files identify groups by name.
    if (dragged is null || target is null || ReferenceEquals(dragged, target) || string.IsNullOrEmpty(draggedName) || string.IsNullOrEmpty(targetName))
    {
      return;
    }

    try
    {
      var ordered = OrderedGroups();

      // The plan maps each group name to its new order, for only the groups that change. An empty
      // plan means the order would stay the same.
      var plan = DatabaseOrderPlan.PlanMove(
        ordered.Select(_x => new DatabaseOrderPlan.OrderedItem(_x.Name ?? string.Empty, _x.SortingOrder)).ToList(),
        draggedName!,
        targetName!,
        after);

      if (plan.Count == 0)
      {
        return;
      }

      // Shown straight away, written back in the background.
      foreach (var platformItem in ordered)
      {
        string? name = platformItem.Name;

        // Groups are matched by name, so groups sharing a name get the same order.
        if (!string.IsNullOrEmpty(name) && plan.TryGetValue(name!, out int order))
        {
          platformItem.SortingOrder = order;
        }
      }

      // Only group orders are written. The files are written after the screen has changed.
      WriteOrdersInBackground(owner, executionOptions, plan, null, null);
    }
    catch (Exception e)
    {
      ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
    }
  }

  /// <summary>
  /// Writes the new orders one settings file at a time on a background thread, taking each fresh from disk.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="groupOrders">Orders of groups by name; null to keep all as they are.</param>
  /// <param name="databaseOrders">Orders of databases by group and database name; null to keep all as they are.</param>
  /// <param name="structural">Structural change to make within a file before writing the orders; null for none.</param>
  private void WriteOrdersInBackground(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IReadOnlyDictionary<string, int>? groupOrders,
    IReadOnlyDictionary<string, int>? databaseOrders,
    Action<SettingsFileService>? structural)
  {
    // The caller does not wait. A failed write leaves the screen with an order that the files do
    // not hold until the next reload.
    Task writing = Task.Run(() =>
    {
      // One background write of orders at a time.
      lock (orderWriteLocker)
      {
        DateTime startedAt = DateTime.UtcNow;

        int filesWritten = 0;

        try
        {
          SettingsFileService service = environment.CreateSettingsFileService(owner, executionOptions);

          // The structural change runs first, so the orders below are written into a file that
          // already holds the moved definition.
          structural?.Invoke(service);

          if (groupOrders?.Count > 0 || databaseOrders?.Count > 0)
          {
            // Only existing writable files, the discovery file excluded.
            foreach (var settingsFile in service.ListFiles(owner, executionOptions, false))
            {
              // Missing, read-only and discovery files are never written to.
              if (!settingsFile.Exists || !settingsFile.IsWritable || settingsFile.Kind == SettingsFileKind.Discovery)
              {
                continue;
              }

              try
              {
                // Each file is loaded fresh inside the lock, so an earlier background write is not
                // overwritten with stale content.
                var snapshot = service.LoadFile(owner, executionOptions, settingsFile.FileNamePath);

                // Each definition is numbered within its file, which is why writing is per file.
                var outcome = groupOrders?.Count > 0
                  ? service.SaveGroupSortingOrders(owner, executionOptions, snapshot, groupOrders)
                  : null;

                if (databaseOrders?.Count > 0)
                {
                  // Database orders are applied on the snapshot left by the group orders. When
                  // nothing changes here, the outcome of the group orders is kept.
                  outcome = service.SaveDatabaseSortingOrders(owner, executionOptions, outcome?.Snapshot ?? snapshot, databaseOrders) ?? outcome;
                }

                // Only files where something was written are counted.
                if (outcome is not null)
                {
                  filesWritten++;
                }
              }
              catch (Exception e)
              {
                // One failing file is traced and skipped. The other files are still written.
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"The order could not be written into '{settingsFile.FileNamePath}': {e.Message}",
                  "itgenadl019",
                  LoggingLevel.Warning,
                  noExecutionOptionsHandlerId: e.GetNoExecutionOptionsHandlerId());
              }
            }
          }

          // The files have changed since they were last listed.
          settingsFiles = null;
          // Reset from the pool thread, so the next stamp lists the files again.
          databaseLocations = null;

          double ms = (DateTime.UtcNow - startedAt).TotalMilliseconds;

          DraritixTrace.WriteLine(owner, executionOptions, $"Wrote the order of a drag into {filesWritten:N0} settings file(s) in {ms:N0} ms.", "itgenadl020", LoggingLevel.Info, null, null, ms, filesWritten);
        }
        catch (Exception e)
        {
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
        }
      }
    });

    // Remembered for anyone who must wait on them.
    lock (backgroundWorkLocker)
    {
      pendingOrderWrites = Task.WhenAll(pendingOrderWrites, writing);
    }
  }

  /// <summary>
  /// Moves a dragged database tile to another group, and/or to a spot within the target group.
  /// The screen changes at once; the settings files are written in the background.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="dragged">Tile being dragged.</param>
  /// <param name="targetGroup">Group to move it to.</param>
  /// <param name="target">Tile to drop it beside, or null when dropped on the group itself.</param>
  /// <param name="after">True when the tile lands after the target tile, otherwise false.</param>
  /// <returns>True when the tile moved, otherwise false.</returns>
  public bool MoveDatabaseTile(GlobalState owner, ExecutionOptions executionOptions, ConnectionItem dragged, PlatformItem targetGroup, ConnectionItem? target, bool after)
  {
    var definition = dragged?.Database;

    string? databaseName = dragged?.Name;
    string? fileNamePath = definition?.SourceFileNamePath;

    // Nothing to move, or dropped on itself.
    bool nothingChanges =
      dragged is null ||
      definition is null ||
      targetGroup is null ||
      ReferenceEquals(dragged, target) ||
      string.IsNullOrEmpty(databaseName);

    // Nothing is written and nothing changes when nothing would change.
    if (nothingChanges)
    {
      return false;
    }

    // Discovered definitions and those in read-only files are not moved.
    if (dragged!.IsFromDiscovery || dragged.IsInReadOnlyFile || string.IsNullOrEmpty(fileNamePath))
    {
      return false;
    }

    try
    {
      var sourceGroup = dragged.Platform;

      // A tile without a group is only reordered within the target group and is not moved between
      // groups.
      bool moveBetweenGroups = sourceGroup is not null && !ReferenceEquals(sourceGroup, targetGroup);

      string sourceGroupName = sourceGroup?.Name ?? string.Empty;
      string targetGroupName = targetGroup!.Name ?? string.Empty;

      // Shown at once in the target group.
      if (moveBetweenGroups && sourceGroup is not null)
      {
        // The platform is set before the add, so the change handlers that run during the add
        // already see the tile in its new group.
        sourceGroup.Databases.Remove(dragged);
        dragged.Platform = targetGroup;
        targetGroup.Databases.Add(dragged);
      }

      // Taken after the move, so the moved tile is part of the order that is planned.
      var ordered = OrderedTiles(targetGroup);

      var orderedItems = ordered.Select(_x => new DatabaseOrderPlan.OrderedItem(_x.Name ?? string.Empty, _x.SortingOrder)).ToList();

      // Planned against what is shown, then assigned onto the shown tiles.
      var plan = target is null
        ? DatabaseOrderPlan.PlanMoveToEnd(orderedItems, databaseName!)
        : DatabaseOrderPlan.PlanMove(orderedItems, databaseName!, target.Name ?? string.Empty, after);

      foreach (var tile in ordered)
      {
        string? name = tile.Name;

        if (!string.IsNullOrEmpty(name) && plan.TryGetValue(name!, out int order))
        {
          if (tile.Database is not null)
          {
            // The definition's order is set as well as the tile's, because saves and reloads read
            // the definition.
            tile.Database.SortingOrder = order;
          }

          tile.SortingOrder = order;
        }
      }

      // Keyed with their group's name, as the group may come to be written in another file than this one.
      Dictionary<string, int> dragOrders = new(plan.Count, StringComparer.OrdinalIgnoreCase);

      foreach (var entry in plan)
      {
        // The key is the group name, a backslash, then the database name. For example, a tile DB1
        // moved to position 3 in group G1 gives the key G1\DB1 with value 3.
        dragOrders[targetGroupName + "\\" + entry.Key] = entry.Value;
      }

      // Moving between groups is done within the file, inside the same background write.
      Action<SettingsFileService>? structural = null;

      if (moveBetweenGroups)
      {
        // The names are captured now, so a later rename on screen does not change what is written.
        structural = service => MoveDatabaseBetweenGroups(owner, executionOptions, service, fileNamePath!, sourceGroupName, targetGroupName, databaseName!);
      }

      // One background write for the order and the group edit: the edit reads the same file.
      if (dragOrders.Count > 0 || structural is not null)
      {
        WriteOrdersInBackground(owner, executionOptions, null, dragOrders, structural);
      }

      return true;
    }
    catch (Exception e)
    {
      ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);

      // Any failure is reported, and the tile is treated as not moved. A move already shown on
      // screen is kept.
      return false;
    }
  }

  /// <summary>
  /// Moves one definition from its group in its file to another group within the same file.
  /// Reads the file fresh at write time; the screen draws the move instantly, the disk catches up.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="service">Settings file service.</param>
  /// <param name="fileNamePath">File both groups live in.</param>
  /// <param name="sourceGroupName">Group to take it out of.</param>
  /// <param name="targetGroupName">Group to put it into.</param>
  /// <param name="databaseName">Definition to move.</param>
  private static void MoveDatabaseBetweenGroups(GlobalState owner, ExecutionOptions executionOptions, SettingsFileService service, string fileNamePath, string sourceGroupName, string targetGroupName, string databaseName)
  {
    var snapshot = service.LoadFile(owner, executionOptions, fileNamePath);

    var sourceGroup = snapshot.Model.DatabaseGroups.FirstOrDefault(_x => string.Equals(_x.Name, sourceGroupName, StringComparison.OrdinalIgnoreCase));
    var database = sourceGroup?.Databases.FirstOrDefault(_x => string.Equals(_x.Name, databaseName, StringComparison.OrdinalIgnoreCase));

    // Groups and databases are matched by name, ignoring case. When either one is not found, the
    // file is left untouched.
    if (sourceGroup is null || database is null || string.IsNullOrEmpty(targetGroupName))
    {
      return;
    }

    // Taken out of the source group.
    var outcome = service.RemoveDatabase(owner, executionOptions, snapshot, sourceGroup.Name ?? string.Empty, database, true);

    // Saved into the target group in the same file.
    service.SaveDatabase(owner, executionOptions, outcome.Snapshot, targetGroupName, database, null);
  }

  /// <summary>
  /// Shows a definition which appeared while the discovery screen was open, as a tile of that screen; does nothing when already shown.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="platform">Group to show it in.</param>
  /// <param name="database">Definition to show.</param>
  private void AddDatabaseToScreen(GlobalState owner, ExecutionOptions executionOptions, PlatformItem platform, SerializableDatabase database)
  {
    // Named the same way as in the reload, so the check below compares like with like.
    string databaseName = GetTileName(owner, executionOptions, database);

    if (platform.Databases.Any(_x => string.Equals(_x.Name, databaseName, StringComparison.OrdinalIgnoreCase)))
    {
      return;
    }

    // A definition may carry no icon of its own; any other tile in the group stands in.
    string icon = database.IconResourceName16;

    if (string.IsNullOrEmpty(icon))
    {
      // The icon of another tile in the group is used. When none has one, a fixed database icon is
      // used.
      icon = platform.Databases.FirstOrDefault(_x => !string.IsNullOrEmpty(_x.IconResourceName16))?.IconResourceName16 ?? "database_16.png";
    }

    // Marked as existing, like definitions read from the files during discovery.
    var connectionItem = new ConnectionItem(
      owner, executionOptions, database.Id, databaseName,
      database, true, database.Manual, true, database.SortingOrder, icon, this)
    {
      Platform = platform
    };

    StampSettingsFileState(owner, executionOptions, connectionItem);

    // Lock on a variable which does not change structurally over time.
    lock (mergeLocker)
    {
      platform.Databases.Add(connectionItem);
    }
  }

  /// <summary>
  /// Takes a definition out of its group on the screen, in a group when one is given or wherever found; does nothing otherwise.
  /// </summary>
  /// <param name="groupName">Group to take it out of, or an empty one for any.</param>
  /// <param name="databaseName">Definition to take out.</param>
  public void RemoveDatabaseFromScreen(string groupName, string databaseName)
  {
    if (string.IsNullOrEmpty(databaseName))
    {
      return;
    }

    RunOnUserInterfaceThread(() =>
    {
      // Iterates over a copy, because groups are removed from Platforms inside the loop.
      foreach (var platform in Platforms.ToList())
      {
        if (!string.IsNullOrEmpty(groupName) && !string.Equals(platform.Name, groupName, StringComparison.OrdinalIgnoreCase))
        {
          continue;
        }

        // Iterates over a copy, because tiles are removed while iterating. Every tile with that
        // name is removed.
        foreach (var connectionItem in platform.Databases.Where(_x => string.Equals(_x.Name, databaseName, StringComparison.OrdinalIgnoreCase)).ToList())
        {
          platform.Databases.Remove(connectionItem);
        }

        // Removing the last definition removes the group too.
        if (platform.Databases.Count == 0)
        {
          Platforms.Remove(platform);
        }
      }

      // The selection may no longer be on the screen.
      EnsureSelectionOnScreen();
    });
  }

  private ICommand? saveCommand;

  /// <summary>
  /// Save and close command to allow handling by multiple view models.
  /// </summary>
  public ICommand? SaveCommand
  {
    get
    {
      // Always enabled; no check decides whether saving may run.
      saveCommand ??= new RelayCommand(_o => SaveAndClose());

      return saveCommand;
    }
  }

  private ICommand? requestSupportCommand;

  /// <summary>
  /// Request support command to allow handling by multiple view models.
  /// </summary>
  public ICommand? RequestSupportCommand
  {
    get
    {
      // The execution options are fetched when the command runs, not when it is created.
      requestSupportCommand ??= new RelayCommand(_o => environment.RequestOnlineAssistance(owner, ProducerExecutionOptions.GetExecutionOptions(owner, null)!));

      return requestSupportCommand;
    }
  }

  private ICommand? goToForumsCommand;

  /// <summary>
  /// Go to discovery forums command to allow handling by multiple view models.
  /// </summary>
  public ICommand? GoToForumsCommand
  {
    get
    {
      // An empty URL is passed through when none is known; AllowForums hides the command in that
      // case.
      goToForumsCommand ??= new RelayCommand(_o => environment.OpenUrl(owner, ProducerExecutionOptions.GetExecutionOptions(owner, null)!, ForumsUri ?? string.Empty));

      return goToForumsCommand;
    }
  }

  /// <summary>
  /// Save and close command handler.
  /// </summary>
  private void SaveAndClose()
  {
    ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null)!;

    try
    {
      // Log time spent here.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Start SaveDiscoveryOutcome.",
        "itgenadl008",
        LoggingLevel.Debug);

      DateTime startedAt = DateTime.UtcNow;

      SaveDiscoveryOutcome(owner, executionOptions);

      double ms = (DateTime.UtcNow - startedAt).TotalMilliseconds;

      // Log time spent here.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Done SaveDiscoveryOutcome in {ms:N0} ms.",
        "itgenadl009",
        LoggingLevel.Debug,
        null,
        null,
        ms);

      // The screen closes only after a successful save. On failure it stays open and the error is
      // reported.
      OnRequestClose(true);
    }
    catch (Exception e)
    {
      ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
    }
  }

  /// <summary>
  /// Saves the result of the discovery.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  public void SaveDiscoveryOutcome(GlobalState owner, ExecutionOptions executionOptions)
  {
    DateTime startedAt = DateTime.UtcNow;

    // A copy, so the loop is not affected by changes to Platforms during the save.
    var foundGroups = Platforms.ToList();

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Start SaveDiscoveryOutcome over {foundGroups.Count:N0} platform(s).",
      "itgenutz214" /* Start save groups & databases */,
      LoggingLevel.Debug,
      null,
      null,
      null,
      foundGroups.Count);

    var discoveryFileNamePath = environment.GetDiscoverySettingsFileNamePath(owner, executionOptions);
    var discoveryGroupsToWrite = new List<DiscoveryGroupToWrite>();

    foreach (var foundGroup in foundGroups)
    {
      // Groups without tiles are not written at all.
      if (foundGroup.Databases.Count > 0)
      {
        var discoveryDatabases = new List<SerializableDatabase>();

        foreach (var foundDatabase in foundGroup.Databases)
        {
          var database = foundDatabase.Database;

          if (database != null)
          {
            // Tiles the user unselected are left out of the discovery file.
            if (foundDatabase.Use)
            {
              // Use discovery version since it can update.
              if (database.SourceFileNamePath == discoveryFileNamePath)
              {
                // Manual definitions are left out even when they live in the discovery file. The
                // path comparison is ordinal and exact.
                if (!database.Manual)
                {
                  discoveryDatabases.Add(database);
                }
              }
              else
              {
                // Definition comes from another settings file.
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Already existing database definition '{database.FullName}' from '{database.SourceFileNamePath}'.",
                  "itgenutz170" /* Already */,
                  LoggingLevel.Debug);
              }
            }
            else
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"User unselected database '{database.FullName}'.",
                "itgenutz171" /* User */,
                LoggingLevel.Debug);
            }
          }
        }

        // A group is written even when all its tiles were left out, with an empty list of
        // databases.
        discoveryGroupsToWrite.Add(new (
          foundGroup.Id, foundGroup.Name ?? string.Empty, foundGroup.SortingOrder,
          foundGroup.IconResourceName16, foundGroup.IconResourceName32, discoveryDatabases));
      }
      else
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Platform '{foundGroup.Name}' has no databases.",
          "itgenutz172" /* Not found */,
          LoggingLevel.Debug);
      }
    }

    // Only the automatic discovery file is overwritten every time it is run; the user file is left to updates.
    DiscoveryMerger.WriteGroups(owner, executionOptions, discoveryFileNamePath, discoveryGroupsToWrite, true);

    // Remembers that the discovery was done.
    environment.MemorizeDiscovery(owner, executionOptions);

    // The timing includes the write of the discovery file and the memorizing of the discovery.
    double ms = (DateTime.UtcNow - startedAt).TotalMilliseconds;

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Done SaveDiscoveryOutcome in {ms:N0} ms.",
      "itgenutz215",
      LoggingLevel.Debug,
      null,
      null,
      ms);
  }
}
