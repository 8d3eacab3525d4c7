/*
 * Turns one result row into an array of strings for progress output. Each item of an ISparseArray
 * is formatted independently of culture where possible, and any other row is passed through
 * ToString as a one-element array.
 */
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Formats the items of a row as text. Values longer than
/// <see cref="MaxValueLength"/> characters are truncated.
/// </summary>
public sealed class ProgressRowFormatter : IProgressRowFormatter
{
    private const int MaxValueLength = 4096;

    public string[] Format(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, object? row)
    {
        // A null row gives a one-element array containing null.
        if (!(row is ISparseArray sa))
        {
            return new[] { row?.ToString() };
        }

        var formatted = new string[sa.Length];
        for (int c = 0; c < sa.Length; c++)
        {
            object? item = sa[c];
            // Arms are tried in order. DateTime also implements IFormattable, so its fixed format
            // must come before the general arm. The byte count, unlike the other arms, uses the
            // current culture's N0 format.
            formatted[c] = item switch
            {
                null            => null,
                byte[] bytes    => $"[{bytes.Length:N0} bytes]",
                DateTime dt     => dt.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture),
                IFormattable f  => f.ToString(null, System.Globalization.CultureInfo.InvariantCulture),
                _               => item.ToString()
            };

            string? s = formatted[c];
            // Example: a 5,000-character value becomes its first 4,096 characters plus an
            // ellipsis, 4,097 characters in all.
            if (s != null && s.Length > MaxValueLength)
                formatted[c] = s.Substring(0, MaxValueLength) + "…";
        }
        return formatted;
    }

    public string[] GetColumnNames(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        => sqlExecutionStep.ColumnNames;
}
