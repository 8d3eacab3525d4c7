/*
 * Produces the rows of an inner, left outer or right outer join for this iterator as an async
 * stream. Outside the table-function or nested-SQL case, it may first read the whole left side and
 * push its distinct join-key values to the right side as equality or IN filters, then reads the
 * right side completely. It then picks a driving set (the side whose rows are all kept) and a
 * driven set. If an index over the driven rows can look up matches, it joins by lookup; otherwise
 * it hands both sets to InnerLeftRightOuterJoinRegular. Row counts and the chosen algorithm are
 * written into joinStatistics and sqlExecutionStep along the way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

internal partial class JoinIterator : FirehoseResultSet
{
    /// <summary>
    /// Streams the joined rows; every output row has the left columns first and the right columns
    /// second, whichever side drives the loop.
    /// </summary>
    private async IAsyncEnumerable<ISparseArray> InnerLeftRightOuterJoin(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        QueryStatePerExecution queryStatePerExecution,
        SparseArrayPool sparseArrayPool,
        ISparseArray pSqlVariableRow,
        DatabaseColumn[] oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        DatabaseColumn[] sourceTriggerFields,
        ISparseArray sourceTriggerRow,
        bool isRhsTableFunctionOrNestedSql,
        JoinStatistics joinStatistics)
    {
        // A right outer join needs every right row up front, and this method does not read a
        // table-function or nested-SQL right side in advance, so that combination is rejected
        // before any data is read.
        if (isRhsTableFunctionOrNestedSql && join.JoinType == JoinType.RightOuter)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenjir005",
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_jir005_user_message"));
        }

        // True when the left rows drive the loop and the right rows are the looked-up side; false
        // only for a right outer join, where the roles swap.
        bool leftIsOuter;

        switch (join.JoinType)
        {
            case JoinType.RightOuter:
                leftIsOuter = false;

                break;

            // An inner join is driven from the left like a left outer join; the two differ only
            // later, when unmatched driving rows are padded.
            case JoinType.LeftOuter:
            case JoinType.Inner:
                leftIsOuter = true;

                break;

            // Any other join type, including full outer, is not handled by this method and fails
            // here.
            default:
                throw new DraritixSystemException(owner, executionOptions, "itgenjir002", $"Unsupported join type '{join.JoinType}'.");
        }

        // Filled only from the join optimizer's verdict; it is later appended to the algorithm
        // text recorded on the execution step.
        string reasonShortcutIsNotOk = null;
        IAsyncEnumerable<ISparseArray> dataOnLeftResultSet = null;
        List<ISparseArray> dataOnLeftResultSetMaterialized = null;
        // Assigned on both branches below: an array when the right side was read in advance, null
        // for a table-function or nested-SQL right side.
        ISparseArray[] dataOnRightResultSetMaterialized;

        if (!isRhsTableFunctionOrNestedSql)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Retrieve for {join.JoinType} join '{Alias}' the right join data.", "itgenjir032", LoggingLevel.Debug);

            // The largest number of distinct left key values that may still be pushed to the right
            // side as a filter; hints and the optimizer can replace it.
            int maxNumberRowsJoinSet = GetDefaultMaxNumberRowsJoinSet(owner, executionOptions);

            OptimizerGoal optimizerGoal = this.optimizerGoal;
            bool useJoinSet;

            // Both branches set the same value, so the optimizer goal does not change the starting
            // choice; only hints and the join optimizer below can turn the key-set push off.
            if (optimizerGoal != OptimizerGoal.AllRows && optimizerGoal == OptimizerGoal.FirstRows)
            {
                useJoinSet = true;
            }
            else
            {
                useJoinSet = true;
            }

            // Check join hints.
            bool joinModeSet = false;

            // Fills predicateFieldCache with pairs of field indexes from the join predicate; both
            // the hint matching and the filter building below iterate it, so it has to run first.
            PreparePredicateFieldCache(owner, executionOptions);

            if (joinExecutionHints != null && joinExecutionHints.Length > 0)
            {
                // Set only when a hint that names a column matches one of the join fields; a hint
                // that names only the alias is applied but lets later hints override it.
                bool shouldStopAfterFirstMatchInJoinExecutionHints = false;

                foreach (JoinSetExecutionHint joinExecutionHint in joinExecutionHints.OfType<JoinSetExecutionHint>())
                {
                    // Only hints aimed at the right-hand alias count; any such hint sets
                    // joinModeSet, which keeps the join optimizer from overriding it.
                    if (SqlUtility.ColumnNameComparer.Equals(joinExecutionHint.JoinAlias, rightFirehoseResultSet.Alias))
                    {
                        joinModeSet = true;

                        // A NoJoinSetExecutionHint turns the key-set push off; any other
                        // JoinSetExecutionHint turns it on.
                        bool finalUseJoinSet = !(joinExecutionHint is NoJoinSetExecutionHint);

                        if (string.IsNullOrEmpty(joinExecutionHint.ColumnName))
                        {
                            // Alias-only hint; just apply it.

                            useJoinSet = finalUseJoinSet;
                            // A hint without MaxItems keeps the current limit, so MaxItems only
                            // ever raises or lowers an existing value.
                            maxNumberRowsJoinSet = joinExecutionHint.MaxItems ?? maxNumberRowsJoinSet;
                        }
                        else
                        {
                            // Hint including column name; should match join column.
                            foreach (Tuple<int, int> predicateTuple in predicateFieldCache)
                            {
                                // Only pairs that compare a left field with a right field qualify;
                                // order says which item of the pair is taken as field below.
                                if (IsValidForLeftRightComparison(
                                        predicateTuple.Item1,
                                        predicateTuple.Item2,
                                        joinStatistics.maxRealLeftColumnCount,
                                        leftIsOuter,
                                        out _,
                                        out _,
                                        out bool order))
                                {
                                    DatabaseColumn field = GetFieldByIndex(owner, executionOptions, order ? predicateTuple.Item1 : predicateTuple.Item2);
                                    DatabaseColumn hintField = GetFieldByIndex(owner, executionOptions, order ? predicateTuple.Item2 : predicateTuple.Item1);
                                    // The hint's column name is qualified with the right alias
                                    // before comparing, so a bare column name in a hint can still
                                    // match a qualified field name.
                                    string qualifiedUserSetColumnName = joinExecutionHint.ColumnName.MakeQualified(owner, executionOptions, rightFirehoseResultSet.Alias);

                                    // Both fields of the pair are compared, so a hint can name the
                                    // join column of either side.
                                    bool matchesEitherSide =
                                        SqlUtility.ColumnNameComparer.Equals(
                                            field.Name, qualifiedUserSetColumnName)
                                        ||
                                        SqlUtility.ColumnNameComparer.Equals(
                                            hintField.Name, qualifiedUserSetColumnName);

                                    // Does the name of one of the fields match the one set in the hint?
                                    if (matchesEitherSide)
                                    {
                                        useJoinSet = finalUseJoinSet;
                                        maxNumberRowsJoinSet = joinExecutionHint.MaxItems ?? maxNumberRowsJoinSet;

                                        shouldStopAfterFirstMatchInJoinExecutionHints = true;

                                        break;
                                    }
                                }
                            }

                            // Alias found, but no matching column; continue searching since the hint may apply anyway.
                        }
                    }

                    if (shouldStopAfterFirstMatchInJoinExecutionHints)
                    {
                        break;
                    }
                }
            }

            // Check what we've got and that it is cheaper to change around.
            if (useJoinSet && !joinModeSet)
            {
                // The optimizer is asked only when no hint settled the mode; a hint always takes
                // precedence over its estimate.
                JoinOptimizerResult jor = JoinOptimizer.ShouldUseShortcut(
                    owner,
                    executionOptions,
                    this
                );

                if (jor.Result)
                {
                    // When the optimizer reports the left input as prepared materialized, the
                    // key-set push is switched off and the left side is read unfiltered below.
                    useJoinSet = !jor.PreparedMaterialized;
                    maxNumberRowsJoinSet = jor.MaxNumberRows ?? maxNumberRowsJoinSet;
                    reasonShortcutIsNotOk = jor.ReasonShortcutIsNotOk;

                    // Each branch bumps one cost-model counter, recording whether the decision
                    // came from a foreign key or from an estimate.
                    if (jor.PreparedMaterialized && jor.LeftInputMaterializedDeterminedByForeignKey)
                    {
                        CostModelControl.CountLeftInputStreamedByForeignKey();
                    }
                    else if (jor.PreparedMaterialized)
                    {
                        CostModelControl.CountLeftInputStreamedByEstimate();
                    }
                    else
                    {
                        CostModelControl.CountKeySetDecidedByEstimate();
                    }
                }
            }

            if (useJoinSet)
            {
                // Otherwise it is not useful.

                DraritixTrace.WriteLine(owner, executionOptions, $"Should try optimizing on '{Alias}'.", "itgenjir033", LoggingLevel.Debug);

                // The left rows are INSIDE the row, so can be seen as dynamic filter criteria for the right-hand side.
                if (Predicate != null
                    && Predicate.UseFieldMatching
                    && Predicate.FieldsToMatch?.Count > 0
                    && (join.JoinType == JoinType.Inner || join.JoinType == JoinType.LeftOuter)
                    && predicateFieldCache?.Count > 0)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Matching on fields; check whether predicates on '{Alias}' can be pushed. There are {
                            predicateFieldCache.Count:N0} predicates.",
                        "itgenjir034",
                        LoggingLevel.Debug,
                        null,
                        null,
                        null,
                        predicateFieldCache.Count);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Retrieve for {join.JoinType} join '{Alias}' the left join data.", "itgenjir035", LoggingLevel.Debug);

                    // The left side is read completely here because its distinct key values are
                    // needed to build the right-side filters before the right side is read.
                    dataOnLeftResultSetMaterialized =
                        await GetDataForLeftResultSet(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            queryStatePerExecution,
                            sparseArrayPool,
                            null,
                            pSqlVariableRow,
                            oldNewTriggerFields,
                            oldTriggerRow,
                            newTriggerRow,
                            sourceTriggerFields,
                            sourceTriggerRow,
                            joinStatistics)
                        .ToListAsync(executionOptions.CancellationToken)
                        .ConfigureAwait(false);

                    // The materialized list is wrapped again as an async stream so it can still
                    // serve as the driving set later.
                    dataOnLeftResultSet = dataOnLeftResultSetMaterialized.ToAsyncEnumerable();

                    // With no left rows, an inner or left outer join cannot produce any row, so
                    // the method ends before reading the right side at all.
                    if (!dataOnLeftResultSetMaterialized.Any() && (join.JoinType == JoinType.Inner || join.JoinType == JoinType.LeftOuter))
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Optimization: there are no rows in left-hand side, no need to fetch the right-hand side. The outcome is always empty.",
                            "itgenjir036",
                            LoggingLevel.Debug);

                        yield break;
                    }

                    // All pushed filters go into one filter group, so the right side receives
                    // every key restriction built below in that same group.
                    QueryObject filterQueryObject = new QueryObject();

                    FilterGroup andFilterGroup = new FilterGroup(owner, executionOptions);
                    filterQueryObject.FilterGroups = new FilterGroups { andFilterGroup };

                    // inPredicatesCreated caps the number of IN filters; realPredicatesCreated
                    // only numbers the equality filters in the trace messages.
                    int inPredicatesCreated = 0;
                    int realPredicatesCreated = 0;

                    foreach (Tuple<int, int> predicateTuple in predicateFieldCache)
                    {
                        if (IsValidForLeftRightComparison(
                                predicateTuple.Item1,
                                predicateTuple.Item2,
                                joinStatistics.maxRealLeftColumnCount,
                                leftIsOuter,
                                out int leftColumnIndex,
                                out int rightColumnIndex,
                                out bool order))
                        {
                            // Picks, from the indexes returned above, which column is read from
                            // the left rows to collect the key values.
                            int leftIndex = leftIsOuter ? rightColumnIndex : leftColumnIndex;

                            DatabaseColumn field = GetFieldByIndex(owner, executionOptions, order ? predicateTuple.Item1 : predicateTuple.Item2);
                            Type fieldType = DotnetDataType.GetType(owner, executionOptions, field.DotnetDataType, true);

                            DatabaseColumn otherField = GetFieldByIndex(owner, executionOptions, order ? predicateTuple.Item2 : predicateTuple.Item1);
                            Type otherFieldType = DotnetDataType.GetType(owner, executionOptions, otherField.DotnetDataType, true);
                            // The converter turns left-side values into values that can be
                            // compared with the right-side field, since the two columns may have
                            // different .NET types.
                            var typeConverter = TypeUtility.GetTypeConverter(owner, executionOptions, field, fieldType, otherField, otherFieldType);

                            // Distinct left values are converted, nulls are dropped and the rest
                            // are deduplicated again with the SQL value comparer; for example left
                            // values 5, 5, null, 7 give the set {5, 7} with count 2.
                            HashSet<object> valuesMatching = new HashSet<object>(dataOnLeftResultSetMaterialized.Select(r => r[leftIndex]).Distinct().Select(o => typeConverter(owner, executionOptions, o)).WhereNotNull(), SqlUtility.ValueComparer);

                            if (dataOnLeftResultSetMaterialized is IDisposable iDisposable)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, "Disposing the left result set.", "itgendsp003", LoggingLevel.Debug);
                                iDisposable.Dispose();
                            }

                            int uniqueValuesMatching = valuesMatching.Count;

                            // A value set larger than the limit is not pushed for this pair; the
                            // join still gives the same rows, only the right side is read without
                            // that restriction.
                            if (uniqueValuesMatching <= maxNumberRowsJoinSet)
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Valid predicate found on '{Alias}'. {uniqueValuesMatching:N0} unique values. Pushing.",
                                    "itgenjir037",
                                    LoggingLevel.Debug,
                                    null,
                                    null,
                                    null,
                                    uniqueValuesMatching);

                                // One distinct value becomes an equality filter instead of a
                                // one-element IN list; for the set {42} the right side gets field
                                // = 42.
                                if (uniqueValuesMatching == 1)
                                {
                                    DraritixTrace.WriteLine(
                                        owner,
                                        executionOptions,
                                        $"Add equals filter #{realPredicatesCreated:N0} on unique value for '{field.MostUnqualifiedName}'.",
                                        "itgenjir038",
                                        LoggingLevel.Debug,
                                        null,
                                        null,
                                        null,
                                        realPredicatesCreated);

                                    andFilterGroup.Add(
                                        owner,
                                        executionOptions,
                                        new SimpleFilter(owner, executionOptions, field.Clone(owner, executionOptions, field.MostUnqualifiedName), CompareOperator.Equals, valuesMatching.First())
                                    );

                                    ++realPredicatesCreated;
                                }
                                else
                                {
                                    // The test is <= 2, so at most three IN filters are pushed
                                    // (counts 0, 1 and 2 pass); further pairs with several values
                                    // are only logged.
                                    if (inPredicatesCreated <= 2)
                                    {
                                        DraritixTrace.WriteLine(
                                            owner,
                                            executionOptions,
                                            $"Add IN filter #{realPredicatesCreated:N0} on value list for '{field.MostUnqualifiedName}'.",
                                            "itgenjir039",
                                            LoggingLevel.Debug,
                                            null,
                                            null,
                                            null,
                                            realPredicatesCreated);

                                        andFilterGroup.Add(
                                            owner,
                                            executionOptions,
                                            new SimpleFilter(owner, executionOptions, field.Clone(owner, executionOptions, field.MostUnqualifiedName), CompareOperator.In, valuesMatching)
                                        );

                                        ++inPredicatesCreated;
                                    }
                                    else
                                    {
                                        DraritixTrace.WriteLine(
                                            owner,
                                            executionOptions,
                                            $"Valid predicate found on '{Alias}', but there were already {inPredicatesCreated:N0}  IN predicate pushed.",
                                            "itgenjir040",
                                            LoggingLevel.Debug,
                                            null,
                                            null,
                                            null,
                                            inPredicatesCreated);
                                    }
                                }
                            }
                            else
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Valid predicate found on '{Alias}', but the number of unique values ({uniqueValuesMatching:N0}) exceeds the maximum number of items ({
                                        maxNumberRowsJoinSet:N0}).",
                                    "itgenjir041",
                                    LoggingLevel.Debug);
                            }
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Not a valid predicate on '{Alias}', since the fields are from the same set. Try next predicate.",
                                "itgenjir042",
                                LoggingLevel.Debug);
                        }
                    }

                    // The right side is restricted only when at least one filter was built; this
                    // call must come before GetDataForRightResultSet below, or the right rows
                    // would be read unfiltered.
                    if (filterQueryObject.HasAnyFilter)
                    {
                        rightFirehoseResultSet.ExtendMinimumFilterQueryObject(
                            owner,
                            executionOptions,
                            filterQueryObject,
                            FilterSource.Join);

                        sqlExecutionStep.Counters.Increment(SqlExecutionCounterKind.JoinKeySetsPushed);
                    }
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"There is either no predicate or not matching on fields, so there are no predicates to push on '{Alias}'.",
                        "itgenjir043",
                        LoggingLevel.Debug);

                    // Without usable field matching the left side stays a lazy stream here and is
                    // read only when the join loop consumes it.
                    dataOnLeftResultSet = GetDataForLeftResultSet(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        queryStatePerExecution,
                        sparseArrayPool,
                        null,
                        pSqlVariableRow,
                        oldNewTriggerFields,
                        oldTriggerRow,
                        newTriggerRow,
                        sourceTriggerFields,
                        sourceTriggerRow,
                        joinStatistics);
                }
            }
            else
            {
                dataOnLeftResultSet = GetDataForLeftResultSet(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    queryStatePerExecution,
                    sparseArrayPool,
                    null,
                    pSqlVariableRow,
                    oldNewTriggerFields,
                    oldTriggerRow,
                    newTriggerRow,
                    sourceTriggerFields,
                    sourceTriggerRow,
                    joinStatistics);
            }

            DraritixTrace.WriteLine(owner, executionOptions, $"Materializing right-hand side on '{Alias}'.", "itgenjir044", LoggingLevel.Debug);

            // The right side is always read fully into an array in this branch; it becomes either
            // the driven set for lookups or the driving set for a right outer join.
            dataOnRightResultSetMaterialized =
                (await GetDataForRightResultSet(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    queryStatePerExecution,
                    sparseArrayPool,
                    null,
                    pSqlVariableRow,
                    oldNewTriggerFields,
                    oldTriggerRow,
                    newTriggerRow,
                    sourceTriggerFields,
                    sourceTriggerRow,
                    joinStatistics)
                .ToListAsync(executionOptions.CancellationToken)
                .ConfigureAwait(false)).ToArray();

            // An empty right side yields nothing for inner and right outer joins; a left outer
            // join must go on, because every left row is output padded with an empty right part.
            if (!(dataOnRightResultSetMaterialized?.Length > 0) && !(join.JoinType == JoinType.LeftOuter))
                // Nothing so no output.
            {
                yield break;
            }
        }
        else
        {
            // For a table-function or nested-SQL right side only the left stream is prepared here;
            // the right side stays null and is left to the regular join path.
            dataOnLeftResultSet = GetDataForLeftResultSet(
                owner,
                executionOptions,
                sqlExecutionStep,
                queryStatePerExecution,
                sparseArrayPool,
                null,
                pSqlVariableRow,
                oldNewTriggerFields,
                oldTriggerRow,
                newTriggerRow,
                sourceTriggerFields,
                sourceTriggerRow,
                joinStatistics);
            dataOnRightResultSetMaterialized = null;
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Construct data matching criteria of {join.JoinType} join '{Alias}'.", "itgenjir045", LoggingLevel.Debug);

        IAsyncEnumerable<ISparseArray> drivingSet;
        int drivingTotalCount;
        IList<ISparseArray> drivigVardDrivenSet;

        // The driving set is iterated once and every row of it is visited; the driven set must be
        // a list, because it is searched for each driving row.
        if (leftIsOuter)
        {
            drivingSet = dataOnLeftResultSet;
            drivingTotalCount = joinStatistics.rowsInLeftResultSet;
            drivigVardDrivenSet = dataOnRightResultSetMaterialized;
        }
        else
        {
            // For a right outer join the right array drives, and the left side is reused if it was
            // already materialized, otherwise read fully into a list now.
            drivingSet = dataOnRightResultSetMaterialized != null ? dataOnRightResultSetMaterialized.ToAsyncEnumerable() : null;
            drivingTotalCount = joinStatistics.rowsInRightResultSet;
            drivigVardDrivenSet = dataOnLeftResultSetMaterialized ??
                await dataOnLeftResultSet.ToListAsync(executionOptions.CancellationToken)
                    .ConfigureAwait(false);
        }

        bool canShortCutMatchingRows;
        string canShortCut = "undef";

        // The width of the padding row is the column count of the driven side: right columns for
        // left-driven joins and left columns for a right outer join.
        int maxRealRightColumnCount = leftIsOuter ? joinStatistics.maxRealRightColumnCount : joinStatistics.maxRealLeftColumnCount;
        // This empty row stands in for the missing side when an outer join emits a driving row
        // that has no match.
        SparseArray defaultRowRightSide = SparseArray.CreateWithPooling(owner, executionOptions, 0, maxRealRightColumnCount, sparseArrayPool);

        PredicateEvaluator predicateEvaluator = new PredicateEvaluator(
            owner,
            executionOptions,
            sqlExecutionStep,
            sparseArrayPool,
            queryStatePerExecution,
            pSqlVariableRow,
            oldNewTriggerFields,
            oldTriggerRow,
            newTriggerRow,
            sourceTriggerFields,
            sourceTriggerRow);

        JoinExpressionKeyIndex joinCandidateIndex = null;

        // When the predicate does not match on plain fields, an index over expressions of the
        // driven rows is tried instead; a null result means no usable index could be built.
        if (!isRhsTableFunctionOrNestedSql && join.JoinType != JoinType.FullOuter && Predicate != null && !Predicate.UseFieldMatching)
        {
            joinCandidateIndex = TryBuildExpressionIndex(
                owner,
                executionOptions,
                predicateEvaluator,
                leftIsOuter,
                joinStatistics.maxRealLeftColumnCount,
                joinStatistics.maxRealRightColumnCount,
                defaultRowRightSide,
                drivigVardDrivenSet);
        }

        // The lookup path is taken for a field-matching predicate or a built expression index;
        // table-function right sides and full outer joins always go to the regular path.
        if (!isRhsTableFunctionOrNestedSql &&
            join.JoinType != JoinType.FullOuter &&
            Predicate != null &&
            (Predicate.UseFieldMatching || joinCandidateIndex != null)
           )
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"RHS is not table function, no full outer join and there is a predicate matching on field. Check if we can apply join shortcut optimization on '{
                    Alias}'.",
                "itgenjir046",
                LoggingLevel.Debug);

            int iterationCounter = 0;

            DateTime dtStart = DateTime.UtcNow;

            // The lookup indexes are built over the driven rows, so they must exist at this point.
            if (drivigVardDrivenSet == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenjir073", "Inner rows missing.");
            }

            // An expression index is used when one was built; otherwise an index on the matched
            // columns is built over the driven rows.
            IJoinCandidateIndex innerLeftRightOuterJoinPredicateMapping =
                (joinCandidateIndex != null) ?
                    joinCandidateIndex :
                    new InnerLeftRightOuterPredicateIndexes(
                        owner,
                        executionOptions,
                        this,
                        joinStatistics.maxRealLeftColumnCount,
                        leftIsOuter,
                        drivigVardDrivenSet
                    );

            // When the index cannot serve lookups, the code falls through to the nested loop, with
            // drivingSet and the driven set still unconsumed.
            if (innerLeftRightOuterJoinPredicateMapping.CanShortCut)
            {
                canShortCutMatchingRows = true;

                canShortCut = "a";

                JoinOptimizationControl.RecordAlgorithm(
                    sqlExecutionStep,
                    joinCandidateIndex != null ?
                        SqlExecutionCounterKind.JoinsByExpressionIndex :
                        SqlExecutionCounterKind.JoinsByColumnIndex,
                    joinCandidateIndex != null ?
                        "index join on expressions" :
                        "index join on columns");

                // The optimizer's reason, if any, is appended after the algorithm name chosen just
                // above, so the recorded text shows both.
                if (reasonShortcutIsNotOk != null)
                {
                    sqlExecutionStep.Algorithm += "; " + reasonShortcutIsNotOk;
                }

                DraritixTrace.WriteLine(owner, executionOptions, $"Yes. We can shortcut the join '{Alias}'. Construct the dictionary on the inner rows.", "itgenjir047", LoggingLevel.Debug);

                DraritixTrace.WriteLine(owner, executionOptions, "Compare outer rows.", "itgenjir048", LoggingLevel.Debug);

                if (drivingSet == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenjir018", "Outer rows missing.");
                }

                // A reusable pair row is only requested when matches must be rechecked against the
                // full predicate; without that check the rows are concatenated directly.
                IBulkPairedMultiSparseArray validatedDirectPairing =
                    innerLeftRightOuterJoinPredicateMapping.NeedsAdditionalCheck ?
                        TryCreatePairRow(owner, executionOptions) :
                        null;

                await foreach (ISparseArray drivingRow in drivingSet
                    .WithCancellation(executionOptions.CancellationToken)
                    .ConfigureAwait(false))
                {
                    executionOptions.CancellationToken.ThrowIfCancellationRequested();

                    if (leftIsOuter)
                    {
                        // These counters are incremented as rows are really seen, so after the
                        // loop they hold the row counts of this execution.
                        joinStatistics.rowsInLeftResultSet++;
                    }
                    else
                    {
                        joinStatistics.rowsInRightResultSet++;
                    }

                    bool isOuterRowMatching = false;

                    // Returns the driven rows whose keys equal the driving row's keys; null and an
                    // empty array both mean no match.
                    ISparseArray[] innerRowsForOuter =
                        innerLeftRightOuterJoinPredicateMapping.GetMatchingInnerRows(
                            owner,
                            executionOptions,
                            drivingRow);

                    if (innerRowsForOuter != null && innerRowsForOuter.Length > 0)
                    {
                        foreach (ISparseArray innerRowForOuter in innerRowsForOuter)
                        {
                            executionOptions.CancellationToken.ThrowIfCancellationRequested();

                            if (leftIsOuter)
                            {
                                joinStatistics.rowsInRightResultSet++;
                            }
                            else
                            {
                                joinStatistics.rowsInLeftResultSet++;
                            }

                            if (innerLeftRightOuterJoinPredicateMapping.NeedsAdditionalCheck)
                            {
                                ISparseArray rowOutput;

                                if (validatedDirectPairing != null)
                                {
                                    // For a right outer join the driven row is the left one, so it
                                    // goes first to keep left columns before right columns.
                                    rowOutput = (join.JoinType == JoinType.RightOuter)
                                        ? validatedDirectPairing.Of(owner, executionOptions, innerRowForOuter, drivingRow)
                                        : validatedDirectPairing.Of(owner, executionOptions, drivingRow, innerRowForOuter);
                                }
                                else
                                {
                                    rowOutput = (join.JoinType == JoinType.RightOuter)
                                        ? MultiSparseArray.ConcatRows(owner, executionOptions, innerRowForOuter, drivingRow)
                                        : MultiSparseArray.ConcatRows(owner, executionOptions, drivingRow, innerRowForOuter);
                                }

                                // The index matched only on keys, so the full join predicate is
                                // evaluated on the combined row before it is emitted.
                                if (IsPredicateMatching(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        sparseArrayPool,
                                        queryStatePerExecution,
                                        rowOutput,
                                        pSqlVariableRow,
                                        oldNewTriggerFields,
                                        oldTriggerRow,
                                        newTriggerRow,
                                        sourceTriggerFields,
                                        sourceTriggerRow))
                                {
                                    // The paired row served only for the predicate check; a
                                    // matching row is rebuilt with ConcatRows before it is
                                    // yielded.
                                    if (validatedDirectPairing != null)
                                    {
                                        rowOutput = join.JoinType == JoinType.RightOuter
                                            ? MultiSparseArray.ConcatRows(owner, executionOptions, innerRowForOuter, drivingRow)
                                            : MultiSparseArray.ConcatRows(owner, executionOptions, drivingRow, innerRowForOuter);
                                    }

                                    ++joinStatistics.innerRowsYielded;
                                    ++joinStatistics.innerRowsYieldedOptimized;
                                    ++joinStatistics.rowsOut;

                                    yield return rowOutput;

                                    isOuterRowMatching = true;
                                }
                            }
                            else
                            {
                                ISparseArray rowOutput = (join.JoinType == JoinType.RightOuter)
                                    ? MultiSparseArray.ConcatRows(owner, executionOptions, innerRowForOuter, drivingRow)
                                    : MultiSparseArray.ConcatRows(owner, executionOptions, drivingRow, innerRowForOuter);

                                ++joinStatistics.innerRowsYielded;
                                ++joinStatistics.innerRowsYieldedOptimized;
                                ++joinStatistics.rowsOut;

                                yield return rowOutput;

                                isOuterRowMatching = true;
                            }
                        }
                    }

                    // An inner join drops a driving row without matches; an outer join emits it
                    // once, with the empty padding row in place of the other side.
                    if (!isOuterRowMatching && (join.JoinType == JoinType.LeftOuter || join.JoinType == JoinType.RightOuter))
                    {
                        ISparseArray rowOutput = (join.JoinType == JoinType.RightOuter)
                            ? MultiSparseArray.ConcatRows(owner, executionOptions, defaultRowRightSide, drivingRow)
                            : MultiSparseArray.ConcatRows(owner, executionOptions, drivingRow, defaultRowRightSide);

                        ++joinStatistics.innerRowsYielded;
                        ++joinStatistics.innerRowsYieldedOptimized;
                        ++joinStatistics.rowsOut;

                        yield return rowOutput;
                    }

                    ++iterationCounter;

                    // Progress is logged every 1,000 driving rows; the total time is estimated as
                    // elapsed / rows done × drivingTotalCount, so 2 seconds after 1,000 of 5,000
                    // rows gives 10 seconds total and 8 remaining.
                    if (iterationCounter % 1_000 == 0)
                    {
                        double interimElapsedTotalSeconds = (DateTime.UtcNow - dtStart).TotalSeconds;

                        double interimEstimatedTotalSeconds = iterationCounter == 0 ? 3_600 : interimElapsedTotalSeconds / iterationCounter * drivingTotalCount;

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Interim results for optimized shortcut join: at {iterationCounter:N0} of {
                                drivingTotalCount:N0} outer loop rows for alias '{Alias}' (shortcut). Spent {
                                interimElapsedTotalSeconds:N1} seconds, estimated {
                                    interimEstimatedTotalSeconds - interimElapsedTotalSeconds:N1} remaining seconds.",
                            "itgenjir049",
                            LoggingLevel.Debug,
                            null,
                            null,
                            null,
                            iterationCounter);
                    }
                }

                // The driving set is disposed only after the last driving row has been consumed.
                if (drivingSet is IDisposable iDisposableDriving)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Disposing the outer rows.", "itgendsp005", LoggingLevel.Debug);

                    iDisposableDriving.Dispose();
                }

                double elapsedTotalSeconds = (DateTime.UtcNow - dtStart).TotalSeconds;

                // With zero iterations the estimate falls back to a fixed 3,600 seconds instead of
                // dividing by zero.
                double estimatedTotalSeconds = iterationCounter == 0 ? 3_600 : elapsedTotalSeconds / iterationCounter * drivingTotalCount;

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"At {iterationCounter:N0} of {drivingTotalCount:N0} outer loop rows for alias '{Alias}' (shortcut). Spent {
                        elapsedTotalSeconds:N1} seconds, estimated {
                            estimatedTotalSeconds - elapsedTotalSeconds:N1} remaining seconds.",
                    "itgenjir050",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    iterationCounter);

                if (drivigVardDrivenSet is IDisposable iDisposableInner)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Disposing the inner rows.", "itgendsp006", LoggingLevel.Debug);

                    iDisposableInner.Dispose();
                }

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"{join.JoinType} join '{Alias}' yielded {joinStatistics.innerRowsYielded
                        :N0} rows matching all criteria (distribution: {joinStatistics.innerRowsYieldedFullOuter
                            :N0} full outer, {joinStatistics.innerRowsYieldedOptimized
                                :N0} optimized, {joinStatistics.innerRowsYieldedOnPredicateMatch
                                    :N0} predicate match), {joinStatistics.outerRowsYielded
                                        :N0} rows matching outer join. Left result set had {joinStatistics.rowsInLeftResultSet
                                            :N0} rows, right result set had {joinStatistics.rowsInRightResultSet
                                                :N0} rows. (shortcut)",
                    "itgenjir051",
                    LoggingLevel.Debug);

                // The lookup path has produced all rows, so the nested loop below must not run as
                // well.
                yield break;
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Join shortcut optimization not possible: Fields not valid for shortcutting.", "itgenjir052", LoggingLevel.Debug);

                canShortCutMatchingRows = false;

                canShortCut = "b";

                // The index could not shortcut the join, so the nested loop is recorded, together
                // with the optimizer's reason if there is one.
                JoinOptimizationControl.RecordAlgorithm(
                    sqlExecutionStep,
                    SqlExecutionCounterKind.JoinsByNestedLoop,
                    "nested loop: the columns of the equality are of one side");

                if (reasonShortcutIsNotOk != null)
                {
                    sqlExecutionStep.Algorithm += "; " + reasonShortcutIsNotOk;
                }

                innerLeftRightOuterJoinPredicateMapping = null;
            }
        }
        else
        {
            // Logs each of the four conditions that decided against the lookup path, in the order
            // they are tested above.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Shortcut optimization on join not possible: RHS is a table function or is a full outer join or there is no predicate matching on field. Evaluation: {
                    !isRhsTableFunctionOrNestedSql}/{join.JoinType != JoinType.FullOuter}/{Predicate != null}/{Predicate?.UseFieldMatching}.",
                "itgenjir053",
                LoggingLevel.Debug);

            canShortCutMatchingRows = false;

            canShortCut = "c";

            JoinOptimizationControl.RecordAlgorithm(
                sqlExecutionStep,
                SqlExecutionCounterKind.JoinsByNestedLoop,
                GetNestedLoopReason(isRhsTableFunctionOrNestedSql, sqlExecutionStep));
        }

        // Cross-checks the flag against the path code: "a" comes with a shortcut, "b" and "c"
        // without one, and "undef" means no path was chosen.
        if (canShortCutMatchingRows && canShortCut != "a")
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenjir010", "The software detected an error in the evaluation.", "Please contact Draritix Support. (A)");
        }

        if (!canShortCutMatchingRows && canShortCut != "b" && canShortCut != "c")
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenjir011", "The software detected an error in the evaluation.", "Please contact Draritix Support. (B)");
        }

        if (canShortCut == "undef")
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenjir012", "The software detected an error in the evaluation.", "Please contact Draritix Support. (C)");
        }

        // The regular path receives the same driving and driven sets, the padding row and the
        // predicate evaluator built above, and passes its rows straight through.
        if (!canShortCutMatchingRows)
        {
            await foreach (ISparseArray outputRow in InnerLeftRightOuterJoinRegular(
                               owner,
                               executionOptions,
                               sqlExecutionStep,
                               queryStatePerExecution,
                               sparseArrayPool,
                               pSqlVariableRow,
                               oldNewTriggerFields,
                               oldTriggerRow,
                               newTriggerRow,
                               sourceTriggerFields,
                               sourceTriggerRow,
                               drivingSet,
                               drivigVardDrivenSet,
                               leftIsOuter,
                               isRhsTableFunctionOrNestedSql,
                               defaultRowRightSide,
                               drivingTotalCount,
                               joinStatistics,
                               predicateEvaluator)
                               .WithCancellation(executionOptions.CancellationToken)
                               .ConfigureAwait(false))
            {
                yield return outputRow;
            }
        }
    }
}
