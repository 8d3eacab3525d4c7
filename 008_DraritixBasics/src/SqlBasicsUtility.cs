namespace Draritix.Basics;

/// <summary>
/// Basic recognition of SQL statements, without parsing them.
/// </summary>
public static class SqlBasicsUtility
{
    /// <summary>
    /// Whether the statement is a SELECT statement.
    /// </summary>
    /// <param name="sqlStatement">SQL statement; may start with white space, comments and parentheses.</param>
    public static bool IsSelectStatement(string sqlStatement)
    {
        return string.Equals(GetFirstKeyword(sqlStatement), "select", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Whether the statement is a SET statement.
    /// </summary>
    /// <param name="sqlStatement">SQL statement; may start with white space and comments.</param>
    public static bool IsSetStatement(string sqlStatement)
    {
        return string.Equals(GetFirstKeyword(sqlStatement), "set", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Whether the text is an identifier of the SQL dialect as written without brackets: a letter
    /// or underscore, followed by letters, digits, underscores, dollar and hash signs, or
    /// <paramref name="additionalCharacters"/>.
    /// </summary>
    /// <param name="additionalCharacters">Characters also allowed after the first one, such as ":"; none when null.</param>
    public static bool IsValidDraritixSql1Identifier(GlobalState owner, ExecutionOptions executionOptions, string text, string additionalCharacters = null)
    {
        if (string.IsNullOrEmpty(text) || !IsIdentifierStart(text[0]))
        {
            return false;
        }

        for (int position = 1; position < text.Length; position++)
        {
            char character = text[position];

            if (!IsIdentifierStart(character)
                && !char.IsAsciiDigit(character)
                && character != '$'
                && character != '#'
                && (additionalCharacters == null || additionalCharacters.IndexOf(character) < 0))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Whether an identifier may start with the character: a letter a to z in either case, an
    /// underscore, or a character from U+00C0 to U+FEFE or U+FF00 to U+FFFD.
    /// </summary>
    private static bool IsIdentifierStart(char character)
    {
        return char.IsAsciiLetter(character)
               || character == '_'
               || (character >= '\u00C0' && character <= '\uFEFE')
               || (character >= '\uFF00' && character <= '\uFFFD');
    }

    /// <summary>
    /// Gets the first word of the statement after white space, comments and opening parentheses.
    /// </summary>
    /// <returns>The first word, or null when there is none.</returns>
    private static string GetFirstKeyword(string sqlStatement)
    {
        if (string.IsNullOrEmpty(sqlStatement))
        {
            return null;
        }

        int position = 0;

        while (position < sqlStatement.Length)
        {
            char c = sqlStatement[position];

            if (char.IsWhiteSpace(c) || c == '(')
            {
                position++;
            }
            else if (c == '-' && position + 1 < sqlStatement.Length && sqlStatement[position + 1] == '-')
            {
                int end = sqlStatement.IndexOf('\n', position);
                position = end < 0 ? sqlStatement.Length : end + 1;
            }
            else if (c == '/' && position + 1 < sqlStatement.Length && sqlStatement[position + 1] == '*')
            {
                int end = sqlStatement.IndexOf("*/", position + 2, StringComparison.Ordinal);
                position = end < 0 ? sqlStatement.Length : end + 2;
            }
            else
            {
                break;
            }
        }

        int start = position;

        while (position < sqlStatement.Length && char.IsLetter(sqlStatement[position]))
        {
            position++;
        }

        return position > start ? sqlStatement.Substring(start, position - start) : null;
    }
}
