namespace Draritix.Data;

/// <summary>
/// Vocabulary of a SQL dialect: the keywords, functions and other reserved words it owns.
///
/// </summary>
/// <remarks>
/// </remarks>
public class SqlVocabulary
{
    /// <summary>
    /// Starting capacity for the five large word sets. The three smaller sets start at the default
    /// size and grow on demand.
    /// </summary>
    private const int
        InitialCapacity = 256;

    private string
        dialect;

    private bool
        isUniversalSql;

    private readonly HashSet<string>
        keywords;

    private readonly HashSet<string>
        reservedWords;

    private readonly HashSet<string>
        functions;

    private readonly HashSet<string>
        dataTypes;

    private readonly HashSet<string>
        constants;

    private readonly HashSet<string>
        tableFunctions;

    private readonly HashSet<string>
        packages;

    private readonly HashSet<string>
        statements;

    private bool
        reservedWordsReportedByDriver;

    private bool
        dataTypesReportedByDriver;

    /// <summary>
    /// Constructs a new, empty vocabulary.
    /// </summary>
    public SqlVocabulary()
    {
        // Every set compares ordinally and ignores case, so "select" and "SELECT" are one entry
        // and culture rules never apply.
        keywords = new HashSet<string>(InitialCapacity, StringComparer.OrdinalIgnoreCase);
        reservedWords = new HashSet<string>(InitialCapacity, StringComparer.OrdinalIgnoreCase);
        functions = new HashSet<string>(InitialCapacity, StringComparer.OrdinalIgnoreCase);
        dataTypes = new HashSet<string>(InitialCapacity, StringComparer.OrdinalIgnoreCase);
        constants = new HashSet<string>(InitialCapacity, StringComparer.OrdinalIgnoreCase);
        tableFunctions = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        packages = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        statements = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Name of the SQL dialect the vocabulary is valid for.
    /// </summary>
    /// <value>
    /// SQL dialect name; null when the vocabulary is not dialect specific.
    /// </value>
    /// <remarks>
    /// </remarks>
    public string Dialect
    {
        get => dialect;
        set => dialect = value;
    }

    /// <summary>
    /// Whether the provided dialect equals the Draritix.Data SQL dialect.
    /// </summary>
    /// <value>
    /// True if the provided dialect  equals Draritix.Data; false for all other dialects.
    /// </value>
    /// <remarks>
    /// </remarks>
    public bool
        IsUniversalSql
    {
        get => isUniversalSql;
        set => isUniversalSql = value;
    }

    /// <summary>
    /// Set of reported SQL keywords.
    /// </summary>
    /// <value>
    /// Set of SQL keywords, case-insensitive.
    /// </value>
    /// <remarks>
    /// </remarks>
    public HashSet<string> Keywords => keywords;

    /// <summary>
    /// Set of reported SQL reserved words.
    /// </summary>
    /// <value>
    /// Set of SQL reserved words, case-insensitive.
    /// </value>
    /// <remarks>
    /// </remarks>
    public HashSet<string> ReservedWords => reservedWords;

    /// <summary>
    /// Set of reported SQL functions.
    /// </summary>
    /// <value>
    /// Set of SQL functions, case-insensitive.
    /// </value>
    /// <remarks>
    /// </remarks>
    public HashSet<string> Functions => functions;

    /// <summary>
    /// Set of reported SQL data types.
    /// </summary>
    /// <value>
    /// Set of SQL data types, case-insensitive.
    /// </value>
    /// <remarks>
    /// </remarks>
    public HashSet<string> DataTypes => dataTypes;

    /// <summary>
    /// Set of reported SQL constants.
    /// </summary>
    /// <value>
    /// Set of reported SQL constants, case-insensitive.
    /// </value>
    /// <remarks>
    /// </remarks>
    public HashSet<string> Constants => constants;

    /// <summary>
    /// Set of reported SQL table functions.
    /// Table function are functions in the FROM clause that are not enriched with foreign keys.
    /// </summary>
    /// <value>
    /// Set of reported table functions, case-insensitive.
    /// </value>
    /// <remarks>
    /// </remarks>
    public HashSet<string> TableFunctions => tableFunctions;

    /// <summary>
    /// Set of reported SQL packages.
    /// </summary>
    /// <value>
    /// Set of reported SQL packages, case-insensitive.
    /// </value>
    /// <remarks>
    /// A package is a generic Oracle concept to group logical database objects, such as procedures, in one namespace.
    /// </remarks>
    public HashSet<string> Packages => packages;

    /// <summary>
    /// Set of reported SQL statements.
    /// </summary>
    /// <value>
    /// Set of reported SQL statements, case-insensitive.
    /// </value>
    /// <remarks>
    /// </remarks>
    public HashSet<string> Statements => statements;

    /// <summary>
    /// Whether the reserved words are reported as reliable. Some ADO.NET providers report no reserved words at all.
    /// </summary>
    /// <value>
    /// True if the reserved words are reported as reliable, false otherwise.
    /// </value>
    /// <remarks>
    /// </remarks>
    public bool
        ReservedWordsReportedByDriver
    {
        get => reservedWordsReportedByDriver;
        set => reservedWordsReportedByDriver = value;
    }

    /// <summary>
    /// Whether the data types are reported as reliable. Some ADO.NET providers report no data types at all.
    /// </summary>
    /// <value>
    /// True if the data types are reported as reliable, false otherwise.
    /// </value>
    /// <remarks>
    /// </remarks>
    public bool
        DataTypesReportedByDriver
    {
        get => dataTypesReportedByDriver;
        set => dataTypesReportedByDriver = value;
    }

    /// <summary>
    /// Gets the full set of SQL vocabulary categories to which the provided word belongs.
    /// </summary>
    /// <param name="word">Word to classify.</param>
    /// <returns>Set of categories; None if the word is unknown to the vocabulary.</returns>
    /// <remarks>
    /// </remarks>
    public SqlVocabularyCategory GetCategories(string word)
    {
        // A null or empty word returns None without consulting any set.
        if (string.IsNullOrEmpty(word))
        {
            return SqlVocabularyCategory.None;
        }

        // Flags accumulate, so a word found in several sets reports all of them. For example, a
        // word in Functions and DataTypes yields Function | DataType.
        var
            categories = SqlVocabularyCategory.None;

        if (Keywords.Contains(word))
        {
            categories |= SqlVocabularyCategory.Keyword;
        }

        if (ReservedWords.Contains(word))
        {
            // A reserved word also sets Keyword, even when it is absent from the Keywords set.
            // Callers that test only for Keyword therefore still see reserved words.
            categories |= SqlVocabularyCategory.Keyword | SqlVocabularyCategory.ReservedWord; // ReservedWord for backwards compatibility.
        }

        if (Functions.Contains(word))
        {
            categories |= SqlVocabularyCategory.Function;
        }

        if (DataTypes.Contains(word))
        {
            categories |= SqlVocabularyCategory.DataType;
        }

        if (Constants.Contains(word))
        {
            categories |= SqlVocabularyCategory.Constant;
        }

        if (TableFunctions.Contains(word))
        {
            categories |= SqlVocabularyCategory.TableFunction;
        }

        if (Packages.Contains(word))
        {
            categories |= SqlVocabularyCategory.Package;
        }

        if (Statements.Contains(word))
        {
            categories |= SqlVocabularyCategory.Statement;
        }

        return categories;
    }

    /// <summary>
    /// Gets the dominant SQL vocabulary category of the provided word, for syntax highlighting.
    /// </summary>
    /// <param name="word">Word to classify.</param>
    /// <returns>Dominant category; None if the word is unknown to the vocabulary.</returns>
    /// <remarks>
    /// Required for syntax highlighting of items assigned to multiple categories within the vocabulary.
    /// </remarks>
    public SqlVocabularyCategory GetPrimaryCategory(string word)
    {
        var
            categories = GetCategories(word);

        // ReservedWord is deliberately not part of this chain: reserved status rides along with
        // Keyword and stays visible through GetCategories.
        foreach (var
            category in new[]
                {
                    SqlVocabularyCategory.Statement,
                    SqlVocabularyCategory.Constant,
                    SqlVocabularyCategory.Package,
                    SqlVocabularyCategory.TableFunction,
                    SqlVocabularyCategory.Function,
                    SqlVocabularyCategory.DataType,
                    SqlVocabularyCategory.Keyword,
                })
        {
            // The first category in the chain that is present wins. A word that is both a Function
            // and a DataType returns Function. A word that is both a Keyword and a Statement
            // returns Statement. A word that is only reserved returns Keyword, because Keyword is
            // always set alongside ReservedWord.
            if ((categories & category) != SqlVocabularyCategory.None)
            {
                return category;
            }
        }

        // Reached only when the word is unknown, or when it is null or empty.
        return SqlVocabularyCategory.None;
    }

    /// <summary>
    /// Merges the other vocabulary into this vocabulary.
    /// </summary>
    /// <param name="other">Vocabulary the current vocabulary is extended with.</param>
    /// <remarks>
    /// </remarks>
    public void UnionWith(SqlVocabulary other)
    {
        // A null vocabulary leaves this one unchanged.
        if (other == null)
        {
            return;
        }

        // Only the word sets are merged. Dialect, IsUniversalSql and the two ReportedByDriver
        // flags keep their current values. Duplicates are judged by this instance's
        // case-insensitive comparer.
        Keywords.UnionWith(other.Keywords);
        ReservedWords.UnionWith(other.ReservedWords);
        Functions.UnionWith(other.Functions);
        DataTypes.UnionWith(other.DataTypes);
        Constants.UnionWith(other.Constants);
        TableFunctions.UnionWith(other.TableFunctions);
        Packages.UnionWith(other.Packages);
        Statements.UnionWith(other.Statements);
    }

    /// <summary>
    /// Gets whether the provided word is a word in the vocabulary.
    /// </summary>
    /// <param name="word">Word to classify.</param>
    /// <returns>True if the word is vocabulary word; false otherwise.</returns>
    /// <remarks>
    /// </remarks>
    public bool Contains(string word)
    {
        // Follows GetCategories, so null and empty words return false.
        return GetCategories(word) != SqlVocabularyCategory.None;
    }

    /// <summary>
    /// Gets the words of the vocabulary per SQL category.
    /// </summary>
    /// <returns>Words per category; keys are the category names of the vocabulary document.</returns>
    /// <remarks>
    /// The Reserved Words are contained in the Keywords. Empty categories, as may occur with some ADO.NET providers,
    /// are included with no words.
    /// </remarks>
    public IReadOnlyDictionary<string, string[]> GetCategoryWords()
    {
        // The key names are the category names of the vocabulary document, so renaming a key
        // changes that document. Each call builds fresh arrays, so callers may change them without
        // touching the sets.
        var
            vocabulary = new Dictionary<string, string[]>(8, StringComparer.Ordinal)
                             {
                                 { "Keywords", ConvertToSortedArray(Keywords) },
                                 { "ReservedWords", ConvertToSortedArray(ReservedWords) },
                                 { "Functions", ConvertToSortedArray(Functions) },
                                 { "TableFunctions", ConvertToSortedArray(TableFunctions) },
                                 { "DataTypes", ConvertToSortedArray(DataTypes) },
                                 { "Constants", ConvertToSortedArray(Constants) },
                                 { "Packages", ConvertToSortedArray(Packages) },
                                 { "Statements", ConvertToSortedArray(Statements) },
                             };

        return vocabulary;
    }

    /// <summary>
    /// Retrieves the number of unique words within all categories.
    /// </summary>
    public int DistinctWordCount
    {
        get
        {
            // A word that appears in several categories counts once, regardless of case. For
            // example, Keywords {SELECT}, ReservedWords {select} and Functions {COUNT} give 2. The
            // set is rebuilt on every read, so the cost grows with the total number of words.
            var
                distinct = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            distinct.UnionWith(Keywords);
            distinct.UnionWith(ReservedWords);
            distinct.UnionWith(Functions);
            distinct.UnionWith(DataTypes);
            distinct.UnionWith(Constants);
            distinct.UnionWith(TableFunctions);
            distinct.UnionWith(Packages);
            distinct.UnionWith(Statements);

            return distinct.Count;
        }
    }

    private static string[] ConvertToSortedArray(HashSet<string> set)
    {
        // The array is sized to the set, so CopyTo fills it exactly.
        var
            words = new string[set.Count];

        set.CopyTo(words);
        // Sorted case-insensitively to match the set comparer. Within one set two case variants
        // cannot both exist, so the order has no ties.
        Array.Sort(words, StringComparer.OrdinalIgnoreCase);

        return words;
    }

    /// <summary>
    /// Gets a textual overview like "2.892 keywords (52 reserved), 2.200 functions, 12 table functions, 3.107 data types, 201 constants, 4.344 packages, 921 statements".
    /// </summary>
    public override string ToString()
    {
        // N0 uses the current culture's group separator. The dots in the summary example come from
        // a culture that groups with dots.
        return
            $"{Keywords.Count:N0} keywords ({ReservedWords.Count:N0} reserved), {Functions.Count:N0} functions, {TableFunctions.Count:N0} table functions, {DataTypes.Count:N0} data types, {Constants.Count:N0} constants, {Packages.Count:N0} packages, {Statements.Count:N0} statements";
    }
}
