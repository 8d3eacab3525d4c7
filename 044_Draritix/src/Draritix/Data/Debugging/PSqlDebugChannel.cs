/*
 * Turns JSON commands into calls on a PSQL debugger session and turns the results back into JSON
 * responses. SendJson parses the command and hands it to Send. Send picks the session call by the
 * command's kind, fills the matching response fields, and turns any exception into a failed
 * response instead of letting it out. Events come back by a separate path: the driver pulls them
 * with TakeEventJson, not as part of any response. The owning global state is passed only to the
 * session calls that need it, RunToCursor and SetBreakpoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Sql.V1;
using Draritix.Sql.V1.Debugging;

namespace Draritix.Data.Debugging
{
    /// <summary>
    /// Performs the JSON contract of the debugging of PSQL: the commands and the answers of
    /// <see cref="PSqlDebugCommand"/> and <see cref="PSqlDebugResponse"/> against a session of the
    /// PSQL debugger.
    /// </summary>
    /// <remarks>
    /// A driver sends the commands to the session by <see cref="SendJson"/> and collects the
    /// events one by one by <see cref="TakeEventJson"/>.
    /// </remarks>
    public sealed class PSqlDebugChannel
    {
        /// <summary>
        /// Passed through to the session only for RunToCursor and SetBreakpoint; the other commands
        /// run without it.
        /// </summary>
        private readonly GlobalState owner;

        /// <summary>
        /// The session to perform the commands against.
        /// </summary>
        public PSqlDebugSession Session { get; }

        /// <summary>
        /// The way the snapshot of the session is written when a snapshot is requested.
        /// </summary>
        public Func<PSqlDebugSession, string> SnapshotWriter { get; set; } = (c) => c.GetSnapshotJson();

        /// <summary>
        /// Initializes the channel against the session of the debugger of PSQL for the global
        /// state <paramref name="owner"/>.
        /// </summary>
        public PSqlDebugChannel(GlobalState owner, PSqlDebugSession session)
        {
            this.owner = owner;
            Session = session;
        }

        /// <summary>
        /// Performs the <see cref="PSqlDebugCommand"/> sent as JSON and answers with the
        /// <see cref="PSqlDebugResponse"/> as JSON. A command which is no valid JSON of the contract
        /// is answered with <c>succeeded</c> equal to <c>false</c>.
        /// </summary>
        public string SendJson(string commandJson)
        {
            PSqlDebugCommand command;

            try
            {
                // If parsing fails there is no command to read a Sequence from, so the error
                // response below carries none.
                command = PSqlDebugJson.Deserialize<PSqlDebugCommand>(commandJson);
            }
            catch (Exception exception)
            {
                return PSqlDebugJson.Serialize(new PSqlDebugResponse
                {
                    Succeeded   = false,
                    MessageCode = "itgendbg009",
                    Error       = "The command is no valid JSON of the contract: " + exception.Message
                });
            }

            // Send reports session failures inside the response instead of throwing, so a command
            // that parsed still gets a JSON answer when the session fails.
            return PSqlDebugJson.Serialize(Send(command));
        }

        /// <summary>
        /// Takes the next <see cref="PSqlDebugEvent"/> as JSON, or <c>null</c> when no event came in
        /// within the <paramref name="timeout"/>.
        /// </summary>
        public string TakeEventJson(TimeSpan timeout)
        {
            PSqlDebugEvent eventReceived;

            // Waits up to the timeout for one queued event; a null result only means nothing
            // arrived in time, so the driver can poll again.
            return Session.TryTakeEvent(out eventReceived, timeout)
                ? PSqlDebugJson.Serialize(eventReceived)
                : null;
        }

        /// <summary>
        /// Performs the <paramref name="command"/> and answers with the response to it.
        /// </summary>
        public PSqlDebugResponse Send(PSqlDebugCommand command)
        {
            PSqlDebugSession session  = Session;
            // The Sequence is echoed so the driver can match the response to its command.
            // Succeeded starts true, so commands with no result of their own, such as Continue or
            // Stop, succeed unless they throw.
            PSqlDebugResponse response = new PSqlDebugResponse { Sequence = command.Sequence, Succeeded = true };

            try
            {
                switch (command.Kind)
                {
                    case PSqlDebugCommandKind.Continue:
                        session.Continue();
                        break;
                    case PSqlDebugCommandKind.Pause:
                        session.Pause();
                        break;
                    case PSqlDebugCommandKind.StepInto:
                        session.StepInto();
                        break;
                    case PSqlDebugCommandKind.StepOver:
                        session.StepOver();
                        break;
                    case PSqlDebugCommandKind.StepOut:
                        session.StepOut();
                        break;
                    case PSqlDebugCommandKind.LeaveLoop:
                        session.LeaveLoop();
                        break;
                    case PSqlDebugCommandKind.RunToCursor:
                        // A missing Number becomes 0.
                        session.RunToCursor(owner, command.Name, (int) (command.Number ?? 0));
                        break;
                    case PSqlDebugCommandKind.Stop:
                        session.Stop();
                        break;

                    case PSqlDebugCommandKind.SetBreakpoint:
                        // Required throws when the breakpoint is missing, and the catch below
                        // turns that into a failed response with code itgendbg009.
                        response.Breakpoints = new List<PSqlBreakpoint>
                        {
                            session.SetBreakpoint(owner, Required(command.Breakpoint, "Breakpoint"))
                        };
                        break;
                    case PSqlDebugCommandKind.RemoveBreakpoint:
                        // When this returns false and no error has been set, the fallback after
                        // the switch writes a generic "was not carried out" message.
                        response.Succeeded = session.RemoveBreakpoint((int) (command.Number ?? 0));
                        break;
                    case PSqlDebugCommandKind.GetBreakpoints:
                        response.Breakpoints = session.GetBreakpoints().ToList();
                        break;

                    case PSqlDebugCommandKind.SetIoBreakpoint:
                        response.IoBreakpoint = session.SetIoBreakpoint(Required(command.IoBreakpoint, "IoBreakpoint"));
                        break;

                    case PSqlDebugCommandKind.SetExceptionSettings:
                        session.SetExceptionSettings(Required(command.ExceptionSettings, "ExceptionSettings"));
                        break;

                    case PSqlDebugCommandKind.SetStepFilters:
                        // A missing list is replaced by an empty one, so the command clears the
                        // step filters instead of failing.
                        session.SetStepFilters(command.StepFilters ?? new List<PSqlStepFilter>());
                        break;

                    case PSqlDebugCommandKind.SelectWorker:
                        response.Succeeded = session.SelectWorker((int) (command.Number ?? 0));
                        break;
                    case PSqlDebugCommandKind.GetCallStack:
                        response.Frames    = session.GetCallStack().ToList();
                        break;
                    case PSqlDebugCommandKind.GetWorkers:
                        response.Frames    = session.GetWorkers().ToList();
                        break;
                    case PSqlDebugCommandKind.GetScope:
                        response.Values    = session.GetScope(
                            command.FrameId,
                            command.Confirmed).ToList();
                        break;
                    case PSqlDebugCommandKind.Evaluate:
                        response.Evaluation = session.Evaluate(command.Text ?? string.Empty, command.FrameId, command.Confirmed);
                        // The response takes its success from the evaluation, and a failed
                        // evaluation's error and code are copied over after the switch.
                        response.Succeeded  = response.Evaluation.Succeeded;
                        break;
                    case PSqlDebugCommandKind.SetValue:
                        response.Evaluation = session.SetValue(command.Name ?? string.Empty, command.Text ?? string.Empty, command.FrameId);
                        response.Succeeded  = response.Evaluation.Succeeded;
                        break;
                    case PSqlDebugCommandKind.ReadValue:
                        // Missing values default to offset 0 and a length of 65536. A null piece
                        // counts as failure.
                        response.Piece      = session.ReadValue(command.Name ?? string.Empty, command.Number ?? 0, command.Length ?? 65536L, command.FrameId);
                        response.Succeeded  = response.Piece != null;
                        break;

                    case PSqlDebugCommandKind.AddWatch:
                        response.Watches    = new List<PSqlDebugWatch> { session.AddWatch(command.Text ?? string.Empty) };
                        break;
                    case PSqlDebugCommandKind.GetWatches:
                        // The cast keeps a missing Number as null instead of turning it into 0.
                        response.Watches    = session.GetWatches(command.FrameId, (int?) command.Number).ToList();
                        break;

                    case PSqlDebugCommandKind.PauseWhenValueChanges:
                        response.Succeeded  = session.PauseWhenValueChanges(command.Name ?? string.Empty, command.FrameId);
                        break;

                    case PSqlDebugCommandKind.GetInlineValues:
                        response.InlineValues = session.GetInlineValues(command.FrameId).ToList();
                        break;

                    case PSqlDebugCommandKind.GetResourceUse:
                        response.ResourceUse  = session.GetResourceUse().ToList();
                        break;

                    case PSqlDebugCommandKind.AddLoopTable:
                        session.AddLoopTable(
                            string.IsNullOrWhiteSpace(command.Name) ? null : command.Name,
                            (int) (command.Number ?? 0),
                            (command.Text ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                                                          .Select((v) => v.Trim()).Where((v) => v.Length > 0));
                        response.LoopTables = session.GetLoopTableCopies();
                        break;
                    case PSqlDebugCommandKind.GetLoopTables:
                        response.LoopTables = session.GetLoopTableCopies();
                        break;

                    case PSqlDebugCommandKind.SetCoverage:
                        // Any non-zero Number turns coverage collection on; 0 or a missing Number
                        // turns it off.
                        session.CollectCoverage = (command.Number ?? 0) != 0;
                        break;
                    case PSqlDebugCommandKind.GetCoverage:
                        response.Coverage = session.GetCoverageLines();
                        break;

                    case PSqlDebugCommandKind.GetParallel:
                        response.Parallel       = session.GetParallel();
                        response.BetweenWorkers = session.GetBetweenWorkers();
                        break;

                    case PSqlDebugCommandKind.GetSource:
                        // An unknown unit gives a null source. This branch sets its own message,
                        // so the fallback after the switch does not apply.
                        response.Source    = session.GetSource((int) (command.Number ?? 0));
                        response.Succeeded = response.Source != null;
                        if (response.Source == null)
                        {
                            response.MessageCode = "itgendbg009";
                            response.Error       = FormattableString.Invariant($"The run knows no unit {command.Number}.");
                        }
                        break;
                    case PSqlDebugCommandKind.GetSnapshot:
                        // SnapshotWriter can be set to null; the snapshot is then null and the
                        // command fails with the generic fallback message.
                        response.Snapshot  = SnapshotWriter?.Invoke(session);
                        response.Succeeded = response.Snapshot != null;
                        break;

                    default:
                        // Reached for any kind not handled above.
                        response.Succeeded   = false;
                        response.MessageCode = "itgendbg009";
                        response.Error       = $"The command '{command.Kind}' is unknown.";
                        break;
                }
            }
            catch (Exception exception)
            {
                response.Succeeded   = false;
                // A ValidationException keeps its own message code; every other exception is
                // reported with itgendbg009.
                response.MessageCode = (exception as ValidationException)?.MessageCode ?? "itgendbg009";
                response.Error       = exception.Message;
            }

            // Fills in an error for a failure that has none. The evaluation's error is used if
            // there is one, otherwise a generic text. For example, a RemoveBreakpoint returning
            // false gets "The command 'RemoveBreakpoint' was not carried out." The ??= never
            // replaces a message code that is already set.
            if (!response.Succeeded && response.Error == null)
            {
                response.Error       = response.Evaluation?.Error
                                    ?? $"The command '{command.Kind}' was not carried out.";
                response.MessageCode ??= response.Evaluation?.MessageCode;
            }

            return response;
        }

        /// <summary>
        /// Throws an ArgumentException named after the missing member. Because it is only called
        /// inside Send's try, the throw becomes a failed response rather than escaping the channel.
        /// </summary>
        private static T Required<T>(T value, string name) where T : class
            => value ?? throw new ArgumentException("The command lacks '" + name + "'.", name);
    }
}
