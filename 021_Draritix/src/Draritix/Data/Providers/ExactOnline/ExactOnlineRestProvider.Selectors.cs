/*
 * Supplies the small predicates and accessors behind the provider's filter, metadata, webhook and
 * partition queries, plus the context objects that carry state into callbacks. The incremental
 * cache path works as follows: a LockContext holds the shared provider, state, step, object and
 * partition values. An ExactOnlineSession holds the chunk naming and cache settings and uses that
 * context to read and write numbered chunks through HttpWorker's disk cache.
 * ColumnCorrectionContext and RowCorrectionAction reach through the session to the provider to
 * correct each row. ScanState, PartitionMatcher and InvoiceSendContext each capture values for a
 * single lookup or invoice send.
 */
using Discretion2;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Exact Online REST API with HTTP, OAuth and JSON data provider.
    /// </summary>
    public partial class ExactOnlineRestProvider
        : ODataV2WithOAuthProviderBase, IDocumentManagement
    {
        /// <summary>
        /// Predicates and selectors used on filters, metadata and columns.
        /// </summary>
        [Serializable]
        private sealed class ExactOnlineSelectors
        {
            /// <summary>
            /// One shared stateless instance; every member only reads its arguments or the
            /// provider's constants, so callers can reuse it freely.
            /// </summary>
            public static readonly ExactOnlineSelectors Instance = new ExactOnlineSelectors();

            /// <summary>
            /// Uses ordinal search and requires an index above zero, so "Name~like" matches while a
            /// name that begins with "~like" does not.
            /// </summary>
            internal bool HasLikeOperator(string name)
            {
                return name.IndexOf("~like", StringComparison.Ordinal) > 0;
            }

            /// <summary>
            /// Returns null when the filter has no field or the field has no name, so callers must
            /// handle a missing name.
            /// </summary>
            internal string GetFilterFieldName(SimpleFilter filter)
            {
                string name = filter.Field?.Name;

                if (name == null)
                {
                    return null;
                }

                // Any operator other than Like and NotLike keeps the plain field name.
                if (filter.CompareOperator != CompareOperator.Like && filter.CompareOperator != CompareOperator.NotLike)
                {
                    return name;
                }

                // Like and NotLike both get the suffix, for example field "Name" becomes
                // "Name~like"; HasLikeOperator detects that same suffix.
                return name + "~like";
            }

            internal LogicalOperator GetFilterGroupOperator(FilterGroup filterGroup)
            {
                return filterGroup.LogicalOperator;
            }

            internal LogicalOperator GetFilterOperator(SimpleFilter filter)
            {
                return filter.LogicalOperator;
            }

            /// <summary>
            /// True for every operator except And, so Or and any other value count as needing an
            /// explicit operator.
            /// </summary>
            internal bool HasLogicalOperator(LogicalOperator logicalOperator)
            {
                return logicalOperator != LogicalOperator.And;
            }

            internal bool MatchesCatalogName(ODataObjectDefinition objectDefinition)
            {
                // Plain string equality, so the comparison is case-sensitive and a null catalog
                // name does not match a non-null default.
                return objectDefinition.CatalogName == DefaultCatalogName;
            }

            internal bool IsSelectableTable(ODataObjectDefinition objectDefinition)
            {
                // Both conditions must hold; the "table" comparison is exact and case-sensitive,
                // so "Table" is not selectable.
                return objectDefinition.TableType == "table" && objectDefinition.CanSelect;
            }

            internal bool HasServiceUrlForSelect(ODataObjectDefinition objectDefinition)
            {
                return !string.IsNullOrEmpty(objectDefinition.ServiceUrlForSelect);
            }

            /// <summary>
            /// Both null and empty base paths count as having no base path.
            /// </summary>
            internal bool HasNoBasePath(ODataObjectDefinition objectDefinition)
            {
                return string.IsNullOrEmpty(objectDefinition.BasePath);
            }

            /// <summary>
            /// Returns the same string typed as object, for callers that need object-typed keys or
            /// values; the same holds for the schema and table variants below.
            /// </summary>
            internal object GetCatalogNameObject(ODataObjectDefinition objectDefinition)
            {
                return objectDefinition.CatalogName;
            }

            internal object GetSchemaNameObject(ODataObjectDefinition objectDefinition)
            {
                return objectDefinition.SchemaName;
            }

            internal object GetTableNameObject(ODataObjectDefinition objectDefinition)
            {
                return objectDefinition.TableName;
            }

            internal string GetCatalogName(ODataObjectDefinition objectDefinition)
            {
                return objectDefinition.CatalogName;
            }

            internal string GetSchemaName(ODataObjectDefinition objectDefinition)
            {
                return objectDefinition.SchemaName;
            }

            internal string GetTableName(ODataObjectDefinition objectDefinition)
            {
                return objectDefinition.TableName;
            }

            internal string GetColumnName(DatabaseColumn column)
            {
                return column.Name;
            }

            internal bool IsGuidCorrection(ColumnCorrection correction)
            {
                // Matches only corrections whose target type is exactly Guid; a nullable Guid type
                // does not match.
                return correction.ColumnType == typeof(Guid);
            }

            internal string GetCorrectionName(ColumnCorrection correction)
            {
                return correction.ColumnName;
            }

            internal string GuidToString(Guid value)
            {
                // Uses the default Guid format: 32 lowercase hex digits in hyphenated groups.
                return value.ToString();
            }

            /// <summary>
            /// Returns its input unchanged, including null, for callers that need a string
            /// projection.
            /// </summary>
            internal string IdentityString(string value)
            {
                return value;
            }

            internal DateTime GetIncrementalCreatedUtc(ExactOnlineIncrementalStatistic statistic)
            {
                return statistic.CreatedUtc;
            }

            internal DateTime GetEventLogCreatedUtc(EventLogEntry entry)
            {
                return entry.CreatedUtc;
            }

            internal string GetPartitionLabel(Partition partition)
            {
                return partition.Label;
            }

            /// <summary>
            /// Reads the topic from the pair's value; a null value throws NullReferenceException.
            /// </summary>
            internal string GetWebhookTopic(KeyValuePair<string, ObjectDefinition> pair)
            {
                return pair.Value.WebhookTopic;
            }

            internal string GetPartitionCode(Partition partition)
            {
                return partition.Code;
            }

            /// <summary>
            /// Counts the subscriptions in one grouping key; the int result from Count() is widened
            /// to long.
            /// </summary>
            internal long CountFilterGroup(IGrouping<string, WebhookSubscription> group)
            {
                return group.Count();
            }

            internal LogicalOperator GetFilterGroupOperatorAltTwo(FilterGroup filterGroup)
            {
                return filterGroup.LogicalOperator;
            }

            internal LogicalOperator GetFilterOperatorAltTwo(SimpleFilter filter)
            {
                return filter.LogicalOperator;
            }

            internal bool IsOperatorZero(LogicalOperator logicalOperator)
            {
                // True only for And.
                return logicalOperator == LogicalOperator.And;
            }

            internal bool IsOperatorOne(LogicalOperator logicalOperator)
            {
                // True only for Or; a value that is neither And nor Or fails both checks.
                return logicalOperator == LogicalOperator.Or;
            }

            internal object GetTrueValue(SimpleFilter filter)
            {
                // Ignores the filter and always returns boxed true.
                return true;
            }

            internal bool IsNameColumnMatch(Parameter parameter)
            {
                // Uses the SQL column-name comparer rather than ordinal equality when matching the
                // sales order IDs parameter name.
                return SqlUtility.ColumnNameComparer.Equals(parameter.Name, SalesOrderIdsParameterName);
            }

            internal bool IsNameColumnMatchAlt(Parameter parameter)
            {
                return SqlUtility.ColumnNameComparer.Equals(parameter.Name, SalesOrderIdsParameterName);
            }

            internal string GetParameterName(Parameter parameter)
            {
                return parameter.Name;
            }

            internal JObject CreateIdJObject(Guid id)
            {
                // Builds a JSON object with a single "ID" property holding the Guid, for example
                // {"ID": "…"}.
                return new JObject(new JProperty("ID", id));
            }
        }

        /// <summary>
        /// Shared state for reading and writing incremental data.
        /// </summary>
        private sealed class LockContext
        {
            /// <summary>
            /// Shared by ExactOnlineSession and the correction classes; every field must be set
            /// before a session reads or writes a chunk.
            /// </summary>
            public ExactOnlineRestProvider ProviderInstance;
            public GlobalState owner;
            public ExecutionOptions executionOptions;
            public SqlExecutionStep sqlExecutionStep;
            public ObjectDefinition objectDefinition;
            public string partitionCode;
            public ParameterList parameters;
            public string tableName;
            public string serviceUrl;

            internal string GetSessionId()
            {
                // Derives the session from the global state and execution options only; the other
                // fields play no part.
                return Draritix.Basics.Helpers.State.GetSessionId(owner, executionOptions);
            }
        }

        /// <summary>
        /// Reads and writes chunks of incremental data through the HTTP disk cache.
        /// </summary>
        private sealed class ExactOnlineSession
        {
            /// <summary>
            /// When null, chunk postfixes are generated from dataPostfixMask; when set, chunk N
            /// reads the Nth listed name.
            /// </summary>
            public List<string> chunkNamesToRead;
            public string dataPostfixMask;
            public CacheSettings cacheSettingsAllIncremental;
            public string absoluteUrl;
            public string dataContainerId;
            public string publicQueryParameters;
            public bool expectPreamble;
            /// <summary>
            /// Write-side mask; WriteChunk always formats from this and never uses
            /// chunkNamesToRead.
            /// </summary>
            public string dataPostfixMaskWrite;
            /// <summary>
            /// Collects one entry per chunk written successfully; a failed write adds nothing.
            /// </summary>
            public List<ExactOnlineIncrementalDataFile> dataFilesWritten;
            public LockContext Context;

            /// <summary>
            /// Maps a chunk index to a postfix, derives that chunk's cache ID, and loads the cached
            /// response body from disk.
            /// </summary>
            internal byte[] ReadChunkBytes(ReadChunkData chunkData)
            {
                string postfix;

                if (chunkNamesToRead == null)
                {
                    // Without a name list there is no upper bound here; whether a chunk exists is
                    // decided only by the cache lookup.
                    postfix = StringifyFormat.FormatSafe(dataPostfixMask, chunkData.Chunk);
                }
                else if (chunkData.Chunk < chunkNamesToRead.Count)
                {
                    postfix = chunkNamesToRead[chunkData.Chunk];
                }
                else
                {
                    // An index past the end of the name list returns null, the same result as a
                    // cache miss.
                    return null;
                }

                string dataFragmentId = postfix;
                // Only the cache ID is needed for reading; the file name in Item2 is used by
                // WriteChunk.
                string httpCacheId = Context.ProviderInstance.GetIncrementalHttpCacheId(Context.owner, Context.executionOptions, Context.sqlExecutionStep, cacheSettingsAllIncremental, absoluteUrl, Context.objectDefinition, Context.partitionCode, dataContainerId, postfix).Item1;

                try
                {
                    // The table name gets a " (timemachine)" suffix for the descriptive argument,
                    // while the plain table name is passed separately.
                    if (HttpWorker.TryGetHttpFromDiskCacheFromFile(Context.owner, Context.executionOptions, Context.sqlExecutionStep, Context.ProviderInstance, Context.objectDefinition, Context.parameters, Context.tableName + " (timemachine)", publicQueryParameters, cacheSettingsAllIncremental, dataFragmentId, httpCacheId, null, dataContainerId, Context.ProviderInstance.DataContainerAlias, expectPreamble, Context.partitionCode, Context.tableName, out HttpResponseCacheObject httpResponse, out ExecutionStatistics executionStatistics))
                    {
                        // Statistics are stored on the chunk data only when the lookup succeeds.
                        chunkData.ExecutionStatistics = executionStatistics;

                        // A hit whose response object is null still returns null.
                        return httpResponse?.GetResponseBinaryBody(Context.owner, Context.executionOptions);
                    }

                    return null;
                }
                catch (Exception exception)
                {
                    // Records the cache ID, postfix and chunk index on the exception before
                    // rethrowing. AddOrKeepUntyped's name suggests it keeps any value already
                    // present under the same key.
                    exception.Data.AddOrKeepUntyped(Context.owner, Context.executionOptions, "draritix-exact-online-data-add-incr-read-http-cache-id", httpCacheId, false);
                    exception.Data.AddOrKeepUntyped(Context.owner, Context.executionOptions, "draritix-exact-online-data-add-incr-read-postfix", postfix, false);
                    exception.Data.AddOrKeepUntyped(Context.owner, Context.executionOptions, "draritix-exact-online-data-add-incr-read-chunks", chunkData.Chunk, false);

                    // Rethrows with the original stack trace.
                    throw;
                }
            }

            /// <summary>
            /// Same postfix and cache ID resolution as ReadChunkBytes, but returns an open stream
            /// rather than loading the whole body into a byte array.
            /// </summary>
            internal System.IO.Stream OpenChunkStream(ReadChunkData chunkData)
            {
                string postfix;

                if (chunkNamesToRead == null)
                {
                    postfix = StringifyFormat.FormatSafe(dataPostfixMask, chunkData.Chunk);
                }
                else if (chunkData.Chunk < chunkNamesToRead.Count)
                {
                    // Out-of-range indexes fall to the null return below.
                    postfix = chunkNamesToRead[chunkData.Chunk];
                }
                else
                {
                    return null;
                }

                string httpCacheId = Context.ProviderInstance.GetIncrementalHttpCacheId(Context.owner, Context.executionOptions, Context.sqlExecutionStep, cacheSettingsAllIncremental, absoluteUrl, Context.objectDefinition, Context.partitionCode, dataContainerId, postfix).Item1;

                try
                {
                    // The response object is discarded; the stream is returned to the caller.
                    if (HttpWorker.TryGetHttpFromDiskCacheFromFileAsStream(Context.owner, Context.executionOptions, Context.sqlExecutionStep, Context.ProviderInstance, Context.objectDefinition, Context.parameters, Context.tableName + " (timemachine)", publicQueryParameters, cacheSettingsAllIncremental, postfix, httpCacheId, dataContainerId, Context.ProviderInstance.DataContainerAlias, Context.partitionCode, Context.tableName, out HttpResponseCacheObject _, out ExecutionStatistics executionStatistics, out System.IO.Stream stream))
                    {
                        chunkData.ExecutionStatistics = executionStatistics;

                        return stream;
                    }

                    return null;
                }
                catch (Exception exception)
                {
                    exception.Data.AddOrKeepUntyped(Context.owner, Context.executionOptions, "draritix-exact-online-data-add-incr-read-http-cache-id", httpCacheId, false);
                    exception.Data.AddOrKeepUntyped(Context.owner, Context.executionOptions, "draritix-exact-online-data-add-incr-read-postfix", postfix, false);
                    exception.Data.AddOrKeepUntyped(Context.owner, Context.executionOptions, "draritix-exact-online-data-add-incr-read-chunks", chunkData.Chunk, false);

                    throw;
                }
            }

            internal void WriteChunk(WriteChunkData chunkData)
            {
                // Example: chunk 2 formats dataPostfixMaskWrite with 2; that postfix then feeds
                // the cache ID so reads with the same mask find it.
                string postfix = StringifyFormat.FormatSafe(dataPostfixMaskWrite, chunkData.Chunk);

                (string httpCacheId, string fileName) = Context.ProviderInstance.GetIncrementalHttpCacheId(Context.owner, Context.executionOptions, Context.sqlExecutionStep, cacheSettingsAllIncremental, absoluteUrl, Context.objectDefinition, Context.partitionCode, dataContainerId, postfix);

                try
                {
                    // Wraps the chunk bytes as a cached GET response with status OK and a JSON
                    // content type, so they are stored in the same form as a real HTTP response.
                    var httpResponse = new HttpResponseCacheObject(
                        Context.owner,
                        Context.executionOptions,
                        chunkData.Data,
                        (Dictionary<string, string>)null,
                        Context.serviceUrl,
                        "GET",
                        null,
                        null,
                        httpCacheId,
                        dataContainerId,
                        Context.ProviderInstance.GetUserLogOnCode(Context.owner, Context.executionOptions),
                        "application/json; charset=utf-8",
                        HttpStatusCode.OK,
                        Context.partitionCode,
                        Context.tableName,
                        null);

                    // Persists the wrapped response under the derived cache ID in the incremental
                    // cache settings' disk cache.
                    HttpWorker.MemorizeInHttpDiskCacheToFile(Context.owner, Context.executionOptions, Context.sqlExecutionStep, Context.ProviderInstance, cacheSettingsAllIncremental, httpResponse, httpCacheId, dataContainerId, Context.ProviderInstance.DataContainerAlias, false, expectPreamble, Context.partitionCode, Context.objectDefinition, null);

                    // The created and modified times are taken from two separate UtcNow calls, so
                    // they can differ slightly.
                    var dataFile = new ExactOnlineIncrementalDataFile(Context.owner, Context.executionOptions, System.IO.Path.GetFileName(httpCacheId), fileName, chunkData.Data.Length, DateTime.UtcNow, DateTime.UtcNow);

                    dataFilesWritten.Add(dataFile);
                }
                catch (Exception exception)
                {
                    // On failure, removes chunks 0 through Chunk-1 written earlier in this run.
                    // The current chunk's index is not included, so a write that failed at chunk 3
                    // removes chunks 0, 1 and 2.
                    for (int chunk = 0; chunk < chunkData.Chunk; chunk++)
                    {
                        // Reset per iteration so that, if computing the ID fails, the log message
                        // shows no stale ID from the previous chunk.
                        httpCacheId = null;

                        try
                        {
                            postfix = StringifyFormat.FormatSafe(dataPostfixMaskWrite, chunk);
                            httpCacheId = Context.ProviderInstance.GetIncrementalHttpCacheId(Context.owner, Context.executionOptions, Context.sqlExecutionStep, cacheSettingsAllIncremental, absoluteUrl, Context.objectDefinition, Context.partitionCode, dataContainerId, postfix).Item1;

                            HttpWorker.RemoveFromHttpDiskCacheFile(Context.owner, Context.executionOptions, Context.sqlExecutionStep, Context.ProviderInstance, cacheSettingsAllIncremental, httpCacheId, dataContainerId, Context.ProviderInstance.DataContainerAlias, Context.partitionCode, Context.objectDefinition, null);
                        }
                        catch (Exception removeException)
                        {
                            // A failed removal is logged at Info and skipped, so the remaining
                            // chunks are still removed and the original exception is still
                            // rethrown.
                            DraritixTrace.WriteLine(
                                Context.owner,
                                Context.executionOptions,
                                $"Ignoring exception when removing HTTP disk cache file with cache ID '{httpCacheId}': {removeException}.",
                                "itgeneor374",
                                LoggingLevel.Info,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                Context.partitionCode);
                        }
                    }

                    // Logs the number of removal attempts, not the number of successes.
                    DraritixTrace.WriteLine(
                        Context.owner,
                        Context.executionOptions,
                        $"Removed {chunkData.Chunk:N0} HTTP disk cache files for {Context.tableName}.",
                        "itgeneor317",
                        LoggingLevel.Debug,
                        null,
                        null,
                        null,
                        (long)chunkData.Chunk,
                        null,
                        null,
                        null,
                        Context.partitionCode);

                    // After the loop, httpCacheId and postfix hold the last removed chunk's values
                    // when Chunk is above zero; for chunk 0 they still describe the failing write.
                    exception.Data.AddOrKeepUntyped(Context.owner, Context.executionOptions, "draritix-exact-online-data-add-incr-write-http-cache-id", httpCacheId, false);
                    exception.Data.AddOrKeepUntyped(Context.owner, Context.executionOptions, "draritix-exact-online-data-add-incr-write-postfix", postfix, false);
                    exception.Data.AddOrKeepUntyped(Context.owner, Context.executionOptions, "draritix-exact-online-data-add-incr-write-chunks", chunkData.Chunk, false);

                    throw;
                }
            }
        }

        /// <summary>
        /// Column corrections to apply while reading.
        /// </summary>
        private sealed class ColumnCorrectionContext
        {
            /// <summary>
            /// Full correction set; CreateRowCorrectionAction narrows it to the fields kept for
            /// each reader.
            /// </summary>
            public ColumnCorrection[] columnCorrectionsForReader;
            /// <summary>
            /// Field names in row order, passed through to CorrectRowDataTypes so corrections can
            /// find their columns.
            /// </summary>
            public string[] fieldNamesForCorrection;
            public ExactOnlineSession ReaderContext;

            /// <summary>
            /// Each call creates its own RowCorrectionAction with its own filtered corrections, so
            /// readers with different field sets do not share state.
            /// </summary>
            internal Action<NamedArray> CreateRowCorrectionAction(ISet<string> keepFieldNames)
            {
                var action = new RowCorrectionAction();
                action.ParentReader = this;
                action.corrections = FilterColumnCorrections(columnCorrectionsForReader, keepFieldNames);

                // Returns a delegate bound to that instance, so it keeps the parent context alive
                // while the reader runs.
                return action.ApplyCorrections;
            }
        }

        /// <summary>
        /// Applies the column corrections to a single row.
        /// </summary>
        private sealed class RowCorrectionAction
        {
            public ColumnCorrection[] corrections;
            public ColumnCorrectionContext ParentReader;

            /// <summary>
            /// Reaches the provider, owner and options through ParentReader, the session and the
            /// LockContext. Each link must be non-null, or every row throws NullReferenceException.
            /// </summary>
            internal void ApplyCorrections(NamedArray row)
            {
                ParentReader.ReaderContext.Context.ProviderInstance.CorrectRowDataTypes(ParentReader.ReaderContext.Context.owner, ParentReader.ReaderContext.Context.executionOptions, ParentReader.fieldNamesForCorrection, row, corrections);
            }
        }

        /// <summary>
        /// Checks whether objects are registered as unavailable.
        /// </summary>
        private sealed class ScanState
        {
            public ExactOnlineRestProvider ProviderInstance;
            /// <summary>
            /// Prefix of the lookup keys; each key is this prefix, a "|" and an object name.
            /// </summary>
            public string unavailableKey;

            internal bool IsUnavailable(string name)
            {
                // Checks both the given name and its alternate form, so an object registered under
                // either name is reported as unavailable. Example: prefix "K" and name "X" checks
                // "K|X" and then "K|" plus the alternate name.
                return ProviderInstance._unavailableObjects.ContainsKey(unavailableKey + "|" + name) || ProviderInstance._unavailableObjects.ContainsKey(unavailableKey + "|" + GetAlternateObjectName(name));
            }
        }

        /// <summary>
        /// Matches a partition on its code.
        /// </summary>
        private sealed class PartitionMatcher
        {
            public string partitionCode;

            internal bool MatchesPartition(Partition partition)
            {
                // Ordinal, case-sensitive match; a null partitionCode matches only partitions
                // whose code is null.
                return partition.Code == partitionCode;
            }
        }

        /// <summary>
        /// Settings for sending an invoice.
        /// </summary>
        private sealed partial class InvoiceSendContext
        {
            public IDataProvider callingProvider;
            public GlobalState owner;
            public ExecutionOptions executionOptions;
            /// <summary>
            /// The nullable fields are optional settings; a null means no value was given for the
            /// send.
            /// </summary>
            public int? divisionCode;
            public Guid? document;
            public Guid? documentLayout;
            public Guid? emailLayout;
            public string extraText;
            public DateTime? invoiceDate;
            public Guid? invoiceID;
            public Guid? postboxSender;
            public int? reportingPeriod;
            public int? reportingYear;
            public bool sendEmailToCustomer;
            public string senderEmailAddress;
            public bool sendInvoiceToCustomerPostbox;
            public bool sendInvoiceViaPeppol;
            public bool sendOutputBasedOnAccount;
            public SqlExecutionStep sqlExecutionStep;
            public bool mapApiErrorToMessage;
            /// <summary>
            /// Pool passed along with the other settings for the sparse arrays produced while
            /// sending.
            /// </summary>
            public SparseArrayPool sparseArrayPool;

            /// <summary>
            /// Returns a fresh iterator object linked to this context; it is created with state -2
            /// and records the thread that created it.
            /// </summary>
            internal IEnumerable<ISparseArray> EnumerateSparseArrays()
            {
                // The iterator reads its settings through Container, so Container must be set
                // before enumeration starts.
                var iterator = new PrintInvoiceIterator(-2);
                iterator.Container = this;

                return iterator;
            }

            private sealed partial class PrintInvoiceIterator : IEnumerable<ISparseArray>, IEnumerable, IEnumerator<ISparseArray>, IEnumerator, IDisposable
            {
                /// <summary>
                /// Tracks the enumeration position; -2 is both the starting value given here and
                /// the value Dispose sets.
                /// </summary>
                private int state;
                private ISparseArray current;
                /// <summary>
                /// Records the creating thread when the iterator is constructed.
                /// </summary>
                private int initialThreadId;
                public InvoiceSendContext Container;

                public PrintInvoiceIterator(int state)
                {
                    this.state = state;
                    initialThreadId = Environment.CurrentManagedThreadId;
                }

                void IDisposable.Dispose()
                {
                    // Disposing resets the state to -2 and releases nothing else.
                    state = -2;
                }
            }
        }
    }
}
