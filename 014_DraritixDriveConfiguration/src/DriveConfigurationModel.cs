using Draritix.Basics;
using Draritix.Data;
using Draritix.Drive.Repository;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Draritix.Drive.Configuration;

/// <summary>
/// Runs the engine and the view from one place.
/// </summary>
public sealed class DriveConfigurationModel : INotifyPropertyChanged
{
  private readonly DriveSettings _settings;
  private readonly string _settingsPath;
  private readonly ConnectClient _connect;
  private readonly CredentialsServerClient _credentials;
  private readonly IBrowser _browser;
  private readonly IDriveEngine? _engine;
  private readonly ConnectTokenStore _tokens;
  private readonly CredentialsPasswordStore _passwords;

  private String _status = "Not running";
  private Boolean _isBusy;
  private PropertyChangedEventHandler? _propertyChanged;
  private readonly DriveActivityModel? _connection;
  private CancellationTokenSource? _connectionActivity;

  /// <summary>
  /// The unexpected end of the engine that is still shown, if any.
  /// </summary>
  private UnexpectedEnd? _unexpectedEnd;

  /// <summary>
  /// The reasons told to the user about an unexpected end.
  /// </summary>
  private readonly HashSet<String> _reported = new(StringComparer.Ordinal);

  /// <summary>
  /// Counts the status loops, so that only the latest one reports.
  /// </summary>
  private Int32 _statusLoop;

  /// <summary>
  /// Initializes an instance.
  /// </summary>
  /// <param name="settings">The saved settings.</param>
  /// <param name="settingsPath">Where the settings are saved.</param>
  /// <param name="connect">The Connect client.</param>
  /// <param name="credentials">The Credentials Server client.</param>
  /// <param name="browser">Shows the sign-in page.</param>
  /// <param name="launcher">Launches the engine. May be <c>null</c> in the tests.</param>
  public DriveConfigurationModel(
    DriveSettings settings, String settingsPath,
    ConnectClient connect, CredentialsServerClient credentials, IBrowser browser, IDriveEngine? launcher)
  {
    _settings = settings;
    _settingsPath = settingsPath;
    _connect = connect;
    _tokens = new ConnectTokenStore(ConnectTokenStore.PathFor(settingsPath), connect);
    _passwords = new CredentialsPasswordStore(CredentialsPasswordStore.PathFor(settingsPath));
    _credentials = credentials;
    _browser = browser;
    _engine = launcher;

    {
      // Databases are unique by where they come from and by id, the id being the database id or
      // else the segment, case-insensitively; a duplicate in the saved settings keeps only its
      // first entry.
      var seen = new HashSet<String>(StringComparer.OrdinalIgnoreCase);

      // The count before removal, compared afterwards so that the settings are saved only when a
      // duplicate was dropped.
      var removed = settings.Databases.Count;

      settings.Databases.RemoveAll(candidate =>
        !seen.Add(
          (candidate.IsOnCredentialsServer ? "cs:" : "df:") +
          (candidate.DatabaseId ?? candidate.Segment)));

      if (settings.Databases.Count != removed)
      {
        Save();
      }
    }

    foreach (var database in settings.Databases)
    {
      ChosenDatabases.Add(database);
    }

    ChosenDatabases.CollectionChanged += ChosenDatabasesChanged;
    Activity.CollectionChanged += OnActivityChanged;

    // The handler runs from wherever the language changes and dispatches to the window thread,
    // because it raises property changes for the bound view.
    DriveTexts.Current.LanguageChanged += OnLanguageChanged;

    LoadConnections();

    if (launcher is not null)
    {
      // The activity model is asked whether the drive is running and not changing, and dispatches
      // through OnWindowThread, so it always uses the Dispatch set later by the window rather than
      // the one in place now.
      _connection = new DriveActivityModel(
        launcher,
        () => IsRunning && !IsStarting && !IsStopping,
        OnWindowThread,
        _engineLife);

      launcher.OutputReceived += OnOutputReceived;
      // Registered before OnLauncherExited, so the life of the engine ends on the thread that
      // raised the exit, before the window thread handles it, and waiting requests wake without
      // waiting for the dispatch.
      launcher.Exited += EndEngineLife;
      launcher.Exited += OnLauncherExited;
    }
  }

  /// <inheritdoc />
  public event PropertyChangedEventHandler? PropertyChanged
  {
    add => _propertyChanged += value;
    remove => _propertyChanged -= value;
  }

  /// <summary>
  /// Raised when the license requires the user to act.
  /// </summary>
  public event Action<String>? LicenseRequired;

  /// <summary>
  /// Checks that the drive is connected to Connect.
  /// </summary>
  /// <remarks>
  /// <c>Null</c> in the tests.
  /// </remarks>
  public DriveActivityModel? ConnectionActivity => _connection;

  /// <summary>
  /// Starts checking that Connect answers, so the view knows it does.
  /// </summary>
  public void StartConnectionActivity()
  {
    // Starts only once; a second call while checking is under way does nothing, and there is
    // nothing to check without an engine.
    if ((ConnectionActivity is null) || (_connectionActivity is not null))
    {
      return;
    }

    _connectionActivity = new CancellationTokenSource();

    // The source is read when the task runs; if StopConnectionActivity has already set it to null,
    // that read fails inside the task and the failure is not observed.
    _ = Task.Run(() => ConnectionActivity!.RunAsync(_connectionActivity!.Token));
  }

  /// <summary>
  /// Stops checking that Connect answers.
  /// </summary>
  public void StopConnectionActivity()
  {
    _connectionActivity?.Cancel();
    _connectionActivity = null;
  }

  /// <summary>
  /// Runs work on the thread of the user interface.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Unset outside the window, which runs the work where it was asked.
  /// </para>
  /// </remarks>
  public Action<Action> Dispatch { get; set; } =
    action => action();

  /// <summary>
  /// Whether a sync item, namely a file or a folder, still exists.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Settable for tests that work in a folder of their own.
  /// </para>
  /// </remarks>
  public Func<String, bool> ItemExists { get; set; } = path => File.Exists(path) || Directory.Exists(path);

  /// <summary>
  /// The folder the settings files with databases are read from.
  /// </summary>
  public String DefinedDatabasesFolder { get; set; } = DefinedDatabaseCatalog.DefaultFolder;

  /// <summary>
  /// The settings files read from <see cref="DefinedDatabasesFolder" />.
  /// </summary>
  public Int32 DefinedSettingsFilesRead { get; private set; }

  /// <summary>
  /// The databases found in the settings files.
  /// </summary>
  /// <remarks>
  /// <para>
  /// A settings file can hold more than one database, so the number of the files is
  /// not the number of the databases.
  /// </para>
  /// </remarks>
  public Int32 DefinedDatabasesInFiles { get; private set; }

  /// <summary>
  /// Reads the databases again, so a database which was defined afterwards is offered.
  /// </summary>
  public void RefreshDefinedDatabases()
  {
    var files = ReadDefinedDatabases();

    // Only the local databases are replaced; those from Credentials Server stay as they are, and
    // the list is copied first because it is changed while looping.
    foreach (var defined in Databases.Where(item => item.IsDefinedLocally).ToList())
    {
      Databases.Remove(defined);
    }

    foreach (var database in files)
    {
      Databases.Add(database);
    }
  }

  private IReadOnlyList<CredentialsDatabase> ReadDefinedDatabases()
  {
    var files = DefinedDatabaseCatalog.Read(DefinedDatabasesFolder, out var read);

    DefinedSettingsFilesRead = read;
    DefinedDatabasesInFiles = files.Count;

    // The counts are taken before filtering, so DefinedDatabasesInFiles also counts databases that
    // are not offered.
    return files.Where(DefinedDatabaseCatalog.MayHaveDocuments).ToList();
  }

  /// <summary>
  /// The databases of Draritix Credentials Server, and the databases of the settings files on this computer.
  /// </summary>
  public ObservableCollection<CredentialsDatabase> Databases { get; } = [];

  /// <summary>
  /// The databases the drive includes.
  /// </summary>
  public ObservableCollection<DriveDatabase> ChosenDatabases { get; } = [];

  /// <summary>
  /// What has happened, oldest first.
  /// </summary>
  public ObservableCollection<String> Log { get; } = [];

  /// <summary>
  /// What the drive has done, and is doing now, newest first.
  /// </summary>
  public ObservableCollection<SyncItem> Activity { get; } = [];

  /// <summary>
  /// The folder the history is kept in.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Settable for tests that work in a folder of their own.
  /// </para>
  /// </remarks>
  public String HistoryFolder { get; set; } = ActivityHistory.DefaultFolder;

  /// <summary>
  /// Created on first use, so HistoryFolder and the settings must be set before the history is
  /// touched; later changes to them are not seen.
  /// </summary>
  private ActivityHistory History =>
    _history ??= new ActivityHistory(HistoryFolder, _settings.HistoryDays);

  private ActivityHistory? _history;

  /// <summary>
  /// Reads what the drive has done which is still kept.
  /// </summary>
  public void LoadHistory()
  {
    History.Load(DateTime.UtcNow);

    // Oldest first is assumed here: each entry is inserted at the top, so the newest ends up
    // first.
    foreach (var record in History.Recent(500))
    {
      AddActivityItem(
        new SyncEvent(record.Path, record.What, record.State, record.Size),
        record.OccurredUtc.ToLocalTime());
    }

    RefreshActivity();
  }

  /// <summary>
  /// What contains every word of the text, newest first, kept or not.
  /// </summary>
  /// <param name="text">The words.</param>
  /// <param name="maximum">At most this many.</param>
  public IReadOnlyList<SyncItem> SearchActivity(String text, Int32 maximum)
  {
    var words = text.Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

    // Only entries still busy are taken from the activity; finished ones come from the history, so
    // they are not found twice. Every word must match, in any case and order.
    var found = Activity
      .Where(item => item.IsBusy && words.All(word => item.SearchText.Contains(word, StringComparison.CurrentCultureIgnoreCase)))
      .ToList();

    found.AddRange(
      History.Search(text, maximum)
        .Select(record => new SyncItem(
          new SyncEvent(record.Path, record.What, record.State, record.Size),
          SyncRootPath,
          record.OccurredUtc.ToLocalTime())));

    // Busy entries come first and count towards the maximum; for example, with a maximum of 20 and
    // 5 busy entries, at most 15 history records are shown.
    return found.Take(maximum).ToList();
  }

  /// <summary>
  /// What the drive has done to the file over the last days.
  /// </summary>
  /// <param name="path">The file within the synchronization root, forward slashes.</param>
  public IReadOnlyList<HistoryRecord> HistoryOf(String path) =>
    History.Of(path);

  /// <summary>
  /// How many days of changes are kept.
  /// </summary>
  public Int32 HistoryDays => History.Days;

  /// <summary>
  /// Problems which still need telling the user, newest first.
  /// </summary>
  public ObservableCollection<Notification> Notifications { get; } = [];

  /// <summary>
  /// Whether there is something to tell the user.
  /// </summary>
  public Boolean NeedsAttention =>
    Notifications.Count > 0;

  /// <summary>
  /// Whether any database has been added to the drive.
  /// </summary>
  public Boolean HasDatabases =>
    ChosenDatabases.Count > 0;

  /// <summary>
  /// Whether anything has happened at all.
  /// </summary>
  public Boolean HasActivity =>
    Activity.Count > 0;

  /// <summary>
  /// How many files are being synchronized right now.
  /// </summary>
  public Int32 BusyCount =>
    Activity.Count(item => item.IsBusy);

  /// <summary>
  /// Whether something is being synchronized.
  /// </summary>
  public Boolean IsSyncing =>
    BusyCount > 0;

  /// <summary>
  /// The heading above the activity.
  /// </summary>
  public String ActivityTitle =>
    T(
      IsStopping
        ? "fenladex_drv_stopping"
        : IsStarting
          ? "fenladex_drv_starting"
          : !IsRunning
            ? ByEnd("fenladex_drv_paused", "fenladex_drv_stopped", "fenladex_drv_not_started")
            : IsSyncing
              ? "fenladex_drv_syncing"
              : "fenladex_drv_up_to_date");

  /// <summary>
  /// Picks a key by how the drive ended, if it ended unexpectedly.
  /// </summary>
  private String ByEnd(String whenPaused, String whenStoppedByItself, String whenNotStarted)
  {
    var end = ShownEnd;

    // No shown end means a plain pause; otherwise an end during start-up means it never started,
    // and a later end means it stopped by itself.
    return end is null
      ? whenPaused
      : !end.AtStart
        ? whenStoppedByItself
        : whenNotStarted;
  }

  /// <summary>
  /// How much is being synchronized, or when the drive last synchronized something.
  /// </summary>
  public String ActivitySubtitle =>
    IsSyncing
      ? BusyCount == 1
        ? T("fenladex_drv_one_file")
        : A("fenladex_drv_n_files", BusyCount)
      : Activity.Count == 0
        ? T("fenladex_drv_nothing_synced_yet")
        : A("fenladex_drv_synced_ago", Age(DateTime.Now - Activity.Max(item => item.Occurred)));

  /// <summary>
  /// Recomputes the age shown next to what the drive last synchronized.
  /// </summary>
  public void RefreshActivityAge() =>
    OnPropertyChanged(nameof(ActivitySubtitle));

  /// <summary>
  /// Boundaries are inclusive below: 90 seconds is "a minute ago", 59 minutes is "59 minutes ago",
  /// 90 minutes is "an hour ago", 23.5 hours is "23 hours ago". The casts truncate.
  /// </summary>
  private static String Age(TimeSpan age) =>
    age.TotalMinutes < 1
      ? T("fenladex_drv_less_than_a_minute_ago")
      : age.TotalMinutes < 2
        ? T("fenladex_drv_a_minute_ago")
        : age.TotalHours < 1
          ? A("fenladex_drv_n_minutes_ago", (Int32)age.TotalMinutes)
          : age.TotalHours < 2
            ? T("fenladex_drv_an_hour_ago")
            : age.TotalDays < 1
              ? A("fenladex_drv_n_hours_ago", (Int32)age.TotalHours)
              : T("fenladex_drv_more_than_a_day_ago");

  /// <summary>
  /// The text for a key, in the language the drive uses.
  /// </summary>
  private static String T(String key) => DriveTexts.Current.Get(key);

  private static String A(String key, params Object?[] arguments) =>
    DriveTexts.Current.Format(key, arguments);

  private void RefreshActivity()
  {
    foreach (var name in new[]
    {
      nameof(HasActivity), nameof(BusyCount), nameof(IsSyncing), nameof(ActivityTitle), nameof(ActivitySubtitle)
    })
    {
      OnPropertyChanged(name);
    }
  }

  /// <summary>
  /// Where the databases in the cloud are managed.
  /// </summary>
  public String CloudDatabasesUrl => _settings.CloudDatabasesUrl;

  /// <summary>
  /// Every database of the drive, as shown.
  /// </summary>
  public ObservableCollection<DatabaseView> DatabaseViews { get; } = [];

  private void LoadConnections()
  {
    DatabaseViews.Clear();

    foreach (var database in _settings.Databases)
    {
      DatabaseViews.Add(new DatabaseView(database));
    }
  }

  /// <summary>
  /// Sets what is left out of a database.
  /// </summary>
  /// <param name="database">The database, of <see cref="ChosenDatabases" />.</param>
  /// <param name="excluded">What to leave out.</param>
  /// <remarks>
  /// <para>
  /// The drive restarts if it is running, so that what it provides follows at once.
  /// </para>
  /// </remarks>
  public void SetExcludedPartitions(DriveDatabase database, IEnumerable<String> excluded)
  {
    database.ExcludedPartitions = excluded.ToList();

    Save();

    ReportActivity($"{database.Name}: {database.ExcludedPartitions.Count} partition(s) left out of the drive.");

    RestartIfStarted();
  }

  private void RestartIfStarted()
  {
    if (IsRunning)
    {
      // CanStart is read now, before stopping; if nothing can be started the drive is only
      // stopped.
      StopConnection(CanStart ? StartDrive : null);
    }
  }

  /// <summary>
  /// Whether the drive is being started.
  /// </summary>
  public Boolean IsStarting
  {
    get => field;
    private set => ChangeState(ref field, value);
  }

  /// <summary>
  /// Whether the drive is being stopped.
  /// </summary>
  public Boolean IsStopping
  {
    get => field;
    private set => ChangeState(ref field, value);
  }

  /// <summary>
  /// Whether the drive is being started or stopped.
  /// </summary>
  public Boolean IsChanging =>
    IsStarting || IsStopping;

  /// <summary>
  /// All three states are raised together, because IsChanging depends on both and the engine state
  /// texts depend on each.
  /// </summary>
  private void ChangeState(ref Boolean state, Boolean value)
  {
    if (state != value)
    {
      state = value;

      OnPropertyChanged(nameof(IsStarting));
      OnPropertyChanged(nameof(IsStopping));
      OnPropertyChanged(nameof(IsChanging));

      RaiseEngineState();
    }
  }

  /// <summary>
  /// The unexpected end of the engine, as long as the drive is neither running nor changing.
  /// </summary>
  private UnexpectedEnd? ShownEnd =>
    (!IsRunning && !IsChanging) ? _unexpectedEnd : null;

  /// <summary>
  /// The drive was running, and has ended without being asked to.
  /// </summary>
  public Boolean StoppedByItself =>
    ShownEnd is not null;

  /// <summary>
  /// Handles the end of the engine.
  /// </summary>
  /// <param name="exit">How it ended.</param>
  private void OnExit(EngineExit exit)
  {
    // The exit event can arrive after a new start has already launched the engine again; an engine
    // that is running now means this exit belongs to an earlier run and is ignored.
    if (IsRunning)
    {
      return;
    }

    // Read before IsStarting is cleared, so the report can tell an engine that never finished
    // starting from one that stopped later.
    var wasStarting = IsStarting;

    Status = "Not running";
    IsStarting = false;

    // An end the user asked for is not a problem: any earlier unexpected end is forgotten so the
    // view shows a plain pause.
    if (exit.StopRequested)
    {
      _unexpectedEnd = null;

      RaiseEngineState();

      return;
    }

    var code =
      exit.ExitCode is { } value
        ? EngineLauncher.DescribeExitCode(value)
        : "with an unknown exit code";

    // The period is added only when the exit code description does not already end with one, so
    // the log never shows two.
    ReportUnexpectedEnd(new UnexpectedEnd(wasStarting, exit.ErrorLines, exit), $"The drive ended without being asked to stop, after {exit.Ran.TotalMilliseconds:N0} ms, {code}{(code.EndsWith('.') ? String.Empty : ".")}");
  }

  /// <summary>
  /// Records that the drive ended without being asked to, in the log and as a notification.
  /// </summary>
  /// <param name="end">What the engine reported about the end.</param>
  /// <param name="message">What the log records.</param>
  private void ReportUnexpectedEnd(UnexpectedEnd end, String message)
  {
    var moment = DateTime.Now;

    _unexpectedEnd = end;

    Append(Log, $"{moment:HH:mm:ss} {message}");

    var reason = String.Join(
      " ",
      T(end.AtStart ? "fenladex_drv_did_not_start" : "fenladex_drv_stopped_by_itself"),
      Describe(end));

    DriveTrace.Write("itgendrv153", LoggingLevel.Warning, "The user is told that the drive ended without being asked to stop: " + reason);

    // The problems the engine reported before it ended are part of the reason now.

    var reported = end.Reported.Select(ActivityLine.DescribeProblem).ToHashSet(StringComparer.Ordinal);

    foreach (var notification in Notifications.Where(note => note.Path is null && reported.Contains(note.Message)).ToList())
    {
      Notifications.Remove(notification);
    }

    // Remembered so that ForgetReportedEnds can take this notification away once the engine starts
    // again.
    _reported.Add(reason);

    Notify(reason, moment);

    RaiseEngineState();
  }

  /// <summary>
  /// Says why the drive has ended, including what the engine reported about it.
  /// </summary>
  /// <param name="end">What the engine reported about the end.</param>
  private static String Describe(UnexpectedEnd end)
  {
    var parts = new List<String>
    {
      end.Reported.Count == 0
        ? T("fenladex_drv_no_reason_reported")
        : A("fenladex_drv_drive_reported_par1", String.Join("; ", end.Reported.Select(line => line.ReplaceLineEndings(" ").Trim().TrimEnd('.'))))
    };

    if (end.Exit?.ExitCodeText is { } exitCode)
    {
      parts.Add(
        end.Exit.ExitCodeMeaning is { } meaning
          ? A("fenladex_drv_exit_code_meaning_par2", exitCode, meaning)
          : A("fenladex_drv_exit_code_par1", exitCode));
    }

    return String.Join(" ", parts);
  }

  /// <summary>
  /// Takes away the notifications about an earlier unexpected end.
  /// </summary>
  private void ForgetReportedEnds()
  {
    if (_reported.Count == 0)
    {
      return;
    }

    foreach (var notification in Notifications.Where(WasReported).ToList())
    {
      Notifications.Remove(notification);
    }

    _reported.Clear();

    OnPropertyChanged(nameof(NotificationsTitle));
    OnPropertyChanged(nameof(NeedsAttention));
  }

  /// <summary>
  /// Brings the engine to an end, unless it is already being stopped.
  /// </summary>
  /// <param name="then">Runs on the user interface once the engine has stopped.</param>
  private void StopConnection(Action? then)
  {
    // A second stop while one is under way is dropped, including its follow-up action.
    if (IsStopping)
    {
      return;
    }

    IsStopping = true;

    // The life ends before stopping, so any request still waiting on the engine is cancelled
    // rather than left to time out against a process that is going away.
    _engineLife.End();

    // Stopping may block, so it runs off the window thread; the rest is dispatched back because it
    // changes bound properties and collections.
    _ = Task.Run(() => _engine?.Stop()).ContinueWith(
      _ =>
      {
        Dispatch(
          () =>
          {
            Status = "Not running";
            _unexpectedEnd = null;

            LoadConnections();

            // Cleared only after the engine has stopped, so TogglePause and RestartIfStarted
            // ignore further requests until then.
            IsStopping = false;

            // Runs last, when IsStopping is already false, so that a restart passed in here is not
            // refused by its own stop still being under way.
            then?.Invoke();
          });
      },
      TaskScheduler.Default);
  }

  /// <summary>
  /// What the last search has found.
  /// </summary>
  public ObservableCollection<DriveSearchHit> SearchResults { get; } = [];

  /// <summary>
  /// What the last search has concluded.
  /// </summary>
  public String SearchStatus
  {
    get => _searchStatus;
    private set => Change(ref _searchStatus, value);
  }

  private String _searchStatus = String.Empty;

  /// <summary>
  /// The life of the engine, so that no answer of an ended engine is taken.
  /// </summary>
  private readonly EngineLife _engineLife = new();

  /// <summary>
  /// Why sign-in is needed again, or <c>null</c> when the user has nothing to do.
  /// </summary>
  public String? LicenseReason
  {
    get => field;
    private set
    {
      var was = field;

      Change(ref field, value);

      // The event fires only when a reason first appears, not when one reason replaces another, so
      // the user is not asked again for the same stretch.
      if ((value is not null) && (was is null))
      {
        LicenseRequired?.Invoke(value);
      }
    }
  }

  /// <summary>
  /// Asks the engine to reload its license, and refreshes the status when it did.
  /// </summary>
  /// <param name="cancellationToken">To abort by.</param>
  /// <returns>Whether the license was reloaded, or <c>null</c> when there was no answer.</returns>
  public async Task<Boolean?> ReloadLicenseAsync(CancellationToken cancellationToken)
  {
    var engine = _engine;

    if (engine is null)
    {
      return null;
    }

    // Null when the engine ended or did not answer within 60 seconds; only a true answer clears
    // the reason.
    var reloaded = await _engineLife.AskAsync(token => engine.ReloadLicenseAsync(TimeSpan.FromSeconds(60), token), cancellationToken);

    if (reloaded == true)
    {
      Dispatch(() => LicenseReason = null);

      // Not awaited; the status refresh picks up the license state the engine now reports.
      _ = RefreshStatusQuietlyAsync(cancellationToken);
    }

    return reloaded;
  }

  /// <summary>
  /// Keeps the trace settings from being applied concurrently.
  /// </summary>
  private readonly SemaphoreSlim _traceSwitch = new(1, 1);

  /// <summary>
  /// The folder the trace file is in.
  /// </summary>
  public String TraceFolder
  {
    get => CurrentTraceSettings.Folder ?? DefaultTraceFolder?.Invoke() ?? String.Empty;

    set
    {
      var chosen = TraceFolderOf(value);

      // Comparison is on the normalized folder, so typing the default folder, or the current
      // folder with another casing, does not apply anything.
      if (!String.Equals(CurrentTraceSettings.Folder, chosen, StringComparison.OrdinalIgnoreCase))
      {
        _ = SetTraceSettingsAsync(
          new DriveTraceSettings
          {
            Active = CurrentTraceSettings.Active,
            ToFile = CurrentTraceSettings.ToFile,
            Folder = chosen
          });
      }
    }
  }

  /// <summary>
  /// A full path, or <see langword="null" /> when it is empty or the default, so that a moving default folder is followed.
  /// </summary>
  private String? TraceFolderOf(String? value)
  {
    // Quotes and spaces around a pasted path are removed and environment variables expanded before
    // comparing; for example "%TEMP%\trace\" is compared as the expanded folder without its
    // trailing separator.
    var chosen = Environment.ExpandEnvironmentVariables((value ?? String.Empty).Trim().Trim('"').Trim());

    var defaultFolder = DefaultTraceFolder?.Invoke();

    if (chosen.Length != 0)
    {
      if (defaultFolder is null || !String.Equals(TrimEnd(chosen), TrimEnd(defaultFolder), StringComparison.OrdinalIgnoreCase))
      {
        return chosen;
      }
    }

    // An empty folder and the default folder are both kept as null, so the trace follows the
    // default even when that default moves.
    return null;
  }

  /// <summary>
  /// Compares folders, which must not differ by a trailing separator.
  /// </summary>
  internal static String TrimEnd(String path) => path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

  /// <summary>
  /// The file the app is writing its own trace into, or empty when it does not.
  /// </summary>
  public String TraceFileOfApp => CurrentTraceFile?.Invoke() ?? String.Empty;

  /// <summary>
  /// The file the engine is writing its own trace into, or empty when it does not run.
  /// </summary>
  public String TraceFileOfDrive => IsRunning ? _traceFileOfDrive : String.Empty;

  private String _traceFileOfDrive = String.Empty;

  private void OnTraceFileChanged(String? file)
  {
    if (!String.Equals(_traceFileOfDrive, file ?? String.Empty, StringComparison.Ordinal))
    {
      _traceFileOfDrive = file ?? String.Empty;

      OnPropertyChanged(nameof(TraceFileOfDrive));
    }
  }

  /// <summary>
  /// Applies the trace settings to the app and to the running drive, and remembers what is now asked for.
  /// </summary>
  /// <param name="wanted">What to come to.</param>
  public async Task SetTraceSettingsAsync(DriveTraceSettings wanted)
  {
    // Tracing to a file implies tracing; an address which is not full would be relative to wherever the app happens to run.

    wanted = new DriveTraceSettings
    {
      Active = wanted.Active || wanted.ToFile,
      ToFile = wanted.ToFile,
      Folder = TraceFolderOf(wanted.Folder)
    };

    // A relative folder is refused before anything is applied, and the view is told so that its
    // text box goes back to the current folder.
    if ((wanted.Folder is not null) && !Path.IsPathFullyQualified(wanted.Folder))
    {
      OnTraceSettingsChanged();

      ReportProblem(A("fenladex_drv_trace_not_applied_par1", T("fenladex_drv_trace_folder_needs_full_path")));

      return;
    }

    // Effective, where an address which is not given means the default folder.

    var effective = new DriveTraceSettings
    {
      Active = wanted.Active,
      ToFile = wanted.ToFile,
      Folder = wanted.Folder ?? DefaultTraceFolder?.Invoke()
    };

    // Only one change applies at a time, so two quick toggles cannot interleave and leave the app
    // and the engine with different settings.
    await _traceSwitch.WaitAsync();

    try
    {
      var before = CurrentTraceSettings;

      // Set before applying so the view shows what was asked for at once; put back only if
      // applying fails.
      _traceSettings = wanted;

      OnTraceSettingsChanged();

      try
      {
        var apply = ApplyTraceSettings;

        if (apply is not null)
        {
          await Task.Run(() => apply(effective));
        }
      }
      catch (Exception problem) when (problem is ValidationException or IOException or UnauthorizedAccessException)
      {
        DriveTrace.Handled("itgendrv144", problem, "The trace settings are not applied; the app traces on as before.");

        _traceSettings = before;

        OnTraceSettingsChanged();

        ReportProblem(A("fenladex_drv_trace_not_applied_par1", problem.Message));

        return;
      }

      ReportActivity($"Trace {(wanted.Active ? "active" : "not active")}, {(wanted.ToFile ? "to file" : "not to file")}, folder '{TraceFolder}'.");

      OnTraceSettingsChanged();

      var engine = _engine;

      if ((engine is not null) && IsRunning)
      {
        // The engine only gets the settings while it runs; a stopped engine reads them when it is
        // launched next.
        var applied = await _engineLife.AskAsync(token => engine.ApplyTraceSettingsAsync(effective, SetTraceSettingsTimeout, token), CancellationToken.None);

        if (applied == false)
        {
          ReportProblem(T("fenladex_drv_trace_not_applied_by_the_drive"));

          return;
        }

        // Asked again for the status because the trace file of the engine can change with the
        // settings.
        if (applied == true && await _engineLife.AskAsync(token => engine.GetStatusAsync(TimeSpan.FromSeconds(5), token), CancellationToken.None) is { } status)
        {
          Dispatch(() => OnTraceFileChanged(status.TraceFile));
        }
      }
    }
    finally
    {
      _traceSwitch.Release();
    }
  }

  /// <summary>
  /// Tells the window the trace settings have changed.
  /// </summary>
  private void OnTraceSettingsChanged() =>
    Dispatch(RaiseTraceProperties);

  private void RaiseTraceProperties()
  {
    foreach (var name in new[]
    {
      nameof(TraceActive), nameof(TraceToFile), nameof(TraceFolder), nameof(HasTraceFolder), nameof(TraceFileOfApp)
    })
    {
      OnPropertyChanged(name);
    }
  }

  /// <summary>
  /// Whether the drive can be started with what is signed in and added.
  /// </summary>
  public Boolean CanStart =>
    _engine is not null && _settings.Databases.Count > 0 && (IsSignedIn || _settings.Databases.All(database => !database.IsOnCredentialsServer));

  /// <summary>
  /// What the drive is doing.
  /// </summary>
  public String Status
  {
    get => _status;
    private set => Change(ref _status, value);
  }

  /// <summary>
  /// Whether something is being asked at the moment.
  /// </summary>
  public Boolean IsBusy
  {
    get => _isBusy;
    private set => Change(ref _isBusy, value);
  }

  /// <summary>
  /// Signs in, and lists the databases the user has there.
  /// </summary>
  /// <param name="cancellationToken">To abort by.</param>
  public Task SignInAsync(CancellationToken cancellationToken) =>
    WorkAsync(
      "Signing in",
      async () =>
      {
        // Registration of the client comes first, and again when the issuer has changed.

        if ((_settings.ConnectClientId is null) || (_settings.ConnectClientIssuer != _settings.ConnectIssuer))
        {
          var settings = this._settings;

          settings.ConnectClientId = await this._connect.RegisterAsync(cancellationToken);

          this._settings.ConnectClientIssuer = this._settings.ConnectIssuer;

          Save();
        }

        var session = await this._connect.SignInAsync(this._settings.ConnectClientId, this._browser, cancellationToken);

        // Stored before the user is fetched, so IsSignedIn holds even if asking for the user
        // fails.
        this._tokens.Store(this._settings.ConnectIssuer, this._settings.ConnectClientId, session);

        this._settings.SignIn = DriveSignIn.Connect;

        var (displayName, email) = await this._connect.GetUserAsync(session.AccessToken, cancellationToken);

        // The display name is preferred, then the e-mail address, so something is always shown.
        this._settings.SignedInUser = displayName ?? email ?? "unknown user";
        this._settings.SignedInEmail = email;

        Save();

        await this.GetDatabasesAsync(cancellationToken);
      });

  /// <summary>
  /// Signs in with the user name and the password, using Basic authentication.
  /// </summary>
  /// <param name="userName">The user name.</param>
  /// <param name="password">The password.</param>
  /// <param name="cancellationToken">To abort by.</param>
  /// <remarks>
  /// <para>
  /// The databases are listed first, so a wrong password says so here.
  /// </para>
  /// </remarks>
  public Task SignInWithPasswordAsync(String userName, String password, CancellationToken cancellationToken) =>
    WorkAsync(
      "Signing in",
      async () =>
      {
        // Listing the databases proves the password; it is stored only once that has worked.
        var databases = await this._credentials.ListDatabasesAsync(CredentialsAuthentication.Basic(userName, password), cancellationToken);

        this._passwords.Store(userName, password);

        this._settings.SignIn = DriveSignIn.Password;
        this._settings.SignedInUser = userName;
        // The user name is taken as an e-mail address only when it contains an at sign.
        this._settings.SignedInEmail = userName.Contains('@', StringComparison.Ordinal) ? userName : null;

        Save();

        this.Databases.Clear();

        foreach (var database in databases)
        {
          this.Databases.Add(database);
        }

        ReportActivity($"{databases.Count} database(s) on Draritix Credentials Server.");
      });

  /// <summary>
  /// Signs out.
  /// </summary>
  public void SignOut()
  {
    _tokens.Clear();
    _passwords.Clear();

    // The drive no longer shows who had signed in.

    _settings.SignedInUser = null;
    _settings.SignedInEmail = null;

    Databases.Clear();

    Save();

    ReportActivity("Signed out.");
  }

  /// <summary>
  /// Decides whether to ask about the databases of the settings files on this computer.
  /// </summary>
  public DiscoveryDecision DecideDiscovery() =>
    DiscoveryPolicy.Decide(_settings.Discovery, DriveRuntime.AnyDiscoverySettingsFileExists, DefinedDatabasesCount, DriveRuntime.RunningVersion, DateTime.UtcNow, DriveRuntime.LicenseKeyFingerprint);

  /// <summary>
  /// Marks the question as settled, and keeps that between runs.
  /// </summary>
  public void MemorizeDiscovery()
  {
    _settings.Discovery.Memorize(DriveRuntime.RunningVersion, DateTime.UtcNow, DriveRuntime.LicenseKeyFingerprint);

    Save();
  }

  /// <summary>
  /// The number of databases in the settings files on this computer.
  /// </summary>
  private Int32 DefinedDatabasesCount() =>
    DefinedDatabaseCatalog.Read(DefinedDatabasesFolder).Count;

  /// <summary>
  /// Lists the databases the user may choose from again.
  /// </summary>
  /// <param name="cancellationToken">To abort by.</param>
  public Task RefreshDatabasesAsync(CancellationToken cancellationToken) =>
    WorkAsync("Loading databases", () => GetDatabasesAsync(cancellationToken));

  /// <summary>
  /// Lists the databases from Draritix Credentials Server and the settings files on this computer together, and offers them to the user.
  /// </summary>
  /// <param name="cancellationToken">To abort by.</param>
  /// <remarks>
  /// <para>
  /// Credentials Server is only asked when the user has signed in.
  /// </para>
  /// </remarks>
  private async Task GetDatabasesAsync(CancellationToken cancellationToken)
  {
    var defined = ReadDefinedDatabases();

    // Credentials Server is asked only when signed in; otherwise only local databases are offered
    // and no request is made.
    IReadOnlyList<CredentialsDatabase> databases =
      IsSignedIn
        ? await _credentials.ListDatabasesAsync(await Authentication(cancellationToken), cancellationToken)
        : Array.Empty<CredentialsDatabase>();

    Databases.Clear();

    foreach (var database in databases.Concat(defined))
    {
      Databases.Add(database);
    }

    ReportActivity($"{databases.Count} database(s) on Draritix Credentials Server, {defined.Count} in the settings files of {DefinedDatabasesFolder}.");

    // Chosen databases whose providers are not known yet get them from Credentials Server.

    if (IsSignedIn)
    {
      // Only databases from Credentials Server with no provider yet are asked about, one request
      // each, so later refreshes do not repeat it.
      var own = _settings.Databases.Where(database => String.IsNullOrEmpty(database.ProviderName) && database.Segment is not null).ToList();

      foreach (var database in own)
      {
        var containers = await _credentials.GetDataContainersAsync(database.Segment ?? String.Empty, await Authentication(cancellationToken), cancellationToken);

        database.ProviderName = String.Join(", ", containers.Select(container => container.ProviderName).Where(name => !String.IsNullOrEmpty(name)).Distinct());
      }

      if (own.Count > 0)
      {
        Save();

        // Rebuilt, so that the view shows the providers that were filled in.

        var chosen = ChosenDatabases.ToList();

        ChosenDatabases.Clear();

        chosen.ForEach(ChosenDatabases.Add);
      }
    }
  }

  /// <summary>
  /// Asks what a database holds.
  /// </summary>
  /// <param name="database">The database.</param>
  /// <param name="cancellationToken">To abort by.</param>
  public async Task<IReadOnlyList<CredentialsDataContainer>> PreviewDatabaseAsync(CredentialsDatabase database, CancellationToken cancellationToken)
  {
    if (database.IsDefinedLocally)
    {
      return database.Connections;
    }

    var client = _credentials;
    var segment = database.Segment ?? String.Empty;

    var containers = await client.GetDataContainersAsync(segment, await Authentication(cancellationToken), cancellationToken);

    return containers;
  }

  /// <summary>
  /// Takes the database into the drive; a running drive is restarted.
  /// </summary>
  /// <param name="database">The database.</param>
  /// <param name="cancellationToken">To abort by.</param>
  public Task AddDatabaseAsync(CredentialsDatabase database, CancellationToken cancellationToken) =>
    WorkAsync(
      $"Adding {database}",
      async () =>
      {
        if (database.IsDefinedLocally)
        {
          AddSettingsFile(database);

          return;
        }

        // Already taken by segment, case-insensitively, without checking whether the one taken is
        // local; then nothing is added and no request is made.
        if (_settings.Databases.Any(candidate => String.Equals(candidate.Segment, database.Segment, StringComparison.OrdinalIgnoreCase)))
        {
          return; // already there
        }

        var containers = await _credentials.GetDataContainersAsync(database.Segment ?? String.Empty, await Authentication(cancellationToken), cancellationToken);

        // A database without connections would provide nothing, so it is refused with a validation
        // failure that WorkAsync shows to the user.
        if (containers.Count == 0)
        {
          throw DriveFailure.Validation("itgendrv104", $"{database} has no connections.");
        }

        var taken = new DriveDatabase
        {
          Segment = database.Segment,
          Name = database.Name,
          ProviderName = String.Join(
            ", ",
            containers
              .Select(container => container.ProviderName)
              .Where(name => !String.IsNullOrEmpty(name))
              .Distinct())
        };

        _settings.Databases.Add(taken);
        _settings.Source = DriveSource.CredentialsServer;

        ChosenDatabases.Add(taken);

        Save();

        LoadConnections();
        RestartIfStarted();
      });

  /// <summary>
  /// Whether the database is already in the drive, so that it is not taken twice.
  /// </summary>
  /// <param name="database">The database.</param>
  public Boolean IsInDrive(CredentialsDatabase database)
  {
    // Databases from the two sources are compared by different keys: segment for Credentials
    // Server, database id for settings files, case-insensitively in both.
    if (!database.IsDefinedLocally)
    {
      return _settings.Databases.Any(
        item => item.IsOnCredentialsServer &&
                String.Equals(item.Segment, database.Segment, StringComparison.OrdinalIgnoreCase));
    }

    return _settings.Databases.Any(
      item => !item.IsOnCredentialsServer &&
              String.Equals(item.DatabaseId, database.DatabaseId, StringComparison.OrdinalIgnoreCase));
  }

  /// <summary>
  /// The authentication for Credentials Server: a bearer token with Connect, otherwise the stored user name and password.
  /// </summary>
  private async Task<CredentialsAuthentication> Authentication(CancellationToken cancellationToken)
  {
    if (UsesConnect)
    {
      // Reading the token may refresh it over the network, so it runs off the calling thread.
      var token = await Task.Run(() => _tokens.GetAccessToken(cancellationToken), cancellationToken);

      return CredentialsAuthentication.Bearer(token);
    }

    var credentials = _passwords.Read();

    if (credentials is null)
    {
      throw DriveFailure.Validation("itgendrv105", "Sign in with the user name and password of Draritix Cloud first.");
    }

    var (userName, password) = credentials.Value;

    return CredentialsAuthentication.Basic(userName, password);
  }

  /// <summary>
  /// The Credentials Server the drive uses.
  /// </summary>
  public String CredentialsServer => _settings.CredentialsServer;

  /// <summary>
  /// Removes the database.
  /// </summary>
  /// <param name="database">The database.</param>
  public void RemoveDatabase(DriveDatabase database)
  {
    _settings.Databases.Remove(database);
    ChosenDatabases.Remove(database);

    Save();
    LoadConnections();
    RestartIfStarted();

    ReportActivity($"Removed {database} from the drive; it has left the drive.");
  }

  /// <summary>
  /// Starts the drive, or stops it.
  /// </summary>
  public void TogglePause()
  {
    // Ignored while starting or stopping, so a double click does not start a second engine or stop
    // one that is being started.
    if (IsChanging)
    {
      return;
    }

    if (IsRunning)
    {
      StopConnection(then: null);

      return;
    }

    if (CanStart)
    {
      StartDrive();
    }
  }

  /// <summary>
  /// Whether the demo database is in the drive.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Kept apart from a database on Credentials Server with the same name.
  /// </para>
  /// </remarks>
  public Boolean HasDemoDatabase =>
    _settings.Databases.Any(
      database => database.Segment == "demo" && !database.IsOnCredentialsServer);

  /// <summary>
  /// Puts the demo files in as a database.
  /// </summary>
  public void AddDemoDatabase()
  {
    if (HasDemoDatabase)
    {
      return;
    }

    var taken = DriveDatabase.Demo();

    _settings.Databases.Add(taken);

    _settings.Source = DriveSource.CredentialsServer;

    ChosenDatabases.Add(taken);

    Save();

    ReportActivity("Added the demo files to the drive.");
    LoadConnections();

    OnPropertyChanged(nameof(HasDemoDatabase));
    OnPropertyChanged(nameof(CanStart));

    // A running drive restarts to include the demo; a stopped one starts at once, because the demo
    // needs no sign-in.
    if (IsRunning)
    {
      RestartIfStarted();
    }
    else if (CanStart)
    {
      StartDrive();
    }
  }

  /// <summary>
  /// Starts the drive with what is signed in and added.
  /// </summary>
  public void StartDrive()
  {
    if (_engine is null)
    {
      return;
    }

    if (_settings.Databases.Count == 0)
    {
      Status = "Not running";

      DriveTrace.Write("itgendrv136", LoggingLevel.Warning, "The drive is not started: no database has been added.");

      ReportActivity("The drive is not started: no database has been added.");

      RaiseEngineState();

      return;
    }

    // Cleared before starting, so that the view does not keep showing an earlier end while this
    // start is under way.
    _unexpectedEnd = null;

    IsStarting = true;

    try
    {
      _engine.Start(
        _settings,
        _tokens.Path,
        !UsesConnect ? _passwords.Read() : null);
    }
    catch (Exception problem) when (problem is ValidationException or IOException or Win32Exception)
    {
      DriveTrace.Handled("itgendrv135", problem, "The drive stays not running.");

      IsStarting = false;

      Status = "Not running";

      // A launch that fails is reported as an end at start, with the exception message as the only
      // reason, and no process exit.
      ReportUnexpectedEnd(new UnexpectedEnd(AtStart: true, [problem.Message], null), "The drive could not be started: " + problem.Message);

      return;
    }

    Status = "Running: " + SourceText;

    RaiseEngineState();

    // A new life begins only after a successful launch, then ends at once if the engine has
    // already come down, so that a quick crash does not leave requests waiting on a dead engine.
    _engineLife.Begin();
    _engineLife.EndUnless(UsableFor);

    // Not awaited; a status loop that is cancelled because the engine ended is swallowed rather
    // than left as an unobserved failure.
    _ = RefreshStatusQuietlyAsync(CancellationToken.None);
  }

  /// <summary>
  /// Refreshes the status, ignoring a cancellation.
  /// </summary>
  /// <param name="cancellationToken">To abort by.</param>
  private async Task RefreshStatusQuietlyAsync(CancellationToken cancellationToken)
  {
    try
    {
      await RefreshStatusAsync(cancellationToken);
    }
    catch (OperationCanceledException)
    {
      // Nothing to refresh anymore.
    }
  }

  /// <summary>
  /// Stops the drive.
  /// </summary>
  public void StopDrive()
  {
    // The life ends before the engine is stopped, for the same reason as in StopConnection; unlike
    // there, stopping here blocks the caller.
    _engineLife.End();
    _engine?.Stop();

    Status = "Not running";
    _unexpectedEnd = null;

    Dispatch(LoadConnections);

    RaiseEngineState();
  }

  /// <summary>
  /// Tells the window the state of the engine has changed.
  /// </summary>
  private void RaiseEngineState()
  {
    foreach (var name in new[]
    {
      nameof(IsRunning), nameof(SyncStatusTitle), nameof(SyncStatusText), nameof(PauseIconKey), nameof(PauseText),
      nameof(ActivityTitle), nameof(TraceFileOfDrive), nameof(StoppedByItself)
    })
    {
      OnPropertyChanged(name);
    }
  }

  /// <summary>
  /// Asks the engine how it is doing, until it answers or asking is no longer useful.
  /// </summary>
  /// <param name="cancellationToken">To abort by.</param>
  /// <remarks>
  /// <para>
  /// The engine answers only at the end of its start-up, so it is asked up to 45 times, two seconds apart.
  /// </para>
  /// </remarks>
  public async Task RefreshStatusAsync(CancellationToken cancellationToken)
  {
    var engine = _engine;

    if (engine is null)
    {
      return;
    }

    var life = _engineLife.Token;

    // Each call takes a new number, so a loop begun earlier sees that it is no longer the latest
    // and stops asking; two loops started for two starts never both apply an answer.
    var loop = Interlocked.Increment(ref _statusLoop);

    // Linked to the life of the engine as well as to the caller, so that an engine which ends or
    // is restarted wakes the waiting request at once instead of after its five-second timeout.
    using var asking = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, life);

    const Int32 Attempts = 45;

    // Checked again inside the dispatched work as well, because the answer can arrive after a
    // later loop has begun or after the engine has ended, and then it must not overwrite newer
    // state.
    Boolean Current() =>
      loop == Volatile.Read(ref _statusLoop) && !life.IsCancellationRequested;

    var attempts = 0;

    try
    {
      // At most 45 requests two seconds apart, plus up to five seconds each, so a start-up that
      // never answers is given up after a few minutes at most.
      for (var attempt = 0; attempt < Attempts && IsRunning && Current(); attempt++)
      {
        attempts++;

        var status = await engine.GetStatusAsync(TimeSpan.FromSeconds(5), asking.Token);

        if (status is not null)
        {
          Dispatch(
            () =>
            {
              if (!Current())
              {
                return;
              }

              LicenseReason = status.LicenseReason;

              OnTraceFileChanged(status.TraceFile);

              foreach (var view in DatabaseViews)
              {
                view.Apply(status.Connections.Where(connection => String.Equals(connection.DatabaseSegment, view.Segment, StringComparison.OrdinalIgnoreCase)));
              }

              // Rebuilt rather than drawn again in place: the list does not notice one of its items changing.

              var unrebuilt = DatabaseViews.ToList();

              DatabaseViews.Clear();

              unrebuilt.ForEach(DatabaseViews.Add);
            });

          // The first answer is enough; the loop does not keep polling once the engine has
          // answered.
          return;
        }

        await Task.Delay(TimeSpan.FromSeconds(2), asking.Token);
      }
    }
    catch (OperationCanceledException) when (life.IsCancellationRequested && !cancellationToken.IsCancellationRequested)
    {
      // The engine ended or was restarted: its answer no longer counts.
    }

    // A null reason means the engine still runs, this loop is still the latest and every attempt
    // went unanswered; only that case is traced as a warning.
    var reason =
      life.IsCancellationRequested
        ? "the engine ended, was asked to stop or was started again"
        : !IsRunning
          ? "the engine does not run"
          : !Current()
            ? "a later loop asks in its place"
            : null;

    DriveTrace.Write(
      "itgendrv150",
      reason is null ? LoggingLevel.Warning : LoggingLevel.Info,
      $"No status of the engine after {attempts:N0} request(s): {reason ?? "the engine runs but does not answer"}.",
      attempts,
      null);
  }

  /// <summary>
  /// Asks the running drive to find something.
  /// </summary>
  /// <param name="query">What to find.</param>
  /// <param name="cancellationToken">To abort by.</param>
  /// <remarks>
  /// <para>
  /// A drive which is not running is not asked: there is nothing for it to find in.
  /// </para>
  /// </remarks>
  public async Task SearchAsync(String query, CancellationToken cancellationToken)
  {
    // Cleared before checking the engine, so a search that cannot run shows no results from the
    // previous one.
    SearchResults.Clear();

    var engine = _engine;

    if (!IsRunning || engine is null)
    {
      SearchStatus = T("fenladex_drv_paused_start_to_search");

      return;
    }

    SearchStatus = A("fenladex_drv_searching_for", query);

    var answer = await _engineLife.AskAsync(
      token => engine.SearchAsync(query, 200, TimeSpan.FromMinutes(2), token),
      cancellationToken);

    if (answer is null)
    {
      SearchStatus = T("fenladex_drv_drive_did_not_answer");

      return;
    }

    foreach (var hit in answer)
    {
      SearchResults.Add(hit);
    }

    // Said when capped, not as if that was all there is.

    SearchStatus =
      answer.Count == 0
        ? A("fenladex_drv_nothing_found_for", query)
        : A(answer.Count >= 200 ? "fenladex_drv_n_found_for_first_200" : "fenladex_drv_n_found_for", answer.Count, query);
  }

  /// <summary>
  /// Where the databases are put together on this computer, or <c>null</c> for the default.
  /// </summary>
  public String? SyncRootFolder { get; init; }

  /// <summary>
  /// The folder that appears in Explorer.
  /// </summary>
  public String SyncRootPath =>
    SyncRootFolder ?? Path.Combine(
      Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
      "Draritix Drive");

  /// <summary>
  /// The user who has signed in.
  /// </summary>
  public String? SignedInUser => _settings.SignedInUser;

  /// <summary>
  /// The e-mail address of the user who has signed in.
  /// </summary>
  public String? SignedInEmail => _settings.SignedInEmail;

  /// <summary>
  /// The first letter of the signed-in user's name, for a round stand-in for the picture.
  /// </summary>
  public String AccountInitial =>
    String.IsNullOrEmpty(SignedInUser) ? "?" : SignedInUser.Substring(0, 1).ToUpperInvariant();

  /// <summary>
  /// Who is signed in, or that no-one is.
  /// </summary>
  public String Greeting =>
    !IsSignedIn ? T("fenladex_drv_not_signed_in") : A("fenladex_drv_hi_user", SignedInUser);

  /// <summary>
  /// How the drive signs in with Draritix Cloud. Unset means Connect when a refresh token is stored.
  /// </summary>
  public DriveSignIn SignInMethod =>
    _settings.SignIn
      ?? (_tokens.HasRefreshToken ? DriveSignIn.Connect : DriveSignIn.Password);

  /// <summary>
  /// Whether the drive signs in with Draritix Connect.
  /// </summary>
  public Boolean UsesConnect =>
    SignInMethod == DriveSignIn.Connect;

  /// <summary>
  /// Whether someone has signed in.
  /// </summary>
  public Boolean IsSignedIn =>
    UsesConnect ? _tokens.HasRefreshToken : _passwords.HasPassword;

  /// <summary>
  /// Where the tokens are, or would be.
  /// </summary>
  public String TokensPath => _tokens.Path;

  /// <summary>
  /// What to press to sign in the way the drive does it.
  /// </summary>
  public String SignInText => T(UsesConnect ? "fenladex_drv_sign_in_with_draritix_connect" : "fenladex_drv_sign_in");

  /// <summary>
  /// Who is signed in, and where.
  /// </summary>
  public String AccountText =>
    !IsSignedIn
      ? A("fenladex_drv_not_signed_in_servers", _settings.ConnectIssuer, _settings.CredentialsServer)
      : A("fenladex_drv_signed_in_as_at", SignedInUser, UsesConnect ? _settings.ConnectIssuer : _settings.CredentialsServer);

  /// <summary>
  /// Which two servers the drive uses, whether or not someone is signed in.
  /// </summary>
  public String ServersText => A("fenladex_drv_servers", _settings.ConnectIssuer, _settings.CredentialsServer);

  /// <summary>
  /// What the drive provides.
  /// </summary>
  public String SourceText =>
    _settings.Source switch
    {
      _ => ChosenDatabases.Count == 0 ? T("fenladex_drv_no_database_added_yet") : String.Join(", ", ChosenDatabases.Select(database => database.Name ?? database.Segment))
    };

  /// <summary>
  /// Whether the engine has been launched and has not come down.
  /// </summary>
  public Boolean IsRunning =>
    _engine?.IsRunning ?? false;

  /// <summary>
  /// What the drive is doing, as a heading.
  /// </summary>
  public String SyncStatusTitle =>
    T(
      IsStopping ? "fenladex_drv_your_drive_is_stopping" :
        IsStarting ? "fenladex_drv_your_drive_is_starting" :
          IsRunning ? "fenladex_drv_your_drive_is_running" :
            ByEnd("fenladex_drv_your_drive_is_paused", "fenladex_drv_your_drive_stopped_by_itself", "fenladex_drv_your_drive_did_not_start"));

  /// <summary>
  /// The icon for pausing or starting the drive.
  /// </summary>
  public String PauseIconKey => IsRunning ? "IconPause" : "IconPlay";

  /// <summary>
  /// What the button does.
  /// </summary>
  public String PauseText =>
    T(
      IsStopping
        ? "fenladex_drv_stopping"
        : IsStarting
          ? "fenladex_drv_starting"
          : IsRunning
            ? "fenladex_drv_pause"
            : "fenladex_drv_resume");

  /// <summary>
  /// Why the drive is in that state.
  /// </summary>
  public String SyncStatusText
  {
    get
    {
      if (IsStarting)
      {
        return T("fenladex_drv_starting_explained");
      }

      if (IsRunning)
      {
        return A(AllowChanges ? "fenladex_drv_running_in_changes_written" : "fenladex_drv_running_in_read_only", SourceText, SyncRootPath);
      }

      var end = ShownEnd;

      // The reason for an unexpected end comes before the hint to start again.
      return end is null
        ? ResumeText
        : String.Join(" ", Describe(end), ResumeText);
    }
  }

  /// <summary>
  /// How the user is asked to start the drive again.
  /// </summary>
  private String ResumeText =>
    T(CanStart ? "fenladex_drv_press_play_to_start_again" : "fenladex_drv_sign_in_and_add_a_database");

  /// <summary>
  /// The heading above what went wrong.
  /// </summary>
  public String NotificationsTitle =>
    Notifications.Count switch
    {
      0 => T("fenladex_drv_you_re_all_caught_up"),
      1 => T("fenladex_drv_one_thing_needs_attention"),
      _ => A("fenladex_drv_n_things_need_attention", Notifications.Count)
    };

  /// <summary>
  /// Clears the problems which still need telling the user.
  /// </summary>
  public void ClearNotifications()
  {
    Notifications.Clear();

    OnPropertyChanged(nameof(NotificationsTitle));
    OnPropertyChanged(nameof(NeedsAttention));
  }

  /// <summary>
  /// Registers or unregisters the start with Windows.
  /// </summary>
  public Action<Boolean>? ApplyStartWithWindows { get; set; }

  /// <summary>
  /// Whether the drive starts with Windows, in the tray.
  /// </summary>
  public Boolean StartWithWindows
  {
    get => _settings.StartWithWindows;
    set
    {
      if (_settings.StartWithWindows != value)
      {
        _settings.StartWithWindows = value;

        Save();

        ApplyStartWithWindows?.Invoke(value);

        ReportActivity(value ? "Starts with Windows, in the tray." : "No longer starts with Windows.");

        OnPropertyChanged(nameof(StartWithWindows));
      }
    }
  }

  /// <summary>
  /// The languages the texts are available in.
  /// </summary>
  public IReadOnlyList<DriveLanguage> Languages =>
    _languages ??= DriveTexts.Current.Available();

  /// <summary>
  /// The language the texts are shown in.
  /// </summary>
  public DriveLanguage? SelectedLanguage
  {
    // Falls back to the first language when the saved code matches none, so the picker is never
    // empty while languages exist.
    get =>
      Languages.FirstOrDefault(ShownIn)
        ?? Languages.FirstOrDefault();
    set
    {
      var wanted = value?.Code;

      // Clearing the selection is ignored, so the language never becomes unset from here.
      if ((value is not null) && (_settings.Language != wanted))
      {
        _settings.Language = wanted;

        Save();

        DriveTexts.Current.Use(wanted);
      }
    }
  }

  private IReadOnlyList<DriveLanguage>? _languages;

  /// <summary>
  /// Links the status panel in Explorer, and says whether it could.
  /// </summary>
  public Func<Boolean, Task<Boolean?>>? LinkStatusInExplorer { get; set; }

  /// <summary>
  /// Whether the status of the drive is shown in the status panel of Explorer.
  /// </summary>
  public Boolean ShowStatusInExplorer
  {
    get => _settings.ShowStatusInExplorer;
    set
    {
      if (_settings.ShowStatusInExplorer != value)
      {
        _settings.ShowStatusInExplorer = value;

        Save();

        OnPropertyChanged(nameof(ShowStatusInExplorer));

        if (value)
        {
          _ = EnsureStatusInExplorerAsync();
        }
      }
    }
  }

  /// <summary>
  /// Shows the status panel when asked to, and takes the asking back when it could not be.
  /// </summary>
  public async Task EnsureStatusInExplorerAsync()
  {
    if (!_settings.ShowStatusInExplorer || LinkStatusInExplorer is null)
    {
      return;
    }

    var linked = await LinkStatusInExplorer(true);

    // A declined link turns the option off again and tells the user; no answer leaves it on.
    if (linked == false)
    {
      _settings.ShowStatusInExplorer = false;

      Save();

      OnPropertyChanged(nameof(ShowStatusInExplorer));

      ReportProblem(T("fenladex_drv_status_in_explorer_declined"));
    }
    else if (linked == true)
    {
      AddSupportLine("The status panel of Explorer is linked to the drive.");
    }
  }

  /// <summary>
  /// Whether the window opens on start.
  /// </summary>
  public Boolean OpenWindowOnStart
  {
    get => _settings.OpenWindowOnStart;
    set
    {
      if (_settings.OpenWindowOnStart != value)
      {
        _settings.OpenWindowOnStart = value;

        Save();

        OnPropertyChanged(nameof(OpenWindowOnStart));
      }
    }
  }

  /// <summary>
  /// Whether the engine may write changes back into the databases.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Read by the engine when it is launched; a running drive is restarted for the changed mode.
  /// </para>
  /// </remarks>
  public Boolean AllowChanges
  {
    get => _settings.AllowChanges;
    set
    {
      if (_settings.AllowChanges != value)
      {
        _settings.AllowChanges = value;

        Save();

        ReportActivity(value ? "Changes are allowed; the drive restarts to apply it." : "The drive is read-only; it restarts to apply it.");

        OnPropertyChanged(nameof(AllowChanges));
        OnPropertyChanged(nameof(SyncStatusText));

        RestartIfStarted();
      }
    }
  }

  /// <summary>
  /// Reads the trace settings of the app.
  /// </summary>
  public Func<DriveTraceSettings?>? ReadTraceSettings { get; set; }

  /// <summary>
  /// Applies the trace settings to the app.
  /// </summary>
  public Action<DriveTraceSettings>? ApplyTraceSettings { get; set; }

  /// <summary>
  /// The folder the trace file goes into by default.
  /// </summary>
  public Func<String>? DefaultTraceFolder { get; set; }

  /// <summary>
  /// The file the app is writing its own trace into, or <c>null</c> when it does not.
  /// </summary>
  public Func<String?>? CurrentTraceFile { get; set; }

  private DriveTraceSettings? _traceSettings;

  /// <summary>
  /// The trace settings the user last asked for; read from the app the first time.
  /// </summary>
  private DriveTraceSettings CurrentTraceSettings
  {
    get
    {
      if (_traceSettings is null)
      {
        // Read from the app once; the folder is normalized so that the default folder is kept as
        // null, as when it is set.
        var read = ReadTraceSettings?.Invoke();

        _traceSettings =
          read is null
            ? new DriveTraceSettings()
            : new DriveTraceSettings
            {
              Active = read.Active,
              ToFile = read.ToFile,
              Folder = TraceFolderOf(read.Folder)
            };
      }

      return _traceSettings;
    }
  }

  /// <summary>
  /// Whether tracing is on.
  /// </summary>
  public Boolean TraceActive
  {
    get => CurrentTraceSettings.Active;
    set
    {
      if (CurrentTraceSettings.Active != value)
      {
        _ = SetTraceSettingsAsync(
          new DriveTraceSettings
          {
            Active = value,
            ToFile = value && CurrentTraceSettings.ToFile,
            Folder = CurrentTraceSettings.Folder
          });
      }
    }
  }

  /// <summary>
  /// Whether tracing goes into a file.
  /// </summary>
  public Boolean TraceToFile
  {
    get => CurrentTraceSettings.ToFile;
    set
    {
      if (CurrentTraceSettings.ToFile != value)
      {
        _ = SetTraceSettingsAsync(
          new DriveTraceSettings
          {
            Active = value || CurrentTraceSettings.Active,
            ToFile = value,
            Folder = CurrentTraceSettings.Folder
          });
      }
    }
  }

  /// <summary>
  /// Whether there is a trace folder.
  /// </summary>
  public Boolean HasTraceFolder => TraceFolder.Length > 0;

  /// <summary>
  /// Runs work while showing that the model is busy, and logs how it went.
  /// </summary>
  private async Task WorkAsync(String activity, Func<Task> action)
  {
    IsBusy = true;

    ReportActivity(activity + "...");

    using var span =
      DriveTrace.StartSpan(
        $"Configuration {activity}",
        "itgendrv053",
        System.Diagnostics.ActivityKind.Internal);

    var started = System.Diagnostics.Stopwatch.GetTimestamp();

    try
    {
      await action();

      ReportActivity($"{activity}: done.");

      DriveTrace.Write("itgendrv054", LoggingLevel.Info, $"{activity} done.", null, System.Diagnostics.Stopwatch.GetElapsedTime(started).TotalMilliseconds);
    }
    catch (Exception problem) when (problem is ValidationException or InvalidOperationException or HttpRequestException or OperationCanceledException)
    {
      ReportActivity($"{activity}: {problem.Message}");

      DriveTrace.Fail(span, problem);

      DriveTrace.Handled("itgendrv055", problem, $"{activity} failed after {System.Diagnostics.Stopwatch.GetElapsedTime(started).TotalMilliseconds:N0} ms; the failure is shown to the user.");

      throw;
    }
    finally
    {
      // Cleared however the work ends, so the view never stays busy.
      IsBusy = false;
    }
  }

  /// <summary>
  /// Saves the settings, and says what has changed about the drive.
  /// </summary>
  private void Save()
  {
    // Every property derived from the settings is raised after saving, because callers change
    // several settings before saving once.
    _settings.Save(_settingsPath);

    foreach (var name in new[]
    {
      nameof(SignedInUser), nameof(SignedInEmail), nameof(AccountInitial), nameof(Greeting),
      nameof(IsSignedIn), nameof(AccountText), nameof(SourceText), nameof(CanStart), nameof(SyncStatusText),
      nameof(SignInMethod), nameof(UsesConnect), nameof(SignInText)
    })
    {
      OnPropertyChanged(name);
    }
  }

  /// <summary>
  /// Handles one line of activity, from the engine or the model itself.
  /// </summary>
  /// <param name="line">The line, without the line break it ended with.</param>
  /// <remarks>
  /// <para>
  /// Handled on the window thread, so that the collections the user interface is bound to change there.
  /// </para>
  /// </remarks>
  private void ReportActivity(String line)
  {
    // Copied along with the time now, so the dispatched work logs the moment the line arrived, not
    // when the window thread got to it.
    var line_ = line;
    var now = DateTime.Now;

    Dispatch(
      () =>
      {
        Append(Log, $"{now:HH:mm:ss} {line_}");

        // The engine prints this line once it has started.

        if (line_.StartsWith("Press Enter or Ctrl+C", StringComparison.Ordinal))
        {
          IsStarting = false;
          ForgetReportedEnds();
        }

        var item = ActivityLine.ParseSync(line_, SyncRootPath);

        if (item is not null)
        {
          RecordSync(item, now);
        }

        // Runs for every line, so a later line that shows a problem resolved takes its
        // notification away, even when the line is itself a problem.
        ClearAnswered(line_);

        if (ActivityLine.Classify(line_) == ActivityKind.Problem)
        {
          Notify(ActivityLine.DescribeProblem(line_), now, ActivityLine.ProblemPath(line_, SyncRootPath));
        }
      });
  }

  /// <summary>
  /// Adds a line for the user, dated now, without interpreting it.
  /// </summary>
  /// <param name="line">What to write, one line.</param>
  public void AddSupportLine(String line)
  {
    var now = DateTime.Now;

    Dispatch(() => Append(Log, $"{now:HH:mm:ss} {line}"));
  }

  /// <summary>
  /// Tells the user about something which could not be done.
  /// </summary>
  /// <param name="message">What happened.</param>
  public void ReportProblem(String message)
  {
    var moment = DateTime.Now;

    Dispatch(
      () =>
      {
        Append(Log, $"{moment:HH:mm:ss} {message}");

        Notify(message, moment);
      });
  }

  /// <summary>
  /// Adds what the user needs to be told about, or says again that it is still happening.
  /// </summary>
  /// <param name="message">What is wrong, in words the user can read on their own.</param>
  /// <param name="moment">When it was said.</param>
  /// <param name="path">What the problem is about, if known.</param>
  private void Notify(String message, DateTime moment, String? path = null)
  {
    // The same sentence again is the same problem; it moves to the top instead.

    var existing = Notifications.FirstOrDefault(note => note.Message == message);

    if (existing is not null)
    {
      existing.Repeat(moment);

      Notifications.Move(Notifications.IndexOf(existing), 0);
    }
    else
    {
      Notifications.Insert(0, new Notification(message, moment) { Path = path });
    }

    OnPropertyChanged(nameof(NotificationsTitle));
    OnPropertyChanged(nameof(NeedsAttention));
  }

  /// <summary>
  /// Takes away the problems the line shows to be resolved.
  /// </summary>
  /// <param name="line">What the engine reported.</param>
  private void ClearAnswered(String line)
  {
    var resolved = Notifications.Where(note => ActivityLine.Resolves(note, line, SyncRootPath, ItemExists)).ToList();

    if (resolved.Count == 0)
    {
      return;
    }

    foreach (var notification in resolved)
    {
      Notifications.Remove(notification);
    }

    OnPropertyChanged(nameof(NotificationsTitle));
    OnPropertyChanged(nameof(NeedsAttention));
  }

  /// <summary>
  /// Records a synchronization: in the history, in the activity, and as a notification when it needs changes allowed.
  /// </summary>
  /// <param name="sync">What the engine reported.</param>
  /// <param name="occurred">When it was reported.</param>
  private void RecordSync(SyncEvent sync, DateTime occurred)
  {
    if (sync.NeedsChangesAllowed)
    {
      Notify(T("fenladex_drv_files_not_uploaded_read_only"), occurred);
    }

    // Events without a state are shown but not written to the history, so they do not come back
    // after a restart.
    if (sync.State != SyncState.Idle)
    {
      History.Append(new HistoryRecord(occurred.ToUniversalTime(), sync.Path, sync.What, sync.State, sync.Size));
    }

    AddActivityItem(sync, occurred);

    RefreshActivity();
  }

  /// <summary>
  /// Files a synchronization under the file which is being synchronized.
  /// </summary>
  /// <remarks>
  /// <para>
  /// When the same file is reported again, the entry which is already in the list is updated
  /// rather than a second entry added.
  /// </para>
  /// </remarks>
  /// <param name="sync">What the engine reported.</param>
  /// <param name="occurred">When it was reported.</param>
  private void AddActivityItem(SyncEvent sync, DateTime occurred)
  {
    var item = Activity.FirstOrDefault(candidate => String.Equals(candidate.Path, sync.Path, StringComparison.OrdinalIgnoreCase));

    if (item is not null)
    {
      // An entry is reused only while it is still busy or reports the same kind of change; a new
      // kind of change to a file that has finished gets an entry of its own.
      if (item.IsBusy || (item.What == sync.What))
      {
        item.Update(sync, occurred);

        Activity.Move(Activity.IndexOf(item), 0);

        return;
      }
    }

    Activity.Insert(0, new SyncItem(sync, SyncRootPath, occurred));

    // The activity keeps at most 500 entries, dropping the oldest at the end; LoadHistory reads
    // back the same 500.
    while (Activity.Count > 500)
    {
      Activity.RemoveAt(Activity.Count - 1);
    }
  }

  /// <summary>
  /// Keeps a long-running drive's log from growing without bound.
  /// </summary>
  private static void Append(ObservableCollection<String> collection, String line)
  {
    collection.Add(line);

    // The log keeps the newest 1000 lines; the oldest are at the start, since the log is oldest
    // first.
    while (collection.Count > 1000)
    {
      collection.RemoveAt(0);
    }
  }

  /// <summary>
  /// Says a property changed, unless it has not.
  /// </summary>
  private void Change<T>(ref T field, T value, [CallerMemberName] String? name = null)
  {
    // Equality by the default comparer, so no change event is raised for an unchanged value.
    if (!EqualityComparer<T>.Default.Equals(field, value))
    {
      field = value;

      OnPropertyChanged(name);
    }
  }

  /// <summary>
  /// Says a property changed.
  /// </summary>
  /// <param name="name">The property name.</param>
  private void OnPropertyChanged(String? name) =>
    _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

  private void ChosenDatabasesChanged(Object? sender, NotifyCollectionChangedEventArgs e) =>
    OnPropertyChanged(nameof(HasDatabases));

  private void OnActivityChanged(Object? sender, NotifyCollectionChangedEventArgs e) =>
    RefreshActivity();

  /// <summary>
  /// Whether the notification tells about an unexpected end.
  /// </summary>
  private Boolean WasReported(Notification notification) =>
    _reported.Contains(notification.Message);

  /// <summary>
  /// Whether a language is the one chosen.
  /// </summary>
  private Boolean ShownIn(DriveLanguage language) =>
    language.Code == _settings.Language;

  /// <summary>
  /// Takes a database of a settings file on this computer into the drive.
  /// </summary>
  /// <param name="database">The database.</param>
  private void AddSettingsFile(CredentialsDatabase database)
  {
    if (IsInDrive(database))
    {
      return;
    }

    var taken = new DriveDatabase
    {
      Segment = database.DatabaseId,
      Name = database.Name,
      SettingsFile = database.SettingsFile,
      DatabaseId = database.DatabaseId,
      ProviderName = String.Join(
        ", ",
        database
          .Connections.Select(container => container.ProviderName)
          .Where(name => !String.IsNullOrEmpty(name) && name != "credentials")
          .Distinct())
    };

    _settings.Databases.Add(taken);

    ChosenDatabases.Add(taken);

    Save();
    LoadConnections();

    RestartIfStarted();
  }

  /// <summary>
  /// Texts which were fetched under one language are fetched again.
  /// </summary>
  private void OnLanguageChanged() =>
    Dispatch(ForgetLanguages);

  private void ForgetLanguages()
  {
    _languages = null;

    // An empty name tells bindings that every property changed, so all texts are fetched again in
    // the new language.
    OnPropertyChanged(String.Empty);

    foreach (var view in DatabaseViews)
    {
      view.Refresh();
    }
  }

  /// <summary>
  /// Runs the action on the window thread, through the current <see cref="Dispatch" />.
  /// </summary>
  private void OnWindowThread(Action action) =>
    Dispatch(action);

  /// <summary>
  /// Handles a line of the engine's output.
  /// </summary>
  private void OnOutputReceived(String line) =>
    ReportActivity(line);

  /// <summary>
  /// Ends the life of the engine, so that whoever asks it is woken at once.
  /// </summary>
  private void EndEngineLife(EngineExit exit) =>
    _engineLife.EndUnless(UsableFor);

  /// <summary>
  /// Whether asking the engine is still worth it.
  /// </summary>
  private Boolean UsableFor() => IsRunning;

  /// <summary>
  /// Handles the engine ending, on the window thread.
  /// </summary>
  /// <param name="exit">How it ended.</param>
  private void OnLauncherExited(EngineExit exit)
  {
    // Copied before dispatching so that the handler on the window thread always gets this exit.
    var _exit = exit;

    Dispatch(() => OnExit(_exit));
  }

  private static readonly TimeSpan SetTraceSettingsTimeout = TimeSpan.FromSeconds(60);

  /// <summary>
  /// How the engine ended without being asked to.
  /// </summary>
  /// <param name="AtStart">Whether it ended while starting.</param>
  /// <param name="Reported">What the engine reported about it.</param>
  /// <param name="Exit">How the process exited, if it did.</param>
  private sealed record UnexpectedEnd(Boolean AtStart, IReadOnlyList<String> Reported, EngineExit? Exit);
}
