namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `check sql &lt;expression&gt;`: check the specified SQL for missing tables, columns
/// and missing authorization in the Producer's P#/bash/sh-compatible script processing. See the
/// Producer reference guide for this command.
/// </summary>
public sealed class CheckSqlStatement : LocalStatement
{
	private readonly string _sqlUnexpanded;

	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	/// <param name="sqlUnexpanded">SQL statement to check as an unexpanded string token; emitted
	/// verbatim into the generated code.</param>
	public CheckSqlStatement(
		int line,
		int column,
		string sqlUnexpanded): base(line, column)
	{
		// The SQL text is not parsed here; it is carried as one string token and emitted verbatim
		// for checking at run time.
		_sqlUnexpanded = sqlUnexpanded;
	}

	/// <summary>
	/// SQL statement to check as an unexpanded string token.
	/// </summary>
	public string SqlUnexpanded
	{
		get { return _sqlUnexpanded; }
	}
}
