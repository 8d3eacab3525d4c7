namespace Draritix.Sql.V1;

using Draritix.Basics;

#nullable enable

/// <summary>
/// Table of the names an expression can use, such as the columns of the rows it is evaluated on
/// or the variables of a PSQL block.
/// </summary>
public interface ISymbolTable
{
    /// <summary>
    /// The symbol of the name; throws when it is unknown or ambiguous.
    /// </summary>
    ColumnInfo GetSymbol(GlobalState owner, ExecutionOptions executionOptions, string alias, string name);

    /// <summary>
    /// Whether the name is known.
    /// </summary>
    bool HasSymbol(GlobalState owner, ExecutionOptions executionOptions, string alias, string name);

    /// <summary>
    /// Names similar to the name, for the hint of an error; null for none.
    /// </summary>
    string? GetSymbolNameAlternatives(GlobalState owner, ExecutionOptions executionOptions, string? alias, string name);
}

/// <summary>
/// How a symbol table resolves a name which it does not hold itself.
/// </summary>
public enum SymbolScopeLink
{
    /// <summary>
    /// It does not: the table has no enclosing scope or does not look there.
    /// </summary>
    NoEnclosingScope,

    /// <summary>
    /// In the enclosing table, within the same row, such as the left side of a semi join.
    /// </summary>
    WithinSameEnclosingRow,

    /// <summary>
    /// In the enclosing table, in the row of the enclosing query, such as a correlated subquery.
    /// </summary>
    IntoEnclosingRows
}
