namespace Draritix.Producer;

/// <summary>
/// Text fragment of a SQL statement inside a larger script.
/// </summary>
public readonly struct SqlStatementText
{
    /// <summary>
    /// Full SQL text, for example with comments.
    /// </summary>
    public string Text { get; }

    /// <summary>
    /// The line in the script where this statement starts.
    /// </summary>
    public int StartLine { get; }

    /// <summary>
    /// The line in the script where this statement ends.
    /// </summary>
    public int EndLine { get; }

    /// <summary>
    /// First character position in the script.
    /// </summary>
    public int StartOffset { get; }

    /// <summary>
    /// Character position in the script beyond the end of this statement.
    /// </summary>
    public int EndOffset { get; }

    /// <summary>
    /// Constructor.
    /// </summary>
    public SqlStatementText(
        string text,
        int startLine,
        int endLine,
        int startOffset,
        int endOffset)
    {
        // No checks are made here; the lines and offsets are stored as given.
        Text = text;

        StartLine = startLine;
        EndLine = endLine;

        StartOffset = startOffset;
        // The end offset is exclusive, so the statement's length is EndOffset - StartOffset.
        EndOffset = endOffset;
    }
}
