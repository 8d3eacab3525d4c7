/*
 * Synchronizes a target table (the right side) with a source (the left side) by reading both sides
 * in full, matching rows on the identified-by columns, then inserting or updating target rows.
 * Four units share one control block in a parallel unit pool: two read the sides into the shared
 * `left` and `right` holders, one sets up a work queue processor with two bounded channels, and
 * one orchestrates. The orchestrator waits until both reads are done, indexes right rows by
 * identifying key, then walks every left row to decide between insert, update or nothing. Before,
 * instead-of and after trigger projections wrap each action. Updates run at once through the right
 * connection, while inserts are gathered and written afterwards as commands into the queue
 * channels.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading.Channels;

namespace Draritix.Sql.V1;

using Basics;
using Data;

internal partial class SynchronizeStatementTree : StatementTree<DraritixSQL.SynchronizeStatementContext>
, IPSqlExecutionHost {

    /// <summary>
    /// Executes the synchronize statement: reads source and target, orchestrates inserts and updates.
    /// </summary>
    /// <param name="owner">Owner for error handling and debug output.</param>
    /// <param name="executionOptions">Vendor-independent execution options.</param>
    /// <param name="queryStatePerExecution">State that survives the query.</param>
    /// <param name="sqlExecutionStep">Pre-execution step-level information or null.</param>
    internal void ExecuteSynchronize(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IQueryStatePerExecution queryStatePerExecution,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection _oldNewTriggerFields,
        ISparseArray _oldTriggerRow,
        ISparseArray _newTriggerRow,
        SqlColumnDefinitionCollection _sourceTriggerFields,
        ISparseArray _sourceTriggerRow) {

        // The target is the first relevant child of the first from-target under the identification
        // clause; the cast throws if that child is not a qualified table function tree.
        var target = (FromTargetTree.FromTableFunctionQualifiedTree)
            identificationSource!.FindFirstDescendant<DraritixSQL.FromTargetContext>()!.V1()
            .ChildrenRelevant[0].V1();

        // The source is resolved the same way from the sync source clause and becomes the left
        // side of the comparison.
        var source = (FromTargetTree.FromTableFunctionQualifiedTree)
            syncSource!.FindFirstDescendant<DraritixSQL.FromTargetContext>()!.V1()
            .ChildrenRelevant[0].V1();

        // From here on "left" means the source and "right" means the target; all matching runs
        // from left to right.
        var leftObjectDefinition  = (ObjectDefinition)source.SourceDefinition!;
        var rightObjectDefinition = (ObjectDefinition)target.SourceDefinition!;

        // Both column collections are used again later for lookups by name and by position, so
        // their ordering matters to every index in this method.
        var leftFields  = leftObjectDefinition.SqlColumnDefinitionCollection;
        var rightFields = rightObjectDefinition.SqlColumnDefinitionCollection;

        // Row nr / Weight ignore.
        var matchingFieldsLeftToRight = leftFields
            .Where(f => !f.IsAliasedPseudoColumn
                        && 
                        f.Kind != ColumnKind.DataModificationVirtual
                        && 
                        f.Kind != ColumnKind.DataModificationStatementParameter
                        && 
                        f.Kind != ColumnKind.SynchronizeIndicator)
            .Select(lf => (lf, rightFields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, lf.Name,
                true)))
            .Select(fds => {
                // Each remaining left column must exist by name on the right side; a single
                // missing column aborts the whole statement before any data is read.
                if (fds.Item2 == null) {
                    throw new DraritixSystemException(owner, executionOptions, "itgensse249", "Missing field of the right side.");
                }

                // The tuple is rebuilt after the null check, so the right column in every later
                // tuple is non-null.
                return (fds.Item1, fds.Item2);
            })
            .Select((fds, idx) => (fds.Item1, fds.Item2, GetConverterForFields(owner, executionOptions, fds.Item1, fds.Item2), idx))
            .Select((tuple) => new KeyValuePair<int, (DatabaseColumn, DatabaseColumn, Func<object?, object?>, int)>(tuple.idx, tuple))
            .ToDictionary(tuple => tuple.Key, tuple => tuple.Value);

        // Built with the same filter and the same name lookup as the left-to-right map, but each
        // tuple holds the right column first and a converter made for the right-to-left direction.
        // Keys are again 0, 1, 2… over the filtered left columns. For example, left columns [id,
        // indicator, name], where indicator is a SynchronizeIndicator, give keys 0 for id and 1
        // for name.
        var matchingFieldsRightToLeft = leftFields
            .Where(f => !f.IsAliasedPseudoColumn
                        && 
                        f.Kind != ColumnKind.DataModificationVirtual
                        && 
                        f.Kind != ColumnKind.DataModificationStatementParameter
                        && 
                        f.Kind != ColumnKind.SynchronizeIndicator)
            .Select(lf => (lf, rightFields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, lf.Name, true)))
            .Select(fds => {
                // A separate error code from the left-to-right check, but the same rule: every
                // filtered left column needs a right column of the same name.
                if (fds.Item2 == null) {
                    throw new DraritixSystemException(owner, executionOptions, "itgensse250", "Missing field of the right side.");
                }

                return (fds.Item1, fds.Item2);
            })
            .Select((fds, idx) => (fds.Item2, fds.Item1, GetConverterForFields(owner, executionOptions, fds.Item2, fds.Item1), idx))
            .Select((tuple) => new KeyValuePair<int, (DatabaseColumn, DatabaseColumn, Func<object?, object?>, int)>(tuple.idx, tuple))
            .ToDictionary(tuple => tuple.Key, tuple => tuple.Value);

        // The target must declare identifying columns; a null or empty set leads to the validation
        // error below.
        var identifyingColumnDefinitionsRightTarget = rightObjectDefinition.IdentifyingSqlColumnDefinitions;

        if (identifyingColumnDefinitionsRightTarget == null || identifyingColumnDefinitionsRightTarget.Length == 0) {
            throw new ValidationException(owner, executionOptions, "itgensql186",
                StringifyFormat.FormatSafe(
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
                        "fenladex_sql_sql186_user_message_par1"),
                    rightObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                ),
                StringifyFormat.FormatSafe(
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql186_hint_par1"),
                    rightObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                ));
        }

        // The row-id column of each side, or null when there is none. Row-id columns are left out
        // of the field comparison and are never written on update or insert.
        var primaryKeyColumnRightTarget = rightObjectDefinition.SqlColumnDefinitionCollection.Get(owner, executionOptions)
            .FirstOrDefault(c => c.Kind == ColumnKind.RowId);
        var primaryKeyColumnLeftTarget = leftObjectDefinition.SqlColumnDefinitionCollection.Get(owner, executionOptions)
            .FirstOrDefault(c => c.Kind == ColumnKind.RowId);

        // Run in different threads to have a different state and their utilization (in)visible.
        var leftProvider = ((ObjectDefinition)leftObjectDefinition).GetObtaRelConnection(owner, executionOptions,
                               queryStatePerExecution,
                               sqlExecutionStep?.StepTag
                           )
                           ?? throw new ValidationException(owner, executionOptions, "itgensql188",
                               StringifyFormat.FormatSafe(
                                   Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
                                       "fenladex_sql_sql188_user_message_par1"),
                                   ((ObjectDefinition)leftObjectDefinition).GetFullQualifiedName(owner, executionOptions,
                                       sqlExecutionStep)
                               ),
                               StringifyFormat.FormatSafe(
                                   Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
                                       "fenladex_sql_sql188_hint_par1")));

        // Only the target connection is used later, for updates and inserts; if it cannot be
        // obtained, a validation error names the target.
        var rightProvider = ((ObjectDefinition)rightObjectDefinition).GetObtaRelConnection(owner, executionOptions,
                                queryStatePerExecution,
                                sqlExecutionStep?.StepTag
                            )
                            ?? throw new ValidationException(owner, executionOptions, "itgensql192",
                                StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
                                        "fenladex_sql_sql192_user_message_par1"),
                                    ((ObjectDefinition)rightObjectDefinition).GetFullQualifiedName(owner,
                                        executionOptions, sqlExecutionStep)
                                ),
                                StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
                                        "fenladex_sql_sql192_hint_par1")));

        // The qualified names are computed once here, because the trace texts, timer names and the
        // update and insert command texts all reuse them.
        var rightFullQualifiedName = rightObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
        var leftFullQualifiedName  = leftObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

        // Each trigger projection is built only when its identification node exists; otherwise it
        // stays null and its variable count falls back to 0.
        var insteadOfInsertOnRightProjection = identificationInsteadOfInsertOnRight
            ?.FindFirstDescendant<DraritixSQL.TriggerBodyContext>()?.V1()
            ?.FindFirstDescendant<DraritixSQL.SelectProjectionContext>()?.V1<SelectProjectionTree>()?.Build();
        var insteadOfInsertOnRightVariableCount = insteadOfInsertOnRightProjection?.CalculateMaxNumberOfVariables() ?? 0;

        var beforeInsertOnRightProjection = identificationBeforeInsertOnRight
            ?.FindFirstDescendant<DraritixSQL.TriggerBodyContext>()?.V1()
            ?.FindFirstDescendant<DraritixSQL.SelectProjectionContext>()?.V1<SelectProjectionTree>()?.Build();
        var beforeInsertOnRightVariableCount = beforeInsertOnRightProjection?.CalculateMaxNumberOfVariables() ?? 0;

        // From here on the lookups use `!` after the first `?.`, so once the trigger
        // identification exists, its trigger body and select projection must exist as well.
        var insteadOfUpdateOnRightProjection = identificationInsteadOfUpdateOnRight
            ?.FindFirstDescendant<DraritixSQL.TriggerBodyContext>()!.V1()
            .FindFirstDescendant<DraritixSQL.SelectProjectionContext>()!.V1<SelectProjectionTree>()!.Build();
        var insteadOfUpdateOnRightVariableCount = insteadOfUpdateOnRightProjection?.CalculateMaxNumberOfVariables() ?? 0;

        var beforeUpdateOnRightProjection = identificationBeforeUpdateOnRight
            ?.FindFirstDescendant<DraritixSQL.TriggerBodyContext>()!.V1()
            .FindFirstDescendant<DraritixSQL.SelectProjectionContext>()!.V1<SelectProjectionTree>()!.Build();
        var beforeUpdateOnRightVariableCount = beforeUpdateOnRightProjection?.CalculateMaxNumberOfVariables() ?? 0;

        var afterUpdateOnRightProjection = identificationAfterUpdateOnRight
            ?.FindFirstDescendant<DraritixSQL.TriggerBodyContext>()!.V1()
            .FindFirstDescendant<DraritixSQL.SelectProjectionContext>()!.V1<SelectProjectionTree>()!.Build();
        var afterUpdateOnRightVariableCount = afterUpdateOnRightProjection?.CalculateMaxNumberOfVariables() ?? 0;

        var afterInsertOnRightProjection = identificationAfterInsertOnRight
            ?.FindFirstDescendant<DraritixSQL.TriggerBodyContext>()!.V1()
            .FindFirstDescendant<DraritixSQL.SelectProjectionContext>()!.V1<SelectProjectionTree>()!.Build();
        var afterInsertOnRightVariableCount = afterInsertOnRightProjection?.CalculateMaxNumberOfVariables() ?? 0;

        // Field accessors keyed by column name: the update path writes values through the left
        // accessors and the insert path through the right ones.
        var entityFieldsForLeftTarget = ((ObjectDefinition)leftObjectDefinition).GetDynamicEntityFieldDictionary(owner, executionOptions, null)!;
        var entityFieldsForRightTarget = ((ObjectDefinition)rightObjectDefinition).GetDynamicEntityFieldDictionary(owner, executionOptions, null)!;

        // Whether updates and inserts may happen at all depends only on whether this statement
        // defines a column named allow_update or allow_insert.
        var allowInsert = GetSqlColumnDefinitionByColumnNameUnsafe("allow_insert") != null;
        var allowUpdate = GetSqlColumnDefinitionByColumnNameUnsafe("allow_update") != null;

        var identifiedByColumnsNames = identifiedByColumns.Select(c => c.FullName).ToArray();

        // A position for each identified-by name in the left columns; for example, identified by
        // (id, code) over left columns [id, name, code] gives [0, 2].
        var identifyingColumnsLeftSide = identifiedByColumnsNames
            .Select(n => leftFields.GetPositionByColumnNameSafe(owner, executionOptions, n))
            .ToArray();

        // A negative position means the name was not found; the error lists every identified-by
        // name that has no left column.
        if (identifyingColumnsLeftSide.Any(idx => idx < 0)) {
            throw new ValidationException(owner, executionOptions, "itgensql197",
                StringifyFormat.FormatSafe(
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
                        "fenladex_sql_sql197_user_message_par1")),
                StringifyFormat.FormatSafe(
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
                        "fenladex_sql_sql197_hint_par1"),
                    StringifyFormat.JoinNull(", ", identifiedByColumnsNames
                        .Where(f => leftFields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, f, true) == null))));
        }

        // The same resolution against the target columns; these positions build the index keys of
        // the right rows and appear in duplicate-key messages.
        var identifyingColumnsRightSide = identifiedByColumnsNames
            .Select(n => rightFields.GetPositionByColumnNameSafe(owner, executionOptions, n))
            .ToArray();

        if (identifyingColumnsRightSide.Any(idx => idx < 0)) {
            throw new ValidationException(owner, executionOptions, "itgensql198",
                StringifyFormat.FormatSafe(
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
                        "fenladex_sql_sql198_user_message_par1"), rightObjectDefinition.Name),
                StringifyFormat.FormatSafe(
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
                        "fenladex_sql_sql198_hint_par1"),
                    StringifyFormat.JoinNull(", ", identifiedByColumnsNames
                        .Where(f => rightFields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, f, true) == null))));
        }

        // Builds the error raised when two target rows have the same identifying key; the message
        // joins that row's identifying values, and the first argument is not used.
        Func<object?, (ISparseArray Row, object? Key), Exception> createDuplicateKeyException = (k, r) =>
            new ValidationException(owner, executionOptions, "itgensql263",
                StringifyFormat.FormatSafe(
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
                        "fenladex_sql_sql263_user_message_par2"),
                    rightObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                    ExpressionUtility.CombineColumnValues(r.Row, identifyingColumnsRightSide, ", ")),
                StringifyFormat.FormatSafe(
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
                        "fenladex_sql_sql263_hint_par1"),
                    StringifyFormat.JoinNull(", ", identifiedByColumns.Select(ic => ic.FullName))),
                null,
                rightObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

        // Shared by the queue unit, which assigns it, and the orchestrator, which writes commands
        // into it; it has to be assigned before the orchestrator queues its inserts.
        PSqlWorkQueueProcessor? queueProcessorLimiter = null;
        // Cancelled only when setting up or processing the queue fails, so the processor stops
        // along with its tasks.
        CancellationTokenSource queueProcessorCancellationTokenSource = new CancellationTokenSource();

        // Reads one side completely into memory and stores the rows and the elapsed time on the
        // given holder; the orchestrator only goes ahead when the right holder has both set.
        void SideRead(SyncSideRead side, GlobalState unitOwner, ExecutionOptions unitExecutionOptions,
            SqlExecutionStep? unitSqlExecutionStep, PSqlParallelWorkerContext workerContext,
            PSqlParallelUnitPoolControl control) {
            var start = Stopwatch.GetTimestamp();

            // Do not use AsParallel on the enumarator as it combines subconnections; we run this within a thread.
            side.Rows = side.Source
                .GetDataEnumerator(unitOwner, unitExecutionOptions, queryStatePerExecution, unitSqlExecutionStep,
                    sparseArrayPool, pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow,
                    _sourceTriggerFields, _sourceTriggerRow)!
                .ToEnumerable(unitExecutionOptions.CancellationToken)
                .ToArray();

            // The measurement starts before the enumerator is created, so it covers both the setup
            // and the reading of all rows.
            side.ElapsedMs = ElapsedMs(start);
        }

        // All four units below take part in this pool and share the one control block created
        // next.
        var parallelUnitPool = new PSqlParallelUnitPool(1 + 2);

        // The orchestrator synchronizes on this block's countdown event, and the method waits on
        // it once more at the end.
        var sideBudgetsControl = parallelUnitPool.CreateControlBlock();

        parallelUnitPool.CreationOfPSqlUnitFactoryForExecuteWhile(
            this,
            "left",
            sideBudgetsControl,
            owner,
            executionOptions,
            sqlExecutionStep!,
            () => {
                // The first two callbacks of each unit do nothing and complete at once; all the
                // work is done by the last callback.
                return ValueTask.CompletedTask;
            },
            () => {
                return ValueTask.CompletedTask;
            },
            null,
            (_, unitOwner, unitExecutionOptions, unitSqlExecutionStep, workerContext, control) => {
                // Fills the shared left holder; the `!` means the holder must already exist when
                // the unit runs.
                SideRead(left!, unitOwner, unitExecutionOptions, unitSqlExecutionStep, workerContext, control);

                return ValueTask.CompletedTask;
            }
        ).Start();

        parallelUnitPool.CreationOfPSqlUnitFactoryForExecuteWhile(
            this,
            "right",
            sideBudgetsControl,
            owner,
            executionOptions,
            sqlExecutionStep!,
            () => {
                return ValueTask.CompletedTask;
            },
            () => {
                return ValueTask.CompletedTask;
            },
            null,
            (_, unitOwner, unitExecutionOptions, unitSqlExecutionStep, workerContext, control) => {
                // Fills the shared right holder, which the orchestrator indexes first.
                SideRead(right, unitOwner, unitExecutionOptions, unitSqlExecutionStep, workerContext, control);

                return ValueTask.CompletedTask;
            }
        ).Start();

        parallelUnitPool.CreationOfPSqlUnitFactoryForExecuteWhile(
            this,
            "queue",
            sideBudgetsControl,
            owner,
            executionOptions,
            sqlExecutionStep!,
            () => {
                return ValueTask.CompletedTask;
            },
            () => {
                return ValueTask.CompletedTask;
            },
            null,
            (_, unitOwner, unitExecutionOptions, unitSqlExecutionStep, workerContext, control) => {
                try {
                    // Created inside the unit, so it exists only after this unit has started.
                    queueProcessorLimiter = new PSqlWorkQueueProcessor();

                    // Two bounded channels, each holding up to 15 commands and set to wait when
                    // full; channel 0 carries the flush command and channel 1 carries the insert
                    // commands.
                    var queues =
                        new[] {
                            queueProcessorLimiter.CreateBoundedChannel<PSqlStatementCommand>(15,
                                BoundedChannelFullMode.Wait, true, true),
                            queueProcessorLimiter.CreateBoundedChannel<PSqlStatementCommand>(15,
                                BoundedChannelFullMode.Wait, true, true)
                        };

                    // One task over both channels with a maximum parallelism of 1.
                    var tasks = new[]
                    {
                        queueProcessorLimiter.CreateTaskForMaxParallel(
                            queues,
                            1,
                            (_, cancellationToken) => {
                                return ValueTask.CompletedTask;
                            })
                    };

                    // The unit finishes when processing finishes, and processing is bound to the
                    // shared cancellation token.
                    return queueProcessorLimiter.Process(tasks, 20, queueProcessorCancellationTokenSource.Token);
                }
                catch (Exception eUser) {
                    // The failure is traced with both table names before the token is cancelled
                    // and the exception is rethrown to the pool.
                    executionOptions.Trace("sql",
                        $"Processing queue inserts of sync from {leftFullQualifiedName} to {rightFullQualifiedName} failed.", owner,
                        eUser);

                    // Cancel tasks.
                    queueProcessorCancellationTokenSource.Cancel();

                    throw;
                }
            }
        ).Start();

        parallelUnitPool.CreationOfPSqlUnitFactoryForExecuteWhile(
            this,
            "orchestrate",
            sideBudgetsControl,
            owner,
            executionOptions,
            sqlExecutionStep!,
            () => {
                return ValueTask.CompletedTask;
            },
            () => {
                return ValueTask.CompletedTask;
            },
            null,
            (_, unitOwner, unitExecutionOptions, _, _, _) => {
                // The timer is disposed at the end of the orchestrator callback, so it covers
                // indexing, matching, updates and queuing.
                using var changeStepTimer = unitOwner.GetDefaultDebugStandardTimer($"SyncFrom_{leftFullQualifiedName}_To_{rightFullQualifiedName}_Step2_ResolveRowState");

                {
                    // Signals this unit's own share of the countdown and then blocks until the
                    // remaining signals arrive, after which both side holders can be read.
                    sideBudgetsControl.ActiveCountdownEvent!.Signal(1);

                    // Wait until both sides are read.
                    sideBudgetsControl.ActiveCountdownEvent.Wait();

                    // First so that we can already index the first side.
                    IEnumerator<SyncSideRead?> sideEnumerator = new[] { right, left }.AsEnumerable().GetEnumerator()!;

                    // Returns the sides in the order right and then left, and null once both have
                    // been returned.
                    SyncSideRead? GetNextSyncSideRead() {
                        if (!sideEnumerator.MoveNext()) {
                            return null;
                        }

                        return sideEnumerator.Current;
                    }

                    // Nothing is matched or queued unless the right side has both its rows and its
                    // elapsed time set.
                    if (right is { Rows: not null, ElapsedMs: not null }) {
                        // The orchestrator gets a subordinate owner and its own execution options,
                        // which are used for target-field lookups, row buffers and provider calls.
                        var orchestratorOwner        = unitOwner.CreateSubordinate($"{this.GetType().Name} (Orchestrator)");
                        var orchestratorExecutionOptions = new ExecutionOptions(orchestratorOwner, unitExecutionOptions);

                        // These are the column collections of the data-modification targets behind
                        // each side's source, and they are used to resolve the identified-by
                        // columns as target fields.
                        var leftObjectDefinitionFields  = left.Source.QueryableDataModificationTargetDefinition.SqlColumnDefinitionCollection;
                        var rightObjectDefinitionFields = right.Source.QueryableDataModificationTargetDefinition.SqlColumnDefinitionCollection;

                        // The two arrays are parallel: entry i on each side is the identified-by
                        // column i, which lets the update copy left key values onto right key
                        // names by index.
                        var identifiedByColumnsLeftTarget = identifiedByColumns
                            .Select(c => leftObjectDefinitionFields.GetDatabaseColumnDefinitionByColumnNameSafe(orchestratorOwner, orchestratorExecutionOptions, c.FullName, true))
                            .ToArray();
                        var identifiedByColumnsRightTarget = identifiedByColumns
                            .Select(c => rightObjectDefinitionFields.GetDatabaseColumnDefinitionByColumnNameSafe(orchestratorOwner, orchestratorExecutionOptions, c.FullName, true))
                            .ToArray();

                        // Inserts are only collected during the row loop and are turned into queue
                        // commands after every left row has been matched.
                        var rowsToInsert =
                            new List<(ISparseArray RowOfRight,
                                ISparseArray RowOfLeft, ISparseArray RowOfTarget)>();

                        // Metadata for a single reusable row buffer shaped like the left target;
                        // it is disposed when the orchestrator callback returns.
                        using var meta1 = AbstractPSqlExecutableFromItemTable.BuildQueryStatePerExecutionMetaWithRow(
                            leftObjectDefinitionFields, orchestratorOwner, orchestratorExecutionOptions, null,
                            null, false);

                        // Reused for every left row: the values are copied into it, and the
                        // comparison, update and insert read from it instead of from the original
                        // row.
                        var row1 = new SparseArray(orchestratorOwner, orchestratorExecutionOptions, meta1);

                        // This pool is passed to every trigger projection reset and run, and it is
                        // reset after each insert.
                        var projectionStateOwner =
                            queryStatePerExecution.GetMeta()!.GetDescendantSparseArrayPool(this, queryStatePerExecution);

                        // Enumerator must be read from earlier entities; hence the side concept.
                        SyncSideRead? GetNextSide() {
                            // The loop always returns in its first pass, so this helper is the
                            // same as a single GetNextSyncSideRead call.
                            while (true) {
                                var newSide = GetNextSyncSideRead();

                                if (newSide == null) {
                                    return null;
                                }

                                return newSide;
                            }
                        }

                        // Index the right side on the identifying key.
                        var side = GetNextSide()!;

                        // The index is keyed by the combined identifying values of each right row,
                        // and the dictionary also accepts a null key.
                        var rightRowsIndexed = new NullAcceptingDictionary<object, SyncMatch>();

                        // Rows that fail the identifier check, which depends on
                        // ignoreNullsOnIdentifiedBy, are not indexed and so can never be matched
                        // by a left row.
                        foreach (var (rightRow, rightKey) in side.Rows!
                                     .Where(row => CheckRowHasValidIdentifier(owner, executionOptions, row, identifyingColumnsRightSide, ignoreNullsOnIdentifiedBy))
                                     .Select(row => (row, CreateIdentifyingKey(row, identifyingColumnsRightSide)))) {
                            // The first repeated key aborts the statement, which keeps one right
                            // row per key.
                            if (rightRowsIndexed.ExistingOrDefault(rightKey!) != null) {
                                throw createDuplicateKeyException(rightKey, (rightRow, rightKey));
                            }

                            rightRowsIndexed[rightKey!] = new SyncMatch(rightRow);
                        }

                        // The second side is the left (source) side, and every one of its rows is
                        // examined.
                        side = GetNextSide()!;

                        var counter = 0;

                        // Loop over all rows.
                        foreach (var row in side.Rows!) {
                            counter++;

                            // Resets the pool once per left row, so nothing taken from it during
                            // one row may be used in the next.
                            sparseArrayPool.ResetPool();

                            // Copies by position, so row1 holds the left row's values in its own
                            // column order; its offsets are recalculated afterwards.
                            for (var i = 0; i < row.Values.Count; i++) {
                                row1[i] = row[i];
                            }

                            row1.CalculateOffsets(orchestratorOwner, orchestratorExecutionOptions);

                            // Get the value for _oldTriggerRow when neccessary.
                            ISparseArray? rowOrderedByTargetFields = null;

                            // Resets to the full map on every row, so identifying columns removed
                            // for one row's update do not carry over to the next row.
                            var matchingFieldsLeftToRightMinExcluded = matchingFieldsLeftToRight;

                            // Right column names in either set get a null value in the update
                            // path; the sets are rebuilt from the execution options for each row.
                            var doNotUpdateFieldsHashSet = executionOptions.UpdateNoneFields?.ToHashSet();
                            var doNotForCompareUpdateFieldsHashSet = executionOptions.UpdateNoneCompareFields
                                ?.ToHashSet();

                            // Each trigger projection that exists is reset before every left row,
                            // so its state does not leak from one row to the next.
                            beforeUpdateOnRightProjection?.Reset(projectionStateOwner!);
                            insteadOfUpdateOnRightProjection?.Reset(projectionStateOwner!);
                            afterUpdateOnRightProjection?.Reset(projectionStateOwner!);

                            beforeInsertOnRightProjection?.Reset(projectionStateOwner!);
                            insteadOfInsertOnRightProjection?.Reset(projectionStateOwner!);
                            afterInsertOnRightProjection?.Reset(projectionStateOwner!);

                            // Lookup in the mapped right side.
                            SyncMatch? syncMatched = null;

                            // A row whose RowStateCode is 3 skips the lookup and is therefore
                            // handled as unmatched, which makes it an insert candidate.
                            if (row1.RowStateCode != 3) {
                                var indexableKeyToMatchWithRight = CreateIdentifyingKey(row, identifyingColumnsLeftSide);

                                syncMatched = rightRowsIndexed.ExistingOrDefault(indexableKeyToMatchWithRight!);
                            }

                            // With no match this is true. With a match, every mapped pair must
                            // agree after the left value goes through the pair's converter, though
                            // row-id columns always count as agreeing. Example: left (id=1,
                            // name="A") against right (id=1, name="B") gives false, so the row is
                            // updated.
                            var allFieldsMatch = syncMatched == null ||
                                                 matchingFieldsLeftToRightMinExcluded.Values.All(f =>
                                                     f.Item1.Equals(primaryKeyColumnLeftTarget) ||
                                                     f.Item2.Equals(primaryKeyColumnRightTarget) ||
                                                     Equals(f.Item3(row1[f.Item4]),
                                                         syncMatched.Row[rightFields.IndexOf(owner, executionOptions, f.Item2)]));

                            // An unmatched row is inserted, a matched row with differing fields is
                            // updated, and a matched row whose fields all agree is left alone.
                            var needsInsert  = syncMatched == null;

                            var needsUpdate  = syncMatched != null && !allFieldsMatch;

                            // Fire before DML trigger if requested.
                            if (beforeUpdateOnRightProjection != null &&
                                needsUpdate && allowUpdate) {
                                // Run this in the state of its own query DataReader?
                                sqlExecutionStep!.ProcessEnumerableSynchronous(projectionStateOwner!,
                                    beforeUpdateOnRightProjection!);
                            }

                            // An instead-of update trigger replaces the built-in update
                            // completely; the before and after triggers still fire around it.
                            if (insteadOfUpdateOnRightProjection != null &&
                                needsUpdate && allowUpdate) {
                                // Run this in the state of its own query DataReader?
                                sqlExecutionStep!.ProcessEnumerableSynchronous(projectionStateOwner!,
                                    insteadOfUpdateOnRightProjection!);
                            }
                            else {
                                if (needsUpdate && allowUpdate) {
                                    // An identified-by column that no mapped pair uses as its left
                                    // column causes the entry whose key equals its index i to be
                                    // dropped from this row's map.
                                    for (var i = 0; i < identifiedByColumnsLeftTarget.Length; i++) {
                                        var idCol = identifiedByColumnsLeftTarget[i];

                                        if (matchingFieldsLeftToRightMinExcluded.Values.All(f => f.Item1 != idCol)) {
                                            // Remove, so insert in a non-matching way again.

                                            matchingFieldsLeftToRightMinExcluded =
                                                matchingFieldsLeftToRightMinExcluded.Where(f =>
                                                        // ReSharper disable once AccessToModifiedClosure
                                                        f.Key != i)
                                                    .ToDictionary(t => t.Key, t => t.Value);
                                        }
                                    }

                                    // Each remaining pair copies the left row value into the left
                                    // target's field accessor, except for row-id and identifying
                                    // columns.
                                    foreach (var matchingFieldLeftToRight in matchingFieldsLeftToRightMinExcluded
                                                 .Values) {
                                        var colLeft  = matchingFieldLeftToRight.Item1;
                                        var colRight = matchingFieldLeftToRight.Item2;

                                        var idx   = matchingFieldLeftToRight.Item4;
                                        var value = row1[idx];

                                        if (colLeft.Equals(primaryKeyColumnLeftTarget) ||
                                            colRight.Equals(primaryKeyColumnRightTarget)) {
                                            // Key columns don't need to be updated as their value is read.
                                            // ReSharper disable once RedundantJumpStatement
                                            continue;
                                        }
                                        else {
                                            var colLeftValue = entityFieldsForLeftTarget.Invoke(colLeft.Name);

                                            // Identifying columns are not written, because they
                                            // only select which target row the update applies to.
                                            if (identifiedByColumnsLeftTarget.Any(idCol => colLeft.Name == idCol?.Name)) {
                                                // Optimization to prevent unnecessary update.
                                                // Also formats are different, so the update would not take place regardless.
                                                continue;
                                            }

                                            {
                                                // A non-string sequence value is reduced to its
                                                // first element, or to null when it is empty.
                                                if (value is not string && value is IEnumerable enumerable) {
                                                    value = enumerable.Cast<object?>().FirstOrDefault();
                                                }

                                                // A right column listed in UpdateNoneFields or
                                                // UpdateNoneCompareFields has its value set to null
                                                // before it is written to the accessor.
                                                if (doNotUpdateFieldsHashSet?.Contains(colRight.Name) ?? false) {
                                                    value = null;
                                                }

                                                if (doNotForCompareUpdateFieldsHashSet?.Contains(colRight.Name) ?? false) {
                                                    value = null;
                                                }

                                                colLeftValue.Value = value;
                                            }
                                        }
                                    }

                                    // Runs at once on the orchestrator thread instead of through
                                    // the queue, so updates happen before any insert command is
                                    // written.
                                    rightProvider!.Execute(
                                        $"update {rightFullQualifiedName}",
                                        r => {
                                            // The callback sets each right identifying column,
                                            // matched by index i, to the value held in the left
                                            // accessor of the same identifying column.
                                            for (var i = 0; i < identifiedByColumnsLeftTarget.Length; i++) {
                                                var f = identifiedByColumnsLeftTarget[i]!;

                                                var colLeftValue =
                                                    entityFieldsForLeftTarget.Invoke(f.Name);

                                                r[identifiedByColumnsRightTarget[i]!.Name] = colLeftValue.Value;
                                            }

                                            return false;
                                        },
                                        orchestratorOwner, orchestratorExecutionOptions);
                                }
                            }

                            // Fire after DML trigger if requested.
                            if (afterUpdateOnRightProjection != null &&
                                needsUpdate && allowUpdate) {
                                // Run this in the state of its own query DataReader?
                                sqlExecutionStep!.ProcessEnumerableSynchronous(projectionStateOwner!,
                                    afterUpdateOnRightProjection!);
                            }

                            // Fire before DML trigger if requested.
                            if (beforeInsertOnRightProjection != null &&
                                needsInsert && allowInsert) {
                                // Run this in the state of its own query DataReader?
                                sqlExecutionStep!.ProcessEnumerableSynchronous(projectionStateOwner!,
                                    beforeInsertOnRightProjection!);
                            }

                            // An instead-of insert trigger replaces the built-in insert; the
                            // before and after insert triggers fire around either path.
                            if (insteadOfInsertOnRightProjection != null &&
                                needsInsert && allowInsert) {
                                // Run this in the state of its own query DataReader?
                                sqlExecutionStep!.ProcessEnumerableSynchronous(projectionStateOwner!,
                                    insteadOfInsertOnRightProjection!);
                            }
                            else {
                                if (needsInsert && allowInsert) {
                                    // A fresh buffer is shaped like the right columns for each
                                    // inserted row, because these rows are kept in rowsToInsert
                                    // and written later.
                                    var meta2 = AbstractPSqlExecutableFromItemTable.BuildQueryStatePerExecutionMetaWithRow(rightFields,
                                        orchestratorOwner,
                                        orchestratorExecutionOptions, null!, null, false);

                                    var row2 = new SparseArray(orchestratorOwner, orchestratorExecutionOptions, meta2);

                                    // Right columns that the instead-of insert projection hides
                                    // are left out of the insert; with no projection, no column is
                                    // excluded.
                                    var excludedInsertFieldsHashSet = insteadOfInsertOnRightProjection
                                        ?.HideExtensionsForFields
                                        ?.ToHashSet();

                                    // Uses the full left-to-right map and not this row's reduced
                                    // copy, so identifying columns are written on insert.
                                    var indexedKeyOnNonMatchingFields = matchingFieldsLeftToRight
                                        .Where(t => excludedInsertFieldsHashSet == null ||
                                                    !excludedInsertFieldsHashSet.Contains(t.Value.Item2.Name))
                                        .ToDictionary(t => t.Key, t => t.Value);

                                    foreach (var matchingFieldLeftToRight in indexedKeyOnNonMatchingFields.Values) {
                                        var col  = matchingFieldLeftToRight.Item1;
                                        var cola = matchingFieldLeftToRight.Item2;

                                        // Row-id columns are skipped, so the inserted target row
                                        // gets no value from the source row-id.
                                        if (!col.Equals(primaryKeyColumnLeftTarget) &&
                                            !cola.Equals(primaryKeyColumnRightTarget)) {
                                            var colRightValue =
                                                entityFieldsForRightTarget.Invoke(cola.Name);
                                            var converter = matchingFieldLeftToRight.Item3;
                                            var idx2      = matchingFieldLeftToRight.Item4;
                                            var value     = row1[idx2];

                                            // Unlike the update path, the value here goes through
                                            // the pair's converter, and it is placed at the right
                                            // column's position in row2.
                                            colRightValue.Value = converter(value);

                                            row2[rightFields.IndexOf(owner, executionOptions, cola)] = colRightValue.Value;
                                        }
                                    }

                                    // Only the right-shaped row is read later; the other two
                                    // entries are carried along with it.
                                    rowsToInsert.Add((row2, row1, rowOrderedByTargetFields!));
                                }
                            }

                            // Fire after DML trigger if requested.
                            if (afterInsertOnRightProjection != null &&
                                needsInsert && allowInsert) {
                                // Run this in the state of its own query DataReader?
                                sqlExecutionStep!.ProcessEnumerableSynchronous(projectionStateOwner!,
                                    afterInsertOnRightProjection!);
                            }
                        }

                        var countTotal = rowsToInsert.Count;

                        // Reused to number the insert commands; because the numbering happens as
                        // each command is created, the labels read 1 of n up to n of n in list
                        // order.
                        counter = 0;

                        foreach (var (rowOfRight, _, _) in rowsToInsert) {
                            sparseArrayPool.ResetPool();

                            // A local copy of the row for the command's callback to capture, since
                            // the callback may run after this loop has moved on.
                            var rowQuery = rowOfRight;

                            var cmd = new PSqlStatementCommand(
                                $"Insert in ({++counter} of {countTotal}) row of {target.SourceDefinition!.Name}",
                                _ => {
                                    // Every column of the stored row is written by its position
                                    // name, including columns that were never set and therefore
                                    // keep their default value.
                                    rightProvider!.Execute(
                                        $"insert into {rightFullQualifiedName}",
                                        r => {
                                            for (var i = 0; i < rowQuery.Values.Count; i++) {
                                                r[rightFields.GetDatabaseColumnDefinitionByPositionUnsafe(orchestratorOwner, orchestratorExecutionOptions, i)!.Name] = rowQuery[i];
                                            }

                                            return false;
                                        },
                                        orchestratorOwner, orchestratorExecutionOptions);

                                    // The projection pool is reset after each insert, so pooled
                                    // state does not build up over a long queue.
                                    projectionStateOwner!.ResetPool();
                                    return ValueTask.CompletedTask;
                                });

                            PutCommandInQueue(queueProcessorLimiter!, 1, cmd);
                        }

                        // Written to channel 0 after all inserts have been written to channel 1;
                        // when it runs, it flushes the processor without waiting.
                        var queryWait = new PSqlStatementCommand(
                            $"Wait before next inserts of {countTotal} rows of {target.SourceDefinition!.Name} (if any)",
                            _ => {
                                queueProcessorLimiter!.Flush(false);
                                return ValueTask.CompletedTask;
                            });

                        // New batch so we flush the queues.
                        PutCommandInQueue(queueProcessorLimiter!, 0, queryWait);
                    }
                }

                return ValueTask.CompletedTask;
            }
        ).Start();

        // The method returns only after this call on the shared control block comes back.
        sideBudgetsControl.WaitAndResetUnitIfNeeded();
    }

    /// <summary>
    /// Writes a command into channel `ix` of the processor, spinning until there is room. With the
    /// bounded channels above, the write fails while 15 commands are waiting, so the caller blocks
    /// until the consumer has read from that channel.
    /// </summary>
    private static void PutCommandInQueue(PSqlWorkQueueProcessor psqlQueueProcessor, int ix, PSqlStatementCommand sqlQuery) {
        SpinWait sw = default;

        var channelNr = ix;

        var channel = psqlQueueProcessor.Channels[channelNr];

        while (true) {
            // TryWrite never waits; a failed write is retried after SpinOnce, which backs off more
            // with each attempt.
            if (channel.Channel!.Writer.TryWrite(sqlQuery)) {
                break;
            }

            sw.SpinOnce();
        }
    }
}
