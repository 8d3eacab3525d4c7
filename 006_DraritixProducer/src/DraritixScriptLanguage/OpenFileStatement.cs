namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `open file &lt;file_name&gt;`: open a file in the Producer's P#/bash/sh-compatible
/// script processing. See the Producer reference guide for this command.
/// </summary>
public sealed class OpenFileStatement : LocalStatement
{
	private readonly string _fileNameUnexpanded;

	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	/// <param name="fileNameUnexpanded">File name as an unexpanded string token; emitted verbatim
	/// into the generated code.</param>
	public OpenFileStatement(
		int line,
		int column,
		string fileNameUnexpanded): base(line, column)
	{
		// Kept unexpanded and emitted verbatim, so quoting must already be valid for the generated
		// code.
		_fileNameUnexpanded = fileNameUnexpanded;
	}

	/// <summary>
	/// File name as an unexpanded string token.
	/// </summary>
	public string FileNameUnexpanded
	{
		get { return _fileNameUnexpanded; }
	}
}
