namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `show message &lt;message_text&gt;`: show a message dialog in the Producer's P#/bash/
/// sh-compatible script processing. See the Producer reference guide for this command.
/// </summary>
public sealed class ShowMessageStatement : LocalStatement
{
	private readonly string _messageUnexpanded;

	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	/// <param name="messageUnexpanded">Message text as an unexpanded string token; emitted
	/// verbatim into the generated code.</param>
	public ShowMessageStatement(
		int line,
		int column,
		string messageUnexpanded): base(line, column)
	{
		// Kept unexpanded with its quotes and emitted verbatim, so the parser must supply a
		// well-formed string token.
		_messageUnexpanded = messageUnexpanded;
	}

	/// <summary>
	/// Message text as an unexpanded string token.
	/// </summary>
	public string MessageUnexpanded
	{
		get { return _messageUnexpanded; }
	}
}
