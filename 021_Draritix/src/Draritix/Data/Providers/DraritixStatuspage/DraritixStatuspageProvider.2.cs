/*
 * Exposes a status page service as a catalog of SQL tables over three JSON APIs, all driven by one
 * static table list that CreateTables builds at type initialisation, with tablesByName and
 * apiMemberByColumn derived from it. On opening, ReadTokenInformation sends one probe request to
 * /api/v1/tenant/me and sets Me and Role, and GetReachableSchemas turns these and Tenant into the
 * schemas that RegisterDataContainerMetadata registers with their foreign keys. Reads go through
 * FetchDataOnePartition, which adds $top, and ReadDataFromJsonToken, which flattens each answer
 * with Flatten and ToRow and follows $skip pages through GetNextPageUrl. Writes resolve the table
 * with GetWriteTable, build bodies with BuildBody, fill route placeholders with FillPath and send
 * through SendWrite and SendJson, where refusals become message codes in
 * GetErrorFromResponseContent. Counts and grouped aggregates are pushed to the server only for
 * tables that take the query options.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json.Nodes;
using System.Web;
using System.Xml.Linq;
using Newtonsoft.Json;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Rest;
using Microsoft.Net.Http.Headers;
using NJsonSchema;
using Discretion;

namespace Draritix.Data.Providers.DraritixStatuspage {
  using JsonUtility = Discretion.JsonUtility;
  /// <summary>
  /// Provider for Draritix Statuspage, the status page service of Draritix.
  /// </summary>
  /// <remarks>
  /// {gen}
  /// 
  /// Three APIs answer as JSON: the public API, the native tenant API and the superuser API. The connection is fixed by its API token: no token reads
  /// the public API, a token of scope read or write reads and writes one tenant, a token of scope superuser reads and writes everything.
  /// 
  /// Every connection opens with one probe request: the identity it answers for and the scope of its token decide which schemas are registered.
  /// 
  /// Only the lists that take the query options count and group on the server; a table function, a list of the public API version 2 or an object
  /// are fetched and aggregated in the engine.
  /// </remarks>
  public class DraritixStatuspageProvider : JsonProviderFromHttpBase
  {
    /// <summary>
    /// Catalog of the provider.
    ///
    /// {gen}
    /// </summary>
    private const string CATALOG = "DraritixStatuspage";

    /// <summary>
    /// Schema with the unauthenticated reads.
    ///
    /// {gen}
    /// </summary>
    internal const string SCHEMA_PUBLIC = "Public";

    /// <summary>
    /// Schema with the reads and changes of one tenant.
    ///
    /// {gen}
    /// </summary>
    internal const string SCHEMA_TENANT = "Tenant";

    /// <summary>
    /// Schema with the reads and changes of all tenants.
    ///
    /// {gen}
    /// </summary>
    internal const string SCHEMA_SUPERUSER = "Superuser";

    /// <summary>
    /// The native tenant API below the service API.
    ///
    /// {gen}
    /// </summary>
    private const string TENANT_API = "/api/v1/tenant";

    /// <summary>
    /// The superuser API below the service API.
    ///
    /// {gen}
    /// </summary>
    private const string ADMIN_API = "/api/v1/admin";

    /// <summary>
    /// Default URL of the status page service.
    ///
    /// {gen}
    /// </summary>
    internal const string DEFAULT_URL = "https://statuspage.example";

    /// <summary>Editable attribute for the URL of the service.</summary>
    internal const string ATTRIBUTE_URL = "url";

    /// <summary>Editable attribute for the tenant to read.</summary>
    internal const string ATTRIBUTE_TENANT = "tenant";

    /// <summary>Header naming the tenant to a token of scope superuser.</summary>
    internal const string HEADER_STATUS_TENANT = "Status-Tenant";

    /// <summary>
    /// Largest count the server accepts per page and in an aggregation.
    ///
    /// {gen}
    /// </summary>
    internal const int MAX_PAGE_ROWS = 500;

    /// <summary>
    /// Whether the token information has been read.
    /// </summary>
    private bool tokenInformationRead;

    /// <summary>
    /// Number of rows the server puts in the next page.
    ///
    /// {gen}
    /// </summary>
    private const string QUERY_TOP = "$top";

    /// <summary>
    /// Offset of the next page.
    ///
    /// {gen}
    /// </summary>
    private const string QUERY_SKIP = "$skip";

    /// <summary>
    /// Source named in an upload of parties.
    ///
    /// {gen}
    /// </summary>
    internal const string UPLOAD_SOURCE = "draritix-cloud";

    /// <summary>
    /// Name of the column that carries the version of a record with the concurrency control of the server.
    ///
    /// {gen}
    /// </summary>
    private const string COLUMN_VERSION = "version";

    /// <summary>
    /// Builds the JSON member per column name of the lists that take the query options.
    /// </summary>
    private static Dictionary<string, string> BuildApiMembers() {
      // The map is keyed by column name alone, not by table, and compares names
      // case-insensitively, so every list that takes the query options shares one lookup. A name
      // such as "Code" finds the entry of "code", and ToApiMember returns the column name itself
      // for any name that is absent.
      Dictionary<string, string> result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      // Only tables with TakesQueryOptions contribute; columns of the other tables never reach the
      // map, so a filter, an extreme value or a grouping on them keeps the column name unchanged.
      foreach (StatuspageTable table in tables.Where(t => t.TakesQueryOptions)) {
        foreach (StatuspageColumn column in table.Columns.Where(c => c.IsTopLevelMember)) {
          // Assignment by indexer, not Add, so a column name that occurs in several tables does
          // not throw; the table later in the order of CreateTables decides the member that wins
          // for that name.
          result[column.Name] = column.Json;
        }
      }
      // Built once through the Lazy field apiMemberByColumn, on the first call of ToApiMember,
      // after the static tables array exists.
      return result;
    }

    /// <summary>
    /// The JSON member with which the column is written and filtered.
    /// </summary>
    internal static string ToApiMember(string columnName) => apiMemberByColumn.Value.TryGetValue(columnName, out string member) ? member : columnName;

    /// <summary>
    /// Table, column and JSON member of each column of the lists that take the query options.
    ///
    /// {gen}
    /// </summary>
    public static IEnumerable<(string Name, string Column, string Json)> DescribeApiMembers() => tables.Where(t => t.TakesQueryOptions).SelectMany(t => t.Columns.Where(c => c.IsTopLevelMember).Select(c => (t.Schema + "." + t.Name, c.Name, c.Json)));

    /// <summary>
    /// Does not answer aggregates for the lists that do not take the query options.
    /// </summary>
    protected override (ActionResultStatus status, object[] values) FetchAggregatesInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, AggregateRequest[] aggregateRequests)
    {
      // For a table that the server cannot count or group, the answer is Incapable with no values,
      // so nothing is requested here; the reason is traced inside PushesAggregates.
      if (!PushesAggregates(owner, executionOptions, entityFields)) {
        return (ActionResultStatus.Incapable, null);
      }

      // Tables that pass the check use the base implementation, which builds its URLs through the
      // overrides below: GetUrlForCount, GetUrlForExtreme and GetCountFromAnswer.
      return base.FetchAggregatesInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, aggregateRequests);
    }

    /// <summary>
    /// Does not answer grouped aggregates for the lists that do not take the query options.
    /// </summary>
    protected override (ActionResultStatus status, IReadOnlyList<object[]> rows) FetchGroupedAggregatesInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, DatabaseColumn[] groupingColumns, AggregateRequest[] aggregateRequests)
    {
      // Same gate as FetchAggregatesInternal, so plain and grouped aggregates are pushed for
      // exactly the same tables.
      if (!PushesAggregates(owner, executionOptions, entityFields)) {
        return (ActionResultStatus.Incapable, null);
      }

      // Grouped requests reach GetUrlForGroupedAggregate, GetMaximumGroupsPushedDown and
      // CanGroupByColumn, which translate column names into JSON members and limit the groups to
      // one page.
      return base.FetchGroupedAggregatesInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, groupingColumns, aggregateRequests);
    }

    /// <summary>
    /// Whether this table takes the query options, and such can count and group in a result set served by the instance itself.
    ///
    /// A table function, a list of the public API version 2 and an object go through the engine and are aggregated locally.
    /// </summary>
    private bool PushesAggregates(GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection entityFields)
    {
      // The name is resolved from the entity fields of the query, and GetTable accepts names with
      // or without the catalog because it uses only the last two parts.
      string objectName = entityFields.GetFullQualifiedName(owner, executionOptions);

      // A null table means the object is not in the static catalog of this provider.
      StatuspageTable table = GetTable(objectName);

      // An object outside the catalog is let through so the base class decides for it; only a
      // known table whose PushesAggregates flag is false is refused.
      if (table == null || table.PushesAggregates) {
        return true;
      }

      // Written at debug level with the provider and table name, so a query that falls back to
      // aggregating in the engine can be explained from the trace.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"No aggregate pushed to '{objectName}': Draritix Statuspage counts and groups only the lists that take the query options, not a table function, a list of the public API version 2 or an object (6.6).",
        "itgenics324",
        LoggingLevel.Debug,
        providerName: Name,
        tableName: objectName
      );

      // Both aggregate overrides turn this false into an Incapable status.
      return false;
    }

    /// <summary>
    /// The count of a list through $count=true, without any row.
    /// {gen}
    /// </summary>
    protected override string GetUrlForCount(string baseUrl, string filterQueryParameter)
    {
      // The filter parameter is appended exactly as given, so it must already carry its own name
      // and URL encoding. For instance a filter "$filter=state%20eq%20'down'" yields
      // "<list>?$filter=state%20eq%20'down'&$count=true&$top=0".
      if (!String.IsNullOrEmpty(filterQueryParameter)) {
        // $top=0 asks for no rows at all, so the answer carries only the @odata.count member that
        // GetCountFromAnswer reads.
        return baseUrl + "?" + filterQueryParameter + "&$count=true&" + QUERY_TOP + "=0";
      }

      // Without a filter the count option opens the query string itself:
      // "<list>?$count=true&$top=0".
      return baseUrl + "?$count=true&" + QUERY_TOP + "=0";
    }

    /// <summary>
    /// A count is answered as JSON.
    /// </summary>
    protected override string AcceptHeaderForCount => "application/json";

    /// <summary>
    /// Reads the count out of an answer of this provider.
    /// </summary>
    protected override long? GetCountFromAnswer(GlobalState owner, ExecutionOptions executionOptions, string answer)
    {
      // The count is read from the @odata.count member of the parsed answer; a missing member
      // gives null.
      long? result = JsonUtility.GetPropertyLong(JsonUtility.ParseJson(answer), "@odata.count");

      // A missing or negative count becomes null, an unknown count, rather than a wrong number;
      // zero stays zero.
      return result == null || result.Value < 0 ? null : result;
    }

    /// <summary>
    /// The extreme value of a column, filtered and ordered by its JSON member.
    ///
    /// {gen}
    /// </summary>
    protected override string GetUrlForExtreme(string baseUrl, string filterQueryParameter, string columnName, bool descending) => JsonProviderFromHttpBase.BuildODataUrlForExtreme(baseUrl, filterQueryParameter, ToApiMember(columnName), descending);

    /// <summary>
    /// A not null filter on the JSON member of a column.
    /// </summary>
    protected override string GetFilterExpressionColumnIsNotNull(string columnName) => ToApiMember(columnName) + "%20ne%20null";

    /// <summary>
    /// Asks the aggregates per value of the grouping columns in one request through their JSON members (6.2), limited to one page.
    ///
    /// {gen}
    /// </summary>
    protected override string GetUrlForGroupedAggregate(string baseUrl, string filterExpression, string[] groupingColumnNames, string aggregateTerms)
    {
      // The capacity is only a size hint: the text grows by the member names that replace the
      // column names.
      StringBuilder sb = new StringBuilder(aggregateTerms.Length + 32);

      // The aggregate terms arrive as one comma separated text whose terms are URL encoded, with a
      // space written as %20, and each term is rewritten on its own.
      foreach (string aggregateTerm in aggregateTerms.Split(','))
      {
        // A comma is placed between rewritten terms, so the output keeps the same number of terms
        // in the same order as the input.
        if (sb.Length > 0) {
          sb.Append(',');
        }

        // A term has the encoded form "<column>%20with%20<method>%20as%20<alias>"; the position of
        // "%20with%20" marks where its column name ends.
        int withPosition = aggregateTerm.IndexOf("%20with%20", StringComparison.Ordinal);

        // Only the column part is translated: "state_since%20with%20max%20as%20m" becomes
        // "stateSince%20with%20max%20as%20m" when the map holds stateSince for state_since. A term
        // without "%20with%20", or one that starts with it, is copied unchanged.
        sb.Append(
          withPosition > 0
            ? ToApiMember(aggregateTerm.Substring(0, withPosition)) + aggregateTerm.Substring(withPosition)
            : aggregateTerm
        );
      }

      // The grouping columns are translated the same way, and $top=500 is appended so that the
      // server answers at most one page of groups, which matches the limit in
      // GetMaximumGroupsPushedDown.
      return JsonProviderFromHttpBase.BuildODataUrlForGroupedAggregate(baseUrl, filterExpression, groupingColumnNames.Select(ToApiMember).ToArray(), sb.ToString()) + "&" + QUERY_TOP + "=" + MAX_PAGE_ROWS.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Restricts the groups of the push to a page (6.2).
    /// </summary>
    protected override long GetMaximumGroupsPushedDown(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => Math.Min(base.GetMaximumGroupsPushedDown(owner, executionOptions, sqlExecutionStep), MAX_PAGE_ROWS);

    /// <summary>
    /// Groups only on columns filtered by the instance whose name is their JSON member (6.2).
    /// </summary>
    protected override bool CanGroupByColumn(DatabaseColumn column) => column.CanFilterServerSide
      && string.Equals(column.Name, ToApiMember(column.Name), StringComparison.Ordinal);

    /// <summary>
    /// Aggregates only over columns filtered by the instance (6.6).
    /// </summary>
    protected override bool CanAggregateOverColumn(DatabaseColumn column) => column.CanFilterServerSide;

    /// <summary>
    /// Text is grouped by ordinal ordering (6.6).
    /// </summary>
    protected override bool SupportsOrdinalTextGrouping => true;

    /// <summary>
    /// Text is compared as the engine compares it.
    /// </summary>
    protected override bool PlatformComparesTextAsTheEngine => true;

    /// <summary>
    /// The foreign keys between the tables.
    ///
    /// {gen}
    /// </summary>
    public static IEnumerable<(string Schema, string Table, string[] Columns, string ReferencingSchema, string ReferencingTable, string[] ReferencingColumns)> DescribeForeignKeys() => FOREIGN_KEYS.Select(f => (f.Item1, f.Item2, f.Item3, f.Item4, f.Item5, f.Item6));

    /// <summary>
    /// Binds every foreign key whose tables the reachable schemas carry.
    /// </summary>
    private void AddForeignKeys(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, HashSet<string> schemas)
    {
      // Keys are kept only when both their schemas are reachable, so a connection without a token
      // binds only the Public key from IncidentUpdates to Incidents. They are grouped per table
      // because ForeignKeys is replaced by an assignment: a table with several keys must receive
      // all of them in one array.
      foreach (IGrouping<(string Schema, string Table), (string Schema, string Table, string[] Columns, string ReferencingSchema, string ReferencingTable, string[] ReferencingColumns)> byTable in FOREIGN_KEYS.Where(f => schemas.Contains(f.Item1) && schemas.Contains(f.Item4)).GroupBy(f => (f.Item1, f.Item2))) {
        // The first schema and table of each tuple name the table that carries the key columns,
        // for instance Public.IncidentUpdates with incident_id.
        ObjectDefinition objectDefinition = dataContainerMetadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, CATALOG, byTable.Key.Schema, byTable.Key.Table);
        // A table that is not registered, or not found under the catalog, gives null and its keys
        // are skipped without error.
        if (objectDefinition != null) {
          // The constraint name joins the table and its key columns: IncidentUpdates with
          // incident_id becomes "IncidentUpdates_incident_id_fk". The last three tuple items name
          // the table and columns the key points to.
          objectDefinition.ForeignKeys = byTable.Select(f => new ForeignKeyDefinition(f.Item2 + "_" + String.Join("_", f.Item3) + "_fk", f.Item3, f.Item4, f.Item5, f.Item6, KeyGuarantee.Declared)).ToArray();
        }
      }
    }

    /// <summary>
    /// The business words of the status server, for a model of data retrieval to build from the metadata (6.6).
    /// </summary>
    public override ProviderGlossary GetGlossary(GlobalState owner, ExecutionOptions executionOptions) => glossary;

    /// <summary>
    /// All schemas live below the catalog.
    ///
    /// {gen}
    /// </summary>
    protected override string MainCatalog => CATALOG;

    /// <summary>
    /// The tables with their schema, columns, whether they are functions and the operations they take: S for select, I for insert, U for update
    /// and D for delete.
    /// {gen}
    /// </summary>
    public static IEnumerable<(string Schema, string Table, string[] Columns, bool IsFunction, string Affected)> DescribeTables() => tables.Select(t => (t.Schema, t.Name, t.Columns.Select(c => c.Name).ToArray(), t.IsTableFunction, (t.Shape == UnitKind.Value4 ? string.Empty : "S") + (t.CanInsert ? "I" : string.Empty) + (t.CanUpdate ? "U" : string.Empty) + (t.CanDelete ? "D" : string.Empty)));

    /// <summary>
    /// The table of an object definition.
    ///
    /// {gen}
    /// </summary>
    internal static StatuspageTable GetTable(ObjectDefinition objectDefinition) => objectDefinition?.SchemaName == null ? null : tablesByName.TryGetValue(objectDefinition.SchemaName + "." + objectDefinition.TableName, out StatuspageTable table) ? table : null;

    /// <summary>
    /// The table of an object name such as PUBLIC.COMPONENTS.
    ///
    /// {gen}
    /// </summary>
    internal static StatuspageTable GetTable(string fullQualifiedName)
    {
      // A null or empty name cannot match any table, so it gives null before the name is split.
      if (String.IsNullOrEmpty(fullQualifiedName))
      {
        return null;
      }

      // A name with its catalog, such as "DraritixStatuspage.Public.Components", and one without
      // it, "Public.Components", give the same last two parts.
      string[] parts = fullQualifiedName.Split('.');
      // The lookup ignores case because tablesByName uses OrdinalIgnoreCase, so
      // "PUBLIC.COMPONENTS" finds Public.Components; a name with a single part gives null.
      if (parts.Length < 2 || !tablesByName.TryGetValue(parts[parts.Length - 2] + "." + parts[parts.Length - 1], out StatuspageTable result))
      {
        return null;
      }

      return result;
    }

    /// <summary>
    /// The snake case form of a name.
    ///
    /// {gen}
    /// </summary>
    internal static string ToSnakeCase(string name)
    {
      // The capacity leaves room for a few underscores; the name must not be null, since its
      // Length is read at once.
      var sb = new StringBuilder(name.Length + 8);

      for (int i = 0; i < name.Length; i++)
      {
        char current = name[i];

        // An underscore goes only before a capital that follows a character that is not a capital,
        // so "actorKind" becomes "actor_kind" while a run of capitals stays together: "HTTPMethod"
        // becomes "httpmethod".
        if (Char.IsUpper(current) && i > 0 && !Char.IsUpper(name[i - 1])) {
          sb.Append('_');
        }

        // Every character is lowered with the invariant culture, so the result does not depend on
        // the language of the machine.
        sb.Append(Char.ToLowerInvariant(current));
      }

      // An empty name gives an empty text.
      return sb.ToString();
    }

    /// <summary>
    /// A column of a table.
    /// </summary>
    private static StatuspageColumn C(string name, string edmDataType, string json, bool nullable = true, bool writable = false, bool requiredOnInsert = false, ValueKind kind = ValueKind.Value0, bool pathOnly = false, bool writeOnly = false) => new StatuspageColumn(name, edmDataType, json, nullable, writable, requiredOnInsert, kind, pathOnly, writeOnly);

    /// <summary>
    /// A write route with a path below the service API.
    /// </summary>
    private static StatuspageWriteRoute Post(string path) => new StatuspageWriteRoute("POST", path, false, false);

    /// <summary>
    /// ifMatch makes UpdateReturningMessage send the version of the record as If-Match;
    /// mergeCurrent makes it read the current record and copy every writable column not set by the
    /// statement into the body.
    /// </summary>
    private static StatuspageWriteRoute Put(string path, bool ifMatch = false, bool mergeCurrent = false) => new StatuspageWriteRoute("PUT", path, ifMatch, mergeCurrent);

    /// <summary>
    /// PATCH routes never merge the current record: the body holds only the columns that the
    /// statement sets, optionally guarded by If-Match.
    /// </summary>
    private static StatuspageWriteRoute Patch(string path, bool ifMatch = false) => new StatuspageWriteRoute("PATCH", path, ifMatch, false);

    /// <summary>
    /// Delete routes carry no body; DeleteReturningMessage fills their placeholders from the
    /// equality filters of the where clause.
    /// </summary>
    private static StatuspageWriteRoute Del(string path) => new StatuspageWriteRoute("DELETE", path, false, false);

    /// <summary>
    /// Runs once when the static field tables is initialised; tablesByName is declared after tables
    /// and reads it, so that textual order of the static fields must be kept. Names must be unique
    /// per schema, or ToDictionary throws: Public.Components and Tenant.Components coexist only
    /// because the schema is part of the key.
    /// </summary>
    private static StatuspageTable[] CreateTables() {
      // The arguments of C are, in order, column name, data type, JSON member, nullable, writable,
      // required on insert, kind, path only and write only. Columns of kind Value2 keep a nested
      // part of the answer, such as the list of incident updates, as JSON text in a single column.
      StatuspageColumn[] incidentColumns = new[] {
        C("id", "string", "id", false),
        C("name", "string", "name"),
        C("status", "string", "status"),
        C("impact", "string", "impact"),
        C("shortlink", "string", "shortlink"),
        C("created_at", "datetime", "created_at"),
        C("resolved_at", "datetime", "resolved_at"),
        C("components", "string", "components", kind: ValueKind.Value2),
        C("incident_updates", "string", "incident_updates", kind: ValueKind.Value2)
      };
      // The maintenance lists read the same members as the incidents plus the two members of the
      // window; the column objects are shared, not copied, by all tables built from them.
      StatuspageColumn[] maintenanceColumns = incidentColumns.Concat(new[] {
        C("scheduled_for", "datetime", "scheduled_for"),
        C("scheduled_until", "datetime", "scheduled_until")
      }).ToArray();
      // These are JSON members, not column names, and serve as QueryFields of both audit tables
      // and of ReplicationRuns; messageText and details are columns of the audit tables but are
      // not in this list.
      string[] auditColumns = {"uid", "actorKind", "actorName", "action", "entityKind", "entityUid", "outcome", "successful", "messageCode", "httpMethod", "path", "ipAddress", "requestId", "occurredAt", "durationMs"};
      // Shared by Tenant.AuditEvents and, with a tenant column put in front,
      // Superuser.AuditEvents; "details" is kind Value2, so the whole object arrives as JSON text.
      StatuspageColumn[] auditFields = new[] {
        C("uid", "guid", "uid", false),
        C("actor_kind", "string", "actorKind"),
        C("actor_name", "string", "actorName"),
        C("action", "string", "action"),
        C("entity_kind", "string", "entityKind"),
        C("entity_uid", "guid", "entityUid"),
        C("outcome", "string", "outcome"),
        C("successful", "boolean", "successful"),
        C("message_code", "string", "messageCode"),
        C("message_text", "string", "messageText"),
        C("http_method", "string", "httpMethod"),
        C("path", "string", "path"),
        C("ip_address", "string", "ipAddress"),
        C("request_id", "string", "requestId"),
        C("occurred_at", "datetime", "occurredAt"),
        C("duration_ms", "int64", "durationMs"),
        C("details", "string", "details", kind: ValueKind.Value2)
      };
      // A dotted member such as "page.id" reads a nested value; a leading caret reads from the
      // parent element and a leading at sign from a table function parameter, both in ToRow.
      // Tables with a null path and only an Insert route, of shape Value4, read nothing, and a
      // path only column fills a route placeholder without entering the body.
      return new[] {
        new StatuspageTable(SCHEMA_PUBLIC, "Status", UnitKind.Value3, "/api/v2/status.json", new[] {
          C("page_id", "string", "page.id"),
          C("page_name", "string", "page.name"),
          C("page_url", "string", "page.url"),
          C("page_time_zone", "string", "page.time_zone"),
          C("page_updated_at", "datetime", "page.updated_at"),
          C("indicator", "string", "status.indicator"),
          C("description", "string", "status.description")
        }) { IsPublic = true, KeyColumns = new[] { "page_id" } },
        new StatuspageTable(SCHEMA_PUBLIC, "Components", UnitKind.Value1, "/api/v2/components.json", new[] {
          C("id", "string", "id", false),
          C("name", "string", "name"),
          C("status", "string", "status"),
          C("created_at", "datetime", "created_at"),
          C("updated_at", "datetime", "updated_at"),
          C("position", "int32", "position"),
          C("description", "string", "description"),
          C("showcase", "boolean", "showcase"),
          C("group_id", "string", "group_id"),
          C("is_group", "boolean", "group"),
          C("only_show_if_degraded", "boolean", "only_show_if_degraded"),
          C("component_ids", "string", "components", kind: ValueKind.Value1)
        }) { IsPublic = true, ArrayProperty = "components", KeyColumns = new[] { "id" } },
        new StatuspageTable(SCHEMA_PUBLIC, "Incidents", UnitKind.Value1, "/api/v2/incidents.json", incidentColumns) { IsPublic = true, ArrayProperty = "incidents", KeyColumns = new[] { "id" } },
        new StatuspageTable(SCHEMA_PUBLIC, "IncidentUpdates", UnitKind.Value2, "/api/v2/incidents.json", new[] {
          C("incident_id", "string", "^id", false),
          C("id", "string", "id", false),
          C("status", "string", "status"),
          C("body", "string", "body"),
          C("created_at", "datetime", "created_at"),
          C("display_at", "datetime", "display_at")
        }) { IsPublic = true, ArrayProperty = "incidents/incident_updates", KeyColumns = new[] { "id" } },
        new StatuspageTable(SCHEMA_PUBLIC, "UnresolvedIncidents", UnitKind.Value1, "/api/v2/incidents/unresolved.json", incidentColumns) { IsPublic = true, ArrayProperty = "incidents", KeyColumns = new[] { "id" } },
        new StatuspageTable(SCHEMA_PUBLIC, "ScheduledMaintenances", UnitKind.Value1, "/api/v2/scheduled-maintenances.json", maintenanceColumns) { IsPublic = true, ArrayProperty = "scheduled_maintenances", KeyColumns = new[] { "id" } },
        new StatuspageTable(SCHEMA_PUBLIC, "UpcomingMaintenances", UnitKind.Value1, "/api/v2/scheduled-maintenances/upcoming.json", maintenanceColumns) { IsPublic = true, ArrayProperty = "scheduled_maintenances", KeyColumns = new[] { "id" } },
        new StatuspageTable(SCHEMA_PUBLIC, "ActiveMaintenances", UnitKind.Value1, "/api/v2/scheduled-maintenances/active.json", maintenanceColumns) { IsPublic = true, ArrayProperty = "scheduled_maintenances", KeyColumns = new[] { "id" } },
        new StatuspageTable(SCHEMA_PUBLIC, "State", UnitKind.Value3, "/api/v1/state", new[] {
          C("sequence", "int64", "sequence"),
          C("generated_at", "datetime", "generatedAt"),
          C("build", "string", "build"),
          C("overall_state", "string", "overallState"),
          C("groups", "string", "groups", kind: ValueKind.Value2),
          C("incidents", "string", "incidents", kind: ValueKind.Value2),
          C("maintenances", "string", "maintenances", kind: ValueKind.Value2)
        }) { IsPublic = true, KeyColumns = new[] { "sequence" } },
        new StatuspageTable(SCHEMA_PUBLIC, "Widget", UnitKind.Value3, "/api/v1/widget.json", new[] {
          C("sequence", "int64", "sequence"),
          C("overall_state", "string", "overallState"),
          C(ATTRIBUTE_URL, "string", ATTRIBUTE_URL),
          C("incidents", "string", "incidents", kind: ValueKind.Value2),
          C("maintenances", "string", "maintenances", kind: ValueKind.Value2)
        }) { IsPublic = true },
        new StatuspageTable(SCHEMA_PUBLIC, "HistoricalEvents", UnitKind.Value0, "/api/v1/historical-events", new[] {
          C("kind", "string", "kind", false),
          C("public_id", "string", "publicId", false),
          C("title", "string", "title"),
          C("impact", "string", "impact"),
          C("impact_label", "string", "impactLabel"),
          C("started_at", "datetime", "startedAt"),
          C("resolved_at", "datetime", "resolvedAt"),
          C("component_codes", "string", "componentCodes", kind: ValueKind.Value1),
          C(ATTRIBUTE_URL, "string", ATTRIBUTE_URL)
        }) { IsPublic = true, TakesQueryOptions = true, KeyColumns = new[] { "kind", "public_id" } },
        new StatuspageTable(SCHEMA_PUBLIC, "ComponentByCode", UnitKind.Value3, "/api/v1/components/{code}", new[] {
          C("code", "string", "code", false),
          C("name", "string", "name"),
          C("state", "string", "state"),
          C("state_since", "datetime", "stateSince"),
          C("description", "string", "description"),
          C("tags", "string", "tags", kind: ValueKind.Value1),
          C("uptime_days_30", "decimal", "uptime.days30"),
          C("uptime_days_90", "decimal", "uptime.days90"),
          C("uptime_days_365", "decimal", "uptime.days365"),
          C("days", "string", "days", kind: ValueKind.Value2),
          C("response_times", "string", "responseTimes", kind: ValueKind.Value2),
          C("incidents", "string", "incidents", kind: ValueKind.Value2)
        }) { IsPublic = true, Parameters = new[] { ("code", "string") }, KeyColumns = new[] { "code" } },
        new StatuspageTable(SCHEMA_PUBLIC, "IncidentByPublicId", UnitKind.Value3, "/api/v1/incidents/{public_id}", new[] {
          C("public_id", "string", "publicId", false),
          C("title", "string", "title"),
          C("phase", "string", "phase"),
          C("impact", "string", "impact"),
          C(ATTRIBUTE_URL, "string", ATTRIBUTE_URL),
          C("started_at", "datetime", "startedAt"),
          C("resolved_at", "datetime", "resolvedAt"),
          C("components", "string", "components", kind: ValueKind.Value2),
          C("updates", "string", "updates", kind: ValueKind.Value2),
          C("postmortem", "string", "postmortem")
        }) { IsPublic = true, Parameters = new[] { ("public_id", "string") }, KeyColumns = new[] { "public_id" } },
        new StatuspageTable(SCHEMA_TENANT, "Me", UnitKind.Value3, "/api/v1/tenant/me", new[] {
          C("kind", "string", "kind"),
          C("name", "string", "name"),
          C("email_address", "string", "emailAddress"),
          C("role", "string", "role"),
          C("language_code", "string", "languageCode"),
          C("tenant_code", "string", "tenantCode")
        }),
        new StatuspageTable(SCHEMA_TENANT, "CurrentTenant", UnitKind.Value3, "/api/v1/tenant/tenant", new[] {
          C("code", "string", "code", false),
          C("name", "string", "name"),
          C("state", "string", "state"),
          C("state_label", "string", "stateLabel"),
          C("language_code", "string", "languageCode"),
          C("time_zone", "string", "timeZone"),
          C("polls_per_hour", "int32", "pollsPerHour"),
          C("polls_per_hour_used", "int32", "pollsPerHourUsed"),
          C("created_at", "datetime", "createdAt")
        }) { KeyColumns = new[] { "code" } },
        new StatuspageTable(SCHEMA_TENANT, "Components", UnitKind.Value0, "/api/v1/tenant/components", new[] {
          C("code", "string", "code", false, false, true),
          C("name", "string", "name", requiredOnInsert: true),
          C("description", "string", "description", true, true),
          C("link_url", "string", "linkUrl", true, true),
          C("icon", "string", "icon", true, true),
          C("note", "string", "note", true, true),
          C("is_internal", "boolean", "isInternal", true, true),
          C("affects_overall_state", "boolean", "affectsOverallState", true, true),
          C("show_uptime_bars", "boolean", "showUptimeBars", true, true),
          C("show_uptime_percentage", "boolean", "showUptimePercentage", true, true),
          C("show_metrics", "boolean", "showMetrics", true, true),
          C("show_history", "boolean", "showHistory", true, true),
          C("tags", "string", "tags", true, true, false, ValueKind.Value1),
          C("state", "string", "state"),
          C("state_label", "string", "stateLabel"),
          C("state_source", "string", "stateSource"),
          C("state_since", "datetime", "stateSince"),
          C("operator_override", "boolean", "operatorOverride"),
          C("groups", "string", "groups", kind: ValueKind.Value1),
          C(COLUMN_VERSION, "int32", COLUMN_VERSION)
        }) { TakesQueryOptions = true, KeyColumns = new[] { "code" }, ItemPath = "/api/v1/tenant/components/{code}", Insert = Post("/api/v1/tenant/components"), Update = Patch("/api/v1/tenant/components/{code}", ifMatch: true), Delete = Del("/api/v1/tenant/components/{code}") },
        new StatuspageTable(SCHEMA_TENANT, "ComponentStates", UnitKind.Value0, "/api/v1/tenant/components", new[] {
          C("code", "string", "code", false),
          C("name", "string", "name"),
          C("state", "string", "state", true, true),
          C("state_label", "string", "stateLabel"),
          C("state_source", "string", "stateSource"),
          C("state_since", "datetime", "stateSince"),
          C("operator_override", "boolean", "operatorOverride"),
          C("hold", "boolean", "hold", true, false, false, ValueKind.Value0, false, true)
        }) { TakesQueryOptions = true, KeyColumns = new[] { "code" }, ItemPath = "/api/v1/tenant/components/{code}", Update = Put("/api/v1/tenant/components/{code}/state", mergeCurrent: true) },
        new StatuspageTable(SCHEMA_TENANT, "ComponentStateChanges", UnitKind.Value0, "/api/v1/tenant/components/{component_code}/state-changes", new[] {
          C("component_code", "string", "@component_code", false),
          C("state_from", "string", "stateFrom"),
          C("state_from_label", "string", "stateFromLabel"),
          C("state_to", "string", "stateTo"),
          C("state_to_label", "string", "stateToLabel"),
          C("source", "string", "source"),
          C("occurred_at", "datetime", "occurredAt"),
          C("incident_public_id", "string", "incidentPublicId"),
          C("probe_count", "int32", "probeCount"),
          C("last_probe_at", "datetime", "lastProbeAt"),
          C("first_status_code", "int32", "firstStatusCode"),
          C("first_status_text", "string", "firstStatusText"),
          C("first_response", "string", "firstResponse"),
          C("last_status_code", "int32", "lastStatusCode"),
          C("last_status_text", "string", "lastStatusText"),
          C("last_response", "string", "lastResponse")
        }) { TakesQueryOptions = true, QueryFields = new[] { "stateFrom", "stateTo", "source", "occurredAt", "probeCount", "lastProbeAt", "firstStatusCode", "lastStatusCode" }, Parameters = new[] { ("component_code", "string") } },
        new StatuspageTable(SCHEMA_TENANT, "Pages", UnitKind.Value0, "/api/v1/tenant/pages", new[] {
          C("code", "string", "code", false, false, true),
          C("title", "string", "title", requiredOnInsert: true),
          C("visibility", "string", "visibility", true, true),
          C("realtime_enabled", "boolean", "realtimeEnabled", true, true),
          C("wall_screen_enabled", "boolean", "wallScreenEnabled", true, true),
          C("colour_bar", "string", "colourBar", true, true),
          C("colour_accent", "string", "colourAccent", true, true),
          C("colour_bar_dark", "string", "colourBarDark", true, true),
          C("colour_accent_dark", "string", "colourAccentDark", true, true),
          C("logo", "string", "logo", true, true),
          C("favicon", "string", "favicon", true, true),
          C("header_links", "string", "headerLinks", true, true),
          C("tag_manager_kind", "string", "tagManager.kind", true, true),
          C("tag_manager_container", "string", "tagManager.container", true, true),
          C("tag_manager_url", "string", "tagManager.url", true, true),
          C("host_names", "string", "hostNames", kind: ValueKind.Value1),
          C(COLUMN_VERSION, "int32", COLUMN_VERSION)
        }) { TakesQueryOptions = true, KeyColumns = new[] { "code" }, ItemPath = "/api/v1/tenant/pages/{code}", Insert = Post("/api/v1/tenant/pages"), Update = Patch("/api/v1/tenant/pages/{code}", ifMatch: true), Delete = Del("/api/v1/tenant/pages/{code}") },
        new StatuspageTable(SCHEMA_TENANT, "PageGroups", UnitKind.Value2, "/api/v1/tenant/pages", new[] {
          C("page_code", "string", "^code", false, false, true, pathOnly: true),
          C("code", "string", "code", false, false, true, pathOnly: true),
          C("title", "string", "title", requiredOnInsert: true),
          C("description", "string", "description", true, true),
          C("position", "int32", "position", true, true),
          C("collapsed", "boolean", "collapsed", true, true),
          C("show_state", "boolean", "showState", true, true),
          C("affects_overall_state", "boolean", "affectsOverallState", true, true),
          C("show_uptime_bars", "boolean", "showUptimeBars", true, true),
          C("show_uptime_percentage", "boolean", "showUptimePercentage", true, true),
          C("show_metrics", "boolean", "showMetrics", true, true),
          C("show_history", "boolean", "showHistory", true, true),
          C("components", "string", "components", true, true, false, ValueKind.Value1),
          C("tags", "string", "tags", true, true, false, ValueKind.Value1)
        }) { ArrayProperty = "value/groups", KeyColumns = new[] { "page_code", "code" }, Insert = Put("/api/v1/tenant/pages/{page_code}/groups/{code}"), Delete = Del("/api/v1/tenant/pages/{page_code}/groups/{code}") },
        new StatuspageTable(SCHEMA_TENANT, "Tags", UnitKind.Value0, "/api/v1/tenant/tags", new[] {
          C("code", "string", "code", false, false, true),
          C("name", "string", "name", requiredOnInsert: true),
          C("colour", "string", "colour", true, true),
          C("icon", "string", "icon", true, true),
          C("note", "string", "note", true, true),
          C("component_count", "int32", "componentCount"),
          C("group_count", "int32", "groupCount"),
          C("subscriber_count", "int32", "subscriberCount")
        }) { TakesQueryOptions = true, KeyColumns = new[] { "code" }, ItemPath = "/api/v1/tenant/tags/{code}", Insert = Post("/api/v1/tenant/tags"), Update = Put("/api/v1/tenant/tags/{code}", mergeCurrent: true), Delete = Del("/api/v1/tenant/tags/{code}") },
        new StatuspageTable(SCHEMA_TENANT, "Probes", UnitKind.Value0, "/api/v1/tenant/probes", new[] {
          C("uid", "guid", "uid", false),
          C("component", "string", "component", requiredOnInsert: true),
          C("name", "string", "name", requiredOnInsert: true),
          C("kind", "string", "kind", true, false, true),
          C("target", "string", "target", true, true),
          C("status_page_type", "string", "statusPageType", true, true),
          C("status_page_component", "string", "statusPageComponent", true, true),
          C("certificate_min_valid_days", "int32", "certificateMinValidDays", true, true),
          C("settings", "string", "settings", true, true, false, ValueKind.Value2),
          C("has_secret", "boolean", "hasSecret"),
          C("secret", "string", "secret", true, false, false, ValueKind.Value0, false, true),
          C("interval_sec", "int32", "intervalSec", true, true),
          C("timeout_ms", "int32", "timeoutMs", true, true),
          C("failures_before_down", "int32", "failuresBeforeDown", true, true),
          C("state_on_failure", "string", "stateOnFailure", true, true),
          C("open_incident", "boolean", "openIncident", true, true),
          C("enabled", "boolean", "enabled", true, true),
          C("locations", "string", "locations", true, true, false, ValueKind.Value1),
          C("last_result", "string", "lastResult"),
          C("last_run_at", "datetime", "lastRunAt"),
          C("next_run_at", "datetime", "nextRunAt")
        }) { TakesQueryOptions = true, KeyColumns = new[] { "uid" }, ItemPath = "/api/v1/tenant/probes/{uid}", Insert = Post("/api/v1/tenant/probes"), Update = Put("/api/v1/tenant/probes/{uid}"), Delete = Del("/api/v1/tenant/probes/{uid}") },
        new StatuspageTable(SCHEMA_TENANT, "ProbeResults", UnitKind.Value0, "/api/v1/tenant/probes/{probe_uid}/results", new[] {
          C("probe_uid", "guid", "@probe_uid", false),
          C("hour_start", "datetime", "hourStart"),
          C("passed", "int32", "passed"),
          C("failed", "int32", "failed"),
          C("p50_ms", "int32", "p50Ms"),
          C("p95_ms", "int32", "p95Ms")
        }) { TakesQueryOptions = true, Parameters = new[] { ("probe_uid", "guid") } },
        new StatuspageTable(SCHEMA_TENANT, "ProbeRunRequests", UnitKind.Value4, null, new[] {
          C("probe_uid", "guid", "probe_uid", false, false, true, pathOnly: true),
          C("passed", "boolean", "passed"),
          C("duration_ms", "int64", "durationMs"),
          C("status_code", "int32", "statusCode"),
          C("status_text", "string", "statusText"),
          C("detail", "string", "detail"),
          C("state", "string", "state"),
          C("message_code", "string", "messageCode"),
          C("message", "string", "message")
        }) { Insert = Post("/api/v1/tenant/probes/{probe_uid}/run") },
        new StatuspageTable(SCHEMA_TENANT, "Incidents", UnitKind.Value0, "/api/v1/tenant/incidents", new[] {
          C("public_id", "string", "publicId", false),
          C("slug", "string", "slug"),
          C("template", "string", "template", writeOnly: true),
          C("title", "string", "title", true, true),
          C("body", "string", "body", writeOnly: true),
          C("impact", "string", "impact", true, true),
          C("impact_label", "string", "impactLabel"),
          C("phase", "string", "phase", true, true),
          C("phase_label", "string", "phaseLabel"),
          C("started_at", "datetime", "startedAt", true, true),
          C("resolved_at", "datetime", "resolvedAt"),
          C("is_automatic", "boolean", "isAutomatic"),
          C("components", "string", "components", true, true, false, ValueKind.Value2),
          C("updates", "string", "updates", kind: ValueKind.Value2),
          C("internal_note", "string", "internalNote", writeOnly: true),
          C("postmortem", "string", "postmortem", true, true),
          C("publish_postmortem", "boolean", "publishPostmortem", writeOnly: true),
          C("postmortem_published_at", "datetime", "postmortemPublishedAt"),
          C(COLUMN_VERSION, "int32", COLUMN_VERSION)
        }) { TakesQueryOptions = true, KeyColumns = new[] { "public_id" }, ItemPath = "/api/v1/tenant/incidents/{public_id}", Insert = Post("/api/v1/tenant/incidents"), Update = Patch("/api/v1/tenant/incidents/{public_id}", ifMatch: true), Delete = Del("/api/v1/tenant/incidents/{public_id}") },
        new StatuspageTable(SCHEMA_TENANT, "IncidentUpdates", UnitKind.Value2, "/api/v1/tenant/incidents", new[] {
          C("public_id", "string", "^publicId", false, false, true, pathOnly: true),
          C("uid", "guid", "uid", false),
          C("phase", "string", "phase", true, false, true),
          C("phase_label", "string", "phaseLabel"),
          C("body", "string", "body", true, false, true),
          C("published_at", "datetime", "publishedAt"),
          C(COLUMN_VERSION, "int32", COLUMN_VERSION),
          C("internal_note", "string", "internalNote", true, true),
          C("components", "string", "components", true, false, false, ValueKind.Value2, writeOnly: true)
        }) { ArrayProperty = "value/updates", KeyColumns = new[] { "uid" }, VersionPath = "/api/v1/tenant/incidents/{public_id}", Insert = Post("/api/v1/tenant/incidents/{public_id}/updates"), Update = Put("/api/v1/tenant/incidents/{public_id}/updates/{uid}", true, true) },
        new StatuspageTable(SCHEMA_TENANT, "IncidentUpdateRevisions", UnitKind.Value0, "/api/v1/tenant/incidents/{public_id}/updates/{update_uid}/revisions", new[] {
          C("public_id", "string", "@public_id", false),
          C("update_uid", "guid", "@update_uid", false),
          C(COLUMN_VERSION, "int32", COLUMN_VERSION),
          C("phase", "string", "phase"),
          C("body", "string", "body"),
          C("revised_at", "datetime", "revisedAt"),
          C("revised_by", "string", "revisedBy")
        }) { TakesQueryOptions = true, Parameters = new[] { ("public_id", "string"), ("update_uid", "guid") } },
        new StatuspageTable(SCHEMA_TENANT, "IncidentTemplates", UnitKind.Value0, "/api/v1/tenant/incident-templates", new[] {
          C("code", "string", "code", false, false, true),
          C("name", "string", "name", requiredOnInsert: true),
          C("title", "string", "title", requiredOnInsert: true),
          C("body", "string", "body", requiredOnInsert: true),
          C("impact", "string", "impact", true, true),
          C("phase", "string", "phase", true, true)
        }) { TakesQueryOptions = true, KeyColumns = new[] { "code" }, Insert = Post("/api/v1/tenant/incident-templates"), Update = Put("/api/v1/tenant/incident-templates/{code}", mergeCurrent: true), Delete = Del("/api/v1/tenant/incident-templates/{code}") },
        new StatuspageTable(SCHEMA_TENANT, "Maintenances", UnitKind.Value0, "/api/v1/tenant/maintenances", new[] {
          C("public_id", "string", "publicId", false),
          C("slug", "string", "slug"),
          C("title", "string", "title", requiredOnInsert: true),
          C("body", "string", "body", requiredOnInsert: true),
          C("window_start", "datetime", "windowStart", true, false, true),
          C("window_end", "datetime", "windowEnd", true, false, true),
          C("phase", "string", "phase", true, true),
          C("phase_label", "string", "phaseLabel"),
          C("auto_start", "boolean", "autoStart", true, true),
          C("auto_complete", "boolean", "autoComplete", true, true),
          C("mute_probes", "boolean", "muteProbes", true, true),
          C("recurrence_rule", "string", "recurrenceRule", true, true),
          C("reminder_offsets", "string", "reminderOffsets", true, true),
          C("components", "string", "components", true, true, false, ValueKind.Value1),
          C("updates", "string", "updates", kind: ValueKind.Value2),
          C(COLUMN_VERSION, "int32", COLUMN_VERSION)
        }) { TakesQueryOptions = true, KeyColumns = new[] { "public_id" }, ItemPath = "/api/v1/tenant/maintenances/{public_id}", Insert = Post("/api/v1/tenant/maintenances"), Update = Patch("/api/v1/tenant/maintenances/{public_id}", ifMatch: true), Delete = Del("/api/v1/tenant/maintenances/{public_id}") },
        new StatuspageTable(SCHEMA_TENANT, "MaintenanceUpdates", UnitKind.Value4, null, new[] {
          C("public_id", "string", "public_id", false, false, true, pathOnly: true),
          C("body", "string", "body", true, false, true),
          C("phase", "string", "phase", true, true)
        }) { Insert = Post("/api/v1/tenant/maintenances/{public_id}/updates") },
        new StatuspageTable(SCHEMA_TENANT, "Integrations", UnitKind.Value0, "/api/v1/tenant/integrations", new[] {
          C("code", "string", "code", false, false, true),
          C("name", "string", "name", requiredOnInsert: true),
          C("key_id", "string", "keyId"),
          C("hmac_required", "boolean", "hmacRequired", true, true),
          C("enabled", "boolean", "enabled", true, true),
          C("mapping", "string", "mapping", requiredOnInsert: true, kind: ValueKind.Value2),
          C("last_received_at", "datetime", "lastReceivedAt")
        }) { TakesQueryOptions = true, KeyColumns = new[] { "code" }, Insert = Post("/api/v1/tenant/integrations"), Update = Put("/api/v1/tenant/integrations/{code}"), Delete = Del("/api/v1/tenant/integrations/{code}") },
        new StatuspageTable(SCHEMA_TENANT, "IntegrationSecretRotations", UnitKind.Value4, null, new[] {
          C("code", "string", "code", false, false, true, pathOnly: true),
          C("previous_valid_hours", "int32", "previousValidHours", true, true)
        }) { Insert = Post("/api/v1/tenant/integrations/{code}/rotate") },
        new StatuspageTable(SCHEMA_TENANT, "Subscribers", UnitKind.Value0, "/api/v1/tenant/subscribers", new[] {
          C("uid", "guid", "uid", false),
          C("kind", "string", "kind", true, true),
          C("email", "string", "email"),
          C("webhook_url", "string", "webhookUrl", true, false, true),
          C("iwid", "string", "iwid"),
          C("all_components", "boolean", "allComponents", true, true),
          C("include_maintenance", "boolean", "includeMaintenance", true, true),
          C("tags", "string", "tags", true, true, false, ValueKind.Value1),
          C("groups", "string", "groups", true, true, false, ValueKind.Value1),
          C("components", "string", "components", true, true, false, ValueKind.Value1),
          C("confirmed_at", "datetime", "confirmedAt"),
          C("failure_count", "int32", "failureCount"),
          C("quarantined_at", "datetime", "quarantinedAt"),
          C("secret", "string", "secret", true, false, false, ValueKind.Value0, false, true)
        }) { TakesQueryOptions = true, KeyColumns = new[] { "uid" }, Insert = Post("/api/v1/tenant/subscribers"), Delete = Del("/api/v1/tenant/subscribers/{uid}") },
        new StatuspageTable(SCHEMA_TENANT, "HostNames", UnitKind.Value0, "/api/v1/tenant/host-names", new[] {
          C("host_name", "string", "hostName", false, false, true),
          C("page", "string", "page", true, false, true),
          C("kind", "string", "kind", true, true),
          C("dns_verified_first_at", "datetime", "dnsVerifiedFirstAt"),
          C("dns_verified_last_at", "datetime", "dnsVerifiedLastAt"),
          C("dns_verification_count", "int32", "dnsVerificationCount"),
          C("certificate_expires_at", "datetime", "certificateExpiresAt"),
          C("instructions", "string", "instructions")
        }) { TakesQueryOptions = true, KeyColumns = new[] { "host_name" }, Insert = Post("/api/v1/tenant/host-names"), Delete = Del("/api/v1/tenant/host-names/{host_name}") },
        new StatuspageTable(SCHEMA_TENANT, "Operators", UnitKind.Value0, "/api/v1/tenant/operators", new[] {
          C("uid", "guid", "uid", false),
          C("user_sub", "string", "userSub", true, false, true),
          C("display_name", "string", "displayName", true, false, true),
          C("email_address", "string", "emailAddress", true, false, true),
          C("iwid", "string", "iwid"),
          C("first_signed_in_at", "datetime", "firstSignedInAt"),
          C("last_signed_in_at", "datetime", "lastSignedInAt"),
          C("sign_in_count", "int32", "signInCount")
        }) { TakesQueryOptions = true, KeyColumns = new[] { "uid" }, Insert = Post("/api/v1/tenant/operators"), Delete = Del("/api/v1/tenant/operators/{uid}") },
        new StatuspageTable(SCHEMA_TENANT, "HostNameVerifications", UnitKind.Value4, null, new[] { C("host_name", "string", "host_name", false, false, true, pathOnly: true) }) { Insert = Post("/api/v1/tenant/host-names/{host_name}/verify") },
        new StatuspageTable(SCHEMA_TENANT, "Icons", UnitKind.Value0, "/api/v1/tenant/icons", new[] {
          C("code", "string", "code", false),
          C("name", "string", "name"),
          C("svg", "string", "svg"),
          C("emoji", "string", "emoji")
        }) { TakesQueryOptions = true, KeyColumns = new[] { "code" } },
        new StatuspageTable(SCHEMA_TENANT, "AuditEvents", UnitKind.Value0, "/api/v1/tenant/audit-events", auditFields) { TakesQueryOptions = true, QueryFields = auditColumns, KeyColumns = new[] { "uid" } },
        new StatuspageTable(SCHEMA_TENANT, "Usage", UnitKind.Value3, "/api/v1/tenant/usage", new[] {
          C("polls_per_hour_limit", "int32", "pollsPerHourLimit"),
          C("polls_this_hour", "int32", "pollsThisHour"),
          C("hour_start", "datetime", "hourStart"),
          C("components", "int32", "components"),
          C("pages", "int32", "pages")
        }),
        new StatuspageTable(SCHEMA_TENANT, "Events", UnitKind.Value0, "/api/v1/tenant/events", new[] {
          C("sequence", "int64", "sequence", false),
          C("kind", "string", "kind"),
          C("entity_uid", "guid", "entityUid"),
          C("occurred_at", "datetime", "occurredAt"),
          C("payload", "string", "payload", kind: ValueKind.Value2)
        }) { TakesQueryOptions = true, QueryFields = new[] { "sequence", "kind", "entityUid", "occurredAt" }, KeyColumns = new[] { "sequence" } },
        new StatuspageTable(SCHEMA_TENANT, "Export", UnitKind.Value3, "/api/v1/tenant/export", new[] {
          C("exported_at", "datetime", "exportedAt"),
          C("document", "string", "$", kind: ValueKind.Value2)
        }),
        new StatuspageTable(SCHEMA_SUPERUSER, "Tenants", UnitKind.Value0, "/api/v1/admin/tenants", new[] {
          C("code", "string", "code", false),
          C("name", "string", "name"),
          C("party_id", "guid", "partyId"),
          C("state", "string", "state"),
          C("state_label", "string", "stateLabel"),
          C("polls_per_hour_limit", "int32", "pollsPerHourLimit"),
          C("polls_this_hour", "int32", "pollsThisHour"),
          C("components", "int32", "components"),
          C("pages", "int32", "pages"),
          C("subscribers", "int32", "subscribers"),
          C("open_viewers", "int32", "openViewers"),
          C("replicated_at", "datetime", "replicatedAt"),
          C("absent_from_source_since", "datetime", "absentFromSourceSince"),
          C("replicated_by", "string", "replicatedBy")
        }) { TakesQueryOptions = true, KeyColumns = new[] { "code" } },
        new StatuspageTable(SCHEMA_SUPERUSER, "TenantByCode", UnitKind.Value3, "/api/v1/admin/tenants/{code}", new[] {
          C("code", "string", "code", false),
          C("name", "string", "name"),
          C("party_id", "guid", "partyId"),
          C("state", "string", "state"),
          C("state_label", "string", "stateLabel"),
          C("suspended_reason", "string", "suspendedReason"),
          C("polls_per_hour_limit", "int32", "pollsPerHourLimit"),
          C("polls_this_hour", "int32", "pollsThisHour"),
          C("components", "int32", "components"),
          C("pages", "int32", "pages"),
          C("subscribers", "int32", "subscribers"),
          C("open_viewers", "int32", "openViewers"),
          C("operators", "int32", "operators"),
          C("probes", "int32", "probes"),
          C("probes_failing", "int32", "probesFailing"),
          C("host_names", "string", "hostNames", kind: ValueKind.Value1),
          C("replicated_at", "datetime", "replicatedAt"),
          C("absent_from_source_since", "datetime", "absentFromSourceSince"),
          C("replicated_by", "string", "replicatedBy"),
          C("bubs_lvr_id", "int64", "bubsLvrId"),
          C("legal_form", "string", "legalForm"),
          C("address_line_1", "string", "addressLine1"),
          C("address_line_2", "string", "addressLine2"),
          C("address_line_3", "string", "addressLine3"),
          C("postal_code", "string", "postalCode"),
          C("city", "string", "city"),
          C("country", "string", "country"),
          C("coc_number", "string", "cocNumber"),
          C("vat_number", "string", "vatNumber"),
          C("work_phone", "string", "workPhone"),
          C("email_address", "string", "emailAddress"),
          C("website_url", "string", "websiteUrl"),
          C("language_code", "string", "languageCode"),
          C("note", "string", "note")
        }) { Parameters = new[] { ("code", "string") }, KeyColumns = new[] { "code" } },
        new StatuspageTable(SCHEMA_SUPERUSER, "TenantExport", UnitKind.Value3, "/api/v1/admin/tenants/{code}/export", new[] {
          C("code", "string", "@code", false),
          C("exported_at", "datetime", "exportedAt"),
          C("document", "string", "$", kind: ValueKind.Value2)
        }) { Parameters = new[] { ("code", "string") } },
        new StatuspageTable(SCHEMA_SUPERUSER, "TenantSuspensions", UnitKind.Value4, null, new[] {
          C("code", "string", "code", false, false, true, pathOnly: true),
          C("reason", "string", "reason", requiredOnInsert: true)
        }) { Insert = Post("/api/v1/admin/tenants/{code}/suspend") },
        new StatuspageTable(SCHEMA_SUPERUSER, "TenantResumptions", UnitKind.Value4, null, new[] { C("code", "string", "code", false, false, true, pathOnly: true) }) { Insert = Post("/api/v1/admin/tenants/{code}/resume") },
        new StatuspageTable(SCHEMA_SUPERUSER, "TenantDeletions", UnitKind.Value4, null, new[] {
          C("code", "string", "code", false, false, true, pathOnly: true),
          C("confirm_code", "string", "confirmCode", requiredOnInsert: true)
        }) { Insert = Post("/api/v1/admin/tenants/{code}/delete") },
        new StatuspageTable(SCHEMA_SUPERUSER, "ReplicationState", UnitKind.Value3, "/api/v1/admin/replication", new[] {
          C("last_run_at", "datetime", "lastRunAt"),
          C("outcome", "string", "lastResult"),
          C("source", "string", "source"),
          C("last_run_by", "string", "lastRunBy"),
          C("tenants_added", "int32", "tenantsAdded"),
          C("tenants_changed", "int32", "tenantsChanged"),
          C("tenants_unchanged", "int32", "tenantsUnchanged"),
          C("parties_absent", "int32", "partiesAbsent"),
          C("message_code", "string", "messageCode"),
          C("message", "string", "message")
        }),
        new StatuspageTable(SCHEMA_SUPERUSER, "ReplicationParties", UnitKind.Value4, null, new[] {
          C("party_uid", "guid", "partyUid", false, false, true),
          C("code", "string", "code", requiredOnInsert: true),
          C("name", "string", "name", requiredOnInsert: true),
          C("bubs_lvr_id", "int64", "bubsLvrId", true, true),
          C("legal_form", "string", "legalForm", true, true),
          C("address_line_1", "string", "addressLine1", true, true),
          C("address_line_2", "string", "addressLine2", true, true),
          C("address_line_3", "string", "addressLine3", true, true),
          C("postal_code", "string", "postalCode", true, true),
          C("city", "string", "city", true, true),
          C("country", "string", "country", true, true),
          C("coc_number", "string", "cocNumber", true, true),
          C("vat_number", "string", "vatNumber", true, true),
          C("work_phone", "string", "workPhone", true, true),
          C("email_address", "string", "emailAddress", true, true),
          C("website_url", "string", "websiteUrl", true, true),
          C("language_code", "string", "languageCode", true, true),
          C("date_modified", "datetime", "dateModified", true, true)
        }) { Insert = Put("/api/v1/admin/replication/parties") },
        new StatuspageTable(SCHEMA_SUPERUSER, "ReplicationRuns", UnitKind.Value0, "/api/v1/admin/audit-events", new[] {
          C("uid", "guid", "uid", false),
          C("occurred_at", "datetime", "occurredAt"),
          C("actor_name", "string", "actorName"),
          C("outcome", "string", "outcome"),
          C("message_code", "string", "messageCode"),
          C("message_text", "string", "messageText"),
          C("run_at", "datetime", "details.runAt"),
          C("source", "string", "details.source"),
          C("parties", "int32", "details.parties"),
          C("tenants_added", "int32", "details.tenantsAdded"),
          C("tenants_changed", "int32", "details.tenantsChanged"),
          C("tenants_unchanged", "int32", "details.tenantsUnchanged"),
          C("parties_absent", "int32", "details.partiesAbsent"),
          C("duration_ms", "int64", "details.durationMs")
        }) { TakesQueryOptions = true, QueryFields = auditColumns, FixedFilter = "action eq 'replication.upload'", KeyColumns = new[] { "uid" } },
        new StatuspageTable(SCHEMA_SUPERUSER, "ProbeWorkers", UnitKind.Value0, "/api/v1/admin/probe-workers", new[] {
          C("name", "string", "name", false),
          C("location", "string", "location"),
          C(COLUMN_VERSION, "string", COLUMN_VERSION),
          C("probes_per_minute", "decimal", "probesPerMinute"),
          C("outstanding", "int32", "outstanding"),
          C("late_over_10s", "int32", "lateOver10s"),
          C("last_heartbeat_at", "datetime", "lastHeartbeatAt")
        }) { KeyColumns = new[] { "name" } },
        new StatuspageTable(SCHEMA_SUPERUSER, "Deliveries", UnitKind.Value0, "/api/v1/admin/deliveries", new[] {
          C(ATTRIBUTE_TENANT, "string", ATTRIBUTE_TENANT),
          C("subscriber", "string", "subscriber"),
          C("kind", "string", "kind"),
          C("event_sequence", "int64", "eventSequence"),
          C("attempts", "int32", "attempts"),
          C("next_attempt_at", "datetime", "nextAttemptAt"),
          C("last_error", "string", "lastError")
        }) { TakesQueryOptions = true },
        new StatuspageTable(SCHEMA_SUPERUSER, "Realtime", UnitKind.Value3, "/api/v1/admin/realtime", new[] {
          C("open_connections", "int32", "openConnections"),
          C("polling_fallback", "int32", "pollingFallback"),
          C("lagging_over_30s", "int32", "laggingOver30s"),
          C("delivery_p95_seconds_7_days", "decimal", "deliveryP95Seconds7Days"),
          C("last_events", "string", "lastEvents", kind: ValueKind.Value2)
        }),
        new StatuspageTable(SCHEMA_SUPERUSER, "Refusals", UnitKind.Value0, "/api/v1/admin/refusals", new[] {
          C("day", "string", "day"),
          C("reason", "string", "reason"),
          C("pattern_code", "string", "patternCode"),
          C("count", "int32", "count")
        }) { TakesQueryOptions = true },
        new StatuspageTable(SCHEMA_SUPERUSER, "AuditEvents", UnitKind.Value0, "/api/v1/admin/audit-events", new[] { C(ATTRIBUTE_TENANT, "string", ATTRIBUTE_TENANT) }.Concat(auditFields).ToArray()) { TakesQueryOptions = true, QueryFields = auditColumns, KeyColumns = new[] { "uid" } },
        new StatuspageTable(SCHEMA_SUPERUSER, "Locations", UnitKind.Value0, "/api/v1/admin/locations", new[] {
          C("code", "string", "code", false),
          C("name", "string", "name", true, true),
          C("country_code", "string", "countryCode", true, true),
          C("enabled", "boolean", "enabled", true, true)
        }) { TakesQueryOptions = true, KeyColumns = new[] { "code" }, Update = Put("/api/v1/admin/locations/{code}", mergeCurrent: true) },
        new StatuspageTable(SCHEMA_SUPERUSER, "HostNames", UnitKind.Value0, "/api/v1/admin/host-names", new[] {
          C("host_name", "string", "hostName", false),
          C(ATTRIBUTE_TENANT, "string", ATTRIBUTE_TENANT),
          C("page", "string", "page"),
          C("kind", "string", "kind"),
          C("dns_verified_at", "datetime", "dnsVerifiedAt"),
          C("certificate_expires_at", "datetime", "certificateExpiresAt")
        }) { TakesQueryOptions = true, KeyColumns = new[] { "host_name" } },
        new StatuspageTable(SCHEMA_SUPERUSER, "HostNameRenewals", UnitKind.Value4, null, new[] { C("host_name", "string", "host_name", false, false, true, pathOnly: true) }) { Insert = Post("/api/v1/admin/host-names/{host_name}/renew") }
      };
    }

    /// <summary>
    /// Registers the tables of the schemas the token reaches, with their foreign keys.
    /// </summary>
    protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
    {
      // The base registration runs first; the token is then read, and ReadTokenInformation returns
      // at once when OnAfterOpenInternal has already read it, so the probe request is sent only
      // once per connection.
      base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

      // Must precede GetReachableSchemas, which relies on the Role and Me that this call sets; a
      // token that answers without a scope throws here and registers nothing.
      ReadTokenInformation(owner, executionOptions, sqlExecutionStep);

      // Public is always in the set; Tenant and Superuser depend on the scope and, for a
      // superuser, on the tenant attribute.
      HashSet<string> schemas = GetReachableSchemas();

      // Counts the registered tables only for the trace line below.
      int registered = 0;

      // Tables are registered in the order of CreateTables, and tables of schemas out of reach are
      // skipped entirely, so a read token never sees Superuser tables.
      foreach (StatuspageTable table in tables.Where(t => schemas.Contains(t.Schema)))
      {
        RegisterHttpTable(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, table);
        registered++;
      }

      // Runs after every table is registered because it looks the tables up by name; a key whose
      // table is missing is skipped.
      AddForeignKeys(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, schemas);

      // The schemas are listed in ordinal order, so the trace reads the same whatever order the
      // hash set iterates in.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Registered {registered:N0} tables of Draritix Statuspage in the schemas {String.Join(", ", schemas.OrderBy(s => s, StringComparer.Ordinal))}.",
        "itgenics322",
        LoggingLevel.Debug,
        quantity: registered
      );
    }

    /// <summary>
    /// Registers one table or table function with its columns.
    /// </summary>
    private void RegisterHttpTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, StatuspageTable table)
    {
      // Stays null for a plain table; a table with Parameters becomes a table function whose
      // arguments the caller must pass.
      TableFunctionParameterList parameterList = null;

      // Only tables such as ComponentByCode or ProbeResults declare parameters; their paths hold
      // matching placeholders, for instance {code} or {probe_uid}.
      if (table.Parameters != null)
      {
        parameterList = new TableFunctionParameterList();

        // Each pair is a parameter name and its data type, added in declared order, so
        // IncidentUpdateRevisions takes public_id and then update_uid.
        foreach ((string parameterName, string parameterDataType) in table.Parameters)
        {
          parameterList.Add(owner, executionOptions, parameterName, parameterDataType, true, null, null, null, null, null);
        }
      }

      // The URL comes from the read path, or for a table that can only be written from its insert
      // route, through Url with the public flag of the table. A single key column is named here; a
      // composite key is set right after. Tables of shape Value4 are registered as not selectable.
      ODataObjectDefinition objectDefinition = AddODataEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        CATALOG,
        table.Schema,
        table.Name,
        parameterList == null ? "table" : "tablefunction",
        "{res:" + table.LabelResource + "}",
        Url(table.Path ?? table.Insert?.Path ?? string.Empty, table.IsPublic),
        null,
        null,
        false,
        table.KeyColumns.Length == 1 ? table.KeyColumns[0] : null,
        ODataFieldSelectionMethod.NotRequired,
        null,
        GenericProvider.STATIC_AVG_LATENCY_MS,
        GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
        GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
        GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
        null,
        parameterList,
        null,
        null,
        null,
        table.Shape != UnitKind.Value4,
        table.CanInsert,
        table.CanUpdate,
        table.CanDelete,
        null,
        null,
        null,
        null,
        null,
        true,
        false,
        table.TakesQueryOptions,
        null,
        table
      );

      // Composite keys, such as page_code and code of PageGroups or kind and public_id of
      // HistoricalEvents, are set on the definition itself because only a single key column is
      // passed above.
      if (table.KeyColumns.Length > 1)
      {
        objectDefinition.CompositePrimaryKeyFields = table.KeyColumns;
      }

      // Every column is added, including write only ones such as secret; ToRow never fills those,
      // so they read as null.
      foreach (StatuspageColumn column in table.Columns)
      {
        // The filter flag comes from table.CanFilterOn and the writable flag from the column. The
        // field path is the JSON member for a top-level member and otherwise the column name, the
        // key under which ToRow stores every value of the flattened row.
        AddField(
          owner,
          executionOptions,
          sqlExecutionStep,
          dataContainerMetadata,
          CATALOG,
          table.Schema,
          table.Name,
          column.Name,
          column.EdmDataType,
          column.Nullable,
          null,
          null,
          null,
          column.Name,
          null,
          null,
          null,
          null,
          table.CanFilterOn(column),
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          column.Writable,
          null,
          null,
          null,
          null,
          column.IsTopLevelMember ? column.Json : column.Name,
          false,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null
        );
      }
    }

    /// <summary>
    /// The data type and the database data type of an Edm data type.
    /// </summary>
    internal static (string, string) ToDataTypes(string edmDataType)
    {
      // The switch is ordinal and case-sensitive, so only the lower-case names used in
      // CreateTables match.
      switch (edmDataType)
      {
        case "datetime":
          return ("datetime", "datetime");
        case "int32":
          return ("int32", "int32");
        case "int64":
          return ("int64", "int64");
        case "boolean":
          return ("boolean", "boolean");
        case "guid":
          return ("guid", "guid");
        // Decimal is the only type whose database type differs in name: ("decimal", "number").
        case "decimal":
          return ("decimal", "number");
        // Any other name, including "string" and a misspelt type, falls back to text stored as
        // varchar2.
        default:
          return ("string", "varchar2");
      }
    }

    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

    public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

    public override int DiscoveryGroupSortingOrder => 3000;

    public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

    public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

    public override int DiscoveryDatabaseSortingOrder => 2215;

    /// <summary>
    /// Member paths such as "page.id" and "incidents/incident_updates" are resolved with the new
    /// JSON path syntax of the base class.
    /// </summary>
    protected override bool UseNewJsonPathSyntax => true;

    public override bool UseSystemTextJson => true;

    /// <summary>
    /// Matches the largest page the server accepts, the same value used for $top in
    /// FetchDataOnePartition and in GetUrlParameterRowCap.
    /// </summary>
    public override int PageSize => MAX_PAGE_ROWS;

    /// <summary>
    /// Paired with the OData 4 query options that the lists accept, such as $count, $top and $skip.
    /// </summary>
    public override int? SupportedEdmVersion => 4;

    /// <summary>
    /// Date the driver was created.
    /// </summary>
    private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2026, 11, 21);

    /// <summary>
    /// Date of the latest full review of this provider.
    /// </summary>
    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2026, 11, 21);

    /// <summary>
    /// Date of the latest review of the discretion types of this provider.
    /// </summary>
    private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON = new DateTime(2026, 12, 5);

    /// <summary>
    /// Fragments of filters the server does not take: a request containing one is sent without its filter and filtered after reading.
    /// </summary>
    private static readonly string[] UNSUPPORTED_FILTER_TEXTS = new[] { "startswith(", "endswith(", "contains(", "substringof(", "length(", "1%20eq%200", "1 eq 0" };

    /// <summary>Constructor.</summary>
    public DraritixStatuspageProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) : base(owner, executionOptions, sqlExecutionStep) { }

    #region IDataProvider

    /// <summary>
    /// Technical name of the connection: the three schemas live below it.
    ///
    /// {gen}
    /// </summary>
    public override string Name => CATALOG;

    /// <summary>
    /// Business name of the connection.
    ///
    /// {gen}
    /// </summary>
    public override string DisplayName => "Draritix Statuspage";

    /// <summary>
    /// Short name of the connection.
    ///
    /// {gen}
    /// </summary>
    public override string ShortName => "draritixstatuspage";

    /// <summary>
    /// The abbreviation of the name of the connection.
    ///
    /// {gen}
    /// </summary>
    public override string Abbreviation => "ics";

    /// <summary>
    /// The description in the current language.
    ///
    /// {gen}
    /// </summary>
    public override string Description => "{res:fenladex_ics_provider_description}";

    /// <summary>
    /// Documentation of the connection.
    /// </summary>
    public override string Documentation => "The password is an API token of Draritix Statuspage: of a tenant, with scope read or write, or of scope superuser. Without a token the public API is read, of Draritix Statuspage or of any Atlassian-compatible status page. Draritix Drive is not offered: Status holds no files.";

    /// <summary>
    /// The OpenAPI definition of the tenant API.
    /// </summary>
    public override string PlatformTechnicalDocumentationURL => "https://statuspage.example/api/v1/tenant/openapi.json";

    /// <summary>
    /// Platform functionality: none.
    /// </summary>
    public override string PlatformTechnicalSupportEmailAddress => null;

    /// <summary>
    /// Platform functionality: yes, forum.
    ///
    /// {gen}
    /// </summary>
    public override string PlatformTechnicalSupportUrl => "https://forums.example";

    /// <summary>
    /// Platform functionality: none.
    /// </summary>
    public override string PlatformTechnicalSupportPhoneNumber => null;

    /// <summary>
    /// Platform functionality: none.
    /// </summary>
    public override string PlatformTechnicalSupportDiscordCommunity => null;

    /// <summary>
    /// Platform functionality: none.
    /// </summary>
    public override string PlatformFunctionalDocumentationURL => null;

    /// <summary>
    /// Platform functionality: none.
    /// </summary>
    public override string PlatformFunctionalSupportEmailAddress => null;

    /// <summary>
    /// Platform functionality: yes, forum.
    ///
    /// {gen}
    /// </summary>
    public override string PlatformFunctionalSupportUrl => "https://forums.example";

    /// <summary>
    /// Platform functionality: none.
    /// </summary>
    public override string PlatformFunctionalSupportPhoneNumber => null;

    /// <summary>
    /// Platform functionality: none.
    /// </summary>
    public override string PlatformFunctionalSupportDiscordCommunity => null;

    /// <summary>
    /// Platform functionality: none.
    /// </summary>
    public override string PlatformMarketplaceUrl => null;

    /// <summary>
    /// Driver status: URL of the technical documentation.
    /// </summary>
    public override string DocumentationURL => null;

    /// <summary>
    /// Driver status: URL to download the implementation.
    /// </summary>
    public override string DownloadImplementationURL => null;

    /// <summary>
    /// Driver status: allow production use.
    ///
    /// {gen}
    /// </summary>
    public override bool IsProductionUseAllowed => true;

    /// <summary>
    /// Driver status: not a publicly available data source.
    /// </summary>
    public override bool IsPublicDataSource => false;

    /// <summary>
    /// Driver status: natural or legal persons with whom business transactions are done.
    ///
    /// {gen}
    /// </summary>
    public override IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionTypes => DiscretionLookup.TypesByName;

    /// <summary>Driver status: is a community edition available?</summary>
    public override bool IsCommunityEdition => true;

    /// <summary>Driver status: is the maximum number of 10 joins ignored?</summary>
    public override bool IsInfluencerMaximumNumberOfJoins => true;

    /// <summary>
    /// Driver status: all tables and functions are licensed.
    /// </summary>
    public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => true;

    #endregion

    #region IDataConnection

    /// <summary>
    /// No default user.
    /// </summary>
    public override string DefaultUserLogonCode => null;

    /// <summary>
    /// Nothing usable is prefilled.
    ///
    /// {gen}
    /// </summary>
    public override string DefaultPassword => null;

    /// <summary>
    /// The API token alone identifies the connection, so there is no user code to enter.
    /// </summary>
    public override Editability UserLogonCodeMode => Editability.Hidden;

    public override Editability PasswordMode => Editability.Auto;

    /// <summary>
    /// This identifier is used to isolate user settings between connections.
    ///
    /// {gen}
    /// </summary>
    public override Guid DefaultConnectionId => new Guid("8C2F4E17-3B6A-4D90-A1E5-6F7B2C9D0E43");

    /// <summary>
    /// No user code: the connection is the token.
    /// </summary>
    public override string UserLogOnCodeLabel => null;

    /// <summary>
    /// No user code.
    /// </summary>
    public override string UserLogonCodeHint => null;

    /// <summary>
    /// Label of the API token.
    ///
    /// {gen}
    /// </summary>
    public override string PasswordLabel => "{res:fenladex_ics_api_token}";

    /// <summary>
    /// Hint for the API token.
    ///
    /// {gen}
    /// </summary>
    public override string PasswordHint => "{res:fenladex_ics_api_token_hint}";

    /// <summary>
    /// Icon of 16 pixels.
    ///
    /// {gen}
    /// </summary>
    public override string IconResourceName16 => "draritix_statuspage_16.png";

    /// <summary>
    /// Icon of 32 pixels.
    ///
    /// {gen}
    /// </summary>
    public override string IconResourceName32 => "draritix_statuspage_32.png";

    /// <summary>
    /// The tenant to which a token of scope superuser directs its tenant requests.
    /// </summary>
    internal string Tenant { get; set; }

    /// <summary>
    /// The API token of the current connection, when given.
    /// </summary>
    internal string Token {
      get {
        // A missing or whitespace-only password counts as no token, which leaves only the public
        // API; surrounding whitespace, such as a trailing line break of a pasted token, is
        // removed.
        if (!String.IsNullOrWhiteSpace(Password))
        {
          return Password.Trim();
        }

        // Null makes AddAuthenticationToRequest send no Authorization header and
        // ReadTokenInformation skip its probe request.
        return null;
      }
    }

    /// <summary>
    /// Adds the attributes for the URL of the service and the tenant.
    /// </summary>
    public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      // The base attributes are kept; the two added below come on top of them.
      ProviderAttributes providerAttributes = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

      // The URL attribute defaults to DEFAULT_URL and reads ApiBaseUrl. Its setter trims the value
      // and removes trailing slashes, and a blank value restores the default, so a pasted URL
      // ending in "/" never produces a double slash when Url appends a path.
      providerAttributes.Add(owner, executionOptions, new ProviderAttribute<string>(
        owner,
        executionOptions,
        sqlExecutionStep,
        typeof(DraritixStatuspageProvider),
        ATTRIBUTE_URL,
        "{res:fenladex_ics_attr_url}",
        "{res:fenladex_ics_attr_url_desc}",
        null,
        (_owner, _executionOptions, _sqlExecutionStep) => DEFAULT_URL,
        (_owner, _executionOptions, _sqlExecutionStep) => ApiBaseUrl,
        (_owner, _executionOptions, _sqlExecutionStep, _value) => SetApiBaseUrl(_owner, _executionOptions, String.IsNullOrWhiteSpace(_value) ? DEFAULT_URL : _value.Trim().TrimEnd('/')),
        false,
        true,
        true,
        true,
        ProviderAttributeValueDisplaySecurityLevel.Show,
        null,
        ProviderAttributeCategories.Connection.DisplayOrderBandStart + 10,
        ProviderAttributeCategories.Connection,
        true,
        false,
        false,
        false,
        false,
        ProviderAttributeValueKind.Url,
        null,
        true
      ));

      // The tenant attribute has no default; a blank value stores null, so no Status-Tenant header
      // is sent and a superuser token does not reach the Tenant schema. It is listed under
      // authentication because it decides what a superuser token reaches.
      providerAttributes.Add(owner, executionOptions, new ProviderAttribute<string>(
        owner,
        executionOptions,
        sqlExecutionStep,
        typeof(DraritixStatuspageProvider),
        ATTRIBUTE_TENANT,
        "{res:fenladex_ics_attr_tenant}",
        "{res:fenladex_ics_attr_tenant_desc}",
        null,
        (_owner, _executionOptions, _sqlExecutionStep) => null,
        (_owner, _executionOptions, _sqlExecutionStep) => Tenant,
        (_owner, _executionOptions, _sqlExecutionStep, _value) => Tenant = String.IsNullOrWhiteSpace(_value) ? null : _value.Trim(),
        false,
        true,
        true,
        true,
        ProviderAttributeValueDisplaySecurityLevel.Show,
        null,
        ProviderAttributeCategories.Authentication.DisplayOrderBandStart + 20,
        ProviderAttributeCategories.Authentication,
        true,
        false,
        false,
        false,
        false,
        ProviderAttributeValueKind.Text,
        null,
        false
      ));

      // The caller receives the base attributes plus URL and tenant.
      return providerAttributes;
    }

    /// <summary>
    /// The default URL is the status page service.
    ///
    /// {gen}
    /// </summary>
    public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Configure URLs of Draritix Statuspage provider.",
        "itgenics301",
        LoggingLevel.Debug
      );

      // Normalised the same way as the URL attribute: blank becomes the default, otherwise trimmed
      // without trailing slashes, before the base class checks the URLs.
      SetApiBaseUrl(owner, executionOptions, String.IsNullOrWhiteSpace(ApiBaseUrl) ? DEFAULT_URL : ApiBaseUrl.Trim().TrimEnd('/'));

      // The base check runs on the normalised value.
      base.CheckUrls(owner, executionOptions, sqlExecutionStep);
    }

    /// <summary>
    /// URL of a path: for a public table below the tenant when the base URL has no path of its own, otherwise below the base URL; for any other
    /// table below the authority of the base URL.
    /// </summary>
    internal string Url(string path, bool isPublic) {
      // A blank base URL falls back to DEFAULT_URL, and trailing slashes are cut so that a path
      // starting with "/" joins cleanly.
      string baseUrl = (String.IsNullOrWhiteSpace(ApiBaseUrl) ? DEFAULT_URL : ApiBaseUrl).TrimEnd('/');
      // A base URL that cannot be parsed as absolute is simply prefixed to the path, without the
      // tenant or authority handling below.
      if (!Uri.TryCreate(baseUrl, UriKind.Absolute, out Uri baseUri))
      {
        return baseUrl + path;
      }

      if (isPublic)
      {
        // The tenant code answered by /api/v1/tenant/me comes first and the tenant attribute
        // second; before ReadTokenInformation has run, only the attribute applies.
        string tenant = JsonUtility.GetPropertyText(Me, "tenantCode") ?? Tenant;

        // With a base URL without a path of its own and a tenant "t1", "/api/v2/status.json"
        // becomes "<base>/tenant/t1/api/v2/status.json". A base URL with a path, such as one
        // pointing at another status page, or no tenant gives base plus path. The tenant is
        // escaped as one path segment.
        return baseUri.AbsolutePath.Length > 1 || String.IsNullOrEmpty(tenant) ? baseUrl + path : baseUrl + "/tenant/" + Uri.EscapeDataString(tenant) + path;
      }

      // Tenant and superuser paths always start at the scheme, host and port, so any path in the
      // base URL is dropped: "<host>/some/page" with "/api/v1/tenant/me" gives
      // "<host>/api/v1/tenant/me".
      return baseUri.GetLeftPart(UriPartial.Authority) + path;
    }

    /// <summary>
    /// No login exchange takes place: authentication is the bearer header that
    /// AddAuthenticationToRequest adds to each request, and a refused token shows up in the probe
    /// request of ReadTokenInformation.
    /// </summary>
    protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials) => true;

    /// <summary>The answer on /api/v1/tenant/me to the current token: the identity with its scope and, for scope superuser, the tenant.</summary>
    internal JsonNode Me { get; private set; }

    /// <summary>The scope of the current token: read, write or superuser.</summary>
    internal string Role { get; private set; }

    /// <summary>
    /// The schemas of the tables this connection can read, by its identity and the scope of its token.
    /// </summary>
    internal HashSet<string> GetReachableSchemas()
    {
      // Case-insensitive so "public" and "PUBLIC" match the schema names; Public is always
      // present, even for a superuser.
      HashSet<string> result = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { SCHEMA_PUBLIC };

      // No role means no token: only the public API is read.
      if (Role == null)
      {
        return result;
      }

      // The role comparison ignores case, so "Superuser" and "superuser" are treated alike.
      if (String.Equals(Role, "superuser", StringComparison.OrdinalIgnoreCase))
      {
        result.Add(SCHEMA_SUPERUSER);
        // A superuser reaches the tenant API only when a tenant is named, because the tenant is
        // sent per request in the Status-Tenant header.
        if (!String.IsNullOrEmpty(Tenant))
        {
          result.Add(SCHEMA_TENANT);
        }
      }
      else
      {
        // Any other role, read or write, belongs to one tenant and reaches the Tenant schema but
        // never Superuser.
        result.Add(SCHEMA_TENANT);
      }

      return result;
    }

    /// <summary>
    /// Reads the token information and sets the user information and the data container ID. A connection without a token reads as no scope at all.
    /// </summary>
    protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
    {
      base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

      // Falls back to English when the options carry no interface language; the same value goes to
      // the user language and the user information.
      string guiLanguage = executionOptions.GuiLanguage ?? "en";

      // Must run before the user information is built, since the name, e-mail address and tenant
      // code come from Me.
      ReadTokenInformation(owner, executionOptions, sqlExecutionStep);

      SetUserLanguageCode(owner, executionOptions, guiLanguage);

      // The identity is the first one present: tenant code from Me, then the tenant attribute,
      // then the role, then "public". A superuser without a tenant is "superuser"; a connection
      // without a token is "public".
      string identity = JsonUtility.GetPropertyText(Me, "tenantCode") ?? Tenant ?? Role ?? "public";

      // The display name falls back to the identity when Me has no name, and the user code is
      // "draritixstatuspage/" plus the identity.
      SetUserInformation(owner, executionOptions, new UserInformation(
          owner,
          executionOptions,
          JsonUtility.GetPropertyText(Me, "name") ?? identity,
          "draritixstatuspage/" + identity,
          guiLanguage
      )
      {
        EmailAddress = JsonUtility.GetPropertyText(Me, "emailAddress")
      });

      // The ID joins the public URL, the identity and the scope, so connections to another server,
      // another tenant or with another scope get different IDs. It is passed as a function, so Url
      // is evaluated when the ID is read.
      SetDataContainerId(owner, executionOptions, () => $"draritixstatuspage/{Url(String.Empty, true)}/{identity}/{Role ?? "public"}");

      // The trace shows the resulting ID and the scope, "public" when there is no token.
      DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Draritix Statuspage data container ID is '{DataContainerId}', scope '{Role ?? "public"}'."
      );
    }

    /// <summary>
    /// The answer on /api/v1/tenant/me to the current token, fetched once per connection: the catalogue decides which tables to register from this.
    /// </summary>
    internal void ReadTokenInformation(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) {
      // The flag is set only at the end, so a call that throws leaves it unset and the next call
      // repeats the probe request.
      if (tokenInformationRead)
      {
        return;
      }

      // Cleared before the request so that a failed attempt leaves no identity or scope of an
      // earlier one behind.
      Me = null;
      Role = null;

      // Without a token no request is made and Role stays null, which GetReachableSchemas reads as
      // public only.
      if (Token != null)
      {
        try
        {
          // A read without a body, retried on failure, sent to the authority of the base URL
          // because the path is not public.
          Me = SendJson(owner, executionOptions, sqlExecutionStep, "GET", Url("/api/v1/tenant/me", isPublic: false), body: null, headers: null, isWrite: false, allowRetry: true, objectDefinition: null, parameters: null, callSafeName: "tenant/me");
          // The role member of the answer is the scope of the token.
          Role = JsonUtility.GetPropertyText(Me, "role");
        }
        catch (Exception e) when (String.Equals(e.GetMessageCode(owner, executionOptions, null), "itgensts005", StringComparison.Ordinal))
        {
          // A token of scope superuser reaches /api/v1/tenant/me only with a tenant through Status-Tenant.

          DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"The token reaches the tenant API only with a tenant; taken as a token of scope superuser without a tenant.",
              "itgenics302",
              LoggingLevel.Debug
          );

          // An answer with message code itgensts005 means a superuser token without a tenant; the
          // role is set by hand, and Me stays null.
          Role = "superuser";
        }

        // A token whose answer has no role, or an empty one, would register an unknown set of
        // schemas; it is refused instead, and the flag stays unset.
        if (String.IsNullOrEmpty(Role))
        {
          throw new ValidationException(
              owner,
              executionOptions,
              "itgenics303",
              Text(owner, executionOptions, "fenladex_ics_token_without_scope")
          );
        }
      }

      // Reached also without a token, so later calls skip straight to the return.
      tokenInformationRead = true;
    }

    /// <summary>
    /// Adds the bearer token, the preferred language and the tenant to a request.
    /// </summary>
    protected override void AddAuthenticationToRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IDraritixHttpRequest request)
    {
      // Read once per request, so a changed password applies from the next request on.
      string token = Token;
      if (token != null)
      {
        // Sent as a bearer token; without a token the request goes out anonymously, which the
        // public API accepts.
        request.Headers.Add(HeaderNames.Authorization, "Bearer " + token);
      }

      // The interface language goes out as Accept-Language, so texts and labels of the answer can
      // come in the reader's language.
      if (!String.IsNullOrEmpty(executionOptions.GuiLanguage))
      {
        request.Headers.Add(HeaderNames.AcceptLanguage, executionOptions.GuiLanguage);
      }

      // Sent whenever a tenant is set, whatever the scope; ReadTokenInformation relies on it for a
      // superuser token to reach /api/v1/tenant/me.
      if (!String.IsNullOrEmpty(Tenant))
      {
        request.Headers.Add(HEADER_STATUS_TENANT, Tenant);
      }
    }

    /// <summary>Message for a refused API token.</summary>
    protected override string GetInvalidPasswordMessage() => "fenladex_ics_api_token_refused";

    /// <summary>Cache settings with caching disabled.</summary>
    internal CacheSettings GetUncachedSettings(GlobalState owner, ExecutionOptions executionOptions) => PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(
      owner,
      executionOptions,
      CacheType.Temporary,
      IsPublicDataSource);

    /// <summary>
    /// Sends a request and parses the JSON answer, using the framework of HTTP with its rate limits and repeated attempts.
    /// </summary>
    internal JsonNode SendJson(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string method, string url, JsonNode body, Dictionary<string, string> headers, bool isWrite, bool allowRetry, ObjectDefinition objectDefinition, ParameterList parameters, string callSafeName = null) {
      // Caching is switched off for every call made here, so the probe request and each write
      // always reach the server.
      CacheSettings uncachedSettings = GetUncachedSettings(owner, executionOptions);

      string answer;

      // Both branches raise an HTTP exception for an unsuccessful status, which the catch below
      // turns into the message of the service when there is one.
      try {
      // The method comparison is ordinal, so only the upper-case "GET" takes this branch; any
      // other method goes through Post with the method passed on.
      if (String.Equals(method, "GET", StringComparison.Ordinal)) {
        // A GET sends the caller's headers, asks for JSON and throws on any unsuccessful status.
        answer = HttpWorker.GetInternal(
            owner,
            executionOptions,
            sqlExecutionStep,
            this,
            url,
            headers,
            "application/json",
            objectDefinition,
            queryObject: null,
            "DEFAULT",
            uncachedSettings,
            callSafeName,
            allowRetry,
            false,
            parameters,
            dataContainerIdOverrule: null,
            dataContainerAliasOverrule: null,
            throwExceptionOnNonSuccessfulStatusCode: true,
            out _,
            out ODataErrorProcessingInstructions _,
            null,
            true);
      }
      else {
        // POST, PUT, PATCH and DELETE all go this way, tagged "WRITE" or "READ". The body is sent
        // as UTF-8 JSON, and a request without a body gets no content type.
        answer = HttpWorker.Post(
          owner,
          executionOptions,
          sqlExecutionStep,
          this,
          isWrite ? "WRITE" : "READ",
          url,
          headers,
          body == null ? null : JsonUtility.JsonToUtf8Bytes(body),
          null /* mockAnswers */,
          uncachedSettings,
          objectDefinition,
          null /* statisticsCallback */,
          allowRetry,
          parameters,
          out _,
          out ODataErrorProcessingInstructions _,
          acceptMimeType: "application/json",
          contentType: body == null ? null : "application/json; charset=utf-8",
          authenticate: true,
          preventRetryOnAuthenticationFailure: false,
          partitionCode: null,
          method: method,
          callSafeNameOverrule: callSafeName,
          true,
          null,
          null);
      }
      }
      catch (DraritixHttpException exception) when (exception.ResponsePayload != null)
      {
        // An error answer of the service is raised with its message code and text (GetErrorFromResponseContent); one it gives none for as it came.
        Exception refusal = GetErrorFromResponseContent(owner, executionOptions, sqlExecutionStep, exception.ResponsePayload.Payload, objectDefinition, null, null, exception.ResponsePayload, parameters, url, DateTime.UtcNow)?.GetException(owner, executionOptions, objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) ?? callSafeName);

        // The mapping gives null for HTTP 500 and above and for an unknown status, and then the
        // original exception is rethrown as it came.
        if (refusal == null)
        {
          throw;
        }

        // For a status below 500 the message code and text from DescribeError replace the bare
        // HTTP error.
        throw refusal;
      }

      // The raw text is parsed only after a successful answer; a failed one has already thrown.
      return JsonUtility.ParseJson(answer);
    }

    /// <summary>Reads the X-RateLimit headers; when no calls are left, the next request waits until the window resets.</summary>
    protected override RateLimitInfo GetRateLimitInfo(GlobalState owner, ExecutionOptions executionOptions, string partitionCode, Dictionary<string, string> headers, ObjectDefinition objectDefinition, string remoteCorrelationIds)
    {
      // Without headers there is nothing to read, so an empty limit record is returned.
      if (headers == null)
      {
        return new RateLimitInfo(owner, executionOptions);
      }

      // Each header is read as a whole number; a header that is missing gives null.
      long? limit = HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, "X-RateLimit-Limit");
      long? remaining = HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, "X-RateLimit-Remaining");
      long? reset = HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, "X-RateLimit-Reset");

      // An answer that carries none of the three headers gives the empty record, the same as no
      // headers.
      if (limit == null && remaining == null && reset == null)
      {
        return new RateLimitInfo(owner, executionOptions);
      }

      // The reset header is taken as seconds from now: a reset of 30 becomes the current UTC time
      // plus 30 seconds.
      DateTime? resetTime = reset == null ? (DateTime?)null : DateTime.UtcNow.AddSeconds(reset.Value);

      // Both comparisons are false when a value is null, so the delay is set only when the server
      // states zero calls left and a positive reset.
      if (remaining == 0 && reset > 0)
      {
        // The instance states the window reset in seconds: the requests still to come are paced until the window resets.

        long waitMs = reset.Value * 1000;

        // Logged at info level with the wait as the duration, since every following request is
        // held back by it.
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Draritix Statuspage answered no calls left in this window; the next request waits {waitMs:N0} ms until the window ends.",
          messageId: "itgenics308",
          loggingLevel: LoggingLevel.Info,
          durationMs: waitMs,
          providerName: Name
        );

        // With a reset of 30 the wait is 30,000 ms; Math.Max keeps a longer delay that is already
        // scheduled.
        SetNextPreRequestDelayMs(owner, executionOptions, Math.Max(GetNextPreRequestDelayMs(owner, executionOptions), waitMs));
      }

      // Only the general limit, remaining calls and reset are filled; the daily, hourly and
      // per-second fields stay null because the headers carry none of them.
      return new RateLimitInfo(
        owner,
        executionOptions,
        consumptionLastCall: null,
        dailyLimit: null,
        dailyLastRemaining: null,
        dailyLimitResetDateUtc: null,
        hourlyLimit: null,
        hourlyLastRemaining: null,
        hourlyLimitResetDateUtc: null,

        limit,
        remaining,
        resetTime,

        secondlyLimit: null,
        secondlyLastRemaining: null,
        secondlyResetDateUtc: null,

        partitionCode: partitionCode,
        objectDefinition,
        remoteCorrelationIds
      );
    }

    /// <summary>
    /// Maps a refusal of the status server below HTTP 500 to a message code; a 429 is a limit reached and retried.
    /// </summary>
    public override ODataErrorProcessingInstructions GetErrorFromResponseContent(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string responseText, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, HttpWebResponsePayload httpWebResponse, ParameterList parameters, string url, DateTime occurredUtc)
    {
      // The status comes from the response payload; a missing payload gives zero.
      int status = (int?)httpWebResponse?.StatusCode ?? 0;

      // Server errors and an unknown status get no mapping; SendJson then rethrows the original
      // exception.
      if (status == 0 || status >= 500)
      {
        return null;
      }

      (string messageCode, string messageText) = DescribeError(owner, executionOptions, status, responseText);

      // Traces which HTTP status led to which message code.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Mapped Draritix Statuspage HTTP {status} to '{messageCode}'.",
        "itgenics305",
        LoggingLevel.Debug
      );

      // The message code and text from DescribeError become an OData 4 error that names the
      // provider and, when known, the object.
      OData4Error error = new OData4Error(
        owner,
        executionOptions,
        code: messageCode,
        message: messageText,
        innerErrorCode: null,
        description: null,
        documentation: null,
        occurredUtc: occurredUtc,
        providerName: Name,
        objectName: objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
        partitionCode: partitionCode
      );

      // Only HTTP 429, too many requests, counts as an overload and as recoverable, so only that
      // status can be retried; 400, 404, 409 or 412 fail at once.
      bool isTooManyRequests = status == 429;

      // No refusal is ignorable.
      return new ODataErrorProcessingInstructions(
        error,
        isApiOverload: isTooManyRequests,
        isRecoverable: isTooManyRequests,
        isIgnorable: false
      );
    }

    /// <summary>
    /// The message code and text of a refusal, with the natural key and the trace id of the answer.
    /// </summary>
    public static (string MessageCode, string Text) DescribeError(GlobalState owner, ExecutionOptions executionOptions, int status, string responseText) {
      // The error body is parsed once; every member below is read from it and is null when absent.
      JsonNode body = JsonUtility.ParseJson(responseText);

      string messageCode = JsonUtility.GetPropertyText(body, "messageCode");

      // The detail member comes first, then the title.
      string text = JsonUtility.GetPropertyText(body, "detail") ?? JsonUtility.GetPropertyText(body, "title");
      // The natural key of the refused record, as formatted by FormatKeyValues, is added to the
      // text further on.
      string naturalKey = JsonUtility.FormatKeyValues(body?["naturalKey"]);
      string traceId = JsonUtility.GetPropertyText(body, "traceId");

      // When the body gives no text, a translated text is used: one for too many requests,
      // otherwise a general refusal with the status filled in.
      if (String.IsNullOrEmpty(text))
      {
        text = status == 429 ? Text(owner, executionOptions, "fenladex_ics_too_many_requests") : Text(owner, executionOptions, "fenladex_ics_request_refused_par1").FormatSafe(status);
      }

      // For HTTP 412, a failed If-Match, the current version from the "current" record of the body
      // is put in front of the text, with "?" when the body has none.
      if (status == 412)
      {
        string current = JsonUtility.GetPropertyText(body?["current"], COLUMN_VERSION);

        text = Text(owner, executionOptions, "fenladex_ics_changed_since_read_par1").FormatSafe(current ?? "?") + " " + text;
      }

      // A message code of the body is kept; otherwise one is chosen by status: itgenics306 for
      // 412, itgenics307 for 429 and itgenics309 for any other.
      if (String.IsNullOrEmpty(messageCode))
      {
        messageCode = status switch
        {
          412 => "itgenics306",
          429 => "itgenics307",
          _ => "itgenics309"
        };
      }

      // The status, natural key and trace id go into brackets after the text. A 412 with detail
      // "x", current version 7 and trace id "abc" gives the prefixed text, then "x (HTTP 412,
      // trace id abc)".
      return (messageCode, $"{text} (HTTP {status}{(naturalKey == null ? string.Empty : ", " + naturalKey)}{(traceId == null ? string.Empty : ", trace id " + traceId)})");
    }

    /// <summary>Translation into the reader's language.</summary>
    internal static string Text(GlobalState owner, ExecutionOptions executionOptions, string resourceCode) => ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, resourceCode);

    /// <summary>Sample statements.</summary>
    public override IEnumerable<string> GetSampleSqlStatements(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long? productBasedLimit) {
      // Reads the public API, so it works without a token.
      yield return "select name, status, updated_at\r\nfrom   Public.Components\r\nwhere  status != 'operational'";
      // HistoricalEvents takes the query options, so this count per impact can be pushed to the
      // server as a grouped aggregate.
      yield return "select impact, count(*) incidents\r\nfrom   Public.HistoricalEvents\r\nwhere  kind = 'incident'\r\ngroup\r\nby     impact";
      // Needs a token that reaches the Tenant schema.
      yield return "select action, outcome, count(*) events\r\nfrom   Tenant.AuditEvents\r\ngroup\r\nby     action, outcome";
    }

    #endregion

    #region IDataProviderPartitions

    /// <summary>The service has no partitions.</summary>
    public override bool SupportsPartitions => false;

    public override bool SupportsNoSelectedPartitions => false;

    public override bool SupportsMultipleSelectedPartitions => false;

    public override bool IsDataModelStatic => false;

    /// <summary>
    /// With partitions switched off, the partition information holds no partitions and no defaults,
    /// and it is always successful.
    /// </summary>
    public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable) => (ActionResultStatus.Successful, new PartitionInfo(owner, executionOptions, Manager, this, partitions: null, defaultPartitions: null));

    #endregion

    #region IDataProviderCapabilities

    /// <summary>
    /// The IN operator is supported in filters.
    /// </summary>
    public override bool GetDefaultSupportsFilterInOperator() => true;

    /// <summary>
    /// The cap is $top, capped again at the server maximum per page.
    /// </summary>
    protected override string GetUrlParameterRowCap(long maximumNumberOfRows) => QUERY_TOP + "=" + Math.Min(maximumNumberOfRows, MAX_PAGE_ROWS).ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Only the lists that take the query options and the lists nested below "value/" are paged: the other tables serve complete answers or a
    /// single record.
    /// </summary>
    private static bool IsPaged(StatuspageTable table) => table.Shape == UnitKind.Value0 && table.TakesQueryOptions
      || table.Shape == UnitKind.Value2 && (table.ArrayProperty ?? string.Empty).StartsWith("value/", StringComparison.Ordinal);

    /// <summary>
    /// Adds $top to the request of a paged list; a table that can only be written reads nothing.
    /// </summary>
    protected override IEnumerable<NamedArray> FetchDataOnePartition(GlobalState owner, ExecutionOptions executionOptions, string serviceUrl, string partitionCode, string basePath, List<JsonWalkInfo> allFieldTypes, ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject queryObject, ParameterList parameters, SqlExecutionStep sqlExecutionStep, string callSafeNameOverrule, HashSet<string> selectFields, NamedArrayPool namedArrayPool)
    {
      // A table of shape Value4 can only be written, so a read returns no rows and sends no
      // request.
      if (GetTable(objectDefinition)?.Shape == UnitKind.Value4)
      {
        return Array.Empty<NamedArray>();
      }

      // The URL may come with query options of the base class, such as $filter and a $top from
      // GetUrlParameterRowCap.
      string url = serviceUrl;

      // Only paged tables get a $top, and only when none is there yet, so a smaller row cap
      // already in the URL is kept.
      if (GetTable(objectDefinition) is StatuspageTable page && IsPaged(page) && GetQueryParameter(url, QUERY_TOP) == null)
      {
        // $top=500 asks for the largest page; GetNextPageUrl later compares the page size with
        // this value to decide on a next page.
        url = SetQueryParameter(url, QUERY_TOP, MAX_PAGE_ROWS.ToString(CultureInfo.InvariantCulture));
      }

      // The base class fetches the URL and hands each answer to ReadDataFromJsonToken below.
      return base.FetchDataOnePartition(owner, executionOptions, url, partitionCode, basePath, allFieldTypes, objectDefinition, fields, queryObject, parameters, sqlExecutionStep, callSafeNameOverrule, selectFields, namedArrayPool);
    }

    /// <summary>
    /// Shapes an answer into one row per element and follows the next page of a paged list.
    /// </summary>
    protected override (bool, string) ReadDataFromJsonToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, JsonValueRef token, ExecutionStatistics executionStatistics, string basePath, List<JsonWalkInfo> allFieldTypes, List<NamedArray> rows, ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject queryObject, ParameterList parameters, ref long rowsRetrieved, AdditionalResultInformation additionalResultInformation, string url, string partitionCode, HashSet<string> selectFields, string fullQualifiedNameOverrule, NamedArrayPool namedArrayPool)
    {
      // An object outside the catalog keeps the JSON handling of the base class.
      if (GetTable(objectDefinition) is not StatuspageTable table)
      {
        return base.ReadDataFromJsonToken(owner, executionOptions, sqlExecutionStep, token, executionStatistics, basePath, allFieldTypes, rows, objectDefinition, fields, queryObject, parameters, ref rowsRetrieved, additionalResultInformation, url, partitionCode, selectFields, fullQualifiedNameOverrule, namedArrayPool);
      }

      // Null when there is no token; Flatten then gives no rows and a page size of zero.
      JsonNode answer = token?.AsNodeOrConverted;

      (JsonArray elements, int pageRows) = Flatten(owner, executionOptions, table, answer, parameters, url);

      // Rows are extracted only when the answer has elements, but paging below still runs on an
      // empty result.
      if (elements.Count > 0)
      {
        // The flattened rows go through the regular extraction as one JSON array, so columns and
        // types come from the registered fields.
        long retrieved = ExtractRowsFromJsonData(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            queryObject,
            parameters,
            rows,
            basePath,
            allFieldTypes,
            JsonValueRef.Of(owner, executionOptions, elements),
            fields,
            additionalResultInformation,
            partitionCode,
            selectFields,
            url,
            fullQualifiedNameOverrule,
            namedArrayPool
        );

        // The rows count toward the IO statistics of the session and the running total of the
        // caller.
        IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, retrieved);
        rowsRetrieved += retrieved;
      }

      // The next page comes from the number of elements of the list, which for a nested table
      // counts parents, not child rows; a page of parents without children still leads on to the
      // next page.
      string nextUrl = url != null && IsPaged(table) ? GetNextPageUrl(url, pageRows) : null;

      // Each page that is followed is traced with its full address.
      if (nextUrl != null)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Follow the next page '{nextUrl}' of '{table.Schema}.{table.Name}' of Draritix Statuspage.",
          "itgenics310",
          LoggingLevel.Debug
        );
      }

      // The first value tells the caller whether to go on, the second where.
      return (nextUrl != null, nextUrl);
    }

    /// <summary>The page following one served at $top rows: when the page was full, the next page is at $skip plus the size.</summary>
    internal static string GetNextPageUrl(string url, int pageRows) {
      // The value of $top as it stands in the address; without one, paging stops.
      string serverSetting = GetQueryParameter(url, QUERY_TOP);
      // NumberStyles.None rejects signs and spaces. A $top of zero, one that does not parse, or a
      // page smaller than $top ends the paging: a page of 499 rows at $top=500 is the last.
      if (serverSetting == null || !int.TryParse(serverSetting, NumberStyles.None, CultureInfo.InvariantCulture, out int topValue) || topValue <= 0 || pageRows < topValue)
      {
        return null;
      }

      // A missing or unreadable $skip counts as zero, so the first full page of 500 leads to
      // $skip=500.
      int skipValue = int.TryParse(GetQueryParameter(url, QUERY_SKIP), NumberStyles.None, CultureInfo.InvariantCulture, out int skip) ? skip : 0;

      // With "$top=500&$skip=1000" and 500 rows, the next address has "$skip=1500"; the other
      // options stay as they were.
      return SetQueryParameter(url, QUERY_SKIP, (skipValue + topValue).ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// The rows of one answer, and the number of elements of the list read to compare against $top for the next page.
    ///
    /// A nested list gives one row per child element, and every row can take columns of its parent element.
    /// </summary>
    private (JsonArray elements, int pageRows) Flatten(GlobalState owner, ExecutionOptions executionOptions, StatuspageTable table, JsonNode answer, ParameterList parameters, string url) {
      // Each element becomes a new row object, so the elements of the answer are not moved out of
      // it.
      JsonArray result = new JsonArray();

      // No answer means no rows and a page size of zero, which ends any paging.
      if (answer == null)
      {
        return (result, 0);
      }

      switch (table.Shape)
      {
        // Shape Value3 is a single record: an object answer gives one row, while an array or a
        // plain value gives none.
        case UnitKind.Value3:

          if (answer is JsonObject)
          {
            result.Add(ToRow(owner, executionOptions, table, answer, parent: null, parameters));
          }

          // For a single record the page size is the number of rows, zero or one.
          return (result, result.Count);

        case UnitKind.Value1:
          {
            // Shape Value1 reads the list below the top member named by ArrayProperty, such as
            // "incidents"; an answer without it is refused by RequireArray.
            JsonArray array = RequireArray(owner, executionOptions, answer, table.ArrayProperty ?? string.Empty, url);
            foreach (JsonNode element in array)
            {
              result.Add(ToRow(owner, executionOptions, table, element, parent: null, parameters));
            }
            // The page size is the number of list elements, equal to the number of rows.
            return (result, array.Count);
          }

        case UnitKind.Value2:
          {
            // ArrayProperty holds two names separated by a slash, such as
            // "incidents/incident_updates" or "value/groups"; every table of shape Value2 in
            // CreateTables gives one.
            string[] path = (table.ArrayProperty ?? string.Empty).Split('/');
            // The outer list is required; a missing one makes RequireArray throw.
            JsonArray outer = RequireArray(owner, executionOptions, answer, path[0], url);

            foreach (JsonNode parent in outer)
            {
              // A parent that is not an object, or has no such member, or has a member that is not
              // an array, adds no rows instead of failing.
              if (parent is JsonObject parentObject && parentObject.TryGetPropertyValue(path[1], out JsonNode nested) && nested is JsonArray nestedArray)
              {
                foreach (JsonNode element in nestedArray)
                {
                  // The parent goes along with each child, so columns with a leading caret, such
                  // as incident_id from "^id", take the id of their incident.
                  result.Add(ToRow(owner, executionOptions, table, element, parent, parameters));
                }
              }
            }

            // The page size counts parents, since the server pages the outer list.
            return (result, outer.Count);
          }

        default:
          {
            // Every other shape reads the "value" member, or an answer that is itself an array.
            JsonArray array = RequireArray(owner, executionOptions, answer, "value", url);
            foreach (JsonNode element in array)
            {
              result.Add(ToRow(owner, executionOptions, table, element, parent: null, parameters));
            }
            // The page size is the number of elements, as for shape Value1.
            return (result, array.Count);
          }
      }
    }

    /// <summary>The list of an answer; an answer without it is refused.</summary>
    private static JsonArray RequireArray(GlobalState owner, ExecutionOptions executionOptions, JsonNode answer, string member, string url) {
      // A bare array is accepted only for "value", the member of the default shape; other members
      // must be found in an object.
      if (answer is JsonArray direct && member == "value")
      {
        return direct;
      }

      // The member must exist and be an array; an object or null in its place is refused like a
      // missing member.
      if (answer is JsonObject answerObject && answerObject.TryGetPropertyValue(member, out JsonNode listing) && listing is JsonArray array)
      {
        return array;
      }

      // The refusal names the anonymised URL and the member; the detail holds the answer cut to
      // 512 characters.
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenics311",
        Text(owner, executionOptions, "fenladex_ics_answer_without_list_par2").FormatSafe(HttpHelper.AnonymizeUrl(owner, executionOptions, url), member),
        "Answer: " + answer.ToJsonString().CutOutWithEllipsis(512)
      );
    }

    /// <summary>
    /// One flattened row: a column with a leading caret is read from the parent element, one with a leading at sign from the parameters.
    /// </summary>
    private JsonObject ToRow(GlobalState owner, ExecutionOptions executionOptions, StatuspageTable table, JsonNode element, JsonNode parent, ParameterList parameters) {
      // Only the columns of the table are put in the row; any other member of the element is
      // dropped.
      JsonObject row = new JsonObject();

      foreach (StatuspageColumn column in table.Columns)
      {
        // A write only column, such as the secret of a probe or the body of an incident, is never
        // read back, so its field stays empty.
        if (column.Json == null || column.WriteOnly)
        {
          continue;
        }

        JsonNode value;

        // The column is read from the parent element without the caret, so "^code" of PageGroups
        // gives the code of the page.
        if (column.Json.StartsWith("^", StringComparison.Ordinal))
        {
          value = JsonUtility.SelectByPath(parent, column.Json.Substring(1));
        }
        else if (column.Json.StartsWith("@", StringComparison.Ordinal))
        {
          // The value of the table function parameter with the name after the at sign, converted
          // to text with the invariant culture, so "@probe_uid" repeats the GUID the query was
          // called with.
          string served = DataBasicUtility.ConvertToString(owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, column.Json.Substring(1)), CultureInfo.InvariantCulture);

          // A missing parameter value gives null instead of an empty text.
          value = served == null ? null : JsonValue.Create(served);
        }
        else
        {
          // Any other member is read from the element by its path, so "page.id" reads member id of
          // the object page.
          value = JsonUtility.SelectByPath(element, column.Json);
        }

        // Each value is converted to the data type of the column before it is stored under the
        // column name.
        row[column.Name] = JsonUtility.ConvertToEdmValue(value, column.EdmDataType);
      }

      return row;
    }

    /// <summary>The value of one query option of an address, null when it is not there.</summary>
    internal static string GetQueryParameter(string url, string name) {
      // Only the part after the first question mark is searched.
      int questionMark = url.IndexOf('?');
      if (questionMark < 0)
      {
        return null;
      }

      // Parts are compared by their raw text without URL decoding, and the first part that matches
      // wins.
      foreach (string part in url.Substring(questionMark + 1).Split('&'))
      {
        // The name must match exactly, including the dollar sign and its case, and be followed by
        // "=": in "a?$top=5&$skip=10", "$top" gives "5", while a part without "=" never matches.
        if (part.StartsWith(name + "=", StringComparison.Ordinal))
        {
          // The value may be empty, as for "a?$top=", which gives an empty text rather than null.
          return part.Substring(name.Length + 1);
        }
      }

      return null;
    }

    /// <summary>The same address with one query option set, replacing its value or adding the option.</summary>
    internal static string SetQueryParameter(string url, string name, string value) {
      int questionMark = url.IndexOf('?');
      if (questionMark < 0)
      {
        // Without a query string, the option starts one: "a" becomes "a?$skip=500".
        return url + "?" + name + "=" + value;
      }

      // Empty parts are dropped, so a trailing "&" or a double "&&" does not survive the rewrite.
      List<string> parts = url.Substring(questionMark + 1).Split('&').Where(p => p.Length > 0).ToList();
      // The same exact match as GetQueryParameter, so the value read is the one replaced.
      int existing = parts.FindIndex(p => p.StartsWith(name + "=", StringComparison.Ordinal));
      if (existing >= 0)
      {
        // An existing option keeps its place: "a?$top=500&$skip=0" becomes "a?$top=500&$skip=500".
        parts[existing] = name + "=" + value;
      }
      else
      {
        // A missing option is added at the end.
        parts.Add(name + "=" + value);
      }

      // The address before the question mark is kept unchanged.
      return url.Substring(0, questionMark) + "?" + String.Join("&", parts);
    }

    /// <summary>
    /// The status server carries out the filters of a list that takes the query options; when a filter holds a function the server does not take,
    /// the rows are read without filter and filtered after reading.
    /// </summary>
    protected override void GetServerSideFilters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string dataObject, string requestedObject, ODataObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject queryObject, ParameterList parameters, string baseServiceUrl, out Dictionary<string, List<SimpleFilter>> clientSideFilters, out string[] serviceUrls)
    {
      // The base class builds the URLs with $filter and the filters it could not send.
      base.GetServerSideFilters(owner, executionOptions, sqlExecutionStep, dataObject, requestedObject, objectDefinition, fields, queryObject, parameters, baseServiceUrl, out clientSideFilters, out serviceUrls);

      // Nothing changes when the table is unknown, there is no query, or no URL holds one of the
      // unsupported fragments; the search ignores case, so "Contains(" is caught as well.
      if (GetTable(objectDefinition) == null || queryObject == null || !serviceUrls.Any(u => UNSUPPORTED_FILTER_TEXTS.Any(t => u.IndexOf(t, StringComparison.OrdinalIgnoreCase) >= 0)))
      {
        return;
      }

      // A second pass without the query object gives the same URLs without $filter; the filters it
      // returns are thrown away.
      base.GetServerSideFilters(owner, executionOptions, sqlExecutionStep, dataObject, requestedObject, objectDefinition, fields, queryObject: null, parameters, baseServiceUrl, out _, out serviceUrls);

      // A new filter map replaces the first, and every filter of the query is then evaluated after
      // reading.
      clientSideFilters = new Dictionary<string, List<SimpleFilter>>(StringComparer.OrdinalIgnoreCase);
      if (queryObject.FilterGroups != null)
      {
        // Each filter group is handed to the recursive helper of the base class, which puts its
        // filters into the client-side map.
        foreach (FilterGroup filter in queryObject.FilterGroups)
        {
          GetServerSideFiltersRecursive(owner, executionOptions, filter, fields, dataObject, clientSideFilters);
        }
      }

      // Traced at debug level, since the whole list is read from the server unfiltered.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"A filter on '{requestedObject}' needs a function Draritix Statuspage does not take; the rows are read without $filter and filtered after reading.",
        "itgenics312",
        LoggingLevel.Debug
      );
    }

    /// <summary>
    /// Adds the fixed filter of a table to the filters of every request on it.
    /// </summary>
    protected override ODataFilterCollection GetAlwaysAppliedODataFilters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ODataObjectDefinition objectDefinition, ODataFilterCollection currentODataFilters)
    {
      // Only tables with a fixed filter change the filters; ReplicationRuns is the only one in
      // CreateTables.
      StatuspageTable table = GetTable(objectDefinition);

      if (table?.FixedFilter == null)
      {
        // Every other table gets the filters of the base class unchanged.
        return base.GetAlwaysAppliedODataFilters(owner, executionOptions, sqlExecutionStep, objectDefinition, currentODataFilters);
      }

      // Spaces are URL encoded by hand: "action eq 'replication.upload'" becomes
      // "action%20eq%20'replication.upload'".
      ODataFilter fixedFilter = new ODataFilter()
      {
        LogicalOperator = LogicalOperator.And,

        FilterText = table.FixedFilter.Replace(" ", "%20")
      };

      ODataFilterCollection filters = new ODataFilterCollection();

      // The filters of the query are wrapped into one child group, so their own operators stay
      // together and the fixed filter is combined with the group as a whole.
      if (currentODataFilters != null && currentODataFilters.Count > 0)
      {
        filters.Add(new ODataFilter()
        {
          LogicalOperator = LogicalOperator.And,
          ChildFilters = currentODataFilters
        });
      }

      // The fixed filter is added after the query filters and is therefore present in every
      // request, also when the query has no filter.
      filters.Add(fixedFilter);

      // Checks the types of the new collection before it is returned.
      filters.CheckTypes(owner, executionOptions);

      return filters;
    }

    /// <summary>
    /// Resolves the entity fields to the table and object definition for a write operation.
    /// </summary>
    private (StatuspageTable, ObjectDefinition) GetWriteTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields)
    {
      // The table is resolved from the name of the entity fields through the metadata of this
      // connection.
      string objectName = entityFields.GetFullQualifiedName(owner, executionOptions);
      // An object that is not registered gives a null definition, and therefore a null table.
      ObjectDefinition objectDefinition = this.GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, objectName);
      // Callers fall back to the base class when the table is null.
      return (GetTable(objectDefinition), objectDefinition);
    }

    /// <summary>A write refused before the request.</summary>
    private static ValidationException Refused(GlobalState owner, ExecutionOptions executionOptions, string messageCode, string resourceCode, params object[] arguments) => new ValidationException(owner, executionOptions, messageCode, Text(owner, executionOptions, resourceCode).FormatSafe(arguments));

    /// <summary>
    /// A request body from one column value per writable column: the members chosen by path, integers for an integer field, lists as JSON arrays.
    /// </summary>
    internal static JsonObject BuildBody(GlobalState owner, ExecutionOptions executionOptions, StatuspageTable table, IEnumerable<(string Column, object Value)> values, bool isInsert) {
      // Values are set on the body by their write members; path only columns are left out of it.
      JsonObject body = new JsonObject();
      // Keeps every value that was accepted, path only ones included, so that the required check
      // below sees the keys that go into the URL.
      List<(StatuspageColumn Column, object Value)> supplied = new List<(StatuspageColumn Column, object Value)>();

      foreach ((string column, object value) in values)
      {
        // A column that the table does not have is refused with the same message as a read-only
        // one.
        StatuspageColumn definition = table.GetColumn(column) ?? throw Refused(owner, executionOptions, "itgenics313", "fenladex_ics_column_not_writable_par2", column, table.Name);

        // A column that is not writable, or has no write member, is refused before any request is
        // sent.
        if (!definition.Writable || definition.WriteMember == null)
        {
          throw Refused(owner, executionOptions, "itgenics313", "fenladex_ics_column_not_writable_par2", definition.Name, table.Name);
        }

        supplied.Add((definition, value));

        // A path only column, such as page_code of PageGroups, reaches the request only through
        // FillPath, which takes all values.
        if (!definition.PathOnly)
        {
          // A dotted write member builds nested objects, so "tagManager.kind" and "tagManager.url"
          // end up in one object tagManager.
          SetMember(body, definition.WriteMember, ToJsonValue(owner, executionOptions, table, definition, value));
        }
      }

      if (isInsert)
      {
        // Checked only on insert; an update may leave any column out.
        foreach (StatuspageColumn column in table.Columns.Where(c => c.RequiredOnInsert))
        {
          // A required column that was not supplied yields the default tuple, whose value is null.
          object value = supplied.FirstOrDefault(s => s.Column == column).Value;

          // Null, DBNull and anything that converts to an empty text all count as missing.
          if (string.IsNullOrEmpty(DataBasicUtility.ConvertToString(owner, executionOptions, value, CultureInfo.InvariantCulture)))
          {
            throw Refused(owner, executionOptions, "itgenics314", "fenladex_ics_column_required_par2", column.Name, table.Name);
          }
        }
      }

      // The body may be empty, for instance for an action that only takes path values.
      return body;
    }

    /// <summary>A column value as its JSON value: a list as a JSON array, an object parsed as JSON, anything else by its data type.</summary>
    private static JsonNode ToJsonValue(GlobalState owner, ExecutionOptions executionOptions, StatuspageTable table, StatuspageColumn column, object value) {
      // Null and DBNull become JSON null; SetMember still writes the member, so a supplied null is
      // sent explicitly rather than left out.
      if (value == null || value is DBNull)
      {
        return null;
      }

      switch (column.Kind)
      {
        // Kind Value1 is a comma separated list: "a, b,,c" becomes ["a","b","c"], and an empty
        // text becomes an empty array.
        case ValueKind.Value1:

          return new JsonArray((DataBasicUtility.ConvertToString(owner, executionOptions, value, CultureInfo.InvariantCulture) ?? string.Empty).Split(',').Select(t => t.Trim()).Where(t => t.Length > 0).Select(t => (JsonNode)JsonValue.Create(t)).ToArray());

        // Kind Value2 is JSON text that is parsed as it stands.
        case ValueKind.Value2:

          string text = DataBasicUtility.ConvertToString(owner, executionOptions, value, CultureInfo.InvariantCulture);

          // Blank text is sent as JSON null.
          if (String.IsNullOrWhiteSpace(text))
          {
            return null;
          }

          // Text that does not parse is refused with the column and table named.
          return JsonUtility.ParseJson(text) ?? throw Refused(owner, executionOptions, "itgenics319", "fenladex_ics_column_not_json_par2", column.Name, table.Name);
      }

      switch (column.EdmDataType)
      {
        // Dates go out as ISO 8601 UTC text; a value that does not convert gives null.
        case "datetime":

          DateTime? instant = DataUtility.ConvertToDateTime(owner, executionOptions, value);

          return instant == null ? null : JsonValue.Create(JsonUtility.FormatIsoUtc(instant.Value));

        case "boolean":

          // A value that does not convert to a boolean gives null.
          bool? flag = DataUtility.ConvertToBoolean(owner, executionOptions, value);

          return flag == null ? null : JsonValue.Create(flag.Value);

        // Both whole number types convert through decimal and then to long, so the fraction is
        // dropped toward zero: 2.9 is sent as 2 and -2.9 as -2.
        case "int32":
        case "int64":

          decimal? whole = DataUtility.ConvertToDecimal(owner, executionOptions, value);

          return whole == null ? null : JsonValue.Create((long)whole.Value);

        case "decimal":

          // Decimals keep their fraction and go out as JSON numbers.
          decimal? fraction = DataUtility.ConvertToDecimal(owner, executionOptions, value);

          return fraction == null ? null : JsonValue.Create(fraction.Value);

        default:

          // Everything else is sent as text formatted with the invariant culture.
          return JsonValue.Create(DataBasicUtility.ConvertToString(owner, executionOptions, value, CultureInfo.InvariantCulture));
      }
    }

    /// <summary>Sets a value on a dotted path, creating the objects along it and replacing a value that is not an object.</summary>
    private static void SetMember(JsonObject body, string path, JsonNode value) {
      // A path without dots has one part, so the loop below does not run and the value lands
      // directly on the body.
      string[] parts = path.Split('.');
      JsonObject current = body;

      for (int i = 0; i < parts.Length - 1; i++)
      {
        // A member that is missing or not an object is replaced by an empty object: setting
        // "tagManager.kind" on {"tagManager":"x"} gives {"tagManager":{"kind":...}}.
        if (!(current[parts[i]] is JsonObject nested))
        {
          nested = new JsonObject();
          current[parts[i]] = nested;
        }

        // Descends one level per part before the last.
        current = nested;
      }

      // The last part takes the value, replacing any earlier value of the same member.
      current[parts[^1]] = value;
    }

    /// <summary>Substitutes the escaped column values in the placeholders of a path.</summary>
    private static string FillPath(GlobalState owner, ExecutionOptions executionOptions, StatuspageTable table, string path, IReadOnlyDictionary<string, string> values) {
      // The path is rewritten one placeholder at a time, always at the first brace left.
      string result = path;

      int start;
      // Uri.EscapeDataString escapes braces as well, so a value containing "{" cannot start a new
      // placeholder, and the loop ends once every placeholder is replaced.
      while ((start = result.IndexOf('{')) >= 0)
      {
        int end = result.IndexOf('}', start);
        // The name between the braces is looked up as a column in the values, which ToTexts and
        // GetEqualityFilters both build case-insensitively.
        string column = result.Substring(start + 1, end - start - 1);

        // A placeholder without a value, or with an empty one, is refused before any request,
        // naming the column.
        if (!values.TryGetValue(column, out string text) || string.IsNullOrEmpty(text))
        {
          throw Refused(owner, executionOptions, "itgenics315", "fenladex_ics_key_missing_par2", column, table.Name);
        }

        // The value is escaped as one path segment: page_code "main" and code "g 1" turn
        // "/api/v1/tenant/pages/{page_code}/groups/{code}" into
        // "/api/v1/tenant/pages/main/groups/g%201".
        result = result.Substring(0, start) + Uri.EscapeDataString(text) + result.Substring(end + 1);
      }

      return result;
    }

    private static Dictionary<string, string> ToTexts(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<(string Column, object Value)> values) {
      // Case-insensitive like the column lookups elsewhere.
      Dictionary<string, string> result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      foreach ((string column, object value) in values)
      {
        // Each value is converted with the invariant culture; a column given twice keeps the later
        // value.
        result[column] = DataBasicUtility.ConvertToString(owner, executionOptions, value, CultureInfo.InvariantCulture);
      }
      return result;
    }

    /// <summary>
    /// A missing parameter list gives no values, which later fails the required columns and the
    /// path placeholders.
    /// </summary>
    private static IEnumerable<(string Column, object Value)> ToValues(ParameterList parameters) => parameters == null ? Enumerable.Empty<(string, object)>() : parameters.Select(p => (p.Name, (object)p.Value));

    /// <summary>
    /// The request body of one insert as JSON text.
    /// </summary>
    public static string BuildBodyText(GlobalState owner, ExecutionOptions executionOptions, string schemaName, string tableName, IEnumerable<(string Column, object Value)> values) {
      // The table must exist: the indexer throws KeyNotFoundException for an unknown schema and
      // name, which are matched case-insensitively.
      StatuspageTable table = tablesByName[schemaName + "." + tableName];

      // The same body as a real insert, with the same required column checks, but nothing is sent.
      return BuildBody(owner, executionOptions, table, values, isInsert: true).ToJsonString();
    }

    /// <summary>Sends a write request and traces a message code in the answer.</summary>
    private JsonNode SendWrite(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, StatuspageTable table, string method, string path, JsonNode body, Dictionary<string, string> headers, bool allowRetry, ObjectDefinition objectDefinition)
    {
      // Every write goes to the authority of the base URL with no public tenant prefix, and is
      // named by catalog, schema and table in the HTTP framework.
      JsonNode answer = SendJson(owner, executionOptions, sqlExecutionStep, method, Url(path, isPublic: false), body, headers, isWrite: true, allowRetry, objectDefinition, null, callSafeName: $"{CATALOG}.{table.Schema}.{table.Name}");

      // A message code in a successful answer, for instance of an action that did not change
      // anything, is traced together with its message.
      if (JsonUtility.GetPropertyText(answer, "messageCode") is string messageCode)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Draritix Statuspage answered {method} on '{table.Schema}.{table.Name}' with '{messageCode}': {JsonUtility.GetPropertyText(answer, "message")}",
          "itgenics325",
          LoggingLevel.Info
        );
      }

      return answer;
    }

    /// <summary>PUT and DELETE repeat safely; a POST repeated might place a message twice.</summary>
    private static bool IsIdempotent(string method) => method == "PUT" || method == "DELETE";

    /// <summary>One record: its body, filled path and column values, and the key of the created record read from the answer.</summary>
    private string InsertOne(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, StatuspageTable table, ObjectDefinition objectDefinition, IReadOnlyList<(string Column, object Value)> values) {
      // A table without an insert route is refused before any value is looked at.
      StatuspageWriteRoute route = table.Insert ?? throw Refused(owner, executionOptions, "itgenics316", "fenladex_ics_write_not_supported_par2", "insert", table.Name);

      // Validates the values and the required columns before the path is filled.
      JsonObject body = BuildBody(owner, executionOptions, table, values, isInsert: true);

      // The placeholders take any supplied value, writable or not, so a key such as probe_uid of
      // ProbeRunRequests fills its route.
      string path = FillPath(owner, executionOptions, table, route.Path, ToTexts(owner, executionOptions, values));

      // A POST on a table of shape Value4 with an empty body is sent without a body, for instance
      // to verify a host name. Only PUT routes, such as a page group, are retried; a repeated POST
      // could create the record twice.
      JsonNode answer = SendWrite(owner, executionOptions, sqlExecutionStep, table, route.Method, path, route.Method == "POST" && table.Shape == UnitKind.Value4 && body.Count == 0 ? null : body, headers: null, allowRetry: IsIdempotent(route.Method), objectDefinition);

      // Tables with a composite key or none return no key.
      string keyColumn = table.KeyColumns.Length == 1 ? table.KeyColumns[0] : null;

      if (keyColumn == null)
      {
        // The insert has already been sent at this point; only the key is left out.
        return null;
      }

      // The key as given in the values, otherwise as answered by the server.

      string value = values.Where(v => String.Equals(v.Column, keyColumn, StringComparison.OrdinalIgnoreCase)).Select(v => DataBasicUtility.ConvertToString(owner, executionOptions, v.Value, CultureInfo.InvariantCulture)).FirstOrDefault();

      // A server-made key, such as uid of a new probe, is read from the answer by its write
      // member, otherwise by the key column name.
      return value ?? JsonUtility.GetPropertyText(answer, table.GetColumn(keyColumn)?.WriteMember ?? keyColumn);
    }

    /// <summary>One insert of the data flow; the upload table requires a bulk insert.</summary>
    protected override (ActionResultStatus, InsertResponse) InsertReturningMessage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, bool allowRetryOnConnectionLoss, ParameterList parameters, object identifiedBy, object attachTo)
    {
      (StatuspageTable table, ObjectDefinition objectDefinition) = GetWriteTable(owner, executionOptions, sqlExecutionStep, entityFields);

      // An entity outside the catalog is inserted by the base class.
      if (table == null)
      {
        return base.InsertReturningMessage(owner, executionOptions, sqlExecutionStep, entityFields, allowRetryOnConnectionLoss, parameters, identifiedBy, attachTo);
      }

      // The upload of parties is one request carrying all parties together, so a single-row insert
      // is refused and only InsertBulk may send it.
      if (IsUpload(table))
      {
        throw Refused(owner, executionOptions, "itgenics317", "fenladex_ics_upload_needs_bulk_insert");
      }

      // Each parameter is a column value, passed by name.
      string key = InsertOne(owner, executionOptions, sqlExecutionStep, table, objectDefinition, ToValues(parameters).ToList());

      // Reports one inserted row together with the key, which may be null.
      return (ActionResultStatus.Successful, new InsertResponse(key, 1, null));
    }

    /// <summary>One insert per row, or one upload of all rows for the upload table.</summary>
    public override (ActionResultStatus, InsertResponse) InsertBulk(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection fields, ResultSet inputResultSet, long? maxBatchSizeRows, string partitionCode, int maxBatchRetryCount, int retryBatchIntervalMs, long retryMaxBatchAcceptableFailedRows)
    {
      (StatuspageTable table, ObjectDefinition objectDefinition) = this.IsOpened ? GetWriteTable(owner, executionOptions, sqlExecutionStep, fields) : (null, null);

      // A closed connection or an unknown table makes the base class handle the bulk insert.
      if (table == null || objectDefinition == null)
      {
        return base.InsertBulk(owner, executionOptions, sqlExecutionStep, fields, inputResultSet, maxBatchSizeRows, partitionCode, maxBatchRetryCount, retryBatchIntervalMs, retryMaxBatchAcceptableFailedRows);
      }

      // Checked once for the whole result set, before any row is sent.
      if (!table.CanInsert)
      {
        throw Refused(owner, executionOptions, "itgenics316", "fenladex_ics_write_not_supported_par2", "insert", table.Name);
      }

      // The use of the object is validated before the first request.
      ValidateObjectUse(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject: null);

      DatabaseColumn[] columns = inputResultSet.Fields.ToArray();
      // A result set without data counts as no rows.
      var rows = (inputResultSet.Data ?? new List<ISparseArray>()) as IList<ISparseArray>;

      if (IsUpload(table))
      {
        // A batch size would split the parties over several requests, while the upload carries
        // them all at once, so any batch size is refused.
        if (maxBatchSizeRows != null)
        {
          throw Refused(owner, executionOptions, "itgenics318", "fenladex_ics_upload_without_batch_size");
        }

        // Every row becomes a list of column name and value, taken by the column positions of the
        // input set.
        long uploaded = UploadParties(
          owner,
          executionOptions,
          sqlExecutionStep,
          table,
          objectDefinition,
          rows.Select(row => columns.Select(column => (column.Name, row[column.Position])).ToList()).ToList()
        );

        // Reports the number of rows sent, not the counts that the server answered.
        return (ActionResultStatus.Successful, new InsertResponse(null, uploaded, null));
      }

      long inserted = 0;

      // One request per row, in order; an exception ends the loop and leaves the earlier rows
      // inserted.
      foreach (ISparseArray row in rows)
      {
        // Cancellation is checked before each row, so an insert already sent is never cut short
        // halfway.
        executionOptions.CancellationToken.ThrowIfCancellationRequested();

        InsertOne(owner, executionOptions, sqlExecutionStep, table, objectDefinition, columns.Select(column => (column.Name, row[column.Position])).ToList());

        inserted++;
      }

      // The count is returned only when every row succeeded.
      return (ActionResultStatus.Successful, new InsertResponse(null, inserted, null));
    }

    /// <summary>Whether a table is the upload of parties.</summary>
    private static bool IsUpload(StatuspageTable table) => table.Schema == SCHEMA_SUPERUSER && table.Name == "ReplicationParties";

    /// <summary>
    /// One upload of all parties in one request; the server decides which tenants are added, changed or absent. The request may be retried.
    /// </summary>
    internal long UploadParties(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, StatuspageTable table, ObjectDefinition objectDefinition, IReadOnlyList<List<(string Column, object Value)>> rows) {
      // An empty upload is not sent at all, so the server never receives an empty set of parties.
      if (rows.Count == 0)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "No parties to upload to Draritix Statuspage; nothing is sent, so no tenant is marked absent.",
          "itgenics326",
          LoggingLevel.Info
        );

        // Nothing was uploaded.
        return 0;
      }

      // One party object per row, in the order of the rows.
      JsonArray parties = new JsonArray();
      foreach (List<(string Column, object Value)> row in rows)
      {
        executionOptions.CancellationToken.ThrowIfCancellationRequested();

        // Each party goes through the same checks as an insert, so party_uid, code and name must
        // be present for every row.
        parties.Add(BuildBody(owner, executionOptions, table, row, isInsert: true));
      }

      // The request wraps the parties with the fixed source name.
      JsonObject body = new JsonObject
      {
        ["source"] = UPLOAD_SOURCE,
        ["parties"] = parties
      };

      // The upload table always has an insert route in CreateTables; a missing one is an internal
      // error rather than a refusal of the user.
      StatuspageWriteRoute route = table.Insert ?? throw new DraritixSystemException(owner, executionOptions, "itgenics327", "Missing route of the upload.");

      // The route is a PUT carrying the complete set, so a repeated request is allowed.
      JsonNode answer = SendWrite(owner, executionOptions, sqlExecutionStep, table, route.Method, route.Path, body, null, allowRetry: true, objectDefinition);

      // The counts are traced as the server answered them; a missing member shows as empty.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Uploaded {rows.Count:N0} parties to Draritix Statuspage: outcome '{JsonUtility.GetPropertyText(answer, "outcome")}', {JsonUtility.GetPropertyText(answer, "tenantsAdded")} added, {JsonUtility.GetPropertyText(answer, "tenantsChanged")} changed, {JsonUtility.GetPropertyText(answer, "partiesAbsent")} absent.",
        "itgenics321",
        LoggingLevel.Info,
        quantity: rows.Count
      );

      // The number of rows sent, which InsertBulk reports.
      return rows.Count;
    }

    /// <summary>Updates and deletes take simple filters.</summary>
    public override bool SupportsSimpleFilterUpdate => true;

    public override bool SupportsSimpleFilterDelete => true;

    /// <summary>Equality filters of literals on columns, one per column; null when any filter is of another kind.</summary>
    private static Dictionary<string, string> GetEqualityFilters(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject) {
      // Only a query made entirely of AND conditions qualifies; no query, no filter or any OR
      // gives null.
      if (queryObject == null || !queryObject.HasAnyFilter || !queryObject.AreAllFiltersAnd)
      {
        return null;
      }

      Dictionary<string, string> result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

      // Every filter must compare one column with a literal using equals; a range, an inequality
      // or a comparison with another column gives null for the whole query.
      foreach (SimpleFilter filter in queryObject.GetAllFilters())
      {
        if (filter.CompareOperator != CompareOperator.Equals || filter.Field == null || filter.Value is DatabaseColumn)
        {
          return null;
        }

        // "code = 'api' and version = 3" gives {code: "api", version: "3"}; a column named twice
        // keeps the later value.
        result[filter.Field.Name] = DataBasicUtility.ConvertToString(owner, executionOptions, filter.Value, CultureInfo.InvariantCulture);
      }

      // Keys ignore case, so FillPath finds {code} whatever the case of the column in the
      // statement.
      return result;
    }

    /// <summary>
    /// A where clause of equality filters on all key columns, and optionally on the version, is taken as a lookup by primary key.
    /// </summary>
    protected override bool TryGetPrimaryKeyFiltersFromQueryObject(GlobalState owner, ExecutionOptions executionOptions, QueryObject whereQueryObject, ObjectDefinition objectDefinition, EntityFieldCollection entityFields, string requestedObjectDefinitionFQN, string[] partitions, out Dictionary<string, List<QueryObject>> pkQueryObjects, SqlExecutionStep sqlExecutionStep)
    {
      // A table outside the catalog goes to the base class.
      StatuspageTable table = GetTable(objectDefinition);
      // Null when the where clause holds anything other than ANDed equality filters.
      Dictionary<string, string> filters = GetEqualityFilters(owner, executionOptions, whereQueryObject);

      // Every key column needs a non-empty value and no other column may be filtered except
      // version: "code = 'api' and version = 4" on Tenant.Components qualifies, while "code =
      // 'api' and name = 'x'" does not. At least one partition must be passed.
      if (table != null && whereQueryObject != null && partitions.Length > 0 && table.KeyColumns.Length > 0 && filters != null && table.KeyColumns.All(k => filters.TryGetValue(k, out string value) && !string.IsNullOrEmpty(value)) && filters.Keys.All(k => Array.Exists(table.KeyColumns, c => String.Equals(c, k, StringComparison.OrdinalIgnoreCase)) || string.Equals(k, COLUMN_VERSION, StringComparison.OrdinalIgnoreCase)))
      {
        // The whole where clause becomes the lookup of the first partition.
        pkQueryObjects = new Dictionary<string, List<QueryObject>>(1) { [partitions[0]] = new List<QueryObject> { whereQueryObject } };
        // A qualifying lookup is a point query by key rather than a scan of the list.
        return true;
      }

      // Other clauses, and tables without keys, use the base logic.
      return base.TryGetPrimaryKeyFiltersFromQueryObject(owner, executionOptions, whereQueryObject, objectDefinition, entityFields, requestedObjectDefinitionFQN, partitions, out pkQueryObjects, sqlExecutionStep);
    }

    /// <summary>The current record of a key, for a change that carries the version of the record or merges its columns.</summary>
    private JsonNode ReadCurrent(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, StatuspageTable table, IReadOnlyDictionary<string, string> key, ObjectDefinition objectDefinition) {
      // Tenant.IncidentUpdates is the only table with a version path: an update is found through
      // its incident.
      if (table.VersionPath != null)
      {
        // Reads the parent record, such as the incident of an update, with its key values filled
        // into the path.
        JsonNode parent = SendJson(owner, executionOptions, sqlExecutionStep, "GET", Url(FillPath(owner, executionOptions, table, table.VersionPath, key), isPublic: false), body: null, headers: null, isWrite: false, allowRetry: true, objectDefinition, null);

        // The last name of ArrayProperty, "updates" for "value/updates", is the member of the
        // parent that holds the records.
        string member = (table.ArrayProperty ?? string.Empty).Split('/').Last();

        // A missing member or one that is not an array gives null, which the caller refuses as a
        // row not found.
        return FindByKey(table, parent?[member] as JsonArray, key);
      }

      // A table with an item path reads its single record directly.
      if (table.ItemPath != null)
      {
        return SendJson(owner, executionOptions, sqlExecutionStep, "GET", Url(FillPath(owner, executionOptions, table, table.ItemPath, key), isPublic: false), body: null, headers: null, isWrite: false, allowRetry: true, objectDefinition, null);
      }

      // Otherwise the whole list is read, with no query options, and searched.
      JsonNode listing = SendJson(owner, executionOptions, sqlExecutionStep, "GET", Url(table.Path ?? string.Empty, isPublic: false), body: null, headers: null, isWrite: false, allowRetry: true, objectDefinition, null);

      // The list may be a bare array or the "value" member of an object.
      return FindByKey(table, listing as JsonArray ?? listing?["value"] as JsonArray, key);
    }

    /// <summary>
    /// Key columns with a caret member are skipped, so an incident update is matched by uid alone.
    /// The comparison ignores case and is done on text; a key without a value compares with null.
    /// </summary>
    private static JsonNode FindByKey(StatuspageTable table, JsonArray rows, IReadOnlyDictionary<string, string> key) => rows?.FirstOrDefault(row => table.KeyColumns.Select(table.GetColumn).Where(c => c != null && c.Json != null && !c.Json.StartsWith("^", StringComparison.Ordinal)).All(c => String.Equals(JsonUtility.GetScalarText(JsonUtility.SelectByPath(row, c.Json)), key.TryGetValue(c.Name, out string value) ? value : null, StringComparison.OrdinalIgnoreCase)));

    /// <summary>
    /// One update: PUT and PATCH change fields by their paths; a route that merges the current record takes the columns not written from it,
    /// and a route with If-Match sends the version of the record.
    /// </summary>
    protected override (ActionResultStatus, long) UpdateReturningMessage(GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, SqlExecutionStep sqlExecutionStep, string partition)
    {
      (StatuspageTable table, ObjectDefinition objectDefinition) = GetWriteTable(owner, executionOptions, sqlExecutionStep, entityFields);

      // An entity outside the catalog is updated by the base class.
      if (table == null)
      {
        return base.UpdateReturningMessage(owner, executionOptions, entityFields, queryObject, parameters, sqlExecutionStep, partition);
      }

      // A table without an update route is refused before any request.
      StatuspageWriteRoute route = table.Update ?? throw Refused(owner, executionOptions, "itgenics316", "fenladex_ics_write_not_supported_par2", "update", table.Name);

      // Updates need the key as equality filters; a where clause of any other kind ends here.
      Dictionary<string, string> key = GetEqualityFilters(owner, executionOptions, queryObject) ?? throw new DraritixSystemException(owner, executionOptions, "itgenics315", "No key of '" + table.Name + "' in the where clause.");

      // The set values of the statement, by column name.
      List<(string Column, object Value)> values = ToValues(parameters).ToList();
      // Built without the required column checks, since an update may change a single column.
      JsonObject body = BuildBody(owner, executionOptions, table, values, isInsert: false);

      JsonNode current = null;
      // The current record is read for a merging route, or for If-Match when the where clause
      // gives no version: "code = 'api' and version = 4" sends no read, "code = 'api'" does.
      if (route.MergeCurrent || route.IfMatch && (!key.TryGetValue(COLUMN_VERSION, out string versionCondition) || string.IsNullOrEmpty(versionCondition)))
      {
        // The current record is read when its columns are merged or when the where clause names no version.
        current = ReadCurrent(owner, executionOptions, sqlExecutionStep, table, key, objectDefinition) ?? throw Refused(owner, executionOptions, "itgenics320", "fenladex_ics_row_not_found_par1", table.Name);
      }

      // Columns not written keep their current value.

      if (route.MergeCurrent && current != null)
      {
        // Only writable columns that are neither path only nor write only are merged, each by its
        // write member.
        foreach (StatuspageColumn column in table.Columns.Where(c => c.Writable && !c.PathOnly && !c.WriteOnly && c.WriteMember != null))
        {
          // A column set by the statement keeps the new value.
          if (!values.Any(v => String.Equals(v.Column, column.Name, StringComparison.OrdinalIgnoreCase)))
          {
            // The value is cloned because a JSON node can belong to only one parent; for a tag
            // where only colour is set, icon and note are taken over from the current record.
            SetMember(body, column.WriteMember, JsonUtility.SelectByPath(current, column.WriteMember)?.DeepClone());
          }
        }
      }

      // Stays null for a route without If-Match.
      Dictionary<string, string> headers = null;
      if (route.IfMatch)
      {
        // The version of the where clause, otherwise the current version, is sent as If-Match.

        string version = key.TryGetValue(COLUMN_VERSION, out string condition) && !string.IsNullOrEmpty(condition) ? condition : JsonUtility.GetPropertyText(current, COLUMN_VERSION);
        // Without a version in the clause or in the current record the change cannot be guarded,
        // so it is refused.
        if (string.IsNullOrEmpty(version))
        {
          throw Refused(owner, executionOptions, "itgenics323", "fenladex_ics_version_unknown_par1", table.Name);
        }

        // The version goes out as a quoted entity tag: version 4 becomes "\"4\"".
        headers = new Dictionary<string, string> { ["If-Match"] = "\"" + version + "\"" };
      }

      // A copy of the key values from which FillPath takes what its placeholders name; version has
      // no placeholder and is not used there.
      Dictionary<string, string> query = new Dictionary<string, string>(key, StringComparer.OrdinalIgnoreCase);

      // Missing key values for the placeholders are refused here, before anything is sent.
      string path = FillPath(owner, executionOptions, table, route.Path, query);

      // Retried only when the method is idempotent and unguarded: a repeated conditional write
      // would carry a version that the first attempt may already have raised.
      SendWrite(owner, executionOptions, sqlExecutionStep, table, route.Method, path, body, headers, allowRetry: IsIdempotent(route.Method) && !route.IfMatch, objectDefinition);

      // Always reports one changed row, the single record the key names.
      return (ActionResultStatus.Successful, 1);
    }

    /// <summary>A deletion by the path of its record.</summary>
    protected override (ActionResultStatus, long) DeleteReturningMessage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, bool allowRetryOnConnectionLoss, string partitionCode)
    {
      (StatuspageTable table, ObjectDefinition objectDefinition) = GetWriteTable(owner, executionOptions, sqlExecutionStep, entityFields);

      // An entity outside the catalog is deleted by the base class.
      if (table == null)
      {
        return base.DeleteReturningMessage(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, allowRetryOnConnectionLoss, partitionCode);
      }

      // A table without a delete route is refused before any request.
      StatuspageWriteRoute route = table.Delete ?? throw Refused(owner, executionOptions, "itgenics316", "fenladex_ics_write_not_supported_par2", "delete", table.Name);

      // Deletes need the key as equality filters too; any other where clause ends here.
      Dictionary<string, string> key = GetEqualityFilters(owner, executionOptions, queryObject) ?? throw new DraritixSystemException(owner, executionOptions, "itgenics315", "No key of '" + table.Name + "' in the where clause.");

      // DELETE carries no body and no If-Match and is always retried, since deleting the same path
      // twice reaches the same end.
      SendWrite(owner, executionOptions, sqlExecutionStep, table, route.Method, FillPath(owner, executionOptions, table, route.Path, key), null, null, allowRetry: true, objectDefinition);

      // Always reports one deleted row.
      return (ActionResultStatus.Successful, 1);
    }

    #endregion

    /// <summary>
    /// JSON member per column name of the lists that take the query options.
    /// </summary>
    private static readonly Lazy<Dictionary<string, string>> apiMemberByColumn = new Lazy<Dictionary<string, string>>(BuildApiMembers);

    /// <summary>
    /// Foreign keys: the referencing table and columns, and the referenced table and columns.
    /// </summary>
    private static readonly (string, string, string[], string, string, string[])[] FOREIGN_KEYS = new[] {
      ("Public", "IncidentUpdates", new[] { "incident_id" }, "Public", "Incidents", new[] { "id" }),
      ("Tenant", "ComponentStates", new[] { "code" }, "Tenant", "Components", new[] { "code" }),
      ("Tenant", "ComponentStateChanges", new[] { "component_code" }, "Tenant", "Components", new[] { "code" }),
      ("Tenant", "PageGroups", new[] { "page_code" }, "Tenant", "Pages", new[] { "code" }),
      ("Tenant", "Probes", new[] { "component" }, "Tenant", "Components", new[] { "code" }),
      ("Tenant", "ProbeResults", new[] { "probe_uid" }, "Tenant", "Probes", new[] { "uid" }),
      ("Tenant", "ProbeRunRequests", new[] { "probe_uid" }, "Tenant", "Probes", new[] { "uid" }),
      ("Tenant", "IncidentUpdates", new[] { "public_id" }, "Tenant", "Incidents", new[] { "public_id" }),
      ("Tenant", "IncidentUpdateRevisions", new[] { "update_uid" }, "Tenant", "IncidentUpdates", new[] { "uid" }),
      ("Tenant", "MaintenanceUpdates", new[] { "public_id" }, "Tenant", "Maintenances", new[] { "public_id" }),
      ("Tenant", "IntegrationSecretRotations", new[] { "code" }, "Tenant", "Integrations", new[] { "code" }),
      ("Tenant", "HostNames", new[] { "page" }, "Tenant", "Pages", new[] { "code" }),
      ("Tenant", "HostNameVerifications", new[] { "host_name" }, "Tenant", "HostNames", new[] { "host_name" }),
      ("Superuser", "TenantSuspensions", new[] { "code" }, "Superuser", "Tenants", new[] { "code" }),
      ("Superuser", "TenantResumptions", new[] { "code" }, "Superuser", "Tenants", new[] { "code" }),
      ("Superuser", "TenantDeletions", new[] { "code" }, "Superuser", "Tenants", new[] { "code" }),
      ("Superuser", "AuditEvents", new[] { "tenant" }, "Superuser", "Tenants", new[] { "code" }),
      ("Superuser", "HostNames", new[] { "tenant" }, "Superuser", "Tenants", new[] { "code" }),
      ("Superuser", "HostNameRenewals", new[] { "host_name" }, "Superuser", "HostNames", new[] { "host_name" })
    };

    /// <summary>
    /// Words of the platform for a model of data retrieval: each status server belongs to one tenant, which owns its pages, components, probes,
    /// incidents and subscribers.
    /// </summary>
    private static readonly ProviderGlossary glossary = new ProviderGlossary(new[] {
      new ProviderGlossaryTerm("Tenant", "An organisation that runs its status pages on the status server, with its own components, pages, probes, incidents and subscribers.", "Everything on the status server belongs to exactly one tenant, and a tenant never sees the data of another. Tenants are taken over from the organisations known to Draritix Cloud, with their name, address and registration numbers. A tenant is active or suspended, has a language and a time zone, which decides where a day starts for the daily uptime figures, and a limit on the number of probe polls per hour that its probes share. A token of the tenant API belongs to one tenant, so a connection with such a token reads that tenant only. The superuser API lists all tenants with their counts of components, pages and subscribers, and can suspend, resume, export or delete one (tables Tenant.CurrentTenant and Superuser.Tenants)."),
      new ProviderGlossaryTerm("Status Page", "A web page that shows the state of a chosen set of components, arranged in groups, under the house style of the tenant.", "A tenant can have several pages, for instance one for customers and one for its own staff. A page is public, readable by anyone, or internal, readable only by operators who sign in. It has a title, a logo, a favicon, links in its header and colours for light and dark mode, and can switch on live updates in the browser and a view for a wall screen. The content of a page is an ordered list of groups, each showing components, and the same component can appear on several pages. Visitors reach a page through one or more host names (tables Tenant.Pages and Public.Status)."),
      new ProviderGlossaryTerm("Host Name", "A web address that serves exactly one status page: a sub domain of the status service or a name of the tenant pointing to it.", "The status server answers only the host names it knows, and each of them leads to one page. A tenant can use a sub domain of status.example, or a name of its own, such as status.example.com, set up in DNS as an alias of statuspage.example. A name of its own is checked in DNS before it is used, after which the server obtains a certificate for it; the moments of the checks and the expiry of the certificate are kept with the name. While the check has not succeeded, the host name carries the instructions for setting up DNS (tables Tenant.HostNames and Tenant.HostNameVerifications)."),
      new ProviderGlossaryTerm("Component", "One service, system or part of one whose state is shown, such as a website, an API or a database; the unit everything else reports on.", "Components are kept in one list per tenant and identified by a code. A component has a name, a description, an optional link and icon, tags, and switches that decide whether its uptime bars, uptime percentage, metrics and history are shown, whether it is internal, and whether it counts in the overall state. The groups on pages decide where it appears. Its current state is set by a probe, an operator, an integration, an upstream status page or a maintenance, and every change of that state is kept. On the Atlassian-compatible public API a group appears as a component that contains other components (tables Tenant.Components and Public.Components)."),
      new ProviderGlossaryTerm("Component State", "The condition of a component at a moment: operational, degraded, partial outage, major outage or under maintenance.", "The status server knows five states, with the codes operational, degraded, partial_outage, major_outage and maintenance; the Atlassian-compatible API calls two of them degraded_performance and under_maintenance. When states are combined, maintenance counts as worse than operational but better than any fault, so planned work does not look like an outage. The state records its source, being a probe, an operator, an integration, an upstream status page or a maintenance, and since when it holds. An operator can set a state and hold it, after which automation leaves the component alone until the hold ends (table Tenant.ComponentStates)."),
      new ProviderGlossaryTerm("State Change", "A record of one change of a component's state: when it happened, what caused it and, for a probe, what the probe received.", "Every move from one state to another is kept, with its source and, when an incident caused it, that incident. For a change made by a probe the record also keeps the status code and the start of the answer that caused the change, and of the latest answer while the state holds, together with the number of probe runs so far, so an operator can see why a component went down. These answers may contain internal data of the system checked, and are therefore shown to operators of the tenant only, never on a public page or in a notification. The history is read per component (table Tenant.ComponentStateChanges)."),
      new ProviderGlossaryTerm("Group", "A titled block on a status page that lists components in a fixed order and can show one combined state for them.", "Groups give a page its structure. A group has a code within its page, a title, a description and a position, and holds an ordered list of components; it can also carry tags. It can be shown collapsed, and can show its own state, which is the worst state among its components that count. Switches on the group turn off uptime bars, percentages, metrics or history for all its components at once, and decide whether the group counts in the overall state of the page. Readers can subscribe to a group as a whole (table Tenant.PageGroups)."),
      new ProviderGlossaryTerm("Overall State", "The single state that sums up a status page: the worst state among the groups and components that count in it.", "The first thing a visitor sees is one line telling whether all is well. The status server derives it from the groups whose switch to count in the overall state is on, each with the state of its components that count, and takes the worst. The Atlassian-compatible API gives it as an indicator, none, minor, major or critical, with a description; the native API gives the state itself with a sequence number that grows with every published change, so a reader can tell whether it has the latest version (tables Public.Status, Public.State and Public.Widget)."),
      new ProviderGlossaryTerm("Uptime", "The availability of a component over the last 30, 90 and 365 days, with a bar per day showing the worst state of that day.", "A daily job condenses the state changes of every component per day, in the time zone of the tenant, into the worst state of the day and the minutes spent degraded, in partial or major outage and in maintenance. The uptime percentages over 30, 90 and 365 days and the bars on the page are computed from these days. Whether bars and percentages are shown is a switch on the component and on its group (table Public.ComponentByCode)."),
      new ProviderGlossaryTerm("Tag", "A label with a colour and an icon, attached to components and groups, by which readers choose what to follow.", "Tags cut across pages and groups: a tag such as a product line or a region can be attached to components in different groups. Each tag has a code, a name, a colour and an icon from the list the status server provides, and the status server counts how many components, groups and subscribers use it. A subscriber can follow a tag instead of naming components or groups one by one (table Tenant.Tags)."),
      new ProviderGlossaryTerm("Probe", "An automatic check that tests a component at a fixed interval and sets its state when the check keeps failing.", "A probe belongs to one component and has a kind: an HTTP request with an expected answer and optionally a minimum remaining validity of the certificate, a TCP connection, a ping, a DNS lookup, a check of a TLS certificate, a read-only query against SQL Server, a push probe that fails when the system checked stops reporting in, or the reading of another status page. It runs every so many seconds with a time-out from one or more locations. Only after a set number of failures in a row does it give the component the state chosen for failure, optionally opening an incident that is closed again on recovery. Every run counts against the polls per hour of the tenant. A probe leaves its component alone while an operator holds the state or a maintenance mutes it, and can be run once on request (tables Tenant.Probes and Tenant.ProbeRunRequests)."),
      new ProviderGlossaryTerm("Upstream Status Page", "The status page of a supplier, read by a probe so that its state carries over to a component of the tenant.", "Many services depend on a cloud platform or another supplier with a status page of its own. A probe of the kind status_page reads such a page in the format of Atlassian Statuspage, Crisp, Freshstatus or a custom format described in its settings, takes the state of the component of that page named in the probe and maps it onto the five states. The component of the tenant then shows upstream as the source of its state (columns status_page_type and status_page_component of Tenant.Probes)."),
      new ProviderGlossaryTerm("Probe Location", "A place from which the status server runs probes; each probe names the locations it runs from.", "Locations are reference data of the status server, each with a code, a name and a country, and can be enabled or disabled by a superuser. At every location a probe worker picks up the probes that are due there, so two workers never run the same probe at once. Results are kept per probe, location and hour. Superusers see per worker its version, its throughput, the number of runs waiting and the moment of its latest heartbeat (tables Superuser.Locations and Superuser.ProbeWorkers)."),
      new ProviderGlossaryTerm("Probe Result", "The hourly summary of a probe: how many runs passed and failed, and the median and 95th percentile response time.", "The status server does not keep every single run. It keeps one row per probe, location and hour with the counts of passed and failed runs and the response times at the 50th and 95th percentile, and removes these rows after 30 days. Availability over longer periods comes from the daily condensation of the component states instead (table Tenant.ProbeResults)."),
      new ProviderGlossaryTerm("Incident", "An unplanned disruption of one or more components, followed from investigation to resolution through dated updates.", "An incident has a public id, a title, an impact and a phase, and lists the affected components with the state it gives each of them while it lasts. The impact is none, minor, major or critical; the phases are investigating, identified, monitoring and resolved. Its start may be set in the past, and it gets an end once resolved. An operator opens one by hand, optionally from a prepared template, and a probe can open one by itself, in which case the incident is marked automatic. Every piece of news for readers is an update. Open incidents are also listed on their own on the public API, and resolved ones stay in the history (tables Tenant.Incidents, Tenant.IncidentTemplates, Public.Incidents and Public.UnresolvedIncidents)."),
      new ProviderGlossaryTerm("Incident Update", "A dated message on an incident that tells readers what is known, usually together with a change of phase.", "Updates form the timeline of an incident. Each has a phase, a text, a moment of publication and a version, and may change the states of the affected components. An update can carry a note for operators which is never published, sent or pushed. A published update can be corrected afterwards; the earlier texts are kept as revisions with who changed them and when, so a correction stays traceable (tables Tenant.IncidentUpdates, Tenant.IncidentUpdateRevisions and Public.IncidentUpdates)."),
      new ProviderGlossaryTerm("Postmortem", "A report written after an incident and kept with it, which readers see only once an operator publishes it.", "The postmortem is a text in Markdown stored with the incident. It can be written and revised while it is unpublished; when an operator chooses to publish it, it is shown with the incident and the moment of publication is kept (columns postmortem and postmortem_published_at of Tenant.Incidents)."),
      new ProviderGlossaryTerm("Maintenance", "Planned work on components in a time window announced in advance, from scheduled through in progress and verifying to completed.", "A maintenance has a title, a text, the start and end of its window and the components it concerns. Its phases are scheduled, in_progress, verifying and completed. It can start and complete by itself at the edges of its window, can mute the probes of its components so the planned work does not set them down, and can repeat by a recurrence rule in the iCalendar format, such as monthly on the first Sunday. Subscribers who follow maintenance receive reminders a chosen number of minutes before the start, and updates can be added while the work runs (tables Tenant.Maintenances, Tenant.MaintenanceUpdates, Public.ScheduledMaintenances, Public.UpcomingMaintenances and Public.ActiveMaintenances)."),
      new ProviderGlossaryTerm("Integration", "An inbound connection through which a monitoring tool sends alerts that the status server maps to the state of a component.", "An integration is identified by a key id and protected by a shared secret, optionally also by an HMAC-SHA256 signature of the message body. Alerts in the format of Grafana, Elastic or a generic format are translated by the mapping of the integration, from the name of the alert to a component and a state; when the alert is resolved, the component becomes operational again. The secret can be replaced while the previous one stays valid for a chosen number of hours, at most a week, so the sending side can switch over without a gap (tables Tenant.Integrations and Tenant.IntegrationSecretRotations)."),
      new ProviderGlossaryTerm("Subscriber", "A reader who receives notifications of incidents and maintenance by e-mail or webhook, for everything or a chosen part.", "A subscriber is either an e-mail address, confirmed through a double opt-in, or a web address that receives each event as a webhook call signed with a secret of its own. A subscription covers all components, or chosen components, groups or tags, and includes maintenance and its reminders or not. Deliveries are retried; a webhook that fails ten times in a row is quarantined until it is released. Subscribers are personal data of the tenant (tables Tenant.Subscribers and Superuser.Deliveries)."),
      new ProviderGlossaryTerm("Operator", "A person allowed to manage the pages, components, incidents and maintenance of a tenant, signing in with an Draritix Cloud account.", "Operators are registered per tenant by the identity of their Draritix Cloud account, with a display name and an e-mail address, and the status server keeps when each first and last signed in and how often. Only operators can read internal pages and the answers of probes kept with state changes (tables Tenant.Operators and Tenant.Me)."),
      new ProviderGlossaryTerm("Token Scope", "The reach of an API token of the status server: read or write for one tenant, or superuser for the whole server.", "The public API needs no token at all. A token of scope read or write belongs to one tenant and opens the tenant API of that tenant, either for reading only or for changes too. A token of scope superuser opens the superuser API for all tenants, only from allowed addresses, and can work in the tenant API of one tenant named per request. Tokens themselves are not visible through any API. The driver registers the schemas Public, Tenant and Superuser according to what the token reaches."),
      new ProviderGlossaryTerm("Event", "One published change, numbered in sequence per tenant; the source of live page updates and of notifications.", "Every change that readers may see, such as a new incident update or a change of state, is published as an event with a sequence number, a kind, the record it concerns and a payload. Pages with live updates receive events as they happen, notifications to subscribers are made from them, and a client that missed some can ask for everything after the last sequence number it saw. Events are kept for 30 days (table Tenant.Events)."),
      new ProviderGlossaryTerm("Audit Event", "A record of an action by a user or token and whether it succeeded, such as a sign-in, a change, an export or a refusal.", "On top of the fields on each record that tell who created and last changed it, the status server writes an audit event for every action: who acted, what was done, on which record, the outcome and a message. Views of public pages are not audited. Audit events are kept for 24 months. A tenant reads its own audit events; a superuser reads those of all tenants, among them the uploads of tenants from Draritix Cloud (tables Tenant.AuditEvents, Superuser.AuditEvents and Superuser.ReplicationRuns)."),
      new ProviderGlossaryTerm("Atlassian-Compatible API", "The public API in the JSON format of Atlassian Statuspage, offered by this server and by status pages of many other suppliers.", "Many status page services, Atlassian Statuspage foremost, publish their state in the same JSON format below /api/v2: a summary, components, incidents with their updates and scheduled maintenance. The status server offers this format next to its own native API, so tools made for such pages can read it unchanged. Because the format is shared, the tables of the schema Public can also read the status page of another supplier that follows it, without a token (tables such as Public.Components, Public.Incidents and Public.ScheduledMaintenances).")
    });

    /// <summary>
    /// All tables of the provider.
    /// </summary>
    private static readonly StatuspageTable[] tables = CreateTables();

    /// <summary>
    /// The tables by schema and name.
    /// </summary>
    private static readonly Dictionary<string, StatuspageTable> tablesByName = tables.ToDictionary(t => t.Schema + "." + t.Name, StringComparer.OrdinalIgnoreCase);
  }
}
