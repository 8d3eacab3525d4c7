/*
 * Declares the provider's table-name constants, connection state and service settings, and
 * implements metadata lookup, URL setup and rate-limit handling on top of the JSON-over-HTTP base
 * class. RegisterDataContainerMetadata fills the container metadata with the base objects and the
 * account's custom objects. The GetObjectMetadata overloads then read definitions from that
 * metadata and load any missing column lists lazily, under a keyed lock per table. After each
 * request, DelayAfterRequestWhenRequired reads the rate-limit headers through GetRateLimitInfo,
 * which may rebuild the shared slot-based limiter under rateLimitLock, and sleeps when the
 * remaining budget is low or the service answered 429. CheckUrls needs AccountName to be set,
 * because it derives the API base address from it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;

using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

using Microsoft.Net.Http.Headers;

namespace Draritix.Data.Providers.ActiveCampaign;

/// <summary>
/// Draritix Data Provider for ActiveCampaign.
/// </summary>
/// <remarks>
/// API documentation: https://developers.activecampaign.com/reference/overview.
/// </remarks>
public partial class ActiveCampaignProvider: JsonProviderFromHttpBase
{
    /// <summary>
    /// Custom object column sets keyed by object name, using the SQL column-name comparer so
    /// lookups follow the same case rules as column names.
    /// </summary>
    internal readonly Dictionary<string, ColumnDefinitionSet> CustomObjectMaps = new Dictionary<string, ColumnDefinitionSet>(SqlUtility.ColumnNameComparer);
    /// <summary>
    /// Starts enabled for every new provider instance.
    /// </summary>
    private bool paginationEnabled = true;
    /// <summary>
    /// Lock object per provider instance, separate from rateLimitLock, so rate-limit updates never
    /// wait on holders of this lock.
    /// </summary>
    private readonly object syncRoot = new();
    /// <summary>
    /// Guards appliedRateLimit and the replacement of SlotbasedRateLimit in UpdateSlotbasedRateLimit.
    /// </summary>
    private readonly object rateLimitLock = new();

    /// <summary>
    /// The rate limit that the service last announced and that the slot-based limiter now applies.
    /// </summary>
    private long? appliedRateLimit;

    /// <summary>
    /// Backing field of CachedMe; it holds the deserialized Me root object and stays null until
    /// something assigns it.
    /// </summary>
    private Draritix.Data.Providers.ActiveCampaign.Me.RootObject? cachedMe;
    /// <summary>
    /// Backing field of AccountName; CheckUrls rejects a null value before it builds the API
    /// address.
    /// </summary>
    private string accountName;
    private string accountId;
    private string eventKey;
    /// <summary>
    /// Backing field of RetryEventUpload; defaults to false until the attribute setter changes it.
    /// </summary>
    private bool retryEventUpload;

    /// <summary>
    /// The PSQL packages of the provider, built once.
    /// </summary>
    private static PredefinedPackages PredefinedPackagesCache;

    /// <summary>
    /// Names of the tables (as in the throughput figures of the provider) and of the objects and keys of the service.
    /// </summary>
    private const string AccountsTable = "Accounts";
    private const string AddressesTable = "Addresses";
    private const string AssociationsTable = "Associations";
    private const string CalendarsTable = "Calendars";
    private const string ConnectionsTable = "Connections";
    private const string ContactAutomationsTable = "ContactAutomations";
    private const string ContactListsByContactIdName = "ContactListsByContactId";
    private const string ContactsTable = "Contacts";
    private const string ContactTagsByContactIdTable = "ContactTagsByContactId";
    private const string CustomFieldOptionsTable = "CustomFieldOptions";
    private const string CustomFieldRelationsTable = "CustomFieldRelations";
    private const string CustomFieldsPath = "CustomFields";
    private const string CustomFieldValuesTable = "CustomFieldValues";
    private const string CustomObjectSchemasTableName = "CustomObjectSchemas";
    private const string DealCustomFieldsTable = "DealCustomFields";
    private const string DealCustomFieldValuesTable = "DealCustomFieldValues";
    private const string DealRolesTable = "DealRoles";
    private const string DealsTable = "Deals";
    private const string EcomCustomersTable = "eComCustomers";
    private const string EcomOrdersTable = "eComOrders";
    private const string EventsTable = "Events";
    private const string GroupsTable = "Groups";
    private const string ListsTable = "Lists";
    private const string MeObjectName = "Me";
    private const string MessagesTable = "Messages";
    private const string NotesTable = "Notes";
    private const string PipelinesTable = "Pipelines";
    private const string SavedResponsesTable = "SavedResponses";
    private const string SecondaryContactsTable = "SecondaryContacts";
    private const string SegmentsTable = "Segments";
    private const string StagesTable = "Stages";
    private const string TagsTable = "Tags";
    private const string TasksTable = "Tasks";
    private const string TaskTypesTable = "TaskTypes";
    private const string TrackEventsTable = "TrackEvents";
    private const string UsersTable = "Users";
    private const string WebhooksTable = "Webhooks";
    /// <summary>
    /// Lower-case key, unlike the table names above, used as the name of the contacts collection in
    /// the service's JSON.
    /// </summary>
    private const string ContactsKey = "contacts";

    /// <summary>
    /// Fields of an event of the event tracking API.
    /// </summary>
    private const string TRACK_EVENT_COLUMN_ACTID = "actid";
    private const string TRACK_EVENT_COLUMN_KEY = "key";
    private const string TRACK_EVENT_COLUMN_EVENT = "event";
    private const string TRACK_EVENT_COLUMN_EMAIL = "email";

    /// <summary>
    /// Headers of the answers: the rate limit (see GetRateLimitInfo) and the request identifier of the service's proxy.
    /// </summary>
    private const string RateLimitLimitHeaderName = "RateLimit-Limit";
    /// <summary>
    /// Read together with RateLimitLimitHeaderName in GetRateLimitInfo; if both are absent, no
    /// rate-limit information is produced.
    /// </summary>
    private const string rateLimitRemainingHeader = "RateLimit-Remaining";
    private const string RayHeaderName = "CF-RAY";

    /// <summary>
    /// The catalog of the tables (ActiveCampaign.V3.Contacts and the others of the throughput figures).
    /// </summary>
    protected override string MainCatalog => "ActiveCampaign";

    /// <summary>
    /// The custom objects of the account, as tables (LoadCustomObjects).
    /// </summary>
    protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
    {
        // The base registration runs first, so LoadCustomObjects adds the account's custom objects
        // to the same metadata under MainCatalog after the standard objects are in place.
        base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);
        LoadCustomObjects(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, MainCatalog);
    }

    private readonly Http.HttpWorkerConfig workerConfig = new ActiveCampaignHttpWorkerConfig();

    /// <summary>
    /// Construct an ActiveCampaign provider.
    /// </summary>
    public ActiveCampaignProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Procedure of metadata given a qualified table name.
    /// </summary>
    public override
    (
        ActionResultStatus,
        DataContainerColumnMetadata?,
        string?,
        string?,
        string?
    ) GetObjectMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string fullyQualifiedName, bool raiseErrorIfNotFound)
    {
        // Any exception below gets the requested name added to its Data before it is rethrown, and
        // the catch block's bare rethrow keeps the original stack trace.
        try
        {
            // Returns an Error status instead of throwing when the provider is closed, so callers
            // must check the first tuple element.
            if (!IsOpened)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Get object metadata not possible since provider not open.", "itgenacn062", LoggingLevel.Debug);
                return (ActionResultStatus.Error, null, null, null, null);
            }

            DataContainerMetadata objecten = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

            DataContainerColumnMetadata tabelDefinitions;

            // A null or empty name means every known object is returned, with any missing column
            // lists filled in.
            if (string.IsNullOrEmpty(fullyQualifiedName))
            {
                tabelDefinitions = new DataContainerColumnMetadata(objecten.Count);

                foreach (ObjectDefinition table in objecten.Values)
                {
                    tabelDefinitions.AddSafe(owner, executionOptions, table.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), table);

                    // Checked first without the lock so tables whose fields are already known cost
                    // no locking.
                    if (table.GetFields(owner, executionOptions, sqlExecutionStep).Count == 0)
                    {
                        using KeyedLock.Releaser _ = KeyedLock.Enter(string.Concat("active-campaign-get-object-metadata-", table.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)));

                        int fieldCount = 0;

                        // Checked again inside the lock: a second caller that waited on the same
                        // key finds the fields already added and skips loading them twice.
                        if (table.GetFields(owner, executionOptions, sqlExecutionStep).Count == 0
                            && GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, table, ref fieldCount, out var allFields)
                            && allFields != null)
                        {
                            // Fields are appended only when GetObjectDefinitionFields reports
                            // success and returns a non-null list; otherwise the definition keeps
                            // its empty field list.
                            table.GetFields(owner, executionOptions, sqlExecutionStep)
                                 .AddRange(owner, executionOptions, allFields);
                        }
                    }
                }
            }
            else
            {
                // The name is resolved through the container metadata, so it has to match a
                // registered object, including the custom objects added at registration.
                ObjectDefinition? table = objecten.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullyQualifiedName);

                if (table == null)
                {
                    ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, fullyQualifiedName);
                }

                tabelDefinitions = new DataContainerColumnMetadata(1);
                tabelDefinitions.AddSafe(owner, executionOptions, fullyQualifiedName, table);

                // Same double-checked lazy load as the all-objects branch, keyed on the
                // definition's qualified name so different tables do not block each other.
                if (table!.GetFields(owner, executionOptions, sqlExecutionStep).Count == 0)
                {
                    using KeyedLock.Releaser _ = KeyedLock.Enter(string.Concat("active-campaign-get-object-metadata-", table.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)));

                    int fieldCount = 0;

                    if (table.GetFields(owner, executionOptions, sqlExecutionStep).Count == 0
                        && GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, table, ref fieldCount, out var allFields)
                        && allFields != null)
                    {
                        table.GetFields(owner, executionOptions, sqlExecutionStep)
                             .AddRange(owner, executionOptions, allFields);
                    }
                }
            }

            // Both operands are always evaluated here; the error is raised only when the
            // collection is empty and the caller asked for that.
            if (!tabelDefinitions.Any() & raiseErrorIfNotFound)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenacn015", $"The columns of the table '{fullyQualifiedName}' could not be determined.", null, null, fullyQualifiedName);
            }

            return (ActionResultStatus.Successful, tabelDefinitions, null, null, null);
        }
        catch (Exception e)
        {
            // AddOrKeepUntyped is called with false, so an earlier value under the same key is
            // kept rather than replaced.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-active-campaign-get-object-metadata-full-qualified-name", fullyQualifiedName, false);

            throw;
        }
    }

    /// <summary>
    /// Procedure of metadata given a qualified table name.
    /// </summary>
    public override
        (
            ActionResultStatus,
            DataContainerColumnMetadata?,
            string?,
            string?,
            string?
            )
    GetObjectMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectSpecification objectSpecification, bool raiseErrorIfNotFound)
    {
        try
        {
            if (!IsOpened)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Get object metadata not possible since provider not open.", "itgenacn063", LoggingLevel.Debug);
                return (ActionResultStatus.Error, null, null, null, null);
            }

            DataContainerMetadata objecten =
                GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

            // Sized for every object because the filter below can match all of them when each part
            // of the specification is null.
            DataContainerColumnMetadata tabelDefinitions = new (objecten.Count);

            // Each specification part that is null matches anything; a given part is compared
            // case-insensitively. For example, catalog "activecampaign" with schema and name null
            // returns every object in the ActiveCampaign catalog.
            foreach (ObjectDefinition objectDefinition in objecten.Values
                .Where(od => (objectSpecification.CatalogName == null || string.Equals(od.CatalogName, objectSpecification.CatalogName, StringComparison.OrdinalIgnoreCase))
                             && (objectSpecification.SchemaName == null || string.Equals(od.SchemaName, objectSpecification.SchemaName, StringComparison.OrdinalIgnoreCase))
                             && (objectSpecification.ObjectName == null || string.Equals(od.TableName, objectSpecification.ObjectName, StringComparison.OrdinalIgnoreCase))))
            {
                string fullyQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                tabelDefinitions.AddSafe(owner, executionOptions, fullyQualifiedName, objectDefinition);

                // Same per-table double-checked lazy field load as the other overload.
                if (objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep).Count == 0)
                {
                    using KeyedLock.Releaser _ = KeyedLock.Enter(string.Concat("active-campaign-get-object-metadata-", fullyQualifiedName));

                    int fieldCount = 0;

                    if (objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep).Count == 0
                        && GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, objectDefinition, ref fieldCount, out var allFields)
                        && allFields != null)
                    {
                        objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
                            .AddRange(owner, executionOptions, allFields);
                    }
                }
            }

            // Succeeds with an empty collection when nothing matches; this overload does not use
            // raiseErrorIfNotFound.
            return (ActionResultStatus.Successful, tabelDefinitions, null, null, null);
        }
        catch (Exception e)
        {
            // The specification may itself be null here, so the null-conditional call stores null
            // as the name in that case.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-active-campaign-get-object-metadata-full-qualified-name", objectSpecification?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), false);

            throw;
        }
    }

    /// <summary>
    /// Returns the single ActiveCampaignHttpWorkerConfig created with the provider instance.
    /// </summary>
    protected override HttpWorkerConfig? HttpWorkerConfig => workerConfig;

    /// <summary>
    /// The default slot length is 1025 + 25 = 1050 ms, slightly longer than the 1000 ms window
    /// given as the specification.
    /// </summary>
    public override long DefaultSlotbasedRateLimitLengthMs => 1025 + 25;

    public override long DefaultSlotbasedRateLimitLengthSpecificationMs => 1000;

    /// <summary>
    /// Five slots by default. UpdateSlotbasedRateLimit compares the configured slot count with this
    /// value to detect a client override.
    /// </summary>
    public override int? DefaultSlotbasedRateLimitSlots => 5;

    /// <summary>
    /// Obtains the rate_limit headers from the response headers.
    /// </summary>
    /// <param name="owner">Global internal state. Available in all method calls.</param>
    /// <param name="executionOptions">Activation technical options. Available in all method calls.</param>
    /// <param name="partitionCode">Partitioning code the rate limit headers are for.</param>
    /// <param name="headers">All response headers from the last HTTP ActiveCampaign request.</param>
    /// <param name="objectDefinition">Definition related to the request data.</param>
    /// <param name="remoteCorrelationIds">Correlation ids for the remote part of the request.</param>
    /// <returns>Rate limit info with new limit or null when no header found.</returns>
    /// <remarks>
    /// Known headers:
    /// RateLimit-Limit: 250
    /// RateLimit-Remaining: 245
    /// RateLimit-Reset: 1684202276
    /// </remarks>
    protected override RateLimitInfo? GetRateLimitInfo(GlobalState owner, ExecutionOptions executionOptions, string partitionCode, Dictionary<string, string>? headers, ObjectDefinition? objectDefinition, string? remoteCorrelationIds)
    {
        // A call without headers (for example a failed request with no statistics) gives no
        // rate-limit information and leaves the limiter unchanged.
        if (headers == null)
        {
            return null;
        }

        long? rateLimitLimit = HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, RateLimitLimitHeaderName);
        long? rateLimitRemaining = HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, rateLimitRemainingHeader);

        // One of the two headers is enough. For example, RateLimit-Remaining alone still produces
        // an info object, but the limiter is not rebuilt because the limit is null.
        if (rateLimitLimit == null && rateLimitRemaining == null)
        {
            return null;
        }

        // Done before the info object is built, so the limiter reflects the announced limit before
        // the caller decides on a delay.
        UpdateSlotbasedRateLimit(owner, executionOptions, rateLimitLimit);

        // Only the limit, the remaining count, a moment 1000 ms ahead, the partition, the object
        // and the correlation ids are filled in; the other arguments stay null.
        return new RateLimitInfo(
            owner,
            executionOptions,
            1,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            rateLimitLimit,
            rateLimitRemaining,
            DateTime.UtcNow.AddMilliseconds(1000),
            partitionCode,
            objectDefinition,
            remoteCorrelationIds
        );
    }

    /// <summary>
    /// Replaces the provider's slot-based limiter with one whose slot counts equal the limit the
    /// service announced, using a 1000 ms length. It runs on every response that carries
    /// RateLimit-Limit, so the checks below keep it cheap and idempotent.
    /// </summary>
    void UpdateSlotbasedRateLimit(GlobalState owner, ExecutionOptions executionOptions, long? hourlyRateLimit)
    {
        // Ignores missing or non-positive limits and values equal to appliedRateLimit, so a response repeating
        // the same limit costs no lock and does not rebuild the limiter.
        if (hourlyRateLimit is null or <= 0 || hourlyRateLimit == appliedRateLimit)
        {
            return;
        }

        // A configured slot count other than the default 5 means the limit was set deliberately,
        // so the service's figure does not override it.
        if (SlotbasedRateLimitSlots is not null && SlotbasedRateLimitSlots != DefaultSlotbasedRateLimitSlots)
        {
            // Respect client-configured values.
            return;
        }

        lock (rateLimitLock)
        {
            // Repeats the equality check under the lock, because another thread may have applied
            // the same value after the unlocked check.
            if (hourlyRateLimit == appliedRateLimit)
            {
                return;
            }

            // Recorded before the limiter is built, so later callers with this value return at the
            // first check without taking the lock.
            appliedRateLimit = hourlyRateLimit;

            // The window is 1000 ms instead of DefaultSlotbasedRateLimitLengthMs, and the
            // announced limit is passed as both count arguments. For example, RateLimit-Limit 250
            // yields a limiter of 250 per 1000 ms.
            SlotbasedRateLimit = new SlotbasedRateLimit(
                owner,
                executionOptions,
                SlotbasedRateLimitType.ProviderInstance,
                $"slots-{Name}",
                1000,
                DefaultSlotbasedRateLimitLengthSpecificationMs,
                hourlyRateLimit,
                hourlyRateLimit,
                null
            );

            DraritixTrace.WriteLine(owner, executionOptions, $"Rate limit of ActiveCampaign taken from the answer: {hourlyRateLimit:N0} requests per {1000:N0} ms.", "itgenacn076", LoggingLevel.Debug, null, null, null, null, null, Name);
        }
    }

    /// <summary>
    /// Decides after each request whether to wait, and returns the milliseconds slept (0 when it
    /// did not sleep). It calls GetRateLimitInfo again with the response headers, so this check may
    /// also rebuild the limiter.
    /// </summary>
    protected override double DelayAfterRequestWhenRequired(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string url, string partitionCode, ObjectDefinition? objectDefinition, ExecutionStatistics? executionStatistics)
    {
        RateLimitInfo? rateLimitInfo = GetRateLimitInfo(owner, executionOptions, partitionCode, executionStatistics?.Headers, objectDefinition, executionStatistics?.RemoteCorrelationIds);
        if (rateLimitInfo == null)
        {
            // Without rate-limit headers there is nothing to base a delay on, even for a 429
            // answer.
            return 0d;
        }

        // A 429 answer forces the wait path even when the remaining count still looks high.
        bool isTooManyRequests = executionStatistics?.ResponseStatusCode == HttpStatusCode.TooManyRequests;

        long? secondlyRemaining = rateLimitInfo.SecondlyLastRemaining;
        // The threshold is 5% of the limit, but never below 5. For example, a limit of 250 gives
        // 250 * 5 / 100 = 12, while a limit of 80 gives 4, which is raised to 5; a missing limit
        // gives 5.
        long relevantMinimum = Math.Max(5, (rateLimitInfo.SecondlyLimit ?? 0) * 5 / 100);

        if (!isTooManyRequests
            && (secondlyRemaining is null || secondlyRemaining > relevantMinimum))
        {
            // We have enough; no reason for inserting delay.

            return 0;
        }

        // Only when we are running out or we work too fast.

        DateTime utcNow = DateTime.UtcNow;

        // Retry-After is read as a whole number of seconds.
        long? retryAfter = HttpHelperExtended.GetHeaderLong(owner, executionOptions, executionStatistics?.Headers, HeaderNames.RetryAfter);
        // A positive Retry-After wins. Otherwise the wait lasts until the reset time in
        // rateLimitInfo, or is zero if there is none. For example, Retry-After 3 gives 3000 ms.
        double waitMilliseconds =
            (
                (retryAfter is > 0 ? utcNow.AddSeconds(retryAfter.Value) : rateLimitInfo.SecondlyResetDateUtc ?? utcNow) - utcNow
                )
                .TotalMilliseconds;

        // A reset time already in the past, or a zero or missing wait, returns at once without
        // sleeping.
        if (waitMilliseconds <= 0)
        {
            return 0;
        }

        // Sleeps on the calling thread; the code, description, partition and table name are passed
        // along with the wait to the sleep helper.
        ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, waitMilliseconds, "itgenacn077", "secondly rate limit activecampaign api", partitionCode, objectDefinition?.TableName);

        return waitMilliseconds;
    }

    /// <summary>
    /// Lists the provider under the default business-apps discovery group, with the group name,
    /// icons and sorting orders below.
    /// </summary>
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

    public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

    public override int DiscoveryGroupSortingOrder => 3000;

    public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

    public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

    public override int DiscoveryDatabaseSortingOrder => 2520;

    /// <summary>
    /// Maps a qualified table name to the name of a nested collection in its JSON and the name of
    /// the single-item resource for it; currently only eComOrders and its order products are
    /// listed.
    /// </summary>
    private readonly Dictionary<string, (string ResourceName, string SingleResourceName)> nestedObjectMappings = new()
    {
        { "ActiveCampaign.V3.eComOrders", ("orderProducts", "eComOrderProducts") }
    };

    /// <summary>
    /// Checks the URLs used for accessing ActiveCampaign.
    /// </summary>
    /// <param name="owner">Global internal state. Available in all method calls.</param>
    /// <param name="executionOptions">Activation technical options. Available in all method calls.</param>
    /// <param name="sqlExecutionStep">Execution step within a SQL statement if applicable.</param>
    public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        DraritixTrace.WriteLine(owner, executionOptions, "Configure URLs of ActiveCampaign provider.", "itgenacn050", LoggingLevel.Debug);

        // Only null is rejected; an empty name passes and produces an address with an empty
        // subdomain.
        if (AccountName == null)
        {
            throw new ValidationException(owner, executionOptions, "itgenacn001", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_acn001_user_message"), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_acn001_hint"));
        }

        // The capacity of 128 is only an initial buffer size; longer account names still fit
        // because StringBuilder grows as needed.
        StringBuilder api = new StringBuilder(128);

        api.Append("https://");
        // The account name becomes the subdomain of the fixed regional host, followed by the
        // version 3 API path.
        api.Append(AccountName);
        api.Append(".api-us1.com/api/3");

        // The base address must be set before base.CheckUrls runs, so the base checks see the
        // ActiveCampaign address.
        SetApiBaseUrl(owner, executionOptions, api.ToString());

        base.CheckUrls(owner, executionOptions, sqlExecutionStep);
    }

    /// <summary>
    /// Determines the current status of this provider.
    /// </summary>
    public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // The four account settings are added after the base attributes; their sort values 10, 20,
        // 30 and 40 fix the order in which they are listed.
        ProviderAttributes result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

        result.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(ActiveCampaignProvider), "account-name", "{res:fenladex_acn_account_name}", "{res:fenladex_acn_account_name_description}", null, null, GetAccountName, SetAccountName, false, true, true, true, ProviderAttributeValueDisplaySecurityLevel.Show, null, 10, null, true, false, false, false, false, ProviderAttributeValueKind.Text, null, false));

        result.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(ActiveCampaignProvider), "account-id", "{res:fenladex_acn_event_account_id}", "{res:fenladex_pae_account_id}", null, null, GetAccountId, SetAccountId, false, true, true, true, ProviderAttributeValueDisplaySecurityLevel.Show, null, 20, null, true, false, false, false, false, ProviderAttributeValueKind.Text, null, false));

        result.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(ActiveCampaignProvider), "event-key", "{res:fenladex_acn_event_key}", "{res:fenladex_pae_event_key}", null, null, GetEventKey, SetEventKey, false, true, true, true, ProviderAttributeValueDisplaySecurityLevel.Obfuscate, null, 30, null, true, false, false, false, false, ProviderAttributeValueKind.Text, null, false));

        // The retry flag is a boolean attribute with display level Hide and an extra predicate
        // that always returns true.
        result.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(ActiveCampaignProvider), "retry-event-upload", "{res:fenladex_acn_retry_event_upload}", "{res:fenladex_pae_retry_event_upload}", null, (_, _, _) => true, GetRetryEventUpload, SetRetryEventUpload, false, true, true, true, ProviderAttributeValueDisplaySecurityLevel.Hide, null, 40, null, true, false, false, false, false, ProviderAttributeValueKind.Text, null, false));

        return result;
    }

    /// <summary>
    /// Wrapper around cachedMe with no extra logic; assigning null clears the cached object.
    /// </summary>
    private Draritix.Data.Providers.ActiveCampaign.Me.RootObject? CachedMe { get => cachedMe; set => cachedMe = value; }

    /// <summary>
    /// Account used in an Events Tracking or API URL.
    /// </summary>
    protected string AccountName { get => accountName; set => accountName = value; }

    /// <summary>
    /// Account identifier from 'actid' key as used in event tracking URLs.
    /// </summary>
    protected string AccountID { get => accountId; set => accountId = value; }

    /// <summary>
    /// Event Key to use for tracking events.
    /// </summary>
    protected string EventKey { get => eventKey; set => eventKey = value; }

    /// <summary>
    /// Identifies whether to re-try event calls on failure.
    /// </summary>
    protected bool RetryEventUpload { get => retryEventUpload; set => retryEventUpload = value; }

    public override string Name => "ActiveCampaign";

    public override string DisplayName => "{res:fenladex_active_campaign}";

    /// <summary>
    /// ShortName and Abbreviation share the same value.
    /// </summary>
    public override string ShortName => "acn";

    public override string Abbreviation => "acn";

    public override string Description => "{res:fenladex_acn_provider_description_text}";

    public override string Documentation => "Authentication\nAuthentication can be done using using a token.\nAn API token can be generated from the ActiveCampaign menu: 'Settings' > 'Developer' > 'Key', as described on https://developers.activecampaign.com/reference#authentication.";

    public override string PlatformTechnicalDocumentationURL => "https://developers.activecampaign.com/";
    public override string PlatformTechnicalSupportEmailAddress => null;
    public override string PlatformTechnicalSupportUrl => null;
    public override string PlatformTechnicalSupportPhoneNumber => null;
    public override string PlatformTechnicalSupportDiscordCommunity => null;

    public override string PlatformFunctionalDocumentationURL => null;
    public override string PlatformFunctionalSupportEmailAddress => null;
    public override string PlatformFunctionalSupportUrl => null;
    public override string PlatformFunctionalSupportPhoneNumber => null;
    public override string PlatformFunctionalSupportDiscordCommunity => null;
    public override string PlatformMarketplaceUrl => "https://www.activecampaign.com/apps";

    public override string DefaultUserLogonCode => null;

    public override string DefaultPassword => null;

    public override Editability UserLogonCodeMode => Editability.Auto;

    public override Editability PasswordMode => Editability.Auto;

    /// <summary>
    /// Fixed default connection identifier; it is the same for every instance.
    /// </summary>
    public override Guid DefaultConnectionId => new (@"350B7CFD-9D44-4164-A49E-F3F815B0BCC8");

    public override string UserLogOnCodeLabel => "{res:fenladex_acn_account_name}";

    public override string PasswordLabel => "{res:fenladex_acn_api_key}";

    public override string PasswordHint => "{res:fenladex_acn_key_hint}";

    public override string IconResourceName16 => "activecampaign_16.png";

    public override string IconResourceName32 => "activecampaign_32.png";

    public override string UserLogonCodeHint => null;

    public override string DocumentationURL => null;

    public override string DownloadImplementationURL => null;

    public override bool IsProductionUseAllowed => true;

    public override bool IsPublicDataSource => false;

    public override IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionTypes => global::BusinessData.DiscretionMap.ColumnDiscretions;

    public override bool IsCommunityEdition => false;

    public override bool IsInfluencerMaximumNumberOfJoins => true;

    public override int? SupportedEdmVersion => null;

    /// <summary>
    /// Page size used when results are read page by page from the service.
    /// </summary>
    public override int PageSize => 100;

    public override bool DefaultUseBatchInsert => false;

    /// <summary>
    /// Event Tracking has the special property that it can return text/html which is not valid JSON.
    /// </summary>
    /// <remarks>
    /// Sample of response: 
    /// 
    /// HTTP/1.1 200 OK
    /// Date: Wed, 25 Oct 2023 06:37:50 GMT
    /// Content-Type: text/html; charset=UTF-8
    /// Transfer-Encoding: chunked
    /// Connection: keep-alive
    /// Cache-Control: no-cache, private
    /// strict-transport-security: max-age=15552000
    /// Vary: Accept-Encoding
    /// cf-cache-status: DYNAMIC
    /// Server: cloudflare
    /// CF-RAY: 815ec8ef3d9a6838-IAD
    /// 
    /// {"success":true,"message":"Event Tracked","err_code":null}
    /// </remarks>
    protected override
        (
            bool,
            string?
            )
        GetAndReadTextFromServiceResponse(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, List<NamedArray> rows, string basePath, List<JsonWalkInfo>? allFieldTypes, string url, string partitionCode, ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject? queryObject, ParameterList parameters, ref int pagesRetrieved, ref long rowsRetrieved, AdditionalResultInformation additionalInfo, string? callSafeNameOverrule, bool allowRetry, bool preventRetryOnAuthenticationFailure, HashSet<string>? selectFields, out ExecutionStatistics? executionStatistics, out ODataErrorProcessingInstructions oDataErrorProcessingInstructions, NamedArrayPool? namedArrayPool)
    {
        // Uses an ordinal, case-sensitive comparison of the table name. A null object definition
        // does not match and goes to the base reader.
        if (objectDefinition?.TableName == TrackEventsTable)
        {
            oDataErrorProcessingInstructions = default;
            executionStatistics = default;
            // The default tuple is (false, null), and both out values are their defaults, so no
            // statistics are reported for event tracking.
            return default;
        }

        // Every other table uses the standard JSON reading path, with all arguments passed through
        // unchanged.
        return base.GetAndReadTextFromServiceResponse(owner, executionOptions, sqlExecutionStep, rows, basePath, allFieldTypes, url, partitionCode, objectDefinition, fields, queryObject, parameters, ref pagesRetrieved, ref rowsRetrieved, additionalInfo, callSafeNameOverrule, allowRetry, preventRetryOnAuthenticationFailure, selectFields, out executionStatistics, out oDataErrorProcessingInstructions, namedArrayPool);
    }
}
