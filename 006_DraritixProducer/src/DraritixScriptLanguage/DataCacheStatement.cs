namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `data cache`: show the local data cache for the current session context. See
/// the Producer reference guide for this command.
/// </summary>
public sealed class DataCacheStatement : LocalStatement
{
	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	public DataCacheStatement(
		int line,
		int column): base(line, column)
	{
	}
}
