/*
 * Replaces ${env:NAME} and ${file:PATH} tokens with an environment variable's value or a small
 * file's text. Every lookup failure is reported as a FormatException that quotes the placeholder.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace Draritix.Basics;

public static class ConfigurationPlaceholders
{
    public const int MAX_FILE_BYTES = 64 * 1024;

    /// <summary>
    /// The kind must be lowercase env or file, and the target runs up to the first closing brace. A
    /// match taking longer than one second throws a RegexMatchTimeoutException.
    /// </summary>
    private static readonly Regex PATTERN = new(
        @"\$\{(env|file):([^}]+)\}",
        RegexOptions.CultureInvariant,
        TimeSpan.FromSeconds(1));

    public static string Expand(string text)
    {
        // One pass prevents a resolved secret containing "${...}" from becoming a second source.
        return PATTERN.Replace(text, (match) => Evaluate(match.Groups[1].Value, match.Groups[2].Value, match.Value));
    }

    private static string Evaluate(string kind, string target, string expression)
    {
        if (kind == "env")
        {
            string value = Environment.GetEnvironmentVariable(target);
            if (value == null)
            {
                throw new FormatException("The placeholder '" + expression + "' names an environment variable which is not set.");
            }
            return value;
        }

        // The regex allows only the two kinds, so every non-env match reaches this file branch.
        try {
            var info = new FileInfo(target);
            // The limit is 65,536 bytes. A missing file makes Length throw a
            // FileNotFoundException, which is an IOException and is caught below.
            if (info.Length > MAX_FILE_BYTES)
            {
                throw new FormatException($"The placeholder '{expression}' names a file over {MAX_FILE_BYTES:N0} bytes.");
            }

            // Trailing CR and LF characters are removed, so a file ending with a newline yields
            // its bare value.
            return File.ReadAllText(target, Encoding.UTF8).TrimEnd('\r', '\n');
        } catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
        {
            throw new FormatException("The placeholder '" + expression + "' names a file which cannot be read.", ex);
        }
    }
}
