namespace Draritix.Producer;

/// <summary>
/// Cuts a SQL statement text into individual statements. Statements are separated by empty lines and
/// by lines holding only the GO command or a forward slash.
/// </summary>
public static class SqlStatementSplitter
{
    /// <summary>
    /// A line without executable content between statements, ignoring surrounding space and the
    /// case of GO/go.
    /// </summary>
    public static bool IsSeparatingLine(
        System.ReadOnlySpan<char> line)
    {
        // Surrounding blanks are ignored, so a line of only spaces or tabs counts as empty and
        // separates statements just as a blank line does.
        var trimmed = line.Trim();

        return trimmed.IsEmpty
            || trimmed.Equals("go".AsSpan(), System.StringComparison.OrdinalIgnoreCase)
            || trimmed.Equals("/".AsSpan(), System.StringComparison.Ordinal);
    }

    /// <summary>
    /// All statements in the <paramref name="text"/>, in order of appearance, without the
    /// terminating semi-colon or GO command. Empty list when there is nothing to execute.
    /// </summary>
    public static System.Collections.Generic.IReadOnlyList<SqlStatementText> Split(
        string? text)
    {
        var result = new System.Collections.Generic.List<SqlStatementText>();

        if (string.IsNullOrEmpty(text))
        {
            return result;
        }

        LineInformation(
            text,
            out var lineStarts,
            out var lineEnds);

        int? statementStartLine = null;

        // Runs one step past the last line, treating the end of the text as a separator, so that a
        // statement on the final lines is still emitted.
        for (var i = 0; i <= lineStarts.Count; i++)
        {
            var atEnd = i == lineStarts.Count;
            // At the end the indexing is skipped by the short-circuit, since lineStarts has no
            // entry at index Count.
            var separating = atEnd || IsSeparatingLine(
                text.AsSpan(lineStarts[i], lineEnds[i] - lineStarts[i]));

            if (!separating)
            {
                // Only the first non-separating line of a run sets the start; later lines keep it.
                statementStartLine ??= i;
                continue;
            }

            // A run of lines may still trim to nothing, for example a lone semi-colon, in which
            // case no statement is added.
            if (statementStartLine is { } startLine
                && Trim(
                        text,
                        lineStarts,
                        lineEnds,
                        startLine,
                        i - 1)
                    is { } statement)
            {
                result.Add(statement);
            }

            // Reset after every separator, so consecutive separators never produce an empty
            // statement.
            statementStartLine = null;
        }

        return result;
    }

    /// <summary>
    /// The statement at the line (zero-based) the selection starts on. A selection of multiple
    /// lines runs the first statement which the selection touches.
    /// </summary>
    public static SqlStatementText? GetStatementAtLine(
        string? text,
        int line)
    {
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }

        LineInformation(
            text,
            out var lineStarts,
            out var lineEnds);

        // Clamps the line into range: a negative line becomes 0 and one beyond the text becomes
        // the last line.
        line = System.Math.Max(
            0,
            System.Math.Min(
                line,
                lineStarts.Count - 1));

        // A selection started on a separating line, e.g. right after the previous statement,
        // runs the previous statement rather than nothing.
        if (line > 0 && IsSeparatingLine(text.AsSpan(lineStarts[line], lineEnds[line] - lineStarts[line])))
        {
            // Only one step back is taken, so a line among several consecutive separators can
            // still lead to a null result.
            line--;
        }

        var firstLine = 0;

        // Walks up to the nearest separator; with none, the statement starts at the first line of
        // the text.
        for (var i = line - 1; i >= 0; i--)
        {
            if (IsSeparatingLine(text.AsSpan(lineStarts[i], lineEnds[i] - lineStarts[i])))
            {
                firstLine = i + 1;
                break;
            }
        }

        var lastLine = lineStarts.Count - 1;

        // Walks down to the nearest separator; with none, the statement runs to the last line of
        // the text.
        for (var i = line + 1; i < lineStarts.Count; i++)
        {
            if (IsSeparatingLine(text.AsSpan(lineStarts[i], lineEnds[i] - lineStarts[i])))
            {
                lastLine = i - 1;
                break;
            }
        }

        return Trim(
            text,
            lineStarts,
            lineEnds,
            firstLine,
            lastLine);
    }

    /// <summary>
    /// The statement at the character <paramref name="offset"/> in the <paramref name="text"/>.
    /// An offset outside the text is taken as its start or end.
    /// </summary>
    public static SqlStatementText? GetStatementAtOffset(
        string? text,
        int offset)
    {
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }

        LineInformation(
            text,
            out var lineStarts,
            out _);

        // lineStarts is ascending, so the complement of a miss gives the next line start, and one
        // less is the line containing the offset. For starts [0, 5, 9] and offset 7, BinarySearch
        // returns ~2, giving line 1.
        var index = lineStarts.BinarySearch(
            System.Math.Max(
                0,
                System.Math.Min(
                    offset,
                    text.Length)));

        // An offset of 0 is always found as line 0, so the miss branch never yields -1.
        return GetStatementAtLine(
            text,
            index >= 0
                ? index
                : ~index - 1);
    }

    /// <summary>
    /// Start offset and offset behind the content of each line, terminator not included.
    /// </summary>
    private static void LineInformation(
        string text,
        out System.Collections.Generic.List<int> lineStarts,
        out System.Collections.Generic.List<int> lineEnds)
    {
        lineStarts = new System.Collections.Generic.List<int>();
        lineEnds = new System.Collections.Generic.List<int>();

        var start = 0;

        for (var i = 0; i < text.Length; i++)
        {
            var c = text[i];

            if (c != '\r' && c != '\n')
            {
                continue;
            }

            // Each CR, LF or CRLF ends one line, so a lone CR and a lone LF each count as a line
            // break.
            lineStarts.Add(start);
            lineEnds.Add(i);

            if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
            {
                // Skips the LF of a CRLF pair so that it does not produce an extra empty line.
                i++;
            }

            start = i + 1;
        }

        // The text after the last terminator is always added as a final line, even when empty, so
        // there is always at least one line.
        lineStarts.Add(start);
        lineEnds.Add(text.Length);
    }

    /// <summary>
    /// The statement of the lines <paramref name="first"/> .. <paramref name="last"/> after
    /// removing the separating lines at the start and end. Null when those line are all without
    /// executable statement.
    /// </summary>
    private static SqlStatementText? Trim(
        string text,
        System.Collections.Generic.List<int> lineStarts,
        System.Collections.Generic.List<int> lineEnds,
        int first,
        int last)
    {
        // Both loops skip separating lines, so a GO or slash line at either edge of the range is
        // not part of the statement.
        while (first <= last && IsSeparatingLine(text.AsSpan(lineStarts[first], lineEnds[first] - lineStarts[first])))
        {
            first++;
        }

        while (last >= first && IsSeparatingLine(text.AsSpan(lineStarts[last], lineEnds[last] - lineStarts[last])))
        {
            last--;
        }

        if (first > last)
        {
            return null;
        }

        var lastLine = text.AsSpan(lineStarts[last], lineEnds[last] - lineStarts[last]);
        // End of the statement content on the last line, excluding trailing blanks.
        var trimmedEndsAt = lineStarts[last] + lastLine.TrimEnd().Length;

        // The terminating semi-colon is left off, unless it follows END as in a block or trigger body.
        if (lastLine.TrimEnd().EndsWith(";".AsSpan(), System.StringComparison.Ordinal)
            && !lastLine.TrimEnd().EndsWith("end;".AsSpan(), System.StringComparison.OrdinalIgnoreCase))
        {
            // Cuts at the last semi-colon of the trimmed line, and that semi-colon is the final
            // character because the line ends with one.
            trimmedEndsAt = lineStarts[last]
                + lastLine.TrimEnd()
                    .LastIndexOf(';');
        }

        // The text is trimmed again because the first line may begin with indentation. The offsets
        // still cover the full first and last lines.
        var statementText = text.Substring(
                lineStarts[first],
                trimmedEndsAt - lineStarts[first])
            .Trim();

        if (statementText.Length == 0)
        {
            return null;
        }

        return new SqlStatementText(
            statementText,
            first,
            last,
            lineStarts[first],
            lineEnds[last]);
    }
}
