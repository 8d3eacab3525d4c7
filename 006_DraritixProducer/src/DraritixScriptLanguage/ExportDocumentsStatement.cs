using System;
using System.Collections.Generic;

namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `export documents [from] &lt;blob_column&gt; [timestamp] in [directory]
/// &lt;directory|pseudo_column&gt; [= &lt;file_name|pseudo_column&gt;] [&lt;&lt;index_comment&gt;&gt;]
/// [[&lt;if/then action&gt;] [else &lt;action&gt;]|&lt;select action&gt;]`: export documents or any other
/// content-bearing binary, including JSON, JSON.gz, PDF, PNG, TEXT and TGZ content, returned by
/// a tabular statement to files, one file per row. See the Producer reference guide for this
/// command.
/// </summary>
public sealed class ExportDocumentsStatement : LocalStatement
{
	private readonly string _blobColumnName;
	private readonly string _directoryNameUnexpanded;
	private readonly bool _fileNameAutomatic;
	private readonly string _fileNameColumnName;
	private readonly IReadOnlyList<String> _actions;

	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	/// <param name="blobColumnName">Upper-cased blob column name.</param>
	/// <param name="directoryNameUnexpanded">Directory name as an unexpanded single-quoted
	/// token, or upper-cased pseudo column name when <paramref name="fileNameAutomatic" /> is
	/// true.</param>
	/// <param name="fileNameAutomatic">Whether the file name shall be computed from the
	/// Producer's fixed `file_name` pseudo column (when the directory is a pseudo column) or the
	/// platform's `date &amp;&amp; '_' &amp;&amp; self` expression (when the directory is a fixed directory
	/// name). When false, <paramref name="fileNameColumnName" /> carries the upper-cased
	/// pseudo column name after the `=`.</param>
	/// <param name="fileNameColumnName">Upper-cased pseudo column name after the `=` when
	/// <paramref name="fileNameAutomatic" /> is false; null otherwise.</param>
	/// <param name="actions">The sequence of direct actions (create_if_not_present,
	/// remove_if_present, remove_files, string concatenation) in clause order: zero or one
	/// `if/then` action, zero or unlimited `else if/then` actions, zero or one default or
	/// `else` action, or zero or unlimited select actions.</param>
	public ExportDocumentsStatement(
		int line,
		int column,
		string blobColumnName,
		string directoryNameUnexpanded,
		bool fileNameAutomatic,
		string fileNameColumnName,
		IReadOnlyList<string> actions): base(line, column)
	{
		// The meaning of the directory field depends on fileNameAutomatic: it holds a quoted
		// directory when that is false, and a pseudo column name when it is true.
		_blobColumnName = blobColumnName;
		_directoryNameUnexpanded = directoryNameUnexpanded;
		_fileNameAutomatic = fileNameAutomatic;
		// Null whenever fileNameAutomatic is true; the constructor does not enforce this pairing.
		_fileNameColumnName = fileNameColumnName;
		// Actions must keep their clause order, because if, else if and else are evaluated in
		// sequence; the list is stored by reference.
		_actions = actions;
	}

	/// <summary>
	/// Upper-cased blob column name.
	/// </summary>
	public string BlobColumnName
	{
		get { return _blobColumnName; }
	}

	/// <summary>
	/// Directory name as an unexpanded single-quoted token, or upper-cased pseudo column name
	/// when <see cref="FileNameAutomatic" /> is `true`.
	/// </summary>
	public string DirectoryNameUnexpanded
	{
		get { return _directoryNameUnexpanded; }
	}

	/// <summary>
	/// Whether the file name shall be computed from the Producer's fixed `file_name` pseudo
	/// column (when the directory is a pseudo column) or the platform's
	/// `date &amp;&amp; '_' &amp;&amp; self` expression (when the directory is a fixed directory name).
	/// When `false`, <see cref="FileNameColumnName" /> carries the upper-cased pseudo column
	/// name after the `=`.
	/// </summary>
	public bool FileNameAutomatic
	{
		get { return _fileNameAutomatic; }
	}

	/// <summary>
	/// Upper-cased pseudo column name after the `=` when <see cref="FileNameAutomatic" /> is
	/// `false`; `null` otherwise.
	/// </summary>
	public string FileNameColumnName
	{
		get { return _fileNameColumnName; }
	}

	/// <summary>
	/// The sequence of direct actions (`create_if_not_present`, `remove_if_present`,
	/// `remove_files`, string concatenation) in clause order: zero or one `if/then` action,
	/// zero or unlimited `else if/then` actions, zero or one default or `else` action, or
	/// zero or unlimited select actions.
	/// </summary>
	public IReadOnlyList<String> Actions
	{
		get { return _actions; }
	}
}
