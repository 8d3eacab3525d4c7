namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `delete files &lt;source_specification&gt;`: delete files in the Producer's P#/
/// bash/sh-compatible script processing. See the Producer reference guide for this command.
/// </summary>
public sealed class DeleteFilesStatement : LocalStatement
{
	private readonly string _sourceSpecificationUnexpanded;

	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	/// <param name="sourceSpecificationUnexpanded">Source specification (e.g. `c:\temp\x.txt`,
	/// `./tmp/data_*.json`) as an unexpanded string token; emitted verbatim into the generated code.</param>
	public DeleteFilesStatement(
		int line,
		int column,
		string sourceSpecificationUnexpanded): base(line, column)
	{
		// May hold a wildcard pattern such as the json example above; it is not expanded or
		// checked here, so the match set is decided when the generated code runs.
		_sourceSpecificationUnexpanded = sourceSpecificationUnexpanded;
	}

	/// <summary>
	/// Source specification as an unexpanded string token.
	/// </summary>
	public string SourceSpecificationUnexpanded
	{
		get { return _sourceSpecificationUnexpanded; }
	}
}
