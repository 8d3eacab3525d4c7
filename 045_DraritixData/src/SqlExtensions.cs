using System.Runtime.CompilerServices;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
///    Extensions to deal with SQL and schema.
/// </summary>
public static class SqlExtensions
{
    /// <summary>
    ///     Characters to check for escaping.
    /// </summary>
    private static readonly char[] SymbolNameEscapeTargetCharacters = ['@', '.', '[', ']', '"'];

    /// <summary>
    /// Make qualified using the provided scope.
    /// </summary>
    /// <param name="fieldName">Name of the field.</param>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="scope">The scope.</param>
    public static string MakeQualified(
        this string fieldName,
        GlobalState owner, ExecutionOptions executionOptions, string scope)
    {
        // A missing scope leaves the name unqualified and not escaped either, so the result is
        // escaped only when a scope is present.
        if (string.IsNullOrEmpty(fieldName) || string.IsNullOrEmpty(scope))
        {
            return fieldName;
        }

        string fieldNamePart = fieldName.EscapeSymbolName(owner, executionOptions);

        if (!string.IsNullOrEmpty(scope))
        {
            string scopePart = scope.EscapeSymbolName(owner, executionOptions);

            return scopePart + "." + fieldNamePart;
        }

        return fieldName;
    }

    /// <summary>
    ///     Escape name if necessary.
    /// </summary>
    public static string EscapeSymbolName(this string name, GlobalState owner, ExecutionOptions executionOptions)
    {
        // Escape with blackets [] when Transact-SQL quoted entity.
        return name.IndexOfAny(SymbolNameEscapeTargetCharacters) >= 0 ? $"[{name.Replace("]", "]]")}]" : name;
    }

    /// <summary>
    ///    Qualify a database field definition with the specified scope.
    /// </summary>
    public static DatabaseColumn MakeQualified(
        this DatabaseColumn definition,
        GlobalState owner, ExecutionOptions executionOptions, string scope)
    {
        // This returns a clone with the new scope and the same position and name. The original
        // column is left unchanged.
        return
            definition.Clone(owner,
                executionOptions,
                definition.Position,
                scope,
                definition.Name);
    }
}
