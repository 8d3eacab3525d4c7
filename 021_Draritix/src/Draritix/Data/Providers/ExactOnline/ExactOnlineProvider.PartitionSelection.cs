/*
 * Handles partition selection and licensing feedback, metadata aggregation, subscription flags and
 * HTTP cache statistics for a provider that fans out over several connection sub-providers. Most
 * operations loop over GetConnections and merge what each connection returns: partition usage into
 * nested dictionaries, partition selection outcomes into SubProviderResult entries passed to
 * AggregateSubProviderStatus, and metadata into one DataContainerMetadata. When a connection
 * rejects a selection for unlicensed partitions, the division rows and REST license checks are
 * used to name the offending divisions in a translated message. The cache statistics read the REST
 * and XML providers and combine their figures, and an absent provider counts as zero.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using Exact.Web.Api.Models.SystemDivision;
using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Provider for accessing Exact Online with SQL
    /// using DotNet's ADO.
    /// </summary>
    public partial class ExactOnlineProvider :
        IConnectionDataProvider,
        IDataProvider,
        DrabeDexProvider,
        IBasicProviderInfo,
        IDmlProvider,
        ISupportsOAuth,
        IDocumentManagement
    {

        /// <summary>
        /// Writes the flag and a trace line only when the value differs from the current one, so
        /// repeated calls with the same value neither log nor change anything.
        /// </summary>
        public void SetIsExactOnlineAccountancySubscription(GlobalState owner, ExecutionOptions executionOptions, bool value)
        {
            if (value != isAccountancy)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Change Is Exact Online accountancy Subscription from {isAccountancy} to {value}.", "itgeneor539");

                isAccountancy = value;
            }
        }

        /// <summary>
        /// Same change-only pattern as the accountancy flag, applied to the premium flag and its
        /// own trace code.
        /// </summary>
        public void SetIsExactOnlinePremiumSubscription(GlobalState owner, ExecutionOptions executionOptions, bool value)
        {
            if (value != isPremium)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Change is Exact Online Premium Subscription from {isPremium} to {value}.", "itgeneor689");

                isPremium = value;
            }
        }

        /// <summary>
        /// Same change-only pattern, for the app developer flag.
        /// </summary>
        public void SetIsExactOnlineAppDeveloperSubscription(GlobalState owner, ExecutionOptions executionOptions, bool value)
        {
            if (value != isDeveloper)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Change is Exact Online App Developer Subscription from {isDeveloper} to {value}.", "itgeneor701");

                isDeveloper = value;
            }
        }

        /// <summary>
        /// Gets the partitions used.
        ///
        /// Partitions used by GUID.
        /// </summary>
        public ConcurrentDictionary<string, ConcurrentDictionary<string, ConcurrentDictionary<string, string>>> PartitionsUsedPerBillingIdAndReference
        {
            // Builds a new three-level map on every read: reference execution id, then user id,
            // then partition key to value, merged from all connections.
            get
            {
                var result = new ConcurrentDictionary<string, ConcurrentDictionary<string, ConcurrentDictionary<string, string>>>();

                // A property getter has no caller context, so DefaultGlobalState and null
                // execution options are used for both the connection list and each connection's
                // lookup.
                foreach (var dataProvider in GetConnections(DefaultGlobalState, null))
                {
                    foreach (var referenceExecutionIdUsed in dataProvider.GetPartitionsUsedPerBillingIdAndReference(DefaultGlobalState, null))
                    {
                        var referenceExecutionId = referenceExecutionIdUsed.Key;

                        ConcurrentDictionary<string, ConcurrentDictionary<string, string>> partitionsPerUser;

                        // The second level is created only the first time a reference id is seen,
                        // so data from later connections with the same id is merged into it rather
                        // than replacing it.
                        if (result.TryGetValue(referenceExecutionId, out partitionsPerUser) == false)
                        {
                            partitionsPerUser =
                                new ConcurrentDictionary<string, ConcurrentDictionary<string, string>>();

                            // GetOrAdd stores the dictionary created just above, and the loop
                            // below fills that same instance.
                            result.GetOrAdd(referenceExecutionId, partitionsPerUser);
                        }

                        foreach (var userPartitionsUsed in referenceExecutionIdUsed.Value)
                        {
                            var userId = userPartitionsUsed.Key;

                            ConcurrentDictionary<string, string> partitionsUsed;

                            // Each user id gets its own partition dictionary, created on first
                            // sight and reused for that user by later connections.
                            if (partitionsPerUser.TryGetValue(userId, out partitionsUsed) == false)
                            {
                                partitionsUsed =
                                    new ConcurrentDictionary<string, string>();

                                partitionsPerUser.GetOrAdd(userId, partitionsUsed);
                            }

                            foreach (
                                var elementPartitionUsed in userPartitionsUsed.Value)
                            {
                                // GetOrAdd never overwrites, so on a duplicate partition key the
                                // value from the earlier connection wins. Example: A gives
                                // R/U/"1"="x" and B gives R/U/"1"="y" and "2"="z", which yields
                                // R/U/{"1":"x","2":"z"}.
                                partitionsUsed.GetOrAdd(
                                    elementPartitionUsed.Key, elementPartitionUsed.Value);
                            }
                        }
                    }
                }

                // All dictionaries are created here, so changing the returned object leaves the
                // connections' own collections untouched.
                return result;
            }
        }

        /// <summary>
        /// Gets the maximum number of usable partitions.
        /// </summary>
        /// <param name="owner">Global state where active commands are administrated.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <returns>Maximum number if defined.</returns>
        public int? GetMaximumNumberOfUsablePartitions(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Passes only owner, options, DataContainerId and Manager to the REST provider, with
            // every other argument null, and returns its answer unchanged.
            return RestProvider.GetMaximumNumberOfUsablePartitions(owner, executionOptions, null, null, null, DataContainerId, Manager, null, null, null);
        }

        /// <summary>
        /// Forwards the selection to every connection, records one SubProviderResult per connection
        /// and returns the aggregate of those results. A failing connection does not stop the
        /// others.
        /// </summary>
        public ActionResultStatus SetSelectedPartitions(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SetPartitionMode setPartitionMode,
            string[] partitions)
        {
            // Overwritten by the aggregate before returning. It only shows up in a recorded result
            // when the first connection throws, because a failing connection records whatever
            // status the variable already holds.
            var result = ActionResultStatus.Incapable;
            var exceptions = new List<SubProviderResult>();

            foreach (var connectionDataProvider in GetConnections(owner, executionOptions))
            {
                Exception subException = null;

                try
                {
                    // The cast picks the IDataProvider implementation of each connection.
                    result = (connectionDataProvider as IDataProvider).SetSelectedPartitions(owner, executionOptions,
                        sqlExecutionStep,
                        setPartitionMode,
                        partitions);

                    // The finally block still runs on continue, so successful connections are also
                    // added to the result list.
                    continue;
                }
                catch (ValidationException e)
                    when (e.MessageCode == "itgengpr012")
                {
                    // Unlicensed partitions used.

                    if (setPartitionMode == SetPartitionMode.SpecificList) // Explicitly requested?
                    {
                        // Only for an explicit list does the code work out which requested codes
                        // are unlicensed. The set also drops duplicate codes, so each division is
                        // checked once.
                        var partitionCodesSelectedNotLicensed =
                            new HashSet<string>(partitions);

                        // Codes that match no division row are not looked at further and never
                        // appear in the rebuilt message.
                        var selectedDivisions =
                            GetDivisionsFromPartitionSelection(owner, executionOptions,
                                partitionCodesSelectedNotLicensed);

                        var divisionsUnlicensed = new List<string>();

                        foreach (var selectedDivision in selectedDivisions)
                        {
                            // Convert the division to a partition.
                            var partition = RestProvider.DivisionToPartition(
                                owner, executionOptions,
                                selectedDivision, false, false, null);

                            // Each matched division is turned into a partition and checked against
                            // the license for this application and container. The extra out value
                            // is discarded.
                            var result1 = ((GenericProvider)RestProvider).IsPartitionUseLicensed(
                                owner, executionOptions,
                                Draritix.Basics.Application.GetMyApp(owner, executionOptions), DataContainerId,
                                partition, out _);

                            if (result1 == false)
                            {
                                // The division code is needed for the user message, so an
                                // unlicensed division without one ends the whole call with a
                                // system exception. An exception thrown inside a catch block is
                                // not caught by the sibling catch below.
                                if (string.IsNullOrEmpty(selectedDivision.CodeAsString))
                                {
                                    throw new
                                        DraritixSystemException(owner, executionOptions, "itgeneor803", "Code as string missing.");
                                }

                                divisionsUnlicensed.Add(selectedDivision.CodeAsString);
                            }
                        }

                        // When no unlicensed division could be identified, the original validation
                        // exception is kept as this connection's error.
                        if (divisionsUnlicensed.Count > 0)
                        {
                            if (divisionsUnlicensed.Count == 1)
                            {
                                var code = divisionsUnlicensed.First();
                                // A single unlicensed code of "1" gets its own message code and
                                // translations (eor170). Any other single code uses eor169.
                                if (code == "1")
                                {
                                    e = new ValidationException(owner, executionOptions, "itgeneor170",
                                        StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor170_user_message_par1"), code),
                                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor170_hint"));
                                }
                                else
                                {
                                    e = new ValidationException(owner, executionOptions, "itgeneor169",
                                        StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor169_user_message_par1"), code),
                                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor169_hint"));
                                }
                            }
                            else
                            {
                                // Several codes are listed in one message, joined with a comma,
                                // e.g. "12" and "34" become "12, 34".
                                e = new ValidationException(owner, executionOptions, "itgeneor156",
                                    StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_eol_unlicensed_divisions_in_selection_par1"),
                                    StringifyFormat.JoinNull(", ", divisionsUnlicensed)),
                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor156_hint"));
                            }
                        }
                    }

                    // The exception, rebuilt or original, is recorded as this connection's failure
                    // instead of being rethrown.
                    subException = e;

                    continue;
                }
                catch (Exception e)
                {
                    // Any other failure is simplified and recorded, again without rethrowing.
                    subException = Draritix.Basics.ErrorConstants.SimplifyException(owner, executionOptions, e);

                    continue;
                }
                finally
                {
                    // Runs for success and for both caught cases, so the list has one entry for
                    // each connection that was reached.
                    exceptions.Add(new SubProviderResult(connectionDataProvider.Name, result, null, subException));
                }
            }

            // The per-connection results are reduced to one status by AggregateSubProviderStatus.
            result = AggregateSubProviderStatus(owner, executionOptions, exceptions);

            return result;
        }

        /// <summary>
        /// Get the Exact divisions matching the selected partition codes.
        /// </summary>
        internal IEnumerable<Row> GetDivisionsFromPartitionSelection(GlobalState owner,
            ExecutionOptions executionOptions,
            IEnumerable<string> selectedPartitionsCodes)
        {
            // When SystemDivisionRows is null the result is empty. Otherwise the filter is
            // deferred and runs only when enumerated, matching each row's CodeAsString against the
            // given codes.
            return SystemDivisionRows?.Where(row => selectedPartitionsCodes.Contains(row.CodeAsString)) ??
                   Array.Empty<Row>();
        }

        /// <summary>
        /// Find the Exact division matching the selected partition code.
        /// </summary>
        internal Row FindSelectedDivisionsByPartitionCode(GlobalState owner, ExecutionOptions executionOptions,
            string selectedPartitionCode)
        {
            // A null code matches the first row whose Code is null, and any other code is compared
            // with CodeAsString. Returns null when there are no rows or no match.
            return SystemDivisionRows?.Where(row => selectedPartitionCode == null ? row.Code == null : row.CodeAsString == selectedPartitionCode).FirstOrDefault();
        }

        /// <summary>
        /// Always reports Incapable with a null column collection, so callers must handle both.
        /// </summary>
        public (ActionResultStatus, DatabaseColumnDefinitionCollection) GetQueryMetadata(GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep, string baseObject, string actionSql, ParameterList parameters)
        {
            // No support for this method but can be extended to fetch generic information from all generic providers.

            return (ActionResultStatus.Incapable, null);
        }

        /// <summary>
        /// Merges the database-derived metadata of each connection into one new container.
        /// Connections that return null are skipped.
        /// </summary>
        public DataContainerMetadata GetDatabaseDerivedMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            var result = new DataContainerMetadata(owner, executionOptions, this);

            foreach (var connectionDataProvider in GetConnections(owner, executionOptions))
            {
                var databaseDerivedMetadata = connectionDataProvider.GetDatabaseDerivedMetadata(owner, executionOptions, sqlExecutionStep);

                if (databaseDerivedMetadata != null)
                {
                    result.AddRange(owner, executionOptions, sqlExecutionStep, databaseDerivedMetadata);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the database metadata of generic factories that were active for ths provider.
        ///
        /// This method is the most important metadata method specifying what can be done from the user perspective.
        /// </summary>
        /// <param name="owner">Global state where active commands are administrated.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">Indicator whether metadata retrieval is still valid.</param>
        /// <returns>Database metadata.</returns>
        public (ActionResultStatus, DatabaseMetadata) GetDatabaseMetadata(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // Metadata is only built while the provider is open. Otherwise a trace line is written
            // and Error with null metadata is returned.
            if (IsOpened)
            {
                var combinedDataContainerMetadata = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

                // The capacity is preset to the source count, and each object definition is added
                // again under its fully qualified name.
                var publicDataContainerMetadata =
                    new DataContainerMetadata(owner, executionOptions, this, combinedDataContainerMetadata.Count);

                foreach (var combinedObjectDefinition in combinedDataContainerMetadata)
                {
                    publicDataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep,
                        combinedObjectDefinition.ObjectDefinition.GetFullQualifiedName(owner, executionOptions,
                            sqlExecutionStep),
                        combinedObjectDefinition.ObjectDefinition);
                }

                var result = new DatabaseMetadata();

                // The whole collection is stored under this provider's ShortName as the single
                // entry of the result.
                result.AddSafe(
                    owner, executionOptions,
                    ShortName,
                    publicDataContainerMetadata);

                return (ActionResultStatus.Successful, result);
            }

            DraritixTrace.WriteLine(owner, executionOptions, "Get database metadata not possible since provider not open.", "itgeneor660");

            return (ActionResultStatus.Error, null);
        }

        /// <summary>
        /// Explicit interface implementation, so it is reached only through an IDataProvider
        /// reference. It loads metadata on demand and throws rather than returning null.
        /// </summary>
        DataContainerMetadata IDataProvider.GetDataContainerMetadata(
            GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            EnsureMetadataLoaded(owner, executionOptions, sqlExecutionStep);

            if (dataContainerMetadata == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgeneor765", "Could not retrieve generic metadata.");
            }

            return dataContainerMetadata;
        }

        /// <summary>
        /// Get metadata about the generic information.
        /// </summary>
        /// <param name="owner">Global state where active commands are administrated.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">Indicator whether metadata retrieval is still valid.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [MemberNotNull("combinedDataContainerMetadata")]
        private void EnsureCombinedDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            // The lock makes sure only one thread builds the public metadata.
            // activeDataContainerMetadata serves as the built-once marker, so later calls do
            // nothing.
            lock (metadataLock)
            {
                if (activeDataContainerMetadata == null)
                {
                    // Building needs combinedDataContainerMetadata to be present, and without it a
                    // system exception is thrown.
                    if (combinedDataContainerMetadata == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgeneor697", "Can't retrieve metadata.");
                    }

                    activeDataContainerMetadata = combinedDataContainerMetadata.Value;

                    // Each combined definition is added again under its fully qualified name, the
                    // same shape that GetDatabaseMetadata produces.
                    var combinedMetadataOfSubProviders =
                        GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

                    var publicDataContainerMetadata =
                        new DataContainerMetadata(owner, executionOptions, this, combinedMetadataOfSubProviders.Count);

                    foreach (var combinedObjectDefinition in combinedMetadataOfSubProviders)
                    {
                        publicDataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep,
                            combinedObjectDefinition.ObjectDefinition.GetFullQualifiedName(owner, executionOptions,
                                sqlExecutionStep),
                            combinedObjectDefinition.ObjectDefinition);
                    }

                    // The field is assigned only after the collection is fully filled, so readers
                    // never see it half built.
                    dataContainerMetadata = publicDataContainerMetadata;
                }
            }
        }
        #region Trace.

        /// <summary>
        /// Sums the REST and XML figures, and a missing provider contributes 0.
        /// </summary>
        public double HttpMemoryCacheMissesFetchTimeMsTotal => (RestProvider?.HttpFetchAndCacheStatistics.GetHttpMemoryCacheMissesFetchTimeMsTotal(DefaultGlobalState, null) ?? 0)
                                                               + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpMemoryCacheMissesFetchTimeMsTotal(DefaultGlobalState, null) ?? 0);

        /// <summary>
        /// An absent provider takes part in the comparison as 0. For example, a REST minimum of 12
        /// ms with no XML provider gives Math.Min(12, 0) = 0.
        /// </summary>
        public double HttpMemoryCacheMissesFetchTimeMsMin =>
            Math.Min((RestProvider?.HttpFetchAndCacheStatistics.GetHttpMemoryCacheMissesFetchTimeMsMin(DefaultGlobalState, null) ?? 0),
                (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpMemoryCacheMissesFetchTimeMsMin(DefaultGlobalState, null) ?? 0));

        /// <summary>
        /// Takes the larger of the two maximums. For example, REST 40 ms and XML 25 ms give 40.
        /// </summary>
        public double HttpMemoryCacheMissesFetchTimeMsMax =>
            Math.Max((RestProvider?.HttpFetchAndCacheStatistics.GetHttpMemoryCacheMissesFetchTimeMsMax(DefaultGlobalState, null) ?? 0),
                (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpMemoryCacheMissesFetchTimeMsMax(DefaultGlobalState, null) ?? 0));

        /// <summary>
        /// Entry counts of both memory caches added together.
        /// </summary>
        public int HttpMemoryCacheCount => (RestProvider?.HttpFetchAndCacheStatistics.GetHttpMemoryCacheCount(DefaultGlobalState, null) ?? 0)
                                           + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpMemoryCacheCount(DefaultGlobalState, null) ?? 0);

        /// <summary>
        /// Memory cache sizes added together, in whatever unit each provider reports.
        /// </summary>
        public long HttpMemoryCacheSize => (RestProvider?.HttpFetchAndCacheStatistics.GetHttpMemoryCacheSize(DefaultGlobalState, null) ?? 0)
                                           + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpMemoryCacheSize(DefaultGlobalState, null) ?? 0);

        /// <summary>
        /// Hit counts of both providers summed. Each read queries both providers again, so
        /// consecutive reads can differ.
        /// </summary>
        public int HttpMemoryCacheHits => (RestProvider?.HttpFetchAndCacheStatistics.GetHttpMemoryCacheHits(DefaultGlobalState, null) ?? 0)
                                          + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpMemoryCacheHits(DefaultGlobalState, null) ?? 0);

        /// <summary>
        /// Disk cache hit counts for unsupported encryption, summed over both providers.
        /// </summary>
        public int HttpDiskCacheUnsupportedEncryptionHits => (RestProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheUnsupportedEncryptionHits(DefaultGlobalState, null) ?? 0)
                                                             + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheUnsupportedEncryptionHits(DefaultGlobalState, null) ?? 0);

        /// <summary>
        /// Disk read operation counts summed. The decrypt and decompress counters below are summed
        /// the same way.
        /// </summary>
        public long HttpDiskCacheReadOperations => (RestProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheReadOperations(DefaultGlobalState, null) ?? 0)
                                                   + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheReadOperations(DefaultGlobalState, null) ?? 0);

        public long HttpDiskCacheReadDecryptOperations => (RestProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheReadDecryptOperations(DefaultGlobalState, null) ?? 0)
                                                          + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheReadDecryptOperations(DefaultGlobalState, null) ?? 0);

        public long HttpDiskCacheReadDecompressOperations => (RestProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheReadDecompressOperations(DefaultGlobalState, null) ?? 0)
                                                             + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheReadDecompressOperations(DefaultGlobalState, null) ?? 0);

        /// <summary>
        /// Byte totals after decompression, summed over both providers.
        /// </summary>
        public long HttpDiskCacheReadDecompressedBytes => (RestProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheReadDecompressedBytes(DefaultGlobalState, null) ?? 0)
                                                          + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheReadDecompressedBytes(DefaultGlobalState, null) ?? 0);

        public long HttpDiskCacheReadDecryptedBytes => (RestProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheReadDecryptedBytes(DefaultGlobalState, null) ?? 0)
                                                       + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheReadDecryptedBytes(DefaultGlobalState, null) ?? 0);

        /// <summary>
        /// Raw disk read byte totals summed. Nothing is derived from them here.
        /// </summary>
        public long HttpDiskCacheReadBytes => (RestProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheReadBytes(DefaultGlobalState, null) ?? 0)
                                              + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheReadBytes(DefaultGlobalState, null) ?? 0);

        /// <summary>
        /// Disk write operation counts summed.
        /// </summary>
        public long HttpDiskCacheWriteOperations => (RestProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheWriteOperations(DefaultGlobalState, null) ?? 0)
                                                    + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheWriteOperations(DefaultGlobalState, null) ?? 0);

        /// <summary>
        /// Decrypt durations are added up, not averaged, so the value is total milliseconds across
        /// both providers.
        /// </summary>
        public double HttpDiskCacheReadDecryptDurationMs => (RestProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheReadDecryptDurationMs(DefaultGlobalState, null) ?? 0)
                                                          + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheReadDecryptDurationMs(DefaultGlobalState, null) ?? 0);

        /// <summary>
        /// Encrypt durations are likewise a combined total in milliseconds.
        /// </summary>
        public double HttpDiskCacheWriteEncryptDurationMs => (RestProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheWriteEncryptDurationMs(DefaultGlobalState, null) ?? 0)
                                                           + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheWriteEncryptDurationMs(DefaultGlobalState, null) ?? 0);

        /// <summary>
        /// Encrypting write counts, summed.
        /// </summary>
        public long HttpDiskCacheWriteEncryptOperations => (RestProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheWriteEncryptOperations(DefaultGlobalState, null) ?? 0)
                                                           + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheWriteEncryptOperations(DefaultGlobalState, null) ?? 0);

        /// <summary>
        /// Compressing write counts summed, like the other disk cache counters.
        /// </summary>
        public long HttpDiskCacheWriteCompressOperations => (RestProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheWriteCompressOperations(DefaultGlobalState, null) ?? 0)
                                                            + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheWriteCompressOperations(DefaultGlobalState, null) ?? 0);

        #pragma warning restore 1591

        #endregion // Trace.
    }
}
