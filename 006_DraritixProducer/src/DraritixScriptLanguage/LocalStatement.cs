namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Base class for all local statements: statements handled by the IvSQL runner itself, e.g.
/// connection management and session configuration.
/// </summary>
public abstract class LocalStatement
{
	private readonly int _line;
	private readonly int _column;

	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	protected LocalStatement(int line, int column)
	{
		// Positions are recorded as given and never validated; derived statements only forward
		// them, so every statement reports the start of its own text.
		_line = line;
		_column = column;
	}

	/// <summary>
	/// Start line of the statement in the script.
	/// </summary>
	public int Line
	{
		get { return _line; }
	}

	/// <summary>
	/// Start column of the statement in the script.
	/// </summary>
	public int Column
	{
		get { return _column; }
	}
}
