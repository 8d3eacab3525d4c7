namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `configure license`: show the license configuration dialog. See the Producer
/// reference guide for this command.
/// </summary>
public sealed class ConfigureLicenseStatement : LocalStatement
{
	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	public ConfigureLicenseStatement(
		int line,
		int column): base(line, column)
	{
	}
}
