/*
 * Turns one typed line into a PSqlDebugCommand chosen by its first word, numbers it from a
 * per-instance counter, sends it through the channel and renders the reply. The reply is either
 * the serialized JSON response or a short text summary picked by command kind. Help and
 * unrecognised lines are answered here and never reach the channel, so they use no sequence
 * number. FormatEvent renders engine events the same two ways, and ResumesRun lets a caller tell
 * ahead of time whether a line hands control back to the engine.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Antlr4.Runtime;
namespace Draritix.Data.Debugging
{
    /// <summary>
    /// Turns lines from a terminal into protocol commands and replies.  A human at the prompt
    /// and an automation both use <see cref="Execute"/>: plain text for the one, one JSON object per line for
    /// the other, chosen by <see cref="Ndjson"/>.
    /// </summary>
    public sealed class PSqlDebugLineMode
    {
        public const string Prompt = "(psql-debug) ";
        private readonly PSqlDebugChannel channel;
        /// <summary>
        /// Pre-incremented just before each send, so the first command sent carries 1; blank lines,
        /// help and refusals leave it unchanged.
        /// </summary>
        private long sequence;
        static readonly Regex breakAtLine = new Regex(@"^(?<source>[^:\s]+):(?<line>\d+)(\s+if\s+(?<condition>.+))?$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        /// <summary>
        /// The lazy name and optional colon let "x := 5", "x:=5" and "x=5" all yield name x and
        /// value 5; a greedy name would capture "x:" from "x:=5".
        /// </summary>
        static readonly Regex setValue = new Regex(@"^(?<name>\S+?)\s*:?=\s*(?<value>.+)$", RegexOptions.CultureInvariant);
        public PSqlDebugLineMode(PSqlDebugChannel channel, bool ndjson)
        {
            this.channel = channel;
            Ndjson = ndjson;
        }
        /// <summary>True when the channel speaks the versioned JSON protocol instead of plain text.</summary>
        public bool Ndjson { get; }
        /// <summary>True when a line of this shape hands control back to the engine.</summary>
        public static bool ResumesRun(string line)
        {
            // Splits on a single space only, so the first word ends at the first space; a blank
            // line gives an empty word and so false. The word list mirrors the resuming verbs and
            // aliases Execute accepts.
            string word = line.Trim()
                .Split(' ')[0]
                .ToLowerInvariant();
            return word
                is "continue" or "next" or "step" or "quit" or "finish" or "leave" or "c" or "n" or "q" or "s";
        }
        /// <summary>Formats one event. Events a console never displays answer nothing.</summary>
        public string FormatEvent(PSqlDebugEvent debugEvent)
        {
            // In JSON mode every event kind is serialized, including those the text branch
            // suppresses.
            if (Ndjson)
            {
                return PSqlDebugJson.Serialize(debugEvent);
            }

            switch (debugEvent.Kind)
            {
                case PSqlDebugEventKind.Paused:
                    return debugEvent.Message + System.Environment.NewLine +
                        (debugEvent.Location == null ? string.Empty :
                            FormattableString.Invariant($"{debugEvent.Location.Line,6}  {debugEvent.Location.Text}"));
                case PSqlDebugEventKind.Output:
                    // Output whose kind is "io" yields null, so the console shows nothing for it.
                    return debugEvent.OutputKind == "io" ? null : debugEvent.Message;
                case PSqlDebugEventKind.Refused:
                case PSqlDebugEventKind.Ended:
                    return debugEvent.Message;
            }
            // Any other kind yields null, meaning nothing to display.
            return null;
        }
        /// <summary>Executes one line and returns the text or JSON answer for it.</summary>
        public string Execute(string line)
        {
            // A blank or whitespace-only line answers an empty string without building a command.
            string trimmed = line.Trim();
            if (trimmed.Length == 0)
            {
                return string.Empty;
            }

            // The verb is the text before the first space, lowercased, and rest is everything
            // after it, trimmed; "Break  proc.sql:10" gives verb "break" and rest "proc.sql:10".
            int space = trimmed.IndexOf(' ');
            string verb = (space < 0 ? trimmed : trimmed.Substring(0, space)).ToLowerInvariant();
            string rest = space < 0 ? string.Empty : trimmed.Substring(space + 1)
                       .Trim();

            PSqlDebugCommand command;
            switch (verb)
            {
                case "continue":
                case "c":
                    command = new PSqlDebugCommand { Kind = PSqlDebugCommandKind.Continue };
                    break;
                case "next":
                case "n":
                    command = new PSqlDebugCommand { Kind = PSqlDebugCommandKind.StepOver };
                    break;
                case "step":
                case "s":
                    command = new PSqlDebugCommand { Kind = PSqlDebugCommandKind.StepInto };
                    break;
                case "finish":
                    command = new PSqlDebugCommand { Kind = PSqlDebugCommandKind.StepOut };
                    break;
                case "leave":
                    command = new PSqlDebugCommand { Kind = PSqlDebugCommandKind.LeaveLoop };
                    break;
                case "quit":
                case "q":
                    command = new PSqlDebugCommand { Kind = PSqlDebugCommandKind.Stop };
                    break;
                case "print":
                case "p":
                    command = new PSqlDebugCommand { Kind = PSqlDebugCommandKind.Evaluate, Text = rest };
                    break;
                case "where":
                case "bt":
                    command = new PSqlDebugCommand { Kind = PSqlDebugCommandKind.GetCallStack };
                    break;
                case "snapshot":
                    command = new PSqlDebugCommand { Kind = PSqlDebugCommandKind.GetSnapshot };
                    break;
                case "delete":
                    // A non-numeric or missing id is sent as a null Number rather than refused
                    // here.
                    command = new PSqlDebugCommand { Kind = PSqlDebugCommandKind.RemoveBreakpoint, Number = ParseNumber(rest) };
                    break;
                case "worker":
                    command = new PSqlDebugCommand { Kind = PSqlDebugCommandKind.SelectWorker, Number = ParseNumber(rest) };
                    break;
                case "info":
                    // Only an exact subcommand word is recognised; anything else leaves command
                    // null and ends in the unknown-command refusal.
                    switch (rest.ToLowerInvariant())
                    {
                        case "locals":
                            command = new PSqlDebugCommand { Kind = PSqlDebugCommandKind.GetScope };
                            break;
                        case "workers":
                            command = new PSqlDebugCommand { Kind = PSqlDebugCommandKind.GetWorkers };
                            break;
                        case "parallel":
                            command = new PSqlDebugCommand { Kind = PSqlDebugCommandKind.GetParallel };
                            break;
                        case "breakpoints":
                            command = new PSqlDebugCommand { Kind = PSqlDebugCommandKind.GetBreakpoints };
                            break;
                        default:
                            command = null;
                            break;
                    }
                    break;
                case "break":
                case "b":
                    // Break never fails to parse: text that is not source:line, even an empty
                    // rest, becomes a unit breakpoint named by the rest.
                    command = ParseBreak(rest);
                    break;
                case "set":
                    // ParseSet returns null when the rest has no "=" form, which turns into the
                    // unknown-command refusal below.
                    command = ParseSet(rest);
                    break;
                default:
                    command = null;
                    break;
            }

            // Help and "h" fall to the default case with a null command, so this check has to come
            // before the null check or help would be refused.
            if (verb == "help" || verb == "h")
            {
                return Ndjson
                    ? "{\"help\":\"break source:line [if condition] | break unit | delete id | continue | next | step | " +
                      "finish | leave | print expression | set name := value | where | info locals | info workers | " +
                      "info parallel | info breakpoints | worker n | snapshot | quit\"}"
                    : "break source:line [if condition], break unit, delete id, continue (c), next (n), step (s), " +
                      "finish, leave, print expression (p), set name := value, where (bt), info locals, info workers, " +
                      "info parallel, info breakpoints, worker n, snapshot, quit (q)";
            }
            if (command == null)
            {
                // The message echoes the whole trimmed line, arguments included, not only the
                // verb.
                string message = "Unknown command '" + line.Trim() + "'; type help for the commands.";
                var refusal = new PSqlDebugResponse { Succeeded = false, MessageCode = "itgendbg009", Error = message };
                return Ndjson ? PSqlDebugJson.Serialize(refusal) : message;
            }

            command.Sequence = ++sequence;
            // The answer is whatever the channel returns for the command.
            PSqlDebugResponse response = channel.Send(command);
            return Ndjson ? PSqlDebugJson.Serialize(response) : FormatText(command, response);
        }
        static long? ParseNumber(string text)
        {
            // Uses the invariant culture and integer style, which accepts a leading sign and
            // surrounding whitespace; empty, non-numeric or out-of-range text gives null.
            return long.TryParse(text, System.Globalization.NumberStyles.Integer,
                       System.Globalization.CultureInfo.InvariantCulture, out long number)
                ? number
                : (long?)null;
        }
        static PSqlDebugCommand ParseBreak(string rest)
        {
            Match match = breakAtLine.Match(rest);
            // An absent "if" clause leaves Condition null rather than empty.
            PSqlBreakpoint breakpoint = match.Success
                ? new PSqlBreakpoint
                {
                    Kind = PSqlBreakpointKind.Line,
                    Source = match.Groups["source"].Value,
                    Line = int.Parse(match.Groups["line"].Value, System.Globalization.CultureInfo.InvariantCulture),
                    Condition = match.Groups["condition"].Success ? match.Groups["condition"].Value : null,
                }
                : new PSqlBreakpoint { Kind = PSqlBreakpointKind.Unit, Unit = rest };
            return new PSqlDebugCommand { Kind = PSqlDebugCommandKind.SetBreakpoint, Breakpoint = breakpoint };
        }
        static PSqlDebugCommand ParseSet(string rest)
        {
            Match match = setValue.Match(rest);
            return match.Success
                ? new PSqlDebugCommand
                {
                    Kind = PSqlDebugCommandKind.SetValue,
                    Name = match.Groups["name"].Value,
                    Text = match.Groups["value"].Value.TrimEnd(';'),
                }
                : null;
        }
        static string FormatText(PSqlDebugCommand command, PSqlDebugResponse response)
        {
            // A refusal renders as "Refused (code): error", with the parenthesised code omitted
            // when MessageCode is null.
            if (!response.Succeeded)
            {
                return "Refused" + (response.MessageCode == null ? string.Empty : " (" + response.MessageCode + ")") + ": " + response.Error;
            }

            var text = new StringBuilder();
            switch (command.Kind)
            {
                case PSqlDebugCommandKind.Evaluate:
                    // A tabular result prints the column names joined by " | " and then one line
                    // per row; otherwise the scalar Value prints, and nothing prints when
                    // Evaluation is null.
                    if (response.Evaluation?.Rows != null)
                    {
                        text.AppendLine(string.Join(" | ", response.Evaluation.Columns ?? new System.Collections.Generic.List<string>()));
                        foreach (System.Collections.Generic.List<string> row in response.Evaluation.Rows)
                        {
                            text.AppendLine(string.Join(" | ", row));
                        }
                    }
                    else
                    {
                        text.Append(response.Evaluation?.Value);
                    }

                    break;
                case PSqlDebugCommandKind.SetValue:
                    // Echoes the assigned name with the value from the reply, not the text that
                    // was sent.
                    text.Append(command.Name).Append(" = ").Append(response.Evaluation?.Value);
                    break;
                case PSqlDebugCommandKind.GetCallStack:
                case PSqlDebugCommandKind.GetWorkers:
                    int depth = 0;
                    foreach (PSqlDebugFrameInfo frame in response.Frames ?? new System.Collections.Generic.List<PSqlDebugFrameInfo>())
                    {
                        text.AppendLine(FormattableString.Invariant($"#{depth++}  {frame.Location?.Unit}, line {frame.Location?.Line}{(frame.Location?.Pass > 0 ? $", iteration {frame.Location.Pass}" : string.Empty)}{(frame.Worker > 0 ? $", worker {frame.Worker}" : string.Empty)}{(frame.State == null ? string.Empty : " (" + frame.State + ")")}"));
                    }

                    break;
                case PSqlDebugCommandKind.GetParallel:
                    foreach (PSqlDebugWorkerLane worker in response.Parallel ?? new System.Collections.Generic.List<PSqlDebugWorkerLane>())
                    {
                        // An empty pass list counts as slowest 0, because Max throws on an empty
                        // sequence; F0 rounds, so 12.6 ms prints as 13.
                        int failures = worker.Passes.Count(pass => pass.Failed);
                        double slowest = worker.Passes.Count == 0 ? 0 : worker.Passes.Max(pass => pass.ElapsedMs);
                        text.AppendLine(FormattableString.Invariant($"worker {worker.Worker} ({worker.State}) {worker.Unit}{(worker.Location == null ? string.Empty : $", line {worker.Location.Line}")}: {worker.Passes.Count} passes, {failures} failed, slowest {slowest:F0} ms"));
                    }

                    break;
                case PSqlDebugCommandKind.GetScope:
                    foreach (PSqlDebugValue value in response.Values ?? new System.Collections.Generic.List<PSqlDebugValue>())
                    {
                        // The group is left-padded to ten columns, and changed values append their
                        // previous value.
                        text.AppendLine($"{value.Group,-10} {value.Name} {value.Type} = {value.Value}{(value.Changed ? " (was " + value.Previous + ")" : string.Empty)}");
                    }

                    break;
                case PSqlDebugCommandKind.GetBreakpoints:
                case PSqlDebugCommandKind.SetBreakpoint:
                    foreach (PSqlBreakpoint breakpoint in response.Breakpoints ?? new System.Collections.Generic.List<PSqlBreakpoint>())
                    {
                        // A unit breakpoint shows its unit and a line breakpoint shows
                        // source:line; bound ones list the lines they bound to, pending ones give
                        // the reason.
                        text.AppendLine(FormattableString.Invariant($"Breakpoint {breakpoint.Id} at {(breakpoint.Kind == PSqlBreakpointKind.Unit ? breakpoint.Unit : $"{breakpoint.Source}:{breakpoint.Line}")}{(breakpoint.Condition == null ? string.Empty : " if " + breakpoint.Condition)}: {(breakpoint.Bound ? "bound to line " + string.Join(", ", breakpoint.BoundLines) : "pending; " + breakpoint.PendingReason)}, hit {breakpoint.Hits} times."));
                    }

                    break;
                case PSqlDebugCommandKind.GetSnapshot:
                    text.Append(response.Snapshot);
                    break;
                default:
                    // Commands with no body to show, such as continue, step or delete, answer
                    // "OK".
                    text.Append("OK");
                    break;
            }

            // Trimming removes the newline left by the final AppendLine.
            return text.ToString()
                .TrimEnd();
        }
    }
}
