using System;
using System.Buffers;
using System.Text;

namespace Draritix.Data;

/// <summary>
/// Removes the literals and the noise from a statement text: the comments are dropped, every literal
/// — a string or a number — becomes a question mark and the spaces are collapsed.
/// <para>
/// An unterminated comment, string, dollar-quoted text or bracketed identifier gives <c>null</c>: a
/// wrong hash would merge two statements or split one — which is worse than no hash at all.
/// </para>
/// </summary>
public static partial class SlowStatementTextCleaner
{
  private const string ElidedPrefix = "...[truncated ";
  private const string ElidedSuffix = " bytes]";

  private static string? CleanCore(
    string normalizedText,
    StatementTextDialect dialect)
  {
    var input = normalizedText;
    var sb = new StringBuilder(input.Length);
    var i = 0;

    // The scan is a single pass. Each branch must move i forward or return null, otherwise the
    // loop never ends.
    while (i < input.Length)
    {
      var current = input[i];

      if (char.IsWhiteSpace(current))
      {
        // AppendSpace collapses runs of whitespace and comments into a single space and never adds
        // one at the start.
        AppendSpace(sb);
        i++;
        continue;
      }

      if (current == '#' && dialect.HashComments)
      {
        // A line comment ends before its newline. The newline is then read as whitespace, which
        // only collapses into the space already added.
        while (i < input.Length && input[i] != '\n')
        {
          i++;
        }

        AppendSpace(sb);
        continue;
      }

      if (current == '-' && i + 1 < input.Length && input[i + 1] == '-')
      {
        while (i < input.Length && input[i] != '\n')
        {
          i++;
        }

        AppendSpace(sb);
        continue;
      }

      if (current == '/' && i + 1 < input.Length && input[i + 1] == '*')
      {
        // No nesting: `a /* x /* y */ z */` ends at the first `*/`.
        var end = input.IndexOf("*/", i + 2, StringComparison.Ordinal);
        if (end < 0)
        {
          return null;
        }

        i = end + 2;
        AppendSpace(sb);
        continue;
      }

      // Double-quoted text is tested here first, so in a dialect where it is a string it never
      // reaches the identifier branch below.
      if (current == '\'' || (current == '"' && dialect.DoubleQuotesAreStrings))
      {
        // In a dialect where double quotation marks delimit strings, such a text is a literal too.
        var end = ScanQuoted(input, i, current, dialect.BackslashEscapes);
        if (end < 0)
        {
          return null;
        }

        // Every string literal, whatever its length, becomes the same three characters, so
        // statements that differ only in their values share one fingerprint.
        sb.Append("'?'");

        i = end;
        continue;
      }

      if (current == '"' || current == '`')
      {
        // An identifier: kept as it is.
        var end = ScanQuoted(input, i, current, backslashEscapes: false);
        if (end < 0)
        {
          return null;
        }

        // The identifier keeps its quotation marks and its case, because different names mean
        // different statements.
        sb.Append(input, i, end - i);

        i = end;
        continue;
      }

      if (current == '[')
      {
        // A bracketed identifier ends at the first ']', and nothing inside it is treated as an
        // escape.
        var end = input.IndexOf(']', i + 1);
        if (end < 0)
        {
          return null;
        }

        sb.Append(input, i, end - i + 1);

        i = end + 1;
        continue;
      }

      if (current == '$')
      {
        if (i + 1 < input.Length && char.IsDigit(input[i + 1]))
        {
          // A positional bind parameter: kept as it is — a `$1` and a `$2` are different statements.
          sb.Append('$');
          i++;
          while (i < input.Length && char.IsDigit(input[i]))
          {
            sb.Append(input[i]);
            i++;
          }

          continue;
        }

        // A dollar quote opens with "$$" or "$tag$". The whole opening tag, dollars included, has
        // to appear again to close the literal.
        if (dialect.DollarQuoting && i + 1 < input.Length && (input[i + 1] == '$' || IsWordStart(input[i + 1])))
        {
          var tagEnd = input.IndexOf('$', i + 1);
          if (tagEnd < 0)
          {
            return null;
          }

          var terminator = input.Substring(i, tagEnd - i + 1);
          // The search for the closing tag starts after the opening one, so in "$$" the closing
          // tag is not found in the opening tag itself.
          var end = input.IndexOf(terminator, tagEnd + 1, StringComparison.Ordinal);
          if (end < 0)
          {
            return null;
          }

          sb.Append("'?'");

          i = end + terminator.Length;
          continue;
        }

        // A lone '$' that does not open a dollar quote or a positional parameter stays as it is.
        sb.Append('$');
        i++;
        continue;
      }

      if (current == ':' || current == '@')
      {
        // A named bind parameter (Oracle `:col`, SQL Server `@col`) or a `:=` assignment: kept as it
        // is — a `:a` and a `:b` are different statements.
        sb.Append(current);
        i++;
        // Repeated marks are kept as part of the name, so "@@name" stays whole.
        while (i < input.Length && (input[i] == current || IsWordChar(input[i])))
        {
          sb.Append(input[i]);
          i++;
        }

        continue;
      }

      if (IsWordStart(current))
      {
        var start = i;
        while (i < input.Length && IsWordChar(input[i]))
        {
          i++;
        }

        var word = input.Substring(start, i - start);

        // A prefixed string is only recognised when the quotation mark follows the word directly.
        // "SELECT 'x'" has a space between them, so it is not affected.
        if (i < input.Length && input[i] == '\'' && IsWord(word))
        {
          // A word right in front of a single quotation mark: a string with a prefix (`E'...'`,
          // `N'...'`). The prefix is removed as well.
          var backslash = dialect.BackslashEscapes ||
                          dialect.BackslashEscapesInEscapeStrings &&
                          (word == "E" || word == "e");

          var end = ScanQuoted(input, i, '\'', backslash);
          if (end < 0)
          {
            return null;
          }

          sb.Append("'?'");

          i = end;
          continue;
        }

        if (
          dialect.AlternativeQuoting &&
          (
            word == "q" ||
            word == "Q" ||
            word == "nq" ||
            word == "NQ"
          ) &&
          i + 2 < input.Length &&
          input[i] == '\'')
        {
          // Oracle alternative quoting `Q'<character>...<character>'`, or with a bracket pair fore
          // and aft: the text up to the closing character and quotation mark is the literal.
          var delimiter = input[i + 1];

          // An opening bracket closes with its partner, and any other character closes with
          // itself. For example, "Q'[a]'" ends at "]'".
          char close = delimiter switch
          {
            '[' => ']',
            '(' => ')',
            '{' => '}',
            '<' => '>',
            _ => delimiter
          };

          // The search for the closing pair starts after the delimiter, so with "Q'!!'" the
          // delimiter itself cannot close the literal.
          var end = input.IndexOf(string.Concat(close, "'"), i + 2, StringComparison.Ordinal);
          if (end < 0)
          {
            return null;
          }

          sb.Append("'?'");

          i = end + 2;
          continue;
        }

        if (word == "U" && i + 1 < input.Length && input[i] == '&' && input[i + 1] == '\'')
        {
          // A Unicode string `U&'...'` of standard SQL.
          var end = ScanQuoted(input, i + 1, '\'', backslashEscapes: false);
          if (end < 0)
          {
            return null;
          }

          sb.Append("'?'");

          i = end;
          continue;
        }

        sb.Append(word);
        continue;
      }

      if (char.IsDigit(current))
      {
        // Digits and dots are read as one number, so "1.2.3" also becomes a single '?'. An
        // exponent is only taken when a digit follows it.
        while (i < input.Length && (char.IsDigit(input[i]) || input[i] == '.'))
        {
          i++;
        }

        if (i < input.Length && (input[i] == 'e' || input[i] == 'E') && i + 1 < input.Length && (char.IsDigit(input[i + 1]) || ((input[i + 1] == '+' || input[i + 1] == '-') && i + 2 < input.Length && char.IsDigit(input[i + 2]))))
        {
          i += 2;
          while (i < input.Length && char.IsDigit(input[i]))
          {
            i++;
          }
        }

        sb.Append('?');
        continue;
      }

      if (current == '.' && i + 1 < input.Length && char.IsDigit(input[i + 1]))
      {
        // A decimal number without a leading zero (`.5`). A dot right after a word (`SCHEMA.3`) is a
        // path separator — it may not become a literal.
        if (sb.Length > 0)
        {
          // The check looks at the output already written: the dot belongs to a path only when a
          // word character was just written before it.
          var previous = sb[sb.Length - 1];
          if (IsWordChar(previous))
          {
            sb.Append(current);
            i++;
            continue;
          }
        }

        while (i < input.Length && (char.IsDigit(input[i]) || input[i] == '.'))
        {
          i++;
        }

        if (i < input.Length && (input[i] == 'e' || input[i] == 'E') && i + 1 < input.Length && (char.IsDigit(input[i + 1]) || ((input[i + 1] == '+' || input[i + 1] == '-') && i + 2 < input.Length && char.IsDigit(input[i + 2]))))
        {
          i += 2;
          while (i < input.Length && char.IsDigit(input[i]))
          {
            i++;
          }
        }

        sb.Append('?');
        continue;
      }
      {
        // An operator, a separator or other punctuation: kept as it is.
        sb.Append(current);
        i++;
      }
    }

    // The trim removes the space a leading or trailing comment may have left.
    var cleaned = sb.ToString().Trim();

    // A run of placeholders in a list is shortened to a single "(?, ...)", so IN lists of
    // different lengths share one fingerprint.
    return ListAbbreviation.Replace(cleaned, "$1 (?, ...)");
  }

  private static void AppendSpace(
    StringBuilder sb)
  {
    if (sb.Length > 0 && sb[sb.Length - 1] != ' ')
    {
      sb.Append(' ');
    }
  }
}
