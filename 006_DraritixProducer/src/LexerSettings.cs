/*
 * Maps short codes and file extensions to the lexer settings the query tool offers, each of which
 * pairs a code with a GUI label and a lexer name. LexerSettings builds four shared instances
 * (null, SQL, XML and batch) and indexes them by code in one dictionary. Both lookups hand back
 * these same instances. Lookup by code is exact, while lookup by extension ignores case and
 * accepts several batch extensions.
 */
using Draritix.Basics;
using Draritix.Producer.Data;

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// Lexers for programming languages that can be used in the query tool. The label is used in
/// the GUI, the code in files and for lookups, and the lexer name for the components.
/// </summary>

public static class LexerSettings
{
    /// <summary>
    /// The label comes from the current translations once, when the class is first used, so a later
    /// change of language leaves it as it was.
    /// </summary>
    public static readonly LexerSetting Null = new LexerSetting("null", DataContext.Current.Translations.fenladex_general, NullLexerName);
    public static readonly LexerSetting Sql = new LexerSetting("sql", "SQL", SqlLexerName);
    public static readonly LexerSetting Xml = new LexerSetting("xml", "XML", XmlLexerName);
    public static readonly LexerSetting Batch = new LexerSetting("batch", "Batch", BatchLexerName);

    public const string NullLexerName     = "null";
    public const string SqlLexerName      = "sql";
    public const string XmlLexerName      = "xml";
    public const string BatchLexerName    = "batch";
    public const string CppLexerName      = "cpp";
    public const string CssLexerName      = "css";
    public const string HypertextLexerName = "hypertext";
    
    private const   string _null = NullLexerName;
    private const   string _sql  = SqlLexerName;
    private const   string _xml  = XmlLexerName;
    private const string _batch  = BatchLexerName;

    /// <summary>
    /// Static initializers run in textual order, so the four settings exist before this dictionary
    /// reads them; placed above them, it would hold nulls.
    /// </summary>
    private static readonly Dictionary<string, LexerSetting> CodeToLexer = new Dictionary<string, LexerSetting>
    {
        {_null, Null},
        {_sql,  Sql},
        {_xml,  Xml},
        {_batch, Batch}
    };

    public static IEnumerable<LexerSetting> SupportedLexers
    {
        get
        {
            return CodeToLexer.Values;
        }
    }

    public static bool TryGetLexerFromCode(GlobalState owner, ExecutionOptions executionOptions, string code, [NotNullWhen(true)] out LexerSetting? lexerSetting)
    {
        // A null or empty code returns false before the lookup, since Dictionary.TryGetValue
        // throws on a null key.
        if (string.IsNullOrEmpty(code))
        {
            lexerSetting = default;

            return false;
        }

        // The default string comparer makes this case-sensitive: "sql" finds Sql, "SQL" finds
        // nothing.
        return CodeToLexer.TryGetValue(code, out lexerSetting);
    }

    public static bool TryGetLexerFromExtension(GlobalState owner, ExecutionOptions executionOptions, string extension, [NotNullWhen(true)] out LexerSetting? lexerSetting)
    {
        // Lowercasing first lets "BAT" and "bat" both yield Batch; a null extension matches no
        // case and falls through to false, and no extension maps to Null.
        switch (extension?.ToLower())
        {
            case _sql:
                lexerSetting = Sql;

                return true;

            case "batch":
            case "cmd":
            case "bat":
                lexerSetting = Batch;

                return true;

            case _xml:
                lexerSetting = Xml;

                return true;
        }

        lexerSetting = null;

        return false;
    }
}

/// <summary>
/// A lexer in the query tool: a human readable label used in the GUI, code for files and a lexer name for the components.
/// </summary>

public class LexerSetting
{
    private readonly string _code;
    private readonly string _label;
    private readonly string _lexerName;
    
    public LexerSetting(string code, string label, string lexerName)
    {
        _code      = code;
        _label     = label;
        _lexerName = lexerName;
    }
    
    public string Code
    {
        get
        {
            return _code;
        }
    }

    public string Label
    {
        get
        {
            return _label;
        }
    }

    public string LexerName
    {
        get
        {
            return _lexerName;
        }
    }
    
    /// <summary>
    /// Formatting a setting yields its GUI label, e.g. "SQL" for Sql.
    /// </summary>
    public override string ToString()
    {
        return Label;
    }
}
