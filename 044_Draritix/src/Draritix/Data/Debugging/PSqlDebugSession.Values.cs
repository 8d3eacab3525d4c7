/*
 * Reads and changes the state of a paused SQL run for a debugger host: the call stack, scopes,
 * pieces of long values, hand changes, expression evaluation, watches, data breakpoints and inline
 * values. Each public read goes through WhilePaused, which hands a function to InvokeWhilePaused
 * with a 120-second timeout and falls back to a default (an empty array, null, false or a refusal)
 * when that call returns false. FindFrame resolves a frame by walking Caller links from the paused
 * frame. Variables are matched by name without regard to case, and their values are compared as
 * text from PSqlDebugValueFormatter.FormatLiteral, both for change marks in valueHistory and for
 * data breakpoints. When the session inspects only, changes are refused, and I/O raised on the
 * thread that WhilePaused marks is counted against EvaluationIoBudget.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Draritix.Basics;
using Draritix.Sql;
using Draritix.Sql.V1.Debugging;

namespace Draritix.Data.Debugging
{
/// <summary>
/// A debugging session of a running SQL run, in the same process.
/// </summary>
public sealed partial class PSqlDebugSession : PSqlDebugContext, IDisposable, IPSqlDebugIoRecorder, IPSqlDebugIoObserver
{
    /// <summary>
    /// A unit of work for the paused run: a kind, an optional action that receives the paused
    /// state, and a Done event that a caller can wait on until the command has been handled.
    /// </summary>
    internal sealed class Command
    {
        internal Command(
            CommandKind kind,
            Action<PausedState>? action = null)
        {
            Kind =
                kind;
            Action =
                action;
        }

        internal CommandKind Kind
        {
            get;
        }

        internal Action<PausedState>? Action
        {
            get;
        }

        /// <summary>
        /// Each command gets its own event, created unset, so waiting on one command is never
        /// released by another.
        /// </summary>
        internal ManualResetEventSlim Done
        {
            get;
        } = new ManualResetEventSlim(false);
    }

    internal sealed partial class PausedState
    {
        /// <summary>
        /// The queue of commands for this pause; BlockingCollection lets one thread wait for a
        /// command while other threads add them.
        /// </summary>
        internal BlockingCollection<Command> Commands
        {
            get;
        } = new BlockingCollection<Command>();

        /// <summary>
        /// Captures where the run stopped: the owning global state, the innermost frame, the step
        /// point it is at, the SQL execution step when there is one, and the location.
        /// </summary>
        internal PausedState(
            GlobalState owner,
            PSqlDebugFrame frame,
            PSqlStepPoint stepPoint,
            SqlExecutionStep? sqlExecutionStep,
            PSqlDebugLocation? location)
        {
            Owner =
                owner;
            Frame =
                frame;
            StepPoint =
                stepPoint;
            SqlExecutionStep =
                sqlExecutionStep;
            Location =
                location;
        }

        internal PSqlDebugLocation? Location
        {
            get;
        }
    }

    /// <summary>
    /// Resolves a frame the host asked for, or the paused frame when it asked for none.
    /// </summary>
    private static (PSqlDebugFrame? Frame, PSqlStepPoint? StepPoint) FindFrame(
        PausedState state, long? frameId)
    {
        // Walks outward from the paused, innermost frame through Caller links. With frameId null
        // the first frame matches at once, so the paused frame is returned. With frames 7, 4 and 1
        // and frameId 4, frame 7 is skipped and frame 4 is returned with its own Current point,
        // since only the paused frame uses the step point held in the state.
        for (PSqlDebugFrame frame = state.Frame;
             frame != null;
             frame = frame.Caller)
        {
            if (frameId != null && frame.Id != frameId)
            {
                continue;
            }

            return (frame,
                    ReferenceEquals(frame, state.Frame)
                        ? state.StepPoint
                        : frame.Current);
        }

        // Reached when no frame on the chain has the requested id; each caller treats a null frame
        // as nothing in scope.
        return (null, null);
    }

    /// <summary>
    /// Runs a function which reads the paused run, and returns a default when it is not paused.
    ///
    /// Marks the thread across the read, so that I/O of an evaluation is counted against its budget.
    /// </summary>
    private T WhilePaused<T>(Func<PausedState, T> read, T whenNotPaused)
    {
        // Starts at the default, so a read that never runs leaves the default in place.
        T result =
            whenNotPaused;

        if (!InvokeWhilePaused(
                state =>
                {
                    // Marks this thread as the evaluating one, so that CountEvaluationIo counts
                    // only the I/O raised on this thread while read runs.
                    Volatile.Write(ref evaluatingThreadId, Environment.CurrentManagedThreadId);
                    try
                    {
                        result =
                            read(state);
                    }
                    finally
                    {
                        // Cleared in finally, so an exception thrown by read does not leave the
                        // thread marked and make later I/O of the run count against the budget.
                        Volatile.Write(ref evaluatingThreadId, 0);
                    }
                },
                valueTimeout))
        {
            // A false result from InvokeWhilePaused yields the default, even when read already ran
            // and assigned result.
            return whenNotPaused;
        }

        return result;
    }

    /// <summary>
    /// Matches a name with at most one qualifying part, such as x or pkg.x. The lookbehind rejects
    /// a match that starts inside a longer word or right after a colon: in ab1 only ab1 matches,
    /// and in :x nothing starts at x.
    /// </summary>
    private static readonly Regex identifier =
        new Regex(@"(?<![A-Za-z0-9_$#:])[A-Za-z_][A-Za-z0-9_$#]*(\.[A-Za-z_][A-Za-z0-9_$#]*)?",
                  RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>
    /// Matches a single-quoted literal in which a doubled quote stands for one quote, so 'it''s' is
    /// matched as one literal, not as two.
    /// </summary>
    private static readonly Regex stringLiteral =
        new Regex(@"'([^']|'')*'",
                  RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>
    /// A select's into clause, in which the names assign rather than read.
    /// </summary>
    private static readonly Regex selectInto =
        new Regex(@"\binto\b.*?\bfrom\b",
                  RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline
                  | RegexOptions.CultureInvariant);

    /// <summary>
    /// The keyword that opens a loop.
    /// </summary>
    private static readonly Regex loopKeyword =
        new Regex(@"\bloop\b",
                  RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

    /// <summary>
    /// I/O is counted only when the session inspects only and the calling thread is the one
    /// WhilePaused marked; all other I/O of the run passes through uncounted.
    /// </summary>
    private void CountEvaluationIo(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        if (!InspectOnly
            || Volatile.Read(ref evaluatingThreadId) != Environment.CurrentManagedThreadId)
        {
            return;
        }

        // The counter is incremented before the comparison, so with a budget of 3 the fourth
        // operation is refused, and every operation past the budget takes the same path.
        if (Interlocked.Increment(ref evaluationIoOperations) > EvaluationIoBudget)
        {
            // The Refused event is raised before the throw, so the host learns of the refusal even
            // though the exception unwinds the evaluation.
            RaiseEvent(PSqlDebugEventKind.Refused,
                       null,
                       message: FormattableString.Invariant($"An evaluation was refused an I/O operation: the budget of {EvaluationIoBudget} for evaluations which call a platform is spent."),
                       fill:
                           e =>
                               e.ExceptionMessageCode = "itgendbg011");

            // The exception carries the same message code as the event, so host and run report the
            // refusal alike.
            throw new ValidationException(
                      owner,
                      executionOptions,
                      "itgendbg011",
                      FormattableString.Invariant($"The session inspects only and its budget of {EvaluationIoBudget} I/O operations for evaluations is spent."));
        }
    }

    /// <summary>
    /// An evaluation which was refused, with its message code and reason.
    /// </summary>
    private static PSqlDebugEvaluation Refusal(string text, string messageCode, string error)
    => new PSqlDebugEvaluation
       {
           Text =
               text,

           Succeeded =
               false,

           MessageCode =
               messageCode,

           Error =
               error
       };

    /// <summary>
    /// Provides the call stack of the paused run.
    /// </summary>
    public PSqlDebugFrameInfo[] GetCallStack()
    => WhilePaused(
           state =>
                {
                    // Frames are added from innermost to outermost, so index 0 is the paused frame
                    // and the last entry is the outermost caller.
                    List<PSqlDebugFrameInfo> frames =
                        new List<PSqlDebugFrameInfo>();

                    for (PSqlDebugFrame? frame = state.Frame;
                         frame != null;
                         frame = frame.Caller)
                    {
                        // The paused frame's position is the step point held in the state; each
                        // caller's position is its own Current point.
                        PSqlStepPoint? point =
                            ReferenceEquals(frame, state.Frame)
                                ? state.StepPoint
                                : frame.Current;

                        // A frame without a point still appears in the list, with a null location.
                        frames.Add(
                            new PSqlDebugFrameInfo
                            {
                                FrameId =
                                    frame.Id,

                                Depth =
                                    frame.Depth,

                                Worker =
                                    frame.Worker,

                                Location =
                                    point == null
                                        ? null
                                        : GetLocation(frame, point)
                            });
                    }

                    return frames.ToArray();
                },
           Array.Empty<PSqlDebugFrameInfo>());

    /// <summary>
    /// Provides the local variables, with their values.
    /// </summary>
    public PSqlDebugValue[] GetScope(
        long? frameId = null,
        bool includeBuiltInGlobals = false)
    => WhilePaused(
           state =>
                {
                    (PSqlDebugFrame? frame, PSqlStepPoint? _) =
                        FindFrame(state,
                                  frameId);

                    // A frame that is not found, or that has no row of values, gives an empty
                    // scope, without globals.
                    if (frame?.Row == null)
                    {
                        return Array.Empty<PSqlDebugValue>();
                    }

                    // The values shown last time for this frame, used to mark changes; on the
                    // first request for a frame nothing can be marked as changed.
                    Dictionary<string, string> previous =
                        valueHistory.TryGetValue(frame.Id, out Dictionary<string, string>? earlier)
                            ? earlier
                            : new Dictionary<string, string>();

                    List<PSqlDebugValue> values =
                        new List<PSqlDebugValue>();

                    // The variables come from what DistinctVariables yields for the unit's last
                    // step point, not for the paused step point; a unit without any step point
                    // throws instead of returning an empty scope.
                    foreach (PSqlVariable variable in DistinctVariables(frame.Unit.StepPoints
                                                                              .LastOrDefault()
                                                                ?? throw new InvalidOperationException("Missing last step point of a mode which understands a variable.")))
                    {
                        // Each local is described against the previous values, which sets its
                        // Changed and Previous fields.
                        values.Add(DescribeValue(frame,
                                                 frame.Row,
                                                 variable,
                                                 "Locals",
                                                 previous));
                    }

                    // Globals follow the locals, and they are stored in the history together with
                    // them.
                    values.AddRange(GetGlobals(includeBuiltInGlobals));

                    // Replaces this frame's history with what this call returns, keyed as
                    // group/name, so the next call compares against the values shown now.
                    // ToDictionary throws if two values share a group and a name.
                    valueHistory[frame.Id] =
                        values.ToDictionary(
                            v => v.Group + "/" + v.Name,
                            v => v.Value);

                    return values.ToArray();
                },
           Array.Empty<PSqlDebugValue>());

    /// <summary>
    /// Describes the globals of the connection, when the host provided them.
    /// </summary>
    private IEnumerable<PSqlDebugValue> GetGlobals(bool includeBuiltIn)
    {
        // The provider is optional and is invoked on each call; with no provider, or a provider
        // that returns null, there are no globals.
        IReadOnlyList<PSqlDebugGlobal>? globals =
            GlobalsProvider?.Invoke();

        if (globals == null)
        {
            yield break;
        }

        foreach (PSqlDebugGlobal global in globals)
        {
            // A built-in global is skipped unless the caller asked for built-in ones.
            if (global.BuiltIn
                && !includeBuiltIn)
            {
                continue;
            }

            // Each global is shown with the type varchar2 and as read-only, whatever its value.
            yield return
                new PSqlDebugValue
                {
                    Group =
                        "Globals",

                    Name =
                        global.Name,

                    Type =
                        "varchar2",

                    Value =
                        PSqlDebugValueFormatter.FormatLiteral(global.Value),

                    // Changing a global takes effect for a statement which starts from then, and
                    // is done in the host.
                    ReadOnly =
                        true,

                    ReadOnlyReason =
                        "A global takes effect from the next statement that starts; change it with local define in the host."
                };
        }
    }

    /// <summary>
    /// Describes a variable, with its value and types.
    ///
    /// The size of a long text or a large binary is given, so that the host can read it in pieces.
    /// </summary>
    private PSqlDebugValue DescribeValue(PSqlDebugFrame frame,
                                         ISparseArray row,
                                         PSqlVariable variable,
                                         string group,
                                         Dictionary<string, string> previous)
    {
        // The raw value is read from the frame's row at the variable's index.
        object? value =
            row[variable.Index];

        // The type shown is the database data type when the field defines one, and otherwise the
        // .NET type name.
        PSqlDebugValue description =
            new PSqlDebugValue
            {
                Group =
                    group,

                Name =
                    DisplayName(variable),

                Type =
                    variable.FieldDefinition.DatabaseDataType
                    ?? variable.Type.Name
            };

        // The size counts characters for text and bytes for binary, the same units ReadValue uses
        // for its offset and length.
        if (value is string text)
        {
            description.Size =
                text.Length;
        }
        else if (value is byte[] binary)
        {
            description.Size =
                binary.Length;
        }

        // Strings and byte arrays are enumerable too, so they are excluded first; any other
        // enumerable value is treated as a record set.
        if (value != null
            && !(value is string)
            && !(value is byte[])
            && value is System.Collections.IEnumerable)
        {
            // A record set itself is not read, since reading it would run its query.
            description.Value =
                "record set, not read";

            description.ReadOnly =
                true;

            description.ReadOnlyReason =
                "Reading a record set would run its query.";
        }
        else if (value != null
                 && !IsPlainValue(value))
        {
            // A handle: reading its fields could run queries, and writing one would be meaningless.
            description.Value =
                value.GetType().Name;

            description.ReadOnly =
                true;

            description.ReadOnlyReason =
                "A handle cannot be changed.";
        }
        else
        {
            // Null and plain values are formatted as literals and stay writable.
            description.Value =
                PSqlDebugValueFormatter.FormatLiteral(value);
        }

        // A value is marked as changed only when an earlier value was recorded under its key and
        // differs as text. For example, a recorded 3 and a current 4 set Changed and set Previous
        // to 3.
        if (previous.TryGetValue(GetValueKey(frame, variable), out string? before)
            && before != description.Value)
        {
            description.Changed =
                true;

            description.Previous =
                before;
        }

        return description;
    }

    /// <summary>
    /// Whether a value is a plain value, which can be shown and changed by hand.
    /// </summary>
    private static bool IsPlainValue(object value)
    => value is string
        || value is byte[]
        || value is bool
        || value is char
        || value is DateTime
        || value is DateTimeOffset
        || value is TimeSpan
        || value is Guid
        || value.GetType().IsPrimitive
        || value is decimal;

    /// <summary>
    /// Provides one part of a value, for a long text or a large binary.
    /// </summary>
    public PSqlDebugValuePiece? ReadValue(
        string name,
        long offset,
        long length,
        long? frameId = null)
    => WhilePaused(
           state =>
                {
                    (PSqlDebugFrame? frame, PSqlStepPoint? stepPoint) =
                        FindFrame(state, frameId);

                    // The name is matched without regard to case against the variables of the
                    // resolved step point, either by qualified name or, for a variable with no
                    // alias, by its bare name.
                    PSqlVariable? variable =
                        stepPoint == null
                            ? null
                            : DistinctVariables(stepPoint)
                                .FirstOrDefault(
                                    v =>
                                        string.Equals(v.QualifiedName, name,
                                                      StringComparison.OrdinalIgnoreCase)
                                        || (v.Alias == null
                                            && string.Equals(v.Name, name,
                                                             StringComparison.OrdinalIgnoreCase)));

                    // Null tells the host there is no such value: the frame, its row or the
                    // variable is missing.
                    if (frame?.Row == null
                        || variable == null)
                    {
                        return null;
                    }

                    object? value =
                        frame.Row[variable.Index];

                    // A negative offset counts as 0.
                    long start =
                        Math.Max(0, offset);

                    if (value is byte[] binary)
                    {
                        // The start is clamped to the length, so an offset past the end gives an
                        // empty piece. For a 10-byte value with offset 8 and length 5, from is 8
                        // and count is min(5, 2) = 2, so bytes 8 and 9 are returned.
                        int from =
                            (int)Math.Min(start, binary.Length);

                        // A negative length gives a count of 0, which is an empty piece rather
                        // than an error.
                        int count =
                            (int)Math.Min(Math.Max(0, length), binary.Length - from);

                        // Binary is returned as Base64 text, with its offset and total length
                        // counted in bytes.
                        return new PSqlDebugValuePiece
                        {
                            Offset =
                                from,

                            TotalLength =
                                binary.Length,

                            Base64 =
                                Convert.ToBase64String(binary, from, count),

                            Type =
                                "blob"
                        };
                    }

                    // A value that is not a string is formatted plainly, so a number or a date can
                    // also be read in pieces as text.
                    string text =
                        value as string ?? PSqlDebugValueFormatter.FormatPlain(value);

                    // The same clamping applies in characters: a 5-character text with offset 3
                    // and length 100 gives start 3 and count 2.
                    int start2 =
                        (int)Math.Min(start, text.Length);

                    int count2 =
                        (int)Math.Min(Math.Max(0, length), text.Length - start2);

                    return new PSqlDebugValuePiece
                    {
                        Offset =
                            start2,

                        TotalLength =
                            text.Length,

                        Text =
                            text.Substring(start2, count2),

                        Type =
                            variable.FieldDefinition.DatabaseDataType
                    };
                },
           null);

    /// <summary>
    /// Changes a variable by hand, in the paused run.
    /// </summary>
    public PSqlDebugEvaluation SetValue(
        string name,
        string text,
        long? frameId = null)
    {
        // Refused before the paused run is touched, so an inspect-only session answers even when
        // the run is not paused.
        if (InspectOnly)
        {
            return Refusal(name + " := " + text,
                           "itgendbg004",
                           "The session only inspects: values cannot be changed.");
        }

        return WhilePaused(
                   state =>
                        {
                            (PSqlDebugFrame? frame, PSqlStepPoint? stepPoint) =
                                FindFrame(state, frameId);

                            // The same lookup by qualified name or unaliased bare name as in
                            // ReadValue.
                            PSqlVariable? variable =
                                stepPoint == null
                                    ? null
                                    : DistinctVariables(stepPoint)
                                        .FirstOrDefault(
                                            v =>
                                                string.Equals(v.QualifiedName, name,
                                                              StringComparison.OrdinalIgnoreCase)
                                                || (v.Alias == null
                                                    && string.Equals(v.Name, name,
                                                                     StringComparison.OrdinalIgnoreCase)));

                            // A frame, its row and the variable are all needed; missing any one of
                            // them gives the same refusal.
                            if (frame == null
                                || frame.Row == null
                                || variable == null)
                            {
                                return Refusal(name + " := " + text,
                                               "itgendbg005",
                                               $"There is no variable '{name}' in scope.");
                            }

                            (bool converted, object? value, string? reason) =
                                ParseLiteral(text,
                                             variable.Type);

                            // A failed parse always comes with a reason, so a missing reason is
                            // raised as a system error rather than returned as a refusal without
                            // text.
                            if (!converted)
                            {
                                return Refusal(name + " := " + text,
                                               "itgendbg006",
                                               reason ?? throw new DraritixSystemException(state.Owner, frame.ExecutionOptions, "itgendbg218", "Missing reason of the failed conversion."));

                            }

                            // The write happens inside the same WhilePaused call as the lookup,
                            // against the same frame and row.
                            return WriteValue(state,
                                              frame,
                                              variable,
                                              value,
                                              name + " := " + text);
                        },
                   Refusal(name + " := " + text,
                           "itgendbg007",
                           "The run is not paused."));
    }

    /// <summary>
    /// Writes a value to a variable, and records the change.
    /// </summary>
    private PSqlDebugEvaluation WriteValue(
        PausedState state,
        PSqlDebugFrame frame,
        PSqlVariable variable,
        object? value,
        string text)
    {
        // A row is expected here, because every caller in this class checks it before writing.
        ISparseArray row =
            frame.Row
            ?? throw new DraritixSystemException(state.Owner, frame.ExecutionOptions, "itgendbg219", "Missing row of variable values.");

        // The value is captured as text before the write, for the change message.
        string before =
            PSqlDebugValueFormatter.FormatLiteral(row[variable.Index]);

        // Any exception from the write becomes a refusal, which keeps a validation exception's
        // message code and otherwise uses itgendbg006.
        try
        {
            PSqlVariable.SetVariableValue(
                state.Owner,
                frame.ExecutionOptions,
                row,
                variable.Type,
                variable.Index,
                value);
        }
        catch (Exception ex)
        {
            return Refusal(text,
                           (ex as ValidationException)?.MessageCode ?? "itgendbg006",
                           ex.Message);
        }

        // The value is read back after the write, so the message and the result show the value as
        // stored, which can differ from the text typed.
        string after =
            PSqlDebugValueFormatter.FormatLiteral(row[variable.Index]);

        // Recorded, since the run carries on with it until something changes it again.
        Interlocked.Exchange(ref changedByHand, 1);

        // The message names the variable with its values before and after the change, such as from
        // 3 to 5.
        string message =
            $"Changed {DisplayName(variable)} from {before} to {after} by hand.";

        // The event is placed at the frame's Current point, or at the paused step point when the
        // frame has none.
        RaiseEvent(PSqlDebugEventKind.ValueChanged,
                   GetLocation(frame, frame.Current ?? state.StepPoint),
                   message: message,
                   fill: e => e.OutputKind = "change");

        return new PSqlDebugEvaluation
        {
            Text =
                text,

            Succeeded =
                true,

            Value =
                after,

            Type =
                variable.FieldDefinition.DatabaseDataType
        };
    }

    /// <summary>
    /// The timeout WhilePaused passes to InvokeWhilePaused for every read.
    /// </summary>
    private static readonly TimeSpan valueTimeout =
        TimeSpan.FromSeconds(120);

    /// <summary>
    /// Matches name := value and drops an optional trailing semicolon. For x := 1 + 2 ; it gives
    /// the name x and the value 1 + 2; a qualified name such as pkg.x matches too, and text without
    /// := does not match.
    /// </summary>
    private static readonly Regex assignment =
        new Regex(@"^\s*(?<name>[A-Za-z_][A-Za-z0-9_$#]*(\.[A-Za-z_][A-Za-z0-9_$#]*)?)\s*:=\s*(?<value>.+?)\s*;?\s*$",
                  RegexOptions.CultureInvariant | RegexOptions.Singleline);

    /// <summary>
    /// Text that starts with select or with counts as a query, and a query may run even when the
    /// session inspects only.
    /// </summary>
    private static readonly Regex query =
        new Regex(@"^\s*(select|with)\b",
                  RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

    /// <summary>
    /// An expression that contains select or from as a whole word, or any @, is flagged as reading
    /// data; such a watch is evaluated only on request.
    /// </summary>
    private static readonly Regex readsData =
        new Regex(@"\b(select|from)\b|@",
                  RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

    /// <summary>
    /// Matches text that is nothing but a name, or a name qualified once.
    /// </summary>
    private static readonly Regex plainQualifiedName =
        new Regex(@"^[A-Za-z_][A-Za-z0-9_$#]*(\.[A-Za-z_][A-Za-z0-9_$#]*)?$",
                  RegexOptions.CultureInvariant);

    /// <summary>
    /// Turns typed text into a value of the variable's type. It returns success, the value, and a
    /// reason meant for the user when the text does not convert.
    /// </summary>
    internal static (bool Converted, object? Value, string? Reason) ParseLiteral(
        string text,
        Type type)
    {
        string value =
            text.Trim();

        // Unquoted null, in any letter case, gives a null value for any type, before the type is
        // looked at.
        if (string.Equals(value, "null", StringComparison.OrdinalIgnoreCase))
        {
            return (true, null, null);
        }

        // A nullable type is parsed as its underlying type, so int? takes the int path.
        Type target =
            Nullable.GetUnderlyingType(type)
            ?? type;

        // Surrounding quotes are removed and doubled quotes undone, so 'it''s' becomes it's; text
        // that is shorter than two characters or not quoted is used as it is.
        string inner =
            value.Length >= 2
            && value[0] == '\''
            && value[value.Length - 1] == '\''
                ? value.Substring(1, value.Length - 2).Replace("''", "'")
                : value;

        // Strings and object take the unquoted text as it is, so 'null' in quotes gives the
        // four-letter text, while null without quotes gives no value.
        if (target == typeof(string)
            || target == typeof(object))
        {
            return (true, inner, null);
        }

        if (target == typeof(decimal)
            || target == typeof(double)
            || target == typeof(float)
            || target == typeof(int)
            || target == typeof(long)
            || target == typeof(short)
            || target == typeof(byte))
        {
            // Every numeric type is parsed through decimal with the invariant culture and
            // NumberStyles.Float, so 1e3 and -2.5 are accepted, while a comma is never taken as a
            // decimal separator.
            if (!decimal.TryParse(inner,
                                  NumberStyles.Float,
                                  CultureInfo.InvariantCulture,
                                  out decimal number))
            {
                // Text with a comma gets a hint that shows the same text with full stops, so 40,1
                // suggests 40.1.
                if (inner.Contains(","))
                {
                    return (false, null,
                            $"'{text}' is not a number: write a full stop as decimal separator, such as {inner.Replace(",", ".")}.");
                }

                return (false, null,
                        $"'{text}' is not a number, such as 40.1 or -184220.15.");
            }

            // Convert.ChangeType rounds a fraction for the integer types, half to even, so 2.5
            // becomes 2 and 3.5 becomes 4; 300 does not fit in a byte and gives the reason below.
            try
            {
                return (true,
                        Convert.ChangeType(number, target, CultureInfo.InvariantCulture),
                        null);
            }
            catch (OverflowException)
            {
                return (false, null, $"'{text}' does not fit in a {target.Name}.");
            }
        }

        if (target == typeof(DateTime))
        {
            // Only these layouts are accepted, with the invariant culture. FFFFFFF allows up to
            // seven fraction digits and drops trailing zeros, and the T is a literal separator.
            string[] formats =
                new[] {
                          "yyyy-MM-dd",
                          "yyyy-MM-dd HH:mm",
                          "yyyy-MM-dd HH:mm:ss",
                          "yyyy-MM-dd HH:mm:ss.FFFFFFF",
                          "yyyy-MM-ddTHH:mm:ss",
                          "yyyy-MM-ddTHH:mm:ss.FFFFFFF"
                      };

            if (DateTime.TryParseExact(inner, formats,
                                       CultureInfo.InvariantCulture,
                                       DateTimeStyles.None,
                                       out DateTime date))
            {
                // With DateTimeStyles.None the parsed date has an unspecified kind.
                return (true, date, null);
            }

            return (false, null,
                    $"'{text}' is not a date: write it as 2026-09-01 or 2026-09-01 19:42:51.");
        }

        // A boolean accepts true, false, 1 or 0, in any letter case.
        if (target == typeof(bool))
        {
            switch (inner.ToLowerInvariant())
            {
                case "true" or "1":
                    return (true, true, null);
                case "false" or "0":
                    return (true, false, null);
                default:
                    return (false, null, $"'{text}' is not a boolean: write true or false.");
            }
        }

        if (target == typeof(Guid))
        {
            // Guid.TryParse accepts any of its standard layouts, with or without braces and
            // hyphens.
            if (!Guid.TryParse(inner, out Guid guid))
            {
                return (false, null,
                        $"'{text}' is not a guid, such as 6f1c2b8e-3d4a-4f5b-9c7d-2e1f0a9b8c7d.");
            }

            return (true, guid, null);
        }

        // Any other type, such as TimeSpan, cannot be typed in.
        return (false, null,
                $"A value of type {target.Name} cannot be typed in.");
    }

    /// <summary>
    /// Evaluates an expression against the paused run.
    /// </summary>
    public PSqlDebugEvaluation Evaluate(
        string text,
        long? frameId = null,
        bool confirmed = false)
    {
        // The assignment form is checked first, so x := 5 sets a variable instead of being judged
        // as a statement.
        System.Text.RegularExpressions.Match assignmentMatch =
            assignment.Match(text);

        if (assignmentMatch.Success)
        {
            // Refused before pausing, so an inspect-only session answers even when the run is not
            // paused.
            if (InspectOnly)
            {
                return Refusal(text,
                               "itgendbg004",
                               "The session only inspects: values cannot be changed.");
            }

            string variable =
                assignmentMatch.Groups["name"].Value;

            string expression =
                assignmentMatch.Groups["value"].Value;

            return WhilePaused(
                       state =>
                            {
                                // An assignment of an expression, evaluated against the paused
                                // frame of the run, so it reaches any frame the call stack shows.
                                PSqlDebugEvaluation result =
                                    EvaluateNow(state,
                                                expression,
                                                frameId,
                                                rememberUsage: true);

                                // A failed evaluation is returned as it is, and nothing is
                                // written.
                                if (!result.Succeeded)
                                {
                                    return result;
                                }

                                // The result's Value text goes back through SetValue, so it is
                                // parsed again by ParseLiteral for the variable's type, and
                                // SetValue repeats its own inspect-only check.
                                PSqlDebugEvaluation assigned =
                                    SetValue(variable,
                                             result.Value ?? throw new DraritixSystemException(state.Owner, state.Frame.ExecutionOptions, "itgendbg220", "Missing result value."),
                                             frameId);

                                // The text shown is the name and the expression, rather than the
                                // literal that SetValue built from the result.
                                assigned.Text =
                                    variable + " := " + expression;

                                return assigned;
                            },
                       Refusal(text,
                               "itgendbg007",
                               "The run is not paused."));
        }

        bool isQuery =
            query.IsMatch(text);

        // A statement is recognized only by its first word; anything else, such as a plain
        // expression, is neither a query nor a statement and runs without confirmation.
        bool isStatement =
            isQuery
            || Regex.IsMatch(text,
                             @"^\s*(insert|update|delete|create|drop|alter|set|synchronize|begin|declare|execute|use|alter|truncate|grant|revoke|commit|rollback)\b",
                             RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        // Only statements that are not queries need confirmation, since a query only reads.
        if (isStatement
            && !isQuery)
        {
            if (InspectOnly)
            {
                return Refusal(text,
                               "itgendbg004",
                               "The session only inspects: only a query runs in the console.");
            }

            // Without confirmation the statement is refused with code itgendbg008, so the host can
            // call again with confirmed set.
            if (!confirmed)
            {
                return Refusal(text,
                               "itgendbg008",
                               "This statement writes or changes the session; confirm it to run it, and it is recorded as a change.");
            }
        }

        // Everything that passed the checks above is evaluated in the paused state, and its usage
        // is remembered.
        return WhilePaused(
                   state => EvaluateNow(state,
                                         text,
                                         frameId,
                                         rememberUsage: true),
                   Refusal(text,
                           "itgendbg007",
                           "The run is not paused."));
    }

    /// <summary>
    /// Turns a result set into a grid, for the result display.
    /// </summary>
    private static PSqlDebugEvaluation ToGrid(string text, ResultSet resultSet)
    {
        // Columns and rows start empty, so a null result set yields a successful grid with no
        // columns and no rows.
        PSqlDebugEvaluation result =
            new PSqlDebugEvaluation
            {
                Text =
                    text,

                Succeeded =
                    true,

                Columns =
                    new List<string>(),

                Rows =
                    new List<List<string>>()
            };

        if (resultSet == null)
        {
            return result;
        }

        result.Columns.AddRange(
            resultSet.Fields.Select(f => f.Name));

        // Only the first 100 rows become cells, while Value reports the full count: a result of
        // 2,500 rows shows 100 rows and the text 2,500 rows.
        foreach (ISparseArray row in resultSet.Data.Take(100))
        {
            List<string> cells =
                new List<string>(result.Columns.Count);

            // Cells are read by column position, one for each field name.
            for (int index = 0; index < result.Columns.Count; index++)
            {
                cells.Add(
                    PSqlDebugValueFormatter.FormatLiteral(row[index]));
            }

            result.Rows.Add(cells);
        }

        // N0 with the invariant culture groups thousands with commas and shows no decimals.
        result.Value =
            FormattableString.Invariant($"{resultSet.Data.Count:N0} rows");

        return result;
    }

    /// <summary>
    /// Adds a watch on an expression.
    /// </summary>
    public PSqlDebugWatch AddWatch(string expression)
    {
        // Interlocked.Increment gives each watch a distinct, increasing id even when watches are
        // added at the same time. Whether a watch reads data is decided once, when the watch is
        // added.
        PSqlDebugWatch watch =
            new PSqlDebugWatch
            {
                Id =
                    Interlocked.Increment(ref nextWatchId),

                Expression =
                    expression,

                ReadsData =
                    readsData.IsMatch(expression)
            };

        // The watch dictionary is shared between callers, so each access to it takes this lock.
        lock (watches)
        {
            watches.Add(watch.Id, watch);
        }

        return watch;
    }

    /// <summary>
    /// Removes a watch.
    /// </summary>
    public bool RemoveWatch(int id)
    {
        // Returns false when no watch has the id.
        lock (watches)
        {
            return watches.Remove(id);
        }
    }

    /// <summary>
    /// Provides the watches with their results.
    ///
    /// A watch which reads a data container is evaluated only when it is asked for by its id.
    /// </summary>
    public PSqlDebugWatch[] GetWatches(
        long? frameId = null,
        int? evaluateWatchId = null)
    {
        PSqlDebugWatch[] snapshot;

        lock (watches)
        {
            // A copy is taken under the lock and ordered by id, so the evaluations below run
            // without holding the lock. The watch objects are not copied, so their results are
            // written on the same objects the dictionary holds.
            snapshot =
                watches.Values
                       .OrderBy(w => w.Id)
                       .ToArray();
        }

        foreach (PSqlDebugWatch watch in snapshot)
        {
            // A watch that reads data gets a placeholder unless its id is evaluateWatchId; when
            // evaluateWatchId is null, no such watch runs.
            if (watch.ReadsData
                && watch.Id != evaluateWatchId)
            {
                watch.Result =
                    new PSqlDebugEvaluation
                    {
                        Text =
                            watch.Expression,

                        Succeeded =
                            false,

                        Error =
                            "Reads a data container; evaluated on request only."
                    };

                continue;
            }

            // An assignment is refused here, and each other watch goes through Evaluate without
            // confirmation, so a watch that writes is refused rather than run on every refresh.
            watch.Result =
                assignment.IsMatch(watch.Expression)
                    ? Refusal(watch.Expression,
                              "itgendbg008",
                              "An assignment changes a variable and is not run as a watch.")
                    : Evaluate(watch.Expression,
                               frameId,
                               false);
        }

        return snapshot;
    }

    /// <summary>
    /// Pauses the run when the value of a variable changes.
    /// </summary>
    public bool PauseWhenValueChanges(
        string name,
        long? frameId = null)
    {
        // Here the variable is matched only by its qualified name, unlike ReadValue and SetValue,
        // which also accept the bare name of a variable with no alias.
        bool added =
            WhilePaused(
                state =>
                     {
                         (PSqlDebugFrame? frame, PSqlStepPoint? stepPoint) =
                             FindFrame(state, frameId);

                         PSqlVariable? variable =
                             stepPoint == null
                                 ? null
                                 : DistinctVariables(stepPoint)
                                     .FirstOrDefault(
                                         v =>
                                             string.Equals(v.QualifiedName, name,
                                                           StringComparison.OrdinalIgnoreCase));

                         // Returns false when the frame, its row or the variable is not found, and
                         // nothing is added.
                         if (frame?.Row == null
                             || variable == null)
                         {
                             return false;
                         }

                         lock (dataBreakpoints)
                         {
                             // Stores the frame, the variable and the current value as text; that
                             // text is the baseline CheckDataBreakpoints compares against.
                             dataBreakpoints.Add(
                                 (frame,
                                  variable,
                                  PSqlDebugValueFormatter.FormatLiteral(frame.Row[variable.Index])));
                         }

                         return true;
                     },
                false);

        // UpdateMode runs under stateLock, and only when a breakpoint was added.
        if (added)
        {
            lock (stateLock)
            {
                UpdateMode();
            }
        }

        return added;
    }

    /// <summary>
    /// Provides the reason to pause when a watched variable of the frame changed, or null.
    /// </summary>
    private string? CheckDataBreakpoints(PSqlDebugFrame frame)
    {
        // The lock is held for the whole scan, because the scan writes new baselines back into the
        // list.
        lock (dataBreakpoints)
        {
            for (int index = 0; index < dataBreakpoints.Count; index++)
            {
                (PSqlDebugFrame breakpointFrame, PSqlVariable variable, string before) =
                    dataBreakpoints[index];

                // A breakpoint applies only to the exact frame object it was set in; another frame
                // object is not checked against it.
                if (!ReferenceEquals(breakpointFrame, frame)
                    || frame.Row == null)
                {
                    continue;
                }

                string after =
                    PSqlDebugValueFormatter.FormatLiteral(frame.Row[variable.Index]);

                // Values are compared as formatted text. If x goes from 3 to 5, the baseline
                // becomes 5 and the reason reads that x changed from 3 to 5; the next check, with
                // x still 5, returns null.
                if (after != before)
                {
                    dataBreakpoints[index] =
                        (breakpointFrame, variable, after);

                    // Only the first changed breakpoint is reported; any other keeps its old
                    // baseline and reports on a later check.
                    return $"Paused because {DisplayName(variable)} changed from {before} to {after}.";
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Provides the values written by the statements which ran in the current pass, to show
    /// them next to their lines.
    /// </summary>
    public PSqlDebugInlineValue[] GetInlineValues(long? frameId = null)
    => WhilePaused(
           state =>
                {
                    (PSqlDebugFrame? frame, PSqlStepPoint? stepPoint) =
                        FindFrame(state, frameId);

                    // Without a frame, a row or a step point there is nothing to show.
                    if (frame?.Row == null
                        || stepPoint == null)
                    {
                        return Array.Empty<PSqlDebugInlineValue>();
                    }

                    Dictionary<string, PSqlVariable> byName =
                        new Dictionary<string, PSqlVariable>(StringComparer.OrdinalIgnoreCase);

                    // Names map to variables by qualified name, and also by bare name when there
                    // is no alias; a later variable with the same key replaces an earlier one.
                    foreach (PSqlVariable variable in DistinctVariables(stepPoint))
                    {
                        byName[variable.QualifiedName] =
                            variable;

                        if (variable.Alias == null)
                        {
                            byName[variable.Name] =
                                variable;
                        }
                    }

                    List<PSqlDebugInlineValue> values =
                        new List<PSqlDebugInlineValue>();

                    // Only step points that wrote variables and ran in the current pass are used,
                    // and the point the run is paused at is skipped.
                    foreach (PSqlStepPoint point in frame.Unit.StepPoints)
                    {
                        if (point.WrittenVariableNames.Count == 0
                            || !frame.RanInCurrentPass(point)
                            || ReferenceEquals(point, stepPoint))
                        {
                            continue;
                        }

                        List<string> parts =
                            new List<string>();

                        foreach (string written in point.WrittenVariableNames)
                        {
                            // The index is checked against the row's length, so a variable beyond
                            // the row is left out rather than read.
                            if (byName.TryGetValue(written, out PSqlVariable? variable)
                                && variable.Index < frame.Row.Length)
                            {
                                parts.Add(written + " = " + PSqlDebugValueFormatter.FormatLiteral(frame.Row[variable.Index]));
                            }
                        }

                        // A statement none of whose written names matched is left out; the others
                        // show at their last source line, such as a = 1, b = 2.
                        if (parts.Count > 0)
                        {
                            values.Add(
                                new PSqlDebugInlineValue
                                {
                                    Line =
                                        point.SourceLastLine,

                                    Text =
                                        string.Join(", ", parts)
                                });
                        }
                    }

                    return values.ToArray();
                },
           Array.Empty<PSqlDebugInlineValue>());
}
}
