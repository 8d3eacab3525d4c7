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
