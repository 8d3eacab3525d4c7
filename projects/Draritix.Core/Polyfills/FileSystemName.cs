// net48 polyfill: System.IO.Enumeration.FileSystemName (.NET Core 3.0), the simple file-name match that the code calls.
namespace System.IO.Enumeration;

internal static class FileSystemName
{
    /// <summary>
    /// Whether <paramref name="name"/> matches <paramref name="expression"/>, in which '*' matches any run of
    /// characters (none too) and '?' exactly one; other characters match themselves.
    /// </summary>
    public static bool MatchesSimpleExpression(ReadOnlySpan<char> expression, ReadOnlySpan<char> name, bool ignoreCase = true)
    {
        int e = 0, n = 0, starAt = -1, nameAtStar = 0;

        while (n < name.Length)
        {
            if (e < expression.Length && expression[e] == '*')
            {
                starAt = e++;
                nameAtStar = n;
            }
            else if (e < expression.Length && (expression[e] == '?' || CharsMatch(expression[e], name[n], ignoreCase)))
            {
                e++;
                n++;
            }
            else if (starAt >= 0)
            {
                e = starAt + 1;
                n = ++nameAtStar;
            }
            else
            {
                return false;
            }
        }

        while (e < expression.Length && expression[e] == '*')
        {
            e++;
        }

        return e == expression.Length;
    }

    private static bool CharsMatch(char left, char right, bool ignoreCase)
        => left == right || (ignoreCase && char.ToUpperInvariant(left) == char.ToUpperInvariant(right));
}
