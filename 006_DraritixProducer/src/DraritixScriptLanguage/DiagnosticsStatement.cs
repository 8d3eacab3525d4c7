namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `diagnostics`: OS-specific diagnostic information collected in a zip file that
/// shall accompany customer service requests for issues concerning specific environments. See
/// the Producer reference guide for this command.
/// </summary>
public sealed class DiagnosticsStatement : LocalStatement
{
	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	public DiagnosticsStatement(
		int line,
		int column): base(line, column)
	{
	}
}
