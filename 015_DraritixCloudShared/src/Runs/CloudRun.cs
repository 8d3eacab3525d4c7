using Draritix.Basics;

namespace Draritix.Cloud.Shared.Runs;

/// <summary>
/// A run: the resumable execution of at least one PSQL statement, possibly a stack of them.
/// </summary>
/// <remarks>
/// The run is independent of any HTTP interaction. The HTTP requests merely attach to the run: they read its
/// events, submit commands and observe its state.
/// </remarks>
public sealed class CloudRun : IDisposable
{
	/// <summary>
	/// Tag under which the identification of a run is registered in the <see cref="ExecutionOptions"/>.
	/// </summary>
	public const string EXECUTION_OPTIONS_TAG = "Draritix.Cloud.Shared.Runs.CloudRun";

	private readonly TimeProvider _timeProvider;
	private readonly GlobalState _globalState;
	private readonly ExecutionOptions _executionOptions;
	private readonly object _lock = new();
	private readonly CancellationTokenSource _cancellationTokenSource = new();
	/// <summary>
	/// Continuations run asynchronously so that code awaiting Completion does not run inline on the
	/// run's thread inside End.
	/// </summary>
	private readonly TaskCompletionSource _completionSource = new(TaskCreationOptions.RunContinuationsAsynchronously);

	/// <summary>
	/// A run starts as Running; only End moves it to an end-state, and HasEnded reads any other
	/// state as ended.
	/// </summary>
	private CloudRunState _state = CloudRunState.Running;
	private CloudRunCancelReason _cancelReason;
	private bool _cancelRequested;
	private DateTime? _startedUtc;
	private DateTime? _endedUtc;
	private DateTime _lastClientContactUtc;
	private Exception? _runError;
	private object? _hostData;
	private bool _disposed;

	/// <summary>
	/// Identification of the run.
	/// </summary>
	private readonly Guid _id;

	/// <summary>
	/// Kind of the run.
	/// </summary>
	private readonly CloudRunKind _kind;

	/// <summary>
	/// Technical identification of the PSQL-session which started the run.
	/// </summary>
	private readonly string? _ownerSessionId;

	/// <summary>
	/// Scope in which the statements execute.
	/// </summary>
	private readonly string _scope;

	/// <summary>
	/// Database in which the PSQL-session resides.
	/// </summary>
	private readonly long _databaseId;

	/// <summary>
	/// Determines whether the statements following a failing statement are still executed.
	/// </summary>
	private readonly bool _continueAfterFailure;

	/// <summary>
	/// Time after which a run which is still held is abandoned.
	/// </summary>
	private readonly TimeSpan? _abandonAfter;

	/// <summary>
	/// Moment the run was constituted, according of <see cref="TimeProvider"/>.
	/// </summary>
	private readonly DateTime _createdUtc;

	/// <summary>
	/// Statements of the run, in the order they are to be executed.
	/// </summary>
	private readonly IReadOnlyList<CloudRunStatement> _statements;

	/// <summary>
	/// Events of the run.
	/// </summary>
	private readonly CloudRunEventLog _eventLog;

	/// <summary>
	/// Clock of the execution of the run.
	/// </summary>
	private readonly CloudRunExecutionClock _executionClock;

	internal CloudRun(GlobalState globalState, ExecutionOptions executionOptions, TimeProvider timeProvider, CloudRunStartSpecification startSpecification)
	{
		_globalState = globalState;
		_executionOptions = executionOptions;
		_timeProvider = timeProvider;

		_id = Guid.NewGuid();
		_kind = startSpecification.Kind;
		_ownerSessionId = startSpecification.OwnerSessionId;
		_scope = startSpecification.Scope;
		_databaseId = startSpecification.DatabaseId;
		_continueAfterFailure = startSpecification.ContinueAfterFailure;
		_abandonAfter = startSpecification.AbandonAfter;
		// Last contact starts at creation, so a run no client ever touched is judged idle from the
		// moment it was constituted.
		_createdUtc = timeProvider.GetUtcNow().UtcDateTime;
		_lastClientContactUtc = _createdUtc;

		// Ordinals start at one: the statement at index 0 gets ordinal 1, and GetStatement(1)
		// returns it again.
		_statements = startSpecification.Statements
			.Select((statement, ordinalMinusOne) => new CloudRunStatement(ordinalMinusOne + 1, Guid.NewGuid(), statement.Text, statement.StartLineNumber, statement.StartColumnNumber))
			.ToArray();

		// The event log is bounded by the counts passed here, 10000 and 4000000.
		_eventLog = new CloudRunEventLog(timeProvider, 10000, 4000000L);
		// When the execution limit is reached the clock calls OnExecutionLimitReached, which
		// cancels with reason TimeLimit.
		_executionClock = new CloudRunExecutionClock(timeProvider, startSpecification.ExecutionLimit, OnExecutionLimitReached);
	}

	/// <summary>
	/// Identification of the run.
	/// </summary>
	public Guid Id => _id;

	/// <summary>
	/// Kind of the run.
	/// </summary>
	public CloudRunKind Kind => _kind;

	/// <summary>
	/// Technical identification of the session which started the run.
	/// </summary>
	public string? OwnerSessionId => _ownerSessionId;

	/// <summary>
	/// Scope in which the statements execute.
	/// </summary>
	public string Scope => _scope;

	/// <summary>
	/// Database in which the session of the run resides.
	/// </summary>
	public long DatabaseId => _databaseId;

	/// <summary>
	/// Determines whether the statements following a failing statement are still executed.
	/// </summary>
	public bool ContinueAfterFailure => _continueAfterFailure;

	/// <summary>
	/// Time after which a run which is still held is abandoned.
	/// </summary>
	public TimeSpan? AbandonAfter => _abandonAfter;

	/// <summary>
	/// Moment the run was constituted, as UTC.
	/// </summary>
	public DateTime CreatedUtc => _createdUtc;

	/// <summary>
	/// Statements of the run, in the order they are to be executed.
	/// </summary>
	public IReadOnlyList<CloudRunStatement> Statements => _statements;

	/// <summary>
	/// Events of the run.
	/// </summary>
	public CloudRunEventLog Events => _eventLog;

	/// <summary>
	/// Clock of the execution of the run.
	/// </summary>
	public CloudRunExecutionClock Clock => _executionClock;

	/// <summary>
	/// Token the host of the run has to observe; cancelled as soon a cancel of the run is requested.
	/// </summary>
	public CancellationToken CancellationToken => _cancellationTokenSource.Token;

	/// <summary>
	/// Task which completes as soon as the run has ended.
	/// </summary>
	public Task Completion => _completionSource.Task;

	/// <summary>
	/// State of the run.
	/// </summary>
	public CloudRunState State
	{
		get
		{
			lock (_lock)
			{
				return _state;
			}
		}
	}

	/// <summary>
	/// Determines whether the run has ended.
	/// </summary>
	public bool HasEnded => State != CloudRunState.Running;

	/// <summary>
	/// Determines whether a cancel of the run has been requested.
	/// </summary>
	public bool IsCancelRequested
	{
		get
		{
			lock (_lock)
			{
				return _cancelRequested;
			}
		}
	}

	/// <summary>
	/// Reason of the cancel, provided <see cref="IsCancelRequested"/>.
	/// </summary>
	public CloudRunCancelReason CancelReason
	{
		get
		{
			lock (_lock)
			{
				return _cancelReason;
			}
		}
	}

	/// <summary>
	/// Moment the run was started, as UTC; provided.
	/// </summary>
	public DateTime? StartedUtc
	{
		get
		{
			lock (_lock)
			{
				return _startedUtc;
			}
		}
	}

	/// <summary>
	/// Moment the run ended, as UTC; provided.
	/// </summary>
	public DateTime? EndedUtc
	{
		get
		{
			lock (_lock)
			{
				return _endedUtc;
			}
		}
	}

	/// <summary>
	/// Moment of the last registered contact with the run, as UTC.
	/// </summary>
	public DateTime LastClientContactUtc
	{
		get
		{
			lock (_lock)
			{
				return _lastClientContactUtc;
			}
		}
	}

	/// <summary>
	/// Failure of the run as a whole; provided. A failure of a statement is not a failure of the run; the run
	/// records which statement failed in the events.
	/// </summary>
	public Exception? RunError
	{
		get
		{
			lock (_lock)
			{
				return _runError;
			}
		}
	}

	/// <summary>
	/// Data of the host of the run.
	/// </summary>
	public object? HostData
	{
		get
		{
			lock (_lock)
			{
				return _hostData;
			}
		}
		set
		{
			lock (_lock)
			{
				_hostData = value;
			}
		}
	}

	/// <summary>
	/// Returns the identification of the run registered in the <paramref name="executionOptions"/>.
	/// </summary>
	public static Guid? GetRunId(ExecutionOptions? executionOptions)
	{
		if (executionOptions is not null &&
		    executionOptions.TryGetData(EXECUTION_OPTIONS_TAG, out object? data) &&
		    data is Guid runId)
		{
			return runId;
		}

		return null;
	}

	/// <summary>
	/// Determines whether the run is owned by the PSQL-session and scope identified.
	/// </summary>
	public bool IsOwnedBy(string? sessionId, string? scope)
	{
		// An owner session that is null or empty never matches, so a run without an owner is owned
		// by no one; the scope must also match, where two null scopes compare equal.
		return
			!string.IsNullOrEmpty(_ownerSessionId) &&
			!string.IsNullOrEmpty(sessionId) &&
			string.Equals(_ownerSessionId, sessionId, StringComparison.Ordinal) &&
			string.Equals(_scope, scope, StringComparison.Ordinal);
	}

	/// <summary>
	/// Registers contact with the run.
	/// </summary>
	public void Touch()
	{
		DateTime utcNow = _timeProvider.GetUtcNow().UtcDateTime;

		lock (_lock)
		{
			_lastClientContactUtc = utcNow;
		}
	}

	/// <summary>
	/// Returns the statement with the ordinal of the sequence, as starting at one; or <c>null</c> when the run has
	/// no such statement.
	/// </summary>
	public CloudRunStatement? GetStatement(int ordinal)
	{
		// Out-of-range ordinals, including zero and negatives, give null rather than throwing.
		if (ordinal < 1 || ordinal > _statements.Count)
		{
			return null;
		}

		return _statements[ordinal - 1];
	}

	/// <summary>
	/// Statement currently being executed; or <c>null</c> when no statement is being executed.
	/// </summary>
	public CloudRunStatement? CurrentStatement => _statements.FirstOrDefault(statement => statement.State == CloudRunStatementState.Running);

	/// <summary>
	/// Requests cancel of the run.
	/// </summary>
	/// <returns>
	/// <c>true</c> when a cancel has been requested by this call; <c>false</c> when the run was already cancelled,
	/// has ended or was disposed.
	/// </returns>
	public bool RequestCancel(CloudRunCancelReason reason)
	{
		lock (_lock)
		{
			// Only the first request counts: its reason is kept, and later requests, including a
			// time limit reached after a manual cancel, return false and leave the reason
			// unchanged.
			if (_state != CloudRunState.Running || _cancelRequested || _disposed)
			{
				return false;
			}

			_cancelRequested = true;
			_cancelReason = reason;
		}

		// Tracing, the event and cancelling the token happen outside the lock, so callbacks on the
		// token never run while the lock is held.
		DraritixTrace.WriteLine(_globalState, _executionOptions, $"Cancel of run {Id} requested: {reason}.", "itgencrr006", LoggingLevel.Info, null, Id.ToString());

		Events.Append(CloudRunEventKind.CancelRequested, message: reason.ToString());

		// Dispose can race with this call and dispose the source after the check above, so
		// ObjectDisposedException is swallowed.
		try
		{
			_cancellationTokenSource.Cancel();
		}
		catch (ObjectDisposedException)
		{
		}
		catch (AggregateException ex)
		{
			// A callback registered on the token does not get to break the cancelling of the run.
			DraritixTrace.WriteLine(_globalState, _executionOptions, $"Ignore failure of a callback while cancelling run {Id}; the run is cancelled nevertheless: {ex.ToStringWithData(_globalState, _executionOptions)}", "itgencrr009", LoggingLevel.Warning, null, Id.ToString(), null, null, LoggingTags.ExceptionHandlingTags);
		}

		return true;
	}

	/// <summary>
	/// Holds the clock of the execution of the run with the human in the loop.
	/// </summary>
	/// <returns>
	/// <c>true</c> when the clock was started and has been held now; <c>false</c> when the run was not clocked or
	/// was already held.
	/// </returns>
	public bool Hold()
	{
		// The event is appended only when the clock actually changed state, so repeated holds
		// produce a single Held event.
		if (!Clock.Hold())
		{
			return false;
		}

		Events.Append(CloudRunEventKind.Held, elapsedMilliseconds: Clock.Executed.TotalMilliseconds);
		return true;
	}

	/// <summary>
	/// Resumes the clock of the execution of the run, after a hold.
	/// </summary>
	/// <returns>
	/// <c>true</c> when the clock was resumed; <c>false</c> when the run was not held.
	/// </returns>
	public bool Resume()
	{
		if (!Clock.Resume())
		{
			return false;
		}

		Events.Append(CloudRunEventKind.Resumed, elapsedMilliseconds: Clock.Executed.TotalMilliseconds);
		return true;
	}

	/// <summary>
	/// Marks that the statement has started.
	/// </summary>
	public void BeginStatement(CloudRunStatement statement)
	{
		statement.MarkStarted(_timeProvider.GetUtcNow().UtcDateTime);
		Events.Append(CloudRunEventKind.StatementStarted, statement.Ordinal, state: CloudRunStatementState.Running);
	}

	/// <summary>
	/// Marks that the statement has ended with the end-state <paramref name="endState"/>.
	/// </summary>
	public void EndStatement(CloudRunStatement statement, CloudRunStatementState endState, long? rowCount, object? result, Exception? error)
	{
		DateTime endedUtc = _timeProvider.GetUtcNow().UtcDateTime;

		statement.MarkEnded(endedUtc, endState, rowCount, result, error);

		// Elapsed time is omitted when the statement never recorded a start, for example 1500 ms
		// for a start at 10:00:00.000 and an end at 10:00:01.500.
		double? elapsedMilliseconds = statement.StartedUtc.HasValue ? (endedUtc - statement.StartedUtc.Value).TotalMilliseconds : null;

		Events.Append(
			CloudRunEventKind.StatementEnded,
			statement.Ordinal,
			message: error?.Message,
			state: endState,
			rowCount: rowCount,
			elapsedMilliseconds: elapsedMilliseconds,
			messageCode: error is not null ? error.GetMessageCode(_globalState, _executionOptions, "itgencrr018") : null);
	}

	/// <summary>
	/// Adds non-tabular output to the statement, defaulting to the statement which is currently being executed.
	/// </summary>
	/// <returns>
	/// <c>true</c> when there was a statement to which the output belonged.
	/// </returns>
	public bool WriteOutput(CloudRunStatement? statement, string text, bool newLine)
	{
		// With no explicit statement the output goes to the first statement in Running state;
		// output arriving between statements is dropped and reported with false.
		CloudRunStatement? target = statement ?? CurrentStatement;

		if (target is null)
		{
			return false;
		}

		target.AddOutput(text, newLine);

		Events.Append(CloudRunEventKind.Output, target.Ordinal, message: text, newLine: newLine);
		return true;
	}

	/// <summary>
	/// Determines the end-state of a statement which failed: cancelled, out of time or failed.
	/// </summary>
	public CloudRunStatementState ClassifyFailure(Exception ex)
	{
		if (ex is OperationCanceledException || ErrorConstants.IsCancellationException(_globalState, _executionOptions, ex))
		{
			// A cancellation exception counts as a cancel only when this run's token was
			// cancelled; otherwise it is classed as Failed.
			if (CancellationToken.IsCancellationRequested)
			{
				return CancelReason == CloudRunCancelReason.TimeLimit ? CloudRunStatementState.TimedOut : CloudRunStatementState.Cancelled;
			}
		}

		return CloudRunStatementState.Failed;
	}

	/// <summary>
	/// Starts the run on a background thread of its own, so the HTTP call which requests it never has to be awaited;
	/// the execution context of the caller does not flow to that thread.
	/// </summary>
	internal void Start(Action<CloudRun> body, Action<CloudRun> cleanup)
	{
		// RunStarted is appended on the caller's thread before the thread exists, so it always
		// comes before any event the body appends.
		Events.Append(CloudRunEventKind.RunStarted, runState: CloudRunState.Running);

		Thread thread = new(() => StartCore(body, cleanup))
		{
			IsBackground = true,
			Name = $"Draritix Cloud run {Id}"
		};

		// SuppressFlow throws when flow is already suppressed, hence the separate path.
		if (ExecutionContext.IsFlowSuppressed())
		{
			thread.Start();
			return;
		}

		using (ExecutionContext.SuppressFlow())
		{
			thread.Start();
		}
	}

	private void StartCore(Action<CloudRun> body, Action<CloudRun> cleanup)
	{
		lock (_lock)
		{
			_startedUtc = _timeProvider.GetUtcNow().UtcDateTime;
		}

		DraritixTrace.WriteLine(_globalState, _executionOptions, $"Start run {Id} of kind {Kind} with {_statements.Count:N0} statements in scope '{Scope}'.", "itgencrr004", LoggingLevel.Info, null, Id.ToString(), null, _statements.Count);

		// The clock starts only on the run's own thread, so time spent waiting for the thread to
		// be scheduled is not counted.
		_executionClock.Start();

		try
		{
			body(this);
		}
		catch (Exception ex)
		{
			lock (_lock)
			{
				_runError = ex;
			}

			DraritixTrace.WriteLine(_globalState, _executionOptions, $"Run {Id} ended on a failure of its host: {ex.ToStringWithData(_globalState, _executionOptions)}", "itgencrr007", LoggingLevel.Error, null, Id.ToString(), null, null, LoggingTags.ExceptionHandlingTags);
		}
		finally
		{
			// The run always ends, whatever the host did.
			End(cleanup);
		}
	}

	/// <summary>
	/// Ends the run: stops the clock, closes the statements still open, records the end, completes the events and
	/// releases what the run held.
	/// </summary>
	private void End(Action<CloudRun> cleanup)
	{
		_executionClock.Stop();

		// The statement which the host was running never completed, because the host stopped. No statement which
		// remains Pending or Running is ever left behind.
		foreach (CloudRunStatement statement in _statements)
		{
			// Statements that already have an end-state are expected to stay unchanged here.
			statement.MarkAbandoned();
		}

		// The state is determined after the statements are closed, so abandoned statements count
		// in it.
		CloudRunState state = DetermineRunState();

		lock (_lock)
		{
			_state = state;
			_endedUtc = _timeProvider.GetUtcNow().UtcDateTime;
		}

		DraritixTrace.WriteLine(_globalState, _executionOptions, $"Run {Id} ended as {state} after {Clock.Executed.TotalMilliseconds:N0} ms of execution.", "itgencrr005", LoggingLevel.Info, null, Id.ToString(), Clock.Executed.TotalMilliseconds);

		Events.Append(
			CloudRunEventKind.RunEnded,
			message: RunError?.Message,
			runState: state,
			elapsedMilliseconds: Clock.Executed.TotalMilliseconds,
			messageCode: RunError is not null ? RunError.GetMessageCode(_globalState, _executionOptions, "itgencrr019") : null);

		// Events are completed before cleanup and before Completion, so readers see RunEnded as
		// the last event.
		Events.Complete();

		try
		{
			cleanup?.Invoke(this);
		}
		catch (Exception ex)
		{
			// The run has ended already. Not releasing the executor must not turn a run which ended into a run which
			// is said to have failed.
			DraritixTrace.WriteLine(_globalState, _executionOptions, $"Ignore failure while releasing what run {Id} held; the run has ended nevertheless: {ex.ToStringWithData(_globalState, _executionOptions)}", "itgencrr008", LoggingLevel.Warning, null, Id.ToString(), null, null, LoggingTags.ExceptionHandlingTags);
		}

		// Completion is set last, after cleanup, so awaiting Completion also means the cleanup has
		// run.
		_completionSource.TrySetResult();
	}

	private CloudRunState DetermineRunState()
	{
		// A run with no statements and no run error counts as Succeeded, since All holds for an
		// empty list.
		if (_statements.All(statement => statement.State == CloudRunStatementState.Succeeded) && RunError is null)
		{
			return CloudRunState.Succeeded;
		}

		// Running out of time takes precedence over any other cancel.
		if (_statements.Any(statement => statement.State == CloudRunStatementState.TimedOut) ||
		    (IsCancelRequested && CancelReason == CloudRunCancelReason.TimeLimit))
		{
			return CloudRunState.TimedOut;
		}

		// A requested cancel makes the run Cancelled even when every statement failed on its own.
		if (_statements.Any(statement => statement.State == CloudRunStatementState.Cancelled) || IsCancelRequested)
		{
			return CloudRunState.Cancelled;
		}

		return CloudRunState.Failed;
	}

	/// <summary>
	/// Cancels the run when it ran out of the time granted.
	/// </summary>
	private void OnExecutionLimitReached()
	{
		RequestCancel(CloudRunCancelReason.TimeLimit);
	}

	public void Dispose()
	{
		lock (_lock)
		{
			if (_disposed)
			{
				return;
			}

			_disposed = true;
		}

		// Completion is not touched here; disposing a run that has not ended leaves Completion
		// pending.
		_executionClock.Dispose();
		_cancellationTokenSource.Dispose();
	}
}
