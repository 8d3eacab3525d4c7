using System;
using System.Collections.Generic;

namespace Draritix.Data.Providers.Discovery;

/// <summary>
/// Reads the contents of a .ini file into sections.
/// </summary>
public static class IniReader
{
  /// <summary>
  /// Groups the lines into sections, in the file order. Key-value pairs before the first [section]
  /// go into a section with the name ''. '#' and ';' start comments.
  /// </summary>
  public static List<KeyValuePair<String, Dictionary<String, String>>> Read(IEnumerable<String> lines)
  {
    List<KeyValuePair<String, Dictionary<String, String>>> result = new(8);
    Dictionary<String, String> current = new(StringComparer.OrdinalIgnoreCase);
    // The unnamed section always comes first, even when it is empty, so the result is never empty.
    result.Add(new KeyValuePair<String, Dictionary<String, String>>(String.Empty, current));

    foreach (var rawLine in lines)
    {
      var line = rawLine.Trim();

      if (line.Length == 0 || line.StartsWith(";", StringComparison.Ordinal) || line.StartsWith("#", StringComparison.Ordinal))
      {
        continue;
      }

      if (line.StartsWith("[", StringComparison.Ordinal) && line.EndsWith("]", StringComparison.Ordinal))
      {
        // A repeated section name becomes a separate entry; sections are not merged.
        current = new Dictionary<String, String>(StringComparer.OrdinalIgnoreCase);
        result.Add(new KeyValuePair<String, Dictionary<String, String>>(line.Substring(1, line.Length - 2).Trim(), current));

        continue;
      }

      var separator = line.IndexOf('=');

      // Lines without '=' or with an empty key are ignored, and a repeated key overwrites the
      // earlier value.
      if (separator > 0)
      {
        // Quotes are trimmed from keys only. Values keep theirs, and an inline ';' stays part of
        // the value.
        current[line.Substring(0, separator).Trim().Trim('"')] = line.Substring(separator + 1).Trim();
      }
    }

    return result;
  }
}
