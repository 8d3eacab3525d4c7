/*
 * Resolves names for the expression parser by asking whichever PSQL scope is currently active on
 * the shared parse tree. It reads ActiveScope at each call, so a table built once keeps following
 * scope changes. Symbol lookups go through the scope's registering TryGetSymbol, which also
 * records a parallel read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

internal class PSqlSymbolTable
  : ISymbolTable
{
  private IPSqlExecutionHost
    tree;

  public PSqlSymbolTable(GlobalState owner, ExecutionOptions executionOptions, IPSqlExecutionHost tree)
  {
    if (tree is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenpse015", "PSQL parse tree can't be null.");
    }

    this.tree = tree;
  }

  public ColumnInfo GetSymbol(GlobalState owner, ExecutionOptions executionOptions, string? alias, string? name)
  {
    // With no active scope, the null-conditional gives null rather than true, so the lookup counts
    // as not found.
    if (tree.ActiveScope?.TryGetSymbol(owner, executionOptions, alias, name, out ColumnInfo symbol) ==
         true)
    {
      return symbol;
    }

    throw new ValidationException(owner, executionOptions, "itgenpse016", ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse016_user_message_par1").FormatSafe(name));
  }

  public bool HasSymbol(GlobalState owner, ExecutionOptions executionOptions, string? alias, string? name)
  {
    // Like GetSymbol, a hit here also registers a parallel read for the variable found.
    if (tree.ActiveScope?.TryGetSymbol(owner, executionOptions, alias, name, out _) ==
         true)
    {
      return true;
    }

    return false;
  }

  public string? GetSymbolNameAlternatives(GlobalState owner, ExecutionOptions executionOptions, string? alias, string? name)
  {
    Dictionary<string, SortedSet<string>>
      available = new Dictionary<string, SortedSet<string>>(SqlUtility.ColumnNameComparer);

    // Variables come from the active scope and then its ancestors; with no active scope, the list
    // is empty.
    foreach (PSqlVariable variable in tree.ActiveScope?.VariablesInScope ?? Array.Empty<PSqlVariable>())
    {
      SqlSymbolTable.AddQualifiedAlternative(available, variable.Name, variable.QualifiedName);
    }

    return SqlSymbolTable.GetSimilarAlternativesShownQualified(owner, executionOptions, name, available, 256, 8, true);
  }
}
