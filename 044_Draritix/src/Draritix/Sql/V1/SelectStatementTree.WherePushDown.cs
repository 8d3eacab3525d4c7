using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Draritix.Basics;
using Draritix.Data;
using Interfaces=Draritix.Data;

namespace Draritix.Sql.V1;

internal partial class SelectStatementTree : StatementTree<DraritixSQL.SelectStatementContext>
{
    #region Where conditions pushed below joins

    /// <summary>
    /// Indicates whether the join meets the predicate at most once, which means that an
    /// outer join keeps its outer semantics.
    /// </summary>
    /// <param name="predicate">Predicate of the join.</param>
    /// <param name="objectDefinition">Definition of the joined object.</param>
    /// <param name="fields">Fields of the joined table.</param>
    /// <param name="qualifiers">Qualifiers of the joined table.</param>
    /// <param name="before">Projection of other tables.</param>
    /// <returns>True if every row of the other data set meets at most one row of the joined set, false if not provable.</returns>
    private static bool JoinMeetsAtMostOneRow(
        DraritixSQL.ExpressionContext predicate,
        ObjectDefinition objectDefinition,
        DatabaseColumnDefinitionCollection fields,
        HashSet<string> qualifiers,
        List<(HashSet<string> qualifiers, DatabaseColumnDefinitionCollection fields)> before)
    {
        // The join predicate is split at its top-level ANDs, and each conjunct is examined on its
        // own. A conjunct under an OR or NOT therefore never fixes a column.
        var conjuncts = new List<DraritixSQL.ExpressionContext>();
        CorrelatedSubqueryRewrite.CollectConjuncts(predicate, conjuncts);

        var fixedColumns = new System.Collections.Generic.HashSet<string>(SqlUtility.ColumnNameComparer);

        foreach (var conjunct in conjuncts)
        {
            var operands = conjunct.expression();
            // Only binary equalities can pin a column to a single value. Range comparisons, IN
            // lists and other operators are ignored, which can only make the result false, never
            // wrongly true.
            if (conjunct.eq() == null || operands.Length != 2)
            {
                continue;
            }

            // Both operand orders are tried, so "t.a = 5" and "5 = t.a" count the same.
            for (int i = 0; i < 2; i++)
            {
                // The column must be qualified with one of the joined table's own qualifiers.
                // Unqualified columns are skipped, because which table they belong to is ambiguous
                // here.
                if (!TryGetColumn(operands[i], out var qualifier, out var column) ||
                    qualifier == null ||
                    column == null ||
                    !qualifiers.Contains(qualifier))
                {
                    continue;
                }

                var keyColumn = fields.FirstOrDefault(f => SqlUtility.ColumnNameComparer.Equals(f.Name, column));

                if (keyColumn == null)
                {
                    continue;
                }

                // Parentheses around the other operand are removed first, so "t.a = (5)" is still
                // recognised as a constant.
                var other = UnwrapParentheses(operands[1 - i]);

                bool matchesKeyOfOtherInput;

                // A constant fixes the column only when its literal kind matches the column type:
                // a string literal for a string column, or a numeric literal for one of the
                // integer or decimal types. Any other pairing, such as a number against a string
                // column or a float column, leaves the column unfixed.
                if (other.ChildCount == 1 && other.constantExpression() is {} constantExpression)
                {
                    matchesKeyOfOtherInput = keyColumn.DotnetDataType == "string"
                        ? constantExpression.stringLiteral() != null
                        : constantExpression.numericConstant() != null && IsNumberType(keyColumn.DotnetDataType);
                }
                else if (TryGetColumn(other, out var otherQualifier, out var otherColumn) &&
                         otherQualifier != null &&
                         before.Any(source =>
                             source.qualifiers.Contains(otherQualifier) &&
                             source.fields.FirstOrDefault(f => SqlUtility.ColumnNameComparer.Equals(f.Name, otherColumn)) is {} otherKeyColumn &&
                             otherKeyColumn.DotnetDataType == keyColumn.DotnetDataType))
                {
                    matchesKeyOfOtherInput = true;
                }
                else
                {
                    matchesKeyOfOtherInput = false;
                }

                if (matchesKeyOfOtherInput)
                {
                    fixedColumns.Add(keyColumn.Name);
                }
            }
        }

        // The join meets at most one row only when some guaranteed key has every one of its
        // columns fixed. For a key (a, b), the predicate "t.a = 5 and t.b = o.b" fixes both
        // columns and gives true. "t.a = 5" alone fixes only one and gives false.
        foreach (var (_, columnNames, guarantee) in GetGuaranteedKeys(objectDefinition))
        {
            // The Count > 0 check is needed because All on an empty key would be vacuously true
            // and would wrongly report uniqueness.
            if (columnNames.Count > 0 &&
                columnNames.All(fixedColumns.Contains) &&
                columnNames.All(name =>
                {
                    var keyColumn = fields.FirstOrDefault(f => SqlUtility.ColumnNameComparer.Equals(f.Name, name));

                    // String key columns count only under a column uniqueness guarantee. With any
                    // other guarantee, string comparison may let several stored values match one
                    // key value.
                    return keyColumn != null &&
                           (keyColumn.DotnetDataType != "string" ||
                            guarantee == KeyGuarantee.EnforcedIgnoringTrailingBlanks);
                }))
            {
                return true;
            }
        }

        return false;
    }

    private static bool IsNumberType(string dotnetDataType)
    {
        return dotnetDataType is "byte" or "sbyte" or "int16" or "int32" or "int64" or "uint16" or "uint32" or "uint64" or "decimal";
    }
    
    /// <summary>
    /// Sets of columns of the joined object which are guaranteed to uniquely identify a row
    /// such that every value of such a key is present at most once.
    /// </summary>
    /// <param name="objectDefinition">Definition of the joined object.</param>
    /// <param name="fields">Fields of the joined table.</param>
    /// <returns>Sets of column names which are known to be distinct.</returns>
    private static List<IReadOnlyList<string>> GetKeysOfDistinctRows(ObjectDefinition objectDefinition, DatabaseColumnDefinitionCollection fields)
    {
        var result = new List<IReadOnlyList<string>>();

        // A key is kept only if every one of its columns is present in the fields, is not a string
        // unless uniqueness is guaranteed per column, and is either declared non-nullable or part
        // of the primary key.
        foreach (var (uniqueKey, columnNames, guarantee) in GetGuaranteedKeys(objectDefinition))
        {
            // A row counts as primary when it is either the single primary key field or a flagged
            // primary unique key with the same columns in any order. For such keys, nullable
            // columns are still accepted.
            var isPrimaryKey = columnNames.Count == 1 && SqlUtility.ColumnNameComparer.Equals(columnNames[0], objectDefinition.PrimaryKeyField) ||
                               objectDefinition.UniqueKeys?.Any(uk =>
                                   uk.IsPrimaryKey &&
                                   uk.Kind == UniqueKeyKind.Key &&
                                   uk.ColumnNames.Count == columnNames.Count &&
                                   uk.ColumnNames.All(c => columnNames.Contains(c, SqlUtility.ColumnNameComparer))
                               ) == true;

            // Starting from Count > 0 means an empty key is never returned as distinct.
            var nonNullable = columnNames.Count > 0;

            foreach (var columnName in columnNames)
            {
                if (fields.FirstOrDefault(f => SqlUtility.ColumnNameComparer.Equals(f.Name, columnName)) is not {} column)
                {
                    nonNullable = false;
                    break;
                }

                if (column.DotnetDataType == "string" &&
                    guarantee != KeyGuarantee.EnforcedIgnoringTrailingBlanks)
                {
                    nonNullable = false;
                    break;
                }

                if (column.Nullable == false)
                {
                    continue;
                }

                if (isPrimaryKey)
                {
                    continue;
                }

                nonNullable = false;
                break;
            }

            if (nonNullable)
            {
                result.Add(columnNames);
            }
        }

        return result;
    }
    
    /// <summary>
    /// Gets the columns which are fixed by conjuncts of the condition which equate the
    /// columns to constants and of which the corresponding qualifier matches the qualifiers.
    /// </summary>
    /// <param name="where">Where clause, possibly null.</param>
    /// <param name="qualifiers">Qualifiers of the joined table.</param>
    /// <param name="fields">Fields of the joined table.</param>
    /// <param name="allowUnqualified">Indication whether unqualified columns are accepted.</param>
    /// <param name="count">Number of distinct fixed columns.</param>
    private static HashSet<string> GetColumnsFixedByWhere(
        DraritixSQL.ExpressionContext? where,
        HashSet<string> qualifiers,
        DatabaseColumnDefinitionCollection fields,
        bool allowUnqualified,
        out int count)
    {
        var result = new System.Collections.Generic.HashSet<string>(SqlUtility.ColumnNameComparer);

        foreach (var (qualifier, column) in GetColumnEqualitiesWithConstants(where))
        {
            // An unqualified column is accepted only when allowUnqualified is set. A qualified one
            // must carry one of the joined table's qualifiers, and its name must exist in the
            // fields.
            if ((qualifier == null ? allowUnqualified : qualifiers.Contains(qualifier)) &&
                fields.Any(f => SqlUtility.ColumnNameComparer.Equals(f.Name, column)))
            {
                result.Add(column);
            }
        }

        // The count is taken from the set, so the same column equated twice, in any letter case
        // the comparer treats as equal, counts once.
        count = result.Count;

        return result;
    }

    /// <summary>
    /// Gets the qualified columns which are equated to constants by conjuncts of the condition.
    /// </summary>
    /// <param name="where">Where clause, possibly null.</param>
    private static System.Collections.Generic.HashSet<(string qualifier, string column)> GetQualifiedColumnsFixedByWhere(DraritixSQL.ExpressionContext? where)
    {
        var result = new System.Collections.Generic.HashSet<(string qualifier, string column)>(QualifiedColumnComparer.Instance);

        foreach (var (qualifier, column) in GetColumnEqualitiesWithConstants(where))
        {
            // Unqualified equalities are dropped here because the result is keyed by qualifier and
            // column.
            if (qualifier != null)
            {
                result.Add((qualifier, column));
            }
        }

        return result;
    }

    /// <summary>
    /// Gets the columns which conjuncts of the condition equate to a non-null constant.
    /// Columns without qualifier are returned with a null qualifier.
    /// </summary>
    /// <param name="where">Where clause, possibly null.</param>
    private static IEnumerable<(string? qualifier, string column)> GetColumnEqualitiesWithConstants(DraritixSQL.ExpressionContext? where)
    {
        // A null where clause yields nothing, so callers get an empty set rather than an error.
        if (where == null)
        {
            yield break;
        }

        var conjuncts = new List<DraritixSQL.ExpressionContext>();
        CorrelatedSubqueryRewrite.CollectConjuncts(where, conjuncts);

        foreach (var conjunct in conjuncts)
        {
            var operands = conjunct.expression();
            if (conjunct.eq() == null || operands.Length != 2)
            {
                continue;
            }

            for (int i = 0; i < 2; i++)
            {
                var other = UnwrapParentheses(operands[1 - i]);
                // An equality with the NULL literal is skipped because "col = NULL" never holds
                // and fixes no value.
                if (other.ChildCount == 1 &&
                    other.constantExpression() is {} constantExpression &&
                    constantExpression.@null() == null &&
                    TryGetColumn(operands[i], out var qualifier, out var column) &&
                    column != null)
                {
                    yield return (qualifier, column);
                    // Stopping after the first match yields at most one pair per conjunct.
                    break;
                }
            }
        }
    }
    
    
    private FirehoseResultSet AddWhereFilter(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution? queryStatePerExecution,
        ParameterList parameters,
        ExpressionParser expressionParser,
        DraritixSQL.ExpressionContext condition,
        FirehoseResultSet dataToReturn,
        out QueryObject? whereQueryObject,
        out bool whereIsSimpleFiltersOnly)
    {
        var compiledExpr = expressionParser.ParseWhere(owner, executionOptions, sqlExecutionStep, this.Manager, SqlEngine, condition, out whereQueryObject, out whereIsSimpleFiltersOnly, out var indexColumns);
        var isConstant = compiledExpr.IsConstant;

        DraritixTrace.WriteLine(owner, executionOptions, $"Where predicate '{condition.GetOriginalText()}' is constant: {isConstant}");
        
        // A constant predicate is evaluated once without a row. Any result other than true,
        // including null, means no row can pass, so the input is replaced by an empty result.
        if (isConstant)
        {
            if (compiledExpr.Projection(owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution, null, null, null, null, null, null, null) is not true)
            {
                return new EmptyResultSet(owner, executionOptions, this.Manager, dataToReturn);
            }
        }

        // Field substitution may itself turn the input into an empty result, so the emptiness
        // check must come after it.
        if (whereQueryObject != null)
        {
            this.SubstituteFieldsOnQueryObject(owner, executionOptions, whereQueryObject, ref dataToReturn);
        }

        if (dataToReturn is EmptyResultSet)
        {
            return dataToReturn;
        }

        // Outer joins rejected by the where clause are converted first, so the push-down below
        // works on the joins in their final form.
        if (whereQueryObject != null)
        {
            ConvertOuterJoinsRejectedByWhere(owner, executionOptions, whereQueryObject, dataToReturn);
        }

        var whereConditionsPushedBelowJoins = this.PushWhereConditionsBelowJoins(owner, executionOptions, sqlExecutionStep, parameters, condition, dataToReturn);
        
        // This full filter stays on top even when conditions are pushed down. Pushed conditions
        // only reduce the inputs early, and the final result is still decided here.
        var filterFunction = new FilterIterator.FilterFunction((
            _owner,
            _executionOptions,
            _sqlExecutionStep,
            _sparseArrayPool,
            _queryStatePerExecution,
            _row,
            _pSqlVariableRow,
            _oldNewTriggerFields,
            _oldTriggerRow,
            _newTriggerRow,
            _sourceTriggerFields,
            _sourceTriggerRow) =>
        {
            try
            {
                return compiledExpr.Projection(_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryStatePerExecution, _row, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) is true;
            }
            catch (Exception ex)
            {
                // The failing row is attached to the exception, and "throw;" rethrows it with its
                // original stack.
                ex.Data.AddOrKeepUntyped(_owner, _executionOptions, "draritix-sql-failing-row", _row?.ToString());
                throw;
            }
        });

        return new FilterIterator(owner, executionOptions, this.Manager, dataToReturn, filterFunction, condition.GetOriginalText().CleanString(owner, executionOptions), whereQueryObject)
        {
            RowCapBelowFilterAllowed = whereIsSimpleFiltersOnly && whereQueryObject != null,
            RowCapAboveFilterGuarded = whereConditionsPushedBelowJoins
        };
    }
    
    /// <summary>
    /// Pushes conjuncts of the where clause below the joins of the query, so that the conditions
    /// are evaluated before the conditions of the join predicates, such that data sets joined by
    /// an outer join are already reduced before the outer rows without a match are added.
    /// </summary>
    /// <param name="owner">The owner of global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="parameters">The query parameters.</param>
    /// <param name="whereExpression">The where clause of the query.</param>
    /// <param name="dataToReturn">The resulting iterator including the where filter.</param>
    /// <returns>Indication whether all conjuncts of the where clause are evaluated below the joins.</returns>
    private bool PushWhereConditionsBelowJoins(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        ParameterList parameters,
        DraritixSQL.ExpressionContext whereExpression,
        FirehoseResultSet dataToReturn)
    {
        // With push-down disabled, nothing is placed below the joins and the top filter alone
        // applies.
        if (JoinOptimizationControl.DisableWherePushDown)
        {
            return false;
        }

        var joinChain = CollectJoinChainForWherePushDown(owner, executionOptions, dataToReturn);
        // Terms already placed below an ordering on top are counted as pushed but not placed a
        // second time.
        var sortedWhereTerms = (dataToReturn as ColumnOrderIterator)?.AttachedWhereTerms;

        if (joinChain.Count == 0)
        {
            return false;
        }

        try
        {
            var top = joinChain[0];

            var expressionParser = ExpressionParser.CreateExpressionParser(
                owner,
                executionOptions,
                sqlExecutionStep,
                this.Manager,
                SymbolTableFactory.Create(top, owner, executionOptions, null, null, EnclosingSymbolTable, 0),
                parameters,
                ExecutionEnvironment,
                QueryPlanState);

            var analysis = JoinPredicateAnalysis.TryCreate(owner, executionOptions, sqlExecutionStep, expressionParser, whereExpression);

            if (analysis == null)
            {
                return false;
            }

            // Terms are grouped by join and side, so each input receives a single filter holding
            // all of its conditions.
            var terms = new List<(JoinIterator join, WherePushDownSide side, List<JoinPredicateTerm> terms)>();
            var pushedTermCount = 0;

            foreach (var term in analysis.Terms)
            {
                // Only whole, boolean terms with a parse context can be evaluated on their own, so
                // other terms stay on the joined rows.
                if (term.Whole == null || !term.IsBoolean || term.Context == null)
                {
                    continue;
                }

                if (sortedWhereTerms != null && sortedWhereTerms.Contains(term.Context.GetText()))
                {
                    // Already placed on the basis below the ordering.

                    pushedTermCount++;
                    continue;
                }

                var positions = GetPositionsForWherePushDown(owner, executionOptions, top, term.Whole);

                if (positions == null || positions.Length == 0)
                {
                    continue;
                }

                // When no input holds every column the term uses, the term stays on top.
                var target = FindLowestInputForWherePushDown(joinChain, positions);

                if (target == null)
                {
                    continue;
                }

                var targetIndex = terms.FindIndex(_p => ReferenceEquals(_p.join, target.Value.join) && _p.side == target.Value.side);

                if (targetIndex < 0)
                {
                    terms.Add((target.Value.join, target.Value.side, new List<JoinPredicateTerm> { term }));
                }
                else
                {
                    terms[targetIndex].Item3.Add(term);
                }
            }

            foreach (var (join, side, pushedTerms) in terms)
            {
                pushedTermCount += this.PlaceWhereConditionsOnJoinInput(owner, executionOptions, sqlExecutionStep, parameters, join, side, pushedTerms);
            }

            // The result is true only when every term was placed. A skipped, constant or
            // uncompilable term leaves it false.
            return pushedTermCount == analysis.Terms.Count;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // The conditions stay evaluated on the joined rows, so the result is still correct.

            DraritixTrace.WriteLine(owner, executionOptions, "The conditions of the where clause could not be placed below the joins, so they are evaluated on the joined rows only: " + ex.Message, "itgensse255", tags: LoggingTags.ExceptionHandlingTags);
            
            return false;
        }
    }

    /// <summary>
    /// Places the conjuncts of the where clause on the result set of one of the inputs of a join.
    /// </summary>
    /// <param name="owner">The owner of global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="parameters">The query parameters.</param>
    /// <param name="join">The join of which one of the inputs is restricted.</param>
    /// <param name="side">The side of that join on which the conditions are placed.</param>
    /// <param name="terms">The conjuncts of the where clause to place.</param>
    /// <returns>The number of conjuncts placed.</returns>
    private int PlaceWhereConditionsOnJoinInput(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        ParameterList parameters,
        JoinIterator join,
        WherePushDownSide side,
        List<JoinPredicateTerm> terms)
    {
        // The conditions are compiled against the chosen input's own symbol table, so only that
        // input's columns resolve.
        var input = side == WherePushDownSide.Left ? join.LeftResultSet : join.RightResultSet;

        var expressionParser = ExpressionParser.CreateExpressionParser(
            owner,
            executionOptions,
            sqlExecutionStep,
            this.Manager,
            SymbolTableFactory.Create(input, owner, executionOptions),
            parameters,
            ExecutionEnvironment,
            QueryPlanState);

        var conditions = new List<Projection>(terms.Count);
        var conditionTexts = new List<string>(terms.Count);
        // The query object describes the pushed filter only while every condition contributes
        // filter groups. The first condition without them sets it to null, and the
        // null-conditional call keeps it null after that, because a partial conjunction would
        // describe more rows than the filter keeps.
        QueryObject? queryObjectFilterGroupsConjunction = new QueryObject();

        foreach (var term in terms)
        {
            var context = term.Context;

            if (context == null)
            {
                continue;
            }

            try
            {
                var projectionMeta = expressionParser.ParseWhere(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    this.Manager,
                    SqlEngine,
                    context,
                    out var queryObject,
                    out var _,
                    out var _);

                // Constant conditions are neither placed nor counted, so the caller reports the
                // where clause as not fully pushed.
                if (projectionMeta.IsConstant)
                {
                    continue;
                }

                conditions.Add(projectionMeta.Projection);
                conditionTexts.Add(term.Text.CleanString(owner, executionOptions) ?? term.Text);

                if (queryObject?.FilterGroups is {Count: > 0} queryObjectFilterGroups)
                {
                    queryObjectFilterGroupsConjunction?.AddFilterGroupsAsConjunct(owner, executionOptions, queryObjectFilterGroups.ToArray());
                }
                else
                {
                    queryObjectFilterGroupsConjunction = null;
                }
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"The condition '{term.Text}' of the where clause could not be compiled on the {side.ToString().ToLowerInvariant()} input of join '{join.Alias}', so it is evaluated on the joined rows only: {ex.Message}", "itgensse255");
            }
        }

        // When no condition compiled, the join input is left unchanged.
        if (conditions.Count == 0)
        {
            return 0;
        }

        var conditionsArray = conditions.ToArray();

        var pushedIterator = new FilterIterator(
            owner,
            executionOptions,
            this.Manager,
            input,
            (
                _owner,
                _executionOptions,
                _sqlExecutionStep,
                _sparseArrayPool,
                _queryStatePerExecution,
                _row,
                _pSqlVariableRow,
                _oldNewTriggerFields,
                _oldTriggerRow,
                _newTriggerRow,
                _sourceTriggerFields,
                _sourceTriggerRow) =>
            {
                // The conditions are combined with AND and evaluation stops at the first one that
                // fails. For example, with three conditions where the second is false, the third
                // is not evaluated.
                foreach (var condition in conditionsArray)
                {
                    bool conditionResult;

                    try
                    {
                        conditionResult = condition(
                                _owner,
                                _executionOptions,
                                _sqlExecutionStep,
                                _sparseArrayPool,
                                _queryStatePerExecution,
                                _row,
                                _pSqlVariableRow,
                                _oldNewTriggerFields,
                                _oldTriggerRow,
                                _newTriggerRow,
                                _sourceTriggerFields,
                                _sourceTriggerRow) is true;
                    }
                    catch (Exception ex) when (ex is not OperationCanceledException)
                    {
                        // Keep the row here; the where clause evaluated on the joined rows
                        // still reports or rejects it.

                        return true;
                    }

                    if (!conditionResult)
                    {
                        return false;
                    }
                }

                return true;
            },
            WherePushDownDescriptionPrefix + string.Join(" and ", conditionTexts),
            null)
        {
            AttachedQueryObject = queryObjectFilterGroupsConjunction
        };

        // The filter replaces the input on the same side it was built from, so the join sees the
        // reduced rows.
        if (side == WherePushDownSide.Left)
        {
            join.SetLeftResultSet(pushedIterator);
        }
        else
        {
            join.SetRightResultSet(pushedIterator);
        }

        JoinOptimizationControl.CountWhereConditionsPushed(conditionsArray.Length);

        DraritixTrace.WriteLine(owner, executionOptions, $"Evaluate {conditionsArray.Length:N0} conditions of the where clause on the {side.ToString().ToLowerInvariant()} input '{input.Alias}' of {join.JoinDefinition.JoinType} join '{join.Alias}' before the join: {string.Join(" and ", conditionTexts)}.", "itgensse254", recordsAffected: conditionsArray.Length);
        
        // This returns the number of conditions actually placed, which can be smaller than the
        // number of terms received.
        return conditionsArray.Length;
    }
    
    /// <summary>
    /// Collects the joins along the left inputs, passing through semi joins, scalar subqueries
    /// and an ordering on top, so that where conditions can be placed on the inputs of those joins.
    /// </summary>
    /// <param name="owner">The owner of global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="dataToReturn">The result set below any where filters on top.</param>
    /// <returns>The joins, from the top down.</returns>
    private static List<JoinIterator> CollectJoinChainForWherePushDown(GlobalState owner, ExecutionOptions executionOptions, FirehoseResultSet dataToReturn)
    {
        var joinChain = new List<JoinIterator>();

        var result = dataToReturn;

        // Only left inputs are followed, so joins nested in right inputs are not part of the
        // chain.
        while (result != null)
        {
            if (result is JoinIterator join)
            {
                joinChain.Add(join);

                result = join.LeftResultSet;

                continue;
            }

            if (result is SemiJoinIterator or ScalarSubqueryIterator)
            {
                // Semi joins and scalar subqueries keep the rows of their first input,
                // so the joins below are reached through that input.

                result = result.EnumeratePlanSources(owner, executionOptions).FirstOrDefault();

                continue;
            }

            // An ordering is passed only while no join has been found, which means it is passed
            // only at the very top.
            if (result is ColumnOrderIterator columnOrderIterator && joinChain.Count == 0)
            {
                // An ordering on top of the joins is passed through, so that the conditions
                // of the where clause are placed below it.

                result = columnOrderIterator.Source;

                continue;
            }

            // Any other kind of result set ends the chain, and conditions are never pushed through
            // it.
            break;
        }

        return joinChain;
    }
    #endregion

}
