namespace Draritix.Producer.DraritixScriptLanguage;

using System;
using System.Collections.Generic;

/// <summary>
/// Describes one problem with an IvSQL script: a lexer or parser reject at a concrete position
/// and a preceding convenience check that flags structurally suspect arguments of a local verb.
/// </summary>
/// <remarks>
/// Every instance carries the absolute 1-based line and column of the offending token or
/// sub-argument, the literal source text of that token, the grammar-expected token set when the
/// parser could provide it, and a human-readable explanation.
/// </remarks>
public sealed class DraritixScriptSyntaxError
{
	private readonly DraritixScriptProblemKind _kind;
	private readonly int _line;
	private readonly int _column;
	private readonly string _offendingText;
	private readonly IReadOnlyList<String> _expectedTokens;
	private readonly string _fragment;
	private readonly string _message;

	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="kind">The problem class.</param>
	/// <param name="line">Absolute 1-based line of the offending token or sub-argument.</param>
	/// <param name="column">Absolute 1-based column of the offending token or sub-argument.</param>
	/// <param name="offendingText">The literal source text of the offending token or sub-argument.</param>
	/// <param name="expectedTokens">The tokens the grammar could accept here, or empty when not provided.</param>
	/// <param name="fragment">The fragment of the script that was being validated when the problem was found.</param>
	/// <param name="message">A human-readable explanation of the problem.</param>
	public DraritixScriptSyntaxError(
		DraritixScriptProblemKind kind,
		int line,
		int column,
		String offendingText,
		IReadOnlyList<String> expectedTokens,
		string fragment,
		string message)
	{
		// Stored as given, with no null, range or consistency checks; the caller must supply
		// 1-based positions and pass an empty list rather than null for expected tokens if
		// consumers enumerate it.
		_kind = kind;
		_line = line;
		_column = column;
		_offendingText = offendingText;
		// The list reference is kept, not copied, so a caller that mutates the underlying
		// collection afterwards changes what this error reports.
		_expectedTokens = expectedTokens;
		_fragment = fragment;
		_message = message;
	}

	/// <summary>
	/// The problem class.
	/// </summary>
	public DraritixScriptProblemKind Kind
	{
		get { return _kind; }
	}

	/// <summary>
	/// The absolute 1-based line of the offending token or sub-argument.
	/// </summary>
	public int Line
	{
		get { return _line; }
	}

	/// <summary>
	/// The absolute 1-based column of the offending token or sub-argument.
	/// </summary>
	public int Column
	{
		get { return _column; }
	}

	/// <summary>
	/// The literal source text of the offending token or sub-argument.
	/// </summary>
	public String OffendingText
	{
		get { return _offendingText; }
	}

	/// <summary>
	/// The tokens the grammar could accept at this position; empty when not provided by the parser.
	/// </summary>
	public IReadOnlyList<String> ExpectedTokens
	{
		// May be empty when the problem came from a convenience check rather than the parser;
		// callers should not treat empty as "nothing could follow".
		get { return _expectedTokens; }
	}

	/// <summary>
	/// The fragment of the script being validated when the problem was found.
	/// </summary>
	public string Fragment
	{
		get { return _fragment; }
	}

	/// <summary>
	/// A human-readable explanation of the problem.
	/// </summary>
	public string Message
	{
		get { return _message; }
	}
}
