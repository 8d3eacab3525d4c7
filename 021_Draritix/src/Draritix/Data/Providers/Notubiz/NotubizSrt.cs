using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Draritix.Data.Providers.Notubiz {

  /// <summary>
  /// Parses SRT subtitle text into its cues.
  /// </summary>
  public static class NotubizSrt
  {
    /// <summary>
    /// One cue: its number, the span in which it appears and the text spoken in that span.
    /// </summary>
    public sealed class Cue
    {
      internal Cue(int number, decimal startSeconds, decimal endSeconds, string text)
      {
        Number = number;
        StartSeconds = startSeconds;
        EndSeconds = endSeconds;
        Text = text;
      }

      public int Number { get; }

      public decimal StartSeconds { get; }

      /// <summary>The end of this span.</summary>
      public decimal EndSeconds { get; }

      /// <summary>Null for a span with a time code but no text of its own.</summary>
      public string Text { get; }
    }

    public static IEnumerable<Cue> Parse(string text)
    {
      if (string.IsNullOrEmpty(text))
      {
        yield break;
      }

      // Line endings are normalised and a leading byte order mark is dropped before the cues are split.
      var lines = text.Replace("\r\n", "\n").Replace('\r', '\n').TrimStart('\uFEFF').Split('\n');
      var position = 0;
      var i = 0;

      while (i < lines.Length)
      {
        while (i < lines.Length && lines[i].Trim().Length == 0)
        {
          i++;
        }

        if (i >= lines.Length)
        {
          yield break;
        }

        int? number = null;

        // The counter line is optional. A block that opens with its time code gets its position as
        // its number.
        if (!lines[i].Contains("-->", StringComparison.Ordinal))
        {
          // A first line that is not a number is still consumed as the counter line.
          if (int.TryParse(lines[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var counted))
          {
            number = counted;
          }

          i++;
        }

        if (i >= lines.Length || !TryParseTiming(lines[i], out var start, out var end))
        {
          // A block without the time code SRT requires is ignored rather than guessed at, and the
          // scan moves to the next block so a following cue in the same answer is not swallowed.
          while (i < lines.Length && lines[i].Trim().Length != 0)
          {
            i++;
          }

          continue;
        }

        i++;

        var body = new StringBuilder();

        // The body ends at the first blank line. Trailing spaces are dropped and leading ones
        // kept.
        while (i < lines.Length && lines[i].Trim().Length != 0)
        {
          if (body.Length > 0)
          {
            body.Append('\n');
          }

          body.Append(lines[i].TrimEnd());
          i++;
        }

        // Only cues that parsed are counted. After two parsed cues, an unnumbered block becomes
        // cue 3 even if a broken block came between them.
        position++;

        yield return new Cue(number ?? position, start, end, body.Length == 0 ? null : body.ToString());
      }
    }

    internal static bool TryParseTiming(string line, out decimal start, out decimal end)
    {
      start = default;
      end = default;

      var separator = line.IndexOf("-->", StringComparison.Ordinal);

      if (separator < 0)
      {
        return false;
      }

      var right = line.Substring(separator + 3).Trim();
      var cut = right.IndexOf(' ');

      // A cue may carry positioning settings after its end time.
      if (cut > 0)
      {
        right = right.Substring(0, cut);
      }

      return TryParseTimeCode(line.Substring(0, separator).Trim(), out start)
        && TryParseTimeCode(right, out end);
    }

    /// <summary>Accepts both "00:01:02,500" and "00:01:02.500".</summary>
    internal static bool TryParseTimeCode(string code, out decimal seconds)
    {
      seconds = default;

      // Comma and dot both act as the decimal separator.
      var parts = code.Replace(',', '.').Split(':');

      if (parts.Length != 3
        || !int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out var hours)
        || !int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var minutes)
        || !decimal.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var rest))
      {
        return false;
      }

      // Minutes and seconds are not range-checked, so "00:00:75" gives 75. "01:02:03.250" gives
      // 3723.25.
      seconds = hours * 3600 + minutes * 60 + rest;

      return true;
    }
  }
}
