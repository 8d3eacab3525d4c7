namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `wait &lt;integer_seconds&gt;`: pause processing for the specified duration. See
/// the Producer reference guide for this command.
/// </summary>
public sealed class WaitStatement : LocalStatement
{
	private readonly string _durationSecondsUnexpanded;

	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	/// <param name="durationSecondsUnexpanded">Duration in seconds as an unexpanded bare token;
	/// emitted verbatim into the generated code.</param>
	public WaitStatement(
		int line,
		int column,
		string durationSecondsUnexpanded): base(line, column)
	{
		// Stored unparsed; zero, negative or non-numeric durations are not rejected here and reach
		// the generated code unchanged.
		_durationSecondsUnexpanded = durationSecondsUnexpanded;
	}

	/// <summary>
	/// Duration in seconds as an unexpanded bare token.
	/// </summary>
	public string DurationSecondsUnexpanded
	{
		get { return _durationSecondsUnexpanded; }
	}
}
