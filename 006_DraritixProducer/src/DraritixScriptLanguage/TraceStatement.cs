namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `trace [on &lt;folder_name&gt;] | off`: switch database command tracing on (writing to a
/// timestamped file in the specified folder and opening it afterwards) or off. See the Producer
/// reference guide for this command.
/// </summary>
public sealed class TraceStatement : LocalStatement
{
	private readonly TraceStatementAction _action;
	private readonly string _folderUnexpanded;

	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	/// <param name="action">Enabling or disabling (with or without emptying the buffer).</param>
	/// <param name="folderUnexpanded">Folder name as an unexpanded string token; nullable when
	/// the `on` form is not used.</param>
	public TraceStatement(
		int line,
		int column,
		TraceStatementAction action,
		string folderUnexpanded): base(line, column)
	{
		// The folder is only meaningful for the on action; for either off action it is expected to
		// be null, which this constructor does not check.
		_action = action;
		_folderUnexpanded = folderUnexpanded;
	}

	/// <summary>
	/// Whether tracing is switched on, off without emptying the buffer, or off while emptying the
	/// buffer.
	/// </summary>
	public TraceStatementAction Action
	{
		get { return _action; }
	}

	/// <summary>
	/// Folder name as an unexpanded string token; `null` when not used.
	/// </summary>
	public string FolderUnexpanded
	{
		get { return _folderUnexpanded; }
	}
}
