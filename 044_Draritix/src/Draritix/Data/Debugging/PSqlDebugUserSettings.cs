using System.Text;
using System.Text.Json;
using Draritix.Basics;

namespace Draritix.Data.Debugging;

/// <summary>
/// Holds the settings of the Debugger which a user saves between sessions: the break points, the
/// exception settings and the step filters.  They are read into a debugging session by
/// <see cref="ApplyTo"/>, and captured from one by <see cref="From"/>.
/// </summary>
/// <remarks>
/// The settings are kept in a file of their own, next to the other user settings of the client
/// (see 'Helpers.Environment.GetConfigurationFolder').
/// </remarks>
public sealed class PSqlDebugUserSettings
{
    /// <summary>
    /// The version the settings are written with; a version above this one is not read, since the
    /// client of a later release may have written there something this one cannot honour.
    /// </summary>
    public const int CurrentVersion = 1;

    /// <summary>
    /// The file name of the settings, next to the other user settings of the client.
    /// </summary>
    public const string FileName = "psql-debugger-settings.json";

    /// <summary>
    /// The default place of the settings: the configuration folder of the client.
    /// </summary>
    public static string GetDefaultPath(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Path.Combine(Draritix.Basics.Helpers.Environment.GetConfigurationFolder(owner, executionOptions), FileName);
    }

    /// <summary>
    /// Reads the settings at the supplied path, or default settings when no file exists there yet.
    /// </summary>
    public static PSqlDebugUserSettings Load(GlobalState owner, ExecutionOptions executionOptions, string path)
    {
        if (!File.Exists(path))
        {
            return new();
        }

        return Parse(
            owner,
            executionOptions,
            FileBasicUtility.ReadAllTextFromFile(
                owner, executionOptions,
                path, FileShare.Read, Encoding.UTF8, ignoreError: false) ?? string.Empty,
            path);
    }

    private static PSqlDebugUserSettings Parse(GlobalState owner, ExecutionOptions executionOptions, string json, string path)
    {
        // A file holding only "null" deserializes to null, and is read as default settings rather
        // than failing.
        PSqlDebugUserSettings settings = JsonSerializer.Deserialize<PSqlDebugUserSettings>(json, PSqlDebugJson.Options)
                                         ?? new PSqlDebugUserSettings();

        // Older versions are read as they stand; only a later version is refused, so nothing is
        // dropped that a newer client wrote.
        if (settings.Version > CurrentVersion)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgendbg010",
                $"The settings of the PSQL debugger in '{path}' have version {settings.Version}, which this release cannot read; it reads version {CurrentVersion}.");
        }

        return settings;
    }

    /// <summary>
    /// Writes the settings out to the supplied path, replacing the file there.
    /// </summary>
    public void Save(GlobalState owner, ExecutionOptions executionOptions, string path)
    {
        // The version is stamped on every save, so a file read from an older version is written
        // back as the current one.
        Version = CurrentVersion;

        string text = JsonSerializer.Serialize(this, PSqlDebugJson.IndentedOptions);

        // Checks that what was written reads back as settings.

        FileBasicUtility.WriteAllTextToFileAtomic(
            owner, executionOptions,
            path, text, new UTF8Encoding(false),
            verifyWrittenFile: (o, e, written) => Parse(o, e, FileBasicUtility.ReadAllTextFromFile(
                    o, e,
                    written, FileShare.Read, Encoding.UTF8, ignoreError: false)
                ?? string.Empty, written));
    }

    /// <summary>
    /// Reads the settings into a debugging session.
    /// </summary>
    public void ApplyTo(GlobalState owner, PSqlDebugSession session)
    {
        foreach (PSqlBreakpoint breakpoint in Breakpoints)
        {
            // Temporary break points last for one session only; a settings file edited by hand may
            // still list them, so they are skipped here too.
            if (!breakpoint.Temporary)
            {
                session.SetBreakpoint(owner, breakpoint);
            }
        }

        session.SetExceptionSettings(ExceptionSettings);
        session.SetStepFilters(StepFilters);
    }

    /// <summary>
    /// Captures the persistent settings of a debugging session, for writing out.
    /// </summary>
    public static PSqlDebugUserSettings From(PSqlDebugSession session)
    {
        PSqlDebugUserSettings settings = new()
        {
            ExceptionSettings = session.GetExceptionSettings()
        };

        foreach (PSqlBreakpoint breakpoint in session.GetBreakpoints())
        {
            // Temporary break points are not saved between sessions.

            if (!breakpoint.Temporary)
            {
                // The copy is reset so that counts and bindings of this session never reach the
                // file: a loaded break point starts with no hits and binds afresh to the lines of
                // the next session.
                PSqlBreakpoint copy = breakpoint.Clone();
                copy.Hits = 0;
                copy.Bound = false;
                copy.BoundLines.Clear();

                settings.Breakpoints.Add(copy);
            }
        }

        // The filters are copied into a new list, so later changes to the session do not alter the
        // captured settings.
        settings.StepFilters.AddRange(session.GetStepFilters());

        return settings;
    }

    /// <summary>
    /// The version of the file the settings were written with.
    /// </summary>
    public int Version { get; set; } = CurrentVersion;

    /// <summary>
    /// The break points, which survive between sessions of this user.
    /// </summary>
    public List<PSqlBreakpoint> Breakpoints { get; set; } = [];

    /// <summary>
    /// The exception settings of the Debugger.
    /// </summary>
    public PSqlExceptionSettings ExceptionSettings { get; set; } = new();

    /// <summary>
    /// The kinds of step the user wants to skip.
    /// </summary>
    public List<PSqlStepFilter> StepFilters { get; set; } = [];
}
