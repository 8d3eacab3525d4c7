namespace Draritix.Basics;

/// <summary>
/// Reads a string from a start position on, without copying the rest of the string.
/// </summary>
public sealed class RangedStringReader : TextReader
{
    private readonly string text;

    private int position;

    /// <summary>
    /// Construct a reader of the text from the start position to its end.
    /// </summary>
    /// <param name="text">Text to read.</param>
    /// <param name="start">Position of the first character to read.</param>
    public RangedStringReader(string text, int start)
    {
        ArgumentNullException.ThrowIfNull(text);

        if (start < 0 || start > text.Length)
        {
            throw new ArgumentOutOfRangeException(nameof(start));
        }

        this.text = text;
        position = start;
    }

    /// <inheritdoc />
    public override int Peek()
    {
        return position < text.Length ? text[position] : -1;
    }

    /// <inheritdoc />
    public override int Read()
    {
        return position < text.Length ? text[position++] : -1;
    }

    /// <inheritdoc />
    public override int Read(char[] buffer, int index, int count)
    {
        int available = Math.Min(count, text.Length - position);

        if (available <= 0)
        {
            return 0;
        }

        text.CopyTo(position, buffer, index, available);
        position += available;

        return available;
    }
}
