/*
 * Converts between connection string text and attribute collections. SplitIntoPairs scans the text
 * from left to right into ConnectionStringPair items, handling plain, brace-wrapped and quoted
 * values. GetConnectionAttributes feeds those pairs into a ConnectionStringAttributes. A repeated
 * name overwrites the earlier value with a warning instead of adding a second entry.
 * SetConnectionAttributes joins attributes back with ";" and wraps values containing "=" or ";" in
 * braces so the parser can read them again.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Tools to handle connection strings.
/// </summary>
public static class ConnectionString
{
  private const char _equalSign = '=';
  private const char _semicolon = ';';
  private const string _semicolonString = ";";


  [return: NotNullIfNotNull("connectionString")]
  public static ConnectionStringAttributes GetConnectionAttributes(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string providerName,
    string dataContainerId,
    string connectionString,
    string connectionStringAttributeValueOrigin
  )
  {
    // Both null and empty text return null.
    if (!string.IsNullOrEmpty(connectionString))
    {
      if (string.IsNullOrEmpty(connectionStringAttributeValueOrigin))
      {
        connectionStringAttributeValueOrigin = "Connection string.";
      }

      ConnectionStringAttributes attributes =
        new ConnectionStringAttributes(owner, executionOptions, providerName, dataContainerId, null);
      List<ConnectionStringPair> pairs = SplitIntoPairs(connectionString);
      foreach (ConnectionStringPair pair in pairs)
      {
        // Lookup is case-insensitive, so "Server=a;server=b" ends as one attribute with value b,
        // keeping the first name's spelling.
        if (attributes.TryGet(pair.Name, out ConnectionStringAttribute existing))
        {
          DraritixTrace
            .WriteLine(
              owner,
              executionOptions,
              $"Overwrite previously defined value of attribute '{pair.Name}'.",
              "itgencsg008",
              LoggingLevel.Warning
            );

          existing.SetValue(owner, executionOptions, pair.Value, "itgencsg011");
          // Appends "Merge duplicate." to the attribute's origin text.
          existing.ExtendValueOrigin("Merge duplicate.");
        }
        else
        {
          // Sensitivity is passed as null, meaning unknown, so later value changes are traced
          // without showing the values.
          ConnectionStringAttribute connectionAttribute =
            new ConnectionStringAttribute(owner, executionOptions, pair.Name, pair.Value, "itgencsg009",
              connectionStringAttributeValueOrigin, null);

          attributes.AddOrReplace(owner, executionOptions, connectionAttribute);
        }
      }

      return attributes;
    }

    return null;
  }

  public static List<ConnectionStringPair> SplitIntoPairs(string connectionString)
  {
    List<ConnectionStringPair> results = [];
    if (connectionString == null || connectionString.Length == 0)
    {
      return results;
    }

    int currentPosition = 0;

    while (currentPosition < connectionString.Length)
    {
      // The nearer of "=" and ";" decides where the name ends. If ";" comes first, the name has no
      // value.
      int equalIndex = connectionString.IndexOf(_equalSign, currentPosition);
      int semicolonIndex = connectionString.IndexOf(_semicolon, currentPosition);
      int terminatingIndex;
      if (equalIndex == -1)
      {
        terminatingIndex = semicolonIndex;
      }
      else if (semicolonIndex == -1)
      {
        terminatingIndex = equalIndex;
      }
      else
      {
        terminatingIndex = Math.Min(equalIndex, semicolonIndex);
      }

      // Text after the last separator is dropped. For "a=1;b", only pair a with value "1" is
      // returned.
      if (terminatingIndex < 0)
      {
        // No more separator.
        break;
      }

      int pairStartIndex = currentPosition;

      string nameText = connectionString.Substring(currentPosition, terminatingIndex - currentPosition);

      string value;
      int endValueIndexNew;
      // For example, "flag;" gives a pair named flag with a null value.
      if (semicolonIndex == terminatingIndex)
      {
        // No value definition.
        value = null;
        endValueIndexNew = terminatingIndex;
        currentPosition = terminatingIndex + 1;
      }
      else
      {
        int startValueIndex = equalIndex + 1;
        // An "=" as the very last character gives a null value.
        if (startValueIndex >= connectionString.Length)
        {
          value = null;
          endValueIndexNew = connectionString.Length;
          currentPosition = connectionString.Length;
        }
        else if (connectionString[startValueIndex] == '{')
        {
          int endValueIndex = connectionString.IndexOf('}', startValueIndex);
          if (endValueIndex >= 0)
          {
            value = connectionString.Substring(startValueIndex + 1, endValueIndex - startValueIndex - 1);
            endValueIndexNew = endValueIndex + 1;
            currentPosition = endValueIndex + 2;
          }
          else
          {
            // Without a closing brace, the rest of the text, including the "{", becomes the value.
            value = connectionString.Substring(startValueIndex);
            endValueIndexNew = connectionString.Length;
            currentPosition = connectionString.Length;
          }
        }
        else if (connectionString[startValueIndex] is '\'' or '"')
        {
          // A doubled quote character inside the value stands for one literal quote. The loop
          // skips such pairs to find the closing quote.
          char escapeChar = connectionString[startValueIndex];
          int terminatingEscape = connectionString.IndexOf(escapeChar, startValueIndex + 1);

          int actualEscape = terminatingEscape;
          bool inEscape;
          do
          {
            // Dual marks means escaping.
            if (terminatingEscape >= 0)
            {
              if (terminatingEscape < connectionString.Length - 2)
              {
                if (connectionString[terminatingEscape + 1] == escapeChar)
                {
                  // For "a='x''y'", the quote at 4 is followed by another at 5, so the search
                  // continues and finds the closing quote at 7.
                  actualEscape = terminatingEscape + 1;
                  inEscape = true;

                  terminatingEscape = connectionString.IndexOf(escapeChar, actualEscape + 1);
                }
                else
                {
                  actualEscape = terminatingEscape;
                  inEscape = false;
                }
              }
              else
              {
                actualEscape = terminatingEscape;
                inEscape = false;
              }
            }
            else
            {
              inEscape = false;
              actualEscape = connectionString.Length - 1;
            }
          } while (inEscape);

          // Terminating single quote.
          if (terminatingEscape >= 0)
          {
            // In the example above, the raw text "x''y" between the quotes is un-doubled to "x'y".
            value = connectionString.Substring(startValueIndex + 1, actualEscape - startValueIndex - 1)
              .Replace($"{escapeChar}{escapeChar}", $"{escapeChar}");
            endValueIndexNew = terminatingEscape + 1;
            // +2 skips the closing quote and the separator after it.
            currentPosition = terminatingEscape + 2;
          }
          else
          {
            // Without a closing quote, the rest of the text, including the opening quote, becomes
            // the value.
            value = connectionString.Substring(startValueIndex);
            endValueIndexNew = connectionString.Length;
            currentPosition = connectionString.Length;
          }
        }
        else
        {
          // Terminating semicolon.
          int endValueIndex = connectionString.IndexOf(_semicolon, startValueIndex);
          if (endValueIndex >= 0)
          {
            value = connectionString.Substring(startValueIndex, endValueIndex - startValueIndex);
            endValueIndexNew = endValueIndex;
            currentPosition = endValueIndex + 1;
          }
          else
          {
            value = connectionString.Substring(startValueIndex);
            endValueIndexNew = connectionString.Length;
            currentPosition = connectionString.Length;
          }
        }
      }

      // The span runs from the name to the end of the value. It includes a closing brace or quote
      // but not a trailing ";".
      results.Add(new ConnectionStringPair(nameText, value, pairStartIndex,
        endValueIndexNew - pairStartIndex));
    }

    return results;
  }

  public static string SetConnectionAttributes(ConnectionStringAttributes attributes)
  {
    // A null collection gives null, while an empty collection gives an empty string.
    if (attributes != null)
    {
      StringBuilder builder = new StringBuilder(128);

      bool first = true;

      foreach (ConnectionStringAttribute pair in attributes)
      {
        // Attributes with an empty name are left out entirely.
        if (!string.IsNullOrEmpty(pair.Name))
        {
          if (first)
          {
            first = false;
          }
          else
          {
            builder.Append(_semicolon);
          }

          builder.Append(pair.Name);
          builder.Append(_equalSign);

          object val = pair.GetValue();
          // Values containing "=" or ";" are wrapped in braces, so "x;y" is written as "{x;y}",
          // which SplitIntoPairs reads back as "x;y". A null value is written as "Name=".
          if (val is string text && (text.Contains(_equalSign) || text.Contains(_semicolon)))
          {
            builder.Append('{');
            builder.Append(val);
            builder.Append('}');
          }
          else
          {
            builder.Append(val);
          }
        }
      }

      return builder
        .ToString();
    }

    return null;
  }
}
