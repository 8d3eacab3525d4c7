using System.Globalization;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace Draritix.Data;

/// <summary>
/// Cleans, bounds and identifies captured statement text.
/// </summary>
public static class SlowStatementTextCleaner
{
	private const string TruncationMarkerPrefix = "...[truncated ";
	private const string TruncationMarkerSuffix = " bytes]";

	/// <summary>
	/// Matches an IN list of placeholders of any length.
	/// </summary>
	private static readonly Regex ListElements = new(
		@"\b(in)\s*\(\s*(?:'\?'|\?)(?:\s*,\s*(?:'\?'|\?))*\s*\)",
		RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant,
		TimeSpan.FromSeconds(1));

	/// <summary>
	/// Cleans text for writing, or refuses when it carries credentials.
	/// </summary>
	/// <remarks>
	/// The refusal of credential-bearing text happens here, before the text is cleaned,
	/// bounded or used to identify the statement.
	/// </remarks>
	public static CleanedStatementText Clean(
		string sql,
		StatementTextDialect dialect,
		int maximumBytes,
		Func<string, bool>? containsCredentials = null)
	{
		// The check sees the raw text, and matching text is replaced by its first word. The byte
		// count is still that of the original text.
		if (containsCredentials != null && containsCredentials(sql))
		{
			return new(
				FirstVerb(sql) + " with credentials",
				System.Text.Encoding.UTF8.GetByteCount(sql),
				false,
				true);
		}

		string? cleaned = Clean(sql, dialect);
		if (cleaned == null)
		{
			// When the text cannot be rewritten, the original text is bounded and flagged
			// parseFailed.
			return Truncate(sql, maximumBytes, parseFailed: true);
		}

		return Truncate(cleaned, maximumBytes, parseFailed: false);
	}

	/// <summary>
	/// Returns <c>true</c> if the text contains more than one statement.
	/// </summary>
	public static bool HasMultipleStatements(string cleanedText)
	{
		// Runs on cleaned text, whose literals and comments are already gone. "select 1; ;" is one
		// statement; "select 1; select 2" is more.
		int semicolon = cleanedText.IndexOf(';');
		if (semicolon < 0)
		{
			return false;
		}

		// A statement ending semicolon is one statement; anything after it is more.
		for (int i = semicolon + 1; i < cleanedText.Length; i++)
		{
			if (cleanedText[i] != ';' && !char.IsWhiteSpace(cleanedText[i]))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Bounds text to the UTF-8 length limit.
	/// </summary>
	public static CleanedStatementText Truncate(string text, int maximumBytes)
	{
		return Truncate(text, maximumBytes, parseFailed: false);
	}

	/// <summary>
	/// Returns a short hexadecimal SHA-256 of the text for correlation.
	/// </summary>
	public static string HashStatement(string cleanedText)
	{
		// Eight bytes give sixteen hexadecimal characters.
		return HashStatement(cleanedText, 8);
	}

	/// <summary>
	/// Returns the first <paramref name="byteCount"/> bytes of the SHA-256 of the text as lower-case hexadecimal.
	/// </summary>
	internal static string HashStatement(string text, int byteCount)
	{
		using (SHA256 sha256 = SHA256.Create())
		{
			// A byteCount above 32 throws, because SHA-256 yields 32 bytes.
			return BitConverter.ToString(sha256.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text)), 0, byteCount)
				.Replace("-", string.Empty)
				.ToLowerInvariant();
		}
	}

	/// <summary>
	/// Returns the 64-bit FNV-1a hash of the raw text.
	/// </summary>
	public static ulong HashRaw(string text)
	{
		// FNV-1a 64-bit offset basis and prime over UTF-16 code units, not UTF-8 bytes. The
		// multiplication wraps on overflow.
		ulong hash = 14695981039346656037UL;
		foreach (char character in text)
		{
			hash ^= character;
			hash *= 1099511628211UL;
		}

		return hash;
	}

	/// <summary>
	/// Returns the first word of the text in lower case, or <c>statement</c> when there is none.
	/// </summary>
	private static string FirstVerb(string sql)
	{
		int begin = 0;
		// Leading non-letters are skipped: "  (SELECT" gives "select". Only letters count, so
		// "with_x" gives "with".
		while (begin < sql.Length && !char.IsLetter(sql[begin]))
		{
			begin++;
		}

		int end = begin;
		while (end < sql.Length && char.IsLetter(sql[end]))
		{
			end++;
		}

		if (end != begin)
		{
			return sql.Substring(begin, end - begin).ToLowerInvariant();
		}

		return "statement";
	}

	/// <summary>
	/// Removes comments, reduces literals to placeholders and collapses whitespace.
	/// </summary>
	/// <returns><c>null</c> when the statement cannot be rewritten; the caller truncates instead.</returns>
	private static string? Clean(string sql, StatementTextDialect dialect)
	{
		var cleaned = new System.Text.StringBuilder(sql.Length);
		int position = 0;

		void Separate()
		{
			// Whitespace and comments become at most one blank.
			if (cleaned.Length > 0 && cleaned[^1] != ' ')
			{
				cleaned.Append(' ');
			}
		}

		while (position < sql.Length)
		{
			char character = sql[position];
			if (char.IsWhiteSpace(character))
			{
				Separate();
				position++;
				continue;
			}

			// Stops at the newline, which the next pass treats as whitespace.
			if (character == '-' && position + 1 < sql.Length && sql[position + 1] == '-')
			{
				// Line comment until the line end.
				while (position < sql.Length && sql[position] != '\n')
				{
					position++;
				}

				Separate();
				continue;
			}

			if (character == '#' && dialect.HashComments)
			{
				// MySQL hash comment until the line end; in other dialects # is legal
				// within an identifier name.
				while (position < sql.Length && sql[position] != '\n')
				{
					position++;
				}

				Separate();
				continue;
			}

			if (character == '/' && position + 1 < sql.Length && sql[position + 1] == '*')
			{
				// Block comment; unterminated means cannot be judged.
				int end = sql.IndexOf("*/", position + 2, StringComparison.Ordinal);
				if (end < 0)
				{
					// Returning null makes the caller bound the original text instead of a partial
					// rewrite.
					return null;
				}

				position = end + 2;
				Separate();
				continue;
			}

			// && binds tighter: a single quote always opens a string, and a double quote opens one
			// only when the dialect says so.
			if (character == '\'' || character == '"' && dialect.DoubleQuotesAreStrings)
			{
				// String literal; unterminated means cannot be judged.
				int end = ScanStringLiteral(sql, position, character, dialect.BackslashEscapes);
				if (end < 0)
				{
					return null;
				}

				cleaned.Append("'?'");
				position = end;
				continue;
			}

			// A double quote reaching here is an identifier, since string-quoting dialects were
			// handled above.
			if (character == '"' || character == '`')
			{
				// Quoted identifier, copied as-is.
				int end = ScanStringLiteral(sql, position, character, backslashEscapes: false);
				if (end < 0)
				{
					return null;
				}

				// ScanStringLiteral returns the position after the closing quote, so the copy
				// includes both quotes.
				cleaned.Append(sql, position, end - position);
				position = end;
				continue;
			}

			if (character == '[')
			{
				// T-SQL bracket identifier, copied as-is.
				int end = sql.IndexOf(']', position + 1);
				if (end < 0)
				{
					return null;
				}

				cleaned.Append(sql, position, end - position + 1);
				position = end + 1;
				continue;
			}

			if (character == '$')
			{
				// Checked before the number branch, which would otherwise turn the 1 of $1 into ?.
				if (position + 1 < sql.Length && char.IsDigit(sql[position + 1]))
				{
					// Placeholder $1.
					cleaned.Append('$');
					position++;
					while (position < sql.Length && char.IsDigit(sql[position]))
					{
						cleaned.Append(sql[position]);
						position++;
					}

					continue;
				}

				if (dialect.DollarQuoting && position + 1 < sql.Length
					&& (sql[position + 1] == '$' || IsIdentifierFirst(sql[position + 1])))
				{
					// Dollar quoting $$ or $tag$.
					int openerEnd = sql.IndexOf('$', position + 1);
					if (openerEnd < 0)
					{
						return null;
					}

					string closerText = sql.Substring(position, openerEnd - position + 1);
					int close = sql.IndexOf(closerText, openerEnd + 1, StringComparison.Ordinal);
					if (close < 0)
					{
						return null;
					}

					cleaned.Append("'?'");
					position = close + closerText.Length;
					continue;
				}

				// An unrecognized dollar construct is copied as-is.
				cleaned.Append('$');
				position++;
				continue;
			}

			if (character == ':' || character == '@')
			{
				// Parameter markers such as :name, @name and @@name are kept.
				cleaned.Append(character);
				position++;
				// Repeats of the marker are kept, so @@ROWCOUNT and a cast such as ::int stay
				// whole.
				while (position < sql.Length && (sql[position] == character || IsIdentifierPart(sql[position])))
				{
					cleaned.Append(sql[position]);
					position++;
				}

				continue;
			}

			if (IsIdentifierFirst(character))
			{
				int begin = position;
				while (position < sql.Length && IsIdentifierPart(sql[position]))
				{
					position++;
				}

				string identifier = sql[begin..position];
				// Only one letter directly before a quote: N'abc' becomes '?', while a longer word
				// before a quote does not.
				if (position < sql.Length && sql[position] == '\'' && IsRawLiteralTag(identifier))
				{
					// Literal with a type letter: N'…', E'…', B'…' or X'…'.
					bool escaping = dialect.BackslashEscapes
						|| dialect.BackslashEscapesInEscapeStrings
							&& (identifier == "E" || identifier == "e");
					int end = ScanStringLiteral(sql, position, '\'', escaping);
					if (end < 0)
					{
						return null;
					}

					cleaned.Append("'?'");
					position = end;
					continue;
				}

				if (dialect.AlternativeQuoting && (identifier == "q" || identifier == "Q"
					|| identifier == "nq" || identifier == "NQ") && position + 2 < sql.Length
					&& sql[position] == '\'')
				{
					// Oracle alternative quoting q'[ ]': the closer complements an opener of brackets.
					char opener = sql[position + 1];
					char witness = opener switch
					{
						'[' => ']', '(' => ')', '{' => '}', '<' => '>', _ => opener,
					};
					// The closer is the complement followed by a quote: in q'[it's]' the body ends
					// at "]'", not at the inner quote.
					int close = sql.IndexOf(string.Concat(witness, '\''), position + 2, StringComparison.Ordinal);
					if (close < 0)
					{
						return null;
					}

					cleaned.Append("'?'");
					position = close + 2;
					continue;
				}

				// The scan starts at the quote after &, position + 1.
				if (identifier == "U" && position + 1 < sql.Length && sql[position] == '&' && sql[position + 1] == '\'')
				{
					// Unicode literal U&'…'.
					int end = ScanStringLiteral(sql, position + 1, '\'', backslashEscapes: false);
					if (end < 0)
					{
						return null;
					}

					cleaned.Append("'?'");
					position = end;
					continue;
				}

				// Words keep their case, so SELECT and select give different shapes and hashes.
				cleaned.Append(identifier);
				continue;
			}

			if (char.IsDigit(character)
				|| character == '.' && position + 1 < sql.Length && char.IsDigit(sql[position + 1])
					// A dot after an identifier character is a name separator as in dbo.foo, not a decimal part.
					&& (cleaned.Length == 0 || !IsIdentifierPart(cleaned[cleaned.Length - 1])))
			{
				while (position < sql.Length && (char.IsDigit(sql[position])
					|| sql[position] == '.'))
				{
					// 1.5.3 is read as one: dot and digits merge until
					// the token is complete; the exponent is merged with it when it occurs.
					position++;
				}

				// An exponent needs a digit, optionally after a sign. 1e5 and 2E-3 become one ?;
				// in "1e" the e starts the next word.
				if (position < sql.Length && (sql[position] == 'e' || sql[position] == 'E')
					&& position + 1 < sql.Length
					&& (char.IsDigit(sql[position + 1])
						|| (sql[position + 1] == '+' || sql[position + 1] == '-') && position + 2 < sql.Length
							&& char.IsDigit(sql[position + 2])))
				{
					// Scientific exponent.
					position += 2;
					while (position < sql.Length && char.IsDigit(sql[position]))
					{
						position++;
					}
				}

				cleaned.Append('?');
				continue;
			}

			// Anything else is copied as-is.
			cleaned.Append(character);
			position++;
		}

		// Trim drops a trailing blank left by Separate.
		string result = cleaned.ToString().Trim();

		// IN lists of any length collapse to IN (?, ...).
		return ListElements.Replace(result, "$1 (?, ...)");
	}

	/// <summary>
	/// Returns <c>true</c> if the identifier is a type letter of a string literal: N, E, B or X in either case.
	/// </summary>
	private static bool IsRawLiteralTag(string details)
	{
		// A single letter only, so "NX'..'" does not count as a literal tag.
		return details.Length == 1 && "NnEeBbXx".IndexOf(details[0]) >= 0;
	}

	/// <summary>
	/// Returns the position after a string literal delimited by <paramref name="quote"/>.
	/// </summary>
	/// <remarks>
	/// A doubled delimiter stays within the literal; with <paramref name="backslashEscapes"/>
	/// a backslash escapes the character after it.
	/// </remarks>
	/// <returns>The position after the closing quote, or -1 when the literal does not close.</returns>
	private static int ScanStringLiteral(string sql, int pos, char quote, bool backslashEscapes)
	{
		int i = pos + 1;
		while (i < sql.Length)
		{
			if (backslashEscapes && sql[i] == '\\')
			{
				// The escape always consumes one character, a closing quote that is escaped does not end it.
				i += 2;
				continue;
			}

			if (sql[i] == quote)
			{
				if (i + 1 < sql.Length && sql[i + 1] == quote)
				{
					// A doubled closing quote in the body is one literal, not an end.
					i += 2;
					continue;
				}

				return i + 1;
			}

			i++;
		}

		// End of text before the closing quote.
		return -1;
	}

	/// <summary>
	/// Bounds text to the UTF-8 length limit, appending a marker with the number of bytes left out.
	/// </summary>
	private static CleanedStatementText Truncate(string text, int maximumBytes, bool parseFailed)
	{
		int byteCount = System.Text.Encoding.UTF8.GetByteCount(text);
		if (byteCount <= maximumBytes)
		{
			return new(text, byteCount, parseFailed, false);
		}

		// Room for the marker with up to seven digits.
		int markerBytes = TruncationMarkerPrefix.Length + TruncationMarkerSuffix.Length + 7;
		// With maximumBytes below 28, no text is kept and only the marker remains.
		int budget = Math.Max(0, maximumBytes - markerBytes);
		int keptBytes = 0;
		int position = 0;
		while (position < text.Length)
		{
			char character = text[position];
			// A surrogate pair is measured and kept as a unit, so a cut never splits it.
			bool isSurrogatePair = char.IsHighSurrogate(character)
				&& position + 1 < text.Length
				&& char.IsLowSurrogate(text[position + 1]);
			// UTF-8 width per UTF-16 unit. A lone surrogate counts 3, the width of the replacement
			// character it is encoded as.
			int width = isSurrogatePair ? 4 : character < 0x80 ? 1 : character < 0x800 ? 2 : 3;
			if (keptBytes + width > budget)
			{
				break;
			}

			keptBytes += width;
			position += isSurrogatePair ? 2 : 1;
		}

		return new(
			text.Substring(0, position)
				+ TruncationMarkerPrefix
				+ (byteCount - keptBytes).ToString(CultureInfo.InvariantCulture)
				+ TruncationMarkerSuffix,
			byteCount,
			parseFailed,
			false);
	}

	/// <summary>
	/// Returns <c>true</c> if the character can start an unquoted identifier.
	/// </summary>
	private static bool IsIdentifierFirst(char character)
	{
		// # may start a word so #temp stays one. Where # starts a comment, Clean takes it as one
		// before this check.
		return char.IsLetter(character) || character == '_' || character == '#';
	}

	/// <summary>
	/// Returns <c>true</c> if the character can continue an unquoted identifier.
	/// </summary>
	/// <remarks>
	/// # continues too, so a temporary table name such as #report stays one word.
	/// </remarks>
	private static bool IsIdentifierPart(char character)
	{
		// $ continues a word, so name$x stays one. $1 is read as a placeholder only when $ starts
		// a token.
		return char.IsLetterOrDigit(character) || character == '_' || character == '$' || character == '#';
	}
}
