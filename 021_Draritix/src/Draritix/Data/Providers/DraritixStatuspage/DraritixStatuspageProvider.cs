/*
 * Declares the full table catalog of the provider: CreateTables builds one StatuspageTable per
 * endpoint of a hosted status page and groups them under the Public, Tenant and Superuser schemas.
 * Each table pairs a read route and a kind with column mappings from JSON property paths. Some
 * tables also get an item route and Insert, Update or Delete routes, built by Post, Patch, Put and
 * Del. Column arrays used by several tables are built first and then reused. Routes carry brace
 * placeholders such as {code}, named after a key column or a declared parameter, and System.Linq
 * supplies the Concat that extends the incident columns into the maintenance columns.
 */
using System.Linq;
using Discretion;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.DraritixStatuspage;

/// <summary>
/// Provider for a hosted Draritix Statuspage deployment. It exposes the public view - <c>Public.Status</c>,
/// <c>Public.Components</c>, <c>Public.Incidents</c> and the rest of the anonymous status schema - the tenant API -
/// <c>Tenant.Me</c>, <c>Tenant.Components</c>, <c>Tenant.Incidents</c>, ... - and the site administration API -
/// <c>Superuser.Tenants</c>, <c>Superuser.ReplicationState</c>, <c>Superuser.ProbeWorkers</c>, ...
/// </summary>
public partial class DraritixStatuspageProvider
    : JsonProviderFromHttpBase
{
    /// <summary>
    /// The catalog level above the three schema constants below. It is private, so code outside
    /// this class reaches the schemas and tables by name and not through this constant.
    /// </summary>
    private const string CATALOG = "DraritixStatuspage";

    // Catalog -> Schema -> Table.
    internal const string SCHEMA_PUBLIC = "Public";
    /// <summary>
    /// Every table in this schema takes its read route and its write routes from TENANT_API. None
    /// of them sets IsPublic. Several names, such as Components, Incidents and IncidentUpdates,
    /// also appear under Public or Superuser, so a table is told apart by schema and name together.
    /// </summary>
    internal const string SCHEMA_TENANT = "Tenant";
    /// <summary>
    /// Every table in this schema builds its routes from ADMIN_API, including the write-only
    /// Execute tables. AuditEvents and HostNames exist in both Tenant and Superuser; the Superuser
    /// versions add a tenant column in front.
    /// </summary>
    internal const string SCHEMA_SUPERUSER = "Superuser";

    // Route base segments relative to the deployment host.
    private const string TENANT_API = "/api/v1/tenant";
    /// <summary>
    /// Joined in front of every Superuser route through interpolation, so "/tenants/{code}" becomes
    /// "/api/v1/admin/tenants/{code}". Public routes do not use either base constant; they are
    /// written out in full under /api/v2 or /api/v1.
    /// </summary>
    private const string ADMIN_API = "/api/v1/admin";

    // Default deployment host.
    internal const string DEFAULT_URL = "https://statuspage.example";

    // Connection string attribute / URL parameter names.
    internal const string ATTRIBUTE_URL = "url";
    /// <summary>
    /// This value is used both as the column name and as the JSON path of the tenant column in the
    /// Superuser Deliveries, AuditEvents and HostNames tables. Renaming it changes those three
    /// column names along with the connection attribute.
    /// </summary>
    internal const string ATTRIBUTE_TENANT = "tenant";

    // The statuspage host session request header selecting the tenant.
    internal const string HEADER_STATUS_TENANT = "Status-Tenant";

    // The statuspage host maximum page size.
    internal const int MAX_PAGE_ROWS = 500;

    private bool tokenInformationRead;

    // The standard OData query parameters the host honours on list endpoints.
    private const string QUERY_TOP = "$top";
    private const string QUERY_SKIP = "$skip";

    internal const string UPLOAD_SOURCE = "draritix-cloud";

    // The optimistic concurrency version property.
    private const string COLUMN_VERSION = "version";

    /// <summary>
    /// Builds the whole catalog on each call and returns it as an array: first the shared column
    /// sets, then the table list. A table is given its schema, name, kind, read route and columns
    /// through the constructor, and optional settings through an object initializer. These settings
    /// are IsPublic, ArrayProperty, KeyColumns, Parameters, TakesQueryOptions, QueryFields,
    /// FixedFilter, ItemPath, VersionPath, Insert, Update and Delete. Because it is static it reads
    /// only constants, which keeps the catalog independent of any connection. The order of the
    /// entries is Public, then Tenant, then Superuser.
    /// </summary>
    private static StatuspageTable[] CreateTables()
    {
        // These nine columns are used unchanged by the Public Incidents and UnresolvedIncidents
        // tables and form the first nine columns of maintenanceColumns. An edit here therefore
        // changes all five of those tables. The components and incident_updates columns are
        // declared Logical, not Scalar, because they hold nested JSON structures rather than
        // single values.
        var incidentColumns = new[]
                              {
                                  C("id", "string", "id", false, false, false, ColumnValueKind.Scalar, false, false),
                                  C("name", "string", "name", true, false, false, ColumnValueKind.Scalar, false, false),
                                  C("status", "string", "status", true, false, false, ColumnValueKind.Scalar, false, false),
                                  C("impact", "string", "impact", true, false, false, ColumnValueKind.Scalar, false, false),
                                  C("shortlink", "string", "shortlink", true, false, false, ColumnValueKind.Scalar, false, false),
                                  C("created_at", "datetime", "created_at", true, false, false, ColumnValueKind.Scalar, false, false),
                                  C("resolved_at", "datetime", "resolved_at", true, false, false, ColumnValueKind.Scalar, false, false),
                                  C("components", "string", "components", true, false, false, ColumnValueKind.Logical, false, false),
                                  C("incident_updates", "string", "incident_updates", true, false, false, ColumnValueKind.Logical, false, false)
                              };

        // Adds scheduled_for and scheduled_until after the nine incident columns, giving eleven
        // columns. ToArray runs the Concat once, so the three maintenance tables share one
        // finished array instead of a lazy sequence that would be enumerated again each time.
        var maintenanceColumns =
            incidentColumns.Concat(new[]
                                   {
                                       C("scheduled_for", "datetime", "scheduled_for", true, false, false, ColumnValueKind.Scalar, false, false),
                                       C("scheduled_until", "datetime", "scheduled_until", true, false, false, ColumnValueKind.Scalar, false, false)
                                   }).ToArray();

        // These are the camel-case JSON property names of the audit columns, used as QueryFields
        // by the Tenant AuditEvents, Superuser AuditEvents and Superuser ReplicationRuns tables.
        // It lists fifteen names. Of the seventeen auditColumns, only messageText and details are
        // not listed, so query fields cover those two columns of the same rows no further. An
        // entry must match the JSON path, not the snake-case column name; for example "actorKind"
        // is correct and "actor_kind" is not.
        var auditAttributes = new[]
                              {
                                  "uid",
                                  "actorKind",
                                  "actorName",
                                  "action",
                                  "entityKind",
                                  "entityUid",
                                  "outcome",
                                  "successful",
                                  "messageCode",
                                  "httpMethod",
                                  "path",
                                  "ipAddress",
                                  "requestId",
                                  "occurredAt",
                                  "durationMs"
                              };

        // These seventeen columns map snake-case names to the camel-case JSON of an audit event,
        // such as actor_kind to actorKind. uid and entity_uid are typed guid, duration_ms is
        // int64, and details is Logical. The Tenant AuditEvents table uses the array as it stands.
        // The Superuser AuditEvents table spreads it after a tenant column, giving eighteen
        // columns. ReplicationRuns does not reuse it; it declares its own columns that read into
        // details.
        var auditColumns =
            new[]
            {
                C("uid", "guid", "uid", false, false, false, ColumnValueKind.Scalar, false, false),
                C("actor_kind", "string", "actorKind", true, false, false, ColumnValueKind.Scalar, false, false),
                C("actor_name", "string", "actorName", true, false, false, ColumnValueKind.Scalar, false, false),
                C("action", "string", "action", true, false, false, ColumnValueKind.Scalar, false, false),
                C("entity_kind", "string", "entityKind", true, false, false, ColumnValueKind.Scalar, false, false),
                C("entity_uid", "guid", "entityUid", true, false, false, ColumnValueKind.Scalar, false, false),
                C("outcome", "string", "outcome", true, false, false, ColumnValueKind.Scalar, false, false),
                C("successful", "boolean", "successful", true, false, false, ColumnValueKind.Scalar, false, false),
                C("message_code", "string", "messageCode", true, false, false, ColumnValueKind.Scalar, false, false),
                C("message_text", "string", "messageText", true, false, false, ColumnValueKind.Scalar, false, false),
                C("http_method", "string", "httpMethod", true, false, false, ColumnValueKind.Scalar, false, false),
                C("path", "string", "path", true, false, false, ColumnValueKind.Scalar, false, false),
                C("ip_address", "string", "ipAddress", true, false, false, ColumnValueKind.Scalar, false, false),
                C("request_id", "string", "requestId", true, false, false, ColumnValueKind.Scalar, false, false),
                C("occurred_at", "datetime", "occurredAt", true, false, false, ColumnValueKind.Scalar, false, false),
                C("duration_ms", "int64", "durationMs", true, false, false, ColumnValueKind.Scalar, false, false),
                C("details", "string", "details", true, false, false, ColumnValueKind.Logical, false, false)
            };

        // In the routes, doubled braces in interpolated strings become literal placeholders. For
        // example, $"{TENANT_API}/components/{{code}}" yields "/api/v1/tenant/components/{code}".
        // Each placeholder is named after a key column or an entry in Parameters. Execute tables
        // have a null getPath and only an Insert route. The three EmbeddedTable tables read the
        // same route as their parent and reach into it through a slash-separated ArrayProperty,
        // such as "incidents/incident_updates". Their parent key column uses a path starting with
        // "^". Columns whose path starts with "@" have the same name as a parameter of their
        // table.
        return new[]
               {
                   new StatuspageTable(
                       schema: SCHEMA_PUBLIC,
                       name: "Status",
                       kind: RawOutputList.Collection,
                       getPath: "/api/v2/status.json",
                       columns:
                       [
                           C("page_id", "string", "page.id", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("page_name", "string", "page.name", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("page_url", "string", "page.url", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("page_time_zone", "string", "page.time_zone", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("page_updated_at", "datetime", "page.updated_at", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("indicator", "string", "status.indicator", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("description", "string", "status.description", true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       // This is a Collection table with no ArrayProperty. Its dotted paths, such
                       // as "page.id" and "status.indicator", read into the nested page and status
                       // objects of the single response document rather than into a list.
                       IsPublic = true,
                       // The page is a singleton; its identifier is the key.
                       KeyColumns = ["page_id"]
                   },

                   new StatuspageTable(
                       schema: SCHEMA_PUBLIC,
                       name: "Components",
                       kind: RawOutputList.BigList,
                       getPath: "/api/v2/components.json",
                       columns:
                       [
                           C("id", "string", "id", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("name", "string", "name", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("status", "string", "status", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("created_at", "datetime", "created_at", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("updated_at", "datetime", "updated_at", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("position", "int32", "position", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("description", "string", "description", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("showcase", "boolean", "showcase", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("group_id", "string", "group_id", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("is_group", "boolean", "group", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("only_show_if_degraded", "boolean", "only_show_if_degraded", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("component_ids", "string", "components", true, false, false, ColumnValueKind.Array, false, false)
                       ])
                   {
                       // ArrayProperty selects the top-level "components" list. Inside each item
                       // the component_ids column reads a property that is also named
                       // "components", as an Array, and is_group reads the "group" property. The
                       // same JSON name is therefore used at two levels, and these column names
                       // differ from their JSON names.
                       IsPublic = true,
                       ArrayProperty = "components",
                       KeyColumns = ["id"]
                   },

                   new StatuspageTable(
                       schema: SCHEMA_PUBLIC,
                       name: "Incidents",
                       kind: RawOutputList.BigList,
                       getPath: "/api/v2/incidents.json",
                       columns: incidentColumns)
                   {
                       IsPublic = true,
                       ArrayProperty = "incidents",
                       KeyColumns = ["id"]
                   },

                   new StatuspageTable(
                       schema: SCHEMA_PUBLIC,
                       name: "IncidentUpdates",
                       kind: RawOutputList.EmbeddedTable,
                       getPath: "/api/v2/incidents.json",
                       columns:
                       [
                           C("incident_id", "string", "^id", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("id", "string", "id", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("status", "string", "status", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("body", "string", "body", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("created_at", "datetime", "created_at", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("display_at", "datetime", "display_at", true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       IsPublic = true,
                       ArrayProperty = "incidents/incident_updates",
                       KeyColumns = ["id"]
                   },

                   new StatuspageTable(
                       schema: SCHEMA_PUBLIC,
                       name: "UnresolvedIncidents",
                       kind: RawOutputList.BigList,
                       getPath: "/api/v2/incidents/unresolved.json",
                       columns: incidentColumns)
                   {
                       IsPublic = true,
                       ArrayProperty = "incidents",
                       KeyColumns = ["id"]
                   },

                   new StatuspageTable(
                       schema: SCHEMA_PUBLIC,
                       name: "ScheduledMaintenances",
                       kind: RawOutputList.BigList,
                       getPath: "/api/v2/scheduled-maintenances.json",
                       columns: maintenanceColumns)
                   {
                       IsPublic = true,
                       ArrayProperty = "scheduled_maintenances",
                       KeyColumns = ["id"]
                   },

                   new StatuspageTable(
                       schema: SCHEMA_PUBLIC,
                       name: "UpcomingMaintenances",
                       kind: RawOutputList.BigList,
                       getPath: "/api/v2/scheduled-maintenances/upcoming.json",
                       columns: maintenanceColumns)
                   {
                       IsPublic = true,
                       ArrayProperty = "scheduled_maintenances",
                       KeyColumns = ["id"]
                   },

                   new StatuspageTable(
                       schema: SCHEMA_PUBLIC,
                       name: "ActiveMaintenances",
                       kind: RawOutputList.BigList,
                       getPath: "/api/v2/scheduled-maintenances/active.json",
                       columns: maintenanceColumns)
                   {
                       IsPublic = true,
                       ArrayProperty = "scheduled_maintenances",
                       KeyColumns = ["id"]
                   },

                   new StatuspageTable(
                       schema: SCHEMA_PUBLIC,
                       name: "State",
                       kind: RawOutputList.Collection,
                       getPath: "/api/v1/state",
                       columns:
                       [
                           C("sequence", "int64", "sequence", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("generated_at", "datetime", "generatedAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("build", "string", "build", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("overall_state", "string", "overallState", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("groups", "string", "groups", true, false, false, ColumnValueKind.Logical, false, false),
                           C("incidents", "string", "incidents", true, false, false, ColumnValueKind.Logical, false, false),
                           C("maintenances", "string", "maintenances", true, false, false, ColumnValueKind.Logical, false, false)
                       ])
                   {
                       IsPublic = true,
                       KeyColumns = ["sequence"]
                   },

                   new StatuspageTable(
                       schema: SCHEMA_PUBLIC,
                       name: "Widget",
                       kind: RawOutputList.Collection,
                       getPath: "/api/v1/widget.json",
                       columns:
                       [
                           C("sequence", "int64", "sequence", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("overall_state", "string", "overallState", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("url", "string", "url", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("incidents", "string", "incidents", true, false, false, ColumnValueKind.Logical, false, false),
                           C("maintenances", "string", "maintenances", true, false, false, ColumnValueKind.Logical, false, false)
                       ])
                   {
                       IsPublic = true
                   },

                   new StatuspageTable(
                       schema: SCHEMA_PUBLIC,
                       name: "HistoricalEvents",
                       kind: RawOutputList.Table,
                       getPath: "/api/v1/historical-events",
                       columns:
                       [
                           C("kind", "string", "kind", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("public_id", "string", "publicId", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("title", "string", "title", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("impact", "string", "impact", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("impact_label", "string", "impactLabel", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("started_at", "datetime", "startedAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("resolved_at", "datetime", "resolvedAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("component_codes", "string", "componentCodes", true, false, false, ColumnValueKind.Array, false, false),
                           C("url", "string", "url", true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       IsPublic = true,
                       TakesQueryOptions = true,
                       KeyColumns = ["kind", "public_id"]
                   },

                   new StatuspageTable(
                       schema: SCHEMA_PUBLIC,
                       name: "ComponentByCode",
                       kind: RawOutputList.Collection,
                       getPath: "/api/v1/components/{code}",
                       columns:
                       [
                           C("code", "string", "code", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("name", "string", "name", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("state", "string", "state", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("state_since", "datetime", "stateSince", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("description", "string", "description", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("tags", "string", "tags", true, false, false, ColumnValueKind.Array, false, false),
                           C("uptime_days_30", "decimal", "uptime.days30", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("uptime_days_90", "decimal", "uptime.days90", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("uptime_days_365", "decimal", "uptime.days365", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("days", "string", "days", true, false, false, ColumnValueKind.Logical, false, false),
                           C("response_times", "string", "responseTimes", true, false, false, ColumnValueKind.Logical, false, false),
                           C("incidents", "string", "incidents", true, false, false, ColumnValueKind.Logical, false, false)
                       ])
                   {
                       // The {code} placeholder in getPath, the declared parameter and the key
                       // column all share the name code. The three uptime columns read the dotted
                       // paths days30, days90 and days365 under uptime as decimals, while days,
                       // responseTimes and incidents stay whole JSON structures.
                       IsPublic = true,
                       Parameters = [new("code", "string")],
                       KeyColumns = ["code"]
                   },

                   new StatuspageTable(
                       schema: SCHEMA_PUBLIC,
                       name: "IncidentByPublicId",
                       kind: RawOutputList.Collection,
                       getPath: "/api/v1/incidents/{public_id}",
                       columns:
                       [
                           C("public_id", "string", "publicId", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("title", "string", "title", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("phase", "string", "phase", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("impact", "string", "impact", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("url", "string", "url", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("started_at", "datetime", "startedAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("resolved_at", "datetime", "resolvedAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("components", "string", "components", true, false, false, ColumnValueKind.Logical, false, false),
                           C("updates", "string", "updates", true, false, false, ColumnValueKind.Logical, false, false),
                           C("postmortem", "string", "postmortem", true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       // The placeholder and the parameter are named public_id, in snake case,
                       // while the column reads the camel-case property publicId. The route takes
                       // its value from the parameter name, not from the JSON name, so the two
                       // spellings must stay as they are.
                       IsPublic = true,
                       Parameters = [new("public_id", "string")],
                       KeyColumns = ["public_id"]
                   },

                   // Tenant schema reads

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "Me",
                       kind: RawOutputList.Collection,
                       getPath: $"{TENANT_API}/me",
                       columns:
                       [
                           C("kind", "string", "kind", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("name", "string", "name", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("email_address", "string", "emailAddress", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("role", "string", "role", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("language_code", "string", "languageCode", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("tenant_code", "string", "tenantCode", true, false, false, ColumnValueKind.Scalar, false, false)
                       ]),

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "CurrentTenant",
                       kind: RawOutputList.Collection,
                       getPath: $"{TENANT_API}/tenant",
                       columns:
                       [
                           C("code", "string", "code", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("name", "string", "name", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("state", "string", "state", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("state_label", "string", "stateLabel", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("language_code", "string", "languageCode", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("time_zone", "string", "timeZone", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("polls_per_hour", "int32", "pollsPerHour", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("polls_per_hour_used", "int32", "pollsPerHourUsed", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("created_at", "datetime", "createdAt", true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       KeyColumns = ["code"]
                   },

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "Components",
                       kind: RawOutputList.Table,
                       getPath: $"{TENANT_API}/components",
                       columns:
                       [
                           C("code", "string", "code", false, false, true, ColumnValueKind.Scalar, false, false),
                           C("name", "string", "name", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("description", "string", "description", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("link_url", "string", "linkUrl", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("icon", "string", "icon", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("note", "string", "note", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("is_internal", "boolean", "isInternal", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("affects_overall_state", "boolean", "affectsOverallState", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("show_uptime_bars", "boolean", "showUptimeBars", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("show_uptime_percentage", "boolean", "showUptimePercentage", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("show_metrics", "boolean", "showMetrics", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("show_history", "boolean", "showHistory", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("tags", "string", "tags", true, true, false, ColumnValueKind.Array, false, false),
                           C("state", "string", "state", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("state_label", "string", "stateLabel", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("state_source", "string", "stateSource", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("state_since", "datetime", "stateSince", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("operator_override", "boolean", "operatorOverride", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("groups", "string", "groups", true, false, false, ColumnValueKind.Array, false, false),
                           C(COLUMN_VERSION, "int32", COLUMN_VERSION, true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       // ItemPath, Update and Delete address one row through the {code}
                       // placeholder of the key column, and Insert posts to the collection route.
                       // For code "api" the item route is "/api/v1/tenant/components/api". Every
                       // Patch call in this catalog passes true and is used on a table that ends
                       // with the version column: Components, Pages, Incidents and Maintenances.
                       // The ComponentStates table that follows reads the same collection route,
                       // but it writes only through the separate state route.
                       TakesQueryOptions = true,
                       KeyColumns = ["code"],
                       ItemPath = $"{TENANT_API}/components/{{code}}",
                       Insert = Post($"{TENANT_API}/components"),
                       Update = Patch($"{TENANT_API}/components/{{code}}", true),
                       Delete = Del($"{TENANT_API}/components/{{code}}")
                   },

                   // Resolved state of one component, set through the dedicated state change.

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "ComponentStates",
                       kind: RawOutputList.Table,
                       getPath: $"{TENANT_API}/components",
                       columns:
                       [
                           C("code", "string", "code", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("name", "string", "name", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("state", "string", "state", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("state_label", "string", "stateLabel", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("state_source", "string", "stateSource", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("state_since", "datetime", "stateSince", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("operator_override", "boolean", "operatorOverride", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("hold", "boolean", "hold", true, false, false, ColumnValueKind.Scalar, false, true)
                       ])
                   {
                       TakesQueryOptions = true,
                       KeyColumns = ["code"],
                       ItemPath = $"{TENANT_API}/components/{{code}}",
                       Update = Put($"{TENANT_API}/components/{{code}}/state", false, true)
                   },

                   // The state change log of one component.

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "ComponentStateChanges",
                       kind: RawOutputList.Table,
                       getPath: $"{TENANT_API}/components/{{component_code}}/state-changes",
                       columns:
                       [
                           C("component_code", "string", "@component_code", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("state_from", "string", "stateFrom", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("state_from_label", "string", "stateFromLabel", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("state_to", "string", "stateTo", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("state_to_label", "string", "stateToLabel", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("source", "string", "source", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("occurred_at", "datetime", "occurredAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("incident_public_id", "string", "incidentPublicId", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("probe_count", "int32", "probeCount", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("last_probe_at", "datetime", "lastProbeAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("first_status_code", "int32", "firstStatusCode", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("first_status_text", "string", "firstStatusText", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("first_response", "string", "firstResponse", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("last_status_code", "int32", "lastStatusCode", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("last_status_text", "string", "lastStatusText", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("last_response", "string", "lastResponse", true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       // The read route needs component_code, declared as a parameter. The column
                       // reads it with "@component_code" rather than from the JSON body.
                       // QueryFields names eight of the sixteen columns, by their camel-case JSON
                       // names. The table sets no KeyColumns and no write route, so its rows are
                       // read only.
                       TakesQueryOptions = true,
                       QueryFields =
                           [
                               "stateFrom", "stateTo", "source", "occurredAt", "probeCount",
                               "lastProbeAt", "firstStatusCode", "lastStatusCode"
                           ],
                       Parameters = [new("component_code", "string")]
                   },

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "Pages",
                       kind: RawOutputList.Table,
                       getPath: $"{TENANT_API}/pages",
                       columns:
                       [
                           C("code", "string", "code", false, false, true, ColumnValueKind.Scalar, false, false),
                           C("title", "string", "title", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("visibility", "string", "visibility", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("realtime_enabled", "boolean", "realtimeEnabled", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("wall_screen_enabled", "boolean", "wallScreenEnabled", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("colour_bar", "string", "colourBar", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("colour_accent", "string", "colourAccent", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("colour_bar_dark", "string", "colourBarDark", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("colour_accent_dark", "string", "colourAccentDark", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("logo", "string", "logo", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("favicon", "string", "favicon", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("header_links", "string", "headerLinks", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("tag_manager_kind", "string", "tagManager.kind", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("tag_manager_container", "string", "tagManager.container", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("tag_manager_url", "string", "tagManager.url", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("host_names", "string", "hostNames", true, false, false, ColumnValueKind.Array, false, false),
                           C(COLUMN_VERSION, "int32", COLUMN_VERSION, true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       // This table has the same shape as Tenant Components: the key is code, the
                       // item route uses {code}, Insert posts to the collection, Update goes
                       // through Patch with the version column, and Delete goes through Del. The
                       // three tag_manager columns read dotted paths under tagManager. PageGroups
                       // reads the same collection route to reach the groups of each page.
                       TakesQueryOptions = true,
                       KeyColumns = ["code"],
                       ItemPath = $"{TENANT_API}/pages/{{code}}",
                       Insert = Post($"{TENANT_API}/pages"),
                       Update = Patch($"{TENANT_API}/pages/{{code}}", true),
                       Delete = Del($"{TENANT_API}/pages/{{code}}")
                   },

                   // The groups of one page. Left-embedded into Pages; insert is an upsert.

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "PageGroups",
                       kind: RawOutputList.EmbeddedTable,
                       getPath: $"{TENANT_API}/pages",
                       columns:
                       [
                           C("page_code", "string", "^code", false, false, true, ColumnValueKind.Scalar, true, false),
                           C("code", "string", "code", false, false, true, ColumnValueKind.Scalar, true, false),
                           C("title", "string", "title", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("description", "string", "description", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("position", "int32", "position", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("collapsed", "boolean", "collapsed", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("show_state", "boolean", "showState", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("affects_overall_state", "boolean", "affectsOverallState", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("show_uptime_bars", "boolean", "showUptimeBars", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("show_uptime_percentage", "boolean", "showUptimePercentage", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("show_metrics", "boolean", "showMetrics", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("show_history", "boolean", "showHistory", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("components", "string", "components", true, true, false, ColumnValueKind.Array, false, false),
                           C("tags", "string", "tags", true, true, false, ColumnValueKind.Array, false, false)
                       ])
                   {
                       // ArrayProperty "value/groups" walks from the list under value into the
                       // groups of each page. The page_code column takes the parent code through
                       // "^code", and together with code it forms a two-part key. Insert fills
                       // both placeholders of one route, {page_code} and {code}. No Update route
                       // is set, and TakesQueryOptions is left unset, unlike Pages.
                       ArrayProperty = "value/groups",
                       KeyColumns = ["page_code", "code"],
                       Insert = Put($"{TENANT_API}/pages/{{page_code}}/groups/{{code}}", false, false),
                       Delete = Del($"{TENANT_API}/pages/{{page_code}}/groups/{{code}}")
                   },

                   // Tenant-scoped tags.

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "Tags",
                       kind: RawOutputList.Table,
                       getPath: $"{TENANT_API}/tags",
                       columns:
                       [
                           C("code", "string", "code", false, false, true, ColumnValueKind.Scalar, false, false),
                           C("name", "string", "name", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("colour", "string", "colour", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("icon", "string", "icon", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("note", "string", "note", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("component_count", "int32", "componentCount", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("group_count", "int32", "groupCount", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("subscriber_count", "int32", "subscriberCount", true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       TakesQueryOptions = true,
                       KeyColumns = ["code"],
                       ItemPath = $"{TENANT_API}/tags/{{code}}",
                       Insert = Post($"{TENANT_API}/tags"),
                       Update = Put($"{TENANT_API}/tags/{{code}}", false, true),
                       Delete = Del($"{TENANT_API}/tags/{{code}}")
                   },

                   // Probes - outside-in HTTP or certificate probe definitions.

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "Probes",
                       kind: RawOutputList.Table,
                       getPath: $"{TENANT_API}/probes",
                       columns:
                       [
                           C("uid", "guid", "uid", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("component", "string", "component", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("name", "string", "name", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("kind", "string", "kind", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("target", "string", "target", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("status_page_type", "string", "statusPageType", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("status_page_component", "string", "statusPageComponent", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("certificate_min_valid_days", "int32", "certificateMinValidDays", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("settings", "string", "settings", true, true, false, ColumnValueKind.Logical, false, false),
                           C("has_secret", "boolean", "hasSecret", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("secret", "string", "secret", true, false, false, ColumnValueKind.Scalar, false, true),
                           C("interval_sec", "int32", "intervalSec", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("timeout_ms", "int32", "timeoutMs", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("failures_before_down", "int32", "failuresBeforeDown", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("state_on_failure", "string", "stateOnFailure", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("open_incident", "boolean", "openIncident", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("enabled", "boolean", "enabled", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("locations", "string", "locations", true, true, false, ColumnValueKind.Array, false, false),
                           C("last_result", "string", "lastResult", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("last_run_at", "datetime", "lastRunAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("next_run_at", "datetime", "nextRunAt", true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       // Unlike Components and Pages, updates go through Put with both flags
                       // false, and the table has no version column. Rows are addressed by the uid
                       // guid in the item, Update and Delete routes, so a row needs a uid before
                       // it can be changed or removed.
                       TakesQueryOptions = true,
                       KeyColumns = ["uid"],
                       ItemPath = $"{TENANT_API}/probes/{{uid}}",
                       Insert = Post($"{TENANT_API}/probes"),
                       Update = Put($"{TENANT_API}/probes/{{uid}}", false, false),
                       Delete = Del($"{TENANT_API}/probes/{{uid}}")
                   },

                   // Hourly run counts of one probe.

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "ProbeResults",
                       kind: RawOutputList.Table,
                       getPath: $"{TENANT_API}/probes/{{probe_uid}}/results",
                       columns:
                       [
                           C("probe_uid", "guid", "@probe_uid", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("hour_start", "datetime", "hourStart", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("passed", "int32", "passed", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("failed", "int32", "failed", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("p50_ms", "int32", "p50Ms", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("p95_ms", "int32", "p95Ms", true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       TakesQueryOptions = true,
                       Parameters = [new("probe_uid", "guid")]
                   },

                   // Trigger an immediate probe run.

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "ProbeRunRequests",
                       kind: RawOutputList.Execute,
                       getPath: null,
                       columns:
                       [
                           C("probe_uid", "guid", "probe_uid", false, false, true, ColumnValueKind.Scalar, true, false),
                           C("passed", "boolean", "passed", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("duration_ms", "int64", "durationMs", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("status_code", "int32", "statusCode", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("status_text", "string", "statusText", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("detail", "string", "detail", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("state", "string", "state", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("message_code", "string", "messageCode", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("message", "string", "message", true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       Insert = Post($"{TENANT_API}/probes/{{probe_uid}}/run")
                   },

                   // Incidents - optimistic-locked by version.

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "Incidents",
                       kind: RawOutputList.Table,
                       getPath: $"{TENANT_API}/incidents",
                       columns:
                       [
                           C("public_id", "string", "publicId", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("slug", "string", "slug", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("template", "string", "template", true, false, false, ColumnValueKind.Scalar, false, true),
                           C("title", "string", "title", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("body", "string", "body", true, false, false, ColumnValueKind.Scalar, false, true),
                           C("impact", "string", "impact", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("impact_label", "string", "impactLabel", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("phase", "string", "phase", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("phase_label", "string", "phaseLabel", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("started_at", "datetime", "startedAt", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("resolved_at", "datetime", "resolvedAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("is_automatic", "boolean", "isAutomatic", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("components", "string", "components", true, true, false, ColumnValueKind.Logical, false, false),
                           C("updates", "string", "updates", true, false, false, ColumnValueKind.Logical, false, false),
                           C("internal_note", "string", "internalNote", true, false, false, ColumnValueKind.Scalar, false, true),
                           C("postmortem", "string", "postmortem", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("publish_postmortem", "boolean", "publishPostmortem", true, false, false, ColumnValueKind.Scalar, false, true),
                           C("postmortem_published_at", "datetime", "postmortemPublishedAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C(COLUMN_VERSION, "int32", COLUMN_VERSION, true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       // Every route addresses a row by {public_id}, the key column, while the
                       // JSON property is publicId. Maintenances follows the same pattern. The
                       // embedded IncidentUpdates table below reads this collection route through
                       // "value/updates". Its VersionPath points back at this item route, and its
                       // Put passes true, true, matching the version column that the updates
                       // carry.
                       TakesQueryOptions = true,
                       KeyColumns = ["public_id"],
                       ItemPath = $"{TENANT_API}/incidents/{{public_id}}",
                       Insert = Post($"{TENANT_API}/incidents"),
                       Update = Patch($"{TENANT_API}/incidents/{{public_id}}", true),
                       Delete = Del($"{TENANT_API}/incidents/{{public_id}}")
                   },

                   // Incident updates - left-embedded into Incidents; insert posts a new update.

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "IncidentUpdates",
                       kind: RawOutputList.EmbeddedTable,
                       getPath: $"{TENANT_API}/incidents",
                       columns:
                       [
                           C("public_id", "string", "^publicId", false, false, true, ColumnValueKind.Scalar, true, false),
                           C("uid", "guid", "uid", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("phase", "string", "phase", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("phase_label", "string", "phaseLabel", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("body", "string", "body", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("published_at", "datetime", "publishedAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C(COLUMN_VERSION, "int32", COLUMN_VERSION, true, false, false, ColumnValueKind.Scalar, false, false),
                           C("internal_note", "string", "internalNote", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("components", "string", "components", true, false, false, ColumnValueKind.Logical, false, true)
                       ])
                   {
                       ArrayProperty = "value/updates",
                       KeyColumns = ["uid"],
                       VersionPath = $"{TENANT_API}/incidents/{{public_id}}",
                       Insert = Post($"{TENANT_API}/incidents/{{public_id}}/updates"),
                       Update = Put($"{TENANT_API}/incidents/{{public_id}}/updates/{{uid}}", true, true)
                   },

                   // Incident update revisions - read-only.

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "IncidentUpdateRevisions",
                       kind: RawOutputList.Table,
                       getPath: $"{TENANT_API}/incidents/{{public_id}}/updates/{{update_uid}}/revisions",
                       columns:
                       [
                           C("public_id", "string", "@public_id", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("update_uid", "guid", "@update_uid", false, false, false, ColumnValueKind.Scalar, false, false),
                           C(COLUMN_VERSION, "int32", COLUMN_VERSION, true, false, false, ColumnValueKind.Scalar, false, false),
                           C("phase", "string", "phase", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("body", "string", "body", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("revised_at", "datetime", "revisedAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("revised_by", "string", "revisedBy", true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       TakesQueryOptions = true,
                       Parameters = [new("public_id", "string"), new("update_uid", "guid")]
                   },

                   // Incident templates

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "IncidentTemplates",
                       kind: RawOutputList.Table,
                       getPath: $"{TENANT_API}/incident-templates",
                       columns:
                       [
                           C("code", "string", "code", false, false, true, ColumnValueKind.Scalar, false, false),
                           C("name", "string", "name", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("title", "string", "title", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("body", "string", "body", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("impact", "string", "impact", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("phase", "string", "phase", true, true, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       TakesQueryOptions = true,
                       KeyColumns = ["code"],
                       Insert = Post($"{TENANT_API}/incident-templates"),
                       Update = Put($"{TENANT_API}/incident-templates/{{code}}", false, true),
                       Delete = Del($"{TENANT_API}/incident-templates/{{code}}")
                   },

                   // Maintenances - carry the affected Components set.

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "Maintenances",
                       kind: RawOutputList.Table,
                       getPath: $"{TENANT_API}/maintenances",
                       columns:
                       [
                           C("public_id", "string", "publicId", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("slug", "string", "slug", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("title", "string", "title", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("body", "string", "body", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("window_start", "datetime", "windowStart", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("window_end", "datetime", "windowEnd", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("phase", "string", "phase", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("phase_label", "string", "phaseLabel", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("auto_start", "boolean", "autoStart", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("auto_complete", "boolean", "autoComplete", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("mute_probes", "boolean", "muteProbes", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("recurrence_rule", "string", "recurrenceRule", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("reminder_offsets", "string", "reminderOffsets", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("components", "string", "components", true, true, false, ColumnValueKind.Array, false, false),
                           C("updates", "string", "updates", true, false, false, ColumnValueKind.Logical, false, false),
                           C(COLUMN_VERSION, "int32", COLUMN_VERSION, true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       // Here components is an Array column, while in Tenant Incidents it is a
                       // Logical column. Updates are not written through this table;
                       // MaintenanceUpdates posts them to "/maintenances/{public_id}/updates" as a
                       // separate Execute table.
                       TakesQueryOptions = true,
                       KeyColumns = ["public_id"],
                       ItemPath = $"{TENANT_API}/maintenances/{{public_id}}",
                       Insert = Post($"{TENANT_API}/maintenances"),
                       Update = Patch($"{TENANT_API}/maintenances/{{public_id}}", true),
                       Delete = Del($"{TENANT_API}/maintenances/{{public_id}}")
                   },

                   // Maintenance updates - post only.

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "MaintenanceUpdates",
                       kind: RawOutputList.Execute,
                       getPath: null,
                       columns:
                       [
                           C("public_id", "string", "public_id", false, false, true, ColumnValueKind.Scalar, true, false),
                           C("body", "string", "body", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("phase", "string", "phase", true, true, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       Insert = Post($"{TENANT_API}/maintenances/{{public_id}}/updates")
                   },

                   // Integrations.

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "Integrations",
                       kind: RawOutputList.Table,
                       getPath: $"{TENANT_API}/integrations",
                       columns:
                       [
                           C("code", "string", "code", false, false, true, ColumnValueKind.Scalar, false, false),
                           C("name", "string", "name", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("key_id", "string", "keyId", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("hmac_required", "boolean", "hmacRequired", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("enabled", "boolean", "enabled", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("mapping", "string", "mapping", true, false, true, ColumnValueKind.Logical, false, false),
                           C("last_received_at", "datetime", "lastReceivedAt", true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       TakesQueryOptions = true,
                       KeyColumns = ["code"],
                       Insert = Post($"{TENANT_API}/integrations"),
                       Update = Put($"{TENANT_API}/integrations/{{code}}", false, false),
                       Delete = Del($"{TENANT_API}/integrations/{{code}}")
                   },

                   // Rotate an integration key.

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "IntegrationSecretRotations",
                       kind: RawOutputList.Execute,
                       getPath: null,
                       columns:
                       [
                           C("code", "string", "code", false, false, true, ColumnValueKind.Scalar, true, false),
                           C("previous_valid_hours", "int32", "previousValidHours", true, true, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       Insert = Post($"{TENANT_API}/integrations/{{code}}/rotate")
                   },

                   // Subscribers.

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "Subscribers",
                       kind: RawOutputList.Table,
                       getPath: $"{TENANT_API}/subscribers",
                       columns:
                       [
                           C("uid", "guid", "uid", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("kind", "string", "kind", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("email", "string", "email", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("webhook_url", "string", "webhookUrl", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("iwid", "string", "iwid", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("all_components", "boolean", "allComponents", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("include_maintenance", "boolean", "includeMaintenance", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("tags", "string", "tags", true, true, false, ColumnValueKind.Array, false, false),
                           C("groups", "string", "groups", true, true, false, ColumnValueKind.Array, false, false),
                           C("components", "string", "components", true, true, false, ColumnValueKind.Array, false, false),
                           C("confirmed_at", "datetime", "confirmedAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("failure_count", "int32", "failureCount", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("quarantined_at", "datetime", "quarantinedAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("secret", "string", "secret", true, false, false, ColumnValueKind.Scalar, false, true)
                       ])
                   {
                       // Subscribers set Insert and Delete but no Update and no ItemPath, so a row
                       // can be added or removed but not changed in place. HostNames and Operators
                       // below are set up the same way.
                       TakesQueryOptions = true,
                       KeyColumns = ["uid"],
                       Insert = Post($"{TENANT_API}/subscribers"),
                       Delete = Del($"{TENANT_API}/subscribers/{{uid}}")
                   },

                   // Host names registration.

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "HostNames",
                       kind: RawOutputList.Table,
                       getPath: $"{TENANT_API}/host-names",
                       columns:
                       [
                           C("host_name", "string", "hostName", false, false, true, ColumnValueKind.Scalar, false, false),
                           C("page", "string", "page", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("kind", "string", "kind", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("dns_verified_first_at", "datetime", "dnsVerifiedFirstAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("dns_verified_last_at", "datetime", "dnsVerifiedLastAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("dns_verification_count", "int32", "dnsVerificationCount", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("certificate_expires_at", "datetime", "certificateExpiresAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("instructions", "string", "instructions", true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       TakesQueryOptions = true,
                       KeyColumns = ["host_name"],
                       Insert = Post($"{TENANT_API}/host-names"),
                       Delete = Del($"{TENANT_API}/host-names/{{host_name}}")
                   },

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "Operators",
                       kind: RawOutputList.Table,
                       getPath: $"{TENANT_API}/operators",
                       columns:
                       [
                           C("uid", "guid", "uid", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("user_sub", "string", "userSub", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("display_name", "string", "displayName", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("email_address", "string", "emailAddress", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("iwid", "string", "iwid", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("first_signed_in_at", "datetime", "firstSignedInAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("last_signed_in_at", "datetime", "lastSignedInAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("sign_in_count", "int32", "signInCount", true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       TakesQueryOptions = true,
                       KeyColumns = ["uid"],
                       Insert = Post($"{TENANT_API}/operators"),
                       Delete = Del($"{TENANT_API}/operators/{{uid}}")
                   },

                   // DNS verification initiation.

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "HostNameVerifications",
                       kind: RawOutputList.Execute,
                       getPath: null,
                       columns:
                       [
                           C("host_name", "string", "host_name", false, false, true, ColumnValueKind.Scalar, true, false)
                       ])
                   {
                       Insert = Post($"{TENANT_API}/host-names/{{host_name}}/verify")
                   },

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "Icons",
                       kind: RawOutputList.Table,
                       getPath: $"{TENANT_API}/icons",
                       columns:
                       [
                           C("code", "string", "code", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("name", "string", "name", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("svg", "string", "svg", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("emoji", "string", "emoji", true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       TakesQueryOptions = true,
                       KeyColumns = ["code"]
                   },

                   // Audit events of the current tenant.

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "AuditEvents",
                       kind: RawOutputList.Table,
                       getPath: $"{TENANT_API}/audit-events",
                       columns: auditColumns)
                   {
                       TakesQueryOptions = true,
                       QueryFields = auditAttributes,
                       KeyColumns = ["uid"]
                   },

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "Usage",
                       kind: RawOutputList.Collection,
                       getPath: $"{TENANT_API}/usage",
                       columns:
                       [
                           C("polls_per_hour_limit", "int32", "pollsPerHourLimit", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("polls_this_hour", "int32", "pollsThisHour", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("hour_start", "datetime", "hourStart", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("components", "int32", "components", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("pages", "int32", "pages", true, false, false, ColumnValueKind.Scalar, false, false)
                       ]),

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "Events",
                       kind: RawOutputList.Table,
                       getPath: $"{TENANT_API}/events",
                       columns:
                       [
                           C("sequence", "int64", "sequence", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("kind", "string", "kind", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("entity_uid", "guid", "entityUid", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("occurred_at", "datetime", "occurredAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("payload", "string", "payload", true, false, false, ColumnValueKind.Logical, false, false)
                       ])
                   {
                       TakesQueryOptions = true,
                       QueryFields = ["sequence", "kind", "entityUid", "occurredAt"],
                       KeyColumns = ["sequence"]
                   },

                   // The single-object export document; column "$" reads the document.

                   new StatuspageTable(
                       schema: SCHEMA_TENANT,
                       name: "Export",
                       kind: RawOutputList.Collection,
                       getPath: $"{TENANT_API}/export",
                       columns:
                       [
                           C("exported_at", "datetime", "exportedAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("document", "string", "$", true, false, false, ColumnValueKind.Logical, false, false)
                       ]),

                   // Superuser schema reads

                   new StatuspageTable(
                       schema: SCHEMA_SUPERUSER,
                       name: "Tenants",
                       kind: RawOutputList.Table,
                       getPath: $"{ADMIN_API}/tenants",
                       columns:
                       [
                           C("code", "string", "code", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("name", "string", "name", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("party_id", "guid", "partyId", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("state", "string", "state", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("state_label", "string", "stateLabel", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("polls_per_hour_limit", "int32", "pollsPerHourLimit", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("polls_this_hour", "int32", "pollsThisHour", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("components", "int32", "components", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("pages", "int32", "pages", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("subscribers", "int32", "subscribers", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("open_viewers", "int32", "openViewers", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("replicated_at", "datetime", "replicatedAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("absent_from_source_since", "datetime", "absentFromSourceSince", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("replicated_by", "string", "replicatedBy", true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       // The list endpoint gives fourteen summary columns and accepts query
                       // options. TenantByCode reads the item route for a single tenant, with many
                       // more party and count columns, and declares code as a parameter rather
                       // than taking query options.
                       TakesQueryOptions = true,
                       KeyColumns = ["code"]
                   },

                   new StatuspageTable(
                       schema: SCHEMA_SUPERUSER,
                       name: "TenantByCode",
                       kind: RawOutputList.Collection,
                       getPath: $"{ADMIN_API}/tenants/{{code}}",
                       columns:
                       [
                           C("code", "string", "code", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("name", "string", "name", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("party_id", "guid", "partyId", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("state", "string", "state", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("state_label", "string", "stateLabel", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("suspended_reason", "string", "suspendedReason", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("polls_per_hour_limit", "int32", "pollsPerHourLimit", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("polls_this_hour", "int32", "pollsThisHour", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("components", "int32", "components", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("pages", "int32", "pages", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("subscribers", "int32", "subscribers", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("open_viewers", "int32", "openViewers", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("operators", "int32", "operators", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("probes", "int32", "probes", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("probes_failing", "int32", "probesFailing", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("host_names", "string", "hostNames", true, false, false, ColumnValueKind.Array, false, false),
                           C("replicated_at", "datetime", "replicatedAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("absent_from_source_since", "datetime", "absentFromSourceSince", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("replicated_by", "string", "replicatedBy", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("bubs_lvr_id", "int64", "bubsLvrId", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("legal_form", "string", "legalForm", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("address_line_1", "string", "addressLine1", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("address_line_2", "string", "addressLine2", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("address_line_3", "string", "addressLine3", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("postal_code", "string", "postalCode", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("city", "string", "city", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("country", "string", "country", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("coc_number", "string", "cocNumber", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("vat_number", "string", "vatNumber", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("work_phone", "string", "workPhone", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("email_address", "string", "emailAddress", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("website_url", "string", "websiteUrl", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("language_code", "string", "languageCode", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("note", "string", "note", true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       // The {code} placeholder is filled from this parameter. TenantExport, next,
                       // takes the same parameter but reads it back into its code column with
                       // "@code", while its document column uses "$" to read the whole response.
                       Parameters = [new("code", "string")],
                       KeyColumns = ["code"]
                   },

                   new StatuspageTable(
                       schema: SCHEMA_SUPERUSER,
                       name: "TenantExport",
                       kind: RawOutputList.Collection,
                       getPath: $"{ADMIN_API}/tenants/{{code}}/export",
                       columns:
                       [
                           C("code", "string", "@code", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("exported_at", "datetime", "exportedAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("document", "string", "$", true, false, false, ColumnValueKind.Logical, false, false)
                       ])
                   {
                       Parameters = [new("code", "string")]
                   },

                   new StatuspageTable(
                       schema: SCHEMA_SUPERUSER,
                       name: "TenantSuspensions",
                       kind: RawOutputList.Execute,
                       getPath: null,
                       columns:
                       [
                           C("code", "string", "code", false, false, true, ColumnValueKind.Scalar, true, false),
                           C("reason", "string", "reason", true, false, true, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       Insert = Post($"{ADMIN_API}/tenants/{{code}}/suspend")
                   },

                   new StatuspageTable(
                       schema: SCHEMA_SUPERUSER,
                       name: "TenantResumptions",
                       kind: RawOutputList.Execute,
                       getPath: null,
                       columns:
                       [
                           C("code", "string", "code", false, false, true, ColumnValueKind.Scalar, true, false)
                       ])
                   {
                       Insert = Post($"{ADMIN_API}/tenants/{{code}}/resume")
                   },

                   new StatuspageTable(
                       schema: SCHEMA_SUPERUSER,
                       name: "TenantDeletions",
                       kind: RawOutputList.Execute,
                       getPath: null,
                       columns:
                       [
                           C("code", "string", "code", false, false, true, ColumnValueKind.Scalar, true, false),
                           C("confirm_code", "string", "confirmCode", true, false, true, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       Insert = Post($"{ADMIN_API}/tenants/{{code}}/delete")
                   },

                   new StatuspageTable(
                       schema: SCHEMA_SUPERUSER,
                       name: "ReplicationState",
                       kind: RawOutputList.Collection,
                       getPath: $"{ADMIN_API}/replication",
                       columns:
                       [
                           C("last_run_at", "datetime", "lastRunAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("outcome", "string", "lastResult", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("source", "string", "source", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("last_run_by", "string", "lastRunBy", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("tenants_added", "int32", "tenantsAdded", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("tenants_changed", "int32", "tenantsChanged", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("tenants_unchanged", "int32", "tenantsUnchanged", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("parties_absent", "int32", "partiesAbsent", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("message_code", "string", "messageCode", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("message", "string", "message", true, false, false, ColumnValueKind.Scalar, false, false)
                       ]),

                   new StatuspageTable(
                       schema: SCHEMA_SUPERUSER,
                       name: "ReplicationParties",
                       kind: RawOutputList.Execute,
                       getPath: null,
                       columns:
                       [
                           C("party_uid", "guid", "partyUid", false, false, true, ColumnValueKind.Scalar, false, false),
                           C("code", "string", "code", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("name", "string", "name", true, false, true, ColumnValueKind.Scalar, false, false),
                           C("bubs_lvr_id", "int64", "bubsLvrId", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("legal_form", "string", "legalForm", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("address_line_1", "string", "addressLine1", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("address_line_2", "string", "addressLine2", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("address_line_3", "string", "addressLine3", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("postal_code", "string", "postalCode", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("city", "string", "city", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("country", "string", "country", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("coc_number", "string", "cocNumber", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("vat_number", "string", "vatNumber", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("work_phone", "string", "workPhone", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("email_address", "string", "emailAddress", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("website_url", "string", "websiteUrl", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("language_code", "string", "languageCode", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("date_modified", "datetime", "dateModified", true, true, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       // This is the only Execute table whose Insert uses Put, and the only one
                       // whose route has no placeholder, so every row is sent to the same
                       // "/api/v1/admin/replication/parties" route. Its columns mirror the party
                       // fields that TenantByCode reads, from bubs_lvr_id to language_code, plus
                       // date_modified.
                       Insert = Put($"{ADMIN_API}/replication/parties", false, false)
                   },

                   new StatuspageTable(
                       schema: SCHEMA_SUPERUSER,
                       name: "ReplicationRuns",
                       kind: RawOutputList.Table,
                       getPath: $"{ADMIN_API}/audit-events",
                       columns:
                       [
                           C("uid", "guid", "uid", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("occurred_at", "datetime", "occurredAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("actor_name", "string", "actorName", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("outcome", "string", "outcome", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("message_code", "string", "messageCode", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("message_text", "string", "messageText", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("run_at", "datetime", "details.runAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("source", "string", "details.source", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("parties", "int32", "details.parties", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("tenants_added", "int32", "details.tenantsAdded", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("tenants_changed", "int32", "details.tenantsChanged", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("tenants_unchanged", "int32", "details.tenantsUnchanged", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("parties_absent", "int32", "details.partiesAbsent", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("duration_ms", "int64", "details.durationMs", true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       // This table reads the same route as Superuser AuditEvents, and the
                       // FixedFilter, written in OData syntax, keeps only events whose action is
                       // replication.upload. The details of each run come from dotted paths under
                       // details; for example, the parties column reads details.parties as int32.
                       // QueryFields reuses the audit attribute list even though this table
                       // declares fourteen columns.
                       TakesQueryOptions = true,
                       QueryFields = auditAttributes,
                       FixedFilter = "action eq 'replication.upload'",
                       KeyColumns = ["uid"]
                   },

                   new StatuspageTable(
                       schema: SCHEMA_SUPERUSER,
                       name: "ProbeWorkers",
                       kind: RawOutputList.Table,
                       getPath: $"{ADMIN_API}/probe-workers",
                       columns:
                       [
                           C("name", "string", "name", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("location", "string", "location", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("version", "string", "version", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("probes_per_minute", "decimal", "probesPerMinute", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("outstanding", "int32", "outstanding", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("late_over_10s", "int32", "lateOver10s", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("last_heartbeat_at", "datetime", "lastHeartbeatAt", true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       KeyColumns = ["name"]
                   },

                   // Subscriber notification deliveries across tenants.

                   new StatuspageTable(
                       schema: SCHEMA_SUPERUSER,
                       name: "Deliveries",
                       kind: RawOutputList.Table,
                       getPath: $"{ADMIN_API}/deliveries",
                       columns:
                       [
                           C(ATTRIBUTE_TENANT, "string", ATTRIBUTE_TENANT, true, false, false, ColumnValueKind.Scalar, false, false),
                           C("subscriber", "string", "subscriber", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("kind", "string", "kind", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("event_sequence", "int64", "eventSequence", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("attempts", "int32", "attempts", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("next_attempt_at", "datetime", "nextAttemptAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("last_error", "string", "lastError", true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       TakesQueryOptions = true
                   },

                   // Realtime aggregates.

                   new StatuspageTable(
                       schema: SCHEMA_SUPERUSER,
                       name: "Realtime",
                       kind: RawOutputList.Collection,
                       getPath: $"{ADMIN_API}/realtime",
                       columns:
                       [
                           C("open_connections", "int32", "openConnections", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("polling_fallback", "int32", "pollingFallback", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("lagging_over_30s", "int32", "laggingOver30s", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("delivery_p95_seconds_7_days", "decimal", "deliveryP95Seconds7Days", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("last_events", "string", "lastEvents", true, false, false, ColumnValueKind.Logical, false, false)
                       ]),

                   new StatuspageTable(
                       schema: SCHEMA_SUPERUSER,
                       name: "Refusals",
                       kind: RawOutputList.Table,
                       getPath: $"{ADMIN_API}/refusals",
                       columns:
                       [
                           C("day", "string", "day", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("reason", "string", "reason", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("pattern_code", "string", "patternCode", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("count", "int32", "count", true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       TakesQueryOptions = true
                   },

                   new StatuspageTable(
                       schema: SCHEMA_SUPERUSER,
                       name: "AuditEvents",
                       kind: RawOutputList.Table,
                       getPath: $"{ADMIN_API}/audit-events",
                       columns:
                       [
                           C(ATTRIBUTE_TENANT, "string", ATTRIBUTE_TENANT, true, false, false, ColumnValueKind.Scalar, false, false),
                           .. auditColumns
                       ])
                   {
                       TakesQueryOptions = true,
                       QueryFields = auditAttributes,
                       KeyColumns = ["uid"]
                   },

                   // Probe execution locations.

                   new StatuspageTable(
                       schema: SCHEMA_SUPERUSER,
                       name: "Locations",
                       kind: RawOutputList.Table,
                       getPath: $"{ADMIN_API}/locations",
                       columns:
                       [
                           C("code", "string", "code", false, false, false, ColumnValueKind.Scalar, false, false),
                           C("name", "string", "name", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("country_code", "string", "countryCode", true, true, false, ColumnValueKind.Scalar, false, false),
                           C("enabled", "boolean", "enabled", true, true, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       TakesQueryOptions = true,
                       KeyColumns = ["code"],
                       Update = Put($"{ADMIN_API}/locations/{{code}}", false, true)
                   },

                   // Host names across tenants.

                   new StatuspageTable(
                       schema: SCHEMA_SUPERUSER,
                       name: "HostNames",
                       kind: RawOutputList.Table,
                       getPath: $"{ADMIN_API}/host-names",
                       columns:
                       [
                           C("host_name", "string", "hostName", false, false, false, ColumnValueKind.Scalar, false, false),
                           C(ATTRIBUTE_TENANT, "string", ATTRIBUTE_TENANT, true, false, false, ColumnValueKind.Scalar, false, false),
                           C("page", "string", "page", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("kind", "string", "kind", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("dns_verified_at", "datetime", "dnsVerifiedAt", true, false, false, ColumnValueKind.Scalar, false, false),
                           C("certificate_expires_at", "datetime", "certificateExpiresAt", true, false, false, ColumnValueKind.Scalar, false, false)
                       ])
                   {
                       TakesQueryOptions = true,
                       KeyColumns = ["host_name"]
                   },

                   // The renewal, addressed by the host name.

                   new StatuspageTable(
                       schema: SCHEMA_SUPERUSER,
                       name: "HostNameRenewals",
                       kind: RawOutputList.Execute,
                       getPath: null,
                       columns:
                       [
                           C("host_name", "string", "host_name", false, false, true, ColumnValueKind.Scalar, true, false)
                       ])
                   {
                       Insert = Post($"{ADMIN_API}/host-names/{{host_name}}/renew")
                   }
               };
    }
}
