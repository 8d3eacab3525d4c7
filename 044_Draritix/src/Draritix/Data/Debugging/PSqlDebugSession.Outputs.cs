using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

using Draritix.Basics;
using Draritix.Sql;

using Draritix.Sql.V1.Debugging;

namespace Draritix.Data.Debugging;

public sealed partial class PSqlDebugSession
{
	private void PauseHere(
		GlobalState owner,
		PSqlDebugFrame frame,
		PSqlStepPoint stepPoint,
		SqlExecutionStep? sqlExecutionStep,
		PSqlDebugPauseReason reason,
		string message,
		Action<PSqlDebugEvent> fill,
		bool secondary = false)
	{
		PSqlDebugLocation location =
			GetLocation(frame, stepPoint);

		if (BatchMode)
		{
			// No console to ask. Save the state and carry on (coverage, trace and journal go on
			// recording). A raised exception still under investigation is set aside: reported afterwards.

			if (secondary || reason == PSqlDebugPauseReason.Breakpoint)
			{// Nobody released the workers of the script.
				return;
			}

			string snapshot = WriteSnapshot(frame, stepPoint, reason, message, pausingException?.Exception, pausingException?.Handler);
			SnapshotWritten?.Invoke(snapshot);

			RaiseEvent(
				PSqlDebugEventKind.Paused,
				location,
				reason,
				message,
				e =>
				{
					e.OutputKind = "snapshot";
					location.Worker = frame.Worker;
					fill?.Invoke(e);
				});

			// The exception under investigation has now been written into the snapshot, so it is
			// cleared here.
			pausingException = null;

			lock (stateLock)
			{
				// The pause request is consumed by this snapshot, so the run keeps going without
				// stepping for it.
				pauseRequested = false;
				UpdateMode();
			}

			return;
		}

		PausedState state =
			new PausedState(
				owner,
				frame,
				stepPoint,
				sqlExecutionStep ?? new SqlExecutionStep(owner, frame.ExecutionOptions),
				location);

		lock (stateLock)
		{
			if (pausedThreads.Count == 0)
			{
				// The clock starts only with the first paused worker, so workers that pause at
				// overlapping times are counted once.
				pausedSinceTimestamp = Stopwatch.GetTimestamp();
			}

			pausedThreads[state.ThreadId] = state;

			// A secondary pause keeps the current selection as long as that worker is still
			// paused. A primary pause always takes the selection.
			if (!secondary || !pausedThreads.ContainsKey(selectedThreadId))
			{
				selectedThreadId = state.ThreadId;
			}

			if (!secondary)
			{// All stop: all the workers of the script stop.
				allStop = true;
			}

			// A secondary pause ends the step only when it happens on the worker that is being
			// stepped.
			if (!secondary || frame.ManagedThreadId == stepThreadId)
			{// The statement being stepped stopped: the step is over.
				stepKind = StepKind.None;
				stepFrame = null;
				stepLoop = null;
			}

			UpdateMode();
		}

		OnPausing(state, reason);
		RememberPause(reason, message);

		RaiseEvent(
			PSqlDebugEventKind.Paused,
			location,
			reason,
			message,
			e =>
			{
				location.Worker = frame.Worker;
				e.AllStop = !secondary;

				fill?.Invoke(e);
			});

		WaitWhilePaused(owner, frame, stepPoint, state);
	}

	private void WaitWhilePaused(
		GlobalState owner,
		PSqlDebugFrame frame,
		PSqlStepPoint stepPoint,
		PausedState state)
	{
		using CancellationTokenSource linkedTokenSource =
			CancellationTokenSource.CreateLinkedTokenSource(
				frame.ExecutionOptions.CancellationToken,
				stopSource.Token);

		try
		{
			while (true)
			{
				// This blocks until a command arrives, or until the run's token or the debugger's
				// stop token is cancelled.
				Command command = state.Commands.Take(linkedTokenSource.Token);

				if (command.Kind == CommandKind.Invoke)
				{
					try
					{// Fixing or refreshing only: the execution stays paused.
						// An Invoke command runs against the paused state and then loops, so the
						// worker waits for the next command.
						command.Action?.Invoke(state);
					}
					finally
					{// Never leave the waiting caller waiting.
						command.Done.Set();
					}

					continue;
				}

				if (command.Kind == CommandKind.Stop)
				{
					lock (stateLock)
					{
						ReleasePausedThread(state);
					}

					command.Done.Set();
					throw CreateStopException(owner, frame.ExecutionOptions);
				}

				lock (stateLock)
				{
					// The worker leaves the paused set before the step is set, under the same
					// lock, so the pause clock and the step change together.
					ReleasePausedThread(state);

					switch (command.Kind)
					{
						case CommandKind.StepInto:
						{
							SetStep(StepKind.Into, frame, null);
							break;
						}
						case CommandKind.StepOver:
						{
							SetStep(StepKind.Over, frame, null);
							break;
						}
						case CommandKind.StepOut:
						{
							SetStep(StepKind.Out, frame, null);
							break;
						}
						case CommandKind.LeaveLoop:
						{
							// Up to and including the next pass of the innermost loop or the end of that loop.
							SetStep(StepKind.LeaveLoop, frame, FindInnermostLoop(stepPoint));
							break;
						}
						default:
						{// Continue.

							// Continue clears the step only when the stepping worker resumes, or
							// when no worker is still paused. Otherwise a step that another worker
							// is running stays in force.
							if (stepThreadId == frame.ManagedThreadId || pausedThreads.Count == 0)
							{
								stepKind = StepKind.None;
								stepFrame = null;
							}

							break;
						}
					}

					UpdateMode();
				}

				command.Done.Set();
				RaiseEvent(
					PSqlDebugEventKind.Resumed,
					null,
					default,
					FormattableString.Invariant($"{command.Kind} on worker {frame.Worker}."));
				return;
			}
		}
		catch (OperationCanceledException) when (stopSource.IsCancellationRequested)
		{
			lock (stateLock)
			{
				ReleasePausedThread(state);
			}

			throw CreateStopException(owner, frame.ExecutionOptions);
		}
		catch (OperationCanceledException)
		{
			lock (stateLock)
			{
				ReleasePausedThread(state);
			}

			throw;
		}
	}

	/// <summary>
	/// Releases the paused thread. When the last thread stops, the time spent stopped pauses the clock.
	/// </summary>
	private void ReleasePausedThread(
		PausedState state)
	{
		if (pausedThreads.Remove(state.ThreadId) && pausedThreads.Count == 0)
		{
			// Paused time is added only when the last paused worker resumes. For example, a first
			// pause at 100 and the last release at 160 add 60 ticks; earlier releases add nothing.
			pausedTotalTicks += Stopwatch.GetTimestamp() - pausedSinceTimestamp;
		}
	}

	private static bool IsNextStatementOfScript(
		PSqlDebugFrame frame,
		PSqlDebugFrame from)
	{
		// This is true only for another frame of the same top-level script, with both frames on
		// the main worker and neither called.
		return
			from != null &&
			!ReferenceEquals(frame, from) &&
			from.Caller == null &&
			frame.Caller == null && // Not: a called script
			frame.Worker == 0 && from.Worker == 0 && // Not: a script worker

			ReferenceEquals(frame.Unit, from.Unit) &&
			frame.Unit.Kind == PSqlDebugUnitKind.Script;
	}

	private void SetStep(
		StepKind kind,
		PSqlDebugFrame frame,
		PSqlStepPoint? loop)
	{
		stepKind = kind;
		stepThreadId = frame.ManagedThreadId;
		stepFrame = frame;
		stepLoop = loop;
	}

	/// <summary>
	/// The innermost loop around the step point being executed.
	/// </summary>
	private static PSqlStepPoint? FindInnermostLoop(
		PSqlStepPoint stepPoint)
	{
		// Starting at a pass step point returns its loop. The starting point's own PassStepPoint
		// is ignored, so a loop statement leads to the loop that encloses it. The result is null
		// outside any loop.
		for (PSqlStepPoint? candidate = stepPoint; candidate != null; candidate = candidate.Parent)
		{
			if (candidate.Kind == PSqlStepPointKind.Pass)
			{
				return candidate.Parent;
			}

			if (!ReferenceEquals(candidate, stepPoint) && candidate.PassStepPoint != null)
			{// A loop with a pass step point around the step point.
				return candidate;
			}
		}

		return null;
	}

	private void UpdateMode()
	{
		// Any feature that must see every statement forces stepping on every worker. Every place
		// that changes one of these flags calls this under stateLock.
		StepEverywhere =
			stepKind != StepKind.None ||
			pauseRequested ||
			pauseAtStartPending ||
			stopRequested ||
			allStop ||
			JournalNeedsSteps ||
			HasLoopTables ||
			collectCoverage ||
			HasDataBreakpoints;
	}

	/// <summary>
	/// The exception with which the run is stopped: caught everywhere except by the debugger.
	/// </summary>
	private ValidationException CreateStopException(
		GlobalState owner,
		ExecutionOptions executionOptions)
	{
		// The stop is recognised by its Data key, and JournalEnd recognises it by this message
		// code.
		return
			new ValidationException(
				owner,
				executionOptions,
				"itgendbg003",
				"The run was stopped in the debugger.")
			{
				Data =
				{
					[StopExceptionKey] = Run
				}
			};
	}

	private static bool IsStopException(
		Exception exception)
	{
		return exception.Data.Contains(StopExceptionKey);
	}

	/// <summary>
	/// The run is over, completed or not. The log is asked for completely before this call.
	/// </summary>
	/// <param name="exception">The exception, <see langword="null"/> on a success.</param>
	public void OnRunEnded(
		Exception? exception = null)
	{
		// Only the first call does the work. Later calls, including the one from Dispose, return
		// at once.
		if (Interlocked.Exchange(ref ended, 1) != 0)
		{
			return;
		}

		lock (stateLock)
		{
			foreach (BreakpointState binding in breakpoints.Values)
			{
				Unbind(binding);
			}

			stepKind = StepKind.None;
			pauseRequested = false;
			pauseAtStartPending = false;

			UpdateMode();
		}

		RaiseEvent(
			PSqlDebugEventKind.Ended,
			null,
			default,
			exception == null ? "The run ended." : "The run ended with an error: " + exception.Message);

		JournalEnd(exception);
		RecordingEnd();
		CoverageEnd();
	}

	/// <summary>
	/// Releases the debugger.
	/// </summary>
	public void Dispose()
	{
		OnRunEnded();

		events.CompleteAdding();
		stopSource.Dispose();
	}
	/// <summary>
	/// The open journal, <see langword="null"/> when there is none.
	/// </summary>
	public PSqlDebugJournal? Journal { get; private set; }

	/// <summary>
	/// True if the journal cannot work without every step executed: it lists the flow or the written values.
	/// </summary>
	private bool JournalNeedsSteps => Journal != null && (Journal.Level >= PSqlDebugJournalLevel.Statements || Journal.Values != PSqlDebugJournalValues.Not);

	/// <summary>
	/// Puts an open journal in service. Called once by the service end.
	/// </summary>
	public void AttachJournal(
		PSqlDebugJournal journal)
	{
		Journal = journal;

		// Without frame notifications, no call or return records would be produced.
		if (journal.Level >= PSqlDebugJournalLevel.Calls)
		{// Calls need the notification when a script, a procedure or a function is entered and left.
			NotifyFrames = true;
		}

		journal.Write(
			new JsonObject
			{
				["kind"] = "start",
				["version"] = 1,
				["product"] = ProductName,
				["level"] = journal.Level.ToString().ToLowerInvariant(),
				["values"] = journal.Values.ToString().ToLowerInvariant(),
				["personalData"] = MaskPersonalData ? "masked on a best-effort basis" : "not masked"
			},
			Run);

		lock (stateLock)
		{
			UpdateMode();
		}
	}

	private static JsonObject Where(
		PSqlDebugFrame frame,
		PSqlStepPoint stepPoint)
	{
		JsonObject where = new JsonObject();

		if (stepPoint.Unit.Source != null)
		{
			where["source"] = stepPoint.Unit.Source.Name;
		}

		where["line"] = stepPoint.SourceFirstLine;
		where["unit"] = stepPoint.Unit.Name;

		// The pass is written only when it is positive, that is, inside a loop pass.
		int pass = frame.CurrentPass;
		if (pass > 0)
		{
			where["pass"] = pass;
		}

		where["worker"] = frame.Worker;

		return where;
	}

	/// <summary>
	/// Journals one step: the statement itself and what it writes.
	/// </summary>
	private void JournalStep(
		PSqlDebugFrame frame,
		PSqlStepPoint stepPoint)
	{
		PSqlDebugJournal? journal = Journal;
		if (journal == null)
		{
			return;
		}

		// The values before the statement are read before it runs. They are compared with the
		// values after it at the next step or when the frame is left.
		if (journal.Values != PSqlDebugJournalValues.Not && frame.Row != null)
		{// What mutates the row is not seen yet, since the step is not executed.

			Dictionary<string, PSqlVariable> byName =
				new Dictionary<string, PSqlVariable>(StringComparer.OrdinalIgnoreCase);

			foreach (PSqlVariable variable in DistinctVariables(stepPoint))
			{
				byName[variable.QualifiedName] = variable;

				if (variable.Alias == null)
				{
					byName[variable.Name] = variable;
				}
			}

			// The writes of the previous statement of this frame are flushed first, because this
			// step replaces its pending entry.
			JournalPendingWrites(journal, frame, byName);

			Dictionary<string, string> before = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (string name in stepPoint.WrittenVariableNames)
			{
				if (byName.TryGetValue(name, out var variable) && variable.Index < frame.Row.Length)
				{
					before[name] = PSqlDebugValueFormatter.FormatLiteral(frame.Row[variable.Index]);
				}
			}

			lock (journalWrites)
			{
				// A frame holds at most one pending statement, and the newer one overwrites the
				// older.
				journalWrites[frame.Id] = (stepPoint, before);
			}
		}

		if (journal.Level >= PSqlDebugJournalLevel.Statements)
		{
			JsonObject step = Where(frame, stepPoint);
			step["kind"] = "step";
			step["statement"] = stepPoint.StatementKind;

			journal.Write(step, Run);
		}

		JournalStatementAsSent(frame, stepPoint);
	}

	/// <summary>
	/// Journals the writes of the statements which were not stepped (a block and the parameters of a transaction).
	/// </summary>
	private void JournalPendingWrites(
		PSqlDebugJournal journal,
		PSqlDebugFrame frame,
		Dictionary<string, PSqlVariable>? byName)
	{
		(PSqlStepPoint stepPoint, Dictionary<string, string> before) pending;

		lock (journalWrites)
		{
			if (!journalWrites.TryGetValue(frame.Id, out pending))
			{
				return;
			}
		}

		if (frame.Row == null)
		{
			return;
		}

		if (byName == null)
		{
			byName = new Dictionary<string, PSqlVariable>(StringComparer.OrdinalIgnoreCase);
			foreach (PSqlVariable variable in DistinctVariables(pending.stepPoint))
			{
				byName[variable.QualifiedName] = variable;

				if (variable.Alias == null)
				{
					byName[variable.Name] = variable;
				}
			}
		}

		foreach (string name in pending.stepPoint.WrittenVariableNames)
		{
			// At the Watched level, only watched names are journaled.
			if (journal.Values == PSqlDebugJournalValues.Watched && !journal.Watched.Contains(name))
			{
				continue;
			}

			if (!byName.TryGetValue(name, out var variable) || variable.Index >= frame.Row.Length)
			{
				continue;
			}

			string after = PSqlDebugValueFormatter.FormatLiteral(frame.Row[variable.Index]);
			pending.before.TryGetValue(name, out string? before);

			// An unchanged value is not journaled. When there was no value before, "previous" is
			// left out.
			if (after == before)
			{
				continue;
			}

			JsonObject write = Where(frame, pending.stepPoint);
			write["kind"] = "write";
			write["variable"] = DisplayName(variable);
			write["type"] = variable.FieldDefinition.DatabaseDataType;
			write["value"] = PSqlDebugMask.Mask(variable.Name, after, MaskPersonalData, out _);

			if (before != null)
			{
				write["previous"] = PSqlDebugMask.Mask(variable.Name, before, MaskPersonalData, out _);
			}

			journal.Write(write, Run);
		}
	}

	/// <summary>
	/// Journals the entering and the leaving of a script, a procedure or a function.
	/// </summary>
	private void JournalFrame(
		PSqlDebugFrame frame,
		bool entered)
	{
		// The statement IO is forgotten whether or not a journal is open.
		if (!entered)
		{
			ForgetStatementIo(frame);
		}

		PSqlDebugJournal? journal = Journal;
		if (journal == null)
		{
			return;
		}

		// Pending writes are flushed before the entry is removed, otherwise the last statement's
		// writes would be lost.
		if (!entered)
		{
			// Values written in the last statement and never journaled (a block, for example).
			if (journal.Values != PSqlDebugJournalValues.Not && frame.Row != null)
			{
				JournalPendingWrites(journal, frame, null);
			}

			lock (journalWrites)
			{
				journalWrites.Remove(frame.Id);
			}
		}

		if (journal.Level < PSqlDebugJournalLevel.Calls)
		{
			return;
		}

		JsonObject record =
			new JsonObject
			{
				["kind"] = entered ? "call" : "return",
				["unit"] = frame.Unit.Name,
				["unitKind"] = frame.Unit.Kind.ToString().ToLowerInvariant(),
				["depth"] = frame.Depth,
				["worker"] = frame.Worker
			};

		if (frame.Unit.Source != null)
		{
			record["source"] = frame.Unit.Source.Name;
		}

		journal.Write(record, Run);
	}

	/// <summary>
	/// Journals a raised exception.
	/// </summary>
	private void JournalException(
		PSqlDebugFrame frame,
		PSqlStepPoint stepPoint,
		Exception exception,
		PSqlDebugHandler? handler)
	{
		PSqlDebugJournal? journal = Journal;
		if (journal == null)
		{
			return;
		}

		JsonObject exceptionEvent = Where(frame, stepPoint);
		exceptionEvent["kind"] = "exception";
		exceptionEvent["code"] = (exception as ValidationException)?.MessageCode;
		exceptionEvent["message"] = PSqlDebugMask.MaskText(exception.Message);

		if (handler != null)
		{
			exceptionEvent["handledBy"] = handler.SourceFirstLine;
			exceptionEvent["handler"] = handler.ToString();
		}
		else
		{
			exceptionEvent["uncaught"] = true;
		}

		journal.Write(exceptionEvent, Run);
	}

	/// <summary>
	/// Journals the IO of a statement, by provider.
	/// </summary>
	private void JournalIo(
		PSqlDebugFrame frame,
		PSqlStepPoint stepPoint,
		LoggedSessionIO sessionIO)
	{
		PSqlDebugJournal? journal = Journal;
		if (journal == null)
		{
			return;
		}

		JsonObject io = Where(frame, stepPoint);
		io["kind"] = "io";
		io["container"] = sessionIO.DataContainerAlias;
		io["action"] = sessionIO.Action;

		if (!string.IsNullOrEmpty(sessionIO.Partition))
		{
			io["partition"] = sessionIO.Partition;
		}

		DescribeSent(io, sessionIO.Url);

		// A missing duration counts as 0 and is rounded to one decimal, so 12.345 becomes 12.3.
		// The bytes are received plus sent, each counting as 0 when missing.
		io["durationMs"] = Math.Round(sessionIO.DurationOnClockMs ?? 0, 1);
		io["rows"] = sessionIO.RowCount;
		io["bytes"] = (sessionIO.BytesReceived ?? 0) + (sessionIO.BytesSent ?? 0);
		io["successful"] = sessionIO.Successful;

		if (!sessionIO.Successful)
		{
			io["code"] = sessionIO.ErrorMessageCode;
		}

		journal.Write(io, Run);
	}

	private void JournalEvent(
		PSqlDebugEvent debugEvent)
	{
		PSqlDebugJournal? journal = Journal;
		if (journal == null)
		{
			return;
		}

		string? kind =
			debugEvent.Kind switch
			{
				PSqlDebugEventKind.Paused =>
					debugEvent.OutputKind == "snapshot" ? "snapshot" : "pause",

				PSqlDebugEventKind.Output =>
					debugEvent.OutputKind == "io"
						? null // Journaled by the log: the provider, the action and the duration
						: debugEvent.OutputKind == "snapshot" ? "snapshot" : "output",

				PSqlDebugEventKind.ValueChanged =>
					"change",

				PSqlDebugEventKind.Refused =>
					"refused",

				_ => null
			};

		if (kind == null)
		{
			return;
		}

		JsonObject record =
			new JsonObject
			{
				["kind"] = kind
			};

		if (debugEvent.Location != null)
		{
			if (debugEvent.Location.Source != null)
			{
				record["source"] = debugEvent.Location.Source;
			}

			record["line"] = debugEvent.Location.Line;
			record["unit"] = debugEvent.Location.Unit;

			if (debugEvent.Location.Pass > 0)
			{
				record["pass"] = debugEvent.Location.Pass;
			}

			record["worker"] = debugEvent.Location.Worker;
		}

		if (debugEvent.Reason.HasValue)
		{
			record["reason"] = debugEvent.Reason.Value.ToString().ToLowerInvariant();
		}

		if (debugEvent.Breakpoint.HasValue)
		{
			record["breakpoint"] = debugEvent.Breakpoint;
		}

		record["message"] = PSqlDebugMask.MaskText(debugEvent.Message);

		journal.Write(record, Run);
	}

	private void JournalEnd(
		Exception exception)
	{
		PSqlDebugJournal? journal = Journal;
		if (journal == null)
		{
			return;
		}

		string? code = (exception as ValidationException)?.MessageCode;

		JsonObject end =
			new JsonObject
			{
				["kind"] = "end",
				["outcome"] = exception == null ? "completed" : code == "itgendbg003" ? "stopped" : "failed",
				["changedByHand"] = IsChangedByHand
			};

		if (exception != null)
		{
			end["code"] = code;
			end["message"] = PSqlDebugMask.MaskText(exception.Message);
		}

		journal.Write(end, Run);

		journal.WaitUntilWritten(TimeSpan.FromSeconds(10)); // A consumer which vanished mid way must not hang the run.
	}
	private bool HasLoopTables =>
		loopTables.Count > 0;

	/// <summary>
	/// Opens a table over the pass steps of a loop on the given source.
	/// </summary>
	public PSqlDebugLoopTable AddLoopTable(
		string source,
		int line,
		IEnumerable<string> variables)
	{
		PSqlDebugLoopTable loopTable =
			new PSqlDebugLoopTable
			{
				Source = source,
				Line = line,
				Variables = variables.ToList()
			};

		lock (stateLock)
		{
			// Ids start at 1. Tables are only ever added here, so Count + 1 stays unique.
			loopTable.Id = loopTables.Count + 1;
			loopTables.Add(loopTable);

			NotifyFrames = true;
			UpdateMode();
		}

		return loopTable;
	}

	/// <summary>
	/// The open tables over the pass steps of loops.
	/// </summary>
	public IReadOnlyList<PSqlDebugLoopTable> GetLoopTables()
	{
		lock (stateLock)
		{
			return loopTables.ToArray();
		}
	}

	/// <summary>
	/// Copies of the open tables over the pass steps of loops.
	/// The copies are consistent while the run keeps going: a snapshot stores them while the worker runs on.
	/// </summary>
	public List<PSqlDebugLoopTable> GetLoopTableCopies()
	{
		lock (stateLock)
		{
			return
				loopTables.Select(
					t =>
						new PSqlDebugLoopTable
						{
							Id = t.Id,
							Source = t.Source,
							Line = t.Line,
							Unit = t.Unit,
							Variables = t.Variables.ToList(),
							Rows = t.Rows.Select(r => new PSqlDebugLoopRow { Pass = r.Pass, Worker = r.Worker, Values = new Dictionary<string, string>(r.Values) }).ToList(),
							RowsNotKept = t.RowsNotKept
						}).ToList();
		}
	}

	private static bool SourceMatches(
		string? wanted,
		PSqlStepPoint stepPoint)
	{
		// A null source matches any unit. A unit without a source matches only a null source.
		return wanted == null || (stepPoint.Unit.Source != null && string.Equals(stepPoint.Unit.Source.Name, wanted, StringComparison.OrdinalIgnoreCase));
	}

	private void LoopStep(
		PSqlDebugFrame frame,
		PSqlStepPoint stepPoint)
	{
		PSqlDebugLoopTable[] loopTables;

		lock (stateLock)
		{
			// The tables are copied under the lock and then walked without it, so stateLock is not
			// held while passes are read.
			loopTables = this.loopTables.ToArray();
		}

		foreach (PSqlDebugLoopTable loopTable in loopTables)
		{
			(long frameId, int tableId) open = (frame.Id, loopTable.Id);

			OpenPass? current;
			lock (openPasses)
			{
				openPasses.TryGetValue(open, out current);
			}

			// A blocked inner loop, a fetch and so on: the step is outside the loop only when the pass or the loop closes.
			bool isOfLoop =
				stepPoint.Kind == PSqlStepPointKind.Pass &&
				stepPoint.SourceFirstLine == loopTable.Line &&
				SourceMatches(loopTable.Source, stepPoint);

			// An open pass closes when a new pass of the same loop begins, or when the step falls
			// outside that loop.
			if (current != null && (isOfLoop || !current.Loop.Encloses(stepPoint)))
			{
				EndPass(frame, loopTable, current);

				lock (openPasses)
				{
					openPasses.Remove(open);
				}
			}

			if (!isOfLoop)
			{
				continue;
			}

			// The parent of a pass step point is its loop.
			if (stepPoint.Parent is not PSqlStepPoint loop)
			{
				continue;
			}

			Dictionary<string, PSqlVariable> variables =
				new Dictionary<string, PSqlVariable>(System.StringComparer.OrdinalIgnoreCase);

			foreach (PSqlVariable variable in DistinctVariables(stepPoint))
			{
				variables[variable.QualifiedName] = variable;

				if (variable.Alias == null)
				{
					variables[variable.Name] = variable;
				}
			}

			// The unit is taken from the first pass that is seen.
			loopTable.Unit ??= stepPoint.Unit.Name;

			lock (openPasses)
			{
				// The opening values keep only the fields of the loop (aliased variables). EndPass
				// reads the remainder.
				openPasses[open] =
					new OpenPass(loop, frame.CurrentPass, variables, ReadLoopValues(frame, loopTable, variables, true));
			}
		}
	}

	private void LoopFrameLeft(
		PSqlDebugFrame frame)
	{
		if (!HasLoopTables)
		{
			return;
		}

		foreach (PSqlDebugLoopTable loopTable in GetLoopTables())
		{
			(long frameId, int tableId) open = (frame.Id, loopTable.Id);

			OpenPass? current;
			lock (openPasses)
			{
				openPasses.TryGetValue(open, out current);
				// The pass is removed whether or not it exists, so a frame that has been left
				// keeps no open pass.
				openPasses.Remove(open);
			}

			if (current != null)
			{
				EndPass(frame, loopTable, current);
			}
		}
	}

	/// <summary>
	/// The column values of a pass, from the variables of the loop and the fields of the row.
	/// </summary>
	private Dictionary<string, string> ReadLoopValues(
		PSqlDebugFrame frame,
		PSqlDebugLoopTable table,
		Dictionary<string, PSqlVariable> variables,
		bool fieldsOfTheLoop)
	{
		ISparseArray? sparseArray = frame.Row;

		Dictionary<string, string> values =
			new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		foreach (string name in table.Variables)
		{
			if (sparseArray == null || !variables.TryGetValue(name, out var variable))
			{
				continue;
			}

			// Only variables whose alias presence matches fieldsOfTheLoop are read. Indexes beyond
			// the row are skipped.
			if (variable.Index >= sparseArray.Length || (variable.Alias != null) != fieldsOfTheLoop)
			{
				continue;
			}

			values[name] = PSqlDebugMask.Mask(variable.Name, PSqlDebugValueFormatter.FormatLiteral(sparseArray[variable.Index]), MaskPersonalData, out _);
		}

		return values;
	}

}
