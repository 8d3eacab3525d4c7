using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;

using Draritix.Data;


namespace Draritix.Producer;



/// <summary>
///     Applies interactive changes to a connection string while preserving the raw pairs that were not explicitly edited.
/// </summary>
/// <remarks>
///     Store raw parts of the connection string to reconstruct as faithfully as possible.
/// </remarks>
public sealed class ConnectionStringPatch
{
  /// <summary>
  /// Kept so that Apply can return the text unchanged, including its original spacing and quoting,
  /// when no field was edited.
  /// </summary>
  private readonly string _baselineText;
  private readonly List<BaselinePair> _baselinePairs = new();


  /// <summary>
  ///     Creates a patch over an existing connection string.
  /// </summary>
  /// <param name="baselineText">The raw connection string as supplied by the end user.</param>
  /// <param name="fieldOf">Maps a raw keyword/value pair to its matching view-model field.</param>
  public ConnectionStringPatch(string baselineText, Func<ConnectionStringPair, ConnectionFieldViewModel> fieldOf)
  {
    _baselineText = baselineText;

    if (string.IsNullOrEmpty(baselineText))
    {
      return;
    }

    // Each pair keeps its own raw text and the field it maps to, so untouched pairs can be written
    // back verbatim.
    foreach (var pair in ConnectionString.SplitIntoPairs(baselineText))
    {
      _baselinePairs.Add(
        new BaselinePair(
          pair,
          pair.GetText(baselineText),
          fieldOf(pair)));
    }
  }


  /// <summary>
  ///     The raw connection string provided by the end user.
  /// </summary>
  public string BaselineText => _baselineText;


  /// <summary>
  ///     Produces the connection string text applying the changed fields.
  /// </summary>
  /// <param name="fields">The view-model fields currently shown.</param>
  /// <returns>The patched connection string text, or null when no connection should be set at all.</returns>
  public string Apply(IEnumerable<ConnectionFieldViewModel> fields)
  {
    // Only edited fields matter; an empty list means the baseline text comes back as it was, null
    // or empty included.
    var fieldList = fields.Where(a => a.IsChanged).ToList();

    if (fieldList.Count == 0)
    {
      return BaselineText;
    }

    var parts                    = new List<string>();
    var usedFields               = new HashSet<ConnectionFieldViewModel>();

    foreach (var pair in _baselinePairs)
    {
      var baselineField = pair.Field;

      // Pairs without a field, or whose field was not edited, are copied exactly, so unknown
      // keywords survive a patch.
      if (baselineField == null || !baselineField.IsChanged)
      {
        // Put back exactly as the end user provided.
        parts.Add(pair.Text);

        continue;
      }

      // When several raw pairs map to the same field, only the first is rewritten and later
      // duplicates are dropped; a field that is no longer set removes its pair.
      if (!usedFields.Add(baselineField) || !baselineField.IsSet)
      {
        continue;
      }

      // The keyword keeps the user's spelling from the original text rather than the field key.
      parts.Add(BuildKeywordText(pair.Raw.Name, baselineField.ValueAsText));
    }

    // Runs after the baseline loop so that new keywords are appended after all existing pairs, and
    // fields already written are skipped.
    foreach (var field in fieldList)
    {
      if (!field.IsSet || !usedFields.Add(field))
      {
        continue;
      }

      // A field not found in the original text was added just now.
      parts.Add(BuildKeywordText(field.Key, field.ValueAsText));
    }

    // With every pair removed, null signals that no connection should be set instead of an empty
    // string.
    return parts.Count != 0 ? string.Join(";", parts) : null;
  }


  /// <summary>
  ///     Returns the names of the keywords which differ from the original connection string.
  /// </summary>
  /// <param name="fields">The view-model fields currently shown.</param>
  /// <returns>The changed keywords.</returns>
  public HashSet<string> GetChangedKeywords(IEnumerable<ConnectionFieldViewModel> fields)
  {
    var changedKeywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    var usedFields      = new HashSet<ConnectionFieldViewModel>();

    // Every mapped field counts as used even when unchanged, so it is never reported under its
    // field key as a new keyword.
    foreach (var pair in _baselinePairs)
    {
      if (pair.Field == null)
      {
        continue;
      }

      usedFields.Add(pair.Field);

      if (pair.Field.IsChanged)
      {
        // The name is reported as the user spelled it, trimmed; the set ignores case, so "Server"
        // and "server" count once.
        changedKeywords.Add(pair.Raw.Name.Trim());
      }
    }

    foreach (var field in fields)
    {
      if (field.IsChanged && field.IsSet && !usedFields.Contains(field))
      {
        changedKeywords.Add(field.Key.Trim());
      }
    }

    return changedKeywords;
  }


  /// <summary>
  ///     Renders a keyword/value pair in connection string notation.
  /// </summary>
  /// <param name="keyword">The keyword.</param>
  /// <param name="value">The value as text.</param>
  /// <returns>The pair text.</returns>
  private static string BuildKeywordText(string keyword, string value)
  {
    var builder = new StringBuilder();

    // Lets the framework apply quoting and escaping to the value, for example when it holds a
    // semicolon or quotes.
    DbConnectionStringBuilder.AppendKeyValuePair(builder, keyword.Trim(), value);

    return builder.ToString();
  }



  /// <summary>
  ///     Gets the keyword native to the provider behind the supplied builder.
  /// </summary>
  /// <param name="createBuilder">Creates an empty builder which understands the provider's keywords.</param>
  /// <param name="keyword">The keyword, possibly a synonym or shortened form.</param>
  /// <param name="value">The value, used to discover the native spelling.</param>
  /// <param name="exception">The exception raised when the provider does not accept the value, null otherwise.</param>
  /// <returns>The native keyword, null when the provider does not understand the keyword itself.</returns>
  public static string GetNativeKeyword(Func<DbConnectionStringBuilder> createBuilder, string keyword, string value, out Exception exception)
  {
    exception = null;

    if (value == null)
    {
      // A keyword alone is not accepted by any builder.
      return null;
    }

    var builder = createBuilder();

    if (builder == null)
    {
      return null;
    }

    try
    {
      // The builder stores the value under its own canonical keyword, so a synonym set here comes
      // back in the provider's spelling.
      builder[keyword.Trim()] = value;
    }
    catch (Exception exc)
    {
      exception = exc;

      return null;
    }

    var pairs = ConnectionString.SplitIntoPairs(builder.ConnectionString);

    // Anything other than exactly one pair means the keyword did not map cleanly to a single
    // native keyword.
    if (pairs.Count != 1)
    {
      return null;
    }

    return pairs[0].Name.Trim();
  }



  private sealed class BaselinePair
  {
    public BaselinePair(ConnectionStringPair raw, string text, ConnectionFieldViewModel field)
    {
      Raw   = raw;
      Text  = text;
      Field = field;
    }


    public ConnectionStringPair Raw { get; }


    public string Text { get; }


    public ConnectionFieldViewModel Field { get; }
  }
}
