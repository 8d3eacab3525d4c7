using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Draritix.Data;
using Draritix.Basics;

using static Draritix.Basics.Helpers;

namespace Draritix.Sql.V1
{
    /// <summary>
    /// Iterator joining the rows of a left and a right result set.
    /// </summary>
    internal partial class JoinIterator
        : FirehoseResultSet
    {
        /// <summary>
        /// A per-join side of a join term in the on clause.
        /// </summary>
        private enum TermSide
        {
            None,
            Outer,
            Inner,
            Both,
            Unknown
        }

        private static object defaultMaxNumberRowsJoinSetLocker = new object();
        private static bool defaultMaxNumberRowsJoinSetSet = false;

        private class RowDataWithUseIndicator
        {
            public RowDataWithUseIndicator(ISparseArray data)
            {
                Data = data;
            }

            public ISparseArray Data { get; set; }
            public bool HasBeenYielded { get; set; }
        }

        private class JoinStatistics
        {
            public long rowsInLeftResultSet { get; set; }
            public long rowsInRightResultSet { get; set; }

            public long outerRowsYielded { get; set; }
            public long rightOuterRowsYielded { get; set; }

            public long innerRowsYielded { get; set; }
            public long innerRowsYieldedFullOuter { get; set; }
            public long innerRowsYieldedOptimized { get; set; }
            public long innerRowsYieldedOnPredicateMatch { get; set; }

            public long rowsOut { get; set; }
            public long rowsIn { get; set; }
            public long bytesOut { get; set; }
            public long bytesIn { get; set; }
            public int columnsIn { get; set; }
            public int columnsOut { get; set; }

            public int maxRealLeftColumnCount { get; set; }
            public int maxRealRightColumnCount { get; set; }
        }

        /// <summary>
        /// Evaluates a prepared term of the join predicate against candidate rows.
        /// </summary>
        private sealed class PredicateEvaluator
        {
            private readonly GlobalState owner;
            private readonly ExecutionOptions executionOptions;
            private readonly SqlExecutionStep sqlExecutionStep;
            private readonly SparseArrayPool sparseArrayPool;
            private readonly IQueryStatePerExecution queryStatePerExecution;
            private readonly ISparseArray pSqlVariableRow;
            private readonly SqlColumnDefinitionCollection oldNewTriggerFields;
            private readonly ISparseArray oldTriggerRow;
            private readonly ISparseArray newTriggerRow;
            private readonly SqlColumnDefinitionCollection sourceTriggerFields;
            private readonly ISparseArray sourceTriggerRow;

            /// <summary>
            /// Creates an evaluator over the passed owner and execution state.
            /// </summary>
            public PredicateEvaluator(
                GlobalState owner,
                ExecutionOptions executionOptions,
                SqlExecutionStep sqlExecutionStep,
                SparseArrayPool sparseArrayPool,
                IQueryStatePerExecution queryStatePerExecution,
                ISparseArray pSqlVariableRow,
                SqlColumnDefinitionCollection oldNewTriggerFields,
                ISparseArray oldTriggerRow,
                ISparseArray newTriggerRow,
                SqlColumnDefinitionCollection sourceTriggerFields,
                ISparseArray sourceTriggerRow)
            {
                this.owner = owner;
                this.executionOptions = executionOptions;
                this.sqlExecutionStep = sqlExecutionStep;
                this.sparseArrayPool = sparseArrayPool;
                this.queryStatePerExecution = queryStatePerExecution;
                this.pSqlVariableRow = pSqlVariableRow;
                this.oldNewTriggerFields = oldNewTriggerFields;
                this.oldTriggerRow = oldTriggerRow;
                this.newTriggerRow = newTriggerRow;
                this.sourceTriggerFields = sourceTriggerFields;
                this.sourceTriggerRow = sourceTriggerRow;
            }

            /// <summary>
            /// The SQL execution step accumulating statistics.
            /// </summary>
            public SqlExecutionStep Step => sqlExecutionStep;

            /// <summary>
            /// Reads all rows of a side of the join with the execution state of this evaluator.
            /// </summary>
            public async System.Threading.Tasks.Task<IReadOnlyList<ISparseArray>> Materialize(FirehoseResultSet resultSet)
            {
                return await resultSet.GetDataEnumerator(owner, executionOptions, queryStatePerExecution, sqlExecutionStep, sparseArrayPool, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
                    .ToListAsync(executionOptions.CancellationToken)
                    .ConfigureAwait(false);
            }

            /// <summary>
            /// Evaluates the passed projection over the passed row.
            /// </summary>
            public object? Evaluate(Projection projection, ISparseArray row)
            {
                return projection(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sparseArrayPool,
                    queryStatePerExecution,
                    row,
                    pSqlVariableRow,
                    oldNewTriggerFields,
                    oldTriggerRow,
                    newTriggerRow,
                    sourceTriggerFields,
                    sourceTriggerRow);
            }

            /// <summary>
            /// Evaluates the passed term; <c>null</c> counts as not true.
            /// </summary>
            public bool IsTrue(Projection projection, ISparseArray row)
            {
                return (bool?)Evaluate(projection, row) == true;
            }
        }

        /// <summary>
        /// Predicate terms, split by the side of the join they use.
        /// </summary>
        /// <remarks>
        /// <para>
        /// For a right outer join the right side is the outer side and the left side the inner side; the terms are classified
        /// on these logical sides.
        /// </para>
        /// <para>
        /// OuterOnly terms are evaluated once per outer row, InnerOnly once per inner row with an empty outer row.
        /// Residual are the terms which use both sides; they are evaluated per pair.
        /// </para>
        /// </remarks>
        private sealed class HoistingPlan
        {
            /// <summary>
            /// Creates a plan.
            /// </summary>
            public HoistingPlan(
                Projection[] outerOnly,
                Projection[] innerOnly,
                Projection[]? residual,
                ISparseArray outerPlaceholder,
                ISparseArray innerPlaceholder)
            {
                OuterOnly = outerOnly;
                InnerOnly = innerOnly;
                Residual = residual;
                OuterPlaceholder = outerPlaceholder;
                InnerPlaceholder = innerPlaceholder;
            }

            /// <summary>
            /// Terms which only use the outer row.
            /// </summary>
            public Projection[] OuterOnly { get; }

            /// <summary>
            /// Terms which only use the inner row.
            /// </summary>
            public Projection[] InnerOnly { get; }

            /// <summary>
            /// Terms using both rows; <c>null</c> in case not all terms are transparent, in that case each pair is evaluated on the whole predicate.
            /// </summary>
            public Projection[]? Residual { get; }

            /// <summary>
            /// Empty outer row used to evaluate inner terms.
            /// </summary>
            public ISparseArray OuterPlaceholder { get; }

            /// <summary>
            /// Empty inner row used to evaluate outer terms.
            /// </summary>
            public ISparseArray InnerPlaceholder { get; }
        }

        /// <summary>
        /// Passes a pair of rows to the predicate using a reused view instead of concatenating rows.
        /// </summary>
        private sealed class PairRow
        {
            private readonly MultiSparseArray view;

            /// <summary>
            /// Creates a pair view accessing both parts of the passed (joined) owner.
            /// </summary>
            public PairRow(GlobalState owner, ExecutionOptions executionOptions)
            {
                view = MultiSparseArray.CreatePairView(owner, executionOptions);

                JoinOptimizationControl.CountPairViewLoop();
            }

            /// <summary>
            /// The reused view; the passed rows are kept, so it must be consumed before an instance allocated row is modified.
            /// </summary>
            public ISparseArray Of(GlobalState owner, ExecutionOptions executionOptions, ISparseArray firstRow, ISparseArray secondRow)
            {
                view.SetPairParts(owner, executionOptions, firstRow, secondRow);

                return view;
            }
        }

        /// <summary>
        /// Joins the rows of both sides on the predicate using a nested loop, for inner, left outer, right outer and full outer joins.
        /// </summary>
        /// <remarks>
        /// Terms of the predicate which use only one side are hoisted out of the loop, and an equality between expressions
        /// of both sides is used as a key index when possible.
        /// </remarks>
        private async IAsyncEnumerable<ISparseArray> FullOuterJoin(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IQueryStatePerExecution queryStatePerExecution,
            SparseArrayPool sparseArrayPool,
            ISparseArray pSqlVariableRow,
            SqlColumnDefinitionCollection oldNewTriggerFields,
            ISparseArray oldTriggerRow,
            ISparseArray newTriggerRow,
            SqlColumnDefinitionCollection sourceTriggerFields,
            ISparseArray sourceTriggerRow,
            JoinStatistics joinStatistics)
        {
            CancellationToken cancellationToken = executionOptions.CancellationToken;

            JoinType joinType
                = join.JoinType == JoinType.Undefined
                    ? JoinType.Inner
                    : (JoinType)join.JoinType!;

            // For a right outer join the right side drives the loop, so unmatched right rows are
            // the ones padded with an empty left part; every other join type keeps the left side
            // as the outer side.
            bool leftIsOuter = joinType != JoinType.RightOuter;

            FirehoseResultSet outerFirehoseResultSet = leftIsOuter ? leftFirehoseResultSet : rightFirehoseResultSet;
            FirehoseResultSet innerFirehoseResultSet = leftIsOuter ? rightFirehoseResultSet : leftFirehoseResultSet;

            // Terms of the predicate using only one side are evaluated once per row of that side instead of once per pair.
            HoistingPlan? plan = TryPlanHoisting(owner, executionOptions, leftIsOuter, leftFirehoseResultSet.FieldCount, rightFirehoseResultSet.FieldCount);

            PredicateEvaluator evaluator =
                new PredicateEvaluator(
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

            // Hoisted: only inner rows matching the inner only terms are retained; a full outer join
            // still pads each inner row that matched nothing after the loop, retained or not.
            IReadOnlyList<ISparseArray> allInnerRows = await evaluator.Materialize(innerFirehoseResultSet);
            IReadOnlyList<ISparseArray> innerRows =
                plan is not null
                    ? FilterInnerRowsByHoistedTerms(plan, evaluator, owner, executionOptions, allInnerRows)
                    : allInnerRows;

            // The inner side is counted once after materialization; the outer side is counted per
            // row inside the loop.
            if (leftIsOuter)
            {
                joinStatistics.rowsInRightResultSet += innerRows.Count;
            }
            else
            {
                joinStatistics.rowsInLeftResultSet += innerRows.Count;
            }

            // Zero-valued row sized to the inner side; it pads unmatched outer rows and stands in
            // for the inner side when an outer key is computed.
            ISparseArray emptyInnerRow = SparseArray.CreateWithPooling(owner, executionOptions, 0, innerFirehoseResultSet.Fields.Count, null);

            // Expression index: usually an equality predicate on a single key to a single key; the matching inner rows of an outer row
            // are located through a hash table over the materialized inner set instead of scanning the whole inner set.
            JoinExpressionKeyIndex? expressionKeyIndex =
                TryBuildExpressionIndex(owner, executionOptions, evaluator, leftIsOuter, leftFirehoseResultSet.FieldCount, rightFirehoseResultSet.FieldCount, emptyInnerRow, innerRows);

            // Only created for a transparent predicate; otherwise every pair is concatenated into
            // a fresh row before evaluation.
            PairRow? pairRow = TryCreatePairRow(owner, executionOptions);

            // Inner rows which matched an outer row; a full outer join pads the others after the loop.
            HashSet<ISparseArray> matchedInnerRows = new HashSet<ISparseArray>(ReferenceEqualityComparer.Instance);

            foreach (ISparseArray outerRow in await evaluator.Materialize(outerFirehoseResultSet))
            {
                cancellationToken.ThrowIfCancellationRequested();

                if (leftIsOuter)
                {
                    joinStatistics.rowsInLeftResultSet++;
                }
                else
                {
                    joinStatistics.rowsInRightResultSet++;
                }

                bool outerRowHasMatch = false;

                // A row rejected by the outer terms of the hoisted predicate can never match; the inner set is not touched at all.
                if (plan is null
                    || OuterRowCanMatch(plan, evaluator, owner, executionOptions, outerRow))
                {
                    // With a key index only the key candidates of the outer row are evaluated, in inner row order.
                    IEnumerable<ISparseArray> candidateRows =
                        expressionKeyIndex is not null
                            ? expressionKeyIndex.GetMatchingInnerRows(owner, executionOptions, outerRow) ?? Array.Empty<ISparseArray>()
                            : innerRows;

                    foreach (ISparseArray innerRow in candidateRows)
                    {
                        cancellationToken.ThrowIfCancellationRequested();

                        // Pair view arguments are in left/right order, not outer/inner order, so
                        // for a right outer join the inner row goes first; JoinedRow swaps on its
                        // own.
                        ISparseArray joinedRow
                            = pairRow is null
                                ? JoinedRow(owner, executionOptions, outerRow, innerRow)
                                : pairRow.Of(owner, executionOptions, leftIsOuter ? outerRow : innerRow, leftIsOuter ? innerRow : outerRow);

                        // Evaluated after the outer row passed the outer only terms and the inner
                        // set was already filtered by the inner only terms, so here only the
                        // residual terms remain to check.
                        bool matching = IsPairMatching(plan, evaluator, owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution, joinedRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow);

                        if (matching)
                        {
                            outerRowHasMatch = true;
                            matchedInnerRows.Add(innerRow);

                            joinStatistics.innerRowsYielded++;

                            if (expressionKeyIndex is not null)
                            {
                                joinStatistics.innerRowsYieldedOptimized++;
                            }

                            joinStatistics.rowsOut++;

                            // The pair view is reused for the next pair, so a match is yielded as a row of its own.
                            yield return
                                pairRow is null
                                    ? joinedRow
                                    : JoinedRow(owner, executionOptions, outerRow, innerRow);
                        }
                    }
                }

                // Only the outer side is padded here: a full outer join yields unmatched left rows
                // here, and the inner rows that never matched after this loop.
                if (!outerRowHasMatch && joinType != JoinType.Inner)
                {
                    // Counted apart so the analysis step can tell right outer padding from left
                    // and full outer padding.
                    if (joinType == JoinType.RightOuter)
                    {
                        joinStatistics.rightOuterRowsYielded++;
                    }
                    else
                    {
                        joinStatistics.outerRowsYielded++;
                    }

                    joinStatistics.rowsOut++;

                    yield return JoinedRow(owner, executionOptions, outerRow, emptyInnerRow);
                }
            }

            // A full outer join also yields every inner row that matched no outer row, padded with an
            // empty outer part.
            if (joinType == JoinType.FullOuter)
            {
                ISparseArray emptyOuterRow = SparseArray.CreateWithPooling(owner, executionOptions, 0, outerFirehoseResultSet.Fields.Count, null);

                foreach (ISparseArray innerRow in allInnerRows)
                {
                    if (!matchedInnerRows.Contains(innerRow))
                    {
                        joinStatistics.rightOuterRowsYielded++;
                        joinStatistics.rowsOut++;

                        yield return JoinedRow(owner, executionOptions, emptyOuterRow, innerRow);
                    }
                }
            }
        }

        /// <summary>
        /// Determines which side(s) of the join the columns of the passed operand belong to.
        /// </summary>
        private TermSide ClassifyColumns(
            GlobalState owner,
            ExecutionOptions executionOptions,
            JoinPredicateOperand operand,
            int leftColumnCount,
            bool leftIsOuter)
        {
            DatabaseColumn[]? fieldsUsed = operand.FieldsUsed;

            // A term whose used fields do not all resolve to identifiers cannot be placed on a
            // side and is treated as using both.
            if (fieldsUsed == null || fieldsUsed.Length != operand.FieldIdentifierCount)
            {
                return TermSide.Unknown;
            }

            bool usesLeft = false;
            bool usesRight = false;

            foreach (DatabaseColumn field in fieldsUsed)
            {
                DatabaseColumn? column = TryGetColumnMetadata(owner, executionOptions, field.SourceAlias, field.Name);

                if (column is null)
                {
                    return TermSide.Unknown;
                }

                // The column index is in the joined row, where the left columns come first; e.g.
                // with 3 left columns index 4 is the second right column.
                int columnIndex = IndexOf(owner, executionOptions, column.SourceAlias, column.Name, false);

                if (columnIndex < 0)
                {
                    return TermSide.Unknown;
                }

                if (columnIndex < leftColumnCount)
                {
                    usesLeft = true;
                }
                else
                {
                    usesRight = true;
                }
            }

            // A term using no columns, such as a constant, is classified as None and evaluated
            // with the outer terms.
            if (!usesLeft && !usesRight)
            {
                return TermSide.None;
            }

            if (usesLeft && usesRight)
            {
                return TermSide.Both;
            }

            // The physical side is mapped onto the logical one: for a right outer join a left-only
            // term becomes Inner.
            return usesLeft != leftIsOuter
                ? TermSide.Inner
                : TermSide.Outer;
        }

        /// <summary>
        /// Concatenates an outer and an inner row in the column order of the join.
        /// </summary>
        private ISparseArray JoinedRow(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ISparseArray outerRow,
            ISparseArray innerRow)
        {
            // Keeps the joined column order left then right for every join type, though the loop
            // walks the right side first for a right outer join. The rows are kept for the next
            // pairs, so the joined row does not hand them back to the pool.
            if (join.JoinType != JoinType.RightOuter)
            {
                return MultiSparseArray.ConcatOwnedRows(owner, executionOptions, false, outerRow, innerRow);
            }

            return MultiSparseArray.ConcatOwnedRows(owner, executionOptions, false, innerRow, outerRow);
        }

        /// <summary>
        /// Creates a reused pair view when the predicate allows it.
        /// </summary>
        private PairRow? TryCreatePairRow(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Disabled by the switch, with no predicate, or when the predicate is not transparent
            // to the view.
            if (JoinOptimizationControl.DisablePairView || Predicate == null || !Predicate.IsTransparent)
            {
                return null;
            }

            return new PairRow(owner, executionOptions);
        }

        /// <summary>
        /// Splits the predicate into terms evaluated per outer row, per inner row and per pair; <c>null</c> when nothing can be hoisted.
        /// </summary>
        private HoistingPlan? TryPlanHoisting(
            GlobalState owner,
            ExecutionOptions executionOptions,
            bool leftIsOuter,
            int leftColumnCount,
            int rightColumnCount)
        {
            // USING joins compare cached column pairs and are never split into terms.
            if (JoinOptimizationControl.DisableHoisting || Predicate == null || Predicate.UseFieldMatching || Predicate.Analysis == null)
            {
                return null;
            }

            try
            {
                List<Projection> outerOnly = new List<Projection>();
                List<Projection> innerOnly = new List<Projection>();
                List<Projection> residual = new List<Projection>();

                foreach (JoinPredicateTerm term in Predicate.Analysis.Terms)
                {
                    // Only boolean terms with a whole expression can be hoisted; others stay out
                    // of all three lists.
                    if (term.Whole == null || !term.IsBoolean)
                    {
                        continue;
                    }

                    // Unknown and Both both fall to the residual list.
                    switch (ClassifyColumns(owner, executionOptions, term.Whole, leftColumnCount, leftIsOuter))
                    {
                        case TermSide.None:
                        case TermSide.Outer:
                            outerOnly.Add(term.Whole.Projection);
                            break;

                        case TermSide.Inner:
                            innerOnly.Add(term.Whole.Projection);
                            break;

                        default:
                            residual.Add(term.Whole.Projection);
                            break;
                    }
                }

                // When nothing is one-sided hoisting gains nothing, so the plain predicate path is
                // kept.
                if (outerOnly.Count == 0 && innerOnly.Count == 0)
                {
                    return null;
                }

                // With a term that is not transparent the residual list cannot stand for the whole
                // predicate, so null makes every pair use the full predicate.
                Projection[]? residualTerms = Predicate.Analysis.AllTermsTransparent ? residual.ToArray() : null;

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Nested loop of join '{Alias}': {outerOnly.Count:N0} terms of the predicate are evaluated once per outer row and {innerOnly.Count:N0} once per inner row.",
                    "itgenjir290",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    outerOnly.Count + innerOnly.Count);

                return
                    new HoistingPlan(
                        outerOnly.ToArray(),
                        innerOnly.ToArray(),
                        residualTerms,
                        SparseArray.CreateWithPooling(owner, executionOptions, 0, leftIsOuter ? leftColumnCount : rightColumnCount, null),
                        SparseArray.CreateWithPooling(owner, executionOptions, 0, leftIsOuter ? rightColumnCount : leftColumnCount, null));
            }
            catch (Exception exc) when (exc is not OperationCanceledException)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The terms of the predicate of join '{Alias}' could not be prepared, so every pair is evaluated on the whole predicate: {exc.Message}",
                    "itgenjir296",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.ExceptionHandlingTags);

                return null;
            }
        }

        /// <summary>
        /// Retains the inner rows which satisfy the inner only terms of the plan.
        /// </summary>
        private IReadOnlyList<ISparseArray> FilterInnerRowsByHoistedTerms(
            HoistingPlan plan,
            PredicateEvaluator evaluator,
            GlobalState owner,
            ExecutionOptions executionOptions,
            IEnumerable<ISparseArray> innerRows)
        {
            List<ISparseArray> retainedRows = new List<ISparseArray>();
            long filteredRowCount = 0;

            foreach (ISparseArray innerRow in innerRows)
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                bool retain = true;

                // With no inner only terms every row is retained and the inner set is only copied.
                if (plan.InnerOnly.Length != 0)
                {
                    ISparseArray joinedRow = JoinedRow(owner, executionOptions, plan.OuterPlaceholder, innerRow);

                    foreach (Projection projection in plan.InnerOnly)
                    {
                        // A null result counts as not true, so a row whose term evaluates to null
                        // is dropped, as it could never satisfy the whole predicate.
                        if (!evaluator.IsTrue(projection, joinedRow))
                        {
                            retain = false;
                            break;
                        }
                    }
                }

                if (retain)
                {
                    retainedRows.Add(innerRow);
                }
                else
                {
                    filteredRowCount++;
                }
            }

            JoinOptimizationControl.CountInnerRowsFilteredByHoisting(evaluator.Step, filteredRowCount);

            return retainedRows;
        }

        /// <summary>
        /// <c>false</c> in case the outer row fails one of the outer only terms and can therefore never match.
        /// </summary>
        private bool OuterRowCanMatch(
            HoistingPlan plan,
            PredicateEvaluator evaluator,
            GlobalState owner,
            ExecutionOptions executionOptions,
            ISparseArray outerRow)
        {
            // An empty list means no outer row can be ruled out up front.
            if (plan.OuterOnly.Length == 0)
            {
                return true;
            }

            ISparseArray joinedRow = JoinedRow(owner, executionOptions, outerRow, plan.InnerPlaceholder);

            foreach (Projection projection in plan.OuterOnly)
            {
                if (!evaluator.IsTrue(projection, joinedRow))
                {
                    JoinOptimizationControl.CountOuterRowSkippedByHoisting(evaluator.Step);

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// <c>true</c> in case the passed pair satisfies the residual terms of the plan, or the whole predicate when there are none.
        /// </summary>
        private bool IsPairMatching(
            HoistingPlan? plan,
            PredicateEvaluator evaluator,
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SparseArrayPool sparseArrayPool,
            IQueryStatePerExecution queryStatePerExecution,
            ISparseArray row,
            ISparseArray pSqlVariableRow,
            SqlColumnDefinitionCollection oldNewTriggerFields,
            ISparseArray oldTriggerRow,
            ISparseArray newTriggerRow,
            SqlColumnDefinitionCollection sourceTriggerFields,
            ISparseArray sourceTriggerRow)
        {
            if (plan?.Residual == null)
            {
                return IsPredicateMatching(owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution, row, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow);
            }

            // An empty residual means all terms were one-sided and already checked, so every
            // remaining pair matches.
            if (plan.Residual.Length == 0)
            {
                return true;
            }

            // Counted only when terms are actually evaluated, so fully hoisted pairs do not add to
            // the pair count.
            JoinOptimizationControl.CountPair(sqlExecutionStep);

            try
            {
                foreach (Projection projection in plan.Residual)
                {
                    if (!evaluator.IsTrue(projection, row))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception exc)
            {
                // Row and variable text are attached for diagnosis; existing values under the same
                // key are kept.
                exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-join-iterator-is-predicate-matching-row", row?.ToString());
                exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-join-iterator-is-predicate-matching-psql-var", pSqlVariableRow?.ToString());

                throw;
            }
        }

        /// <summary>
        /// Builds a key index over the inner rows on an equality between an outer and an inner expression; <c>null</c> when not possible.
        /// </summary>
        private JoinExpressionKeyIndex? TryBuildExpressionIndex(
            GlobalState owner,
            ExecutionOptions executionOptions,
            PredicateEvaluator evaluator,
            bool leftIsOuter,
            int leftColumnCount,
            int rightColumnCount,
            ISparseArray emptyInnerRow,
            IEnumerable<ISparseArray>? innerRows)
        {
            // Requires the materialized inner rows and an analysed predicate that is not a USING
            // join.
            if (innerRows == null || JoinOptimizationControl.DisableExpressionIndex || Predicate == null || Predicate.UseFieldMatching || Predicate.Analysis == null)
            {
                return null;
            }

            try
            {
                foreach (JoinPredicateTerm term in Predicate.Analysis.Terms)
                {
                    if (term.EqualityLeft == null || term.EqualityRight == null)
                    {
                        continue;
                    }

                    TermSide leftSide = ClassifyColumns(owner, executionOptions, term.EqualityLeft, leftColumnCount, leftIsOuter);
                    TermSide rightSide = ClassifyColumns(owner, executionOptions, term.EqualityRight, leftColumnCount, leftIsOuter);

                    JoinPredicateOperand outerOperand;
                    JoinPredicateOperand innerOperand;

                    // Only an equality with one operand purely on the outer side and the other
                    // purely on the inner side can serve as key.
                    if (leftSide == TermSide.Outer && rightSide == TermSide.Inner)
                    {
                        outerOperand = term.EqualityLeft;
                        innerOperand = term.EqualityRight;
                    }
                    else if (leftSide == TermSide.Inner && rightSide == TermSide.Outer)
                    {
                        outerOperand = term.EqualityRight;
                        innerOperand = term.EqualityLeft;
                    }
                    else
                    {
                        continue;
                    }

                    Projection outerKey = outerOperand.Projection;
                    Projection innerKey = innerOperand.Projection;
                    ISparseArray outerPlaceholder = SparseArray.CreateWithPooling(owner, executionOptions, 0, leftIsOuter ? leftColumnCount : rightColumnCount, null);

                    // Returns on the first usable equality, even when the build yields no index;
                    // later equalities are not tried.
                    return
                        JoinExpressionKeyIndex.TryBuild(
                            owner,
                            executionOptions,
                            evaluator.Step,
                            Alias,
                            innerRows,
                            innerRow => evaluator.Evaluate(innerKey, JoinedRow(owner, executionOptions, outerPlaceholder, innerRow)),
                            outerRow => evaluator.Evaluate(outerKey, JoinedRow(owner, executionOptions, outerRow, emptyInnerRow)));
                }
            }
            catch (Exception exc) when (exc is not OperationCanceledException)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The equality of join '{Alias}' could not be prepared as a key, so the join stays a nested loop: {exc.Message}",
                    "itgenjir292",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.ExceptionHandlingTags);
            }

            return null;
        }

        /// <summary>
        /// <c>true</c> in case each of the source elements indicates that reading the element is low cost; e.g. the fetching, parsing or file i/o is skipped.
        /// </summary>
        public override bool IsLowCostFetch
        {
            get
            {
                return
                    new FirehoseResultSet[]
                        {
                            leftFirehoseResultSet,
                            rightFirehoseResultSet
                        }
                        .All(rs => rs.IsLowCostFetch);
            }
        }

        private static string GetAlias(FirehoseResultSet leftFirehoseResultSet, FirehoseResultSet rightFirehoseResultSet)
        {
            return $"({leftFirehoseResultSet.Alias}>{rightFirehoseResultSet.Alias})";
        }

        /// <summary>
        /// Iterator for a firehose result set.
        /// </summary>
        /// <param name="owner">Global state for all executions.</param>
        /// <param name="executionOptions">Mutable state per communication thread.</param>
        /// <param name="queryStatePerExecution">State identifying result sets and streams created during the execution.</param>
        /// <param name="sparseArrayPool">Pool with arrays for trigger columns.</param>
        /// <param name="parentStep">Current position in the SQL execution steps.</param>
        /// <param name="outerRow">Row of the (outer) result set used by correlated sub queries; may be <c>null</c>.</param>
        /// <param name="pSqlVariableRow">Row with the psql variables; may be <c>null</c>.</param>
        /// <param name="oldNewTriggerFields">Definitions of the columns in the trigger rows; may be <c>null</c>.</param>
        /// <param name="oldTriggerRow">Row with the columns prefixed with <c>OLD_</c>; may be <c>null</c>.</param>
        /// <param name="newTriggerRow">Row with the columns prefixed with <c>NEW_</c>; may be <c>null</c>.</param>
        /// <param name="sourceTriggerFields">Definitions of the columns in the <c>source</c> trigger row; may be <c>null</c>.</param>
        /// <param name="sourceTriggerRow">Row with the columns prefixed with <c>source_</c>; may be <c>null</c>.</param>
        /// <returns>Enumeration of rows which are members of the (outer) result set.</returns>
        protected override async IAsyncEnumerable<ISparseArray> Iterator(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IQueryStatePerExecution queryStatePerExecution,
            SparseArrayPool sparseArrayPool,
            SqlExecutionStep parentStep,
            ISparseArray outerRow,
            ISparseArray pSqlVariableRow,
            SqlColumnDefinitionCollection oldNewTriggerFields,
            ISparseArray oldTriggerRow,
            ISparseArray newTriggerRow,
            SqlColumnDefinitionCollection sourceTriggerFields,
            ISparseArray sourceTriggerRow)
        {
            CancellationToken cancellationToken = executionOptions.CancellationToken;

            JoinStatistics joinStatistics = new JoinStatistics();

            FilterStructure? innerFilterWhole = null;

            // Undefined is treated as an inner join, the same mapping as in the nested loop.
            JoinType
                joinType
                    = join.JoinType == JoinType.Undefined
                        ? JoinType.Inner
                        : (JoinType)join.JoinType!;

            try
            {
                if (join.ComplexJoinThroughWhere != null)
                {
                    innerFilterWhole
                        = new FilterStructure(
                            owner,
                            executionOptions,
                            join.JoinAlias!,
                            join.ComplexJoinThroughWhere);

                    innerFilterWhole.WhenFilterRuntimeInfo(owner, executionOptions, rightFirehoseResultSet.GetType());
                }

                switch (joinType)
                {
                    case JoinType.Inner:
                    case JoinType.LeftOuter:
                    case JoinType.RightOuter:
                    case JoinType.FullOuter:
                        await foreach (ISparseArray item in FullOuterJoin(
                            owner,
                            executionOptions,
                            parentStep,
                            queryStatePerExecution,
                            sparseArrayPool,
                            pSqlVariableRow,
                            oldNewTriggerFields,
                            oldTriggerRow,
                            newTriggerRow,
                            sourceTriggerFields,
                            sourceTriggerRow,
                            joinStatistics))
                        {
                            yield return item;
                        }

                        break;
                    case JoinType.Cross:
                        await foreach (ISparseArray item in CrossJoin(owner, executionOptions, queryStatePerExecution, sparseArrayPool, parentStep, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow))
                        {
                            yield return item;
                        }

                        break;

                    default:
                        throw
                            new ValidationException(
                                owner,
                                executionOptions,
                                "itgenjir002",
                                StringifyFormat.FormatSafe(Helpers.Translations
                                    .GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        "itgenjir002_user_message"),
                                        joinType.ToString()));
                }
            }
            finally
            {
                // Statistics are reported also when the join throws, unless the whole execution is
                // cancelled.
                if (!executionOptions.CancellationToken.IsCancellationRequested)
                {
                    SqlExecutionStep? analysisStep
                        = await GetAnalysisStep(
                            owner,
                            executionOptions,
                            queryStatePerExecution,
                            parentStep);

                    if (analysisStep != null)
                    {
                        joinStatistics.maxRealLeftColumnCount = Math.Max(joinStatistics.maxRealLeftColumnCount, leftFirehoseResultSet.Fields.Count);
                        joinStatistics.maxRealRightColumnCount = Math.Max(joinStatistics.maxRealRightColumnCount, rightFirehoseResultSet.Fields.Count);

                        // For inner and cross joins the count comes from the real column counts of
                        // both sides; outer joins report the declared column count.
                        int
                            usedColumnCount
                                = joinType switch
                                {
                                    JoinType.Cross => joinStatistics.maxRealLeftColumnCount + joinStatistics.maxRealRightColumnCount,
                                    JoinType.Inner => joinStatistics.maxRealLeftColumnCount + joinStatistics.maxRealRightColumnCount,
                                    JoinType.LeftOuter => Fields.Count,
                                    JoinType.RightOuter => Fields.Count,
                                    JoinType.FullOuter => Fields.Count,
                                    _ => throw new ArgumentException($"Unexpected join type '{joinType}'.", nameof(joinType))
                                };

                        // The message key depends on which side's row count is estimated, with a
                        // suffix when the other side can scroll backward.
                        string messageStart
                            = leftFirehoseResultSet.RowCountIsEstimated(owner, executionOptions) && rightFirehoseResultSet.RowCountIsEstimated(owner, executionOptions)
                                ? StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_sql_jir003_message_part_2_rows_estimated"),
                                    usedColumnCount,
                                    joinStatistics.rowsInLeftResultSet,
                                    joinStatistics.rowsInRightResultSet)
                                : leftFirehoseResultSet.RowCountIsEstimated(owner, executionOptions)
                                    ? StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        $"fenladex_sql_jir003_message_part_2_left_rows_estimated{(rightFirehoseResultSet.CanScrollBackward ? "_scrollable_right_source" : null)}"),
                                        usedColumnCount,
                                        joinStatistics.rowsInLeftResultSet,
                                        joinStatistics.rowsInRightResultSet)
                                    : rightFirehoseResultSet.RowCountIsEstimated(owner, executionOptions)
                                        ? StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(
                                            owner,
                                            executionOptions,
                                            $"fenladex_sql_jir003_message_part_2_right_rows_estimated{(leftFirehoseResultSet.CanScrollBackward ? "_scrollable_left_source" : null)}"),
                                            usedColumnCount,
                                            joinStatistics.rowsInLeftResultSet,
                                            joinStatistics.rowsInRightResultSet)
                                        : StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(
                                            owner,
                                            executionOptions,
                                            "fenladex_sql_jir003_message_part_2_rows"),
                                            usedColumnCount,
                                            joinStatistics.rowsInLeftResultSet,
                                            joinStatistics.rowsInRightResultSet);

                        analysisStep.ColumnsOut = joinStatistics.columnsOut;
                        analysisStep.RowsOut = joinStatistics.rowsOut;

                        analysisStep.Description
                            = $"{messageStart}: {joinType.TranslatedJoinTypeDescription(this.GetSourceElementMessageGroupInformation(owner, executionOptions))}.";

                        analysisStep.Parameters
                            = $"{analysisStep.Description} {JoinTerminologyExtensions.TranslatedJoinReasonDescription(join.Reason)}";

                        if (innerFilterWhole != null)
                        {
                            innerFilterWhole.WhenReadyWithExecution(
                                owner,
                                executionOptions,
                                analysisStep);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determines the positions in the outer and inner row of two compared columns of the joined row.
        /// </summary>
        /// <returns><c>true</c> in case one column belongs to the left side and the other to the right side.</returns>
        private bool IsValidForLeftRightComparison(
            int column1,
            int column2,
            int leftColumnCount,
            bool leftIsOuter,
            out int innerRowPosition,
            out int outerRowPosition,
            out bool column1IsInner)
        {
            // Returns true only when one column lies on each side; the positions are then relative
            // to the outer and inner row.
            if (column1 == column2)
            {
                // Same column comparison; not valid for a left/right key comparison.
                outerRowPosition = -1;
                innerRowPosition = -1;
                column1IsInner = false;

                return false;
            }

            if (column1 < leftColumnCount && column2 < leftColumnCount)
            {
                outerRowPosition = -1;
                innerRowPosition = -1;
                column1IsInner = false;

                return false;
            }

            if (column1 >= leftColumnCount && column2 >= leftColumnCount)
            {
                outerRowPosition = -1;
                innerRowPosition = -1;
                column1IsInner = false;

                return false;
            }

            // Example with 3 left columns and left outer: columns 1 and 4 give outer position 1
            // and inner position 1.
            if (leftIsOuter)
            {
                if (column1 < leftColumnCount)
                {
                    // Left table (outer) is column1
                    outerRowPosition = column1;
                    innerRowPosition = column2 - leftColumnCount;
                    column1IsInner = false;
                }
                else
                {
                    innerRowPosition = column1 - leftColumnCount;
                    // Left table (outer) is column2
                    outerRowPosition = column2;
                    column1IsInner = true;
                }
            }
            else
            {
                // Right outer swaps the roles: example with 3 left columns, columns 1 and 4 give
                // inner position 1 and outer position 1.
                if (column1 < leftColumnCount)
                {
                    // column1 does belong to left, which is an outer equal for this join and becomes an inner for swapped rows; right is column 2
                    innerRowPosition = column1;
                    outerRowPosition = column2 - leftColumnCount;
                    column1IsInner = true;
                }
                else
                {
                    outerRowPosition = column1 - leftColumnCount;
                    // column1 does not belog to left, but to right; right has been swapped, so it is estimated as an inner.
                    innerRowPosition = column2;
                    column1IsInner = false;
                }
            }

            return true;
        }

        /// <summary>
        /// <c>true</c> in case the passed pair of rows (as a left and right row concatenated) conforms the ON predicate.
        /// </summary>
        private bool IsPredicateMatching(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SparseArrayPool sparseArrayPool,
            IQueryStatePerExecution queryStatePerExecution,
            ISparseArray row,
            ISparseArray pSqlVariableRow,
            SqlColumnDefinitionCollection oldNewTriggerFields,
            ISparseArray oldTriggerRow,
            ISparseArray newTriggerRow,
            SqlColumnDefinitionCollection sourceTriggerFields,
            ISparseArray sourceTriggerRow)
        {
            // Counted before evaluation, so pairs accepted without a predicate are also counted.
            JoinOptimizationControl.CountPair(sqlExecutionStep);

            try
            {
                if (Predicate == null)
                {
                    return true;
                }

                if (Predicate.UseFieldMatching)
                {
                    // Will only be executed for USING statement (inner as rather well as full outer join).

                    if (predicateFieldCache == null)
                    {
                        PreparePredicateFieldCache(owner, executionOptions);
                    }

                    // Every USING pair must compare equal; the projection below is still checked
                    // afterwards when present.
                    foreach (Tuple<int, int> indexes in predicateFieldCache)
                    {
                        if (SqlUtility.ValueComparer.Compare(row[indexes.Item1], row[indexes.Item2]) != 0)
                        {
                            return false;
                        }
                    }
                }

                if (Predicate.ProjectionMeta is not null)
                {
                    // A null predicate result is treated as no match.
                    return (bool?)Predicate.ProjectionMeta.Projection(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                sparseArrayPool,
                                queryStatePerExecution,
                                row,
                                pSqlVariableRow,
                                oldNewTriggerFields,
                                oldTriggerRow,
                                newTriggerRow,
                                sourceTriggerFields,
                                sourceTriggerRow)
                    ?? false;
                }

                return true;
            }
            catch (Exception exc)
            {
                exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-join-iterator-is-predicate-matching-row", row?.ToString());
                exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-join-iterator-is-predicate-matching-psql-var", pSqlVariableRow?.ToString());

                throw;
            }
        }

        [MemberNotNull(nameof(predicateFieldCache))]
        private void PreparePredicateFieldCache(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            if (predicateFieldCache == null)
            {
                // The cache is assigned before it is filled, so an exception during filling leaves
                // a partial cache that is not rebuilt on the next pair.
                predicateFieldCache = new List<Tuple<int, int>>();

                // prepare to avoid evaluation for every row; fields are unqualified but have to match each pair

                if (Predicate?.FieldsToMatch != null)
                {
                    foreach (FieldEqualityComparison fieldEqualityComparison in Predicate.FieldsToMatch)
                    {
                        DatabaseColumn leftField = GetColumnMetadata(owner, executionOptions, fieldEqualityComparison.LeftField.SourceAlias, fieldEqualityComparison.LeftField.Name);
                        DatabaseColumn rightField = GetColumnMetadata(owner, executionOptions, fieldEqualityComparison.RightField.SourceAlias, fieldEqualityComparison.RightField.Name);

                        if (leftField == null)
                        {
                            throw
                                new ValidationException(
                                    owner,
                                    executionOptions,
                                    "itgenjir006",
                                    $"{Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_jir006_user_message_par2").FormatSafe(fieldEqualityComparison.LeftField.Name, Alias)}");
                        }

                        if (rightField == null)
                        {
                            throw
                                new ValidationException(
                                    owner,
                                    executionOptions,
                                    "itgenjir007",
                                    $"{Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_jir007_user_message_par2").FormatSafe(fieldEqualityComparison.RightField?.Name, Alias)}");
                        }

                        // Indices are positions in the joined row, matching the row passed to the
                        // comparison.
                        int columnIndexLeft = IndexOf(owner, executionOptions, leftField.SourceAlias, leftField.Name, false);
                        int columnIndexRight = IndexOf(owner, executionOptions, rightField.SourceAlias, rightField.Name, false);

                        if (columnIndexLeft < 0)
                        {
                            throw
                                new ValidationException(
                                    owner,
                                    executionOptions,
                                    "itgenjir008",
                                    $"{Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_jir008_user_message_par2").FormatSafe(leftField.Name, Alias)}");
                        }

                        if (columnIndexRight < 0)
                        {
                            throw
                                new ValidationException(
                                    owner,
                                    executionOptions,
                                    "itgenjir009",
                                    $"{Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_jir009_user_message_par2").FormatSafe(rightField.Name, Alias)}");
                        }

                        predicateFieldCache.Add(Tuple.Create(columnIndexLeft, columnIndexRight));
                    }
                }
            }
        }

        private bool IsHintForRightSource(JoinSetExecutionHint hint)
        {
            return
                SqlUtility.ColumnNameComparer.Equals(
                    hint.JoinAlias,
                    rightFirehoseResultSet.Alias);
        }
    }
}
