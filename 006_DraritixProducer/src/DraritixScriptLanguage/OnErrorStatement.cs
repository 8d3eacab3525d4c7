namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `on error seterror|continue`: set runtime error handling behaviour in the
/// Producer's P#/bash/sh-compatible script processing. See the Producer reference guide for this
/// command.
/// </summary>
public sealed class OnErrorStatement : LocalStatement
{
	private readonly OnErrorApproach _approach;

	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	/// <param name="approach">Whether to stop processing (SetError) or to continue and log the
	/// error (Continue).</param>
	public OnErrorStatement(
		int line,
		int column,
		OnErrorApproach approach): base(line, column)
	{
		// A single enum value; the statement applies from its position onward, so the order of
		// statements in the script decides which approach is in effect.
		_approach = approach;
	}

	/// <summary>
	/// Whether to stop processing or to continue and log the error.
	/// </summary>
	public OnErrorApproach Approach
	{
		get { return _approach; }
	}
}
