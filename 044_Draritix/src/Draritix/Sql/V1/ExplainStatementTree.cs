/*
 * Answers an explain or explain analyze statement with a result set whose rows describe the plan
 * of the select inside it. OnPrepare records whether ANALYZE was given, keeps the select's
 * original text and prepares its query tree, and it must run before any fetch. OnExecute hands
 * Fetch to a FirehoseResultSet whose columns come from GetFields. Fetch opens a step for the
 * explained statement under the current step and plans the select beneath it. It then either runs
 * the select to its end and reads back the measured tree of steps (DescribeSteps), or only asks
 * for the planned nodes (DescribePlan with AddPlanNode). Every row is an array from NewRow: the
 * sixteen fixed columns, then one column per counter kind, with long texts shortened by Cut.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

using Antlr4.Runtime;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1
{
    /// <summary>
    /// Builds a plan for the select of an explain statement and presents it as a result set with one
    /// row per step or operator, which can then be filtered, ordered and joined at leisure.
    /// </summary>
    internal class ExplainStatementTree : QueryTree<DraritixSQL.ExplainStatementContext>
    {
        /// <summary>
        /// Given both to the step opened in Fetch and to the first row of DescribePlan, so the
        /// first row of explain and of explain analyze names the statement the same way.
        /// </summary>
        internal const string ExplainedStatementStepDescription = "Explained statement";
        /// <summary>
        /// KIND of the last row of explain analyze, which sets the totals apart from the step rows;
        /// DescribePlan adds no such row.
        /// </summary>
        internal const string TotalKind = "Total";

        /// <summary>
        /// Length to which Cut shortens OPERATION, PARAMETERS and the text of the explained
        /// statement, and also the declared length of those columns in GetFields, so the shortened
        /// texts fit the columns.
        /// </summary>
        private const int MAXIMUM_TEXT_LENGTH = 4000;

        /// <summary>
        /// The columns presented ahead of the counters. The object array of a step or operator
        /// row follows this order, the counters follow that of
        /// <see cref="SqlExecutionCounters.GetColumnName" />.
        /// </summary>
        private static readonly string[] fixedColumnNames = new[]
                                                            {
                                                                "STEP_ID",
                                                                "PARENT_STEP_ID",
                                                                "DEPTH",
                                                                "KIND",
                                                                "OPERATION",
                                                                "ALIAS",
                                                                "PARAMETERS",
                                                                "ALGORITHM",
                                                                "ESTIMATED_ROWS",
                                                                "ROWS_IN",
                                                                "ROWS_OUT",
                                                                "DURATION_MS",
                                                                "HEAP_BYTES_ALLOCATED",
                                                                "DURATION_EXCLUSIVE_MS",
                                                                "CPU_EXCLUSIVE_MS",
                                                                "HEAP_BYTES_EXCLUSIVE"
                                                            };

        /// <summary>
        /// Null until OnPrepare runs; Fetch throws itgenqte018 when it is still null.
        /// </summary>
        private QueryTree selectTree;
        /// <summary>
        /// True when the statement carried ANALYZE; it decides whether Fetch runs the select or
        /// only describes its plan, and it names the result set.
        /// </summary>
        private bool analyze;
        /// <summary>
        /// Original text of the select, shown on the row of the explained statement and passed to
        /// the plan's Fetch, where null becomes an empty string.
        /// </summary>
        private string selectText;

        /// <summary>
        /// Only passes its arguments to the base; the state of the explain is set in OnPrepare.
        /// </summary>
        public ExplainStatementTree(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExecutionEnvironment executionEnvironment,
            QueryPlanState queryPlanState)
            : base(
                owner,
                executionOptions,
                sqlExecutionStep,
                manager,
                executionEnvironment,
                queryPlanState)
        {
        }


        /// <summary>
        /// Names of the columns of the result of an explain, the fixed columns followed by one column
        /// per counter.
        /// </summary>
        internal static IReadOnlyList<string> GetColumnNames()
        {
            // A copy, so that adding the counter names leaves the shared static array unchanged.
            var result = new List<string>(fixedColumnNames);

            // Counter kinds are taken by their numeric value from 0 to KindCount - 1, so the order
            // of the names matches the positions GetFields and the row builders use.
            for (var kindIndex = 0; kindIndex < SqlExecutionCounters.KindCount; kindIndex++)
            {
                result.Add(SqlExecutionCounters.GetColumnName((SqlExecutionCounterKind) kindIndex));
            }

            return result;
        }


        /// <summary>
        /// Prepares the select once, with the same state and environment as the explain, and
        /// returns this tree itself as the prepared one, so execution comes back to OnExecute.
        /// </summary>
        protected override QueryTree<DraritixSQL.ExplainStatementContext> OnPrepare(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            DraritixSQL.ExplainStatementContext input)
        {
            // ANALYZE is optional in the grammar; its presence alone switches to running the
            // select.
            analyze = input.ANALYZE() != null;

            var selectStatement = input.selectStatement();
            // Taken before the tree is built, so the text shown is the select as written.
            selectText = selectStatement.GetOriginalText();
            selectTree = QueryTree.CreateFrom(
                owner,
                executionOptions,
                sqlExecutionStep,
                Manager,
                selectStatement,
                ExecutionEnvironment,
                QueryPlanState,
                null);

            return this;
        }


        /// <summary>
        /// Runs nothing itself: the delegate calls Fetch, an iterator, only once the result set
        /// asks for rows. The delegate ignores its row and trigger arguments and uses the
        /// parameters captured from this call.
        /// </summary>
        protected override FirehoseResultSet OnExecute(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SparseArrayPool sparseArrayPool,
            ParameterList parameters,
            QueryObject additionalFilters,
            ExpressionParser expressionParser,
            IQueryStatePerExecution queryStatePerExecution)
        {
            return new FirehoseResultSet(
                owner,
                executionOptions,
                Manager,
                null,
                GetFields(owner, executionOptions),
                (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryStatePerExecution, _row, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow) =>
                    Fetch(_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, parameters).ToAsyncEnumerable(),
                analyze ? "Explain analyze" : "Explain",
                SqlExecutionStepKind.Statement,
                null,
                false,
                null,
                false);
        }


        /// <summary>
        /// Positions 0 to 15 are written out by hand and must agree with fixedColumnNames and with
        /// the indices DescribeSteps and AddPlanNode write to. The counter columns follow them.
        /// </summary>
        private static SqlColumnDefinitionCollection GetFields(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            var columns = new List<DatabaseColumn>
                          {
                              Column(owner, executionOptions, 0, "STEP_ID", "int32", "int32", null,
                                     "Number of the step or operator in the order of a walk from the root; " +
                                     "empty on the row of the totals."),

                              Column(owner, executionOptions, 1, "PARENT_STEP_ID", "int32", "int32", null,
                                     "Number of the step or operator which consumes the rows of this one; " +
                                     "empty for the root."),

                              Column(owner, executionOptions, 2, "DEPTH", "int32", "int32", null,
                                     "Depth below the root, which is at depth 0."),

                              Column(owner, executionOptions, 3, "KIND", "string", "varchar2", 30,
                                     "What the step does, such as DataContainerRead, Join, " +
                                     "Filter or Sort; Total on the last row of explain analyze."),

                              Column(owner, executionOptions, 4, "OPERATION", "string", "varchar2",
                                     MAXIMUM_TEXT_LENGTH,
                                     "The operation, in the words of the step."),

                              Column(owner, executionOptions, 5, "ALIAS", "string", "varchar2", 240,
                                     "Alias of the result set of the step."),

                              Column(owner, executionOptions, 6, "PARAMETERS", "string", "varchar2",
                                     MAXIMUM_TEXT_LENGTH,
                                     "What the step works on, such as the predicate of a join or " +
                                     "the order of a sort."),

                              Column(owner, executionOptions, 7, "ALGORITHM", "string", "varchar2", 240,
                                     "How a join matches its rows, and for a nested loop why no index was taken; " +
                                     "as planned for explain and as chosen for explain analyze."),

                              Column(owner, executionOptions, 8, "ESTIMATED_ROWS", "int64", "int64", null,
                                     "Rows of the table read by the step as its data container declares them, " +
                                     "before any filter; empty where nothing is declared."),

                              Column(owner, executionOptions, 9, "ROWS_IN", "int64", "int64", null,
                                     "Rows the step received; on the row of the totals the rows read from all tables. " +
                                     "Empty for explain."),

                              Column(owner, executionOptions, 10, "ROWS_OUT", "int64", "int64", null,
                                     "Rows the step handed on; on the row of the totals the rows the statement returned. " +
                                     "Empty for explain."),

                              Column(owner, executionOptions, 11, "DURATION_MS", "double", "double", null,
                                     "Milliseconds from the start to the end of the step, including the steps below it. " +
                                     "Empty for explain."),

                              Column(owner, executionOptions, 12, "HEAP_BYTES_ALLOCATED", "int64", "int64", null,
                                     "Bytes allocated on the heap while the step ran, including the steps below it. " +
                                     "Empty for explain."),

                              Column(owner, executionOptions, 13, "DURATION_EXCLUSIVE_MS", "double", "double", null,
                                     "Milliseconds of wall clock spent in the step's own code between the requests of its " +
                                     "consumer for rows, exclusive of the steps below it; empty for a step whose rows are not " +
                                     "pulled through the engine's operators, whose time is then in the step above it. Empty for explain."),

                              Column(owner, executionOptions, 14, "CPU_EXCLUSIVE_MS", "double", "double", null,
                                     "Milliseconds of processor time spent in the step's own code, exclusive of the steps below it, on the thread which asked " +
                                     "for its rows; empty when a request for its rows continued on another thread. Empty for explain."),

                              Column(owner, executionOptions, 15, "HEAP_BYTES_EXCLUSIVE", "int64", "int64", null,
                                     "Bytes allocated on the heap by the step's own code, exclusive of the steps below it; empty when a request " +
                                     "for its rows continued on another thread. Empty for explain.")
                          };

            // A counter column sits at the number of fixed columns plus its kind's value; with
            // sixteen fixed columns, kind 2 lands at position 18.
            for (var kindIndex = 0; kindIndex < SqlExecutionCounters.KindCount; kindIndex++)
            {
                var kind = (SqlExecutionCounterKind) kindIndex;

                columns.Add(
                    Column(
                        owner,
                        executionOptions,
                        fixedColumnNames.Length + kindIndex,
                        SqlExecutionCounters.GetColumnName(kind),
                        "int64",
                        "int64",
                        null,
                        $"Counted by the step itself, not by the steps below it: {kind}. Empty for explain."));
            }

            return new SqlColumnDefinitionCollection(
                owner,
                executionOptions,
                columns);
        }


        /// <summary>
        /// Every column is nullable because rows leave values empty: explain leaves every
        /// measurement empty, and the totals row of explain analyze has no STEP_ID or
        /// PARENT_STEP_ID.
        /// </summary>
        private static DatabaseColumn Column(
            GlobalState owner,
            ExecutionOptions executionOptions,
            int position,
            string name,
            string dotnetDataType,
            string databaseDataType,
            int? length,
            string documentation)
        {
            return
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    position,
                    name,
                    dotnetDataType,
                    databaseDataType,
                    length,
                    true,
                    documentation)
                {
                    Nullable = true,
                    UserChangeable = false,
                };
        }


        /// <summary>
        /// As an iterator, nothing here runs before the first row is asked for. All rows are then
        /// built into a list before any is yielded, because the tree of steps is complete only
        /// after the select has run and its step has ended.
        /// </summary>
        private IEnumerable<ISparseArray> Fetch(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SparseArrayPool sparseArrayPool,
            ParameterList parameters)
        {
            if (selectTree == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenqte018",
                    "The select of an explain statement was not prepared.");
            }

            // Under the step which presents the result of the explain, which names the explained
            // statement; the operators of the plan hang under it. Without this step the plan would
            // be marked as a root and its counters double up with those of the outer steps.
            var explainedSqlExecutionStep = new SqlExecutionStep(
                owner,
                executionOptions,
                sqlExecutionStep,
                ExplainedStatementStepDescription,
                Cut(selectText),
                null,
                null,
                null,
                DateTime.UtcNow,
                null,
                null,
                null,
                null,
                null,
                SqlExecutionStepKind.Statement);

            // Rows of the explained select pulled in analyze. It stays 0 for plain explain, and
            // when the select fails part way it holds the count reached so far.
            var rowsRead = 0L;

            // Only analyze installs the tap; plain explain never pulls rows through the operators.
            if (analyze)
            {
                // Time the exclusive part of each step between the requests of the operator above
                // for rows, so that per step it can be shown which share of the whole lies there.
                explainedSqlExecutionStep.RowTap =
                    new SqlExecutionExclusiveMeasurementRowTap(
                        sqlExecutionStep.EffectiveRowTap);
            }

            // Set in both branches. When an exception leaves the try, the finally still closes the
            // step and nothing is yielded.
            List<object[]> rows;
            try
            {
                // Planned under the explained step and with the parameters of this execution, so
                // the operators are measured below that step and not below the outer one.
                var queryPlan =
                    QueryPlan.CreateFrom(
                        owner,
                        executionOptions,
                        explainedSqlExecutionStep,
                        selectTree,
                        Manager,
                        parameters,
                        null,
                        QueryPlanState,
                        null);

                if (analyze)
                {
                    // The rows of the select are only counted and then dropped; what explain
                    // analyze reports is the measurements left on the steps.
                    foreach (var _ in queryPlan.Fetch(
                                 owner,
                                 executionOptions,
                                 explainedSqlExecutionStep,
                                 selectText ?? string.Empty))
                    {
                        // Checked per row, so a long select can be cancelled; the resulting
                        // exception reaches the finally.
                        executionOptions.CancellationToken.ThrowIfCancellationRequested();

                        rowsRead++;
                    }

                    // Ended before the exclusive measurements are worked out and the steps
                    // described, so its end is known to them, and so that the finally, which ends
                    // the step only while EndedUtc has no value, leaves it alone.
                    explainedSqlExecutionStep.End(
                        owner,
                        executionOptions,
                        null,
                        rowsRead,
                        null,
                        null,
                        null,
                        null);

                    // Runs over the finished tree, after every step below has stopped, so the
                    // exclusive values are filled in before DescribeSteps reads them.
                    explainedSqlExecutionStep.ComputeExclusiveMeasurements(owner, executionOptions);

                    rows = DescribeSteps(owner, executionOptions, explainedSqlExecutionStep);
                }
                else
                {
                    // Plain explain asks for the planned nodes only, and no row of the select is
                    // read.
                    var rootSqlExecutionPlanNode =
                        queryPlan.GetPlanDescription(
                            owner,
                            executionOptions,
                            explainedSqlExecutionStep);

                    // Ended with no row count, since the select never ran.
                    explainedSqlExecutionStep.End(
                        owner,
                        executionOptions,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null);

                    rows = DescribePlan(rootSqlExecutionPlanNode);
                }
            }
            finally
            {
                // Reached on success as well as on failure or cancellation; only a step that was
                // not ended above is ended here.
                if (!explainedSqlExecutionStep.EndedUtc.HasValue)
                {
                    // The query did not finish; close the step so as not to leak it, without
                    // pretending the nodes below it finished.
                    explainedSqlExecutionStep.End(
                        owner,
                        executionOptions,
                        null,
                        rowsRead,
                        null,
                        null,
                        null,
                        null);
                }

                // Cleared in both modes, so the step keeps no tap once the fetch is over.
                explainedSqlExecutionStep.RowTap = null;
            }

            // Each row has the same length, the fixed columns plus the counters, whichever branch
            // built it.
            foreach (var row in rows)
            {
                yield return SparseArray.CreateWithPooling(
                    owner,
                    executionOptions,
                    row.Length,
                    sparseArrayPool,
                    row);
            }
        }


        /// <summary>
        /// One row per step of an explain analyze: STEP_ID 1, then the explained statement followed
        /// by the operators of the plan in the order of a walk from the root, ended by a row of the
        /// totals.
        /// </summary>
        /// <returns>data of the shape of <see cref="GetColumnNames"/></returns>
        private static List<object[]> DescribeSteps(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep root)
        {
            // Walks the tree of steps depth first, with the root first, using an explicit stack.
            var result = new List<object[]>();
            // The root, the explained statement, is popped first and gets STEP_ID 1.
            var nextStepId = 1;
            // Sum of ROWS_OUT of every DataContainerRead step in the tree, shown as ROWS_IN of the
            // totals.
            var rootDescendantRowsIn = 0L;

            // Sums of the exclusive values over all steps, a missing value counting as 0, so the
            // totals row adds up the rows above it.
            double rootExclusiveDurationMs = 0;
            double rootExclusiveCpuMs = 0;
            long rootExclusiveHeapBytes = 0;

            var pending = new Stack<(SqlExecutionStep SqlExecutionStep, int? ParentStepId, int Depth)>();
            pending.Push((root, null, 0));

            while (pending.Count > 0)
            {
                // The parent's STEP_ID and depth travel on the stack with the step, because ids
                // are given out only when a step is popped.
                var (sqlExecutionStep, parentStepId, depth) = pending.Pop();

                var stepId = nextStepId++;

                var row = NewRow();
                row[0] = stepId;
                row[1] = parentStepId;
                row[2] = depth;
                // An unspecified kind leaves KIND empty rather than showing the enum name.
                row[3] = sqlExecutionStep.Kind == SqlExecutionStepKind.Unspecified
                             ? null
                             : sqlExecutionStep.Kind.ToString();
                // Folded steps are counted in the text: "Filter" with FoldedCount 1234 becomes
                // "Filter (1,234 folded)", grouped with the invariant culture whatever the
                // session's culture.
                row[4] = Cut(
                    sqlExecutionStep.FoldedCount > 0
                        ? sqlExecutionStep.Description + " (" + sqlExecutionStep.FoldedCount.ToString("N0", CultureInfo.InvariantCulture) + " folded)"
                        : sqlExecutionStep.Description);
                row[5] = sqlExecutionStep.Alias;
                row[6] = Cut(sqlExecutionStep.Parameters);
                row[7] = sqlExecutionStep.Algorithm;
                row[8] = sqlExecutionStep.EstimatedRows;
                row[9] = sqlExecutionStep.RowsIn;
                row[10] = sqlExecutionStep.RowsOut;
                row[11] = sqlExecutionStep.DurationMs;
                row[12] = sqlExecutionStep.HeapBytesAllocated;

                // The exclusive measurements where the step has them, empty where not.
                row[13] = sqlExecutionStep.ExclusiveDurationMs;
                row[14] = sqlExecutionStep.ExclusiveCpuMs;
                row[15] = sqlExecutionStep.ExclusiveHeapBytes;

                rootExclusiveDurationMs += sqlExecutionStep.ExclusiveDurationMs ?? 0;
                rootExclusiveCpuMs += sqlExecutionStep.ExclusiveCpuMs ?? 0;
                rootExclusiveHeapBytes += sqlExecutionStep.ExclusiveHeapBytes ?? 0;

                // A step with no counters shows 0 in every counter column, not an empty value.
                var counters = sqlExecutionStep.CountersOrNull;

                for (var counterKindIndex = 0; counterKindIndex < SqlExecutionCounters.KindCount; counterKindIndex++)
                {
                    row[fixedColumnNames.Length + counterKindIndex] =
                        counters?[(SqlExecutionCounterKind) counterKindIndex] ?? 0L;
                }

                result.Add(row);

                if (sqlExecutionStep.Kind == SqlExecutionStepKind.DataContainerRead)
                {
                    // The rows read from all tables.
                    rootDescendantRowsIn += sqlExecutionStep.RowsOut ?? 0;
                }

                // Children are pushed in reverse so the first child is popped next: for children
                // A, B, C the stack gets C, B, A, and A's whole subtree is numbered before B.
                foreach (var child in sqlExecutionStep.Children.GetList().Reverse())
                {
                    pending.Push((child, stepId, depth + 1));
                }
            }

            // The totals row has no STEP_ID, PARENT_STEP_ID or ESTIMATED_ROWS and sits at depth 0
            // like the root.
            var total = NewRow();
            total[2] = 0;
            total[3] = TotalKind;
            total[4] = "Total of the statement";
            total[9] = rootDescendantRowsIn;
            // Rows out, duration and heap bytes come from the root because its figures already
            // include the steps below it.
            total[10] = root.RowsOut;
            total[11] = root.DurationMs;
            total[12] = root.HeapBytesAllocated;
            total[13] = rootExclusiveDurationMs;
            total[14] = rootExclusiveCpuMs;
            total[15] = rootExclusiveHeapBytes;

            // Counters of the whole tree, unlike the per step rows, which show only what each step
            // counted itself.
            var rootCounters = root.GetCountersOfTree(owner, executionOptions);

            for (var counterKindIndex = 0; counterKindIndex < SqlExecutionCounters.KindCount; counterKindIndex++)
            {
                total[fixedColumnNames.Length + counterKindIndex] =
                    rootCounters[(SqlExecutionCounterKind) counterKindIndex];
            }

            result.Add(total);

            return result;
        }


        /// <summary>
        /// One row for each step and each operator of the plan below the explained statement, the
        /// explained statement first, in the order of a walk from the root of the tree of steps.
        /// </summary>
        /// <returns>data of the shape of <see cref="GetColumnNames"/></returns>
        private List<object[]> DescribePlan(SqlExecutionPlanNode root)
        {
            // Unlike DescribeSteps, no totals row is added, since nothing ran.
            var result = new List<object[]>();

            // A row made up here for the explained statement, which the plan description does not
            // include; it has no parent and is at depth 0.
            var explainedStatement = NewRow();
            explainedStatement[0] = 1;
            explainedStatement[2] = 0;
            explainedStatement[3] = "Statement";
            explainedStatement[4] = ExplainedStatementStepDescription;
            explainedStatement[6] = Cut(selectText);
            result.Add(explainedStatement);

            // 1 is taken by the explained statement.
            var nextId = 2;

            // The plan's root hangs under the explained statement's row at depth 1.
            AddPlanNode(result, root, 1, 1, ref nextId);

            return result;
        }


        /// <summary>
        /// One row for the node and, below it, for each of its children.
        /// </summary>
        /// <param name="rows">rows to which the row of the node is added</param>
        /// <param name="node">node to add</param>
        /// <param name="parentId">STEP_ID of the consumer of the node</param>
        /// <param name="depth">distance from the root; the root is at depth 1, the explained statement at 0</param>
        /// <param name="nextId">STEP_ID for the next node</param>
        private static void AddPlanNode(
            List<object[]> rows,
            SqlExecutionPlanNode node,
            int parentId,
            int depth,
            ref int nextId)
        {
            // The id is taken before the children are visited, so a node's id is lower than any id
            // below it. For a root with children X and Y, X having child Z: root 2, X 3, Z 4, Y 5.
            var id = nextId++;

            var row = NewRow();
            row[0] = id;
            row[1] = parentId;
            row[2] = depth;
            // Only columns 0 to 8 are filled; the measured and counter columns stay empty in plain
            // explain.
            row[3] = node.Kind == SqlExecutionStepKind.Unspecified ? null : node.Kind.ToString();
            row[4] = Cut(node.Description);
            row[5] = node.Alias;
            row[6] = Cut(node.Parameters);
            row[7] = node.Algorithm;
            row[8] = node.EstimatedRows;
            rows.Add(row);

            foreach (var child in node.Children)
            {
                // The recursion goes as deep as the plan, one call per level.
                AddPlanNode(rows, child, id, depth + 1, ref nextId);
            }
        }


        private static string Cut(string text)
        {
            // A null text stays null, leaving the column empty.
            return text?.CutOutWithEllipsis(MAXIMUM_TEXT_LENGTH);
        }

        /// <summary>
        /// The fixed columns of the row of a step or operator, the counter columns after them, null
        /// for the values not known by an object of this type.
        /// </summary>
        private static object[] NewRow()
        {
            // Its length matches GetColumnNames, so the index of a value is the position of its
            // column.
            return new object[fixedColumnNames.Length + SqlExecutionCounters.KindCount];
        }
    }
}
