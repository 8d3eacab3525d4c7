/*
 * Keeps the PSQL variables visible at one point of a statement in a two-level map: alias, then
 * unqualified name, then a list of (ColumnInfo, PSqlVariable) pairs, with both levels compared by
 * SqlUtility.ColumnNameComparer. Add appends to these lists, so a name added twice under one alias
 * becomes ambiguous rather than being replaced. The four lookups all search by alias first and
 * name second, but they treat several matches differently: GetSymbol throws, TryGetSymbol tries to
 * narrow them to one, TryGetSymbols returns them all and HasSymbol answers false. Missing and
 * ambiguous names are raised as ValidationException, with a hint built from similar names across
 * all aliases.
 */
using System.Diagnostics.CodeAnalysis;
using Draritix.Basics;
using Draritix.Data;
using static Draritix.Sql.DraritixSQL;
using System.Collections;

namespace Draritix.Sql.V1;

/// <summary>
/// The symbol table at a given position in a statement.  
/// </summary>
public class PSqlVariablesSymbolTable : ISymbolTable, IEnumerable<(ColumnInfo columnInfo, PSqlVariable variable)>
{
    #region Fields

    /// <summary>
    /// The outer key is the alias, which may be null or empty for unqualified variables. Each inner
    /// list holds every pair added under that alias and name, in the order of the Add calls.
    /// </summary>
    private NullAcceptingDictionary<string, Dictionary<string, List<(ColumnInfo columnInfo, PSqlVariable variable)>>> list = new(
        SqlUtility.ColumnNameComparer);

    #endregion Fields

    #region Methods

    /// <summary>
    /// Resolves strictly: it returns the single match and throws the ambiguity error when the list
    /// holds two or more pairs. It throws the missing-symbol error when the alias or the name is
    /// absent or its list is empty.
    /// </summary>
    public ColumnInfo GetSymbol(GlobalState owner, ExecutionOptions executionOptions, string alias, string name)
    {
        if (list.TryGetValue(
            alias,
            out var columns))
        {
            // The null test makes an alias entry that has no inner dictionary count as missing.
            if (columns is {} &&
                columns.TryGetValue(
                    name,
                    out var columnInfo) &&
                columnInfo.Count > 0)
            {
                if (1 == columnInfo.Count)
                {
                    return columnInfo[0].columnInfo;
                }

                ThrowAmbiguousSymbol(owner, executionOptions, alias, name, columnInfo);
                
                // Never reached, because ThrowAmbiguousSymbol throws on its only path; this line
                // keeps the branch ending in a throw.
                throw
                    new NeverOccurringException(owner, executionOptions, "itgensql759", "An error that should never occur was raised.");
            }
            else
            {
                ThrowMissingSymbol(owner, executionOptions, alias, name);
                
                throw
                    new NeverOccurringException(owner, executionOptions, "itgensql760", "An error that should never occur was raised.");
            }
        }
        else
        {
            ThrowMissingSymbol(owner, executionOptions, alias, name);

            throw
                new NeverOccurringException(owner, executionOptions, "itgensql761", "An error that should never occur was raised.");
        }
    }

    /// <summary>
    /// Unlike GetSymbol, a missing alias or name returns false instead of throwing; it throws only
    /// when several matches cannot be narrowed to one pair.
    /// </summary>
    public bool TryGetSymbol(GlobalState owner, ExecutionOptions executionOptions, string alias, string name, [NotNullWhen(true)] out (ColumnInfo columnInfo, PSqlVariable variable)? columnInfo)
    {
        if (list.TryGetValue(
            alias,
            out var columns))
        {
            if (columns is {} &&
                columns.TryGetValue(
                    name,
                    out var localColumnInfo) &&
                localColumnInfo.Count > 0)
            {
                if (1 == localColumnInfo.Count)
                {
                    columnInfo = localColumnInfo[0];

                    return
                        true;
                }
                else
                {
                    // Keeps only the pairs whose ColumnInfo is not a projection. For example, two
                    // matches where one has IsProjection true resolve to the other one.
                    var projectionPrioritized =
                        localColumnInfo
                            .Where(c => !c.columnInfo.IsProjection)
                            .ToArray();

                    if (1 == projectionPrioritized.Length)
                    {
                        columnInfo = projectionPrioritized[0];

                        return
                            true;
                    }
                    else
                    {
                        // Only for an unqualified lookup (null or empty alias), a further
                        // tie-break picks the single pair with an empty ResultName. For example,
                        // three non-projection matches of which one has no ResultName resolve to
                        // that one.
                        if (string.IsNullOrEmpty(alias))
                        {
                            var unaliasedLookup =
                                localColumnInfo
                                    .Where(c => string.IsNullOrEmpty(c.columnInfo.ResultName))
                                    .ToArray();
                                
                            if (1 == unaliasedLookup.Length)
                            {
                                columnInfo = unaliasedLookup[0];

                                return
                                    true;
                            }                            
                        }

                        // Reached when neither filter leaves exactly one pair; this also covers
                        // every match being a projection with no single unaliased fallback.
                        ThrowAmbiguousSymbol(owner, executionOptions, alias, name, localColumnInfo);
                        
                        throw
                            new NeverOccurringException(owner, executionOptions, "itgensql754", "An error that should never occur was raised.");
                    }
                }
            }
            else
            {
                // An absent name, or a name whose list is empty, reports not found rather than
                // raising an error.
                columnInfo = null;
                
                return
                    false;
            }
        }
        else
        {
            columnInfo = null;
            
            return
                false;
        }
    }

    /// <summary>
    /// Returns every pair for the alias and name with no ambiguity check. The out value is the
    /// table's own list, so changes made to it alter the table.
    /// </summary>
    public bool TryGetSymbols(GlobalState owner, ExecutionOptions executionOptions, string alias, string name, [NotNullWhen(true)] out List<(ColumnInfo columnInfo, PSqlVariable variable)>? columnInfos)
    {
        if (list.TryGetValue(
            alias,
            out var columns))
        {
            if (columns is {} &&
                columns.TryGetValue(
                    name,
                    out var localColumnInfos) &&
                localColumnInfos.Count > 0)
            {
                columnInfos =
                    localColumnInfos;
            
                return
                    true;
            }
            else
            {
                columnInfos = null;
                
                return
                    false;
            }
        }
        else
        {
            columnInfos = null;
            
            return
                false;
        }
    }
    
    /// <summary>
    /// True only for exactly one match. Two or more matches return false even where TryGetSymbol
    /// would narrow them to one, so false here does not mean the name is absent.
    /// </summary>
    public bool HasSymbol(GlobalState owner, ExecutionOptions executionOptions, string alias, string name)
    {
        if (list.TryGetValue(
            alias,
            out var columns))
        {
            if (columns is {} &&
                columns.TryGetValue(
                    name,
                    out var columnInfo) &&
                columnInfo.Count > 0)
            {
                if (1 == columnInfo.Count)
                {
                    return
                        true;
                }
                else
                {
                    return
                        false;
                }
            }
            else
            {
                return
                    false;
            }
        }
        else
        {
            return
                false;
        }
    }

    /// <summary>
    /// Always throws. It builds alias.name, or just name when the alias is empty, for the message
    /// and the natural key, then uses the hint listing alternatives or the generic hint when none
    /// are found.
    /// </summary>
    [DoesNotReturn]
    private void ThrowMissingSymbol(GlobalState owner, ExecutionOptions executionOptions, string alias, string name)
    {
        string qualifiedName;

        if (!string.IsNullOrEmpty(alias))
        {
            qualifiedName =
                alias + "." + name;
        }
        else
        {
            qualifiedName =
                name;
        }
        
        var userErrorMessage
            = StringifyFormat.FormatSafe(
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql035_msg_par1"),
                qualifiedName);
        
        // Alternatives are taken from every alias in the table, not only from the alias that was
        // looked up.
        var alternatives
            = GetSymbolNameAlternatives(owner, executionOptions, alias, name);

        string hints;

        if (!string.IsNullOrEmpty(alternatives))
        {
            hints
                = StringifyFormat.FormatSafe(
                  Helpers.Translations.GetTranslationOfKey(
                      owner,
                      executionOptions,
                      "fenladex_sql035_hint_var1_par1"),
                  alternatives);                
        }
        else
        {
            hints
                = Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql035_hint_var2");                            
        }
        
        throw
            new ValidationException(
                owner,
                executionOptions,
                "itgensql729",
                userErrorMessage,
                hints,
                naturalKey: qualifiedName);
    }

    /// <summary>
    /// Builds the same message and hint shape as ThrowMissingSymbol, using the ambiguity message
    /// keys and error code.
    /// </summary>
    [DoesNotReturn]
    private void ThrowAmbiguousSymbol(GlobalState owner, ExecutionOptions executionOptions, string alias, string name, List<(ColumnInfo columnInfo, PSqlVariable variable)> matchingSymbols)
    {
        string qualifiedName;

        if (!string.IsNullOrEmpty(alias))
        {
            qualifiedName =
                alias + "." + name;
        }
        else
        {
            qualifiedName =
                name;
        }

        var userErrorMessage
            = StringifyFormat.FormatSafe(
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql712_msg_par1"),
                qualifiedName);
        
        var alternatives
            = GetSymbolNameAlternatives(owner, executionOptions, alias, name);

        string hints;

        if (!string.IsNullOrEmpty(alternatives))
        {
            hints
                = StringifyFormat.FormatSafe(
                    Helpers.Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql712_hint_var1_par1"),
                    alternatives);                
        }
        else
        {
            hints
                = Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql712_hint_var2");                            
        }

        throw
            new ValidationException(
                owner,
                executionOptions,
                "itgensql728",
                userErrorMessage,
                hints,
                naturalKey: qualifiedName);
    }

    /// <summary>
    /// Retrieves alternative for the given symbol. Not always available of course.
    /// </summary>
    /// <param name="alias">Alias of the symbol. Might be missing.</param>
    /// <param name="name">Name of the symbol. Might be missing.</param>
    public string? GetSymbolNameAlternatives(GlobalState owner, ExecutionOptions executionOptions, string alias, string name)
    {
        // Keyed with the column-name comparer. Each column is passed to
        // SqlSymbolTable.AddQualifiedAlternative with its unqualified name and its displayed form,
        // which is alias.column, or the bare column when the alias is null or empty; for example,
        // alias t and column x give x and t.x.
        var qualifiedAlternatives
            = new Dictionary<string, SortedSet<string>>(SqlUtility.ColumnNameComparer);

        foreach (var aliasKv in list)
        {
            if (aliasKv.Value is {})
            {
                foreach (var column in aliasKv.Value.Keys)
                {
                    SqlSymbolTable.AddQualifiedAlternative(
                        qualifiedAlternatives,
                        column,
                        string.IsNullOrEmpty(aliasKv.Key)
                            ? column
                            : aliasKv.Key + "." + column);
                }
            }    
        }
        
        // Matches the unqualified name against the collected candidates. The result may be null or
        // empty, and both callers then fall back to the generic hint.
        var alternatives
            = SqlSymbolTable.GetSimilarAlternativesShownQualified(
                owner,
                executionOptions,
                name,
                qualifiedAlternatives,
                256,
                8,                
                true);

        return
            alternatives;
    }

    /// <summary>
    /// Hands out the alias's inner name dictionary itself, so callers see later Adds and can change
    /// it.
    /// </summary>
    internal bool TryGetValue(string alias, [NotNullWhen(true)]out Dictionary<string, List<(ColumnInfo columnInfo, PSqlVariable variable)>>? columns)
    {
        return
            list
                .TryGetValue(
                    alias,
                    out columns);
    }

    /// <summary>
    /// Creates the alias dictionary on first use, with the same comparer as the outer map, then
    /// starts or extends the name's list. Adding the same alias and name twice keeps both pairs,
    /// which makes GetSymbol and HasSymbol treat the name as ambiguous.
    /// </summary>
    public void Add(GlobalState owner, ExecutionOptions executionOptions, string alias, string unqualifiedName, ColumnInfo columnInfo, PSqlVariable variable)
    {
        var newTuple
            = (
                columnInfo: columnInfo,
                variable: variable
              );
        
        if (!list.TryGetValue(
                alias,
                out var aliasList))
        {
            aliasList =
                new Dictionary<string, List<(ColumnInfo columnInfo, PSqlVariable variable)>>(SqlUtility.ColumnNameComparer);
            
            list.Add(
                alias,
                aliasList);
        }  
       
        if (!aliasList.TryGetValue(
                unqualifiedName,
                out var unqualifiedList))
        {
            // The new list starts with this pair; later Adds for the same name take the else
            // branch and append to it.
            aliasList.AddSafe(
                owner,
                executionOptions,
                unqualifiedName,
                new List<(ColumnInfo columnInfo, PSqlVariable variable)>
                {
                    newTuple
                });
        }
        else
        {
            unqualifiedList.Add(newTuple);
        }
    }
    #endregion Methods
    
    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>
    /// An enumerator that can be used to iterate through the collection.
    /// </returns>
    public IEnumerator<(ColumnInfo columnInfo, PSqlVariable variable)> GetEnumerator()
    {
        // Yields every stored pair, alias by alias and name by name, in the order the dictionaries
        // enumerate, and skips any alias entry that has no inner dictionary.
        foreach (var aliasKv in list)
        {
            if (aliasKv.Value is {})
            {
                foreach (var columnKv in aliasKv.Value)
                {
                    foreach (var tuple in columnKv.Value)
                    {
                        yield
                            return
                                tuple;
                    }
                }
            }     
        }
    }

    /// <summary>
    /// Returns an enumerator that iterates through a collection.
    /// </summary>
    /// <returns>
    /// An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.
    /// </returns>
    IEnumerator IEnumerable.GetEnumerator()
    {
        // The non-generic enumeration delegates to the typed iterator above.
        return
            GetEnumerator();
    }
}
