namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `open url &lt;url&gt;`: open a URL in a web browser in the Producer's P#/bash/sh-
/// compatible script processing. See the Producer reference guide for this command.
/// </summary>
public sealed class OpenUrlStatement : LocalStatement
{
	private readonly string _urlUnexpanded;

	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	/// <param name="urlUnexpanded">URL as an unexpanded string token; emitted verbatim into the
	/// generated code.</param>
	public OpenUrlStatement(
		int line,
		int column,
		string urlUnexpanded): base(line, column)
	{
		// Not validated as a URL; the token is emitted verbatim, so any scheme or form reaches the
		// generated code.
		_urlUnexpanded = urlUnexpanded;
	}

	/// <summary>
	/// URL as an unexpanded string token.
	/// </summary>
	public string UrlUnexpanded
	{
		get { return _urlUnexpanded; }
	}
}
