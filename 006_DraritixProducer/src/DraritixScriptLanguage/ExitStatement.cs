namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `exit [&lt;integer_value&gt;]`: stop the Producer information flow, optionally
/// specifying an integer exit code. See the Producer reference guide for this command.
/// </summary>
public sealed class ExitStatement : LocalStatement
{
	private readonly string _exitCodeUnexpanded;

	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	/// <param name="exitCodeUnexpanded">Integer exit code as an unexpanded bare token; nullable
	/// when not specified.</param>
	public ExitStatement(
		int line,
		int column,
		string exitCodeUnexpanded): base(line, column)
	{
		// Kept as a bare token rather than parsed to int, so an exit code that is a variable or
		// out of int range is only checked when it is expanded at run time.
		_exitCodeUnexpanded = exitCodeUnexpanded;
	}

	/// <summary>
	/// Integer exit code as an unexpanded bare token; `null` when not used.
	/// </summary>
	public string ExitCodeUnexpanded
	{
		get { return _exitCodeUnexpanded; }
	}
}
