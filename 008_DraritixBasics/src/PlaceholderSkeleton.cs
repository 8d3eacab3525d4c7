using System.Collections.Generic;
using System.Linq;

namespace Draritix.Basics;

/// <summary>
/// Tokenizes structural <c>{...}</c> and <c>&amp;n</c> placeholders only — no arbitrary word comparison.
/// </summary>
public sealed class PlaceholderSkeleton
{
  private const string ResourceToken = "{res:";

  private PlaceholderSkeleton(IReadOnlyList<string> tokens, IReadOnlyList<string> resourceTokensInOrder)
  {
    Tokens                  = tokens;
    ResourceTokensInOrder = resourceTokensInOrder;
  }

  public IReadOnlyList<string> Tokens { get; }

  public IReadOnlyList<string> ResourceTokensInOrder { get; }

  public static PlaceholderSkeleton Parse(string? text)
  {
    List<string> tokens      = new();
    List<string> resourceTokens = new();

    if (string.IsNullOrEmpty(text))
    {
      return new PlaceholderSkeleton(tokens, resourceTokens);
    }

    int valuePosition = 0;

    while (valuePosition < text!.Length)
    {
      string? token = ReadTokenAt(text, valuePosition, out int tokenLength, out bool isResourceToken);

      if (token == null)
      {
        valuePosition++;

        continue;
      }

      // Tokens are kept once each in order of first appearance, so repeating {0} in a translation
      // does not count as a difference.
      if (!tokens.Contains(token, System.StringComparer.Ordinal))
      {
        tokens.Add(token);
      }

      if (isResourceToken)
      {
        // Resource tokens keep duplicates and order, unlike the token list, so their sequence can
        // be compared separately.
        resourceTokens.Add(token);
      }

      // Skips the whole token, so characters inside a placeholder are never read as the start of
      // another one.
      valuePosition += tokenLength;
    }

    return new PlaceholderSkeleton(tokens, resourceTokens);
  }

  /// <summary>
  /// True when both skeletons contain the same placeholder tokens (multiset-insensitive).
  /// </summary>
  public bool HasSameTokensAs(PlaceholderSkeleton other)
  {
    // Checks both directions, so a token added in the translation counts as much as one left out.
    return GetTokensMissingFrom(other).Count == 0 && other.GetTokensMissingFrom(this).Count == 0;
  }

  public IReadOnlyList<string> GetTokensMissingFrom(PlaceholderSkeleton other)
  {
    return Tokens.Where(token => !other.Tokens.Contains(token, System.StringComparer.Ordinal)).ToList();
  }

  /// <summary>
  /// True when <c>{res:...}</c> tokens appear in the same order (substring patterns may differ).
  /// </summary>
  public bool HasSameResourceTokenSequenceAs(PlaceholderSkeleton other)
  {
    return ResourceTokensInOrder.SequenceEqual(other.ResourceTokensInOrder, System.StringComparer.Ordinal);
  }

  /// <summary>
  /// Reads one structural placeholder (<c>&amp;1</c>, <c>{}</c>, <c>{n}</c>, <c>{n:Format}</c>, <c>{res:...}</c>).
  /// </summary>
  private static string? ReadTokenAt(string text, int position, out int length, out bool isResourceToken)
  {
    length            = 0;
    isResourceToken = false;

    char value = text[position];

    if (value == '&')
    {
      // Only one digit after the ampersand is read, so &12 gives the token &1.
      if (position + 1 < text.Length && text[position + 1] >= '1' && text[position + 1] <= '9')
      {
        length = 2;

        return text.Substring(position, 2);
      }

      return null;
    }

    if (value != '{')
    {
      return null;
    }

    // Escaped brace {{ up to the next }}.
    if (position + 1 < text.Length && text[position + 1] == '{')
    {
      // An escape with no closing }} gives no token; the parser then moves on one character and
      // reads from the second brace.
      return ReadEscapeBracesAt(text, position, out length);
    }

    // Resource substitution {res:...} — may contain nested braces.
    if (string.CompareOrdinal(text, position, ResourceToken, 0, ResourceToken.Length) == 0)
    {
      isResourceToken = true;

      return ReadResourceTokenAt(text, position, out length);
    }

    return ReadStandardPlaceholderAt(text, position, out length);
  }

  /// <summary>
  /// Reads a doubled brace escape sequence from <c>{{</c> up to and including the next <c>}}</c>.
  /// </summary>
  private static string? ReadEscapeBracesAt(string text, int position, out int length)
  {
    int endOfEscape = text.IndexOf("}}", position + 2, System.StringComparison.Ordinal);

    if (endOfEscape < 0)
    {
      length = 0;

      return null;
    }

    length = endOfEscape + 2 - position;

    return text.Substring(position, length);
  }

  /// <summary>
  /// Reads a <c>{res:...}</c> token with depth tracking for nested braces.
  /// </summary>
  private static string? ReadResourceTokenAt(string text, int position, out int length)
  {
    int depth = 0;

    for (int characterPosition = position; characterPosition < text.Length; characterPosition++)
    {
      if (text[characterPosition] == '{')
      {
        // Starts at the opening brace, so depth is 1 after it; the token ends when a closing brace
        // brings depth back to 0, as in {res:{0}} being one token.
        depth++;
      }
      else if (text[characterPosition] == '}')
      {
        depth--;

        if (depth == 0)
        {
          length = characterPosition + 1 - position;

          return text.Substring(position, length);
        }
      }
    }

    length = 0;

    return null;
  }

  /// <summary>
  /// Reads an indexed placeholder such as <c>{0}</c> or <c>{2:Format}</c>.
  /// </summary>
  private static string? ReadStandardPlaceholderAt(string text, int position, out int length)
  {
    int digitEnd = position + 1;

    while (digitEnd < text.Length && char.IsDigit(text[digitEnd]))
    {
      digitEnd++;
    }

    // At least one digit is needed, so {} and {name} give no token.
    if (digitEnd == position + 1)
    {
      length = 0;

      return null;
    }

    if (digitEnd < text.Length && text[digitEnd] == ':')
    {
      // Everything up to the first closing brace counts as the format, so {2:N0} is one token of
      // length 6.
      int closeBrace = text.IndexOf('}', digitEnd);

      if (closeBrace < 0)
      {
        length = 0;

        return null;
      }

      length = closeBrace + 1 - position;

      return text.Substring(position, length);
    }

    if (digitEnd < text.Length && text[digitEnd] == '}')
    {
      length = digitEnd + 1 - position;

      return text.Substring(position, length);
    }

    length = 0;

    return null;
  }

  public override string ToString()
  {
    // Tokens are joined by spaces, for example "&1 {0} {res:x}".
    return string.Join(" ", Tokens);
  }
}
