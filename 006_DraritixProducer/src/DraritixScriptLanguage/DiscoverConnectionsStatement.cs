namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `discover connections`: discover the connections available to the current
/// session context. See the Producer reference guide for this command.
/// </summary>
public sealed class DiscoverConnectionsStatement : LocalStatement
{
	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	public DiscoverConnectionsStatement(
		int line,
		int column): base(line, column)
	{
	}
}
