namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// A remark: any line beginning with `--` or `rem` (case-insensitive) is a comment and is stripped
/// before grammar validation, but recorded as a structural statement so callers can track the
/// user's annotations.
/// </summary>
public sealed class RemarkStatement : LocalStatement
{
	private readonly string _text;

	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	/// <param name="text">The text after the remark marker, with the marker and any following
	/// whitespace removed.</param>
	public RemarkStatement(
		int line,
		int column,
		string text): base(line, column)
	{
		// Holds only the text after the marker; for a line "-- note" the text is "note".
		_text = text;
	}

	/// <summary>
	/// The text after the remark marker, with the marker and any following whitespace removed.
	/// </summary>
	public string Text
	{
		get { return _text; }
	}
}
