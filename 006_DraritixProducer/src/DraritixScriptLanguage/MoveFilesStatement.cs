namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `move files &lt;source_specification&gt; &lt;target_specification&gt;`: move files in the
/// Producer's P#/bash/sh-compatible script processing. See the Producer reference guide for this
/// command.
/// </summary>
public sealed class MoveFilesStatement : LocalStatement
{
	private readonly string _sourceSpecificationUnexpanded;
	private readonly string _targetSpecificationUnexpanded;

	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	/// <param name="sourceSpecificationUnexpanded">Source specification as an unexpanded string
	/// token; emitted verbatim into the generated code.</param>
	/// <param name="targetSpecificationUnexpanded">Target specification as an unexpanded string
	/// token; emitted verbatim into the generated code.</param>
	public MoveFilesStatement(
		int line,
		int column,
		string sourceSpecificationUnexpanded,
		string targetSpecificationUnexpanded): base(line, column)
	{
		// Source and target are kept in script order; swapping them would move files the opposite
		// way, and neither is checked for wildcards or existence here.
		_sourceSpecificationUnexpanded = sourceSpecificationUnexpanded;
		_targetSpecificationUnexpanded = targetSpecificationUnexpanded;
	}

	/// <summary>
	/// Source specification as an unexpanded string token.
	/// </summary>
	public string SourceSpecificationUnexpanded
	{
		get { return _sourceSpecificationUnexpanded; }
	}

	/// <summary>
	/// Target specification as an unexpanded string token.
	/// </summary>
	public string TargetSpecificationUnexpanded
	{
		get { return _targetSpecificationUnexpanded; }
	}
}
