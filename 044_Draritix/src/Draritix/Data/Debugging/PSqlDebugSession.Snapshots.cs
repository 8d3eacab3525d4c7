/*
 * Handles the I/O that ends while a statement of this session runs, and builds JSON snapshots of a
 * paused run. OnIoEnded counts each ended I/O, journals it, records it per frame when the
 * statement sends SQL, and reports it as an output event. When a failed I/O matches an I/O break
 * point, it pauses the run. AppendConsole keeps a bounded list of event lines. OnPausing stores
 * the values seen at each pause, so that WriteSnapshot can mark changed variables next to the
 * stack, the binds, the globals, the I/O totals and the console. The statementIo, console and
 * previousValues/currentValues state is shared between threads, and each is read and written only
 * under its own lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;

using Draritix.Basics;
using Draritix.Sql;
using Draritix.Sql.V1;
using Draritix.Sql.V1.Debugging;

namespace Draritix.Data.Debugging
{
    public sealed partial class PSqlDebugSession
        : PSqlDebugContext,
          IDisposable,
          IPSqlDebugIoRecorder,
          IPSqlDebugIoObserver
    {
        /// <summary>
        /// Counts, journals and records the I/O that ended for the current statement, reports it on the console and pauses
        /// when a failed I/O matches an I/O break point.
        /// </summary>
        public void OnIoEnded(GlobalState owner, ExecutionOptions executionOptions, LoggedSessionIO sessionIO)
        {
            var frame = PSqlDebugRuntime.CurrentFrame;
            var stepPoint = frame?.Current;
            // Only I/O that ends while a frame of this very session stands at a step point is
            // handled; I/O of other sessions or outside any statement is ignored.
            if (frame == null || stepPoint == null || !ReferenceEquals(frame.Context, this))
            {
                return;
            }
            // Missing byte counts count as zero, so 1,200 received with no sent count gives 1,200.
            var bytes = sessionIO.BytesReceived.GetValueOrDefault() + sessionIO.BytesSent.GetValueOrDefault();
            // When the frame has no counters, nothing is counted, but the I/O is still journaled,
            // recorded and reported.
            frame.Counters?.AddIo(stepPoint, bytes);
            JournalIo(frame, stepPoint, sessionIO);
            // StatementIo keeps the record only when the step point sends SQL, so that
            // DescribeStatementAsSent can later show it with the statement.
            StatementIo(frame, stepPoint, sessionIO);
            RaiseEvent(
                PSqlDebugEventKind.Output,
                GetLocation(frame, stepPoint),
                null,
                FormattableString.Invariant(
                    $"{sessionIO.PSqlLocation}: {sessionIO.Action} on {sessionIO.DataContainerAlias ?? "a data container"}: {(sessionIO.Successful ? "succeeded" : "failed")} in {sessionIO.DurationOnClockMs:F0} ms, {sessionIO.RowCount.GetValueOrDefault():N0} rows, {bytes:N0} bytes."),
                e =>
                {
                    // Output kind "io" makes AppendConsole leave these lines out of the console,
                    // so I/O reaches listeners only as events.
                    e.OutputKind = "io";
                    e.ExceptionMessageCode = sessionIO.ErrorMessageCode;
                    // The message code is copied even on success, while the message text is set
                    // only for a failed I/O.
                    e.ExceptionMessage = sessionIO.Successful ? null : sessionIO.ErrorMessage;
                });
            // Only a failed I/O can pause here; passing false makes FindIoBreakpoint consider only
            // break points set to fire on failure.
            if (!sessionIO.Successful)
            {
                var hit = FindIoBreakpoint(sessionIO, false);
                if (hit != null)
                {
                    // The hit is counted before pausing, so a snapshot taken at this pause already
                    // includes it.
                    hit.Hits++;
                    PauseHere(
                        owner,
                        frame,
                        stepPoint,
                        null,
                        PSqlDebugPauseReason.IoBreakpoint,
                        $"Paused on I/O breakpoint {hit.Id}: {sessionIO.Action} on {sessionIO.DataContainerAlias ?? "a data container"} failed with {sessionIO.ErrorMessageCode}: {sessionIO.ErrorMessage}",
                        e => { e.Breakpoint = hit.Id; },
                        false);
                }
            }
        }

        /// <summary>
        /// The first I/O break point for the start or the failure of an I/O whose URL, parameters or data container
        /// contain its text; `null` when none matches.
        /// </summary>
        private PSqlIoBreakpoint FindIoBreakpoint(LoggedSessionIO sessionIO, bool starting)
        {
            // The scan holds the lock on ioBreakpoints, so it never enumerates the table while
            // other code changes it under the same lock.
            lock (ioBreakpoints)
            {
                foreach (var breakpoint in ioBreakpoints.Values)
                {
                    // A break point set for both starting and failure matches in either search;
                    // one set for neither never matches.
                    if (starting ? !breakpoint.WhenStarting : !breakpoint.WhenFailed)
                    {
                        continue;
                    }
                    // An empty Contains matches every I/O of the wanted kind; otherwise it must
                    // occur, ignoring case, in the URL, the parameter text or the container alias,
                    // and a null field counts as no match. For example, Contains "orders" matches
                    // the URL "/api/Orders?top=5".
                    if (!string.IsNullOrEmpty(breakpoint.Contains)
                        && (sessionIO.Url?.IndexOf(breakpoint.Contains, StringComparison.OrdinalIgnoreCase) ?? -1) < 0
                        && (sessionIO.ParameterListText?.IndexOf(breakpoint.Contains, StringComparison.OrdinalIgnoreCase) ?? -1) < 0
                        && (sessionIO.DataContainerAlias?.IndexOf(breakpoint.Contains, StringComparison.OrdinalIgnoreCase) ?? -1) < 0)
                    {
                        continue;
                    }
                    // The first match in enumeration order wins, so a later matching break point
                    // gets no hit for this I/O.
                    return breakpoint;
                }
            }
            return null;
        }

        public Action<string> SnapshotWritten { get; set; }

        /// <summary>
        /// The number of the statement now being run, and the number of statements of the script; 0 when not a script.
        /// </summary>
        public int StatementNumber { get; set; }

        public int StatementCount { get; set; }

        public bool BatchMode { get; set; }

        /// <summary>
        /// The most recent console lines, each with its time; at most 50. Read and written by multiple threads.
        /// </summary>
        public string[] GetConsole()
        {
            // Callers get a copy taken under the lock, which stays stable while other threads
            // append lines.
            lock (console)
            {
                return console.ToArray();
            }
        }

        private void AppendConsole(PSqlDebugEvent debugEvent)
        {
            // Lines without a message, ended and paused events, and I/O output are not kept.
            if (debugEvent.Message == null
                || debugEvent.Kind == PSqlDebugEventKind.Ended
                || debugEvent.Kind == PSqlDebugEventKind.Paused
                || (debugEvent.Kind == PSqlDebugEventKind.Output && debugEvent.OutputKind == "io"))
            {
                return;
            }
            // Each line starts with the event time as HH:mm:ss, and the message is masked before
            // it is stored.
            var line = debugEvent.TakenUtc.ToString("HH:mm:ss", CultureInfo.InvariantCulture)
                + " "
                + PSqlDebugMask.MaskText(debugEvent.Message);
            lock (console)
            {
                console.AddLast(line);
                // The oldest lines are dropped until at most MaxConsoleLines remain.
                while (console.Count > MaxConsoleLines)
                {
                    console.RemoveFirst();
                }
            }
        }

        /// <summary>
        /// The current state of the run as a snapshot, in the same format in which a visit can be kept for future analysis.
        /// </summary>
        public string GetSnapshotJson()
        {
            // The null passed as the last argument is what comes back when there is no paused
            // state to describe.
            return WhilePaused(
                state => WriteSnapshot(
                    state.Frame,
                    state.StepPoint,
                    lastPauseReason,
                    lastPauseMessage,
                    pausingException?.Item1,
                    pausingException?.Item2),
                null);
        }

        /// <summary>
        /// Writes the current state of the run as a snapshot to a file; false when there was none to write.
        /// </summary>
        public bool SaveSnapshot(string path)
        {
            // The owner and execution options are captured together with the JSON while paused, so
            // that the file can be written afterwards, outside WhilePaused.
            var saved = WhilePaused<(string Json, GlobalState Owner, ExecutionOptions ExecutionOptions)?>(
                _state => (WriteSnapshot(
                    _state.Frame,
                    _state.StepPoint,
                    lastPauseReason,
                    lastPauseMessage,
                    pausingException?.Item1,
                    pausingException?.Item2),
                    _state.Owner,
                    _state.Frame.ExecutionOptions),
                null);
            // No paused state means nothing to write, and no file is touched.
            if (!saved.HasValue)
            {
                return false;
            }
            // The JSON is written as UTF-8 without a byte order mark.
            FileBasicUtility.WriteAllTextToFile(
                saved.Value.Owner,
                saved.Value.ExecutionOptions,
                path,
                saved.Value.Json,
                false,
                new UTF8Encoding(false),
                false,
                3,
                250,
                100,
                null,
                null,
                true);
            return true;
        }

        /// <summary>
        /// The reason and message stored here are what GetSnapshotJson and SaveSnapshot put into
        /// the "paused" part.
        /// </summary>
        private void RememberPause(PSqlDebugPauseReason reason, string message)
        {
            lastPauseReason = reason;
            lastPauseMessage = message;
        }

        /// <summary>
        /// Writes down the state of the run: the pause, the exception, all active frames with their variables and
        /// statements, the globals, the I/O totals and the console.
        /// </summary>
        /// <summary>
        /// Masks a value as <see cref="PSqlDebugMask.Mask"/> does and notes in <paramref name="masked"/> when any
        /// value was masked.
        /// </summary>
        private static string MaskInto(string name, string text, bool maskPersonalData, ref bool masked)
        {
            string result = PSqlDebugMask.Mask(name, text, maskPersonalData, out bool maskedNow);
            // The flag is combined with OR, so once any value was masked it stays true for the
            // rest of the caller's loop.
            masked |= maskedNow;
            return result;
        }

        internal string WriteSnapshot(
            PSqlDebugFrame frame,
            PSqlStepPoint stepPoint,
            PSqlDebugPauseReason? reason,
            string message,
            Exception exception,
            PSqlDebugHandler handler)
        {
            // The header carries the snapshot kind, format version 1, the UTC time with
            // milliseconds and a trailing Z, and the product.
            var snapshot = new JsonObject
            {
                ["kind"] = SnapshotKind,
                ["version"] = 1,
                ["takenUtc"] = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture),
                ["product"] = ProductName,
            };
            var run = new JsonObject { ["id"] = Run };
            if (stepPoint.Unit.Source != null)
            {
                run["source"] = stepPoint.Unit.Source.Name;
            }
            // Statement number and count are written only when positive, so a run that is not a
            // script leaves both out.
            if (StatementNumber > 0)
            {
                run["statement"] = StatementNumber;
            }
            if (StatementCount > 0)
            {
                run["statements"] = StatementCount;
            }
            snapshot["run"] = run;

            var paused = new JsonObject
            {
                ["reason"] = reason.HasValue
                    ? JsonNamingPolicy.CamelCase.ConvertName(reason.Value.ToString())
                    : "exception",
                ["unit"] = stepPoint.Unit.Name,
                ["line"] = stepPoint.SourceFirstLine,
            };
            if (stepPoint.Unit.Source != null)
            {
                paused["source"] = stepPoint.Unit.Source.Name;
            }
            if (message != null)
            {
                paused["message"] = PSqlDebugMask.MaskText(message);
            }
            snapshot["paused"] = paused;

            if (exception != null)
            {
                // The message code is null unless the exception is a ValidationException, and
                // raisedAt names the unit and line of the paused step point.
                var exceptionObject = new JsonObject
                {
                    ["messageCode"] = (exception as ValidationException)?.MessageCode,
                    ["message"] = PSqlDebugMask.MaskText(exception.Message),
                    ["raisedAt"] = FormattableString.Invariant(
                        $"{stepPoint.Unit.Name}, line {stepPoint.SourceFirstLine}"),
                    ["handledBy"] = handler?.ToString(),
                };
                var stack = exception.GetAllPsqlCallStacks();
                if (stack != null)
                {
                    exceptionObject["psqlCallStack"] = PSqlDebugMask.MaskText(stack);
                }
                snapshot["exception"] = exceptionObject;
            }

            // One masked flag covers every frame of the stack, while the globals get their own.
            var masked = false;
            var stackArray = new JsonArray();
            Dictionary<string, string> previous;
            // Only the reference is taken under the lock; OnPausing replaces the dictionaries
            // rather than changing them, so the one read here stays consistent.
            lock (stateLock)
            {
                previous = previousValues;
            }
            // The walk runs from the innermost frame to its callers. The innermost frame uses the
            // given step point, callers use their current one, and frames without a step point are
            // left out.
            for (var current = frame; current != null; current = current.Caller)
            {
                var stepPointLine = ReferenceEquals(current, frame) ? stepPoint : current.Current;
                if (stepPointLine == null)
                {
                    continue;
                }
                var frameObject = new JsonObject
                {
                    ["unit"] = stepPointLine.Unit.Name,
                    ["line"] = stepPointLine.SourceFirstLine,
                };
                // Pass and worker appear only when non-zero.
                if (current.CurrentPass > 0)
                {
                    frameObject["pass"] = current.CurrentPass;
                }
                if (current.Worker != 0)
                {
                    frameObject["worker"] = current.Worker;
                }
                if (current.Row != null)
                {
                    var variables = new JsonArray();
                    // Variables with an alias come first and unit variables after; OrderBy is
                    // stable, so each group keeps its order from the step point.
                    foreach (var variable in DistinctVariables(stepPointLine)
                        .OrderBy(v => v.Alias == null ? 1 : 0))
                    {
                        // A variable whose slot lies past the end of the row has no value to show
                        // and is skipped.
                        if (variable.Index >= current.Row.Length)
                        {
                            continue;
                        }
                        // Unaliased variables are described with "Unit", aliased ones with "Loop",
                        // and previous supplies the values from the pause before.
                        var value = DescribeValue(current, current.Row, variable, variable.Alias == null ? "Unit" : "Loop", previous);
                        var formattedValue = MaskInto(value.Name, value.Value, MaskPersonalData, ref masked);
                        var variableObject = new JsonObject
                        {
                            ["name"] = value.Name,
                            ["type"] = value.Type,
                            ["value"] = formattedValue,
                        };
                        if (value.Changed && !masked)
                        {
                            variableObject["changed"] = true;
                        }
                        variables.Add(variableObject);
                    }
                    frameObject["variables"] = variables;
                }
                // Passing true adds the I/O recorded for this frame's statement.
                var statement = DescribeStatementAsSent(current, stepPointLine, true);
                if (statement != null)
                {
                    frameObject["statement"] = statement;
                }
                stackArray.Add(frameObject);
            }
            snapshot["stack"] = stackArray;

            var globalMasked = false;
            var globalsArray = new JsonArray();
            // Globals are masked by their own name, and the flag for them is kept apart from the
            // one for the stack.
            foreach (var global in GetGlobals(false))
            {
                globalsArray.Add(new JsonObject
                {
                    ["name"] = global.Name,
                    ["value"] = MaskInto(global.Name, global.Value, MaskPersonalData, ref globalMasked),
                });
            }
            snapshot["globals"] = globalsArray;

            var operations = 0L;
            var bytes = 0L;
            // The I/O totals add up every counter of every script in the session, as 64-bit sums.
            foreach (var script in counters.Values)
            {
                operations += script.IoOperations.Sum();
                bytes += script.IoBytes.Sum();
            }
            snapshot["io"] = new JsonObject { ["operations"] = operations, ["bytes"] = bytes };

            var consoleArray = new JsonArray();
            foreach (var line in GetConsole())
            {
                consoleArray.Add(line);
            }
            snapshot["console"] = consoleArray;

            // The note states whether values were masked, so a reader of a kept snapshot knows how
            // far to trust its values.
            snapshot["personalData"] = MaskPersonalData
                ? "masked on a best-effort basis"
                : "not masked";
            return snapshot.ToJsonString(PSqlDebugJson.IndentedOptions);
        }

        /// <summary>
        /// Whether the step point sends SQL: embedded SQL, or a `loop`, `for` or `open` over a `select`.
        /// </summary>
        internal static bool IsSqlStatement(PSqlStepPoint stepPoint)
        {
            // Embedded SQL always counts as SQL.
            if (stepPoint.Kind == PSqlStepPointKind.EmbeddedSql)
            {
                return true;
            }
            // A loop, for or open counts only when its SQL text contains "select" anywhere,
            // ignoring case.
            return (stepPoint.StatementKind == "loop" || stepPoint.StatementKind == "for" || stepPoint.StatementKind == "open")
                && GetSqlText(stepPoint).IndexOf("select", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// The SQL text of the step point; outside embedded SQL, the text up to the first loop keyword outside string
        /// literals.
        /// </summary>
        internal static string GetSqlText(PSqlStepPoint stepPoint)
        {
            var text = stepPoint.Text;
            if (stepPoint.Kind != PSqlStepPointKind.EmbeddedSql)
            {
                // String literals are blanked with spaces of equal length, so a keyword inside
                // quotes is not found and match positions still fit the original text.
                var keyword = loopKeyword.Match(stringLiteral.Replace(text, m => new string(' ', m.Length)));
                if (keyword.Success)
                {
                    text = text.Substring(0, keyword.Index);
                }
            }
            // The text is trimmed in both cases.
            return text.Trim();
        }

        /// <summary>
        /// The statement as sent to the data container with the values of its bind parameters and, with
        /// <paramref name="withIo"/>, the I/O recorded for it; `null` when the step point sends no SQL.
        /// </summary>
        private JsonObject DescribeStatementAsSent(PSqlDebugFrame frame, PSqlStepPoint stepPoint, bool withIo)
        {
            if (!IsSqlStatement(stepPoint))
            {
                return null;
            }
            var text = GetSqlText(stepPoint);
            var describe = new JsonObject
            {
                ["text"] = PSqlDebugMask.MaskText(text),
                ["binds"] = DescribeBinds(frame, stepPoint, text),
            };
            if (withIo)
            {
                lock (statementIo)
                {
                    // I/O is attached only when the frame's recorded list belongs to this same
                    // step point. It is deep-cloned because a JSON node can have only one parent
                    // and the kept list can still grow.
                    if (statementIo.TryGetValue(frame.Id, out var bound) && ReferenceEquals(bound.Item1, stepPoint))
                    {
                        describe["io"] = bound.Item2.DeepClone();
                    }
                }
            }
            return describe;
        }

        /// <summary>
        /// The values of the variables named in the statement text, by their display name and in order of first
        /// occurrence.
        /// </summary>
        private JsonObject DescribeBinds(PSqlDebugFrame frame, PSqlStepPoint stepPoint, string text)
        {
            var binds = new JsonObject();
            var row = frame.Row;
            // Without a row there are no values, so the result is an empty object.
            if (row == null)
            {
                return binds;
            }
            // Keys ignore case; each variable is found by its qualified name and, when it has no
            // alias, also by its plain name, and a later variable with the same key replaces an
            // earlier one.
            var byName = new Dictionary<string, PSqlVariable>(StringComparer.OrdinalIgnoreCase);
            foreach (var variable in DistinctVariables(stepPoint))
            {
                byName[variable.QualifiedName] = variable;
                if (variable.Alias == null)
                {
                    byName[variable.Name] = variable;
                }
            }

            // String literals name no variables; in a `select` the part before `from` is left out.
            var outside = stringLiteral.Replace(text, m => new string(' ', m.Length));
            if (stepPoint.StatementKind == "select")
            {
                // Only the first match is replaced.
                outside = selectInto.Replace(outside, " from ", 1);
            }
            var masked = false;
            // Each identifier outside literals is looked up; a repeated name keeps the value from
            // its first occurrence. Values are formatted as literals and then masked by the
            // variable's name.
            foreach (Match match in identifier.Matches(outside))
            {
                if (byName.TryGetValue(match.Value, out var variable) && variable.Index < row.Length)
                {
                    var bindName = DisplayName(variable);
                    if (!binds.ContainsKey(bindName))
                    {
                        binds[bindName] = MaskInto(variable.Name, PSqlDebugValueFormatter.FormatLiteral(row[variable.Index]), MaskPersonalData, ref masked);
                    }
                }
            }
            return binds;
        }

        /// <summary>
        /// Records what was sent: as a URL when it looks like one, otherwise as native SQL. Not dependent on the session.
        /// </summary>
        public static void DescribeSent(JsonObject record, string sent)
        {
            // A null or empty text adds nothing to the record.
            if (string.IsNullOrEmpty(sent))
            {
                return;
            }
            if (sent.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                || sent.StartsWith("https://", StringComparison.OrdinalIgnoreCase)
                || sent.StartsWith("/", StringComparison.Ordinal))
            {
                record["url"] = PSqlDebugMask.MaskText(PSqlDebugIoRecordingRules.MaskUrl(sent));
                return;
            }
            // Anything else is stored as native SQL, masked as text.
            record["nativeSql"] = PSqlDebugMask.MaskText(sent);
        }

        /// <summary>
        /// Keeps what a statement was seen doing: the container, the operation, the rows and the URL or SQL it started
        /// with, for inspection as long as the frame is still here.
        /// </summary>
        private void StatementIo(PSqlDebugFrame frame, PSqlStepPoint stepPoint, LoggedSessionIO sessionIO)
        {
            // I/O of step points that send no SQL is not kept.
            if (!IsSqlStatement(stepPoint))
            {
                return;
            }
            var record = new JsonObject
            {
                ["container"] = sessionIO.DataContainerAlias,
                ["action"] = sessionIO.Action,
                ["rows"] = sessionIO.RowCount,
                ["successful"] = sessionIO.Successful,
            };
            DescribeSent(record, sessionIO.Url);
            lock (statementIo)
            {
                // Another statement of the frame starts a new list; when too many frames are kept, all are forgotten.
                if (!statementIo.TryGetValue(frame.Id, out var current) || !ReferenceEquals(current.Item1, stepPoint))
                {
                    current = (stepPoint, new JsonArray());
                    if (statementIo.Count >= MaxFramesWithIo)
                    {
                        statementIo.Clear();
                    }
                    statementIo[frame.Id] = current;
                }
                // Records past MaxIoPerStatement are dropped, so the earliest I/O of a statement
                // is kept.
                if (current.Item2.Count < MaxIoPerStatement)
                {
                    current.Item2.Add(record);
                }
            }
        }

        private void JournalStatementAsSent(PSqlDebugFrame frame, PSqlStepPoint stepPoint)
        {
            // The journal is read once into a local, so it cannot turn null between the check and
            // the write.
            var journal = Journal;
            if (journal == null)
            {
                return;
            }
            if (!IsSqlStatement(stepPoint))
            {
                return;
            }
            var text = GetSqlText(stepPoint);
            // The record starts from the location that Where builds and adds the masked SQL text
            // and the bind values.
            var record = Where(frame, stepPoint);
            record["kind"] = "sql";
            record["text"] = PSqlDebugMask.MaskText(text);
            record["binds"] = DescribeBinds(frame, stepPoint, text);
            journal.Write(record, Run);
        }

        public PSqlDebugSource GetSource(int unitId)
        {
            var unit = GetKnownUnits().FirstOrDefault(u => u.Id == unitId);
            if (unit == null)
            {
                return null;
            }
            return new PSqlDebugSource
            {
                UnitId = unit.Id,
                Unit = unit.Name,
                UnitKind = unit.Kind.ToString().ToLowerInvariant(),
                SourceName = unit.Source?.Name,
                FirstLine = unit.GetSourceLine(1),
                Text = unit.Text ?? string.Empty,
                CompiledUtc = unit.CompiledUtc,
            };
        }

        private void ForgetStatementIo(PSqlDebugFrame frame)
        {
            lock (statementIo)
            {
                // Removing a frame that has no records changes nothing.
                statementIo.Remove(frame.Id);
            }
        }

        public Func<IReadOnlyList<PSqlDebugGlobal>> GlobalsProvider { get; set; }

        /// <summary>
        /// Any non-zero value of changedByHand counts as changed; the volatile read sees the latest
        /// value written by another thread.
        /// </summary>
        public bool IsChangedByHand => Volatile.Read(ref changedByHand) != 0;

        public bool InspectOnly { get; set; }

        private bool HasDataBreakpoints
        {
            get
            {
                lock (dataBreakpoints)
                {
                    // The count is read under the lock on dataBreakpoints.
                    return dataBreakpoints.Count > 0;
                }
            }
        }

        /// <summary>
        /// Remembers each named value visible in the frames, so that the next pause can mark what was changed since then;
        /// values are compared by their literal text.
        /// </summary>
        private void OnPausing(PausedState state, PSqlDebugPauseReason reason)
        {
            if (reason != PSqlDebugPauseReason.Exception)
            {
                // The pending exception is only kept at a pause on an exception.
                pausingException = null;
            }
            // Keys ignore case, matching the lookups that compare names.
            var current = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (var scan = state.Frame; scan != null; scan = scan.Caller)
            {
                var stepPointForFrame = ReferenceEquals(scan, state.Frame) ? state.StepPoint : scan.Current;
                if (stepPointForFrame == null || scan.Row == null)
                {
                    // Frames without a step point or without a row contribute no values.
                    continue;
                }
                foreach (var variable in DistinctVariables(stepPointForFrame))
                {
                    if (variable.Index >= scan.Row.Length)
                    {
                        continue;
                    }
                    // The unit and depth belong to the key, since the same name can denote a different slot where a unit
                    // calls itself.
                    current[GetValueKey(scan, variable)] = PSqlDebugValueFormatter.FormatLiteral(scan.Row[variable.Index]);
                }
            }
            lock (stateLock)
            {
                // The last pause's values become the previous ones, so changed marks compare this
                // pause with the one just before it.
                previousValues = currentValues;
                currentValues = current;
            }
        }

        private static string GetValueKey(PSqlDebugFrame frame, PSqlVariable variable)
        {
            // Unit 7 at depth 2 gives "7:2:" followed by the qualified name.
            return FormattableString.Invariant($"{frame.Unit.Id}:{frame.Depth}:{variable.QualifiedName}");
        }

        internal static string DisplayName(PSqlVariable variable)
        {
            // A qualified name that does not match plainQualifiedName is shown as it stands; one
            // that matches is shown in lower case.
            if (!plainQualifiedName.IsMatch(variable.QualifiedName))
            {
                return variable.QualifiedName;
            }
            return variable.QualifiedName.ToLowerInvariant();
        }

        private static IEnumerable<PSqlVariable> DistinctVariables(PSqlStepPoint stepPoint)
        {
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var variable in stepPoint.Variables)
            {
                // Names starting with "$" are skipped. Duplicates by qualified name, ignoring
                // case, keep the first variable, and the list is produced lazily on each
                // enumeration.
                if (!variable.Name.StartsWith("$", StringComparison.Ordinal) && seen.Add(variable.QualifiedName))
                {
                    yield return variable;
                }
            }
        }
    }
}
