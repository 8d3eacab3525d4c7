using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Debugging;

namespace Draritix.Producer.Data.Hub;

/// <summary>
/// Drives one PSQL debugger session of a script run: the command line debugger which is attached to, a .pdbgplan,
///   the post mortem dump, the journal, the io recording, the in-script debugger, and the line-mode thread.
/// </summary>
/// <remarks>
/// The session is attached to the execution options of the script run.
/// The journal is set up from the plan and the command-line arguments.
/// </remarks>
internal sealed class DataHubDebugger : IDisposable
{
    /// <summary>
    /// PSQL debugger: the value "interactive" starts the interactive command line, any other value names a .pdbgplan.
    /// </summary>
    internal const string OptionDebug = "debug";
    /// <summary>
    /// Journal of the statements and the commands, without debugging.
    /// </summary>
    internal const string OptionJournal = "debugjournal";
    /// <summary>
    /// Post mortem dump to written when a statement fails.
    /// </summary>
    internal const string OptionPostMortem = "postmortem";
    /// <summary>
    /// IO recording to written.
    /// </summary>
    internal const string OptionOutput = "debugoutput";
    /// <summary>
    /// Compares two post mortem dumps or journals.
    /// </summary>
    internal const string OptionCompare = "debugcompare";
    /// <summary>
    /// The value of the debug option which starts the interactive command line.
    /// </summary>
    internal const string Interactive = "interactive";

    private readonly GlobalState owner;
    private Thread? lineModeThread;
    /// <summary>
    /// Serialises the appending of ndjson lines of multiple callers to one snapshot file (all produced while on the thread of the debuggee).
    /// </summary>
    private readonly Object snapshotLock = new Object();

    private DataHubDebugger(GlobalState owner, PSqlDebugSession session, PSqlDebugPlan? plan, Boolean interactive, Boolean ndjson)
    {
        this.owner = owner;
        Session = session;
        Plan = plan;
        IsInteractive = interactive;
        Ndjson = ndjson;
        Channel = new PSqlDebugChannel(owner, session);
    }

    /// <summary>
    /// The session of the debugger.
    /// </summary>
    internal PSqlDebugSession Session
    {
        get;
    }

    /// <summary>
    /// The channel of the debugger.
    /// </summary>
    internal PSqlDebugChannel Channel
    {
        get;
    }

    /// <summary>
    /// The .pdbgplan, if any.
    /// </summary>
    internal PSqlDebugPlan? Plan
    {
        get;
    }

    /// <summary>
    /// A possibly default interactive debugger environment is used.
    /// </summary>
    internal Boolean IsInteractive
    {
        get;
    }

    /// <summary>
    /// The command line output is ndjson instead of text.
    /// </summary>
    internal Boolean Ndjson
    {
        get;
    }

    /// <summary>
    /// Whether a command line argument is a PSQL debug option.
    /// </summary>
    internal static Boolean IsDebugOption(String name)
    {
        return string.Equals(name, OptionDebug, StringComparison.OrdinalIgnoreCase)
            || string.Equals(name, OptionJournal, StringComparison.OrdinalIgnoreCase)
            || string.Equals(name, OptionPostMortem, StringComparison.OrdinalIgnoreCase)
            || string.Equals(name, OptionOutput, StringComparison.OrdinalIgnoreCase)
            || string.Equals(name, OptionCompare, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Starts the PSQL debugger, fully configured from the .pdbgplan (if any) and the command line debug options.
    /// </summary>
    internal static DataHubDebugger Start(
        GlobalState owner,
        ExecutionOptions executionOptions,
        String? debugValue,
        String output,
        String productName,
        String journalPath,
        String postMortemPath)
    {
        var interactive = string.Equals(debugValue, Interactive, StringComparison.OrdinalIgnoreCase);
        // Any other output value gives text.
        var ndjson = string.Equals(output, "ndjson", StringComparison.OrdinalIgnoreCase);

        // Interactive mode has no plan; any other value, null included, is handed to the plan
        // loader.
        var plan = interactive
            ? null
            : PSqlDebugPlan.Load(owner, executionOptions, debugValue);

        // The run pauses at the start in interactive mode, or when the plan asks for it.
        var session = new PSqlDebugSession(interactive || (plan?.PauseAtStart ?? false))
        {
            ProductName = productName,
            BatchMode = !interactive,
            InspectOnly = true,
        };

        plan?.ApplyTo(owner, session);
        // Encrypted variable values are masked before the debugger can show them.
        session.GlobalsProvider = () => ScriptExecutionProfile.GetVariables()
            .Select(v => new PSqlDebugGlobal(
                v.Name,
                v.IsEncrypted ? "[masked secret]" : v.Value,
                v.Name.Contains(":")))
            .ToArray();

        var debugger = new DataHubDebugger(owner, session, plan, interactive, ndjson);

        // Without a plan, a default journal setting is used, so a journal path on its own is
        // enough.
        var journalSettings = plan?.Journal ?? new PSqlDebugPlan.PlanJournal();

        // A journal is written when a journal path is given on the command line; its settings come from the plan,
        // or else the defaults are used.
        if (journalPath is { Length: > 0 })
        {
            var writer = new PSqlDebugJournal(
                journalPath,
                ParseEnum(journalSettings.Level, PSqlDebugJournalLevel.Time),
                ParseEnum(journalSettings.Values, PSqlDebugJournalValues.None),
                journalSettings.MaxLines,
                journalSettings.MaxBytes);
            foreach (var watched in journalSettings.Watch)
            {
                writer.Watched.Add(watched);
            }
            session.AttachJournal(writer);
        }

        if (!string.IsNullOrEmpty(postMortemPath))
        {
            session.PostMortemPath = postMortemPath;
            // Both post-mortem options default to true when the plan gives no setting.
            session.PostMortemFirstPerCodeAndLocation = plan?.PostMortem?.FirstPerCodeAndLocation ?? true;
            session.PostMortemSwallowed = plan?.PostMortem?.Swallowed ?? true;
        }

        if (plan?.Recording != null)
        {
            session.AttachRecording(PSqlDebugIoRecordingFile.FromPlan(owner, executionOptions, plan.Recording, productName));
        }

        var snapshotFile = plan?.SnapshotFile;
        if (snapshotFile is { Length: > 0 })
        {
            // The callback captures this debugger, so all snapshot appends share its lock.
            session.SnapshotWritten = snapshot => debugger.AppendSnapshot(executionOptions, snapshotFile, snapshot);
        }

        if (interactive)
        {
            // Started last, once the session, journal and recording are all in place.
            debugger.StartLineMode();
        }

        return debugger;
    }

    /// <summary>
    /// Compares two PSQL debug files, prints the result, and returns the process exit code: non zero when the pair differs,
    ///   or when the comparison failed.
    /// </summary>
    internal static Int32 Compare(GlobalState owner, ExecutionOptions executionOptions, String pair, String output)
    {
        var comparison = PSqlDebugJournalComparison.Compare(owner, executionOptions, pair);
        if (string.Equals(output, "ndjson", StringComparison.OrdinalIgnoreCase))
        {
            Console.Out.WriteLine(comparison.ToJson().ToJsonString());
        }
        else
        {
            Console.Out.Write(comparison.ToText());
        }
        // An identical pair gives exit code 0 and any difference gives 1.
        return comparison.Identical ? 0 : 1;
    }

    private static T ParseEnum<T>(String text, T fallback) where T : struct
    {
        return Enum.TryParse<T>(text, ignoreCase: true, out var parsed) ? parsed : fallback;
    }

    /// <summary>
    /// Appends a snapshot of the execution plan of the running statement to the snapshot file.
    /// </summary>
    /// <remarks>
    /// One line per snapshot (ndjson), so a plan of each statement of a script is recorded, and the analyse action can
    ///   read them all.
    /// </remarks>
    private void AppendSnapshot(ExecutionOptions executionOptions, String path, String snapshot)
    {
        // Parsing and writing back makes the snapshot one compact line, so each line of the file
        // holds one whole JSON value; empty content throws.
        var line = (JsonNode.Parse(snapshot)?.ToJsonString()) ?? throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgendhb306", "Missing snapshot content.");

        lock (snapshotLock)
        {
            var content = line + "\n";
            // UTF-8 without a byte order mark, so appends do not put marks partway through the
            // file.
            var writeEncoding = new UTF8Encoding(false);
            Exception? lastException = null;
            Int64? bytesWritten = null;
            try
            {
                File.AppendAllText(path, content, writeEncoding);
                // Stays null when the write fails, and the failure is then recorded along with the
                // exception.
                bytesWritten = writeEncoding.GetByteCount(content);
            }
            catch (Exception exception)
            {
                lastException = exception;
                throw;
            }
            finally
            {
            // The file action is recorded whether the append worked or failed.
            ManagedFilesUtility.RegisterFileAction(
                owner,
                executionOptions,
                ManagedFileStoreAction.Write,
                ManagedFileTypes.Other,
                "itgendhb314",
                path,
                bytesWritten,
                content.Length,
                false,
                lastException
            );
            }
        }
    }

    private void StartLineMode()
    {
        var lineMode = new PSqlDebugLineMode(Channel, Ndjson);
        this.lineModeThread = new Thread(() =>
        {
            while (!Session.HasEnded)
            {
                // Polls with a timeout so an ended session is noticed without a blocking read.
                if (Session.TryTakeEvent(out var takeEvent, TimeSpan.FromMilliseconds(200)))
                {
                    var line = lineMode.FormatEvent(takeEvent);
                    if (line != null)
                    {
                        Console.Out.WriteLine(line);
                    }

                    // Commands are read only while the session is still paused, since the pause
                    // event may be old by the time it is taken.
                    if (takeEvent.Kind == PSqlDebugEventKind.Paused && Session.IsPaused)
                    {
                        String? command;
                        do
                        {
                            if (!Ndjson)
                            {
                                Console.Out.Write("(psql-debug) ");
                            }
                            command = Console.In.ReadLine();
                            if (command == null)
                            {
                                // Input ended, so the run is run to the end.
                                Session.Stop();
                                break;
                            }

                            var response = lineMode.Execute(command);
                            if (response.Length > 0)
                            {
                                Console.Out.WriteLine(response);
                            }
                        }
                        while (!PSqlDebugLineMode.ResumesRun(command));
                    }
                }
            }
        })
        {
            // A background thread, so a prompt left waiting for input does not keep the process
            // alive.
            IsBackground = true,
            Name = "Draritix-PSQL-debugger-line-mode",
        };
        this.lineModeThread.Start();
    }

    /// <summary>
    /// Attaches the debugger session to the execution options, just before the script is executed.
    /// </summary>
    internal void Attach(ExecutionOptions executionOptions)
    {
        executionOptions.PSqlDebugContext = Session;
    }

    /// <summary>
    /// A script host which steps through the statements of a script, when a break at a step or statement is requested.
    /// </summary>
    /// <param name="sourceFileName">The source file name being reported in source locations.</param>
    /// <param name="statementLines">The line on which each statement starts.</param>
    /// <param name="statements">The statements as they will be executed.</param>
#pragma warning disable CA1730
    internal PSqlDebugScriptHost? CreateScriptHost(String sourceFileName, IReadOnlyList<Int32> statementLines, IReadOnlyList<String> statements)
    {
        // Lines and statements must pair up one to one, or no host is made and no stepping
        // happens.
        if (statementLines == null || statementLines.Count != statements.Count)
        {
            // A script should always pass the line of each statement.
            return null;
        }

        var fileName = string.IsNullOrEmpty(sourceFileName)
            ? "command line"
            : Path.GetFileName(sourceFileName);

        return new PSqlDebugScriptHost(
            Session,
            fileName,
            statements.Select((s, i) => (s, statementLines[i])).ToArray(),
            text => LocalQueryProcessor.Current.IsLocalStatement(text));
    }
#pragma warning restore CA1730

    /// <summary>
    /// Ends the debugger, e.g. after the script is executed, so its interval summaries are written.
    /// </summary>
    internal void End(Exception? exception)
    {
        Session.OnRunEnded(exception);
        // The line mode thread ends on its own when the session has ended, but it could be blocked on console input.
        lineModeThread?.Join(TimeSpan.FromSeconds(2));
    }

    /// <inheritdoc />
    public void Dispose()
    {
        // Disposal ends the session with no exception.
        End(null);
    }
}
