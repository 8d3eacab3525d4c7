/*
 * Enforces the masking rules for columns hidden by Data Discretion on SQL parse trees and data
 * providers, reporting violations as ValidationExceptions. CheckCondition and TryFindMaskedColumn
 * walk a condition tree through the private Visit, resolving each column identifier against the
 * symbol table's scope chain and stopping at the first masked column. GetStrictestType walks a
 * tree the same way but folds the discretion type of every column identifier into one value. The
 * Create*Exception factories return exceptions rather than throwing them, so callers decide when
 * to throw. CheckNativeSql looks only at the provider's maximum discretion level.
 */
using System.Diagnostics.CodeAnalysis;

using Antlr4.Runtime.Tree;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Implements the semantic checks of Draritix Data Discretion (BETA).
/// </summary>
internal static class DiscretionGuard
{
    /// <summary>
    /// Verifies that a condition does not reference a column masked by Discretion.
    /// </summary>
    internal static void CheckCondition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SqlSymbolTable symbolTable, IParseTree? condition)
    {
        // The NotNullWhen attribute on the out parameter makes column non-null whenever this
        // returns true, so Name can be read without a null check.
        if (TryFindMaskedColumn(owner, executionOptions, sqlExecutionStep, symbolTable, condition, out var column))
        {
            // The first masked column found is the one reported, so a condition with several
            // masked columns fails on the leftmost one in tree order.
            throw CreateConditionException(owner, executionOptions, column.Name);
        }
    }

    internal static ValidationException CreateConditionException(GlobalState owner, ExecutionOptions executionOptions, string columnName)
    {
        // The message text comes from the translation key, falling back to the English default.
        // FormatSafe puts the column name into {0}, and the column name is also passed as the
        // final argument.
        return new ValidationException(owner, executionOptions,
            "itgenddn005",
            StringifyFormat.FormatSafe(
                TranslationsUtility.GetTranslationOfKeyWithDefault(
                    owner, executionOptions,
                    "fenladex_sql_ddn005_user_message_par1",
                    "The column '{0}' is masked by Draritix Data Discretion (BETA), so it can not be used in a condition."), columnName),
            TranslationsUtility.GetTranslationOfKeyWithDefault(
                owner, executionOptions,
                "fenladex_sql_ddn005_hint",
                "Leave the column out of the condition, or ask the manager of the data container for a more relaxed level."),
            null,
            columnName);
    }

    /// <summary>
    /// This has the same shape as CreateConditionException and differs only in its code,
    /// translation keys and default texts.
    /// </summary>
    internal static ValidationException CreateWriteException(GlobalState owner, ExecutionOptions executionOptions, string columnName)
    {
        return new ValidationException(owner, executionOptions,
            "itgenddn007",
            StringifyFormat.FormatSafe(
                TranslationsUtility.GetTranslationOfKeyWithDefault(
                    owner, executionOptions,
                    "fenladex_sql_ddn007_user_message_par1",
                    "The column '{0}' is masked by Draritix Data Discretion (BETA), so it can not be written."), columnName),
            TranslationsUtility.GetTranslationOfKeyWithDefault(
                owner, executionOptions,
                "fenladex_sql_ddn007_hint",
                "Leave the column out of the statement, or ask the manager of the data container for a more relaxed level."),
            null,
            columnName);
    }

    /// <summary>
    /// This differs from the write variant in its hint, which points to creating a new table
    /// holding the masked values.
    /// </summary>
    internal static ValidationException CreateCopyException(GlobalState owner, ExecutionOptions executionOptions, string columnName)
    {
        return new ValidationException(owner, executionOptions,
            "itgenddn008",
            StringifyFormat.FormatSafe(
                TranslationsUtility.GetTranslationOfKeyWithDefault(
                    owner, executionOptions,
                    "fenladex_sql_ddn008_user_message_par1",
                    "The column '{0}' is masked by Draritix Data Discretion (BETA), so its values can not be copied into another table."), columnName),
            TranslationsUtility.GetTranslationOfKeyWithDefault(
                owner, executionOptions,
                "fenladex_sql_ddn008_hint",
                "Leave the column out of the statement; a new table may be created with the masked values."),
            null,
            columnName);
    }

    /// <summary>
    /// Verifies that native SQL may be used on a data container: as soon as Discretion masks
    /// values on such a data container, native SQL is refused.
    /// </summary>
    internal static void CheckNativeSql(GlobalState owner, ExecutionOptions executionOptions, IDataProvider? provider)
    {
        // A null provider is accepted without any check. Native SQL is refused whenever the
        // maximum level cast to int is below 7, which matches DD7, the level named in the hint.
        // The level is queried a second time to format the message.
        if (provider != null && (int)provider.GetMaximumDiscretionLevel(executionOptions) < 7)
        {
            throw new ValidationException(owner, executionOptions,
                "itgenddn006",
                StringifyFormat.FormatSafe(
                    TranslationsUtility.GetTranslationOfKeyWithDefault(
                        owner, executionOptions,
                        "fenladex_sql_ddn006_user_message_par2",
                        "Native SQL is not available on the data container '{0}', since Draritix Data Discretion (BETA) masks values above {1}."), provider.DataContainerAlias, DiscretionUtility.GetLevelCode(provider.GetMaximumDiscretionLevel(executionOptions))),
                TranslationsUtility.GetTranslationOfKeyWithDefault(
                    owner, executionOptions,
                    "fenladex_sql_ddn006_hint",
                    "Use Draritix UniversalSQL, or ask the manager of the data container for the level DD7."));
        }
    }

    /// <summary>
    /// Finds a column masked by Discretion within a condition, i.e. referenced by a column
    /// identifier in a scope of the symbol table.
    /// </summary>
    internal static bool TryFindMaskedColumn(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SqlSymbolTable symbolTable, IParseTree? tree, [NotNullWhen(true)] out DatabaseColumn? column)
    {
        // The out value must be assigned before any return, including the early exit.
        column = null;

        // This is a cheap pre-check: when nothing masked is in the scope chain, the tree is never
        // walked. A null symbol table also ends the search here, before Visit can use it.
        if (tree == null || symbolTable == null || !symbolTable.HoldsMaskedColumnInScopeChain)
        {
            return false;
        }

        return Visit(owner, executionOptions, sqlExecutionStep, symbolTable, tree, out column);
    }

    /// <summary>
    /// The strictest discretion type among the column identifiers in an expression or condition,
    /// or null when no column identifier is part of it.
    /// </summary>
    internal static DiscretionType? GetStrictestType(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SqlSymbolTable symbolTable, IParseTree? tree)
    {
        if (tree == null)
        {
            return null;
        }

        // A column identifier is a leaf of this search, so its own children are not examined
        // further.
        if (tree is DraritixSQL.FieldIdentifierContext fieldIdentifierContext)
        {
            // Column identifier, e.g. T.PHONE.

            var qualifier = TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, TransformToExpression.GetQualifierOfFieldIdentifier(fieldIdentifierContext), true);
            // The qualifier, such as T in T.PHONE, may resolve to empty when the identifier has
            // none, and the lookup below receives it as is. Only an empty name ends the search
            // early.
            var name = TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, fieldIdentifierContext.field, true);

            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            // An unresolved identifier still yields a type, derived from a new column that carries
            // only the name. An identifier is therefore never ignored just because it is missing
            // from the symbol table.
            if (symbolTable == null || !symbolTable.TryGetSymbolInScopeChain(owner, executionOptions, qualifier, name, out var columnInfo, out _))
            {
                // No symbol found; derive the type from a column with just the name.

                return DiscretionUtility.GetTypeToDerive(owner, executionOptions, null, null, new DatabaseColumn(owner, executionOptions, name, null));
            }

            return DiscretionUtility.GetTypeToDerive(owner, executionOptions, null, null, columnInfo.Field);
        }

        // For a node such as A + B, combined starts as null and becomes
        // CombineTypes(CombineTypes(null, typeOf(A + ...)), typeOf(B)), one call per child from
        // left to right. A token node has no children, so it returns this null.
        DiscretionType? combined = null;

        for (var childIndex = 0; childIndex < tree.ChildCount; childIndex++)
        {
            // Unlike Visit, this recursion does not stop at a SelectStatementContext, so
            // identifiers inside subqueries also take part in the result.
            combined = DiscretionUtility.CombineTypes(owner, executionOptions, combined, GetStrictestType(owner, executionOptions, sqlExecutionStep, symbolTable, tree.GetChild(childIndex)));
        }

        return combined;
    }

    private static bool Visit(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SqlSymbolTable symbolTable, IParseTree tree, [NotNullWhen(true)] out DatabaseColumn? column)
    {
        column = null;

        // Columns inside a subquery are never reported by this search, even when they are masked.
        // If the root node passed in is itself a subquery, the result is false.
        if (tree is DraritixSQL.SelectStatementContext)
        {
            // A subquery is not visited.

            return false;
        }

        if (tree is DraritixSQL.FieldIdentifierContext fieldIdentifierContext)
        {
            // Column identifier, e.g. T.PHONE.

            var qualifier =
                TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep,
                    TransformToExpression.GetQualifierOfFieldIdentifier(fieldIdentifierContext), true);

            var name = TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, fieldIdentifierContext.field, true);

            // Short-circuit order matters here: an empty name skips the lookup. A column that is
            // unknown or not masked gives false without descending further.
            if (!string.IsNullOrEmpty(name) && symbolTable.TryGetSymbolInScopeChain(owner, executionOptions, qualifier, name, out var columnInfo, out _) && columnInfo.Field.IsDiscretionMasked)
            {
                column = columnInfo.Field;
                return true;
            }

            return false;
        }

        // Children are searched depth-first from left to right, and the search returns at the
        // first hit. For A = 1 AND B = 2 with both columns masked, column is A.
        for (var childIndex = 0; childIndex < tree.ChildCount; childIndex++)
        {
            if (Visit(owner, executionOptions, sqlExecutionStep, symbolTable, tree.GetChild(childIndex), out column))
            {
                return true;
            }
        }

        return false;
    }
}
