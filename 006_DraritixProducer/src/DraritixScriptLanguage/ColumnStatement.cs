namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `column &lt;column_name&gt; [clear | heading=&lt;string&gt; | width=&lt;integer&gt; [...]]`: apply
/// presentation options to one or all columns of the next tabular output. See the Producer
/// reference guide for this command.
/// </summary>
public sealed class ColumnStatement : LocalStatement
{
	private readonly string _columnName;
	private readonly bool _clear;
	private readonly string _headingUnexpanded;
	private readonly string _widthUnexpanded;

	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	/// <param name="columnName">Upper-cased column name (e.g. `A`, `SOME_COLUMN`).</param>
	/// <param name="clear">Whether to reset all formatting back to default; then
	/// <paramref name="headingUnexpanded"/> and <paramref name="widthUnexpanded"/> shall both be
	/// `null`.</param>
	/// <param name="headingUnexpanded">Heading string as an unexpanded token (single-quoted or
	/// `$var$`-only); nullable when not specified.</param>
	/// <param name="widthUnexpanded">Width as an unexpanded bare token; nullable when not
	/// specified.</param>
	public ColumnStatement(
		int line,
		int column,
		string columnName,
		bool clear,
		string headingUnexpanded,
		string widthUnexpanded): base(line, column)
	{
		// The column name is upper-cased by the parser, so lookups against result columns must use
		// the same casing.
		_columnName = columnName;
		// When clear is true, heading and width are expected to be null; the constructor does not
		// enforce this, so consumers should act on clear first.
		_clear = clear;
		_headingUnexpanded = headingUnexpanded;
		// Width stays a bare token and is not parsed, so a variable or an invalid width is only
		// caught when it is expanded.
		_widthUnexpanded = widthUnexpanded;
	}

	/// <summary>
	/// Upper-cased column name.
	/// </summary>
	public string ColumnName
	{
		get { return _columnName; }
	}

	/// <summary>
	/// Whether to reset all formatting back to default.
	/// </summary>
	public bool Clear
	{
		get { return _clear; }
	}

	/// <summary>
	/// Heading string as an unexpanded token; `null` when not used.
	/// </summary>
	public string HeadingUnexpanded
	{
		get { return _headingUnexpanded; }
	}

	/// <summary>
	/// Width as an unexpanded bare token; `null` when not used.
	/// </summary>
	public string WidthUnexpanded
	{
		get { return _widthUnexpanded; }
	}
}
