using Draritix.Basics;
using Draritix.Drive.Repository;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using FileInfo = System.IO.FileInfo;

namespace Draritix.Drive.Configuration;

/// <summary>
/// Runs the engine as a process of its own, passes its settings through environment variables, relays its console
/// output and reports its end, together with the last error lines it wrote.
/// </summary>
public sealed class EngineLauncher
    : IDriveEngine, IDisposable
{
    /// <summary>
    /// How recent a remembered line must be, at the end of the engine, to be reported as part of the reason.
    /// </summary>
    private static readonly TimeSpan _recentLines = TimeSpan.FromSeconds(10);

    /// <summary>
    /// How long the end of the engine waits for its console to drain, and how long a program that
    /// is killed or read to its end gets before its last lines are given up.
    /// </summary>
    private static readonly TimeSpan _waitForClone = TimeSpan.FromSeconds(2);

    /// <summary>
    /// The number of error lines remembered as a possible reason for an end.
    /// </summary>
    private const int _maximumRecentLines = 3;

    /// <summary>
    /// The trace settings passed on to the engine.
    /// </summary>
    private static readonly string[] _traceNames = ["DRARITIX_TRACE_ACTIVE", "DRARITIX_TRACE_TO_FILE", "DRARITIX_TRACE_FOLDER"];

    /// <summary>
    /// The engine process while this instance has started one.
    /// </summary>
    private Process? _process;

    /// <summary>
    /// Set when this app asked the engine to end.
    /// </summary>
    private volatile bool _stopping;

    /// <summary>
    /// Error lines with the Stopwatch timestamp of their arrival, at most three of them; shared
    /// between the console readers and the end handler, so every access takes a lock on it.
    /// </summary>
    private readonly Queue<(long At, string Text)> _recent = new();

    /// <summary>
    /// The engine executable; its folder also becomes the working folder of the engine.
    /// </summary>
    private readonly string _path;

    /// <summary>
    /// Raised for every line the engine writes to its standard output or standard error.
    /// </summary>
    public event Action<string>? OutputReceived;

    /// <summary>
    /// Raised when the engine process has ended.
    /// </summary>
    public event Action<EngineExit>? Exited;

    /// <summary>
    /// Prepares to run the engine at <paramref name="enginePath"/>; <see cref="Start"/> starts it.
    /// </summary>
    public EngineLauncher(string enginePath)
    {
        _path = enginePath;
    }

    /// <summary>
    /// Whether the engine process started by this instance is still running.
    /// </summary>
    public bool IsRunning => _process is { HasExited: false };

    /// <summary>
    /// A setting of this process, with those of the user and then the machine as fallbacks.
    /// </summary>
    private static string? Setting(string name)
    {
        // The process's own value wins, so a setting made for this run takes precedence over the
        // user's and the machine's; an empty value counts as unset at every level.
        var value = Environment.GetEnvironmentVariable(name);

        if (string.IsNullOrEmpty(value))
            value = Environment.GetEnvironmentVariable(name, EnvironmentVariableTarget.User);

        if (string.IsNullOrEmpty(value))
            value = Environment.GetEnvironmentVariable(name, EnvironmentVariableTarget.Machine);

        return value;
    }

    /// <summary>
    /// Copies the trace settings of the user or the machine into this process where it has none of its own.
    /// </summary>
    public static void ApplyTraceSettingsToProcess() => ApplyTraceSettingsToProcess(Setting);

    /// <summary>
    /// Copies each trace setting that this process has not set from <paramref name="getSetting"/>, and records the
    /// resulting trace folder.
    /// </summary>
    public static void ApplyTraceSettingsToProcess(Func<string, string?> getSetting)
    {
        // A value this process already has is never overwritten, even where the user or the
        // machine has another one.
        foreach (var name in _traceNames)
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(name)))
            {
                var value = getSetting(name);

                if (!string.IsNullOrEmpty(value))
                    Environment.SetEnvironmentVariable(name, value);
            }
            
        // Read back from the process, so the folder reflects both a copied value and one the
        // process had before.
        var folder = Environment.GetEnvironmentVariable("DRARITIX_TRACE_FOLDER");
        EnvironmentTraceFolder = folder is { Length: > 0 } ? folder : null;
    }
    
    /// <summary>
    /// The trace folder as it stood after the last call of ApplyTraceSettingsToProcess; null when
    /// it was unset or empty.
    /// </summary>
    public static string? EnvironmentTraceFolder { get; private set; }

    /// <summary>
    /// The environment variables with which the engine starts.
    /// </summary>
    public static IReadOnlyDictionary<string, string> BuildEnvironment(DriveSettings settings, string tokensPath, (string User, string Password)? password = null)
    {
        // Always present, as an explicit "true" or "false", so the engine never has to assume
        // whether changes are allowed.
        var environment = new Dictionary<string, string> { ["DRARITIX_DRIVE_ALLOW_CHANGES"]
            = settings.AllowChanges ? "true" : "false" };

        // The trace settings the user or the machine has set go along with the engine.
        foreach (var name in _traceNames)
        {
            // Looked up through the same fallbacks as the app uses, so the engine gets the user's
            // or machine's trace settings even when this process has none.
            var value = Setting(name);

            if (!string.IsNullOrEmpty(value))
                environment[name] = value;
        }

        // Tracing stays off in the engine unless it was set.
        environment.TryAdd("DRARITIX_TRACE_ACTIVE", "false");

        // Checked only after the trace settings are collected; with no database, nothing is
        // started and the caller gets a validation failure.
        if (settings.Databases.Count == 0)
            throw DriveFailure.Validation("itgendrv101", "No database has been added.");

        environment["DRARITIX_DRIVE_TEXTS"] = EngineTextsPath;
        environment["DRARITIX_DRIVE_REPOSITORY_TYPE"] = "Draritix.Drive.Repository.UniversalSql.UniversalSqlRepo";
        // Every database goes along as one JSON array; the property names are what the engine
        // reads and must not change with the C# names.
        environment["DRARITIX_DRIVE_CREDENTIALS_DATABASES"] = JsonSerializer.Serialize(
            settings.Databases.Select(b => new
            {
                segmentName = b.Segment,
                dataSourceName = b.Name,
                excludedTableFilter = b.ExcludedPartitions,
                driverName = b.Driver,
                databaseConnectionString = b.ConnectionString,
                settingsFileName = b.SettingsFile,
                databaseId = b.DatabaseId
            }).ToList());

        environment["DRARITIX_DRIVE_CREDENTIALS_SERVER"] = settings.CredentialsServer;
        environment["DRARITIX_DRIVE_CREDENTIALS_ALIASES"] = "*";

        // Credentials only go along when at least one database is on the credentials server;
        // otherwise neither a user nor the tokens file is passed.
        if (settings.Databases.Any(b => b.IsOnCredentialsServer))
        {
            // Both user and password must be present; a pair with either one null falls back to
            // the tokens file.
            if (password is { User: { } user, Password: { } secret })
            {
                // A given user and password go along; otherwise the engine uses the file of tokens.
                environment["DRARITIX_DRIVE_UNIVERSALSQL_USER"] = user;
                environment["DRARITIX_DRIVE_UNIVERSALSQL_PASSWORD"] = secret;
            }
            else
            {
                environment["DRARITIX_DRIVE_CONNECT_TOKENS"] = tokensPath;
            }
        }

        // One database gets a mapping file of its own segment, so switching between single
        // databases keeps separate mappings; two or more always share "mapping-databases.db". A
        // single database without a segment uses "mapping-database.db".
        var mappingName = settings.Databases.Count == 1
            ? settings.Databases[0].Segment ?? "database"
            : "databases";

        environment["DRARITIX_DRIVE_MAPPING_PATH"] = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Draritix.Drive",
            $"mapping-{mappingName}.db");
        return environment;
    }

    /// <summary>
    /// The file through which the app's texts are handed to the engine.
    /// </summary>
    public static string EngineTextsPath => Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Draritix.Drive", "engine-texts.txt");

    /// <summary>
    /// Writes the engine's texts, one key and text per line separated by a tab, into <paramref name="path"/>.
    /// </summary>
    public static void WriteEngineTexts(string path)
    {
        // With no folder in the path, the current folder is used.
        Directory.CreateDirectory(Path.GetDirectoryName(path) ?? ".");

        // Only keys with the engine prefix are handed over. Tabs and line breaks in a text become
        // spaces, so each key stays on exactly one line with one tab.
        var lines = DriveTextKeys.English.Keys
            .Where(key => key.StartsWith("fenladex_drv_engine_", StringComparison.Ordinal))
            .Select(key => key + "\t" + DriveTexts.Current.Get(key).Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' '));

        // Encoding.Unicode writes UTF-16 with a byte order mark; the engine must read the file in
        // that encoding.
        File.WriteAllLines(path, lines, Encoding.Unicode);
    }

    /// <summary>
    /// What the console of the engine is decoded as: UTF-8 without a byte order mark.
    /// </summary>
    public static Encoding ConsoleEncoding { get; } = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false);

    /// <summary>
    /// How the engine is started, without a window and with its console redirected to this app.
    /// </summary>
    public static ProcessStartInfo CreateStartInfo(string enginePath)
        => new(enginePath)
        {
            CreateNoWindow = true,
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            StandardOutputEncoding = ConsoleEncoding,
            StandardErrorEncoding = ConsoleEncoding,
            WorkingDirectory = Path.GetDirectoryName(enginePath) ?? "."
        };

    /// <summary>
    /// Starts the engine, unless it is already running.
    /// </summary>
    public void Start(DriveSettings settings, string tokensPath, (string User, string Password)? password)
    {
        // A second Start while the engine runs changes nothing, even when the settings differ.
        if (IsRunning)
            return;

        // Written anew on every start, so the engine picks up the texts of the app's current
        // language.
        WriteEngineTexts(EngineTextsPath);

        var info = CreateStartInfo(_path);
        var engineEnvironment = BuildEnvironment(settings, tokensPath, password);

        foreach (var (variable, value) in engineEnvironment)
            info.Environment[variable] = value;

        // Tells the engine which process of the app started it.
        info.Environment["DRARITIX_DRIVE_APP_PROCESS_ID"] = Environment.ProcessId.ToString(System.Globalization.CultureInfo.InvariantCulture);

        // Ends an engine that an earlier run left behind.
        EngineProcessFile.EndLeftBehind(EngineProcessFile.DefaultPath, _path);

        DriveTrace.Write("itgendrv146", LoggingLevel.Debug,
            $"Start the engine '{_path}' ({DescribeFile(_path)}) for {settings.Databases.Count:N0} database(s), "
            + $"with the environment variables {string.Join(", ", engineEnvironment.Keys.Order(StringComparer.Ordinal))}; "
            + $"trace settings {string.Join(", ", _traceNames.Select(name => name + "='" + (engineEnvironment.TryGetValue(name, out var value) ? value : string.Empty) + "'"))}.",
            settings.Databases.Count, null);

        // Reset before the process starts, so an end of this new engine is not taken as asked for
        // by an earlier Stop.
        _stopping = false;

        // Lines of an earlier engine must not show up as the reason for this one's end.
        lock (_recent)
            _recent.Clear();

        // Taken before the start, so the reported run time includes the start of the process.
        var started = Stopwatch.GetTimestamp();
        var engine = Process.Start(info) ?? throw DriveFailure.System("itgendrv102", $"{_path} could not be started.");
        _process = engine;

        DriveTrace.Write("itgendrv064", LoggingLevel.Info, $"Started the engine as process {engine.Id}.", engine.Id);

        // Registered before the handlers are attached; no output is lost by that, as reading only
        // begins at the end of this method.
        EngineProcess.Register(engine);

        engine.OutputDataReceived += (_, e) => Receive(e.Data, isError: false);
        engine.ErrorDataReceived += (_, e) => Receive(e.Data, isError: true);
        // Without it, Exited is never raised.
        engine.EnableRaisingEvents = true;

        engine.Exited += (_, _) =>
        {
            var ended = Stopwatch.GetTimestamp();
            var time = Stopwatch.GetElapsedTime(started, ended);
            // Read once, so the trace and the EngineExit agree even when Stop runs at the same
            // moment.
            var wasStopping = _stopping;
            var code = ExitCodeOf(engine);

            DriveTrace.Write("itgendrv065", wasStopping ? LoggingLevel.Info : LoggingLevel.Warning,
                $"The engine ended {(code is { } value ? DescribeExitCode(value) : "with an unknown exit code")} after {time.TotalMilliseconds:N0} ms, "
                + $"{(wasStopping ? "as asked" : "without being asked to stop")}.", null, time.TotalMilliseconds);

            // Waits for the console to drain before the reason is collected, so the last error
            // lines can still be included.
            DoneWith(engine);

            // Uses the time of the end, not of the report, so the wait in DoneWith does not push
            // lines out of the ten seconds.
            Exited?.Invoke(new EngineExit(wasStopping, code, time, Recent(ended)));
        };

        // Reading starts only after all handlers are attached, so no line or end is missed.
        engine.BeginOutputReadLine();
        engine.BeginErrorReadLine();
    }

    /// <summary>
    /// Logs a line of the engine's console, remembers error lines as a possible reason for an end and raises
    /// <see cref="OutputReceived"/>.
    /// </summary>
    private void Receive(string? line, bool isError)
    {
        // A null line marks the end of that stream.
        if (line is null)
            return;

        if (isError)
        {
            DriveTrace.Write("itgendrv147", LoggingLevel.Warning, "Engine error output: " + line);
            Remember(line);
        }
        else
            DriveTrace.Write("itgendrv148", LoggingLevel.Debug, "Engine output: " + line);

        OutputReceived?.Invoke(line);
    }

    /// <summary>
    /// Keeps the last few lines that are not continuations of an earlier line, with the moment they arrived.
    /// </summary>
    private void Remember(string line)
    {
        // Blank lines and continuation lines are not kept, so the three kept lines are the starts
        // of distinct messages.
        if (string.IsNullOrWhiteSpace(line) || ActivityLine.Classify(line) == ActivityKind.Continuation)
            return;

        lock (_recent)
        {
            _recent.Enqueue((Stopwatch.GetTimestamp(), line.Trim()));

            // Drops the oldest line, keeping only the last three.
            while (_recent.Count > _maximumRecentLines)
                _recent.Dequeue();
        }
    }

    /// <summary>
    /// Describes a file: its size, when it was last written and its file version.
    /// </summary>
    public static string DescribeFile(string path)
    {
        try
        {
            var file = new FileInfo(path);

            if (!file.Exists)
                return "file not found";

            // Null or empty when the file carries no version resource.
            var version = FileVersionInfo.GetVersionInfo(path).FileVersion;

            return
                $"{file.Length:N0} bytes, written {file.LastWriteTimeUtc:yyyy-MM-dd HH:mm:ss} (UTC), " +
                $"file version {(string.IsNullOrEmpty(version) ? "unknown" : version)}";
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or System.Security.SecurityException)
        {
            return "file not readable: " + e.Message;
        }
    }

    /// <summary>
    /// Describes an exit code; a code other than zero comes with the Windows error message for it, where there is one.
    /// </summary>
    public static string DescribeExitCode(int exitCode)
    {
        if (exitCode == 0)
            return "with exit code 0";

        // The -1 error info pointer keeps the message from being taken from the thread's current
        // error info.
        var error = Marshal.GetExceptionForHR(exitCode, new IntPtr(-1))?.Message;

        // For example, -2147024891 is written as 0x80070005 (-2147024891).
        return $"with exit code 0x{exitCode:X8} ({exitCode})" + (string.IsNullOrEmpty(error) ? string.Empty : ": " + error);
    }

    /// <summary>
    /// Null when the exit code cannot be read, as when the process object was disposed.
    /// </summary>
    private static int? ExitCodeOf(Process engine)
    {
        try
        {
            return engine.ExitCode;
        }
        catch (InvalidOperationException)
        {
            return null;
        }
    }

    /// <summary>
    /// Waits briefly for the last console lines of an ended engine to come through.
    /// </summary>
    private static void DoneWith(Process engine)
    {
        try
        {
            // The parameterless wait returns only once the redirected output and error streams
            // have reached their end, which is what this wait is for.
            if (!engine.WaitForExitAsync().Wait(_waitForClone))
            {
                DriveTrace.Write("itgendrv151", LoggingLevel.Warning,
                    $"The console of the engine was still open {_waitForClone.TotalMilliseconds:N0} ms after the engine ended; " +
                    "its last lines can be missing from the reason shown to the user.", null, _waitForClone.TotalMilliseconds);
            }
        }
        catch (Exception e) when (e is InvalidOperationException or AggregateException)
        {
            DriveTrace.Handled("itgendrv152", e, 
                "The last lines of the engine were not waited for, as the app let go of its process; the reason shown to " +
                "the user can lack them.");
        }
    }

    /// <summary>
    /// Reads the standard output and standard error of <paramref name="program"/> while waiting for it to end within
    /// <paramref name="timeout"/>, ending it otherwise, and returns the lines it wrote; <paramref name="ended"/> tells
    /// whether it ended in time.
    /// </summary>
    public static IReadOnlyList<string> ReadConsoleToEnd(Process program, TimeSpan timeout, out bool ended)
    {
        // Both streams are read at once before the wait, so a program that fills one of its pipes
        // cannot block while this waits for its end.
        var output = program.StandardOutput.ReadToEndAsync();
        var error = program.StandardError.ReadToEndAsync();

        ended = program.WaitForExit(timeout);

        if (!ended)
        {
            DriveTrace.Write("itgendrv156", LoggingLevel.Warning,
                $"The program '{program.StartInfo.FileName}' did not end within {timeout.TotalMilliseconds:N0} ms; end it.", null, timeout.TotalMilliseconds);

            // The whole tree is ended, so children that hold the console open do not keep the
            // reads from completing.
            program.Kill(entireProcessTree: true);
            program.WaitForExit(_waitForClone);
        }

        try
        {
            Task.WhenAll(output, error).Wait(_waitForClone);
        }
        catch (AggregateException e)
        {
            DriveTrace.Handled("itgendrv157", e,
                "The console of the program could not be read to its end; continue with the lines that were read.");
        }

        // Output comes before error; a stream that failed or did not finish in time counts as
        // empty. Blank lines are dropped and every line is trimmed.
        return ((output.IsCompletedSuccessfully ? output.Result : string.Empty)
            + Environment.NewLine
            + (error.IsCompletedSuccessfully ? error.Result : string.Empty))
            .Split(['\n', '\r'], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    }

    /// <summary>
    /// The remembered lines that arrived no longer than <see cref="_recentLines"/> before <paramref name="ended"/>.
    /// </summary>
    private IReadOnlyList<string> Recent(long ended)
    {
        lock (_recent)
            return _recent
                .Where(line => Stopwatch.GetElapsedTime(line.At, ended) <= _recentLines)
                .Select(line => line.Text)
                .ToList();
    }

    /// <summary>
    /// Asks the engine to end by pressing Enter on its console, and kills it when it has not ended within 30 seconds.
    /// </summary>
    public void Stop()
    {
        // Stop does nothing once the engine ended on its own or was never started.
        if (!IsRunning || _process == null)
            return;

        DriveTrace.Write("itgendrv066", LoggingLevel.Info, "Stop the engine with Enter on its console.");

        // Set before the Enter is sent, so the end handler sees the end as asked for.
        _stopping = true;
        _process!.StandardInput.WriteLine();

        if (!_process!.WaitForExit(TimeSpan.FromSeconds(30)))
        {
            DriveTrace.Write("itgendrv067", LoggingLevel.Warning, "The engine did not stop within 30 seconds; kill it.", null, 30000);

            // Only the engine itself is killed here, not processes it started.
            _process!.Kill();
        }
    }

    /// <summary>
    /// Asks the engine for its status.
    /// </summary>
    public Task<DriveStatus?> GetStatusAsync(TimeSpan timeout, CancellationToken cancellationToken)
        => DriveControl.GetStatusAsync(timeout, cancellationToken);

    /// <summary>
    /// Has the engine search for <paramref name="query"/>, returning at most <paramref name="maximum"/> hits.
    /// </summary>
    public Task<IReadOnlyList<DriveSearchHit>?> SearchAsync(string query, int maximum, TimeSpan timeout, CancellationToken cancellationToken)
        => DriveControl.SearchAsync(query, maximum, timeout, cancellationToken);

    /// <summary>
    /// Asks the engine what it is doing now.
    /// </summary>
    public Task<DriveActivity?> GetActivityAsync(TimeSpan timeout, CancellationToken cancellationToken)
        => DriveControl.GetActivityAsync(timeout, cancellationToken);

    /// <summary>
    /// Has the engine reload its license.
    /// </summary>
    public Task<bool?> ReloadLicenseAsync(TimeSpan timeout, CancellationToken cancellationToken)
        => DriveControl.ReloadLicenseAsync(timeout, cancellationToken);

    /// <summary>
    /// Sends the trace settings to the running engine.
    /// </summary>
    public Task<bool?> ApplyTraceSettingsAsync(DriveTraceSettings settings, TimeSpan timeout, CancellationToken cancellationToken)
        => DriveControl.ApplyTraceSettingsAsync(settings, timeout, cancellationToken);

    /// <summary>
    /// Asks the engine for its recent calls.
    /// </summary>
    public Task<DriveActivityCalls?> GetCallsAsync(int seconds, int maximum, long knownMarker, TimeSpan timeout,
        CancellationToken cancellationToken)
        => DriveControl.GetCallsAsync(seconds, maximum, knownMarker, timeout, cancellationToken);

    public void Dispose()
    {
        Stop();
        _process?.Dispose();
    }
}
