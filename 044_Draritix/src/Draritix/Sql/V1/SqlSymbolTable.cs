using Draritix.Basics;
using Draritix.Data;

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

namespace Draritix.Sql.V1;

/// <summary>
/// Holds the symbols in a SQL syntax tree for a single row.
/// </summary>
/// <remarks>
/// Supports column values in both outward and inward queries. In case of multiple outward query references,
/// the innermost is taken (c# behaviour), in case of multiple inward query references an exception is thrown.
/// </remarks>
public class SqlSymbolTable : ISymbolTable
{
  /// <summary>
  /// Hidden attribute indicating whether this symbol table holds at least one column that is masked in the results for this user.
  /// </summary>
  private bool holdsMaskedColumn;

  /// <summary>
  /// All columns of tables etc. referenced in this query level.
  /// </summary>
  private NullAcceptingDictionary<String, Dictionary<string, List<ColumnInfo>>> list
      = new(SqlUtility.ColumnNameComparer);

  private Dictionary<string, Dictionary<string, List<ColumnInfo>>> listByTableName
   = new(SqlUtility.ColumnNameComparer);

  /// <summary>
  /// Configuration for hints when problems arise.
  /// </summary>
  private const int APPROXIMATE_LENGTH_HINTS = 256;
  private const int MAX_ENTRIES_HINTS        = 8;

  public SqlSymbolTable()
  {
  }

  /// <summary>
  /// Link to the enclosing symbol table, allowing cascading reference resolution to enclosing rows.
  /// </summary>
  public SqlSymbolTable EnclosingScope { get; private set; }

  /// <summary>
  /// Indicates whether this scope may resolve symbols within the same enclosing row or up multiple rows.
  /// </summary>
  public Boolean ResolvesOutwardsWithinSameRow => ScopeLink != SymbolScopeLink.NoEnclosingScope;

  internal SymbolScopeLink ScopeLink { get; private set; }

  public void ResolveOutwardsWithinSameRow(GlobalState owner, ExecutionOptions executionOptions)
  {
    SetScopeLink(owner, executionOptions, SymbolScopeLink.WithinSameEnclosingRow);
  }

  internal void ResolveOutwardsIntoEnclosingRow(GlobalState owner, ExecutionOptions executionOptions)
  {
    SetScopeLink(owner, executionOptions, SymbolScopeLink.IntoEnclosingRows);
  }

  private void SetScopeLink(GlobalState owner, ExecutionOptions executionOptions, SymbolScopeLink scopeLink)
  {
    // A link outwards is only meaningful with an enclosing scope, so SetEnclosingScope must be
    // called before either ResolveOutwards method.
    if (EnclosingScope == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgensql805", "Resolving outwards needs an enclosing scope.");
    }

    ScopeLink = scopeLink;
  }

  public void SetEnclosingScope(GlobalState owner, ExecutionOptions executionOptions, SqlSymbolTable enclosingScope)
  {
    // Reject cycles.
    for (SqlSymbolTable check = enclosingScope; check != null; check = check.EnclosingScope)
    {
      if (ReferenceEquals(check, this))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgensql804", "A symbol table cannot enclose itself.");
      }
    }

    EnclosingScope = enclosingScope;
  }

  /// <summary>
  /// Chooses a column symbol from this scope or an enclosing scope, with qualifier precedence.
  /// </summary>
  public bool TryGetSymbolInScopeChain(
    [DisallowNull] GlobalState owner,
    [DisallowNull] ExecutionOptions executionOptions,
    [DisallowNull] String alias,
    [DisallowNull] String name,
    [NotNullWhen(true)] out ColumnInfo columnInfo,
    out int enclosingRowDepth)
  {
    int enclosingRowCount = 0;

    SqlSymbolTable currentScope = this;
    // The innermost match wins: the scopes are searched from this one outwards and the search
    // stops at the first one that has the name.
    while (currentScope != null)
    {
      if (currentScope.TryGetSymbolLocal(owner, executionOptions, alias, name, out ColumnInfo localColumnInfo))
      {
        columnInfo = localColumnInfo;
        enclosingRowDepth = enclosingRowCount;
        return true;
      }

      // Each scope crossed with an IntoEnclosingRows link adds one to the depth, while a
      // WithinSameEnclosingRow link climbs without counting. A match two row-links up thus reports
      // depth 2, and a match in this scope reports 0.
      if (currentScope.ScopeLink == SymbolScopeLink.IntoEnclosingRows)
      {
        enclosingRowCount++;
      }
      else if (currentScope.ScopeLink == SymbolScopeLink.NoEnclosingScope)
      {
        // Leaving through a scope that has an enclosing scope but no link set would resolve names
        // the query may not see, so the search stops here.
        break; // do not leave a scope without a link to the enclosing scope
      }

      currentScope = currentScope.EnclosingScope;
    }

    columnInfo = null;
    enclosingRowDepth = -1;
    return false;
  }

  /// <summary>
  /// Chooses a column symbol from this scope or an enclosing scope, with qualifier precedence.
  /// </summary>
  public ColumnInfo GetSymbol(
    [DisallowNull] GlobalState owner,
    [DisallowNull] ExecutionOptions executionOptions,
    [DisallowNull] String alias,
    [DisallowNull] String name)
  {
    if (TryGetSymbolInScopeChain(owner, executionOptions, alias, name, out ColumnInfo columnInfo, out _))
    {
      return columnInfo;
    }

    // Reached only when no scope in the chain resolved the name; this local lookup is expected to
    // throw the missing-symbol error with hints, or the ambiguity error.
    return GetSymbolLocal(owner, executionOptions, alias, name);
  }

  /// <summary>
  /// Finds the columns registered in this scope's symbol table for a qualifier.
  /// </summary>
  /// <remarks>
  /// A qualifier is a table alias in the FROM clause (<c>t.col</c> with alias <c>t</c>), but T-SQL also allows a
  /// qualifier to be the table name (optionally schema-qualified) itself, without any alias.
  /// </remarks>
  private bool TryGetColumnsForQualifier(string alias, [NotNullWhen(true)] out Dictionary<string, List<ColumnInfo>> columns)
  {
    // Aliases take precedence over bare table names, so an alias equal to another table's name
    // hides that table here. A null or empty alias reaches the unqualified root, which holds every
    // column of this scope.
    if (list.TryGetValue(alias, out columns) && columns != null)
    {
      return true;
    }

    // Allow referencing a table by its unqualified table name as qualifier (schema.table.column).

    if (!string.IsNullOrEmpty(alias)
      && listByTableName.TryGetValue(alias, out columns) && columns != null)
    {
      return true;
    }

    columns = null;
    return false;
  }

  /// <summary>
  /// Takes the unqualified part of a (possibly delimited and/or qualified) name.
  /// </summary>
  /// <example>
  /// T-SQL delimits identifiers with brackets: <c>[schema].[table]</c> yields <c>table</c>.
  /// </example>
  private static string GetUnqualifiedNamePart(string qualifiedName)
  {
    // A trailing bracket means the last part is delimited, so dots inside the brackets are kept:
    // "[dbo].[a.b]" yields "a.b". Without this check the dot split below would yield "b".
    if (qualifiedName.Length > 0 && qualifiedName[^1] == ']')
    {
      int lastOpenBracket = qualifiedName.LastIndexOf('[');

      if (lastOpenBracket >= 0)
      {
        // Drops both brackets: with "[s].[tbl]" (length 9, last '[' at 4) the substring starts at
        // 5 with length 9 - 4 - 2 = 3, giving "tbl".
        return qualifiedName.Substring(lastOpenBracket + 1, qualifiedName.Length - lastOpenBracket - 2);
      }
    }

    int lastDot = qualifiedName.LastIndexOf('.');

    // Plain dotted names keep only the part after the last dot: "dbo.tbl" yields "tbl", and a name
    // without a dot comes back unchanged.
    return lastDot < 0 ? qualifiedName : qualifiedName.Substring(lastDot + 1);
  }

  /// <summary>
  /// Reference scope by name of the referenced symbol.
  /// </summary>
  private ColumnInfo GetSymbolLocal(GlobalState owner, ExecutionOptions executionOptions, [DisallowNull] String alias, [DisallowNull] String name)
  {
    if (TryGetColumnsForQualifier(alias, out Dictionary<string, List<ColumnInfo>> columns)
      && columns.TryGetValue(name, out List<ColumnInfo> matchingSymbols)
      && matchingSymbols.Count > 0)
    {
      if (matchingSymbols.Count == 1)
      {
        return matchingSymbols[0];
      }

      ThrowAmbiguousSymbol(owner, executionOptions, alias, name, matchingSymbols);

      // ThrowAmbiguousSymbol is marked DoesNotReturn. This throw only satisfies the compiler's
      // need for every path to return or throw.
      throw new NeverOccurringException(owner, executionOptions, "itgensql756", "An error that should never occur was raised.");
    }
    else
    {
      // When the qualifier exists but lacks the column, the display name of its first column's
      // result gives the message a table name; when the qualifier is unknown, columns is null and
      // the plain message is used.
      string tableName = columns?.Values.FirstOrDefault()?.FirstOrDefault()?.Result?.DisplayName;

      ThrowMissingSymbol(owner, executionOptions, alias, name, tableName);

      throw new NeverOccurringException(owner, executionOptions, "itgensql757", "An error that should never occur was raised.");
    }
  }

  /// <summary>
  /// Determines whether the symbol table has column with the specified name, resolving the closest symbol in a
  /// possible enclosing scope.
  /// </summary>
  /// <returns><c>true</c> if the symbol was found.</returns>
  public bool TryGetSymbol(
    [DisallowNull] GlobalState owner,
    [DisallowNull] ExecutionOptions executionOptions,
    [DisallowNull] String alias,
    [DisallowNull] String name,
    [NotNullWhen(true)] out ColumnInfo columnInfo)
  {
    return TryGetSymbolInScopeChain(owner, executionOptions, alias, name, out columnInfo, out _);
  }

  /// <summary>
  /// Determines whether this symbol table has a column with the specified name.
  /// </summary>
  /// <returns><c>true</c> if the symbol was found.</returns>
  private bool TryGetSymbolLocal(
    [DisallowNull] GlobalState owner,
    [DisallowNull] ExecutionOptions executionOptions,
    [DisallowNull] String alias,
    [DisallowNull] String name,
    [NotNullWhen(true)] out ColumnInfo? columnInfo)
  {
    if (TryGetColumnsForQualifier(alias, out Dictionary<string, List<ColumnInfo>> columns)
      && columns != null
      && columns.TryGetValue(name, out var matchingSymbols)
      && matchingSymbols.Count > 0)
    {
      if (matchingSymbols.Count == 1)
      {
        columnInfo = matchingSymbols[0];
        return true;
      }

      // With several matches, a single non-projection column wins over select-list aliases of the
      // same name, so a source column stays reachable even when a projection reuses its name.
      var sqlTokenFlowColumns = matchingSymbols.Where(c => !c.IsProjection).ToArray();

      if (sqlTokenFlowColumns.Length == 1)
      {
        columnInfo = sqlTokenFlowColumns[0];
        return true;
      }

      // Only unqualified references get this extra step; a qualified reference with several
      // matching source columns stays ambiguous and raises an error.
      if (string.IsNullOrEmpty(alias))
      {
        // Unqualified names reference source columns. Ignore projected expression aliases.
        var sourceColumns = matchingSymbols.Where(c => string.IsNullOrEmpty(c.ResultName)).ToArray();

        if (sourceColumns.Length == 1)
        {
          columnInfo = sourceColumns[0];
          return true;
        }
      }

      // Reached when no single candidate is left after the narrowing steps; this raises an error
      // instead of returning false, so an ambiguous name never falls through to an enclosing
      // scope.
      ThrowAmbiguousSymbol(owner, executionOptions, alias, name, matchingSymbols);

      throw new NeverOccurringException(owner, executionOptions, "itgensql755", "An error that should never occur was raised.");
    }

    columnInfo = null;
    return false;
  }

  /// <summary>
  /// Determines whether this symbol table has symbols with the specified name.
  /// </summary>
  /// <returns><c>true</c> if the symbol was found.</returns>
  public bool TryGetSymbols(
    [DisallowNull] GlobalState owner,
    [DisallowNull] ExecutionOptions executionOptions,
    [DisallowNull] String alias,
    [DisallowNull] String name,
    [NotNullWhen(true)] out List<ColumnInfo>? columnInfos)
  {
    if (TryGetColumnsForQualifier(alias, out var columns)
      && columns != null
      && columns.TryGetValue(name, out var matchingSymbols)
      && matchingSymbols.Count > 0)
    {
      columnInfos = matchingSymbols;
      return true;
    }

    columnInfos = null;
    return false;
  }

  /// <summary>
  /// Determines whether the symbol table has the specified symbol.
  /// </summary>
  public bool HasSymbol(
    [DisallowNull] GlobalState owner,
    [DisallowNull] ExecutionOptions executionOptions,
    [DisallowNull] String alias,
    [DisallowNull] String name)
  {
    // HasSymbolLocal is true only for exactly one local match; the chain lookup then also covers
    // enclosing scopes and the narrowing rules. The chain lookup can throw when a name is
    // ambiguous.
    return
      HasSymbolLocal(owner, executionOptions, alias, name)
      ||
      TryGetSymbolInScopeChain(owner, executionOptions, alias, name, out _, out _);
  }

  /// <summary>
  /// Determines whether this symbol table has exactly one symbol with the specified name.
  /// </summary>
  private bool HasSymbolLocal(
    [DisallowNull] GlobalState owner,
    [DisallowNull] ExecutionOptions executionOptions,
    [DisallowNull] String alias,
    [DisallowNull] String name)
  {
    if (TryGetColumnsForQualifier(alias, out Dictionary<string, List<ColumnInfo>> columns)
      && columns.TryGetValue(name, out var matchingSymbols)
      && matchingSymbols.Count > 0)
    {
      if (matchingSymbols.Count == 1)
      {
        return true;
      }

      return false;
    }

    return false;
  }

  [DoesNotReturn]
  private void ThrowMissingSymbol(
    [DisallowNull] GlobalState owner,
    [DisallowNull] ExecutionOptions executionOptions,
    [DisallowNull] string alias,
    [DisallowNull] string name,
    string? possibleTableName
  )
  {
    string aliasAndName = !string.IsNullOrEmpty(alias)
      ? alias + "." + name
      : name;

    string message =
      !string.IsNullOrEmpty(possibleTableName)
      ? Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql035_msg_par2").FormatSafe(aliasAndName, possibleTableName)
      : Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql035_msg_par1").FormatSafe(aliasAndName);

    string hintVariable;
    string alternatives = GetSymbolNameAlternatives(owner, executionOptions, alias, name);
    if (!string.IsNullOrEmpty(alternatives))
    {
      hintVariable = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql035_hint_var1_par1").FormatSafe(alternatives);
    }
    else
    {
      hintVariable = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql035_hint_var2");
    }

    throw new ValidationException(
      owner
      , executionOptions
      , "itgensql035"
      , message
      , hintVariable
      , null
      , aliasAndName
    );
  }

  /// <summary>
  /// Reports a column reference that exists at more than one position in the input, for example
  /// <c>select coltx from systematyp t1, systematyp t2</c>.
  /// </summary>
  [DoesNotReturn]
  private void ThrowAmbiguousSymbol(
    [DisallowNull] GlobalState owner,
    [DisallowNull] ExecutionOptions executionOptions,
    [DisallowNull] string alias,
    [DisallowNull] string name,
    [DisallowNull] List<ColumnInfo> matchingSymbols)
  {
    string aliasAndName = !string.IsNullOrEmpty(alias)
      ? alias + "." + name
      : name;

    string message = Helpers.Translations
      .GetTranslationOfKey(owner, executionOptions, "fenladex_sql712_msg_par1").FormatSafe(aliasAndName);

    // The same column is often back from several tables or queries. Add the position only when the meanings
    // without it still leave the reference ambiguous.

    string[] meanings = DescribeMeanings(matchingSymbols, includePosition: false);
    // When all meanings without a position collapse into one description, the positions are what
    // tells the matches apart, so they are added.
    if (meanings.Length <= 1)
    {
      meanings = DescribeMeanings(matchingSymbols, includePosition: true);
    }

    string hint;
    // A single description, even with positions, cannot tell the user which to pick, so the
    // generic hint is used instead.
    if (meanings.Length > 1)
    {
      hint = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql712_hint_var1_par1")
        .FormatSafe(StringifyFormat.JoinNull(", ", meanings));
    }
    else
    {
      hint = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql712_hint_var2");
    }

    throw new ValidationException(
      owner
      , executionOptions
      , "itgensql712"
      , message
      , hint
      , null
      , aliasAndName
    );
  }

  /// <summary>
  /// Describes the distinct meanings of the matching symbols.
  /// </summary>
  private static string[] DescribeMeanings(List<ColumnInfo> matchingSymbols, bool includePosition)
  {
    // Empty descriptions are dropped and duplicates removed using the column-name comparer, and
    // the result is sorted, so the hint lists each meaning once in a stable order.
    return matchingSymbols
      .Select(x => DescribeMeaning(x, includePosition))
      .Where(x => !string.IsNullOrEmpty(x))
      .Distinct(SqlUtility.ColumnNameComparer)
      .OrderBy(x => x, SqlUtility.ColumnNameComparer)
      .ToArray();
  }

  /// <summary>
  /// Describes the meaning of a single resolved symbol.
  /// </summary>
  private static string DescribeMeaning(ColumnInfo symbol, bool includePosition)
  {
    var attributes = new List<string>(4);

    // The source alias is preferred; the result name is the fallback for a column with no source
    // alias, such as a select-list expression.
    string alias = !string.IsNullOrEmpty(symbol.Field.SourceAlias)
      ? symbol.Field.SourceAlias
      : symbol.ResultName;

    if (!string.IsNullOrEmpty(alias))
    {
      attributes.Add("alias: " + alias);
    }

    if (!string.IsNullOrEmpty(symbol.Field.Origin))
    {
      attributes.Add("origin: " + symbol.Field.Origin);
    }

    if (symbol.IsProjection)
    {
      attributes.Add("of the select list");
    }

    if (includePosition)
    {
      attributes.Add("position: " + symbol.Position.ToString(CultureInfo.InvariantCulture));
    }

    return attributes.Count > 0
      ? symbol.UnqualifiedName + " (" + string.Join(", ", attributes) + ")"
      : symbol.UnqualifiedName;
  }

  /// <summary>
  /// Lists the distinct qualifiers visible in this scope chain.
  /// </summary>
  internal HashSet<string> GetAliasesInScopeChain(GlobalState owner, ExecutionOptions executionOptions)
  {
    var aliases = new HashSet<string>(SqlUtility.ColumnNameComparer);

    for (SqlSymbolTable scope = this; scope != null; scope = scope.EnclosingScope)
    {
      // Only the alias list is read, so bare table names registered through listByTableName do not
      // appear here; the empty qualifier is skipped.
      foreach (string qualifier in scope.list.Keys)
      {
        if (!string.IsNullOrEmpty(qualifier))
        {
          aliases.Add(qualifier);
        }
      }
    }

    return aliases;
  }

  /// <summary>
  /// Gets all alternatives of a symbol name according to the case-insensitive comparison based Levenshtein distance
  /// using multiple algorithms.
  /// </summary>
  /// <param name="owner">Global state needed for translation.</param>
  /// <param name="executionOptions">Execution option configuration.</param>
  /// <param name="alias">The table name or alias qualifying the column name. Use an empty string for none.</param>
  /// <param name="name">The column name to get alternatives for.</param>
  /// <returns>
  /// All alternatives of the symbol.
  /// </returns>
  public string? GetSymbolNameAlternatives(
    [DisallowNull] GlobalState owner
  , [DisallowNull] ExecutionOptions executionOptions
  , [DisallowNull] String? alias
  , [DisallowNull] String name
  )
  {
    var qualifiedNamesByName = new Dictionary<string, SortedSet<string>>(SqlUtility.ColumnNameComparer);

    // Alternatives are the qualified names (alias.column), so the hint lists valid references.
    var columnsWithAlias = new HashSet<ColumnInfo>();

    foreach (var listEntryWithAlias in list)
    {
      // Entries are skipped in this pass when their qualifier is empty; unqualified names are
      // added in the second pass below, and only where no alias already covers them.
      if (string.IsNullOrEmpty(listEntryWithAlias.Key))
      {
        // Qualified by the unqualified (null) name.
        continue;
      }

      foreach (var columnInfo in listEntryWithAlias.Value)
      {
        AddQualifiedAlternative(qualifiedNamesByName, columnInfo.Key, listEntryWithAlias.Key + "." + columnInfo.Key);

        foreach (var matchingColumn in columnInfo.Value)
        {
          columnsWithAlias.Add(matchingColumn);
        }
      }
    }

    if (list.TryGetValue(null, out var unqualifiedColumns))
    {
      // Add only those for which there is no alternative yet; all could have been covered by
      // non-null-qualifier alternatives.

      foreach (var listEntryWithoutAlias in unqualifiedColumns)
      {
        // Skip unqualified names with an alternative through an alias to avoid duplicates.
        if (listEntryWithoutAlias.Value.Any(x => !columnsWithAlias.Contains(x)))
        {
          AddQualifiedAlternative(qualifiedNamesByName, listEntryWithoutAlias.Key, listEntryWithoutAlias.Key);
        }
      }
    }

    string? hint = GetSimilarAlternativesShownQualified(
      owner, executionOptions, name, qualifiedNamesByName, APPROXIMATE_LENGTH_HINTS, MAX_ENTRIES_HINTS);

    return hint;
  }

  /// <summary>
  /// Adds a qualified name as an alternative for an unqualified name without duplicates.
  /// </summary>
  internal static void AddQualifiedAlternative(
    Dictionary<string, SortedSet<string>> qualifiedNamesByName,
    string name,
    string qualifiedName)
  {
    if (!qualifiedNamesByName.TryGetValue(name, out SortedSet<string> qualifiedNames))
    {
      qualifiedNames = new SortedSet<string>(SqlUtility.ColumnNameComparer);
      qualifiedNamesByName[name] = qualifiedNames;
    }

    qualifiedNames.Add(qualifiedName);
  }

  /// <summary>
  /// Gets the most similar alternatives for a symbol name with the qualifier (especially alias and
  /// table name) shown.
  /// </summary>
  internal static string? GetSimilarAlternativesShownQualified(
    GlobalState owner, ExecutionOptions executionOptions, string name,
    Dictionary<string, SortedSet<string>> qualifiedNamesByName,
    int maxLengthHints = APPROXIMATE_LENGTH_HINTS,
    int maxEntriesHints = MAX_ENTRIES_HINTS,
    bool onNoneAddSome = true)
  {
    var alternativesToHints = new Dictionary<string, string>(SqlUtility.ColumnNameComparer);

    foreach (var qualifiedNamesForName in qualifiedNamesByName)
    {
      // Each bare column name maps to the joined qualified forms, for example "col" to "t1.col,
      // t2.col", so the hint shows references the user can type.
      alternativesToHints.AddSafe(owner, executionOptions, qualifiedNamesForName.Key, string.Join(", ", qualifiedNamesForName.Value));
    }

    // Always include similar alternatives even when a unqualified column name is present with aliases.

    return name.GetSimilarAlternatives(owner, executionOptions, qualifiedNamesByName.Keys, maxLengthHints, maxEntriesHints, true
        , 0
        , 8
        , 75
        , true
        , onNoneAddSome, alternativesToHints);
  }

  /// <summary>
  /// Gets the underlying structure.
  /// </summary>
  internal bool TryGetValue(string alias, [NotNullWhen(true)] out Dictionary<string, List<ColumnInfo>> columns)
  {
    return list.TryGetValue(alias, out columns);
  }

  /// <summary>
  /// Determines the type of the column at the specified position in the input text.
  /// </summary>
  /// <param name="owner">Global state needed for translation.</param>
  /// <param name="executionOptions">Execution option configuration.</param>
  /// <returns>
  /// The type of the output column; null implies unknown or volatile.
  /// </returns>
  internal Type? TryGetTypeAtPosition(GlobalState owner, ExecutionOptions executionOptions, int position)
  {
    // Unqualified columns contain the derived types.

    if (!list.TryGetValue(null, out var derivedColumns))
    {
      // No presentation query based, so don't handle detailed type information.

      return null;
    }

    foreach (var matchingSymbols in derivedColumns.Values)
    {
      foreach (ColumnInfo columnInfo in matchingSymbols)
      {
        if (columnInfo.Position == position)
        {
          // Found the output column matching the position of the input token.

          string? dotnetDataType = columnInfo.Field.DotnetDataType?.ToLower();
          // An empty or "object" type is treated as unknown, so callers get null rather than a
          // type that is too broad.
          if (string.IsNullOrEmpty(dotnetDataType) || columnInfo.Field.DotnetDataType == "object" || columnInfo.Field.DotnetDataType == null)
          {
            return null;
          }

          return DotnetDataType.GetType(owner, executionOptions, dotnetDataType, columnInfo.Field.NullableDefaulted);
        }
      }
    }

    return null;
  }

  /// <summary>
  /// Indicates whether any column in this scope or any enclosing scope is masked by discretion for this user.
  /// </summary>
  internal bool HoldsMaskedColumnInScopeChain => holdsMaskedColumn || EnclosingScope?.HoldsMaskedColumnInScopeChain == true;

  public void Add(GlobalState owner, ExecutionOptions executionOptions, [DisallowNull]  String alias, [DisallowNull] String unqualifiedName, [DisallowNull] ColumnInfo columnInfo)
  {
    // Once set, this flag is never cleared, and it is inherited by nested scopes through
    // HoldsMaskedColumnInScopeChain.
    holdsMaskedColumn |= columnInfo.Field.IsDiscretionMasked;

    // Add to unqualified (default, no alias specified) search root.

    if (!list.TryGetValue(null, out var columns))
    {
      columns = new Dictionary<string, List<ColumnInfo>>(SqlUtility.ColumnNameComparer);
      list.Add(null, columns);
    }

    // A repeated name adds a further entry rather than replacing one; the lookups later treat more
    // than one entry as ambiguous.
    if (!columns.TryGetValue(unqualifiedName, out var unqualifiedSymbols))
    {
      columns.AddSafe(owner, executionOptions, unqualifiedName, [columnInfo]);
    }
    else
    {
      unqualifiedSymbols.Add(columnInfo);
    }

    // Add to qualified (search root by alias or table name) search root.

    if (!string.IsNullOrEmpty(alias))
    {
      if (!list.TryGetValue(alias, out var columnsByAlias))
      {
        columnsByAlias = new Dictionary<string, List<ColumnInfo>>(SqlUtility.ColumnNameComparer);
        list.Add(alias, columnsByAlias);
      }

      if (!columnsByAlias.TryGetValue(unqualifiedName, out var symbolsByAlias))
      {
        columnsByAlias.AddSafe(owner, executionOptions, unqualifiedName, [columnInfo]);
      }
      else
      {
        symbolsByAlias.Add(columnInfo);
      }
    }

    if (!string.IsNullOrEmpty(alias))
    {
      // Is qualified (e.g. by table name), so also add to list by table name.

      string unqualifiedTableName = GetUnqualifiedNamePart(alias);

      // Only aliases that carry a schema or brackets get an entry by bare table name; a plain
      // alias such as "t" is already reachable through the alias list, and adding it again would
      // duplicate its columns.
      if (!SqlUtility.ColumnNameComparer.Equals(unqualifiedTableName, alias))
      {
        // Have an additional table name qualifier (by unqualified name).

        if (!listByTableName.TryGetValue(unqualifiedTableName, out var columnsByUnqualifiedName))
        {
          columnsByUnqualifiedName = new Dictionary<string, List<ColumnInfo>>(SqlUtility.ColumnNameComparer);
          listByTableName.Add(unqualifiedTableName, columnsByUnqualifiedName);
        }

        if (!columnsByUnqualifiedName.TryGetValue(unqualifiedName, out var symbolsByUnqualifiedName))
        {
          columnsByUnqualifiedName.AddSafe(owner, executionOptions, unqualifiedName, [columnInfo]);
        }
        else
        {
          symbolsByUnqualifiedName.Add(columnInfo);
        }
      }
    }
  }
}
