using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Debugging;

namespace Draritix.Cloud.Shared.Runs;

/// <summary>
/// Debugger of a <see cref="CloudRun"/>.
/// </summary>
public sealed class CloudRunDebugger : IDisposable
{
	private readonly CloudRun _run;
	private readonly CancellationTokenRegistration _cancellation;
	/// <summary>
	/// 1 while this debugger holds the run and 0 otherwise; the exchange makes a Hold and its
	/// Resume happen exactly once each, even across threads.
	/// </summary>
	private int _holding;

	public CloudRunDebugger(GlobalState owner, CloudRun run, string sourceName, bool pauseAtStart)
	{
		_run = run;

		SourceName = sourceName;
		Session = new PSqlDebugSession(pauseAtStart) { ProductName = "Draritix Cloud" };
		Channel = new PSqlDebugChannel(owner, Session);
		Host = new PSqlDebugScriptHost(Session, sourceName, run.Statements.Select(statement => (statement.Text, statement.StartLineNumber)).ToList());

		Session.EventRaised += OnDebugEvent;

		// Stops the debug session when the run is cancelled.
		_cancellation = run.CancellationToken.Register(() => Session.Stop());
	}

	/// <summary>
	/// Name of the script of the debugger.
	/// </summary>
	public string SourceName { get; }

	/// <summary>
	/// Session of the debugger.
	/// </summary>
	public PSqlDebugSession Session { get; }

	/// <summary>
	/// Channel of the debugger, through which commands are sent.
	/// </summary>
	public PSqlDebugChannel Channel { get; }

	/// <summary>
	/// Host of the debugger, pausing the execution between statements.
	/// </summary>
	public PSqlDebugScriptHost Host { get; }

	public ExecutionOptions Begin(GlobalState owner, ExecutionOptions executionOptions)
	{
		ExecutionOptions attached = Session.Attach(owner, executionOptions);

		Host.Begin(owner, attached);
		return attached;
	}

	public void BeforeStatement(GlobalState owner, ExecutionOptions executionOptions, CloudRunStatement statement)
	{
		// The host counts statements from zero, the run from one.
		Host.BeforeStatement(owner, executionOptions, statement.Ordinal - 1);
	}

	public void End(GlobalState owner, Exception? exception)
	{
		try
		{
			Host.End(owner);
		}
		finally
		{
			// The session learns that the run ended even when ending the host throws.
			Session.OnRunEnded(exception);
		}
	}

	public PSqlDebugResponse Send(PSqlDebugCommand command) => Channel.Send(command);

	public List<PSqlDebugEvent> TakeEvents(int maximum, TimeSpan wait)
	{
		List<PSqlDebugEvent> events = [];

		// Only the first event is waited for; the rest are taken without waiting, up to the
		// maximum, so a call blocks at most for the given wait.
		if (!Session.TryTakeEvent(out PSqlDebugEvent? firstEvent, wait))
		{
			return events;
		}

		events.Add(firstEvent);

		while (events.Count < maximum && Session.TryTakeEvent(out PSqlDebugEvent? nextEvent, TimeSpan.Zero))
		{
			events.Add(nextEvent);
		}

		return events;
	}

	/// <summary>
	/// Holds the run while the debugger is paused and resumes it once the debugger continues or terminates.
	/// </summary>
	private void OnDebugEvent(PSqlDebugEvent debugEvent)
	{
		switch (debugEvent.Kind)
		{
			case PSqlDebugEventKind.Paused:
				if (Interlocked.Exchange(ref _holding, 1) == 0)
				{
					_run.Hold();
				}

				break;

			case PSqlDebugEventKind.Resumed:
			// Terminating while paused also resumes the clock, so the run is never left held.
			case PSqlDebugEventKind.Ended:
				if (Interlocked.Exchange(ref _holding, 0) == 1)
				{
					_run.Resume();
				}

				break;
		}
	}

	public void Dispose()
	{
		_cancellation.Dispose();
		Session.EventRaised -= OnDebugEvent;
	}
}
