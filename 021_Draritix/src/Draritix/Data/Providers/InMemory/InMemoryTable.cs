/*
 * Keeps one table's rows in a list inside a ResultSet, guards them with a non-recursive
 * reader/writer lock and builds single-column hash indexes over column positions when they are
 * first needed. Reads go through FilterData, which turns AND-only Equals and NotEqual filters into
 * sets of row numbers from those indexes and returns lazily cloned rows. The internal lookup and
 * visit methods serve callers that already hold the lock. Appending, swap-removing and clearing
 * rows keep the built indexes in step and bump TransactionId. Declared indexes add names and
 * uniqueness rules on top of the per-column indexes, and the CheckUnique methods enforce them
 * before rows are stored.
 */
using ValidationException = Draritix.Basics.ValidationException;
using StringifyFormat = Draritix.Basics.StringifyFormat;
using LoggingLevel = Draritix.Basics.LoggingLevel;
using ITranslator = Draritix.Basics.ITranslator;
using Helpers = Draritix.Basics.Helpers;
using DraritixTrace = Draritix.Basics.DraritixTrace;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Draritix.Basics;
namespace Draritix.Data.Providers.InMemory
{
    public class InMemoryTable
    {
        /// <summary>
        /// Name of the row-id column; MarkPseudoColumns compares it case-insensitively against the
        /// field names and flags the match as a pseudo-column.
        /// </summary>
        public const string PrimaryKeyFieldName = "rowid$";
        /// <summary>
        /// Seeded by the constructors and advanced only through NextId, so generated keys continue
        /// from the value the table was created with.
        /// </summary>
        private long lastUsedPrimaryKeyId;
        /// <summary>
        /// Full scans poll the cancellation token once per this many rows, at row 0, 4096, 8192 and
        /// so on, so cancellation is still seen without checking on every row.
        /// </summary>
        private const int ROWS_PER_CANCELLATION_CHECK = 4096;
        public ObjectDefinition ObjectDefinition { get; private set; }
        /// <summary>
        /// NoRecursion means a thread holding the read lock cannot also take the write lock, and
        /// the same lock cannot be taken twice. For this reason the methods ending in Unlocked
        /// never lock and expect their caller to hold the lock already.
        /// </summary>
        private readonly ReaderWriterLockSlim readerWriterLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        /// <summary>
        /// Maps a column position to an index whose row numbers are positions in Data.Data.
        /// EnsureIndexValid creates entries, and every row move, insert or delete must be mirrored
        /// here or the row numbers point at the wrong rows.
        /// </summary>
        public InMemoryTableIndexes Indexes { get; } = new InMemoryTableIndexes();
        /// <summary>
        /// Keyed by index name ignoring case, so "IX_A" and "ix_a" count as the same declared index
        /// in CreateIndexUnlocked and DropIndexUnlocked.
        /// </summary>
        private readonly Dictionary<string, InMemoryDeclaredIndex> declaredIndexes = new Dictionary<string, InMemoryDeclaredIndex>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// A null data argument gets an empty ResultSet so Data is never null. The definition is
        /// built with no table-function parameters and is never marked deprecated.
        /// </summary>
        public InMemoryTable(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, IProviderManager manager, string catalog, string schema, string tableName, ResultSet data, string type, string description, string callSafeName, string primaryKeyField, string documentation, string labelSingular, string labelPlural, DateTime? creationDateUtc, DateTime? lastUpdateDateUtc, long? estimatedNumberOfRows, long? estimatedSizeBytes, bool canSelect, bool canInsert, bool canUpdate, bool canDelete, string shortName, string example, bool? valid, bool isPartitionSpecific, string labelList, double? staticAverageAccessLatencyMs, int? staticAverageFullScanRowsPerMinute, int? staticAveragePointQueryRowsPerMinute, int? staticAverageWriteRowsPerMinute, long lastUsedPrimaryKeyId, string technicalDocumentation)
        {
            TableName = tableName;
            Data = data ?? new ResultSet(owner, executionOptions, manager, "itgenime002", QueryTreeType.NoQuery);
            MarkPseudoColumns();
            this.lastUsedPrimaryKeyId = lastUsedPrimaryKeyId;
            bool deprecated = false;
            ObjectDefinition = new ObjectDefinition(owner, executionOptions, catalog, schema, tableName, type, description, callSafeName, primaryKeyField, documentation, labelSingular, labelPlural, creationDateUtc, lastUpdateDateUtc, estimatedNumberOfRows, estimatedSizeBytes, canSelect, canInsert, canUpdate, canDelete, shortName, example, valid, isPartitionSpecific, labelList, staticAverageAccessLatencyMs, staticAverageFullScanRowsPerMinute, staticAveragePointQueryRowsPerMinute, staticAverageWriteRowsPerMinute, null, null, technicalDocumentation, deprecated);
        }
        /// <summary>
        /// Copies every property of the given definition into a fresh ObjectDefinition with
        /// deprecated set to false. TableName becomes the fully qualified name, whereas the other
        /// constructor stores the plain table name.
        /// </summary>
        public InMemoryTable(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, IProviderManager manager, ObjectDefinition objectDefinition, ResultSet data, long lastUsedPrimaryKeyId)
        {
            TableName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
            Data = data ?? new ResultSet(owner, executionOptions, manager, "itgenime001", QueryTreeType.NoQuery);
            MarkPseudoColumns();
            this.lastUsedPrimaryKeyId = lastUsedPrimaryKeyId;
            bool deprecated1 = false;
            ObjectDefinition = new ObjectDefinition(owner, executionOptions, objectDefinition.CatalogName, objectDefinition.SchemaName, objectDefinition.TableName, objectDefinition.TableType, objectDefinition.Description, objectDefinition.CallSafeName, objectDefinition.PrimaryKeyField, objectDefinition.Documentation, objectDefinition.LabelSingular, objectDefinition.LabelPlural, objectDefinition.CreationDateUtc, objectDefinition.LastUpdateDateUtc, objectDefinition.EstimatedNumberOfRows, objectDefinition.EstimatedSizeBytes, objectDefinition.CanSelect, objectDefinition.CanInsert, objectDefinition.CanUpdate, objectDefinition.CanDelete, objectDefinition.ShortName, objectDefinition.Example, objectDefinition.Valid, objectDefinition.IsPartitionSpecific, objectDefinition.LabelList, objectDefinition.StaticAverageAccessLatencyMs, objectDefinition.StaticAverageFullScanRowsPerMinute, objectDefinition.StaticAveragePointQueryRowsPerMinute, objectDefinition.StaticAverageWriteRowsPerMinute, objectDefinition.TableFunctionParameters, objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), objectDefinition.TechnicalDocumentation, deprecated1, objectDefinition.WebhookTopic, objectDefinition.WebhookKeyField);
        }
        public string TableName { get; private set; }
        public ResultSet Data { get; private set; }
        /// <summary>
        /// Exposes the current counter without advancing it; NextId is the only way to move it
        /// forward.
        /// </summary>
        public long LastUsedPrimaryKeyId => lastUsedPrimaryKeyId;
        /// <summary>
        /// Raised by one on every append, every single-row delete and every clear of a non-empty
        /// table. The new value is passed to the index operations that follow each change.
        /// </summary>
        public long TransactionId { get; private set; }
        /// <summary>
        /// Blocks until shared access is granted and returns a scope meant for a using block, as
        /// FilterData uses it. The caller must not already hold this lock on the same thread,
        /// because recursion is disabled.
        /// </summary>
        public InMemoryTableLockScope AcquireReadLock(GlobalState owner, ExecutionOptions executionOptions)
        {
            readerWriterLock.EnterReadLock();
            return new InMemoryTableLockScope(readerWriterLock, false);
        }
        /// <summary>
        /// Blocks until exclusive access is granted. Take it only after leaving any read lock on
        /// this thread, since the lock cannot be upgraded from read to write.
        /// </summary>
        public InMemoryTableLockScope AcquireWriteLock(GlobalState owner, ExecutionOptions executionOptions)
        {
            readerWriterLock.EnterWriteLock();
            return new InMemoryTableLockScope(readerWriterLock, true);
        }
        /// <summary>
        /// ReaderWriterLockSlim reports this per thread, so it is true only when the calling thread
        /// holds the write lock. GetLookupUnlocked uses it to decide whether it may build indexes.
        /// </summary>
        public bool IsWriteLockHeld => readerWriterLock.IsWriteLockHeld;
        /// <summary>
        /// Returns the existing index for the column, or builds one by scanning every row and using
        /// the row's list position as its row number. Building adds an entry to Indexes, so within
        /// this class it is only reached under the write lock or from the Unlocked write paths.
        /// </summary>
        public InMemoryTableIndex EnsureIndexValid(int columnIndex)
        {
            if (!Indexes.TryGetValue(columnIndex, out InMemoryTableIndex tableIndex))
            {
                tableIndex = new InMemoryTableIndex(TransactionId);
                Indexes[columnIndex] = tableIndex;
                long currentRowNumber = 0;
                foreach (var row in Data.Data)
                {
                    tableIndex.Insert(currentRowNumber++, row[columnIndex], TransactionId);
                }
            }
            return tableIndex;
        }
        /// <summary>
        /// Drops only the cached index for one column; the next EnsureIndexValid on that column
        /// rebuilds it from the current rows.
        /// </summary>
        public void InvalidateIndex(int columnIndex)
        {
            Indexes.Remove(columnIndex);
        }
        public void InvalidateIndexes()
        {
            Indexes.Clear();
        }
        /// <summary>
        /// Not atomic, so it relies on the caller holding the write lock, as the Unlocked mutators
        /// do.
        /// </summary>
        public void IncrementTransactionId()
        {
            TransactionId++;
        }
        /// <summary>
        /// Atomic, so concurrent callers get distinct values even without the table lock. For
        /// example, a counter at 41 returns 42 and stores 42.
        /// </summary>
        public long NextId()
        {
            return Interlocked.Increment(ref lastUsedPrimaryKeyId);
        }
        /// <summary>
        /// Checks every unique declared index first, so a duplicate throws before the row is
        /// stored. The new row's number is the old Count; with 10 rows it becomes row 10 in the
        /// list and in each index.
        /// </summary>
        public int AppendRowUnlocked(GlobalState owner, ExecutionOptions executionOptions, ISparseArray row)
        {
            CheckUniqueUnlocked(owner, executionOptions, row, null, null, "itgenisr093");
            var rowIndex = Data.Data.Count;
            Data.Data.Add(row);
            // The id is bumped before the index inserts so they are stamped with the transaction
            // that added the row.
            IncrementTransactionId();
            foreach (var pair in Indexes)
            {
                pair.Value.Insert(rowIndex, row[(int)pair.Key], TransactionId);
            }
            return rowIndex;
        }
        /// <summary>
        /// Removes a row in constant time by moving the last row into the freed slot, so row order
        /// is not kept. For example, deleting row 2 of 5 moves row 4 to position 2, and each index
        /// records that move.
        /// </summary>
        public ISparseArray DeleteRowAtUnlocked(GlobalState owner, ExecutionOptions executionOptions, int rowIndex)
        {
            var rows = Data.Data;
            var row = rows[rowIndex];
            IncrementTransactionId();
            foreach (var pair in Indexes)
            {
                // The deleted row's values are removed from the indexes before its slot is
                // overwritten, while row still holds them.
                pair.Value.Delete(rowIndex, row[(int)pair.Key], TransactionId);
            }
            var lastRowIndex = rows.Count - 1;
            // When the deleted row is already last, nothing moves and it is simply removed from
            // the end.
            if (rowIndex != lastRowIndex)
            {
                var lastRow = rows[lastRowIndex];
                rows[rowIndex] = lastRow;
                foreach (var pair in Indexes)
                {
                    pair.Value.Move(lastRowIndex, rowIndex, lastRow[(int)pair.Key], TransactionId);
                }
            }
            rows.RemoveAt(lastRowIndex);
            return row;
        }
        /// <summary>
        /// Stores newRow at rowIndex without calling CheckUnique and without touching Indexes or
        /// TransactionId.
        /// </summary>
        public void ReplaceRowAtUnlocked(GlobalState owner, ExecutionOptions executionOptions, int rowIndex, ISparseArray newRow)
        {
            Data.Data[rowIndex] = newRow;
        }
        /// <summary>
        /// Returns the count, the estimated size and the rows matching the AND-able equality
        /// filters of queryObject. A null queryObject, OR-joined top-level groups or no usable
        /// filters lead to a plain copy of all rows, capped when a maximum row count applies. The
        /// lists are taken under the lock; the rows are cloned later, as the caller enumerates
        /// them.
        /// </summary>
        public (long rowCount, long sizeBytes, IEnumerable<ISparseArray> rows) FilterData(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject)
        {
            Dictionary<int, List<SimpleFilter>> serverSideFilters = queryObject == null ? null : GetFilters(owner, executionOptions, queryObject, Data.Fields);
            List<ISparseArray> snapshot;
            if (serverSideFilters == null || !serverSideFilters.Any())
            {
                // Example: a cap of 100 on a 250-row table returns rows 0 to 99. A cap of 300 or
                // no cap copies all 250 rows.
                long? maximumNumberOfRows = queryObject?.EffectiveMaximumNumberOfRows;
                using (AcquireReadLock(owner, executionOptions))
                {
                    if (maximumNumberOfRows.HasValue && maximumNumberOfRows.Value < Data.Data.Count)
                    {
                        snapshot = Data.Data.GetRange(0, (int)maximumNumberOfRows.Value);
                        DraritixTrace.WriteLine(owner, executionOptions, $"Row cap of {maximumNumberOfRows.Value:N0} rows honoured on in-memory table '{TableName}' with {Data.Data.Count:N0} rows available.", "itgenisr075", LoggingLevel.Info, null, null, null, maximumNumberOfRows.Value, null, null, TableName, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false, null, null);
                    }
                    else
                    {
                        snapshot = new List<ISparseArray>(Data.Data);
                    }
                }
            }
            else
            {
                bool indexedWithReadLock;
                // The read lock is tried first so that concurrent readers are not blocked when
                // every filtered column already has an index.
                using (AcquireReadLock(owner, executionOptions))
                {
                    // A filter on any column without an index would need EnsureIndexValid, which
                    // changes Indexes, and that is not allowed under a shared lock.
                    indexedWithReadLock = serverSideFilters.Keys.All(columnIndex => Indexes.ContainsKey(columnIndex));
                    if (indexedWithReadLock)
                    {
                        snapshot = EvaluateFiltersUnlocked(owner, executionOptions, serverSideFilters);
                    }
                    else
                    {
                        snapshot = new List<ISparseArray>(0);
                    }
                }
                // The read lock is released when the using block ends before the write lock is
                // taken, because NoRecursion forbids upgrading. The filters are evaluated again on
                // whatever rows exist once the write lock is granted.
                if (!indexedWithReadLock)
                {
                    using (AcquireWriteLock(owner, executionOptions))
                    {
                        foreach (int columnIndex in serverSideFilters.Keys)
                        {
                            EnsureIndexValid(columnIndex);
                        }
                        snapshot = EvaluateFiltersUnlocked(owner, executionOptions, serverSideFilters);
                    }
                }
            }
            // The size estimate is taken from the snapshot's references, before any clone is made.
            long sizeBytes = snapshot.GetEstimateSizeBytesUncompressed(owner, executionOptions);
            return ((long)snapshot.Count, sizeBytes, CloneRowsLazily(owner, executionOptions, snapshot));
        }
        /// <summary>
        /// Each row is cloned only when the caller's enumeration reaches it, after FilterData has
        /// released its lock. The token is checked after each yielded row, so an abandoned read
        /// stops at the next row.
        /// </summary>
        private static IEnumerable<ISparseArray> CloneRowsLazily(GlobalState owner, ExecutionOptions executionOptions, List<ISparseArray> snapshot)
        {
            foreach (var row in snapshot)
            {
                yield return row.Clone(owner, executionOptions);
                executionOptions.CancellationToken.ThrowIfCancellationRequested();
            }
        }
        /// <summary>
        /// Combines the per-column filters into one set of row numbers using only the indexes.
        /// Equals narrows the set to the index hits and NotEqual removes them. Columns without an
        /// index add no constraint. Rows come out in HashSet order, not table order.
        /// </summary>
        private List<ISparseArray> EvaluateFiltersUnlocked(GlobalState owner, ExecutionOptions executionOptions, Dictionary<int, List<SimpleFilter>> filters)
        {
            // Null means "no constraint yet", which stands for all rows; an empty set means
            // nothing can match.
            HashSet<long> matchingRows = null;
            foreach (var pair in filters)
            {
                int columnIndex = pair.Key;
                List<SimpleFilter> simpleFilters = pair.Value;
                if (!Indexes.TryGetValue(columnIndex, out InMemoryTableIndex index))
                {
                    continue;
                }
                foreach (var filter in simpleFilters)
                {
                    switch (filter.CompareOperator)
                    {
                        case CompareOperator.Equals:
                            {
                                object value = filter.Value;
                                if (index.TryGetValue(value, out HashSet<long> candidateRows))
                                {
                                    if (index.Count == 1 && value != null)
                                    {
                                        matchingRows ??= new HashSet<long>(candidateRows);
                                    }
                                    else if (matchingRows == null)
                                    {
                                        matchingRows = new HashSet<long>(candidateRows);
                                    }
                                    else
                                    {
                                        matchingRows = new HashSet<long>(matchingRows.Intersect(candidateRows));
                                    }
                                }
                                else
                                {
                                    // A value missing from the index matches no row, so the whole
                                    // AND result becomes empty.
                                    matchingRows = new HashSet<long>();
                                }
                            }
                            break;
                        case CompareOperator.NotEqual:
                            {
                                object value = filter.Value;
                                if (index.TryGetValue(value, out HashSet<long> candidateRows))
                                {
                                    if (index.Count == 1 && value != null)
                                    {
                                        matchingRows = new HashSet<long>();
                                    }
                                    else if (matchingRows == null)
                                    {
                                        // With no earlier constraint the complement is taken over
                                        // all row numbers. For example, 5 rows with the value in
                                        // rows {1,3} give {0,2,4}.
                                        matchingRows = new HashSet<long>(Enumerable.Range(0, Data.Data.Count).Select(x => (long)x).Except(candidateRows));
                                    }
                                    else
                                    {
                                        matchingRows = new HashSet<long>(matchingRows.Except(candidateRows));
                                    }
                                }
                            }
                            break;
                    }
                    // An empty set can only stay empty under further intersections, so the
                    // remaining filters of this column are skipped. Later columns still run, but
                    // they cannot widen the set.
                    if (matchingRows != null && matchingRows.Count == 0)
                    {
                        break;
                    }
                }
            }
            List<ISparseArray> snapshot;
            if (matchingRows != null)
            {
                snapshot = new List<ISparseArray>(matchingRows.Count);
                foreach (long rowNumber in matchingRows)
                {
                    snapshot.Add(Data.Data[ResultSet.MapLongRowNumberToIntRowNumber(owner, executionOptions, rowNumber)]);
                }
            }
            else
            {
                // No index narrowed anything, so every current row is returned.
                snapshot = new List<ISparseArray>(Data.Data);
            }
            return snapshot;
        }
        /// <summary>
        /// Returns a dictionary from column position to its filters when all top-level groups use
        /// AND, possibly an empty one, and null otherwise. FilterData treats both as "no
        /// server-side filtering".
        /// </summary>
        private Dictionary<int, List<SimpleFilter>> GetFilters(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject, DatabaseColumnDefinitionCollection fields)
        {
            // Top-level groups joined by OR cannot be intersected, so the read is unfiltered.
            if (queryObject?.FilterGroups != null && queryObject.FilterGroups.All(fg => fg.LogicalOperator == LogicalOperator.And))
            {
                var clientSideFilters = new Dictionary<int, List<SimpleFilter>>(1);
                foreach (FilterGroup filterGroup in queryObject.FilterGroups)
                {
                    GetServerSideFiltersRecursive(owner, executionOptions, filterGroup, fields, clientSideFilters);
                }
                return clientSideFilters;
            }
            else
            {
                return null;
            }
        }
        private void GetServerSideFiltersRecursive(GlobalState owner, ExecutionOptions executionOptions, FilterGroup filterGroup, DatabaseColumnDefinitionCollection fields, Dictionary<int, List<SimpleFilter>> clientSideFilters)
        {
            // A group contributes only when its subgroups and simple filters are all joined by
            // AND. A group with any OR is skipped entirely, including its nested groups, so it
            // narrows nothing here.
            if (filterGroup != null && (filterGroup.FilterGroups == null || filterGroup.FilterGroups.All(fg => fg.LogicalOperator == LogicalOperator.And)) && (filterGroup.SimpleFilters == null || filterGroup.SimpleFilters.All(sf => sf.LogicalOperator == LogicalOperator.And)))
            {
                if (filterGroup.FilterGroups != null)
                {
                    foreach (FilterGroup subFilterGroup in filterGroup.FilterGroups)
                    {
                        GetServerSideFiltersRecursive(owner, executionOptions, subFilterGroup, fields, clientSideFilters);
                    }
                }
                if (filterGroup.SimpleFilters != null)
                {
                    foreach (SimpleFilter simpleFilter in filterGroup.SimpleFilters)
                    {
                        // Filters that compare against another column cannot be answered from a
                        // single value's index and are left out. Filters without a field are
                        // skipped too.
                        if (simpleFilter.Field != null && !(simpleFilter.Value is DatabaseColumn))
                        {
                            var databaseColumn = fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, simpleFilter.Field.Name, true);
                            // Filters are grouped by the column's position so that each column's
                            // list can later be matched against the index for that position.
                            if (!clientSideFilters.TryGetValue(databaseColumn.Position, out var simpleFilters))
                            {
                                simpleFilters = new List<SimpleFilter>();
                                clientSideFilters.AddSafe(owner, executionOptions, databaseColumn.Position, simpleFilters);
                            }
                            simpleFilters.Add(simpleFilter);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs in both constructors after Data is set, so the row-id column is marked whether the
        /// data came from the caller or was created empty.
        /// </summary>
        private void MarkPseudoColumns()
        {
            foreach (var column in Data.Fields)
            {
                if (string.Equals(column.Name, PrimaryKeyFieldName, StringComparison.OrdinalIgnoreCase))
                {
                    column.IsPseudoColumn = true;
                }
            }
        }
        /// <summary>
        /// Lists only the declarations; the per-column indexes they rely on live in Indexes.
        /// </summary>
        public IReadOnlyCollection<InMemoryDeclaredIndex> DeclaredIndexes => declaredIndexes.Values;
        /// <summary>
        /// Registers a named index over one or more columns and returns false if the name already
        /// exists and failIfExists is false. Each column must exist, matched ignoring case;
        /// otherwise isr098 is thrown. For a unique index, every existing row is checked against
        /// the others, so a table that already holds duplicates rejects the index with isr095.
        /// </summary>
        public bool CreateIndexUnlocked(GlobalState owner, ExecutionOptions executionOptions, IndexSpecification index, bool failIfExists)
        {
            if (declaredIndexes.ContainsKey(index.Name))
            {
                if (failIfExists)
                {
                    throw new ValidationException(owner, executionOptions, "itgenisr096", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr096_user_message_par2"), index.Name, TableName), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr096_hint"), null, index.Name, null, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
                }
                return false;
            }
            var columnNames = new List<string>(index.Columns.Count);
            var columnPositions = new List<int>(index.Columns.Count);
            foreach (string column in index.Columns)
            {
                var columnDef = Data.Fields.FirstOrDefault(x => string.Equals(x.Name, column, StringComparison.OrdinalIgnoreCase));
                if (columnDef == null)
                {
                    throw new ValidationException(owner, executionOptions, "itgenisr098", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr098_user_message_par3"), column, index.Name, TableName), null, null, column, null, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
                }
                // The column name is stored with the table's own casing, not the casing given in
                // the specification.
                columnNames.Add(columnDef.Name);
                columnPositions.Add(columnDef.Position);
            }
            var declared = new InMemoryDeclaredIndex(index.Name, index.Unique, columnNames, columnPositions, columnNames.Where(x => index.DescendingColumns.Contains(x)).ToList());
            // Composite indexes are backed by one single-column index per column. The uniqueness
            // check below looks up rows through the index on the first column, so these must exist
            // first.
            foreach (int columnIndex in columnPositions)
            {
                EnsureIndexValid(columnIndex);
            }
            if (declared.IsUnique)
            {
                for (int rowIndex = 0; rowIndex < Data.Data.Count; rowIndex++)
                {
                    // Each row's own number is excluded, so a row is compared only with other
                    // rows. The declaration is added only after every row passes.
                    CheckUniqueUnlocked(owner, executionOptions, declared, Data.Data[rowIndex], rowIndex, "itgenisr095");
                }
            }
            declaredIndexes.Add(declared.Name, declared);
            return true;
        }
        /// <summary>
        /// Removes only the named declaration and its uniqueness rule; the per-column indexes built
        /// for it stay in Indexes.
        /// </summary>
        public bool DropIndexUnlocked(GlobalState owner, ExecutionOptions executionOptions, string indexName, bool failIfNotFound)
        {
            if (declaredIndexes.Remove(indexName))
            {
                return true;
            }
            if (failIfNotFound)
            {
                throw new ValidationException(owner, executionOptions, "itgenisr097", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr097_user_message_par2"), indexName, TableName), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr097_hint"), null, indexName, null, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
            }
            return false;
        }
        /// <summary>
        /// Checks a row against every unique declared index and throws messageCode on a clash. Pass
        /// ownRowIndex when the row is already stored, so it is not compared with itself. Pass
        /// changedPositions to check only the indexes that touch a changed column; null checks them
        /// all, as on insert.
        /// </summary>
        public void CheckUniqueUnlocked(GlobalState owner, ExecutionOptions executionOptions, ISparseArray row, int? ownRowIndex, ICollection<int> changedPositions, string messageCode)
        {
            if (declaredIndexes.Count == 0)
            {
                return;
            }
            foreach (var declared in declaredIndexes.Values)
            {
                if (!declared.IsUnique)
                {
                    continue;
                }
                // Example: a unique index on positions [2,5] is skipped for an update that only
                // changed position 3.
                if (changedPositions != null && !declared.ColumnPositions.Any(changedPositions.Contains))
                {
                    continue;
                }
                CheckUniqueUnlocked(owner, executionOptions, declared, row, ownRowIndex, messageCode);
            }
        }
        /// <summary>
        /// Looks up the rows that share the first key value through the index on the first column,
        /// then compares the remaining key columns of each candidate. Example: unique (a,b) at
        /// [2,5] and a new row with a=7, b=9. Index hits for 7 are rows {0,4}, and row 4 has b=9,
        /// so isr093-style text is thrown with "7, 9".
        /// </summary>
        private void CheckUniqueUnlocked(GlobalState owner, ExecutionOptions executionOptions, InMemoryDeclaredIndex declared, ISparseArray row, int? ownRowIndex, string messageCode)
        {
            var positions = declared.ColumnPositions;
            var keyValues = new object[positions.Count];
            for (int i = 0; i < positions.Count; i++)
            {
                keyValues[i] = row[positions[i]];
                if (keyValues[i] == null)
                {
                    // A key with any null value never clashes, so any number of rows may leave a
                    // unique column null.
                    return;
                }
            }
            // This may build the index, which changes Indexes, so the caller must hold the write
            // lock.
            var index = EnsureIndexValid(positions[0]);
            if (!index.TryGetValue(keyValues[0], out HashSet<long> candidates) || candidates.Count == 0)
            {
                return;
            }
            foreach (long candidateRowNumber in candidates)
            {
                if (ownRowIndex.HasValue && candidateRowNumber == ownRowIndex.Value)
                {
                    continue;
                }
                var currentRow = Data.Data[(int)candidateRowNumber];
                bool allMatch = true;
                // The loop starts at 1 because the index lookup already matched position 0. A null
                // in a stored row counts as no match.
                for (int i = 1; i < positions.Count && allMatch; i++)
                {
                    var value = currentRow[positions[i]];
                    allMatch = value != null && SqlUtility.ValueComparer.Equals(value, keyValues[i]);
                }
                if (allMatch)
                {
                    throw new ValidationException(owner, executionOptions, messageCode, StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr093_user_message_par3"), declared.Name, TableName, string.Join(", ", keyValues.Select(x => Convert.ToString(x, System.Globalization.CultureInfo.InvariantCulture)))), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr093_hint"), null, declared.Name, null, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
                }
            }
        }
        /// <summary>
        /// Returns the numbers of the rows that satisfy filter, in ascending order and without
        /// duplicates. An empty filter returns every row number. When an indexed Equals filter, or
        /// an Equals or In filter on the primary key, is found, only its candidates are checked
        /// with the full filter; otherwise every row is evaluated.
        /// </summary>
        internal List<int> GetMatchingRowIndexesUnlocked(GlobalState owner, ExecutionOptions executionOptions, SimpleFilterExpression filter, int primaryKeyPosition)
        {
            var rows = Data.Data;
            int rowCount = rows.Count;
            if (filter.IsEmpty)
            {
                var all = new List<int>(rowCount);
                for (int i = 0; i < rowCount; i++)
                {
                    all.Add(i);
                }
                return all;
            }
            var (simpleFilter, index) = GetLookupUnlocked(filter, primaryKeyPosition);
            var result = new List<int>();
            if (simpleFilter != null && index != null)
            {
                if (simpleFilter.CompareOperator == CompareOperator.Equals)
                {
                    AddMatchingCandidatesUnlocked(owner, executionOptions, filter, index, simpleFilter.Value, result);
                }
                else if (simpleFilter.Value is System.Collections.IEnumerable values)
                {
                    foreach (var value in values)
                    {
                        if (value != null && !(value is DBNull))
                        {
                            AddMatchingCandidatesUnlocked(owner, executionOptions, filter, index, value, result);
                        }
                    }
                }
                // Repeated In values can add the same row twice, so the list is sorted and
                // compacted in place. Example: [3,1,3,2] sorts to [1,2,3,3], the write pointer
                // ends at 3, and RemoveRange drops the trailing 3.
                if (result.Count > 1)
                {
                    result.Sort();
                    int write = 1;
                    for (int i = 1; i < result.Count; i++)
                    {
                        if (result[i] != result[write - 1])
                        {
                            result[write] = result[i];
                            write++;
                        }
                    }
                    result.RemoveRange(write, result.Count - write);
                }
                return result;
            }
            // No usable index was found, so every row is evaluated; the result is ascending
            // because rows are visited in order.
            for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
            {
                if (filter.Evaluate(rows[rowIndex]))
                {
                    result.Add(rowIndex);
                }
                if (rowIndex % ROWS_PER_CANCELLATION_CHECK == 0)
                {
                    executionOptions.CancellationToken.ThrowIfCancellationRequested();
                }
            }
            return result;
        }
        /// <summary>
        /// Calls visit on each matching row in place, without cloning. When an index lookup is
        /// possible it goes through GetMatchingRowIndexesUnlocked, so rows are visited in ascending
        /// row order. Otherwise it scans, and an empty filter visits every row.
        /// </summary>
        internal void VisitMatchingRowsUnlocked(GlobalState owner, ExecutionOptions executionOptions, SimpleFilterExpression filter, int primaryKeyPosition, Action<ISparseArray> visit)
        {
            var rows = Data.Data;
            bool emptyFilter = filter.IsEmpty;
            if (!emptyFilter)
            {
                var (simpleFilter, index) = GetLookupUnlocked(filter, primaryKeyPosition);
                if (simpleFilter != null && index != null)
                {
                    // GetMatchingRowIndexesUnlocked repeats the lookup choice itself; the check
                    // above only decides between the index path and the scan.
                    var matchingRowIndexes = GetMatchingRowIndexesUnlocked(owner, executionOptions, filter, primaryKeyPosition);
                    foreach (int rowIndex in matchingRowIndexes)
                    {
                        visit(rows[rowIndex]);
                    }
                    return;
                }
            }
            int rowCount = rows.Count;
            for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
            {
                var row = rows[rowIndex];
                if (emptyFilter || filter.Evaluate(row))
                {
                    visit(row);
                }
                if (rowIndex % ROWS_PER_CANCELLATION_CHECK == 0)
                {
                    executionOptions.CancellationToken.ThrowIfCancellationRequested();
                }
            }
        }
        /// <summary>
        /// Returns true only when at least one filter could use an index (an Equals, or an In on
        /// the primary key) and none of those columns has one yet. It returns false as soon as one
        /// such column is indexed, and also when no filter could use an index.
        /// </summary>
        internal bool LacksIndexForLookupUnlocked(SimpleFilterExpression filter, int primaryKeyPosition)
        {
            bool written = false;
            for (int i = 0; i < filter.Count; i++)
            {
                var simpleFilter = filter.GetFilter(i, out int columnIndex);
                if (simpleFilter.CompareOperator == CompareOperator.Equals || (columnIndex == primaryKeyPosition && simpleFilter.CompareOperator == CompareOperator.In))
                {
                    if (Indexes.ContainsKey(columnIndex))
                    {
                        return false;
                    }
                    written = true;
                }
            }
            return written;
        }
        /// <summary>
        /// Picks the filter and index used for a lookup, in this order: an Equals or In filter on
        /// the primary key, then any Equals filter whose column already has an index, then the
        /// first non-key Equals filter. New indexes are built only when this thread holds the write
        /// lock; under a read lock only existing indexes are used, and (null, null) means a scan is
        /// needed.
        /// </summary>
        private (SimpleFilter filter, InMemoryTableIndex index) GetLookupUnlocked(SimpleFilterExpression filter, int primaryKeyPosition)
        {
            bool exclusiveLock = readerWriterLock.IsWriteLockHeld;
            SimpleFilter equalityFilter = null;
            int equalityColumnIndex = -1;
            for (int i = 0; i < filter.Count; i++)
            {
                var simpleFilter = filter.GetFilter(i, out int columnIndex);
                if (simpleFilter.CompareOperator == CompareOperator.Equals || simpleFilter.CompareOperator == CompareOperator.In)
                {
                    if (columnIndex == primaryKeyPosition)
                    {
                        if (exclusiveLock)
                        {
                            return (simpleFilter, EnsureIndexValid(columnIndex));
                        }
                        // Without the write lock an unindexed primary key is passed over, and the
                        // search falls through to the other Equals filters.
                        if (Indexes.TryGetValue(columnIndex, out var existing))
                        {
                            return (simpleFilter, existing);
                        }
                    }
                    else if (simpleFilter.CompareOperator == CompareOperator.Equals && equalityFilter == null)
                    {
                        equalityFilter = simpleFilter;
                        equalityColumnIndex = columnIndex;
                    }
                }
            }
            // The first indexed Equals filter in filter order wins, even when an earlier unindexed
            // equality filter was remembered above.
            for (int i = 0; i < filter.Count; i++)
            {
                var simpleFilter = filter.GetFilter(i, out int columnIndex);
                if (simpleFilter.CompareOperator == CompareOperator.Equals && Indexes.TryGetValue(columnIndex, out var readIndex))
                {
                    return (simpleFilter, readIndex);
                }
            }
            if (exclusiveLock && equalityFilter != null)
            {
                return (equalityFilter, EnsureIndexValid(equalityColumnIndex));
            }
            return (null, null);
        }
        /// <summary>
        /// An index narrows only one column, so each candidate is checked again against the full
        /// filter before it is added. A null value or one missing from the index adds nothing.
        /// </summary>
        private void AddMatchingCandidatesUnlocked(GlobalState owner, ExecutionOptions executionOptions, SimpleFilterExpression filter, InMemoryTableIndex index, object value, List<int> result)
        {
            if (value == null || !index.TryGetValue(value, out HashSet<long> candidates))
            {
                return;
            }
            var rows = Data.Data;
            foreach (long rowNumber in candidates)
            {
                int rowIndex = ResultSet.MapLongRowNumberToIntRowNumber(owner, executionOptions, rowNumber);
                if (filter.Evaluate(rows[rowIndex]))
                {
                    result.Add(rowIndex);
                }
            }
        }
        /// <summary>
        /// Checks a batch of updated rows against the unique declared indexes that include a
        /// changed column. rowIndexes and newRows are parallel: newRows[i] replaces the row at
        /// rowIndexes[i]. A single row uses the simple per-row check, while larger batches also
        /// catch clashes among the new rows themselves.
        /// </summary>
        internal void CheckUniqueOfChangedRowsUnlocked(GlobalState owner, ExecutionOptions executionOptions, List<int> rowIndexes, ISparseArray[] newRows, ICollection<int> changedPositions, string messageCode)
        {
            if (declaredIndexes.Count == 0 || rowIndexes.Count == 0)
            {
                return;
            }
            HashSet<long> changedRowNumbers = null;
            foreach (var declared in declaredIndexes.Values)
            {
                if (!declared.IsUnique || !declared.ColumnPositions.Any(changedPositions.Contains))
                {
                    continue;
                }
                if (rowIndexes.Count == 1)
                {
                    CheckUniqueUnlocked(owner, executionOptions, declared, newRows[0], rowIndexes[0], messageCode);
                    continue;
                }
                // The set of changed row numbers is built at most once and shared by every unique
                // index checked in this call.
                if (changedRowNumbers == null)
                {
                    changedRowNumbers = new HashSet<long>(rowIndexes.Count);
                    foreach (int rowIndex in rowIndexes)
                    {
                        changedRowNumbers.Add(rowIndex);
                    }
                }
                CheckUniqueOfChangedRowsUnlocked(owner, executionOptions, declared, newRows, changedRowNumbers, messageCode);
            }
        }
        /// <summary>
        /// Does two checks per new row. It first compares the row with earlier new rows that have
        /// the same first value, grouped with SqlUtility.ValueComparer. It then compares it with
        /// stored rows that are not being replaced, since replaced rows' old values will be gone.
        /// Example: updating rows {1,2} so both get key (5,6) throws on the second row, even if no
        /// stored row has that key.
        /// </summary>
        private void CheckUniqueOfChangedRowsUnlocked(GlobalState owner, ExecutionOptions executionOptions, InMemoryDeclaredIndex declared, ISparseArray[] newRows, HashSet<long> changedRowIndexes, string messageCode)
        {
            var positions = declared.ColumnPositions;
            var index = EnsureIndexValid(positions[0]);
            var newRowsByLeadingKey = new Dictionary<object, List<ISparseArray>>(SqlUtility.ValueComparer);
            foreach (var newRow in newRows)
            {
                object leadingValue = newRow[positions[0]];
                // Rows with any null in the key are skipped, matching the rule that null keys
                // never clash.
                if (leadingValue == null || HasNullInKey(newRow, positions))
                {
                    continue;
                }
                if (newRowsByLeadingKey.TryGetValue(leadingValue, out var sameLeadingKey))
                {
                    foreach (var other in sameLeadingKey)
                    {
                        if (HasSameKey(newRow, other, positions))
                        {
                            throw NewUniqueViolation(owner, executionOptions, declared, newRow, messageCode);
                        }
                    }
                }
                else
                {
                    sameLeadingKey = new List<ISparseArray>(1);
                    newRowsByLeadingKey[leadingValue] = sameLeadingKey;
                }
                sameLeadingKey.Add(newRow);
                if (index.TryGetValue(leadingValue, out HashSet<long> stored))
                {
                    foreach (long storedRowNumber in stored)
                    {
                        // Stored rows in the changed set are ignored because their current values
                        // are about to be overwritten by newRows.
                        if (!changedRowIndexes.Contains(storedRowNumber) && HasSameKey(newRow, Data.Data[(int)storedRowNumber], positions))
                        {
                            throw NewUniqueViolation(owner, executionOptions, declared, newRow, messageCode);
                        }
                    }
                }
            }
        }
        private static bool HasNullInKey(ISparseArray row, IReadOnlyList<int> positions)
        {
            for (int i = 0; i < positions.Count; i++)
            {
                if (row[positions[i]] == null)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// A null on either side counts as different, so two rows that both have a null key value
        /// are never reported as duplicates.
        /// </summary>
        private static bool HasSameKey(ISparseArray row, ISparseArray other, IReadOnlyList<int> positions)
        {
            for (int i = 0; i < positions.Count; i++)
            {
                object value = row[positions[i]];
                object compare = other[positions[i]];
                if (value == null || compare == null || !SqlUtility.ValueComparer.Equals(value, compare))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Builds the exception without throwing it, so callers write throw themselves. The message
        /// lists the row's key values formatted with the invariant culture, in index column order.
        /// </summary>
        private ValidationException NewUniqueViolation(GlobalState owner, ExecutionOptions executionOptions, InMemoryDeclaredIndex declared, ISparseArray row, string messageCode)
        {
            return new ValidationException(owner, executionOptions, messageCode, StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr093_user_message_par3"), declared.Name, TableName, string.Join(", ", declared.ColumnPositions.Select(position => Convert.ToString(row[position], System.Globalization.CultureInfo.InvariantCulture)))), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_isr093_hint"), null, declared.Name, null, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }
        /// <summary>
        /// Deletes the given rows and returns the sum of their estimated sizes. rowIndexes must be
        /// ascending, as GetMatchingRowIndexesUnlocked returns them, and they are processed from
        /// the end. Each swap-remove then only moves a row from above the current index, never one
        /// still waiting to be deleted. Example: with rows 0 to 4 and [1,3], deleting 3 moves 4
        /// into slot 3; deleting 1 then moves that row into slot 1.
        /// </summary>
        internal long DeleteRowsAtUnlocked(GlobalState owner, ExecutionOptions executionOptions, List<int> rowIndexes)
        {
            long sizeBytes = 0;
            for (int i = rowIndexes.Count - 1; i >= 0; i--)
            {
                var deleted = DeleteRowAtUnlocked(owner, executionOptions, rowIndexes[i]);
                sizeBytes += deleted.GetEstimateSizeBytes(owner, executionOptions);
            }
            return sizeBytes;
        }
        /// <summary>
        /// Empties the table and returns the number of rows removed; an empty table returns 0
        /// without bumping TransactionId.
        /// </summary>
        internal int DeleteAllRowsUnlocked()
        {
            int rowCount = Data.Data.Count;
            if (rowCount > 0)
            {
                Data.Data.Clear();
                // TrimExcess gives back the list's spare capacity after a large table is cleared.
                Data.Data.TrimExcess();
                IncrementTransactionId();
                // The keys are copied with ToList before the loop so it does not enumerate the
                // collection it assigns into. Each indexed column keeps an empty index stamped
                // with the new TransactionId instead of losing its entry.
                foreach (long key in Indexes.Keys.ToList())
                {
                    Indexes[key] = new InMemoryTableIndex(TransactionId);
                }
            }
            return rowCount;
        }
    }
}
