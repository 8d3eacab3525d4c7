namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `@x`: execute the most recently executed SQL statement of the current session
/// context and report the execution time. See the Producer reference guide for this command.
/// </summary>
public sealed class ExecuteLastSqlStatement : LocalStatement
{
	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	public ExecuteLastSqlStatement(
		int line,
		int column): base(line, column)
	{
	}
}
