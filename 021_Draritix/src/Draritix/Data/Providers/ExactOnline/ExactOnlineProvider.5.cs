using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Draritix.Basics;
using Newtonsoft.Json;
using Draritix.CommonXml.ApiMetadata2;
using Draritix.CommonXml.ApiMetadata2.OData4;
using Draritix.CommonXml.ApiMetadata2.OData4.Profile400;
using Draritix.Data.Providers.ExactOnline.CommandBuilders;
using Draritix.Data.Providers.ExactOnline.DataManager;
using DateTime = System.DateTime;
using File = System.IO.File;
using DmlBatchFailureMode = Draritix.Basics.DmlBatchFailureMode;
using System.Net.Http;
using Draritix.Data.Providers.ExactOnline.ConnectionStringActions;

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
        /// Returns <c>true</c> if the middleware broker determines the maximum number of joins.
        /// </summary>
        public virtual bool IsInfluencerMaximumNumberOfJoins => true;

        /// <summary>
        /// Returns if simple filters in update commands can be passed using the data provider.
        /// </summary>
        public virtual bool SupportsSimpleFilterUpdate => true;

        /// <summary>
        /// Returns if simple filters in delete commands can be passed using the data provider.
        /// </summary>
        public virtual bool SupportsSimpleFilterDelete => true;

        /// <summary>
        /// How batch failures in array bind/execute scenarios should be treated.
        /// A.k.a. transactional behavior.
        /// </summary>
        /// <seealso cref="Draritix.Basics.DmlBatchFailureMode"/>
        public virtual DmlBatchFailureMode InsertBulkFailureMode => DmlBatchFailureMode.Automatic;

        /// <summary>
        /// Sessie I/O statistiek.
        /// </summary>
        public SessionIOStatistic SessionIOStatistic => RestProvider.SessionIOStatistic.Merge(XmlProvider.SessionIOStatistic).Merge(PremiumProvider.SessionIOStatistic);

        /// <summary>
        /// Sessie I/O statistiek read.
        /// </summary>
        public SessionIOStatistic SessionIOStatisticRead => RestProvider.SessionIOStatisticRead.Merge(XmlProvider.SessionIOStatisticRead).Merge(PremiumProvider.SessionIOStatisticRead);

        /// <summary>
        /// Sessie I/O statistiek write.
        /// </summary>
        public SessionIOStatistic SessionIOStatisticWrite => RestProvider.SessionIOStatisticWrite.Merge(XmlProvider.SessionIOStatisticWrite).Merge(PremiumProvider.SessionIOStatisticWrite);

        /// <summary>
        /// Sessie I/O statistiek Other.
        /// </summary>
        public SessionIOStatistic SessionIOStatisticOther => RestProvider.SessionIOStatisticOther.Merge(XmlProvider.SessionIOStatisticOther).Merge(PremiumProvider.SessionIOStatisticOther);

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
        /// Serializable database holding tables, relations, etc. as defined by the web service.
        /// </summary>
        public SerializableDatabase Database
        {
            get { return serializableDatabase; }
            private set { serializableDatabase = value; }
        }

        /// <summary>
        /// The live data container for changes.
        /// </summary>
        public DataContainer DataContainer
        {
            get { return dataContainer; }
            private set { dataContainer = value; }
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
        /// Sessie read I/O statistiek per schema/database.
        /// </summary>
        public ConcurrentDictionary<string, SessionIOStatistic> SessionIOStatisticReadByPartition => MergeStatisticsByPartition(RestProvider.SessionIOStatisticReadByPartition, XmlProvider.SessionIOStatisticReadByPartition, PremiumProvider.SessionIOStatisticReadByPartition); 

        /// <summary>
        /// Sessie write I/O statistiek per schema/database.
        /// </summary>
        public ConcurrentDictionary<string, SessionIOStatistic> SessionIOStatisticWriteByPartition => MergeStatisticsByPartition(RestProvider.SessionIOStatisticWriteByPartition, XmlProvider.SessionIOStatisticWriteByPartition, PremiumProvider.SessionIOStatisticWriteByPartition); 

        /// <summary>
        /// Sessie other I/O statistiek per schema/database.
        /// </summary>
        public ConcurrentDictionary<string, SessionIOStatistic> SessionIOStatisticOtherByPartition => MergeStatisticsByPartition(RestProvider.SessionIOStatisticOtherByPartition, XmlProvider.SessionIOStatisticOtherByPartition, PremiumProvider.SessionIOStatisticOtherByPartition); 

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

        /// <summary>
        /// Naam van het PowerShell pakket.
        /// </summary>
        public string PSqlPackageName => Name;

        /// <summary>
        /// Indien open, <c>true</c>. Anders <c>false</c>.
        /// </summary>
        public bool IsOpened
        {
            get { return isMetadataLoaded; }
            protected set { isMetadataLoaded = value; }
        }

        /// <summary>
        /// Indien na een open, <c>true</c>. Anders <c>false</c>.
        /// </summary>
        public bool IsAfterOpened
        {
            get { return isSubscribed; }
            protected set { isSubscribed = value; }
        }

        /// <summary>
        /// Supports this provider native SQL?
        /// </summary>
        /// <seealso cref="Statement.ExecutionPreference"/>
        public bool SupportsNativeSql => false;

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

        /// <summary>
        /// Opens the provider.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Current execution options.</param>
        /// <param name="sqlExecutionStep">Optional SQL execution step of the explain plan.</param>
        /// <param name="database">The database definition.</param>
        /// <param name="dataContainer">The data container to load and store the changed database.</param>
        /// <param name="credentials">Credentials.</param>
        /// <param name="context">Context description.</param>
        /// <param name="ignoreDecryptionErrors">Ignore problems during decryption and use empty values.</param>
        /// <param name="decryptionErrorsOccurred">Returns if decryption problems occurred.</param>
        public void Open(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database, DataContainer dataContainer, Credentials credentials, string context, bool ignoreDecryptionErrors, out bool decryptionErrorsOccurred)
        {
            // Presence is checked before validity, so a missing licence gives itgenlic546 and
            // never the itgenlic470 error.
            if (!LicenseUtility.GetIsLicensePresent(owner, executionOptions))
            {
                throw new DraritixLicenceException(owner, executionOptions, "itgenlic546", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic546_user_message"));
            }

            if (!LicenseUtility.GetIsLicenseValid(owner, executionOptions))
            {
                LicenseInfo licenceInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);
                // The natural key is null when no licence info is returned.
                DraritixLicenceException innerException = new DraritixLicenceException(owner, executionOptions, "itgenlic470", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic470_user_message"), naturalKey: licenceInfo?.NaturalKey);
                LicenseUtility.AddLicensePropertiesToException(owner, executionOptions, innerException);

                throw innerException;
            }

            // Opening is refused below 262,144 bytes of stack. The message shows that limit
            // formatted with the current culture's digit grouping.
            bool hasTooSmallStackSize = BaseSystemHelper.GetStackSizeInBytes(owner, executionOptions) < 262144u;

            if (hasTooSmallStackSize)
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgeneor185", "Stack size is too small.",
                    $"Please configure your system to use a stack size of at least {262144:N0} bytes.");
            }

            // Only a serializable container can supply the connection attributes needed for the
            // sub-providers. Any other container type, including null, ends in the exception
            // below.
            if (dataContainer is SerializableDataContainer serializableDataContainer)
            {
                try
                {
                    Database = database;
                    DataContainer = dataContainer;

                    ConnectionStringAttributes dataContainerConnectionConnectionStringAttributes = serializableDataContainer.GetConnectionAttributes(owner, executionOptions, ignoreDecryptionErrors, out decryptionErrorsOccurred);

                    // Connection string settings are merged first, and the credential settings in
                    // the next step are merged on top of them.
                    ProviderAttributes.MergeSettings(owner, executionOptions, sqlExecutionStep, Manager, dataContainerConnectionConnectionStringAttributes, ProviderAttributeNewValueOrigin.ConnectionString, true);

                    if (credentials != null)
                    {
                        ProviderAttributes.MergeSettings(owner, executionOptions, sqlExecutionStep, Manager, credentials.ProviderAttributeSettings, ProviderAttributeNewValueOrigin.Credentials, false);
                    }

                    // A token already held by the authenticator is handed to the REST provider
                    // before it opens.
                    if (Authenticator.OAuthToken != null)
                    {
                        RestProvider.SetOAuthToken(owner, executionOptions, Authenticator.OAuthToken);
                    }

                    // Runs after all settings are merged and before the connection strings for the
                    // sub-providers are composed from the container.
                    OnAfterInitializeConnectionString();

                    // Each sub-provider gets its own clone. Setting its connection string and
                    // provider name therefore leaves the shared container and the other
                    // sub-providers untouched. The connection string is limited to the attribute
                    // codes of the given set.
                    SerializableDataContainer restDataContainer = (SerializableDataContainer)dataContainer.Clone(owner, executionOptions);

                    HashSet<string> restProviderAttributeCodesToUse = new HashSet<string>(RestProvider.ProviderAttributes.UniqueCodes);

                    restDataContainer.SetConnectionString(owner, executionOptions, serializableDataContainer.GetConnectionAttributes(owner, executionOptions, ignoreDecryptionErrors, restProviderAttributeCodesToUse, out _)
                        .ComposedConnectionString);

                    restDataContainer.ProviderName = "ExactOnlineRest";
                    RestProvider.Open(owner, executionOptions, sqlExecutionStep, database, restDataContainer, credentials, "REST " + context, ignoreDecryptionErrors, out decryptionErrorsOccurred);

                    /*
                     * Get full credentials, with refresh token and all expiration info related.
                     */
                    if (credentials?.OAuthToken != null &&
                        credentials.OAuthToken.Type != OAuthTokenType.AccessToken)
                    {
                        // The REST provider has now opened and holds the full token, so the XML
                        // and Premium providers below receive credentials built from that token.
                        // If REST returns no token, the original credentials are passed on
                        // unchanged.
                        OAuthToken oAuthToken = RestProvider.GetOAuthToken(owner, executionOptions);
                        if (oAuthToken != null)
                        {
                            credentials = new Credentials(owner, executionOptions, credentials.UserLogOnCode, credentials.Password,
                                oAuthToken, null, null, null, database.SourceFileLastModifiedUtc);
                        }
                    }

                    // The order REST, XML, Premium is needed because the credentials used from
                    // here on may come from the REST provider's token.
                    SerializableDataContainer xmlDataContainer = (SerializableDataContainer)dataContainer.Clone(owner, executionOptions);
                    HashSet<string> xmlProviderAttributeCodesToUse = new HashSet<string>(RestProvider.ProviderAttributes.UniqueCodes);

                    xmlDataContainer.SetConnectionString(owner, executionOptions, serializableDataContainer.GetConnectionAttributes(owner, executionOptions, ignoreDecryptionErrors, xmlProviderAttributeCodesToUse, out _)
                        .ComposedConnectionString);

                    xmlDataContainer.ProviderName = "ExactOnline";
                    XmlProvider.Open(owner, executionOptions, sqlExecutionStep, database, xmlDataContainer, credentials, "XML " + context, ignoreDecryptionErrors, out var decryptionErrorOccurredSub2);

                    // Any decryption problem in a later sub-provider is OR-ed in, so a true value
                    // from an earlier open is never reset to false.
                    decryptionErrorsOccurred = decryptionErrorsOccurred || decryptionErrorOccurredSub2;

                    SerializableDataContainer premiumDataContainer = (SerializableDataContainer)dataContainer.Clone(owner, executionOptions);
                    HashSet<string> premiumProviderAttributeCodesToUse = new HashSet<string>(PremiumProvider.ProviderAttributes.UniqueCodes);

                    premiumDataContainer.SetConnectionString(owner, executionOptions, serializableDataContainer.GetConnectionAttributes(owner, executionOptions, ignoreDecryptionErrors, premiumProviderAttributeCodesToUse, out _)
                        .ComposedConnectionString);

                    premiumDataContainer.ProviderName = "ExactOnlinePremium";
                    PremiumProvider.Open(owner, executionOptions, sqlExecutionStep, database, premiumDataContainer, credentials, "Premium " + context, ignoreDecryptionErrors, out var decryptionErrorOccurredSub3);

                    decryptionErrorsOccurred = decryptionErrorsOccurred || decryptionErrorOccurredSub3;

                    // Registration and the opened flags are set only after all three sub-providers
                    // opened. An exception from any of them skips these steps.
                    Manager.RegisterAsActiveConnectionProvider(owner, executionOptions, this);
                    // IsOpened is set before OnAfterOpen so the hook sees an opened provider.
                    // IsAfterOpened becomes true only once the hook returns without throwing.
                    IsOpened = true;
                    OnAfterOpen(owner, executionOptions, sqlExecutionStep, context);
                    IsAfterOpened = true;
                }
                catch (OAuthException exception)
                {
                    // Only OAuth failures are tagged with this provider's name. "throw;" rethrows
                    // the same exception with its original stack trace, and other exception types
                    // pass through unchanged.
                    exception.ProviderName = Name;

                    throw;
                }
            }
            else
            {
                // Decryption was never attempted on this path, so it is reported as false.
                decryptionErrorsOccurred = false;
                throw new DraritixSystemException(owner, executionOptions, "itgeneor235", "The data container is missing.");
            }
        }
    }
}
