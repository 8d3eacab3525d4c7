/*
 * Maps codes and file extensions onto four shared LexerSetting instances. Lookups by code go
 * through a dictionary keyed by the code constants. Lookups by extension use a switch that hands
 * out the same instances, so results can be compared by reference.
 */
using Draritix.Basics;
using Draritix.Producer.Data;
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Windows.Forms
{
  // ReSharper disable InconsistentNaming
  public static class LexerSettings
  {
    public const string NullLexerName = "null";

    public const string SqlLexerName = "sql";

    public const string XmlLexerName = "xml";

    public const string BatchLexerName = "batch";

    public const string CppLexerName = "cpp";
    
    public const string CssLexerName = "css";

    public const string HypertextLexerName = "hypertext";

    /// <summary>
    /// Static fields initialize in textual order, so Null through Batch exist before
    /// LexersDictionary is built below. The Null label is read from
    /// DataContext.Current.Translations during type initialization, so that context must be ready
    /// before this class is first used.
    /// </summary>
    public static readonly LexerSetting Null = new LexerSetting(
      NullLexerName,
      DataContext.Current.Translations.fenladex_general,
      NullLexerName);

    public static readonly LexerSetting Sql = new LexerSetting(
      SqlLexerName,
      "SQL",
      "sql");

    public static readonly LexerSetting Xml = new LexerSetting(
      XmlLexerName,
      "XML",
      XmlLexerName);

    public static readonly LexerSetting Batch = new LexerSetting(
      BatchLexerName,
      "Batch",
      BatchLexerName);

    private static readonly Dictionary<string, LexerSetting> LexersDictionary =
      new Dictionary<string, LexerSetting>
        {
          { NullLexerName, Null },
          { SqlLexerName, Sql },
          { XmlLexerName, Xml },
          { BatchLexerName, Batch }
        };

    public static IEnumerable<LexerSetting> SupportedLexers => LexersDictionary.Values;

    public static bool TryGetLexerFromCode(GlobalState owner, ExecutionOptions executionOptions, string? code, out LexerSetting? lexerSetting)
    {
      if (String.IsNullOrEmpty(code))
      {
        lexerSetting = null;
        return false;
      }
      
      // The dictionary uses the default string comparer, which is ordinal and case-sensitive:
      // "sql" finds Sql, but "SQL" returns false with a null setting.
      return LexersDictionary.TryGetValue(code, out lexerSetting);
    }

    public static bool TryGetLexerFromExtension(GlobalState owner, ExecutionOptions executionOptions, string? extension, out LexerSetting? lexerSetting)
    {
      lexerSetting = null;

      // The value is lowercased first, so "BAT" matches Batch. A leading dot as in ".sql", or a
      // null extension, falls through to default and returns false.
      switch (extension?.ToLower())
      {
        case "sql":
          lexerSetting = Sql;
          return true;

        case "batch":
        case "cmd":
        case "bat":
          lexerSetting = Batch;
          return true;

        case "xml":
          lexerSetting = Xml;
          return true;

        default:
          lexerSetting = null;
          return false;
      }
    }
  }
}
