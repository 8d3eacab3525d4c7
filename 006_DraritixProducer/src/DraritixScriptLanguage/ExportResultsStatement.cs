using System;
using System.Collections.Generic;

namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `export results [to] &lt;file_name|pseudo_column&gt; [options ...] [&lt;columns&gt;]`: export
/// the results of the last tabular statement to one or more files, one per distinct value of an
/// optional split column. See the Producer reference guide for this command.
/// </summary>
public sealed class ExportResultsStatement : LocalStatement
{
	private readonly string _fileNameUnexpanded;
	private readonly string _fileNameColumnName;
	private readonly Draritix.Data.ExportFormats _format;
	private readonly IReadOnlyList<String> _columns;
	private readonly string _splitColumnName;
	private readonly string _tableNameUnexpanded;
	private readonly HeaderMode _headers;
	private readonly bool? _includeSql;
	private readonly long? _limitRows;
	private readonly long? _containsAtLeastRows;
	private readonly SeparatorHandling _fieldSeparatorInContent;
	private readonly string _fieldSeparatorReplacementUnexpanded;
	private readonly SeparatorHandling _recordSeparatorInContent;
	private readonly string _recordSeparatorReplacementUnexpanded;
	private readonly string _fieldSeparatorUnexpanded;
	private readonly string _recordSeparatorUnexpanded;
	private readonly string _quotingCharacterUnexpanded;
	private readonly string _escapedQuotingCharacterUnexpanded;

	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	/// <param name="fileNameUnexpanded">Fixed file name as an unexpanded single-quoted token;
	/// nullable when a pseudo column is used instead.</param>
	/// <param name="fileNameColumnName">Pseudo column name (e.g. `file_name`); nullable when the
	/// fixed file name form is used instead.</param>
	/// <param name="format">The export format.</param>
	/// <param name="columns">Upper-cased, OR-expanded column list for the `columns` option;
	/// nullable when not specified.</param>
	/// <param name="splitColumnName">Upper-cased split column name; nullable when not specified.</param>
	/// <param name="tableNameUnexpanded">Ignored table name as an unexpanded single-quoted
	/// token; nullable when not specified.</param>
	/// <param name="headers">Header rendering mode.</param>
	/// <param name="includeSql">Whether to include SQL comments; nullable when not specified.</param>
	/// <param name="limitRows">Maximum rows to fetch; nullable when not specified.</param>
	/// <param name="containsAtLeastRows">Minimum required rows; nullable when not specified.</param>
	/// <param name="fieldSeparatorInContent">Field separator handling.</param>
	/// <param name="fieldSeparatorReplacementUnexpanded">Field separator replacement as an
	/// unexpanded single-quoted token; nullable when not specified.</param>
	/// <param name="recordSeparatorInContent">Record separator handling.</param>
	/// <param name="recordSeparatorReplacementUnexpanded">Record separator replacement as an
	/// unexpanded single-quoted token; nullable when not specified.</param>
	/// <param name="fieldSeparatorUnexpanded">Field separator as an unexpanded single-quoted
	/// token; nullable when not specified.</param>
	/// <param name="recordSeparatorUnexpanded">Record separator as an unexpanded single-quoted
	/// token; nullable when not specified.</param>
	/// <param name="quotingCharacterUnexpanded">Quoting character as an unexpanded single-quoted
	/// token; nullable when not specified.</param>
	/// <param name="escapedQuotingCharacterUnexpanded">Escaped quoting character as an unexpanded
	/// single-quoted token; nullable when not specified.</param>
	public ExportResultsStatement(
		int line,
		int column,
		string fileNameUnexpanded,
		string fileNameColumnName,
		Draritix.Data.ExportFormats format,
		IReadOnlyList<string> columns,
		string splitColumnName,
		string tableNameUnexpanded,
		HeaderMode headers,
		bool? includeSql,
		long? limitRows,
		long? containsAtLeastRows,
		SeparatorHandling fieldSeparatorInContent,
		string fieldSeparatorReplacementUnexpanded,
		SeparatorHandling recordSeparatorInContent,
		string recordSeparatorReplacementUnexpanded,
		string fieldSeparatorUnexpanded,
		string recordSeparatorUnexpanded,
		string quotingCharacterUnexpanded,
		string escapedQuotingCharacterUnexpanded): base(line, column)
	{
		// Exactly one of the fixed file name and the pseudo column name is expected to be set; the
		// constructor does not check that they are exclusive.
		_fileNameUnexpanded = fileNameUnexpanded;
		_fileNameColumnName = fileNameColumnName;
		_format = format;
		// The list reference is kept as passed; it is already upper-cased and OR-expanded, so
		// consumers must not expand it again.
		_columns = columns;
		_splitColumnName = splitColumnName;
		_tableNameUnexpanded = tableNameUnexpanded;
		_headers = headers;
		_includeSql = includeSql;
		// Row limits stay nullable so that an omitted option can be told apart from an explicit 0;
		// no check keeps the minimum at or below the limit.
		_limitRows = limitRows;
		_containsAtLeastRows = containsAtLeastRows;
		// The handling enums come paired with optional replacement tokens; a replacement is only
		// expected when its handling asks for one, and this is not enforced here.
		_fieldSeparatorInContent = fieldSeparatorInContent;
		_fieldSeparatorReplacementUnexpanded = fieldSeparatorReplacementUnexpanded;
		_recordSeparatorInContent = recordSeparatorInContent;
		_recordSeparatorReplacementUnexpanded = recordSeparatorReplacementUnexpanded;
		// Separator and quoting tokens keep their single quotes and are not checked for length, so
		// multi-character or empty values pass through unchanged.
		_fieldSeparatorUnexpanded = fieldSeparatorUnexpanded;
		_recordSeparatorUnexpanded = recordSeparatorUnexpanded;
		_quotingCharacterUnexpanded = quotingCharacterUnexpanded;
		_escapedQuotingCharacterUnexpanded = escapedQuotingCharacterUnexpanded;
	}

	/// <summary>
	/// Fixed file name as an unexpanded single-quoted token; `null` when a pseudo column is used.
	/// </summary>
	public string FileNameUnexpanded
	{
		get { return _fileNameUnexpanded; }
	}

	/// <summary>
	/// Pseudo column name (e.g. `file_name`); `null` when the fixed file name form is used.
	/// </summary>
	public string FileNameColumnName
	{
		get { return _fileNameColumnName; }
	}

	/// <summary>
	/// The export format.
	/// </summary>
	public Draritix.Data.ExportFormats Format
	{
		get { return _format; }
	}

	/// <summary>
	/// Upper-cased, OR-expanded column list for the `columns` option; `null` when not used.
	/// </summary>
	public IReadOnlyList<String> Columns
	{
		get { return _columns; }
	}

	/// <summary>
	/// Upper-cased split column name; `null` when not used.
	/// </summary>
	public string SplitColumnName
	{
		get { return _splitColumnName; }
	}

	/// <summary>
	/// Ignored table name as an unexpanded single-quoted token; `null` when not used.
	/// </summary>
	public string TableNameUnexpanded
	{
		get { return _tableNameUnexpanded; }
	}

	/// <summary>
	/// Header rendering mode.
	/// </summary>
	public HeaderMode Headers
	{
		get { return _headers; }
	}

	/// <summary>
	/// Whether to include SQL comments; `null` when not used.
	/// </summary>
	public bool? IncludeSql
	{
		get { return _includeSql; }
	}

	/// <summary>
	/// Maximum rows to fetch; `null` when not used.
	/// </summary>
	public long? LimitRows
	{
		get { return _limitRows; }
	}

	/// <summary>
	/// Minimum required rows; `null` when not used.
	/// </summary>
	public long? ContainsAtLeastRows
	{
		get { return _containsAtLeastRows; }
	}

	/// <summary>
	/// Field separator handling in content; only meaningful for character-separated formats.
	/// </summary>
	public SeparatorHandling FieldSeparatorInContent
	{
		// Only character-separated formats use this; for other formats it is carried along but has
		// no effect.
		get { return _fieldSeparatorInContent; }
	}

	/// <summary>
	/// Field separator replacement as an unexpanded single-quoted token; `null` when not used.
	/// </summary>
	public string FieldSeparatorReplacementUnexpanded
	{
		get { return _fieldSeparatorReplacementUnexpanded; }
	}

	/// <summary>
	/// Record separator handling in content.
	/// </summary>
	public SeparatorHandling RecordSeparatorInContent
	{
		get { return _recordSeparatorInContent; }
	}

	/// <summary>
	/// Record separator replacement as an unexpanded single-quoted token; `null` when not used.
	/// </summary>
	public string RecordSeparatorReplacementUnexpanded
	{
		get { return _recordSeparatorReplacementUnexpanded; }
	}

	/// <summary>
	/// Field separator as an unexpanded single-quoted token; `null` when not used.
	/// </summary>
	public string FieldSeparatorUnexpanded
	{
		get { return _fieldSeparatorUnexpanded; }
	}

	/// <summary>
	/// Record separator as an unexpanded single-quoted token; `null` when not used.
	/// </summary>
	public string RecordSeparatorUnexpanded
	{
		get { return _recordSeparatorUnexpanded; }
	}

	/// <summary>
	/// Quoting character as an unexpanded single-quoted token; `null` when not used.
	/// </summary>
	public string QuotingCharacterUnexpanded
	{
		get { return _quotingCharacterUnexpanded; }
	}

	/// <summary>
	/// Escaped quoting character as an unexpanded single-quoted token; `null` when not used.
	/// </summary>
	public string EscapedQuotingCharacterUnexpanded
	{
		get { return _escapedQuotingCharacterUnexpanded; }
	}
}
