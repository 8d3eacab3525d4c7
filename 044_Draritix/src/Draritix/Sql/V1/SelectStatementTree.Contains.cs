/*
 * Decides whether a parse subtree can be computed from group keys alone. A recursive walk checks
 * each field reference against the select's GROUP BY columns and against the fields already in the
 * result set. It rejects aggregates, nested selects, aliases, variables and parameters. The walk
 * shares one flag with its caller that records whether any column was read, so a tree of constants
 * alone still yields false.
 */
using System;
using System.Collections.Generic;

using System.Linq;


using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;

using Draritix.Data;

using Draritix.Basics;

namespace Draritix.Sql.V1;

internal partial class SelectStatementTree : StatementTree<DraritixSQL.SelectStatementContext> {
    private bool Contains(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        IParseTree tree,
        ExpressionParser expressionParser,
        ParameterList parameters,
        SelectExpression select,
        HashSet<string> otherAliases,
        FirehoseResultSet dataToReturn) {
        // Set by the walk; a tree with no field reference, such as a bare literal, returns false
        // even when every node passes.
        bool readsAColumn = false;

        // Returns false at the first failing node, so one bad reference rejects the whole tree;
        // nodes that are neither blocked nor fields pass only if all their children pass.
        bool descend(IParseTree tree) {
            if (tree is DraritixSQL.AggregateFunctionContext or DraritixSQL.SelectStatementContext) {
                return false;
            } else if (tree is DraritixSQL.FieldIdentifierContext fieldIdentifier) {
                readsAColumn = true;

                // The qualifier may be null or empty for an unqualified reference, which then
                // matches any alias in the checks below.
                var qualifier =
                    TransformToExpression.GetNameFromIdentifier(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        TransformToExpression
                               .GetQualifierOfFieldIdentifier(
                                   fieldIdentifier),
                        toUpper: false);

                var name =
                    TransformToExpression.GetNameFromIdentifier(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        fieldIdentifier.field,
                        toUpper: false);

                if (name == null) {
                    return false;
                }

                if (otherAliases.Contains(name)) {
                    // An alias doesn't (per se) hold some information about the underlying type.
                    //
                    return false;
                }

                if (expressionParser.IsPSqlVariable(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        qualifier,
                        name)
                    ||
                    expressionParser.GetParameterByName(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        qualifier,
                        name,
                        false) != null) {
                    // We don't know (yet) what type the variable will have.
                    //
                    return false;
                }

                // Matches by name, skips group-by entries whose column is itself an alias, and
                // compares qualifier with alias only when both are non-empty; e.g. t.a matches an
                // entry a with alias t or with no alias, but not one with alias u.
                if (!select.GroupByColumns.Any(gc => SqlUtility.ColumnNameComparer.Equals(gc.Column, name) && !otherAliases.Contains(gc.Column) 
                                                && (string.IsNullOrEmpty(qualifier) || string.IsNullOrEmpty(gc.Alias)
                                                                                    || SqlUtility.ColumnNameComparer.Equals(gc.Alias, qualifier)))) {
                    // A reference outside the group by is not held by the key of a group.
                    //
                    return false;
                }

                // Two hits are enough to tell a unique match from an ambiguous one: an unqualified
                // a with two sources each returning a column a gives two fields and is rejected.
                var fieldInDataToReturn =
                    dataToReturn
                        .Fields
                        .Where(
                            f =>
                                SqlUtility.ColumnNameComparer.Equals(f.Name, name)
                                && (string.IsNullOrEmpty(qualifier)
                                    ||
                                    SqlUtility.ColumnNameComparer.Equals(f.SourceAlias, qualifier)))
                        .Take(2)
                        .ToArray();

                if (fieldInDataToReturn.Length == 1) {
                    var dataType = fieldInDataToReturn[0].DotnetDataType;

                    // A field whose type is unknown is treated as not held by the group key.
                    if (dataType != null) {
                        return dataTypesHeldByTheKeyOfAGroup.Contains(dataType);
                    }
                }

                return false;
            } else {
                for (int i = 0; i < tree.ChildCount; i++) {
                    if (!descend(tree.GetChild(i))) {
                        return false;
                    }
                }

                return true;
            }
        }

        bool walkHeld = descend(tree);

        return walkHeld && readsAColumn;
    }
}
