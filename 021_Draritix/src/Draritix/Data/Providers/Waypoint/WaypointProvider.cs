/*
 * Defines the table catalogue of a provider derived from ODataV4ProviderBase: a catalog name, five
 * schema names, an attribute name, two limits, one per-instance counter, and a static CreateTables
 * that returns twenty TableDefinition entries. There are five each for the Tenant, Analytics and
 * Admin schemas, two for Client and three for Session. Every entry takes its schemaName from a
 * SCHEMA_ constant, and ATTRIBUTE_LANGUAGE and SCHEMA_SESSION also reappear as column arguments,
 * so editing one of those constants changes several places at once. Parties and ReplicationParties
 * build their columns through PartyColumns, and ReplicationStates and ReplicationRuns through
 * RunColumns.
 */
using App.Discretion;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Waypoint;

/// <summary>
/// An ODataV4ProviderBase provider for Waypoint.
/// </summary>
public partial class WaypointProvider : ODataV4ProviderBase {
  /// <summary>
  /// String is the System type behind the string keyword, so this is an ordinary compile-time
  /// string constant. Being private, only code inside WaypointProvider can read it, unlike the
  /// internal constants below.
  /// </summary>
  private const String CATALOG = @"Waypoint";

  /// <summary>
  /// The schema names are internal constants, so any code in the assembly can use them, and each
  /// use gets the value compiled in. All five Tenant tables are Standard, use a relativePath under
  /// /odata/v1/{tenant}/ and name a key column, either Id or Code.
  /// </summary>
  internal const string SCHEMA_TENANT = @"Tenant";
  /// <summary>
  /// Every Analytics table passes keyColumn: null. Four use /odata/ paths, and
  /// ExperienceStepStatisticsByCode uses an /api/ path.
  /// </summary>
  internal const string SCHEMA_ANALYTICS = @"Analytics";
  /// <summary>
  /// Four of the five Admin tables use EndpointKind2.Global, and they are the only tables of that
  /// kind; ReplicationStates is Keyed.
  /// </summary>
  internal const string SCHEMA_ADMIN = @"Admin";
  /// <summary>
  /// Both Client tables are Keyed, pass no keyColumn and set a g list of tuples.
  /// </summary>
  internal const string SCHEMA_CLIENT = @"Client";
  /// <summary>
  /// SCHEMA_SESSION is also the name of the first column of ClientSessionsByKey, so renaming this
  /// schema renames that column too. The three Session tables pass null for both relativePath and
  /// keyColumn.
  /// </summary>
  internal const string SCHEMA_SESSION = @"Session";

  /// <summary>
  /// Holds an absolute base address including the scheme, whereas every non-null relativePath in
  /// CreateTables starts with a slash.
  /// </summary>
  internal const string DEFAULT_API_URL = @"https://waypoint.example";

  /// <summary>
  /// Passed as the third argument of the Language columns of EndUsers and ClientSessionsByKey. The
  /// language entries in the g lists of ClientSessionsByKey and ClientExperiencesBySession are
  /// separate literals, so changing this constant leaves them as they are.
  /// </summary>
  internal const string ATTRIBUTE_LANGUAGE = @"language";

  /// <summary>
  /// The underscore is only a digit separator, so the value is 1000, one tenth of
  /// MAX_WRITE_LOG_ENTRIES. Being internal, it is readable anywhere in the assembly, unlike the
  /// private limit below.
  /// </summary>
  internal const int MAX_BATCH_ROWS = 1_000;

  /// <summary>
  /// Private, so only WaypointProvider's own code, across all its partial declarations, can read
  /// this value of 10000.
  /// </summary>
  private const int MAX_WRITE_LOG_ENTRIES = 10000;

  /// <summary>
  /// The only instance field declared here, so each provider object has its own copy, starting at 0
  /// as the default for long. Its type matches the int64 BatchNumber columns of WriteBatches and
  /// WriteRefusals. CreateTables is static and cannot read or change it.
  /// </summary>
  private long lastBatchNumber;

  /// <summary>
  /// Returns a new array on each call, with the tables in the order written: Tenant, Analytics,
  /// Admin, Client, Session. Each tableName and each tableViewName appears once. The six leading
  /// arguments are named and the columns follow, either unnamed right after keyColumn or as
  /// columns:. Further settings go in an object initializer after the constructor. Parties and
  /// ReplicationParties share relativePath and the PtyUid key. They differ only in the appendix
  /// argument to PartyColumns and in the SyncMode.Replication initializer on ReplicationParties.
  /// </summary>
  private static TableDefinition[] CreateTables() {
    // Each inline column passes a name, a type string (string, guid, int32, int64, datetime,
    // boolean or decimal), a third argument that is a source name, a dotted path, a constant or
    // null, then three booleans and a ColumnFlags value. In the inline arrays of tables that set
    // keyColumn, that column comes first and has false as its fourth argument.
    return
    [
      // Tenant administration
      new(
        schemaName: SCHEMA_TENANT,
        tableName: @"EndUsers",
        tableViewName: @"fenladex_wpd_end_users",
        exposed: global::A.EndpointKind2.Standard,
        relativePath: @"/odata/v1/{tenant}/EndUsers",
        keyColumn: "Id",
        new global::A.ColumnDefinition[]
        {
          new("Id", "string", @"id", false, true, true, global::A.ColumnFlags.None2),
          new("Uid", "guid", null, true, false, false, global::A.ColumnFlags.None2),
          new("Name", "string", @"name", true, true, false, global::A.ColumnFlags.None2),
          new("Email", "string", @"email", true, true, false, global::A.ColumnFlags.None2),
          new("Language", "string", ATTRIBUTE_LANGUAGE, true, true, false, global::A.ColumnFlags.None2),
          new("TimeZone", "string", @"time_zone", true, true, false, global::A.ColumnFlags.None2),
          new("Account", "string", @"account", true, true, false, global::A.ColumnFlags.None2),
          new("SignedUp", "datetime", @"signed_up", true, true, false, global::A.ColumnFlags.None2),
          new("FirstSeen", "datetime", null, true, false, false, global::A.ColumnFlags.None2),
          new("LastSeen", "datetime", null, true, false, false, global::A.ColumnFlags.None2),
          new("Sessions", "int32", null, true, false, false, global::A.ColumnFlags.None2),
          new("SegmentCodes", "string", @"attributes.segment_codes", true, true, false, global::A.ColumnFlags.None2),
          new("Plan", "string", @"attributes.plan", true, true, false, global::A.ColumnFlags.None2),
          new("Attributes", "string", @"attributes", true, true, false, global::A.ColumnFlags.Json2)
        })
      {
        // EndUsers, like Accounts, uses SyncMode.Full with F true, an E path ending in /batch and
        // an f path with a {key} placeholder, and leaves e unset. Three columns draw on the same
        // attributes source: SegmentCodes and Plan through dotted paths under attributes, and
        // Attributes itself as Json2. Renaming that source therefore touches all three. Uid,
        // FirstSeen, LastSeen and Sessions pass null as their third argument.
        d = global::A.SyncMode.Full,
        E = "/api/v1/end-users/batch",
        F = true,
        f = "/api/v1/end-users/{key}"
      },

      new(
        schemaName: SCHEMA_TENANT,
        tableName: @"Accounts",
        tableViewName: @"fenladex_wpd_accounts",
        exposed: global::A.EndpointKind2.Standard,
        relativePath: @"/odata/v1/{tenant}/Accounts",
        keyColumn: "Id",
        new global::A.ColumnDefinition[]
        {
          new("Id", "string", @"id", false, true, true, global::A.ColumnFlags.None2),
          new("Uid", "guid", null, true, false, false, global::A.ColumnFlags.None2),
          new("Name", "string", @"name", true, true, false, global::A.ColumnFlags.None2),
          new("Attributes", "string", @"attributes", true, true, false, global::A.ColumnFlags.Json2)
        })
      {
        // Same initializer shape as EndUsers, with the accounts paths. Only Id, Uid, Name and
        // Attributes are kept as columns, and Attributes is again Json2.
        d = global::A.SyncMode.Full,
        E = "/api/v1/accounts/batch",
        F = true,
        f = "/api/v1/accounts/{key}"
      },

      new(
        schemaName: SCHEMA_TENANT,
        tableName: @"Segments",
        tableViewName: @"fenladex_wpd_segments",
        exposed: global::A.EndpointKind2.Standard,
        relativePath: @"/odata/v1/{tenant}/Segments",
        keyColumn: "Code",
        new global::A.ColumnDefinition[]
        {
          new("Code", "string", @"code", false, true, true, global::A.ColumnFlags.None2),
          new("Uid", "guid", null, true, false, false, global::A.ColumnFlags.None2),
          new("Name", "string", @"name", true, true, false, global::A.ColumnFlags.None2),
          new("Rule", "string", @"rule", true, true, false, global::A.ColumnFlags.Lookup),
          new("EndUsersCount", "int32", null, true, false, false, global::A.ColumnFlags.None2),
          new("Counted", "datetime", null, true, false, false, global::A.ColumnFlags.None2)
        })
      {
        // The only SyncMode.Delta table: E, e and f all hold the same segments path with {key},
        // and F is not set. Its Rule column is the only one in the inline arrays flagged
        // ColumnFlags.Lookup. That is a column flag, separate from the SyncMode.Lookup used by
        // Experiences, Applications and Tenants.
        d = global::A.SyncMode.Delta,
        E = "/api/v1/segments/{key}",
        e = "/api/v1/segments/{key}",
        f = "/api/v1/segments/{key}"
      },

      new(
        schemaName: SCHEMA_TENANT,
        tableName: @"Experiences",
        tableViewName: @"fenladex_wpd_experiences",
        exposed: global::A.EndpointKind2.Standard,
        relativePath: @"/odata/v1/{tenant}/Experiences",
        keyColumn: "Code",
        new global::A.ColumnDefinition[]
        {
          new("Code", "string", @"code", false, true, true, global::A.ColumnFlags.None2),
          new("Uid", "guid", null, true, false, false, global::A.ColumnFlags.None2),
          new("Name", "string", @"name", true, true, false, global::A.ColumnFlags.None2),
          new("Kind", "string", @"kind", true, true, false, global::A.ColumnFlags.None2),
          new("Application", "string", @"application", true, true, false, global::A.ColumnFlags.None2),
          new("Segment", "string", @"segment", true, true, false, global::A.ColumnFlags.None2),
          new("OrderMode", "string", @"order_mode", true, true, false, global::A.ColumnFlags.None2),
          new("ProgressScope", "string", @"progress_scope", true, true, false, global::A.ColumnFlags.None2),
          new("Replayable", "boolean", @"replayable", true, true, false, global::A.ColumnFlags.None2),
          new("StopOnGoal", "boolean", @"stop_on_goal", true, true, false, global::A.ColumnFlags.None2),
          new("Frequency", "string", @"frequency", true, true, false, global::A.ColumnFlags.None2),
          new("State", "string", null, true, false, false, global::A.ColumnFlags.None2),
          new("DraftVersion", "int32", null, true, false, false, global::A.ColumnFlags.None2),
          new("PublishedVersion", "int32", null, true, false, false, global::A.ColumnFlags.None2),
          new("Definition", "string", string.Empty, true, true, false, global::A.ColumnFlags.Json2),
          new("PublishDraftVersion", "int32", @"draft_version", true, true, false, global::A.ColumnFlags.Computed)
        })
      {
        // As in the other Lookup tables, E is the collection path without {key}, while e and f
        // share the {key} path. G holds the text PublishDraftVersion, which matches the only
        // Computed column in the inline arrays; both are plain strings, so a rename has to edit
        // both. PublishDraftVersion reads draft_version, whereas DraftVersion passes null, so the
        // two columns are not mapped alike.
        d = global::A.SyncMode.Lookup,
        E = "/api/v1/experiences",
        e = "/api/v1/experiences/{key}",
        f = "/api/v1/experiences/{key}",
        G = "PublishDraftVersion"
      },

      new(
        schemaName: SCHEMA_TENANT,
        tableName: @"Applications",
        tableViewName: @"fenladex_wpd_applications",
        exposed: global::A.EndpointKind2.Standard,
        relativePath: @"/odata/v1/{tenant}/Applications",
        keyColumn: "Code",
        new global::A.ColumnDefinition[]
        {
          new("Code", "string", @"code", false, true, true, global::A.ColumnFlags.None2),
          new("Uid", "guid", null, true, false, false, global::A.ColumnFlags.None2),
          new("Name", "string", @"name", true, true, false, global::A.ColumnFlags.None2),
          new("Origins", "string", @"origins", true, true, false, global::A.ColumnFlags.List2),
          new("Theme", "string", @"theme", true, true, false, global::A.ColumnFlags.None2),
          new("DefaultLanguage", "string", @"default_language", true, true, false, global::A.ColumnFlags.None2),
          new("Enabled", "boolean", @"enabled", true, true, false, global::A.ColumnFlags.None2),
          new("PublicKey", "string", null, true, false, false, global::A.ColumnFlags.None2)
        })
      {
        // Same Lookup shape as Experiences, without G. Origins is the only List2 column in the
        // inline arrays, and PublicKey is the one column in this table with a null third argument.
        d = global::A.SyncMode.Lookup,
        E = "/api/v1/applications",
        e = "/api/v1/applications/{key}",
        f = "/api/v1/applications/{key}"
      },

      // Tenant analytics: read aggregations.
      new(
        schemaName: SCHEMA_ANALYTICS,
        tableName: @"UserStates",
        tableViewName: @"fenladex_wpd_user_states",
        exposed: global::A.EndpointKind2.Standard,
        relativePath: @"/odata/v1/{tenant}/UserStates",
        keyColumn: null,
        new global::A.ColumnDefinition[]
        {
          new("EndUser", "string", null, false, false, false, global::A.ColumnFlags.None2),
          new("Experience", "string", null, false, false, false, global::A.ColumnFlags.None2),
          new("Version", "int32", null, true, false, false, global::A.ColumnFlags.None2),
          new("TimesShown", "int32", null, false, false, false, global::A.ColumnFlags.None2),
          new("OriginFirst", "string", null, true, false, false, global::A.ColumnFlags.None2),
          new("Replays", "int32", null, false, false, false, global::A.ColumnFlags.None2),
          new("FirstShown", "datetime", null, true, false, false, global::A.ColumnFlags.None2),
          new("LastStep", "string", null, true, false, false, global::A.ColumnFlags.None2),
          new("Completed", "datetime", null, true, false, false, global::A.ColumnFlags.None2),
          new("Dismissed", "datetime", null, true, false, false, global::A.ColumnFlags.None2),
          new("GoalReached", "datetime", null, true, false, false, global::A.ColumnFlags.None2)
        }),

      new(
        schemaName: SCHEMA_ANALYTICS,
        tableName: @"AccountStates",
        tableViewName: @"fenladex_wpd_account_states",
        exposed: global::A.EndpointKind2.Standard,
        relativePath: @"/odata/v1/{tenant}/AccountStates",
        keyColumn: null,
        new global::A.ColumnDefinition[]
        {
          new("Account", "string", null, false, false, false, global::A.ColumnFlags.None2),
          new("Experience", "string", null, false, false, false, global::A.ColumnFlags.None2),
          new("OrderMode", "string", null, true, false, false, global::A.ColumnFlags.None2),
          new("ProgressScope", "string", null, true, false, false, global::A.ColumnFlags.None2),
          new("FirstShown", "datetime", null, true, false, false, global::A.ColumnFlags.None2),
          new("Completed", "datetime", null, true, false, false, global::A.ColumnFlags.None2),
          new("GoalReached", "datetime", null, true, false, false, global::A.ColumnFlags.None2)
        }),

      new(
        schemaName: SCHEMA_ANALYTICS,
        tableName: @"StepStates",
        tableViewName: @"fenladex_wpd_step_states",
        exposed: global::A.EndpointKind2.Standard,
        relativePath: @"/odata/v1/{tenant}/StepStates",
        keyColumn: null,
        new global::A.ColumnDefinition[]
        {
          new("Account", "string", null, false, false, false, global::A.ColumnFlags.None2),
          new("Experience", "string", null, false, false, false, global::A.ColumnFlags.None2),
          new("Step", "string", null, false, false, false, global::A.ColumnFlags.None2),
          new("State", "string", null, true, false, false, global::A.ColumnFlags.None2),
          new("Origin", "string", null, true, false, false, global::A.ColumnFlags.None2),
          new("DoneBy", "string", null, true, false, false, global::A.ColumnFlags.None2),
          new("DoneAt", "datetime", null, true, false, false, global::A.ColumnFlags.None2)
        }),

      new(
        schemaName: SCHEMA_ANALYTICS,
        tableName: @"EventHours",
        tableViewName: @"fenladex_wpd_event_hours",
        exposed: global::A.EndpointKind2.Standard,
        relativePath: @"/odata/v1/{tenant}/EventHours",
        keyColumn: null,
        new global::A.ColumnDefinition[]
        {
          new("Hour", "datetime", null, false, false, false, global::A.ColumnFlags.None2),
          new("Experience", "string", null, true, false, false, global::A.ColumnFlags.None2),
          new("Step", "string", null, true, false, false, global::A.ColumnFlags.None2),
          new("Code", "string", null, false, false, false, global::A.ColumnFlags.None2),
          new("EventsCount", "int64", null, false, false, false, global::A.ColumnFlags.None2),
          new("EndUsersCount", "int32", null, false, false, false, global::A.ColumnFlags.None2)
        }),

      new(
        schemaName: SCHEMA_ANALYTICS,
        tableName: @"ExperienceStepStatisticsByCode",
        tableViewName: @"fenladex_wpd_experience_step_statistics",
        exposed: global::A.EndpointKind2.Keyed,
        relativePath: @"/api/v1/analytics/experiences/{code}",
        keyColumn: null,
        new global::A.ColumnDefinition[]
        {
          new("Experience", "string", null, false, false, false, global::A.ColumnFlags.None2),
          new("PeriodFrom", "datetime", null, true, false, false, global::A.ColumnFlags.None2),
          new("PeriodTo", "datetime", null, true, false, false, global::A.ColumnFlags.None2),
          new("Step", "string", @"code", false, false, false, global::A.ColumnFlags.None2),
          new("Seq", "int32", @"seq", true, false, false, global::A.ColumnFlags.None2),
          new("Shown", "int32", @"shown", true, false, false, global::A.ColumnFlags.None2),
          new("EndUsers", "int32", @"end_users", true, false, false, global::A.ColumnFlags.None2),
          new("Completed", "int32", @"completed", true, false, false, global::A.ColumnFlags.None2),
          new("Closed", "int32", @"closed", true, false, false, global::A.ColumnFlags.None2),
          new("MedianSeconds", "int32", @"median_seconds", true, false, false, global::A.ColumnFlags.None2),
          new("AnchorMissing", "int32", @"anchor_missing", true, false, false, global::A.ColumnFlags.None2)
        })
      {
        // g lists three tuples of name, type and flag, all with true. The first name, code,
        // matches the {code} placeholder in relativePath, which is the only Keyed path with a
        // placeholder. date_from and date_to use the datetime type string, like the PeriodFrom and
        // PeriodTo columns, which pass null as their source. The Step column also reads code.
        g = [("code", "string", true), ("date_from", "datetime", true), ("date_to", "datetime", true)]
      },

      // Platform administration.
      new(
        schemaName: SCHEMA_ADMIN,
        tableName: @"Tenants",
        tableViewName: @"fenladex_wpd_tenants",
        exposed: global::A.EndpointKind2.Global,
        relativePath: @"/api/v1/admin/tenants",
        keyColumn: "Code",
        new global::A.ColumnDefinition[]
        {
          new("Code", "string", @"code", false, true, true, global::A.ColumnFlags.None2),
          new("Uid", "guid", @"uid", true, false, false, global::A.ColumnFlags.None2),
          new("Name", "string", @"name", true, true, true, global::A.ColumnFlags.None2),
          new("AddressLine1", "string", @"address_line_1", true, true, false, global::A.ColumnFlags.None2),
          new("AddressLine2", "string", @"address_line_2", true, true, false, global::A.ColumnFlags.None2),
          new("AddressLine3", "string", @"address_line_3", true, true, false, global::A.ColumnFlags.None2),
          new("PostalCode", "string", @"postal_code", true, true, false, global::A.ColumnFlags.None2),
          new("City", "string", @"city", true, true, false, global::A.ColumnFlags.None2),
          new("CountryCode", "string", @"country_code", true, true, false, global::A.ColumnFlags.None2),
          new("Website", "string", @"website", true, true, false, global::A.ColumnFlags.None2),
          new("PtyUid", "guid", @"pty_uid", true, true, false, global::A.ColumnFlags.None2),
          new("State", "string", @"state", true, true, false, global::A.ColumnFlags.None2),
          new("DateSuspended", "datetime", @"date_suspended", true, false, false, global::A.ColumnFlags.None2),
          new("SuspensionReason", "string", @"suspension_reason", true, true, false, global::A.ColumnFlags.None2),
          new("MaxMonthlyActiveUsers", "int32", @"max_monthly_active_users", true, true, false, global::A.ColumnFlags.None2),
          new("MaxEventsPerHour", "int32", @"max_events_per_hour", true, true, false, global::A.ColumnFlags.None2),
          new("TranslationCeiling", "decimal", @"translation_ceiling", true, true, false, global::A.ColumnFlags.None2),
          new("MaxNewPerDay", "int32", @"max_new_per_day", true, true, false, global::A.ColumnFlags.None2),
          new("MinGapMinutes", "int32", @"min_gap_minutes", true, true, false, global::A.ColumnFlags.None2),
          new("MaxModalsPerSession", "int32", @"max_modals_per_session", true, true, false, global::A.ColumnFlags.None2),
          new("QuietSecondsAfterSignUp", "int32", @"quiet_seconds_after_sign_up", true, true, false, global::A.ColumnFlags.None2),
          new("LanguageCode", "string", @"language_code", true, true, false, global::A.ColumnFlags.None2),
          new("TimeZone", "string", @"time_zone", true, true, false, global::A.ColumnFlags.None2),
          new("Note", "string", @"note", true, true, false, global::A.ColumnFlags.None2),
          new("PartyRefreshed", "datetime", @"date_party_refreshed", true, false, false, global::A.ColumnFlags.None2),
          new("PartyAbsentSince", "datetime", @"date_party_absent", true, false, false, global::A.ColumnFlags.None2),
          new("ContractEnd", "datetime", @"date_contract_end", true, false, false, global::A.ColumnFlags.None2)
        })
      {
        // Tenants uses the same string for relativePath and E, and a single {key} path for e and
        // f. Unlike the Tenant-schema tables, its Uid column has a source name, uid. Name carries
        // true in its sixth argument, as the key Code does.
        d = global::A.SyncMode.Lookup,
        E = "/api/v1/admin/tenants",
        e = "/api/v1/admin/tenants/{key}",
        f = "/api/v1/admin/tenants/{key}"
      },

      // Parties; both tables read the same feed.
      new(
        schemaName: SCHEMA_ADMIN,
        tableName: @"Parties",
        tableViewName: @"fenladex_wpd_parties",
        exposed: global::A.EndpointKind2.Global,
        relativePath: @"/api/v1/admin/parties?include_absent=true",
        keyColumn: "PtyUid",
        columns: PartyColumns(appendix: false)),

      new(
        schemaName: SCHEMA_ADMIN,
        tableName: @"ReplicationParties",
        tableViewName: @"fenladex_wpd_replication_parties",
        exposed: global::A.EndpointKind2.Global,
        relativePath: @"/api/v1/admin/parties?include_absent=true",
        keyColumn: "PtyUid",
        columns: PartyColumns(appendix: true))
      {
        d = global::A.SyncMode.Replication,
        E = "/api/v1/admin/replication/parties"
      },

      new(
        schemaName: SCHEMA_ADMIN,
        tableName: @"ReplicationStates",
        tableViewName: @"fenladex_wpd_replication_states",
        exposed: global::A.EndpointKind2.Keyed,
        relativePath: @"/api/v1/admin/replication",
        keyColumn: null,
        columns: RunColumns()),

      new(
        schemaName: SCHEMA_ADMIN,
        tableName: @"ReplicationRuns",
        tableViewName: @"fenladex_wpd_replication_runs",
        exposed: global::A.EndpointKind2.Global,
        relativePath: @"/api/v1/admin/replication/runs",
        keyColumn: "RunAt",
        columns: RunColumns()),

      new(
        schemaName: SCHEMA_CLIENT,
        tableName: @"ClientSessionsByKey",
        tableViewName: @"fenladex_wpd_client_sessions",
        exposed: global::A.EndpointKind2.Keyed,
        relativePath: @"/api/v1/client/identify",
        keyColumn: null,
        new global::A.ColumnDefinition[]
        {
          new(SCHEMA_SESSION, "string", @"session", true, false, false, global::A.ColumnFlags.None2),
          new("Expires", "datetime", @"expires", true, false, false, global::A.ColumnFlags.None2),
          new("Language", "string", ATTRIBUTE_LANGUAGE, true, false, false, global::A.ColumnFlags.None2),
          new("Renderer", "string", @"renderer", true, false, false, global::A.ColumnFlags.None2),
          new("Theme", "string", @"theme", true, false, false, global::A.ColumnFlags.None2),
          new("ExperiencesCount", "int32", null, true, false, false, global::A.ColumnFlags.None2),
          new("ExperiencesJson", "string", @"experiences", true, false, false, global::A.ColumnFlags.None2)
        })
      {
        // key and user_id carry true, and the other four tuples carry false. The language entry is
        // a literal rather than ATTRIBUTE_LANGUAGE. The first column is named by SCHEMA_SESSION,
        // and its source, session, matches the first tuple name of ClientExperiencesBySession
        // below.
        g = [("key", "string", true), ("user_id", "string", true), ("signature", "string", false), ("secret", "string", false), ("language", "string", false), ("page", "string", false)]
      },

      new(
        schemaName: SCHEMA_CLIENT,
        tableName: @"ClientExperiencesBySession",
        tableViewName: @"fenladex_wpd_client_experiences",
        exposed: global::A.EndpointKind2.Keyed,
        relativePath: @"/api/v1/client/experiences",
        keyColumn: null,
        new global::A.ColumnDefinition[]
        {
          new("Code", "string", @"code", false, false, false, global::A.ColumnFlags.None2),
          new("Kind", "string", @"kind", true, false, false, global::A.ColumnFlags.None2),
          new("Version", "int32", @"version", true, false, false, global::A.ColumnFlags.None2),
          new("OrderMode", "string", @"order_mode", true, false, false, global::A.ColumnFlags.None2),
          new("ResumeAt", "string", @"resume_at", true, false, false, global::A.ColumnFlags.None2),
          new("Title", "string", @"title", true, false, false, global::A.ColumnFlags.None2),
          new("Body", "string", @"body", true, false, false, global::A.ColumnFlags.None2),
          new("StepsJson", "string", @"steps", true, false, false, global::A.ColumnFlags.None2),
          new("Language", "string", null, true, false, false, global::A.ColumnFlags.None2),
          new("HeldBack", "boolean", null, false, false, false, global::A.ColumnFlags.None2),
          new("HeldBackReason", "string", @"reason", true, false, false, global::A.ColumnFlags.None2),
          new("NextChance", "datetime", @"next_chance", true, false, false, global::A.ColumnFlags.None2)
        })
      {
        // session and page carry true, and language false; page also appears in the
        // ClientSessionsByKey list, where it carries false. Language and HeldBack pass null as
        // their source. HeldBack and Code are the only columns here with false in the fourth
        // argument.
        g = [("session", "string", true), ("page", "string", true), ("language", "string", false)]
      },

      // Inspect the current bearer token.
      new(
        schemaName: SCHEMA_SESSION,
        tableName: @"CurrentTokens",
        tableViewName: @"fenladex_wpd_current_tokens",
        exposed: global::A.EndpointKind2.Keyed,
        relativePath: null,
        keyColumn: null,
        new global::A.ColumnDefinition[]
        {
          new("Name", "string", @"token", true, false, false, global::A.ColumnFlags.None2),
          new("TenantCode", "string", null, true, false, false, global::A.ColumnFlags.None2),
          new("TenantName", "string", null, true, false, false, global::A.ColumnFlags.None2),
          new("TenantUid", "guid", null, true, false, false, global::A.ColumnFlags.None2),
          new("Scopes", "string", null, true, false, false, global::A.ColumnFlags.None2),
          new("MayPublish", "boolean", @"may_publish", true, false, false, global::A.ColumnFlags.None2),
          new("Expires", "datetime", @"expires", true, false, false, global::A.ColumnFlags.None2)
        }),

      // In-memory batches performed in this session, one row per batch as sent.
      new(
        schemaName: SCHEMA_SESSION,
        tableName: @"WriteBatches",
        tableViewName: @"fenladex_wpd_write_batches",
        exposed: global::A.EndpointKind2.Keyed,
        relativePath: null,
        keyColumn: null,
        new global::A.ColumnDefinition[]
        {
          new("BatchNumber", "int64", null, false, false, false, global::A.ColumnFlags.None2),
          new("TableName", "string", null, false, false, false, global::A.ColumnFlags.None2),
          new("Method", "string", null, false, false, false, global::A.ColumnFlags.None2),
          new("Path", "string", null, false, false, false, global::A.ColumnFlags.None2),
          new("RowsSent", "int32", null, false, false, false, global::A.ColumnFlags.None2),
          new("Accepted", "int32", null, false, false, false, global::A.ColumnFlags.None2),
          new("Refused", "int32", null, false, false, false, global::A.ColumnFlags.None2),
          new("MessageCode", "string", null, true, false, false, global::A.ColumnFlags.None2),
          new("MessageText", "string", null, true, false, false, global::A.ColumnFlags.None2),
          new("Started", "datetime", null, false, false, false, global::A.ColumnFlags.None2),
          new("DurationMs", "int64", null, false, false, false, global::A.ColumnFlags.None2)
        }),

      // The messages the API refused per batch row.
      new(
        schemaName: SCHEMA_SESSION,
        tableName: @"WriteRefusals",
        tableViewName: @"fenladex_wpd_write_refusals",
        exposed: global::A.EndpointKind2.Keyed,
        relativePath: null,
        keyColumn: null,
        new global::A.ColumnDefinition[]
        {
          new("BatchNumber", "int64", null, false, false, false, global::A.ColumnFlags.None2),
          new("RowIndex", "int32", null, false, false, false, global::A.ColumnFlags.None2),
          new("Id", "string", null, true, false, false, global::A.ColumnFlags.None2),
          new("MessageCode", "string", null, true, false, false, global::A.ColumnFlags.None2),
          new("MessageText", "string", null, true, false, false, global::A.ColumnFlags.None2)
        })
    ];
  }
}
