using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace AddressBlocking;

/// <summary>
/// Finds the table references in a SQL statement and splits a multi-part name into its parts.
/// </summary>
internal static class ReferenceParser
{
  /// <summary>
  /// A table reference after FROM or JOIN, in the group "reference": one to four parts separated
  /// by dots, each plain, [bracketed] or "quoted".
  /// </summary>
  public static readonly Regex SqlSearchRegex = new(
    @"\b(?:from|join)\s+(?<reference>(?:\[(?:[^\]]|\]\])*\]|""(?:[^""]|"""")*""|[\w@#$]+)(?:\s*\.\s*(?:\[(?:[^\]]|\]\])*\]|""(?:[^""]|"""")*""|[\w@#$]+)){0,3})",
    RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

  /// <summary>
  /// Splits a name such as <c>db.dbo.[my table]</c> into its parts, left to right, without
  /// brackets or quotes; a doubled closing bracket or quote stands for one.
  /// </summary>
  public static string[] ParseReference(string reference)
  {
    var parts = new List<string>();
    var part = new StringBuilder();
    char? closing = null;

    for (var i = 0; i < reference.Length; i++)
    {
      var c = reference[i];

      if (closing != null)
      {
        if (c != closing)
        {
          part.Append(c);
        }
        else if (i + 1 < reference.Length && reference[i + 1] == closing)
        {
          part.Append(c);
          i++;
        }
        else
        {
          closing = null;
        }
      }
      else if (c == '[')
      {
        closing = ']';
      }
      else if (c == '"')
      {
        closing = '"';
      }
      else if (c == '.')
      {
        parts.Add(part.ToString());
        part.Clear();
      }
      else if (!char.IsWhiteSpace(c))
      {
        part.Append(c);
      }
    }

    parts.Add(part.ToString());

    return parts.ToArray();
  }
}
