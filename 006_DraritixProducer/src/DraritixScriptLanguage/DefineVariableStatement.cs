namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `define &lt;name&gt;=&lt;expression&gt;`: define or redefine a variable in the Producer's
/// P#/bash/sh-compatible script processing. See the Producer reference guide for this command.
/// </summary>
public sealed class DefineVariableStatement : LocalStatement
{
	private readonly string _name;
	private readonly string _valueUnexpanded;

	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	/// <param name="name">Variable name as written.</param>
	/// <param name="valueUnexpanded">Value expression slice (string literal, bare integer token,
	/// `nil`, or unexpanded predefined variable token) emitted verbatim into the generated code.</param>
	public DefineVariableStatement(
		int line,
		int column,
		string name,
		string valueUnexpanded): base(line, column)
	{
		// The name is kept as written, without case folding, so whether define and undefine match
		// depends on later lookup.
		_name = name;
		// The value slice is emitted verbatim, so nil, an integer and a quoted literal keep their
		// distinct meanings in the generated code.
		_valueUnexpanded = valueUnexpanded;
	}

	/// <summary>
	/// Variable name as written.
	/// </summary>
	public string Name
	{
		get { return _name; }
	}

	/// <summary>
	/// Value expression slice (string literal, bare integer token, `nil`, or unexpanded
	/// predefined variable token) emitted verbatim into the generated code.
	/// </summary>
	public string ValueUnexpanded
	{
		get { return _valueUnexpanded; }
	}
}
