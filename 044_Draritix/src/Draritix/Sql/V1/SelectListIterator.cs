/*
 * Projects each row of a source result set onto a chosen list of columns, picked by ordinal. The
 * constructor builds the output fields and gives duplicate names a suffix. It also maps each
 * output name to its source column, so filters offered to this list can be translated and pushed
 * down. When rows are enumerated, ResolveReadThrough picks the result set and ordinals to read
 * from and caches that choice in _readThroughSetup until the LayerSkipControl setting changes.
 * Rows whose ordinals match the source's columns in order are handed on unchanged; other rows are
 * copied into pooled arrays. A second enumerator pairs each input row with its projected row, and
 * both enumerators record row and byte totals on an execution step in a finally block.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1
{
    /// <summary>
    /// Reports itself as a projection plan step with ResultSetBeforeProjection as its only plan
    /// source. Every source row yields exactly one output row, which is why it counts as row count
    /// preserving.
    /// </summary>
    public class SelectListIterator : FirehoseResultSet
    {
        /// <summary>
        /// Per column: the ordinal of the column in the source rows, the column in the result set
        /// before projection, the column as selected, whether the column keeps its full name and
        /// the source path of the column.
        /// </summary>
        private List<(int SourceOrdinal, DatabaseColumn Source, DatabaseColumn Value, bool MayBeHandedDown, string OriginPath)> _columnSpecificationInformation;

        /// <summary>
        /// Maps each output field name to the source column behind it, using
        /// SqlUtility.ColumnNameComparer, so a filter written against output names can be
        /// translated to source columns. If two output names still compare equal, only the first is
        /// kept.
        /// </summary>
        private readonly Dictionary<string, DatabaseColumn> _resultSetBeforeProjectionColumnsByName;

        /// <summary>
        /// Comes from the constructor argument, which defaults to false; reading through a
        /// ProjectionIterator is only tried when it is true.
        /// </summary>
        private readonly bool _mayReadThroughProjection;

        /// <summary>
        /// Null until the first ResolveReadThrough call; after that it holds the last setup, and a
        /// new one replaces it whenever the disable setting differs from the one it was built with.
        /// </summary>
        private ReadThroughSetup _readThroughSetup;

        protected override string GetPlanDescription(GlobalState owner, ExecutionOptions executionOptions)
        {
            return "Select columns";
        }

        protected override SqlExecutionStepKind GetPlanKind(GlobalState owner, ExecutionOptions executionOptions)
        {
            return SqlExecutionStepKind.Projection;
        }

        /// <summary>
        /// Yields nothing when there is no source, otherwise just the one source.
        /// </summary>
        protected override IEnumerable<FirehoseResultSet> GetPlanSources(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (ResultSetBeforeProjection != null)
            {
                yield return ResultSetBeforeProjection;
            }
        }

        /// <summary>
        /// Each input row yields exactly one output row in both enumerators, so row limits can be
        /// passed down unchanged.
        /// </summary>
        protected override bool IsRowCountPreserving => true;

        /// <summary>
        /// A row limit on this list applies equally to its source because rows map one to one, so
        /// the same maximum is passed down after the base records it.
        /// </summary>
        public override void ExtendMaximumNumberOfRows(GlobalState owner, ExecutionOptions executionOptions, long? maximumNumberOfRows)
        {
            base.ExtendMaximumNumberOfRows(owner, executionOptions, maximumNumberOfRows);

            if (IsRowCountPreserving)
            {
                ResultSetBeforeProjection?.ExtendMaximumNumberOfRows(owner, executionOptions, maximumNumberOfRows);
            }
        }

        /// <summary>
        /// Determines where the selected columns are read from. The outcome is kept until the
        /// setting to disable reading through a projection changes.
        /// </summary>
        /// <param name="sourceResultSet">Result set before projection.</param>
        private ReadThroughSetup ResolveReadThrough(FirehoseResultSet sourceResultSet)
        {
            // Read once, so the cache check and any new setup both use the same value of the
            // setting.
            bool disableReadThroughProjection = LayerSkipControl.DisableReadThroughProjection;

            ReadThroughSetup setup = _readThroughSetup;

            // The cached setup is reused only if it was built under the same setting; after a flip
            // the choice is made again.
            if (setup != null && setup.DisableReadThroughProjection == disableReadThroughProjection)
            {
                return setup;
            }

            // Ordinals follow output order; for example, columns with SourceOrdinal 2 and 0 give
            // [2, 0].
            int[] selectedOrdinals = new int[_columnSpecificationInformation.Count];

            for (int i = 0; i < selectedOrdinals.Length; i++)
            {
                selectedOrdinals[i] = _columnSpecificationInformation[i].SourceOrdinal;
            }

            // Reading through needs all four conditions: the constructor allowed it, the setting
            // does not disable it, the source is a ProjectionIterator, and that iterator maps the
            // ordinals onto a deeper result set. Pass-through is then allowed only when that
            // deeper set is aligned.
            if (_mayReadThroughProjection && !disableReadThroughProjection &&
                sourceResultSet is ProjectionIterator projectionIterator &&
                projectionIterator.TryGetSourceIndexer(selectedOrdinals, out var readThroughResultSet, out var readThroughOrdinals))
            {
                setup = new ReadThroughSetup(
                    readThroughResultSet,
                    readThroughOrdinals,
                    true,
                    disableReadThroughProjection,
                    readThroughResultSet.IsAligned);
            }
            else
            {
                // Fallback: read the direct source with this list's own ordinals. Pass-through is
                // allowed, so rows are handed on whenever the ordinals match every source column
                // in order.
                setup = new ReadThroughSetup(
                    sourceResultSet,
                    selectedOrdinals,
                    false,
                    disableReadThroughProjection,
                    true);
            }

            _readThroughSetup = setup;

            return setup;
        }

        /// <summary>
        /// With no source this is false. When rows are copied into new arrays it is true; when they
        /// are handed on unchanged, the answer comes from the result set actually read. Reading it
        /// can fill the read-through cache.
        /// </summary>
        internal override bool TargetsAccessControl
        {
            get
            {
                FirehoseResultSet sourceResultSet = ResultSetBeforeProjection;

                if (sourceResultSet == null)
                {
                    return false;
                }

                ReadThroughSetup setup = ResolveReadThrough(sourceResultSet);

                return !setup.PassesRowsThrough ||
                    setup.SourceResultSet.TargetsAccessControl;
            }
        }

        /// <summary>
        /// Follows the same rule as TargetsAccessControl: false without a source, true when rows
        /// are copied, otherwise the alignment of the result set actually read.
        /// </summary>
        internal override bool IsAligned
        {
            get
            {
                FirehoseResultSet sourceResultSet = ResultSetBeforeProjection;

                if (sourceResultSet == null)
                {
                    return false;
                }

                ReadThroughSetup setup = ResolveReadThrough(sourceResultSet);

                return !setup.PassesRowsThrough ||
                    setup.SourceResultSet.IsAligned;
            }
        }

        /// <summary>
        /// Alias and audit information come from the source and are null when there is no source;
        /// the output fields are built by CreateFields before the body runs.
        /// </summary>
        public SelectListIterator(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, FirehoseResultSet sourceFirehoseResultSet, List<(int SourceOrdinal, DatabaseColumn Source, DatabaseColumn Value, bool MayBeHandedDown, string OriginPath)> columns,
            bool mayReadThroughProjection = false)
            : base(
                        owner, executionOptions, manager,
                        sourceFirehoseResultSet?.Alias,

                        Draritix.Sql.V1.SelectListIterator.CreateFields(owner, executionOptions, columns),
                    false,
                        sourceFirehoseResultSet?.AuditInformation
                    )
        {
            ResultSetBeforeProjection = sourceFirehoseResultSet;

            _columnSpecificationInformation = columns;
            _mayReadThroughProjection = mayReadThroughProjection;

            // Fields[i].Name is the final output name after duplicates were renamed, so filters
            // written with output names find their source column here.
            _resultSetBeforeProjectionColumnsByName = new Dictionary<string, DatabaseColumn>(columns.Count, SqlUtility.ColumnNameComparer);

            for (int i = 0; i < columns.Count; i++)
            {
                var fieldName = Fields[i].Name;

                if (!_resultSetBeforeProjectionColumnsByName.ContainsKey(fieldName))
                {
                    _resultSetBeforeProjectionColumnsByName.AddSafe(owner, executionOptions, fieldName, columns[i].Source);
                }
            }
        }

        /// <summary>
        /// The check runs before the base call so that a filter object already recorded on this
        /// list is recognised; such a repeat is not pushed below again.
        /// </summary>
        public override void ExtendMinimumFilterQueryObject(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject, FilterSource filterSource)
        {
            bool alreadyExtended = !ReferenceEquals(queryObject, null) && ReferenceEquals(MinimumFilterQueryObject, queryObject);

            base.ExtendMinimumFilterQueryObject(owner, executionOptions, queryObject, filterSource);

            // Nothing is pushed down for a null filter, a repeated filter object, or a missing
            // source.
            if (ReferenceEquals(queryObject, null) || alreadyExtended || ResultSetBeforeProjection == null)
            {
                return;
            }

            // Uses the output-name map to rewrite the filter onto source columns; a null result
            // means no part of the filter could be offered below.
            QueryObject translatedQueryObject = QueryObjectTranslation.TranslateToSourceColumns(owner, executionOptions, queryObject, _resultSetBeforeProjectionColumnsByName);

            if (ReferenceEquals(translatedQueryObject, null))
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"No filter of '{queryObject}' on the select list with alias '{Alias}' is on a column it hands through unchanged, so none is offered below it.",
                    "itgenfrt024",
                    LoggingLevel.Info);

                return;
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Offer '{translatedQueryObject}' below the select list with alias '{Alias}' to '{ResultSetBeforeProjection.GetType().Name}', translated from '{queryObject}'.",
                "itgenfrt023",
                LoggingLevel.Info);

            // The translated filter keeps the caller's filterSource and is passed to the direct
            // source, not to any read-through target.
            ResultSetBeforeProjection.ExtendMinimumFilterQueryObject(owner, executionOptions, translatedQueryObject, filterSource);
        }

        public FirehoseResultSet ResultSetBeforeProjection { get; private set; }

        /// <summary>
        /// Falls back to the base display name when the source has none or returns an empty string.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                string displayName = ResultSetBeforeProjection?.DisplayName;

                if (string.IsNullOrEmpty(displayName))
                {
                    displayName = base.DisplayName;
                }

                return displayName;
            }
        }

        /// <summary>
        /// Reports false when there is no source.
        /// </summary>
        public override bool IsLowCostFetch => ResultSetBeforeProjection?.IsLowCostFetch ?? false;

        /// <summary>
        /// Builds the output fields of the select list. Names occurring more than once are made
        /// unique by appending a sequence number.
        /// </summary>
        /// <param name="owner">Owner of the columns.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="columns">Columns.</param>
        /// <returns>Structure produced.</returns>
        private static SqlColumnDefinitionCollection CreateFields(GlobalState owner, ExecutionOptions executionOptions, List<(int SourceOrdinal, DatabaseColumn Source, DatabaseColumn Value, bool MayBeHandedDown, string OriginPath)> columns)
        {
            // Each output field is a clone of the selected value. It keeps its full name when
            // MayBeHandedDown is set, otherwise its most unqualified name. Its own SourceAlias is
            // kept, and SourcePath is set from OriginPath.
            List<DatabaseColumn> selectFields = columns
                .Select(c =>
                        {
                            var cc = c.Value.Clone(owner, executionOptions);

                            cc.SetName(
                                owner, executionOptions,
                                c.MayBeHandedDown ? c.Value.Name : c.Value.MostUnqualifiedName,
                                cc.SourceAlias);

                            cc.SourcePath = c.OriginPath;

                            return cc;
                        })
                .ToList();

            // Grouping uses the same comparer as the output-name map, so names that differ only in
            // ways the comparer ignores count as duplicates.
            var selectFieldsGroupedByName = selectFields
                .GroupBy(q => q.Name, SqlUtility.ColumnNameComparer)
                .ToList();

            IEnumerable<DatabaseColumn> selectFieldsWithoutDuplicates;

            // When no name repeats, every field is cloned once more, and its position in the list
            // is passed to the clone.
            if (selectFieldsGroupedByName.All(r => r.Count() == 1))
            {
                selectFieldsWithoutDuplicates = selectFields
                    .Select((s, t) => s.Clone(owner, executionOptions, t));
            }
            else
            {
                // Groups keep list order, so the first field of each name keeps it and later ones
                // get 1, 2 and so on; for example, three fields named id become id, id1 and id2.
                // The renaming changes the clones in selectFields in place.
                foreach (var w in selectFieldsGroupedByName.Where(u => u.Count() > 1))
                {
                    int occurrenceCounter = 1;

                    foreach (var x in w.Skip(1))
                    {
                        x.SetName(owner, executionOptions, $"{x.Name}{occurrenceCounter++}", x.SourceAlias);
                    }
                }

                // In this branch the fields are not cloned again. A field without a LabelSingular
                // gets one from its name with dots replaced by underscores; for example, t.id1
                // becomes t_id1.
                selectFieldsWithoutDuplicates = selectFields
                    .Select((z, aa) =>
                            {
                                var c = z;

                                c.LabelSingular = !string.IsNullOrEmpty(c.LabelSingular) ? c.LabelSingular : c.Name.Replace(".", "_");

                                return c;
                            })
                    .ToList();
            }

            var result = new SqlColumnDefinitionCollection(owner, executionOptions, selectFieldsWithoutDuplicates);

            return result;
        }

        /// <summary>
        /// Enumerates the source chosen by ResolveReadThrough and either hands its rows on or
        /// copies the selected ordinals into pooled rows, tracking totals for the execution step.
        /// </summary>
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
            ISparseArray sourceTriggerRow
        )
        {
            int selectedColumnCount = _columnSpecificationInformation.Count;

            // The step is made current so that steps opened by the source are placed under it.
            var projectStep = new SqlExecutionStep(
                owner, executionOptions,
                parentStep,
                "Select columns",
                $"{selectedColumnCount:N0} columns",
                Alias,
                null,
                null,
                DateTime.UtcNow,
                null,
                null,
                null,
                null,
                null,
                SqlExecutionStepKind.Projection);

            CurrentStep = projectStep;

            long rowsReadTotal = 0;
            long rowsReturnedTotal = 0;

            var rowsOfInputPool = new StepByteCounter(projectStep);
            var rowsOfOutputPool = new StepByteCounter(projectStep);

            // Field counts start from the schemas and fall back to the first row's Capacity when a
            // schema reports zero fields.
            int fieldsReadPerRowOfInput = 0;
            int fieldsReadPerRowOfOutput = 0;

            // The tracing activity is ended in the finally block.
            var spanSelect = executionOptions.StartActivityLocked(owner, "Select columns", "universalsql", null, null, "itgensql681");

            try
            {
                // A missing source fails the enumeration instead of yielding no rows.
                if (ResultSetBeforeProjection == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgensql737", "Result set before projection is missing.");
                }

                // The setup is resolved at enumeration time so that a changed disable setting
                // takes effect on the next run.
                var readThrough = ResolveReadThrough(ResultSetBeforeProjection);

                FirehoseResultSet sourceResultSet = readThrough.SourceResultSet;
                int[] selectedOrdinals = readThrough.SelectedOrdinals;

                // Reading through a deeper result set is counted on this step.
                if (readThrough.ReadsThroughToSource)
                {
                    LayerSkipControl.CountProjectionReadThrough(projectStep);
                }

                fieldsReadPerRowOfInput = sourceResultSet.FieldCount;
                fieldsReadPerRowOfOutput = FieldCount;

                // The same array objects are yielded here, so they are not returned to the pool by
                // this list; the consumer receives them as they are.
                if (readThrough.PassesRowsThrough)
                {
                    //
                    // The selected columns are the source columns in their order; hand the rows on.
                    //
                    await foreach (var ls in sourceResultSet.GetDataEnumerator(
                                                        owner,
                                                        executionOptions,
                                                        queryStatePerExecution,
                                                        projectStep,
                                                        sparseArrayPool,
                                                        outerRow,
                                                        pSqlVariableRow,
                                                        oldNewTriggerFields,
                                                        oldTriggerRow,
                                                        newTriggerRow,
                                                        sourceTriggerFields,
                                                        sourceTriggerRow
                                                    ).WithCancellation(executionOptions.CancellationToken)
                                                    .ConfigureAwait(false))
                    {
                        rowsReadTotal++;

                        // The byte length measured for the input row is reused for the output
                        // counter, because the output row is the same object.
                        long lengthOfRowsOfSource = rowsOfInputPool.Add(owner, executionOptions, ls);

                        if (fieldsReadPerRowOfInput == 0)
                        {
                            fieldsReadPerRowOfInput = ls.Capacity;
                        }

                        rowsReturnedTotal++;
                        rowsOfOutputPool.Add(owner, executionOptions, ls, lengthOfRowsOfSource);

                        if (fieldsReadPerRowOfOutput == 0)
                        {
                            fieldsReadPerRowOfOutput = ls.Capacity;
                        }

                        yield return ls;
                    }
                }
                else
                {
                    // Copy path, used whenever the ordinals are not exactly the source's columns
                    // in order or pass-through is not allowed.
                    await foreach (var ls in sourceResultSet.GetDataEnumerator(
                                                        owner,
                                                        executionOptions,
                                                        queryStatePerExecution,
                                                        projectStep,
                                                        sparseArrayPool,
                                                        outerRow,
                                                        pSqlVariableRow,
                                                        oldNewTriggerFields,
                                                        oldTriggerRow,
                                                        newTriggerRow,
                                                        sourceTriggerFields,
                                                        sourceTriggerRow
                                                    ).WithCancellation(executionOptions.CancellationToken)
                                                    .ConfigureAwait(false))
                    {
                        rowsReadTotal++;

                        if (fieldsReadPerRowOfInput == 0)
                        {
                            fieldsReadPerRowOfInput = ls.Capacity;
                        }

                        // The pooled row is sized to the selected column count. For example,
                        // ordinals [2, 0] over a source row (a, b, c) give (c, a).
                        ISparseArray outgoing = SparseArray.CreateWithPooling(owner, executionOptions, selectedColumnCount, selectedColumnCount, sparseArrayPool);

                        for (int i = 0; i < selectedColumnCount; i++)
                        {
                            outgoing[i] = ls[selectedOrdinals[i]];
                        }

                        rowsReturnedTotal++;

                        if (fieldsReadPerRowOfOutput == 0)
                        {
                            fieldsReadPerRowOfOutput = outgoing.Capacity;
                        }

                        yield return outgoing;

                        //
                        // The source row is no longer needed once the projected row has been handed on.
                        //
                        sparseArrayPool?.Return(owner, executionOptions, ls);
                    }
                }
            }
            finally
            {
                // The finally block runs on completion, on an exception, or when the consumer
                // disposes the enumerator early, so the step and the activity are ended in each
                // case.
                spanSelect?.SetLabel("quantity", rowsReturnedTotal);

                executionOptions.EndActivitySpanLocked(owner, spanSelect);

                projectStep.End(
                    owner, executionOptions,
                    rowsReadTotal,
                    rowsReturnedTotal,
                    fieldsReadPerRowOfInput,
                    fieldsReadPerRowOfOutput,
                    rowsOfInputPool.Bytes,
                    rowsOfOutputPool.Bytes
                );
            }
        }

        /// <summary>
        /// Internal iterator that returns per row the row before and the row after the select list.
        /// </summary>
        /// <param name="owner">Owner of the execution.</param>
        /// <param name="executionOptions">Options for execution.</param>
        /// <param name="queryStatePerExecution">State per execution, e.g. exchanges per execution.</param>
        /// <param name="parentStep">Logging step to place messages under.</param>
        /// <returns>Rows before and after projection.</returns>
        internal async IAsyncEnumerable<CombinedData> GetIProviderManagerDetailStatementEnumerables(
                GlobalState owner, ExecutionOptions executionOptions,
                IQueryStatePerExecution queryStatePerExecution,
                SqlExecutionStep parentStep,
                SparseArrayPool sparseArrayPool,
                ISparseArray outerRow,
                ISparseArray pSqlVariableRow,
                SqlColumnDefinitionCollection oldNewTriggerFields,
                ISparseArray oldTriggerRow,
                ISparseArray newTriggerRow,
                SqlColumnDefinitionCollection sourceTriggerFields,
                ISparseArray sourceTriggerRow)
        {
            // This enumerator ignores read-through and always reads ResultSetBeforeProjection with
            // each column's SourceOrdinal. Input rows are not returned to the pool because they go
            // out inside CombinedData.
            int numberOfSelectListValues = _columnSpecificationInformation.Count;

            var projectStep = new SqlExecutionStep(
                owner,
                executionOptions,
                parentStep,
                "Select columns combined",
                $"{numberOfSelectListValues:N0} columns",
                Alias,
                null,
                null,
                DateTime.UtcNow,
                null,
                null,
                null,
                null,
                null,
                SqlExecutionStepKind.Projection);

            // The step is made current so that steps opened by the source are placed under it.
            CurrentStep = projectStep;

            long numberOfRowsRead = 0;
            long numberOfRowsReturned = 0;

            var stepByteCounterForInput = new StepByteCounter(projectStep);
            var stepByteCounterForOutput = new StepByteCounter(projectStep);

            int numberOfFieldsPerRowInput = 0;
            int numberOfFieldsPerRowOutput = 0;

            try
            {
                // A missing source fails the enumeration instead of yielding no rows.
                if (ResultSetBeforeProjection == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgensql738", "Result set before projection is missing.");
                }

                numberOfFieldsPerRowInput = ResultSetBeforeProjection.FieldCount;
                numberOfFieldsPerRowOutput = FieldCount;

                await foreach (var rowOfInput in ResultSetBeforeProjection.GetDataEnumerator(
                                                    owner,
                                                    executionOptions,
                                                    queryStatePerExecution,
                                                    projectStep,
                                                    sparseArrayPool,
                                                    outerRow,
                                                    pSqlVariableRow,
                                                    oldNewTriggerFields,
                                                    oldTriggerRow,
                                                    newTriggerRow,
                                                    sourceTriggerFields,
                                                    sourceTriggerRow
                                                ).WithCancellation(executionOptions.CancellationToken)
                                                .ConfigureAwait(false))
                    {
                        numberOfRowsRead++;

                        // The measured length of the input row is reused below for the output
                        // counter, which counts the input row again instead of the projected one.
                        long numberOfRowsOfInput = stepByteCounterForInput.Add(owner, executionOptions, rowOfInput);

                        if (numberOfFieldsPerRowInput == 0)
                        {
                            numberOfFieldsPerRowInput = rowOfInput.Capacity;
                        }

                        // A pooled row sized to the select list receives the selected values in
                        // output order, by the same ordinal mapping as the copy path.
                        ISparseArray rowOfCombinedData = SparseArray.CreateWithPooling(owner, executionOptions, numberOfSelectListValues, numberOfSelectListValues, sparseArrayPool);

                        for (int i = 0; i < numberOfSelectListValues; i++)
                        {
                            rowOfCombinedData[i] = rowOfInput[_columnSpecificationInformation[i].SourceOrdinal];
                        }

                        numberOfRowsReturned++;
                        stepByteCounterForOutput.Add(owner, executionOptions, rowOfInput, numberOfRowsOfInput);

                        if (numberOfFieldsPerRowOutput == 0)
                        {
                            numberOfFieldsPerRowOutput = rowOfCombinedData.Capacity;
                        }

                        yield return new CombinedData(rowOfInput, rowOfCombinedData);
                    }
            }
            finally
            {
                // Unlike Iterator, no tracing activity is started here; only the step is ended
                // with the totals.
                projectStep.End(
                    owner, executionOptions,
                    numberOfRowsRead,
                    numberOfRowsReturned,
                    numberOfFieldsPerRowInput,
                    numberOfFieldsPerRowOutput,
                    stepByteCounterForInput.Bytes,
                    stepByteCounterForOutput.Bytes
                );
            }
        }

        /// <summary>
        /// Pairs a row from before the select list with the projected row built from it.
        /// </summary>
        internal class CombinedData
        {
            public CombinedData(ISparseArray preSelect, ISparseArray postSelect)
            {
                PreSelect = preSelect;
                PostSelect = postSelect;
            }

            public ISparseArray PostSelect { get; set; }

            public ISparseArray PreSelect { get; set; }
        }

        /// <summary>
        /// Holds the outcome of one read-through choice: the result set to read, the ordinals into
        /// its rows, whether rows may be handed on unchanged, and the setting it was built under.
        /// </summary>
        private sealed class ReadThroughSetup
        {
            public ReadThroughSetup(FirehoseResultSet sourceResultSet, int[] selectedOrdinals, bool readsThroughToSource, bool disableReadThroughProjection, bool mayPassRowsThrough)
            {
                SourceResultSet = sourceResultSet;
                SelectedOrdinals = selectedOrdinals;
                ReadsThroughToSource = readsThroughToSource;
                DisableReadThroughProjection = disableReadThroughProjection;

                // Rows pass through only when this is allowed, the ordinals cover every source
                // field, and each ordinal equals its position. For example, a three-field source
                // with [0, 1, 2] passes through, while [0, 2, 1] or [0, 1] are copied.
                bool passesRowsThrough = mayPassRowsThrough && selectedOrdinals.Length == sourceResultSet.FieldCount;

                for (int i = 0; passesRowsThrough && i < selectedOrdinals.Length; i++)
                {
                    passesRowsThrough = selectedOrdinals[i] == i;
                }

                PassesRowsThrough = passesRowsThrough;
            }

            public FirehoseResultSet SourceResultSet { get; }

            public int[] SelectedOrdinals { get; }

            /// <summary>
            /// True only when the ordinals point into a deeper result set found through a
            /// ProjectionIterator.
            /// </summary>
            public bool ReadsThroughToSource { get; }

            /// <summary>
            /// The selected ordinals are all columns of the source in their order, so the source
            /// rows are handed on unchanged.
            /// </summary>
            public bool PassesRowsThrough { get; }

            /// <summary>
            /// The disable setting at creation time, which ResolveReadThrough compares to decide
            /// whether this setup is still valid.
            /// </summary>
            public bool DisableReadThroughProjection { get; }
        }
    }
}
