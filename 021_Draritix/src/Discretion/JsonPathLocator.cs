namespace Discretion;

/// <summary>
/// Finds places in a JSON text.
/// </summary>
internal static class JsonPathLocator
{
    /// <summary>
    /// Character offset in <paramref name="json"/> of the line and position a JSON reader reports (both from 1), at
    /// most the length of the text.
    /// </summary>
    internal static int GetOffset(string json, int lineNumber, int linePosition)
    {
        int offset = 0;

        for (int line = 1; line < lineNumber && offset < json.Length; line++)
        {
            int endOfLine = json.IndexOf('\n', offset);

            offset = endOfLine < 0 ? json.Length : endOfLine + 1;
        }

        return Math.Min(json.Length, offset + Math.Max(0, linePosition - 1));
    }
}
