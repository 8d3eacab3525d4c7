using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Draritix.Basics;
using Newtonsoft.Json;
using DateTime = System.DateTime;
using File = System.IO.File;
using DmlBatchFailureMode = Draritix.Data.DmlBatchFailureMode;
using System.Net.Http;

namespace Draritix.Data.Providers.ExactOnline
{
    /**
      <summary>
      Provider speciaal voor Exact Online.
      </summary>
    */
    public partial class ExactOnlineProvider : IConnectionDataProvider, IDataProvider, DrabeDexProvider, Draritix.Basics.IBasicProviderInfo, IDmlProvider, ISupportsOAuth, IDocumentManagement, IPreemptiveLoadSource, IFileManagementProvider, IFileManagementWebAddressProvider
    {

        /// <summary>
        /// How batch failures in array bind/execute scenarios should be treated.
        /// A.k.a. transactional behavior.
        /// </summary>
        /// <seealso cref="Draritix.Basics.DmlBatchFailureMode"/>
        public virtual DmlBatchFailureMode InsertBulkFailureMode => DmlBatchFailureMode.Unknown;

        /// <summary>
        /// Builds a new dictionary on every call, so adding or removing entries in the result never
        /// reaches the sources. Keys from all sources are united and a key present in several
        /// sources is merged in argument order. No sources, or only empty ones, give an empty
        /// dictionary. Each argument must be non-null because SelectMany enumerates every one.
        /// </summary>
        private ConcurrentDictionary<string, SessionIOStatistic> MergeStatisticsByPartition(params ConcurrentDictionary<string, SessionIOStatistic>[] statistics)
        {
            ConcurrentDictionary<string, SessionIOStatistic> resultStatistic = new ConcurrentDictionary<string, SessionIOStatistic>();

                // Flattens the sources in the order passed, which is REST, XML, Premium for every
                // caller here.
                foreach (KeyValuePair<string, SessionIOStatistic> otherKeyValue in statistics.SelectMany(x => x))
                {
                    // The first occurrence of a key is stored as it is, without any merge.
                    if (!resultStatistic.TryGetValue(otherKeyValue.Key, out var existing))
                    {
                        resultStatistic.TryAdd(otherKeyValue.Key, otherKeyValue.Value);
                    }
                    else
                    {
                        // A key that was already seen is combined with the new value. For example,
                        // if partition "A" appears in the REST and Premium statistics but not in
                        // XML, the result holds REST.Merge(Premium) for "A".
                        SessionIOStatistic newSessionStatistic = existing.Merge(otherKeyValue.Value);

                        // I know, overwriting, but we don't need an atomic update.                    
                        resultStatistic[otherKeyValue.Key] = newSessionStatistic;
                    }
                }

            return resultStatistic;
        }

        /// <summary>
        /// Retrieves a data container for persisting credentials.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Current execution options.</param>
        /// <param name="sqlExecutionStep">Optional SQL execution step of the explain plan.</param>
        public SerializableCredentialsDataContainer GetCredentialsDataContainer(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // Credential persistence is handled by the REST provider alone.
            return RestProvider.GetCredentialsDataContainer(owner, executionOptions, sqlExecutionStep);
        }

        /// <summary>
        /// Sets a custom data container for persisting credentials.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Current execution options.</param>
        /// <param name="sqlExecutionStep">Optional SQL execution step of the explain plan.</param>
        /// <param name="credentialsDataContainer">Container for any persisted credentials.</param>
        public void SetCredentialsDataContainer(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableCredentialsDataContainer credentialsDataContainer)
        {
            RestProvider.SetCredentialsDataContainer(owner, executionOptions, sqlExecutionStep, credentialsDataContainer);
        }

        /// <summary>
        /// Sessie I/O statistiek per schema/database.
        /// </summary>
        public ConcurrentDictionary<string, SessionIOStatistic> SessionIOStatisticByPartition
        {
            get
            {
                // A new merged dictionary is built on each read, so callers should keep the result
                // instead of reading the property repeatedly in a loop.
                return MergeStatisticsByPartition(RestProvider.SessionIOStatisticByPartition, XmlProvider.SessionIOStatisticByPartition, PremiumProvider.SessionIOStatisticByPartition);
            }
        }

        /// <summary>
        /// Data container alias.
        /// </summary>
        public string DataContainerAlias
        {
            get
            {
                // The alias comes from the REST provider only.
                return RestProvider.DataContainerAlias;
            }
        }

        /// <summary>
        /// Data container alias, not <c>null</c>.
        /// </summary>
        public string DataContainerAliasNotNull
        {
            get
            {
                return RestProvider.DataContainerAliasNotNull;
            }
        }

        /// <summary>Gets partitions to know before information exploration.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Current execution options.</param>
        public PartitionCollection GetPartitionCollectionBootstrap(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Before the sub-providers exist there are no bootstrap partitions, so an empty
            // collection is returned instead of failing.
            if (RestProvider == null)
            {
                return new PartitionCollection();
            }

            return RestProvider.GetPartitionCollectionBootstrap(owner, executionOptions);
        }

        /// <summary>
        /// Rate limiter per partition.
        /// </summary>
        /// <returns>Rate limiters.</returns>
        public virtual IEnumerable<SlotbasedRateLimit> GetSlotBasedRateLimiters(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The capacity of 4 is only a starting size, and the list grows if the providers
            // return more limiters.
            List<SlotbasedRateLimit> resultList = new List<SlotbasedRateLimit>(4);

            // Only enabled sub-providers contribute, and their limiters are concatenated without
            // removing duplicates.
            foreach (var provider in EnumerateEnabledProviders(owner, executionOptions))
            {
                resultList.AddRange(provider.GetSlotBasedRateLimiters(owner, executionOptions));
            }

            return resultList;
        }

        /// <summary>
        /// Default partition.
        /// </summary>
        public Partition DefaultPartitionForRateLimits => RestProvider.DefaultPartitionForRateLimits;

        /// <summary>
        /// Message as provided by the database.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Current execution options.</param>
        public List<DatabaseMessage> GetDatabaseMessages(GlobalState owner, ExecutionOptions executionOptions)
        {
            List<DatabaseMessage> resultList = new List<DatabaseMessage>();

            // Messages keep the order of the enabled sub-providers and are not deduplicated.
            foreach (var provider in EnumerateEnabledProviders(owner, executionOptions))
            {
                resultList.AddRange(provider.GetDatabaseMessages(owner, executionOptions));
            }

            return resultList;
        }
    }
}
