namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `create directory &lt;directory&gt;`: create a directory in the Producer's P#/
/// bash/sh-compatible script processing. See the Producer reference guide for this command.
/// </summary>
public sealed class CreateDirectoryStatement : LocalStatement
{
	private readonly string _directoryNameUnexpanded;

	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	/// <param name="directoryNameUnexpanded">Directory name as an unexpanded string token; emitted
	/// verbatim into the generated code.</param>
	public CreateDirectoryStatement(
		int line,
		int column,
		string directoryNameUnexpanded): base(line, column)
	{
		// Kept unexpanded and with its quotes, since it is emitted verbatim into the generated
		// code.
		_directoryNameUnexpanded = directoryNameUnexpanded;
	}

	/// <summary>
	/// Directory name as an unexpanded string token.
	/// </summary>
	public string DirectoryNameUnexpanded
	{
		get { return _directoryNameUnexpanded; }
	}
}
