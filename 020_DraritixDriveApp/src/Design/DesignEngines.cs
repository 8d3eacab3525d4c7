using Draritix.Drive.Configuration;
using Draritix.Drive.Repository;

namespace Draritix.Drive.App.Design;

/// <summary>
/// Сценарный движок для дизайнера: выводит строки сценария с короткими паузами и остаётся запущенным до остановки либо завершается с кодом выхода сценария.<br />
/// A scripted engine for the designer: it prints the scenario's lines with short pauses and stays running until stopped, or exits with the scenario's exit code.
/// </summary>
public sealed class DesignEngine(
    DesignScenario scenario,
    string root) : IDriveEngine
{
    private readonly DesignScenario _scenario = scenario;

    private readonly string _root = root;

    private CancellationTokenSource? _running;

    private DriveSettings? _settings;

    private DriveTraceSettings? _trace;

    private bool _serving;

    private long _startedAt;

    private Action<string>? _output;

    private Action<EngineExit>? _exited;

    public event Action<string>? OutputReceived
    {
        add => _output += value;
        remove => _output -= value;
    }

    public event Action<EngineExit>? Exited
    {
        add => _exited += value;
        remove => _exited -= value;
    }

    public bool IsRunning => _running is not null;

    public void Start(
        DriveSettings settings,
        string tokensPath,
        (string User, string Password)? password)
    {
        // A second Start while running is ignored, so the settings and start time of the first run
        // stay in use.
        if (_running is not null)
        {
            return;
        }

        _settings = settings;
        _startedAt = System.Diagnostics.Stopwatch.GetTimestamp();
        _running = new CancellationTokenSource();
        // The simulation is not awaited; its cancellation is caught inside, so it never faults the
        // discarded task.
        _ = Simulate(_running.Token);
    }

    private async Task Simulate(CancellationToken cancellationToken)
    {
        // Сценарий с ошибкой выводит свои последние строки и завершается; иначе движок после короткого запуска становится готов и выводит строки по одной.<br />
        // A failing scenario prints its end lines and exits; otherwise the engine gets ready after a short start and prints its lines one by one.
        try
        {
            switch (_scenario.EndsWithExitCode)
            {
                case { } failingExit:
                    await Task.Delay(TimeSpan.FromMilliseconds(300), cancellationToken);
                    foreach (var line in _scenario.EndLines)
                    {
                        _output?.Invoke(line);
                    }

                    // The exchange competes with Stop for the same source, so Exited is raised
                    // once, either here with the failing code or by Stop with code 0, never both.
                    if (Interlocked.Exchange(ref _running, null) is { } failedWaiting)
                    {
                        failedWaiting.Dispose();
                        _exited?.Invoke(
                            new EngineExit(
                                false,
                                failingExit,
                                System.Diagnostics.Stopwatch.GetElapsedTime(_startedAt),
                                _scenario.EndLines));
                    }

                    return;
                case null:
                    // With NeverReady the wait is infinite, so the engine stays "running" but
                    // never serves until Stop cancels the token.
                    await Task.Delay(
                        _scenario.NeverReady
                            ? Timeout.InfiniteTimeSpan
                            : TimeSpan.FromSeconds(1.5),
                        cancellationToken);

                    // From here on, status, activity and calls return data and trace settings
                    // report success; before this they return null.
                    _serving = true;
                    _output?.Invoke("Press Enter or Ctrl+C to stop.");

                    foreach (var line in _scenario.EngineLines)
                    {
                        await Task.Delay(TimeSpan.FromMilliseconds(120), cancellationToken);
                        // Each line's "{root}" placeholder is replaced with the sync root, matched
                        // case-sensitively.
                        _output?.Invoke(line.Replace("{root}", _root, StringComparison.Ordinal));
                    }

                    break;
            }
        }
        catch (OperationCanceledException)
        {
            // Уходит при остановке.<br />
            // It ends when the engine is stopped.
        }
    }

    public void Stop()
    {
        // Taking the source out atomically means only one caller goes on to cancel, dispose and
        // report the exit; a second Stop, or a failing scenario that has already exited, finds
        // null and returns.
        var stopping = Interlocked.Exchange(ref _running, null);
        if (stopping is null)
        {
            return;
        }

        stopping.Cancel();
        stopping.Dispose();
        // Clearing this makes status, activity, calls and trace updates answer null again, as
        // before the engine was ready.
        _serving = false;

        // Как и настоящий процесс, он сообщает о выходе не сразу.<br />
        // Like the real process, it reports its exit after a pause.
        Thread.Sleep(TimeSpan.FromSeconds(1));

        // Exited is raised only after the one-second sleep, on the caller's thread; a caller on
        // the UI thread is held that long.
        _exited?.Invoke(
            new EngineExit(
                true,
                0,
                System.Diagnostics.Stopwatch.GetElapsedTime(_startedAt),
                []));
    }

    public Task<bool?> ReloadLicenseAsync(
        TimeSpan timeout,
        CancellationToken cancellationToken)
        => Task.FromResult<bool?>(true);

    public Task<DriveStatus?> GetStatusAsync(
        TimeSpan timeout,
        CancellationToken cancellationToken)
        => Task.FromResult<DriveStatus?>(
            !_serving || _settings is null
                ? null
                : new DriveStatus
                {
                    Connections = DesignScenario.Connections(
                        _settings.Databases).ToList(),
                    ReadOnly = !_settings.AllowChanges,
                    TraceFile = _trace?.ToFile == true
                        ? SampleTraceFile(_trace.Folder, "engine")
                        : null
                });

    public Task<bool?> ApplyTraceSettingsAsync(
        DriveTraceSettings settings,
        TimeSpan timeout,
        CancellationToken cancellationToken)
    {
        _trace = settings;

        // The settings are always kept, so they apply once the engine serves, but the answer is
        // null until then.
        return Task.FromResult<bool?>(_serving ? true : null);
    }

    /// <summary>
    /// Имя файла трассировки, о котором сообщает сценарный процесс при трассировке в файл.<br />
    /// The trace file name a scripted process reports while tracing to file.
    /// </summary>
    public static string SampleTraceFile(
        string folder,
        string process)
        => Path.Combine(
            folder ?? string.Empty,
            "20261110",
            $"draritix-trace-design-{process}-0001-writing.ndjson");

    /// <summary>
    /// Неизменная картина нагрузки: пять минут на четырёх уровнях, с небольшой долей незапрошенных вызовов каждые тридцать секунд.<br />
    /// A fixed load picture: five minutes at four levels, with a small share of unrequested calls every thirty seconds.
    /// </summary>
    public Task<DriveActivity?> GetActivityAsync(
        TimeSpan timeout,
        CancellationToken cancellationToken)
    {
        if (!_serving)
        {
            return Task.FromResult<DriveActivity?>(null);
        }

        // Цвет каждой секунды следует из её нагрузки.<br />
        // Each second's colour follows from its load.
        var history = new List<double>();
        var notAskedFor = new List<double>();
        var colours = new List<int>();

        // One value per second over 300 seconds: 0.1 for the first 100, 0.3 up to 190, 1.4 up to
        // 260, then 0.6.
        for (var index = 0; index < 300; index++)
        {
            var value = index < 100
                ? 0.1
                : index < 190
                    ? 0.3
                    : index < 260
                        ? 1.4
                        : 0.6;
            // Every thirtieth second, starting at 0, adds 0.25 of unrequested load; at index 0
            // this gives 0.1 + 0.25 = 0.35, in the second colour band.
            var unasked = index % 30 == 0 ? 0.25 : 0d;
            var total = value + unasked;

            history.Add(total);
            notAskedFor.Add(unasked);
            // The colour bands are below 0.2, below 0.5, below 2.0, and 2.0 or more; no total here
            // reaches 2.0, so the last colour never appears.
            colours.Add(
                total < 0.2
                    ? 0x228B22
                    : total < 0.5
                        ? 0xFFD700
                        : total < 2.0
                            ? 0xFF8C00
                            : 0xB22222);
        }

        // These figures are fixed and do not follow from the history; ChangeMarker 1 matches the
        // marker that GetCallsAsync treats as known.
        return Task.FromResult<DriveActivity?>(
            new DriveActivity
            {
                Band = "Sustained",
                Red = 0xFF,
                Green = 0x8C,
                Blue = 0x00,
                BusyRatio = 1.24,
                WindowSeconds = 5,
                InFlight = 3,
                BusiestDatabase = "Finance Netherlands",
                BusiestRatio = 0.96,
                History = history,
                HistoryNotAskedFor = notAskedFor,
                HistorySeconds = 300,
                AtUtc = DateTime.UtcNow,
                HistoryColours = colours,
                ChangeMarker = 1,
                NotAskedForRed = 0x46,
                NotAskedForGreen = 0x82,
                NotAskedForBlue = 0xB4
            });
    }

    public Task<DriveActivityCalls?> GetCallsAsync(
        int seconds,
        int maximum,
        long knownMarker,
        TimeSpan timeout,
        CancellationToken cancellationToken)
    {
        if (!_serving)
        {
            return Task.FromResult<DriveActivityCalls?>(null);
        }

        // Тот, кто уже знает маркер 1, получает лишь отметку «без изменений».<br />
        // A caller that already knows marker 1 is only told that nothing changed.
        if (knownMarker == 1)
        {
            return Task.FromResult<DriveActivityCalls?>(
                new DriveActivityCalls
                {
                    ChangeMarker = 1,
                    Unchanged = true
                });
        }

        var now = DateTime.UtcNow;
        // Times are measured back from one shared "now", so the calls keep their relative order
        // and spacing.
        DriveActivityCall call(
            long id,
            int secondsAgo,
            double? duration,
            string connection,
            string action,
            string address,
            string cause,
            bool run,
            string result,
            int? status,
            bool failed,
            bool notAskedFor = false)
            => new()
            {
                Id = id,
                StartUtc = now.AddSeconds(-secondsAgo),
                DurationMs = duration,
                Connection = connection,
                Action = action,
                Address = address,
                Cause = cause,
                NotAskedFor = notAskedFor,
                Result = result,
                HttpStatusCode = status,
                Failed = failed,
                Running = run
            };

        // The calls are newest first; the first is still running, so it has no duration or status.
        return Task.FromResult<DriveActivityCalls?>(
            new DriveActivityCalls
            {
                ChangeMarker = 1,
                Calls =
                [
                    call(2, 2, null, "Exact Online NL", "R", "/docs/Documents?$filter=...", "explorer:Invoices", true, "Running", null, false),
                    call(4, 4, 800, "Exact Online NL", "R", "/docs/DocumentAttachments", "download:Invoices\\2026-114.pdf", false, "OK", 200, false),
                    call(9, 9, 400, "SharePoint", "R", "/drives/b!x/root/children", "poller", false, "OK", 200, false, true),
                    call(11, 11, 3400, "Exact Online NL", "W", "/docs/Documents", "upload:Contracts\\nda.docx", false, "Overload", 429, true),
                    call(20, 20, 200, "SharePoint", "R", "/drives/b!x/root/delta", "poller", false, "Internal error", 500, true, true),
                    call(28, 28, 1100, "Exact Online NL", "R", "/docs/DocumentFolders", "search:invoice", false, "OK", 200, false)
                ]
            });
    }

    public Task<IReadOnlyList<DriveSearchHit>> SearchAsync(
        string query,
        int maximum,
        TimeSpan timeout,
        CancellationToken cancellationToken)
        => Task.FromResult(
            (IReadOnlyList<DriveSearchHit>)
            new[]
                {
                    new DriveSearchHit
                    {
                        // The query is inserted as it stands, so an empty query yields the folder
                        // path itself.
                        Path = $@"Finance Netherlands\{query}",
                        IsFolder = true
                    },
                    new DriveSearchHit
                    {
                        Path = $@"Finance Netherlands\Reports\{query} 2026.xlsx"
                    },
                    new DriveSearchHit
                    {
                        Path = $@"Demo files\Documents\About {query}.pdf"
                    }
                }
                .Take(maximum)
                .ToList());
}

public static class DesignModelFactory
{
    /// <summary>
    /// Записывает настройки выбранного сценария с поддельными серверами входа и паролей и строит модель вокруг сценарного движка и браузера, без обращений к сети.<br />
    /// Writes settings for the chosen scenario with fake sign-in and credentials servers, and builds the model around a scripted engine and browser, without network calls.
    /// </summary>
    public static (DriveConfigurationModel Model, DriveSettings Settings) Create(
        DesignScenario chosen,
        string folder,
        string root)
    {
        // Язык, выбранный в прежнем запуске, сохраняется.<br />
        // A language chosen in an earlier run is kept.
        Directory.CreateDirectory(folder);

        var path = Path.Combine(folder, "settings.json");
        // The language must be read before the file is overwritten below, otherwise it would be
        // lost.
        var language = File.Exists(path)
            ? DriveSettings.Load(path).Language
            : null;

        var settings = new DriveSettings
        {
            ConnectIssuer = "https://connect.design.invalid",
            CredentialsServer = "https://credentials.design.invalid",
            CloudDatabasesUrl = "https://cloud.drive.example/app/setup/databases",
            Databases = [.. chosen.Databases],
            AllowChanges = chosen.AllowChanges,
            Language = language
        };

        // Токены и пароли прежних запусков стираются.<br />
        // Tokens and passwords from earlier runs are cleared.
        var http = new HttpClient(
            new DesignServers(chosen));
        // Both clients share one HttpClient whose handler answers from the scenario, so no request
        // leaves the process.
        var connect = new ConnectClient(
            http,
            new Uri(settings.ConnectIssuer),
            settings.CredentialsServer);
        // The store files are found from the settings path, so clearing here removes only this
        // settings folder's tokens and passwords.
        var tokens = new ConnectTokenStore(ConnectTokenStore.PathFor(path), connect);
        tokens.Clear();
        new CredentialsPasswordStore(CredentialsPasswordStore.PathFor(path)).Clear();

        if (chosen.SignedIn)
        {
            settings.SignedInUser = "John Doe";
            settings.SignedInEmail = "john.doe@drive.example";
            settings.ConnectClientId = "draritix-drive-design";
            settings.ConnectClientIssuer = settings.ConnectIssuer;

            // The session is stored only after clearing, so a signed-in scenario starts with
            // exactly this one session, valid for a year.
            tokens.Store(
                settings.ConnectIssuer,
                settings.ConnectClientId,
                new ConnectSession(
                    "design",
                    "design",
                    DateTime.UtcNow.AddYears(1)));
        }

        // Saving comes after all settings changes, including the signed-in user, so the model
        // reads what was written.
        settings.Save(path);
        // The texts switch to the saved language before the model is built, so its first strings
        // are in that language.
        DriveTexts.Current.Use(settings.Language);

        var model = new DriveConfigurationModel(
                settings,
                path,
                connect,
                new CredentialsServerClient(
                    http,
                    new Uri(settings.CredentialsServer)),
                new DesignBrowser(),
                new DesignEngine(chosen, root))
            {
                // Work from the engine is posted to the Avalonia UI thread rather than run
                // directly.
                Dispatch = work => Avalonia.Threading.Dispatcher.UIThread.Post(work),
                SyncRootFolder = root,
                ApplyStartWithWindows = _ => { },
                ItemExists = _ => true,
                DefinedDatabasesFolder = SeedApiDatabases(folder),
                HistoryFolder = Path.Combine(folder, "History")
            };

        // Файл трассировки приложения есть, лишь пока трассировка пишется в файл.<br />
        // The app's trace file exists only while tracing to file.
        model.CurrentTraceFile = () => model.TraceToFile
            ? DesignEngine.SampleTraceFile(model.TraceFolder, "app")
            : null;

        // Каждый запуск начинается с пустой истории.<br />
        // Each run starts with an empty history.
        if (Directory.Exists(model.HistoryFolder))
        {
            Directory.Delete(model.HistoryFolder, recursive: true);
        }

        // History is loaded after deleting the folder, so it loads empty rather than keeping
        // earlier runs.
        model.LoadHistory();

        // Удалённые изображения не загружаются.<br />
        // Remote images are not downloaded.
        RemoteImage.Offline = true;

        return (model, settings);
    }

    /// <summary>
    /// Записывает одну локальную базу с поставщиком Dummy в папку Databases рядом с настройками и возвращает эту папку.<br />
    /// Writes a single local database with the Dummy provider into a Databases folder beside the settings and returns that folder.
    /// </summary>
    private static string SeedApiDatabases(string folder)
    {
        var seed = Path.Combine(folder, "Databases");
        Directory.CreateDirectory(seed);
        // WriteAllText replaces any file of the same name, so each run starts from this one
        // database.
        File.WriteAllText(
            Path.Combine(seed, "settings-design.json"),
            "{ \"version\": \"5\", \"groups\": [ { \"name\": \"Local\", \"sortingOrder\": 10, " +
            "\"databases\": [ { \"name\": \"Scans on this computer\", " +
            "\"id\": \"6b1f0c52-7d1e-4f0a-9a43-3c3f5e0b9d11\", " +
            "\"dataContainers\": [ { \"kind\": \"dataContainer\", \"alias\": \"dmy\", " +
            "\"provider\": \"Dummy\" } ] } ] } ] }");

        return seed;
    }
}
