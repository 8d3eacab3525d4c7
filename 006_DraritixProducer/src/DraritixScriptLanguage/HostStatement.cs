namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `host &lt;command&gt; [&lt;arguments&gt;] [&lt;working_directory&gt;] [&lt;maximum_duration_ms&gt;]`:
/// execute an operating system command in the Producer's P#/bash/sh-compatible script
/// processing. See the Producer reference guide for this command.
/// </summary>
public sealed class HostStatement : LocalStatement
{
	private readonly string _commandUnexpanded;
	private readonly string _argumentsUnexpanded;
	private readonly string _workingDirectoryUnexpanded;
	private readonly string _maximumDurationMsUnexpanded;

	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	/// <param name="commandUnexpanded">Command as an unexpanded string token (mandatory);
	/// emitted verbatim into the generated code.</param>
	/// <param name="argumentsUnexpanded">Arguments as an unexpanded string token; nullable when
	/// not specified.</param>
	/// <param name="workingDirectoryUnexpanded">Working directory as an unexpanded string token;
	/// nullable when not specified.</param>
	/// <param name="maximumDurationMsUnexpanded">Maximum duration in milliseconds as an
	/// unexpanded bare token; nullable when not specified. Zero or a negative value implies to
	/// wait until the host command completes.</param>
	public HostStatement(
		int line,
		int column,
		string commandUnexpanded,
		string argumentsUnexpanded,
		string workingDirectoryUnexpanded,
		string maximumDurationMsUnexpanded): base(line, column)
	{
		// Only the command is mandatory; the other three may be null, and the constructor does not
		// check that the command is non-null.
		_commandUnexpanded = commandUnexpanded;
		_argumentsUnexpanded = argumentsUnexpanded;
		_workingDirectoryUnexpanded = workingDirectoryUnexpanded;
		// Kept as a bare token; for example 0 or -1 means wait until the command completes, while
		// 5000 caps the wait at five seconds.
		_maximumDurationMsUnexpanded = maximumDurationMsUnexpanded;
	}

	/// <summary>
	/// Command as an unexpanded string token (mandatory).
	/// </summary>
	public string CommandUnexpanded
	{
		get { return _commandUnexpanded; }
	}

	/// <summary>
	/// Arguments as an unexpanded string token; `null` when not used.
	/// </summary>
	public string ArgumentsUnexpanded
	{
		get { return _argumentsUnexpanded; }
	}

	/// <summary>
	/// Working directory as an unexpanded string token; `null` when not used.
	/// </summary>
	public string WorkingDirectoryUnexpanded
	{
		get { return _workingDirectoryUnexpanded; }
	}

	/// <summary>
	/// Maximum duration in milliseconds as an unexpanded bare token; `null` when not used.
	/// Zero or a negative value implies to wait until the host command completes.
	/// </summary>
	public string MaximumDurationMsUnexpanded
	{
		get { return _maximumDurationMsUnexpanded; }
	}
}
