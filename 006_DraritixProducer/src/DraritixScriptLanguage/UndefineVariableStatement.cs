namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `undefine &lt;variable_name&gt;`: undefine a variable in the Producer's P#/bash/sh-
/// compatible script processing. See the Producer reference guide for this command.
/// </summary>
public sealed class UndefineVariableStatement : LocalStatement
{
	private readonly string _name;

	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	/// <param name="name">Variable name as written.</param>
	public UndefineVariableStatement(
		int line,
		int column,
		string name): base(line, column)
	{
		// Kept as written, with the same casing as the define statement it is meant to match.
		_name = name;
	}

	/// <summary>
	/// Variable name as written.
	/// </summary>
	public string Name
	{
		get { return _name; }
	}
}
