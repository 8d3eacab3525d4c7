/*
 * Builds target rows from source rows and tracks counts, limits and failures for the synchronize
 * statement, as one part of its statement tree class. GetConverterForFields yields a value
 * converter per matched column pair, or null when the .NET types agree, and both
 * CreateTargetRowFromSourceRow overloads apply those converters while copying source positions
 * into target positions. CreateIdentifyingKey and CheckRowHasValidIdentifier work on the
 * identifying columns used to pair rows of the two sides. The nested types read each side fully
 * with timing, hold per-run summary values, and keep row permits and error counters in
 * SyncBudgets, whose counters use Interlocked and whose permit counters sit behind a lock, so
 * concurrent callers can share one instance.
 */
namespace Draritix.Sql.V1
{
    /// <summary>
    /// Statement tree for the synchronize statement.
    /// </summary>
    internal partial class SynchronizeStatementTree : StatementTree<DraritixSQL.SynchronizeStatementContext>, IPSqlExecutionHost
    {
        private static readonly System.Text.StringBuilder StringBuilderEmpty = new System.Text.StringBuilder(0);

        /// <summary>
        /// Adds " key=value" to a log message, or nothing at all when the value is null, so absent
        /// values leave no empty pair behind.
        /// </summary>
        private static void AppendKeyValue(
            System.Text.StringBuilder message,
            string key,
            object value)
        {
            if (value is not null)
            {
                // Invariant culture keeps the text the same whatever the thread culture is; for
                // example key "rows" with value 1234.5 appends " rows=1234.5", never a comma
                // decimal.
                message
                    .Append(' ')
                    .Append(key)
                    .Append('=')
                    .Append(
                        System
                            .Convert
                            .ToString(
                                value,
                                System
                                    .Globalization
                                    .CultureInfo
                                    .InvariantCulture));
            }
        }

        /// <summary>
        /// Provides the converter for the difference between the two columns.
        /// </summary>
        private System.Func<object, object> GetConverterForFields(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn source, DatabaseColumn target)
        {
            // Both columns are needed to compare types and build a converter, so a null on either
            // side stops here with its own error code before any type lookup.
            if (source is null)
            {
                throw
                    new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgensql384",
                        "Missing source column.");
            }

            if (target is null)
            {
                throw
                    new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgensql385",
                        "Missing target column.");
            }

            if (source.DotnetDataType == target.DotnetDataType)
            {
                // Null means "copy as is": the row builders below check TargetConverter for null
                // and then store the source value unchanged.
                return null; // no conversion.
            }
            else
            {
                try
                {
                    // Resolves the target column's .NET type by name, which the converter lookup
                    // needs as the type to convert into.
                    Type tybTarget =
                        DotnetDataType
                            .GetType(
                                owner,
                                executionOptions,
                                target.DotnetDataType,
                                true);

                    return
                        TypeUtility
                            .GetTypeConverter(
                                owner,
                                executionOptions,
                                target,
                                tybTarget,
                                source,
                                null,
                                null);
                }
                catch (Exception ex)
                {
                    // Adds both column names to the exception's Data before it leaves, so a failed
                    // converter lookup can be traced back to the column pair that caused it.
                    ex
                        .Data
                        .AddOrKeepUntyped(
                            owner,
                            executionOptions,
                            "draritix-converter-source-name",
                            source
                                .NameWithSourceAlias,
                            false);

                    ex
                        .Data
                        .AddOrKeepUntyped(
                            owner,
                            executionOptions,
                            "draritix-converter-target-name",
                            target
                                .NameWithSourceAlias,
                            false);

                    // A bare throw rethrows the same exception with its original stack trace and
                    // the Data entries just added.
                    throw;
                }
            }
        }

        /// <summary>
        /// Creates a clone of <paramref name="oldRow"/> but then overwrites the according to <paramref name="matchingFields"/> from <paramref name="sourceRow"/>.
        /// </summary>
        private ISparseArray CreateTargetRowFromSourceRow(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ISparseArray sourceRow,
            Dictionary<int, (
                    DatabaseColumn SourceField,
                    DatabaseColumn TargetField,
                    Func<object, object> TargetConverter,
                    int TargetPosition)>
                matchingFields,
            HashSet<string> excludedFields,
            ISparseArray oldRow)
        {
            // Starts from a clone of the old row, so target columns with no mapped source column,
            // or with an excluded name, keep their old values.
            ISparseArray newRow = oldRow.Clone(owner, executionOptions);

            // Walks every source position up to Length, whether or not a value is set there, so a
            // mapped null source value overwrites the old target value.
            for (int j = 0; j < sourceRow.Length; j++)
            {
                // The map is keyed by source position; positions without an entry are simply not
                // copied.
                if (matchingFields.TryGetValue(j, out var kvp))
                {
                    // Exclusion goes by target column name; a null set means nothing is excluded.
                    if (excludedFields is not null && excludedFields.Contains(kvp.TargetField.Name))
                    {
                        continue;
                    }

                    var val = sourceRow[j];

                    if (kvp.TargetConverter is not null)
                    {
                        // The converter from GetConverterForFields runs before the store, so the
                        // target slot receives a value of the target column's type.
                        val = kvp.TargetConverter(val);
                    }

                    // The target position can differ from the source position j; for example
                    // source column 2 may land in target slot 5.
                    newRow[kvp.TargetPosition] = val;
                }
            }

            return newRow;
        }

        /// <summary>
        /// Creates a new row based on a <paramref name="sourceRow"/>.
        /// </summary>
        private ISparseArray CreateTargetRowFromSourceRow(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SparseArrayPool sparseArrayPool,
            ISparseArray sourceRow,
            Dictionary<int, (
                    DatabaseColumn SourceField, 
                    DatabaseColumn TargetField, 
                    Func<object, object> TargetConverter, 
                    int TargetPosition)> 
            matchingFields,
            HashSet<string> excludedFields,
            int targetRowLength)
        {
            // Takes a new array from the pool, sized to targetRowLength, with the source row's
            // count of used positions as the expected number of entries.
            ISparseArray newRow = SparseArray
                .CreateWithPooling(
                    owner,
                    executionOptions,
                    sourceRow.UsedIndexesCount,
                    targetRowLength,
                    sparseArrayPool);

            // Only set source positions are visited, so target slots whose source value was never
            // set, or that have no mapping, stay unset in the new row, unlike the clone-based
            // overload above.
            foreach (int j in sourceRow.GetUsedPositions())
            {
                if (matchingFields.TryGetValue(j, out var kvp))
                {
                    if (excludedFields is not null && excludedFields.Contains(kvp.TargetField.Name))
                    {
                        continue;
                    }

                    var val = sourceRow[j];

                    if (kvp.TargetConverter is not null)
                    {
                        val = kvp.TargetConverter(val);
                    }

                    newRow[kvp.TargetPosition] = val;
                }
            }

            return newRow;
        }

        /// <summary>
        /// Creates a reusable join key from identifying columns without per-call LINQ lambdas.
        /// </summary>
        private static object CreateIdentifyingKey(
            ISparseArray row,
            int[] identifyingColumns)
        {
            // The static UseTextKeys switch chooses between joining the column values with a fixed
            // separator and the length-based text key; rows from both sides must go through the
            // same branch, or their keys would not compare equal.
            if (SetOperatorKeyControl.UseTextKeys)
            {
                return ExpressionUtility.CombineColumnValues(row, identifyingColumns, "!!##%%&&((");
            }

            return ExpressionUtility.CreateTextKeyWithLengths(row, identifyingColumns);
        }

        /// <summary>
        /// Determines whether the row has at least one identifying value (defined as any non-null field).
        /// </summary>
        /// <param name="owner">               Owner.</param>
        /// <param name="executionOptions">    Execution options.</param>
        /// <param name="row">                 Row to check.</param>
        /// <param name="identifyingColumns">  Columns to be used as identifier.</param>
        /// <param name="ignoreNulls">         When true, rows with only nulls input the identifying columns are ignored; else an exception is raised.</param>
        /// <returns>
        /// <c>true</c> If the row has an identifier; else false.
        /// </returns>
        private bool CheckRowHasValidIdentifier(GlobalState owner, ExecutionOptions executionOptions, ISparseArray row, int[] identifyingColumns, bool ignoreNulls)
        {
            // With no identifying columns every row counts as valid, and because this test comes
            // before the null check, a null row also returns true here.
            if (identifyingColumns is null || identifyingColumns.Length == 0)
            {
                return true;
            }

            if (row is null)
            {
                throw
                    new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgensql267",
                        "" +
                        "Missing row.");
            }

            // Returns true at the first identifying column holding a non-null value; one value is
            // enough.
            foreach (int j in identifyingColumns)
            {
                object val = row[j];

                if (val is string text && !string.IsNullOrEmpty(text))
                {
                    return true;
                }

                if (val is not null)
                {
                    return true;
                }
            }

            // Every identifying value was null: the caller either gets false, so it can skip the
            // row, or the validation error below.
            if (ignoreNulls)
            {
                return false;
            }

            // The user-facing message comes from the translation table under the given key rather
            // than from fixed text.
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgensql266",
                    Helpers.Translations
                        .GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_sql266_user_message"));
        }

        /// <summary>
        /// Pairs a row with a flag; both are settable, so a match entry can be updated in place
        /// after it was created.
        /// </summary>
        private class SyncMatch(ISparseArray row, bool hit)
        {
            public ISparseArray Row
            {
                get;
                set;
            } = row;

            public bool Hit
            {
                get;
                set;
            } = hit;
        }

        /// <summary>
        /// One side of the synchronization: a name for that side plus the result set it is read
        /// from, filled in by ReadAsync.
        /// </summary>
        private sealed class SyncSideRead(string sideName, FirehoseResultSet source)
        {
            internal string SideName { get; } = sideName;

            internal FirehoseResultSet Source { get; } = source;

            internal ISparseArray[] Rows
            {
                get;
                set;
            }

            internal long ElapsedMs
            {
                get;
                set;
            }

            /// <summary>
            /// Reads all rows of the side into <see cref="Rows"/> and records the read time in <see cref="ElapsedMs"/>.
            /// </summary>
            internal async System.Threading.Tasks.Task ReadAsync(GlobalState owner, ExecutionOptions executionOptions, IQueryStatePerExecution queryStatePerExecution, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ISparseArray pSqlVariableRow, SqlColumnDefinitionCollection oldNewTriggerFields, ISparseArray oldTriggerRow, ISparseArray newTriggerRow, SqlColumnDefinitionCollection sourceTriggerFields, ISparseArray sourceTriggerRow, CancellationToken cancellationToken)
            {
                // A Stopwatch timestamp is taken before the read, so ElapsedMs covers only the
                // fetch and the building of the array for this side.
                long startTimestamp = System.Diagnostics.Stopwatch.GetTimestamp();

                // The whole side is materialized into an array, so all its rows are held in
                // memory; the cancellation token is passed only to ToArrayAsync, and
                // ConfigureAwait(false) resumes without the captured context.
                Rows = await Source.GetDataEnumerator(owner, executionOptions, queryStatePerExecution, sqlExecutionStep, sparseArrayPool, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
                    .ToArrayAsync(cancellationToken)
                    .ConfigureAwait(false);

                ElapsedMs = SynchronizeStatementTree.ElapsedMs(startTimestamp);
            }
        }

        /// <summary>
        /// Counts and timings for one synchronize run; most are nullable, so a value that was never
        /// set stays null rather than reading as zero.
        /// </summary>
        private sealed class SyncSummary
        {
            internal long? StepId
            {
                get;
                set;
            }

            internal bool Completed
            {
                get;
                set;
            }

            internal bool? UpdatesAllowed
            {
                get;
                set;
            }

            internal long? LeftRows
            {
                get;
                set;
            }

            internal long? RightRows
            {
                get;
                set;
            }

            internal long? LeftReadMs
            {
                get;
                set;
            }

            internal long? RightReadMs
            {
                get;
                set;
            }

            internal bool ReadsConcurrent
            {
                get;
                set;
            }

            internal long? PrepareMs
            {
                get;
                set;
            }

            internal long? MatchMs
            {
                get;
                set;
            }

            internal long? InsertDelayedMs
            {
                get;
                set;
            }

            internal long? FinishMs
            {
                get;
                set;
            }

            internal long? RightOnlyRows
            {
                get;
                set;
            }

            internal string RightOnlyAction
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Shared counters and limits for one run: row counts, per-operation failure counts, row
        /// permits per DML action with an overall cap, and an error budget; callers on several
        /// threads can use one instance at once.
        /// </summary>
        private sealed class SyncBudgets
        {
            /// <summary>
            /// These counters change only through Interlocked and are read through Interlocked.Read
            /// in the properties below.
            /// </summary>
            private long rowsInsertAttempted;
            private long rowsUpdateAttempted;
            private long rowsDeleteAttempted;
            private long leftRowsWithoutKey;
            private long rowsMatched;
            private long rowsToUpdate;
            private long rowsToInsert;
            private long errorCntOverall;
            private long errorCntInsertLeft;
            private long errorCntInsertRight;
            private long errorCntUpdateLeft;
            private long errorCntUpdateRight;
            private long errorCntDeleteRight;
            private readonly GlobalState owner;
            private readonly ExecutionOptions executionOptions;
            private long changesApplied;
            /// <summary>
            /// Max null means no cap for that action; OverflowIsError sets what ClaimRows reports
            /// through raiseError when the cap cuts a request short.
            /// </summary>
            private readonly (long? Max, bool OverflowIsError) insertMaxRows;
            private readonly (long? Max, bool OverflowIsError) updateMaxRows;
            private readonly (long? Max, bool OverflowIsError) deleteMaxRows;
            private readonly (long? Max, bool OverflowIsError) totalMaxRows;
            /// <summary>
            /// Permit counters use plain reads and writes, so they are touched only inside the lock
            /// on permitLocker.
            /// </summary>
            private long insertPermitsIssued;
            private long updatePermitsIssued;
            private long deletePermitsIssued;
            private readonly object permitLocker = new();

            /// <summary>
            /// Registers a trace sample for the next applied data change.
            /// </summary>
            /// <remarks>
            /// The numbering is logarithmically sparse: the first 10 changes are traced, then every 10th up to
            /// 100, every 100th up to 1000, and every 1000th thereafter. This keeps long-running data transfers traceable
            /// without making every applied row part of the logging budget.
            /// </remarks>
            /// <param name="changeCount"> Number of changes represented by this trace check.</param>
            /// <param name="firstChangeNumber">Ordinal number assigned to the first change represented by this trace check, starting at 1.</param>
            /// <returns><c>true</c> when this ordinal should be written to the trace; else <c>false</c>.</returns>
            internal bool ShouldTraceChange(long changeCount, out long firstChangeNumber)
            {
                // Interlocked.Add returns the new total, so subtracting the batch size and adding
                // one gives the batch's first ordinal; for example with 8 already applied and a
                // batch of 5 the total becomes 13 and the first ordinal is 9. Only that first
                // ordinal is tested.
                firstChangeNumber = Interlocked.Add(ref changesApplied, changeCount) - changeCount + 1;

                return IsTracedChangeNumber(firstChangeNumber);
            }

            private static bool IsTracedChangeNumber(long changeNumber)
            {
                // Examples: 7 is traced, 40 is traced but 45 is not, 300 is traced but 350 is not,
                // and after 1000 only multiples of 1000 such as 5000 are traced.
                if (changeNumber <= 10)
                {
                    return true;
                }

                if (changeNumber <= 100)
                {
                    return changeNumber % 10 == 0;
                }

                if (changeNumber <= 1000)
                {
                    return changeNumber % 100 == 0;
                }

                return changeNumber % 1000 == 0;
            }

            internal SyncBudgets(
                GlobalState owner,
                ExecutionOptions executionOptions,
                long? errorCntOverallMax,
                (long? Max, bool OverflowIsError) insertMaxRows,
                (long? Max, bool OverflowIsError) updateMaxRows,
                (long? Max, bool OverflowIsError) deleteMaxRows,
                (long? Max, bool OverflowIsError) totalMaxRows)
            {
                this.owner = owner;
                this.executionOptions = executionOptions;
                ErrorCountOverallMax = errorCntOverallMax;
                // The budget counts as enabled whenever a maximum was given, but a maximum of
                // long.MaxValue is passed on as null, with no number as its limit.
                ErrorBudget =
                    new BulkModificationBudget(
                        errorCntOverallMax.HasValue,
                        errorCntOverallMax == long.MaxValue
                            ? null
                            : errorCntOverallMax,
                        executionOptions.SqlExecutionId,
                        null,
                        "synchronize",
                        null,
                        null);
                this.insertMaxRows = insertMaxRows;
                this.updateMaxRows = updateMaxRows;
                this.deleteMaxRows = deleteMaxRows;
                this.totalMaxRows = totalMaxRows;
            }

            internal long? ErrorCountOverallMax
            {
                get;
            }

            internal BulkModificationBudget ErrorBudget
            {
                get;
            }

            internal void AddFailures(
                SyncOperation operation,
                long failures)
            {
                // A zero or negative count changes nothing, so callers can pass a batch's failure
                // count without testing it first.
                if (failures <= 0)
                {
                    return;
                }

                Interlocked.Add(
                    ref errorCntOverall,
                    failures);

                // Only the two insert operations get their own counter here; failures of other
                // operations add to the overall count only.
                switch (operation)
                {
                    case SyncOperation.InsertLeft:
                        Interlocked.Add(
                            ref errorCntInsertLeft,
                            failures);
                        break;
                    case SyncOperation.InsertRight:
                        Interlocked.Add(
                            ref errorCntInsertRight,
                            failures);
                        break;
                }
            }

            /// <summary>
            /// Grants up to the requested number of rows for one action, limited first by that
            /// action's cap and then by the total cap over all three actions, records the grant and
            /// returns it; raiseError takes the overflow flag of whichever cap cut the request
            /// short last.
            /// </summary>
            internal long ClaimRows(
                DmlAction action,
                long requested,
                out bool raiseError)
            {
                raiseError = false;

                if (requested <= 0)
                {
                    return 0;
                }

                long allowed;

                // Any action other than insert, update or delete gets no cap of its own, though
                // the total cap still applies.
                var maxRows =
                    action switch
                    {
                        DmlAction.Insert => insertMaxRows,
                        DmlAction.Update => updateMaxRows,
                        DmlAction.Delete => deleteMaxRows,
                        _ => new(null, false)
                    };

                var (Max, OverflowIsError) = maxRows;

                // Reading the issued counts, checking them and adding the grant happen under one
                // lock, so two concurrent claims can never both receive the last remaining
                // permits.
                lock (permitLocker)
                {
                    var actionIssued =
                        action switch
                        {
                            DmlAction.Insert => insertPermitsIssued,
                            DmlAction.Update => updatePermitsIssued,
                            DmlAction.Delete => deletePermitsIssued,
                            _ => 0
                        };

                    allowed = requested;

                    // Example: insert cap 100 with 95 issued and 10 requested leaves 5, so allowed
                    // becomes 5 and raiseError takes the insert flag.
                    if (Max.HasValue)
                    {
                        long actionRemaining =
                            Max.Value - actionIssued;

                        if (actionRemaining < allowed)
                        {
                            allowed = actionRemaining;
                            raiseError = OverflowIsError;
                        }
                    }

                    // Continuing the example: with a total cap of 150 and 148 issued over all
                    // actions, only 2 remain, so allowed drops to 2 and raiseError now takes the
                    // total cap's flag instead.
                    if (totalMaxRows.Max.HasValue)
                    {
                        long totalIssued =
                            insertPermitsIssued
                            + updatePermitsIssued
                            + deletePermitsIssued;

                        long totalRemaining =
                            totalMaxRows.Max
                                .Value - totalIssued;

                        if (totalRemaining < allowed)
                        {
                            allowed = totalRemaining;
                            raiseError = totalMaxRows.OverflowIsError;
                        }
                    }

                    // Once a cap is used up nothing is recorded and 0 is returned, while
                    // raiseError can still be true, so callers must check the flag as well as the
                    // count.
                    if (allowed <= 0)
                    {
                        return 0;
                    }

                    // Only the three DML actions record permits; for any other action the grant is
                    // returned without being counted toward the total.
                    switch (action)
                    {
                        case DmlAction.Insert:
                            insertPermitsIssued +=
                                allowed;
                            break;
                        case DmlAction.Update:
                            updatePermitsIssued +=
                                allowed;
                            break;
                        case DmlAction.Delete:
                            deletePermitsIssued +=
                                allowed;
                            break;
                    }
                }

                return allowed;
            }

            internal long RowsInsertAttempted =>
                Interlocked.Read(in rowsInsertAttempted);

            internal long RowsUpdateAttempted =>
                Interlocked.Read(in rowsUpdateAttempted);

            internal long RowsDeleteAttempted =>
                Interlocked.Read(in rowsDeleteAttempted);

            /// <summary>
            /// Adds three separate atomic reads, so under concurrent updates the sum is not one
            /// consistent snapshot.
            /// </summary>
            internal long RowsTotalAttempted =>
                RowsInsertAttempted +
                RowsUpdateAttempted +
                RowsDeleteAttempted;

            internal long LeftRowsWithoutKey =>
                Interlocked.Read(in leftRowsWithoutKey);

            internal long RowsMatched =>
                Interlocked.Read(in rowsMatched);

            internal long RowsToUpdate =>
                Interlocked.Read(in rowsToUpdate);

            internal long RowsToInsert =>
                Interlocked.Read(in rowsToInsert);

            internal long ErrorCountOverall =>
                Interlocked.Read(in errorCntOverall);

            /// <summary>
            /// Insert failures are counted per side and summed here; updates below work the same
            /// way.
            /// </summary>
            internal long ErrorCountInsert =>
                Interlocked.Read(in errorCntInsertLeft) +
                Interlocked.Read(in errorCntInsertRight);

            internal long ErrorCountUpdate =>
                Interlocked.Read(in errorCntUpdateLeft) +
                Interlocked.Read(in errorCntUpdateRight);

            internal long ErrorCountDelete =>
                Interlocked.Read(in errorCntDeleteRight);

            internal void CountLeftRowWithoutKey()
            {
                Interlocked.Increment(ref leftRowsWithoutKey);
            }

            internal void CountRowMatched()
            {
                Interlocked.Increment(ref rowsMatched);
            }

            internal void CountRowToUpdate()
            {
                Interlocked.Increment(ref rowsToUpdate);
            }

            internal void CountRowToInsert()
            {
                Interlocked.Increment(ref rowsToInsert);
            }

            internal List<Exception> ErrorsOverall =>
                ErrorBudget.ErrorsOverall;

            internal void AddRowsInsertAttempted(long rows)
            {
                Interlocked.Add(ref rowsInsertAttempted, rows);
            }

            internal void AddRowsUpdateAttempted(long rows)
            {
                Interlocked.Add(ref rowsUpdateAttempted, rows);
            }

            internal void AddRowsDeleteAttempted(long rows)
            {
                Interlocked.Add(ref rowsDeleteAttempted, rows);
            }

            /// <summary>
            /// Counts one failure overall and for its operation, then passes the exception to the
            /// shared error budget and returns that budget's answer to the caller.
            /// </summary>
            internal bool RegisterFailure(
                SyncOperation operation,
                Exception exception)
            {
                Interlocked.Increment(ref errorCntOverall);

                switch (operation)
                {
                    case SyncOperation.InsertLeft:
                        Interlocked.Increment(ref errorCntInsertLeft);
                        break;

                    case SyncOperation.InsertRight:
                        Interlocked.Increment(ref errorCntInsertRight);
                        break;

                    case SyncOperation.UpdateLeft:
                        Interlocked.Increment(ref errorCntUpdateLeft);
                        break;

                    case SyncOperation.UpdateRight:
                        Interlocked.Increment(ref errorCntUpdateRight);
                        break;

                    case SyncOperation.DeleteRight:
                        Interlocked.Increment(ref errorCntDeleteRight);
                        break;
                }

                // The result comes from BulkModificationBudget.RegisterError, so whatever the
                // error limit set in the constructor decides is passed back to the caller
                // unchanged.
                return
                    ErrorBudget
                        .RegisterError(
                            owner,
                            executionOptions,
                            exception,
                            null,
                            null,
                            "failed");
            }
        }
    }
}
