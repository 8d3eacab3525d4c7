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
        /// Should the REST provider be used for data retrieval.
        /// Requires a connection with REST services at
        /// http://start.exactonline.nl.
        /// </summary>
        public bool UseRestProvider
        {
            // This flag is set only from within this class. It tells whether the REST connection
            // takes part.
            get => kim;
            private set => kim = value;
        }

        /// <summary>
        /// Should the XML provider be used for data retrieval.
        /// Requires a connection as described in
        /// https://support.exactonline.com/community/t5/api-integration/xml-api-connector/ta-p/591831.
        /// </summary>
        public bool UseXmlProvider
        {
            // This flag is set only from within this class. It tells whether the XML connection
            // takes part.
            get => kin;
            private set => kin = value;
        }

        /// <summary>
        /// Return username and division.
        /// </summary>
        public string GetUserLogOnCode(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Only the REST connection is asked, also when only the XML provider is in use.
            return RestProvider.GetUserLogOnCode(owner, executionOptions);
        }

        /// <summary>
        /// Return the password for the parent connection provider.
        /// </summary>
        /// <returns>Connection password or <c>null</c> if not set.</returns>
        public string Password => RestProvider.Password;

        public void SetIsExactOnlineAccountancySubscription(GlobalState owner, ExecutionOptions executionOptions, bool value)
        {
            // Trace and assign only on an actual change, so repeated sets with the same value
            // leave no trace lines.
            if (value != kip)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Change Is Exact Online accountancy Subscription from {kip} to {value}.", "itgeneor539");

                kip = value;
            }
        }

        public bool GetIsExactOnlineAccountancySubscription(GlobalState owner, ExecutionOptions executionOptions)
        {
            return kip;
        }

        public void SetIsExactOnlinePremiumSubscription(GlobalState owner, ExecutionOptions executionOptions, bool value)
        {
            // Trace and assign only on an actual change, so repeated sets with the same value
            // leave no trace lines.
            if (value != kiq)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Change is Exact Online Premium Subscription from {kiq} to {value}.", "itgeneor689");

                kiq = value;
            }
        }

        public bool GetIsExactOnlinePremiumSubscription(GlobalState owner, ExecutionOptions executionOptions)
        {
            return kiq;
        }

        public void SetIsExactOnlineAppDeveloperSubscription(GlobalState owner, ExecutionOptions executionOptions, bool value)
        {
            // Trace and assign only on an actual change, so repeated sets with the same value
            // leave no trace lines.
            if (value != kir)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Change is Exact Online App Developer Subscription from {kir} to {value}.", "itgeneor701");

                kir = value;
            }
        }

        public bool GetIsExactOnlineAppDeveloperSubscription(GlobalState owner, ExecutionOptions executionOptions)
        {
            return kir;
        }

        public bool GetIsExactOnlineEntrepreneurSubscription(GlobalState owner, ExecutionOptions executionOptions)
        {
            // No separate flag is stored for this. Every non-accountancy subscription counts as
            // entrepreneur.
            return !GetIsExactOnlineAccountancySubscription(owner, executionOptions);
        }

        /// <summary>
        /// Connection opened at which point in time in the Universal Time Coordinated (UTC).
        /// </summary>
        public DateTime? ConnectionOpenedAtUtc => RestProvider.ConnectionOpenedAtUtc;

        /// <summary>
        /// Gets the partitions used.
        ///
        /// Partitions used by GUID.
        /// </summary>
        public ConcurrentDictionary<string, ConcurrentDictionary<string, ConcurrentDictionary<string, string>>> PartitionsUsedPerBillingIdAndReference
        {
            get
            {
                var result = new ConcurrentDictionary<string, ConcurrentDictionary<string, ConcurrentDictionary<string, string>>>();

                // The merge walks sub-providers in the order GetSubProviders returns them, with
                // null execution options.
                foreach (var dataProvider in GetSubProviders(kgi, null))
                {
                    foreach (var referenceExecutionIdUsed in dataProvider.PartitionsUsedPerBillingIdAndReference)
                    {
                        var referenceExecutionId = referenceExecutionIdUsed.Key;

                        ConcurrentDictionary<string, ConcurrentDictionary<string, string>> partitionsPerUser;

                        // The result is built fresh on every get. Changing the returned
                        // dictionaries does not affect the sub-providers.
                        if (result.TryGetValue(referenceExecutionId, out partitionsPerUser) == false)
                        {
                            partitionsPerUser =
                                new ConcurrentDictionary<string, ConcurrentDictionary<string, string>>();

                            result.GetOrAdd(referenceExecutionId, partitionsPerUser);
                        }

                        foreach (var userPartitionsUsed in referenceExecutionIdUsed.Value)
                        {
                            var userId = userPartitionsUsed.Key;

                            ConcurrentDictionary<string, string> partitionsUsed;

                            if (partitionsPerUser.TryGetValue(userId, out partitionsUsed) == false)
                            {
                                partitionsUsed =
                                    new ConcurrentDictionary<string, string>();

                                partitionsPerUser.GetOrAdd(userId, partitionsUsed);
                            }

                            foreach (
                                var elementPartitionUsed in userPartitionsUsed.Value)
                            {
                                // GetOrAdd keeps an existing entry. When two sub-providers report
                                // the same partition key for the same reference and user, the
                                // value of the first one wins.
                                partitionsUsed.GetOrAdd(
                                    elementPartitionUsed.Key, elementPartitionUsed.Value);
                            }
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Gets or sets the collection with selected partition codes.
        /// </summary>
        protected string[] SelectedPartitionCodes
        {
            // Union removes codes selected in both connections and keeps the REST codes first. A
            // null selection on either side counts as empty, so the result is never null.
            get =>
                ExtensionMethods.EmptyIfNull(RestProvider.SelectedDivisions).Union(ExtensionMethods.EmptyIfNull(XmlProvider.SelectedDivisions))
                    .ToArray();
            set
            {
                // Both connections receive the same array, so a later get returns the union of
                // identical selections.
                RestProvider.SelectedDivisions = value;
                XmlProvider.SelectedDivisions = value;
            }
        }

        /// <summary>
        /// Gets or sets the session altered data.
        /// </summary>
        /// <value>
        /// The session changed rows.
        /// </value>
        public List<SessionChangedRow> SessionChangedRows =>
            RestProvider.SessionChangedRows.Union(XmlProvider.SessionChangedRows).ToList();

        /// <summary>
        /// Gets the native call semaphore statistics.
        /// </summary>
        /// <param name="owner">Global state where active commands are administrated.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <returns>Number of queries since last reset if available.</returns>
        public decimal? GetNativeCallSemaphoreStatistics(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The count comes from the REST connection alone. XML calls are not included.
            return RestProvider.GetNativeCallSemaphoreStatistics(owner, executionOptions);
        }

        /// <summary>
        /// Resets the native call semaphore statistics.
        /// </summary>
        /// <param name="owner">Global state where active commands are administrated.</param>
        /// <param name="executionOptions">Execution options.</param>
        public void ResetNativeCallSemaphoreStatistics(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Only the REST counter is reset, which matches the getter above.
            RestProvider.ResetNativeCallSemaphoreStatistics(owner, executionOptions);
        }

        /// <summary>
        /// Gets the maximum number of partition workers.
        /// </summary>
        /// <param name="owner">Global state where active commands are administrated.</param>
        /// <param name="executionOptions">Execution options.</param>
        public (int, int) GetMaximumNumberPartitionWorkers(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Worker limits come from the REST connection only.
            return RestProvider.GetMaximumNumberPartitionWorkers(owner, executionOptions);
        }

        /// <summary>
        /// Gets the maximum number parallel SQL.
        /// </summary>
        /// <param name="owner">Global state where active commands are administrated.</param>
        /// <param name="executionOptions">Execution options.</param>
        public int? GetMaximumNumberOfParallelNativeCallRequests(GlobalState owner, ExecutionOptions executionOptions)
        {
            return RestProvider.GetMaximumNumberOfParallelNativeCallRequests(owner, executionOptions);
        }

        /// <summary>
        /// Gets the current maximum number of parallel SQL calls allowed for a partition worker (and only that).
        /// </summary>
        /// <param name="owner">Global state where active commands are administrated.</param>
        /// <param name="executionOptions">Execution options.</param>
        public int GetCurrentMaximumNumberOfParallelNativeCallRequests(GlobalState owner, ExecutionOptions executionOptions)
        {
            return RestProvider.GetCurrentMaximumNumberOfParallelNativeCallRequests(owner, executionOptions);
        }

        /// <summary>
        /// Gets the maximum number of usable partitions.
        /// </summary>
        /// <param name="owner">Global state where active commands are administrated.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <returns>Maximum number if defined.</returns>
        public int? GetMaximumNumberOfUsablePartitions(GlobalState owner, ExecutionOptions executionOptions)
        {
            return RestProvider.GetMaximumNumberOfUsablePartitions(owner, executionOptions);
        }

        /// <summary>
        /// Are string values compared in case-sensitive manner?
        /// </summary>
        public bool StringComparisonIsCaseSensitive => RestProvider.StringComparisonIsCaseSensitive;

        /// <summary>
        /// Are identifier names processed in case-sensitive manner?
        /// </summary>
        public bool IdentifierNameComparisonIsCaseSensitive => RestProvider.IdentifierNameComparisonIsCaseSensitive;

        #region Transactioning.

        /// <summary>
        /// Gets the database version.
        /// </summary>
        /// <param name="owner">Owner of the activity.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <returns>String with version.</returns>
        public string GetDatabaseVersion(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Version information is read from and written to the REST connection only.
            return RestProvider.GetDatabaseVersion(owner, executionOptions);
        }

        public void SetDatabaseVersion(GlobalState owner, ExecutionOptions executionOptions, string value)
        {
            RestProvider.SetDatabaseVersion(owner, executionOptions, value);
        }

        /// <summary>
        /// Gets the database service tier.
        /// </summary>
        /// <returns>String with service tier.</returns>
        public string DatabaseServiceTier => RestProvider.DatabaseServiceTier;

        /// <summary>
        /// Gets the database pricing tier.
        /// </summary>
        /// <returns>String with pricing tier.</returns>
        public string DatabasePricingTier => RestProvider.DatabasePricingTier;

        /// <summary>
        /// Gets the database pool description.
        /// </summary>
        /// <returns>String with pool description.</returns>
        public string DatabasePoolDescription => RestProvider.DatabasePoolDescription;

        /// <summary>
        /// Gets the database version.
        /// </summary>
        /// <param name="owner">Owner of the activity.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <returns>String with number.</returns>
        public string GetDatabaseVersionNumber(GlobalState owner, ExecutionOptions executionOptions)
        {
            return RestProvider.GetDatabaseVersionNumber(owner, executionOptions);
        }

        public void SetDatabaseVersionNumber(GlobalState owner, ExecutionOptions executionOptions, string value)
        {
            RestProvider.SetDatabaseVersionNumber(owner, executionOptions, value);
        }

        /// <summary>
        /// Get the ID of the last transaction.
        /// </summary>
        /// <returns>ID of last transaction.</returns>
        public long TransactionId => -1L;

        /// <summary>
        /// Get the ID of the last row change.
        /// </summary>
        /// <returns>ID of last row change.</returns>
        public long RowChangeId => -1L;

        #endregion // Transactioning.

        /// <summary>
        /// Should the premium provider be used for data retrieval?
        /// </summary>
        public bool UsePremiumProvider
        {
            // This flag is set only from within this class.
            get => kio;
            private set => kio = value;
        }

        public ActionResultStatus SetSelectedPartitions(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SetPartitionMode setPartitionMode,
            string[] partitions)
        {
            var result = ActionResultStatus.NoChanges;
            var exceptions = new List<SetSelectedPartitionsForProviderException>();

            foreach (var connectionDataProvider in GetSubProviders(owner, executionOptions))
            {
                Exception subException = null;

                try
                {
                    // Each sub-provider's status overwrites the previous one. Only the merged
                    // result after the loop is returned.
                    result = (connectionDataProvider as IDataProvider).SetSelectedPartitions(owner, executionOptions,
                        sqlExecutionStep,
                        setPartitionMode,
                        partitions);

                    // Because of the continue inside try, the finally block still runs. Every
                    // sub-provider therefore adds exactly one entry, with a null exception when it
                    // succeeded.
                    continue;
                }
                catch (ValidationException e)
                    when (e.MessageCode == "itgengpr012")
                {
                    // Unlicensed partitions used.

                    if (setPartitionMode == SetPartitionMode.SetPartitions) // Explicitly requested?
                    {
                        // The set removes duplicate codes from the request and gives a fast
                        // Contains for the division filter.
                        var partitionCodesSelectedNotLicensed =
                            new HashSet<string>(partitions);

                        // If no divisions are known, or none match the requested codes, the list
                        // stays empty. The original exception is then kept.
                        var selectedDivisions =
                            GetDivisionsFromPartitionSelection(owner, executionOptions,
                                partitionCodesSelectedNotLicensed);

                        var divisionsUnlicensed = new List<string>();

                        foreach (var selectedDivision in selectedDivisions)
                        {
                            // Convert the division to a partition.
                            var partition = RestProvider.ConvertDivisionInformationToPartition(
                                owner, executionOptions,
                                selectedDivision, false, false, null);

                            // Licensing is always checked through the REST sub-provider, also when
                            // the failing sub-provider is the XML one.
                            var result1 = ((GenericProvider)RestProvider).IsPartitionUseLicensed(
                                owner, executionOptions,
                                Draritix.Basics.Application.GetMyApp(owner, executionOptions), DataContainerId,
                                partition, out _);

                            if (result1 == false)
                            {
                                // The division code is what the user sees in the message, so a
                                // licensed check that fails on a division without a code is a
                                // system error rather than a silent skip.
                                if (string.IsNullOrEmpty(selectedDivision.CodeAsString))
                                {
                                    throw new
                                        DraritixSystemException(owner, executionOptions, "itgeneor803", "Code as string missing.");
                                }

                                divisionsUnlicensed.Add(selectedDivision.CodeAsString);
                            }
                        }

                        if (divisionsUnlicensed.Count > 0)
                        {
                            // A single unlicensed division gets a singular message. Code "1" has a
                            // message of its own. With several divisions the codes are joined, for
                            // example "2, 5".
                            if (divisionsUnlicensed.Count == 1)
                            {
                                var code = divisionsUnlicensed.First();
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
                                e = new ValidationException(owner, executionOptions, "itgeneor156",
                                    StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_eol_unlicensed_divisions_in_selection_par1"),
                                    StringifyFormat.JoinNull(", ", divisionsUnlicensed)),
                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor156_hint"));
                            }
                        }
                    }

                    // The catch variable may have been replaced above. Whichever exception it now
                    // holds is the one recorded for this sub-provider.
                    subException = e;

                    continue;
                }
                catch (Exception e)
                {
                    // The simplified exception is recorded like any other sub-provider failure and
                    // raised only after all sub-providers have been tried.
                    subException = Draritix.Basics.ErrorConstants.SimplifyException(owner, executionOptions, e);

                    continue;
                }
                finally
                {
                    // The status stored here is the value of result when the block runs.
                    exceptions.Add(new SetSelectedPartitionsForProviderException(connectionDataProvider.Name, result, null, subException));
                }
            }

            // All sub-providers are tried before any error is raised, so one failing connection
            // does not stop the others from getting the selection. The merged outcome replaces the
            // status left by the loop.
            result = RaiseMergedExceptions(owner, executionOptions, exceptions);

            return result;
        }

        /// <summary>
        /// Get the Exact divisions matching the selected partition codes.
        /// </summary>
        internal IEnumerable<Row> GetDivisionsFromPartitionSelection(GlobalState owner,
            ExecutionOptions executionOptions,
            IEnumerable<string> selectedPartitionsCodes)
        {
            // A null division list yields an empty sequence, never null, so callers can enumerate
            // it directly.
            return Divisions?.Where(row => selectedPartitionsCodes.Contains(row.CodeAsString)) ??
                   Array.Empty<Row>();
        }

        /// <summary>
        /// Find the Exact division matching the selected partition code.
        /// </summary>
        internal Row FindSelectedDivisionsByPartitionCode(GlobalState owner, ExecutionOptions executionOptions,
            string selectedPartitionCode)
        {
            // A null code matches divisions whose Code is null, instead of comparing the string
            // form. The result is null when nothing matches or when no divisions are loaded.
            return Divisions?.Where(row => selectedPartitionCode == null ? row.Code == null : row.CodeAsString == selectedPartitionCode).FirstOrDefault();
        }

        /// <summary>
        /// Callers get NoChanges with a null column collection, so they must not assume columns are
        /// returned.
        /// </summary>
        public (ActionResultStatus, DatabaseColumnDefinitionCollection) GetQueryMetadata(GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep, string baseObject, string actionSql, ParameterList parameters)
        {
            // No support for this method but can be extended to fetch generic information from all generic providers.

            return (ActionResultStatus.NoChanges, null);
        }

        public DataContainerMetadata GetDatabaseDerivedMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            var result = new DataContainerMetadata(this);

            // Sub-providers that return no metadata are skipped. The others are added in
            // sub-provider order.
            foreach (var connectionDataProvider in GetSubProviders(owner, executionOptions))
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
            // Metadata needs an open connection. When the provider is closed, the caller gets
            // Error with null metadata and only a trace line explains why.
            if (IsOpened)
            {
                var combinedDataContainerMetadata = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

                var publicDataContainerMetadata =
                    new DataContainerMetadata(this, combinedDataContainerMetadata.Count);

                foreach (var combinedObjectDefinition in combinedDataContainerMetadata)
                {
                    // Objects are keyed by their fully qualified name and published under this
                    // provider's short name.
                    publicDataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep,
                        combinedObjectDefinition.ObjectDefinition.GetFullQualifiedName(owner, executionOptions,
                            sqlExecutionStep),
                        combinedObjectDefinition.ObjectDefinition);
                }

                var result = new DatabaseMetadata();

                result.AddSafe(
                    owner, executionOptions,
                    ShortName,
                    publicDataContainerMetadata);

                // The metadata holds a single entry, keyed by this provider's short name.
                return (ActionResultStatus.Data, result);
            }

            // This trace line is the only record of why Error is returned.
            DraritixTrace.WriteLine(owner, executionOptions, "Get database metadata not possible since provider not open.", "itgeneor660");

            return (ActionResultStatus.Error, null);
        }

        /// <summary>
        /// Get generic data container metadata for Exact Online.
        ///
        /// This method is in active use for all GenericProvider fetches of metadata.
        /// </summary>
        /// <param name="owner">Global state where active commands are administrated.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">Indicator whether metadata retrieval is still valid.</param>
        /// <returns>Generic metadata.</returns>
        public CombinedDataContainerMetadata GetDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            EnsureCombinedDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

            // After the ensure step this field is set, or an exception has been thrown.
            return kij;
        }

        DataContainerMetadata IDataProvider.GetDataContainerMetadata(
            GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            EnsureCombinedDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

            // The ensure step sets this public view together with the combined metadata. A null
            // here means the build did not complete.
            if (kik == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgeneor765", "Could not retrieve generic metadata.");
            }

            return kik;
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
            // The lock ensures that concurrent first calls build the combined and public metadata
            // once. Every later call finds the combined metadata set and leaves without work.
            lock (kil)
            {
                if (kij == null)
                {
                    // Without a metadata source nothing can be built, so this fails hard instead
                    // of leaving the combined metadata null.
                    if (kii == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgeneor697", "Can't retrieve metadata.");
                    }

                    // Assign the combined metadata before building the public view.
                    // GetDataContainerMetadata below calls this method again on the same thread.
                    // The lock is re-entrant, so that call gets in, sees the field already set and
                    // returns at once. If this assignment came after the call, the method would
                    // recurse without end.
                    kij = kii.Value;

                    var combinedDataContainerMetadata =
                        GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

                    var publicDataContainerMetadata =
                        new DataContainerMetadata(this, combinedDataContainerMetadata.Count);

                    foreach (var combinedObjectDefinition in combinedDataContainerMetadata)
                    {
                        publicDataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep,
                            combinedObjectDefinition.ObjectDefinition.GetFullQualifiedName(owner, executionOptions,
                                sqlExecutionStep),
                            combinedObjectDefinition.ObjectDefinition);
                    }

                    kik = publicDataContainerMetadata;
                }
            }
        }

        #region Trace.

        /// <summary>
        /// Gets the HTTP memory cache elements of the first available sub-provider.
        /// </summary>
        public IEnumerable<KeyValuePair<string, HttpResponseCacheObject>> HttpMemoryCacheElements =>
            RestProvider != null ? RestProvider.HttpMemoryCacheElements :
            XmlProvider != null ? XmlProvider.HttpMemoryCacheElements :
            Enumerable.Empty<KeyValuePair<string, HttpResponseCacheObject>>();

        #pragma warning disable 1591

        /// <summary>
        /// A missing sub-provider counts as zero. With REST at 3 and no XML provider, the total is
        /// 3.
        /// </summary>
        public int BulkInsertCount => (RestProvider?.BulkInsertCount ?? 0)
                                      + (XmlProvider?.BulkInsertCount ?? 0);

        public int BulkInsertPageCount =>
            (RestProvider?.BulkInsertPageCount ?? 0)
            + (XmlProvider?.BulkInsertPageCount ?? 0);

        public long BulkInsertRowCount => (RestProvider?.BulkInsertRowCount ?? 0)
            + (XmlProvider?.BulkInsertRowCount ?? 0);

        public long BulkInsertDurationTotalMs => (RestProvider?.BulkInsertDurationTotalMs ?? 0)
            + (XmlProvider?.BulkInsertDurationTotalMs ?? 0);

        public long BulkInsertDurationMaxMs =>
            (RestProvider?.BulkInsertDurationMaxMs ?? 0)
            + (XmlProvider?.BulkInsertDurationMaxMs ?? 0);

        /// <summary>
        /// The totals of both connections are added. For example, 120.5 ms and 30 ms give 150.5 ms.
        /// </summary>
        public double HttpMemoryCacheMissesFetchTimeMsTotal => (RestProvider?.HttpMemoryCacheMissesFetchTimeMsTotal ?? 0)
                                                               + (XmlProvider?.HttpMemoryCacheMissesFetchTimeMsTotal ?? 0);

        public double HttpMemoryCacheMissesFetchTimeMsMin =>
            Math.Min((RestProvider?.HttpMemoryCacheMissesFetchTimeMsMin ?? 0),
                (XmlProvider?.HttpMemoryCacheMissesFetchTimeMsMin ?? 0));

        /// <summary>
        /// A missing sub-provider counts as zero. Because times are never negative, the maximum of
        /// the other one is kept, for example 12.5 against 0 gives 12.5.
        /// </summary>
        public double HttpMemoryCacheMissesFetchTimeMsMax =>
            Math.Max((RestProvider?.HttpMemoryCacheMissesFetchTimeMsMax ?? 0),
                (XmlProvider?.HttpMemoryCacheMissesFetchTimeMsMax ?? 0));

        /// <summary>
        /// Counts and sizes of both caches are added. Entries cached by both connections are
        /// counted twice.
        /// </summary>
        public int HttpMemoryCacheCount => (RestProvider?.HttpMemoryCacheCount ?? 0)
                                           + (XmlProvider?.HttpMemoryCacheCount ?? 0);

        public long HttpMemoryCacheSize => (RestProvider?.HttpMemoryCacheSize ?? 0)
                                           + (XmlProvider?.HttpMemoryCacheSize ?? 0);

        public int HttpMemoryCacheHits => (RestProvider?.HttpMemoryCacheHits ?? 0)
                                          + (XmlProvider?.HttpMemoryCacheHits ?? 0);

        public int HttpDiskCacheUnsupportedEncryptionHits => (RestProvider?.HttpDiskCacheUnsupportedEncryptionHits ?? 0)
                                                             + (XmlProvider?.HttpDiskCacheUnsupportedEncryptionHits ?? 0);

        /// <summary>
        /// Disk cache counters follow the same rule: the two connections are summed and a missing
        /// one adds zero.
        /// </summary>
        public long HttpDiskCacheReadOperations => (RestProvider?.HttpDiskCacheReadOperations ?? 0)
                                                   + (XmlProvider?.HttpDiskCacheReadOperations ?? 0);

        public long HttpDiskCacheReadDecryptOperations => (RestProvider?.HttpDiskCacheReadDecryptOperations ?? 0)
                                                          + (XmlProvider?.HttpDiskCacheReadDecryptOperations ?? 0);

        public long HttpDiskCacheReadDecompressOperations => (RestProvider?.HttpDiskCacheReadDecompressOperations ?? 0)
                                                             + (XmlProvider?.HttpDiskCacheReadDecompressOperations ?? 0);

        public long HttpDiskCacheReadDecompressedBytes => (RestProvider?.HttpDiskCacheReadDecompressedBytes ?? 0)
                                                          + (XmlProvider?.HttpDiskCacheReadDecompressedBytes ?? 0);

        public long HttpDiskCacheReadDecryptedBytes => (RestProvider?.HttpDiskCacheReadDecryptedBytes ?? 0)
                                                       + (XmlProvider?.HttpDiskCacheReadDecryptedBytes ?? 0);

        public long HttpDiskCacheReadBytes => (RestProvider?.HttpDiskCacheReadBytes ?? 0)
                                              + (XmlProvider?.HttpDiskCacheReadBytes ?? 0);

        public long HttpDiskCacheWriteOperations => (RestProvider?.HttpDiskCacheWriteOperations ?? 0)
                                                    + (XmlProvider?.HttpDiskCacheWriteOperations ?? 0);

        public long HttpDiskCacheReadDecryptDurationMs => (RestProvider?.HttpDiskCacheReadDecryptDurationMs ?? 0)
                                                          + (XmlProvider?.HttpDiskCacheReadDecryptDurationMs ?? 0);

        public long HttpDiskCacheWriteEncryptDurationMs => (RestProvider?.HttpDiskCacheWriteEncryptDurationMs ?? 0)
                                                           + (XmlProvider?.HttpDiskCacheWriteEncryptDurationMs ?? 0);

        public long HttpDiskCacheWriteEncryptOperations => (RestProvider?.HttpDiskCacheWriteEncryptOperations ?? 0)
                                                           + (XmlProvider?.HttpDiskCacheWriteEncryptOperations ?? 0);

        public long HttpDiskCacheWriteCompressOperations => (RestProvider?.HttpDiskCacheWriteCompressOperations ?? 0)
                                                            + (XmlProvider?.HttpDiskCacheWriteCompressOperations ?? 0);

        #pragma warning restore 1591

        #endregion // Trace.
    }
}
