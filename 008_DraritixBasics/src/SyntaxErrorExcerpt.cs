using System;
using System.Text.RegularExpressions;

namespace Draritix.Basics;

/// <summary>
/// Separates the code excerpt a syntax error carries at the end of its validation message from the description.
///
/// The code excerpt is identified by lines consisting of an optionally indented line number in front of the code vertical line. The description in front of it, which holds no line of the excerpt, is the message.
/// </summary>
public static class SyntaxErrorExcerpt
{
    /// <summary>
    /// Splits a validation message into the description and the code excerpt, when the message carries one. The excerpt is separated by a blank line from the description.
    /// </summary>
    /// <param name="message">Validation message with line endings likely to be environment specific (as <c>Environment.NewLine</c>).</param>
    /// <param name="text">Receives the description of the message.</param>
    /// <param name="excerpt">Receives the code excerpt, <c>null</c> when the message carries none.</param>
    public static void Split(string? message,
        out string? text,
        out string? excerpt)
    {
        // By default the whole message stays as the text and no excerpt is produced; every early
        // return keeps these values.
        text = message;
        excerpt = null;

        if (string.IsNullOrEmpty(message))
        {
            return;
        }

        // System independent line endings; trailing empty lines are dropped.
        string normalized = message.Replace("\r\n", "\n").TrimEnd('\n');

        // Only the last blank line counts, so only the final block can be an excerpt.
        int breakIndex = normalized.LastIndexOf("\n\n", StringComparison.Ordinal);
        if (breakIndex < 0)
        {
            return;
        }

        string candidateExcerpt = normalized[(breakIndex + 2)..];
        string[] lines = candidateExcerpt.Split('\n');
        // A block of a single line is never treated as an excerpt, even if it matches the pattern.
        if (lines.Length < 2)
        {
            return;
        }

        // Parts separated by blank lines are also interesting to users, but no excerpt.
        foreach (string line in lines)
        {
            // One line that doesn't match is enough to reject the whole block. For example, "Note:
            // x" in the block leaves the message unsplit.
            if (!ExcerptLine.IsMatch(line))
            {
                return;
            }
        }

        // The text loses the trailing newlines trimmed earlier, and its line endings become
        // Environment.NewLine.
        text = normalized[..breakIndex].Replace("\n", Environment.NewLine);
        excerpt = candidateExcerpt.Replace("\n", Environment.NewLine);
    }

    /// <summary>
    /// The pattern allows an empty line number, so "  | code" also counts as an excerpt line; it
    /// isn't anchored at the end, so anything may follow the bar.
    /// </summary>
    private static readonly Regex ExcerptLine = new("^ *[0-9]* \\| ", RegexOptions.CultureInvariant);
}
