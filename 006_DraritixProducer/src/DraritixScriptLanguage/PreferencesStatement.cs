namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `preferences`: open the Producer preferences dialog for the current
/// session context. See the Producer reference guide for this command.
/// </summary>
public sealed class PreferencesStatement : LocalStatement
{
	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	public PreferencesStatement(
		int line,
		int column): base(line, column)
	{
	}
}
