/*
 * Extends the Freshservice provider's column metadata with flattened ticket statistics. A private
 * helper looks up one object's definition and checks two conditions. If that object is the
 * incremental tickets endpoint, or it selects from a service URL containing "stats", the helper
 * registers fifteen columns through AddField. Each column name is "stats_" plus a property name,
 * and it is paired with a JSON property name in which a dot replaces that underscore. Objects that
 * meet neither condition get no extra columns.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Freshservice;

/// <summary>
/// Provides access to Freshservice.
/// </summary>
public partial class FreshserviceProvider : OData.JsonProviderFromHttpBase
{
  /// <summary>
  /// Takes the catalog, schema and object name of one object, plus the state, options and execution
  /// step that both the metadata lookup and AddField need. It returns nothing and acts only through
  /// AddField. Calling it twice for the same object calls AddField again with the same names, so
  /// duplicate handling rests on AddField.
  /// </summary>
  private void AddStatsFields(
  GlobalState api_globalState,
  ExecutionOptions api_executionOptions,
  SqlExecutionStep sqlExecutionStep,
  DataContainerMetadata api_dataContainerMetadata,
  string catalogName,
  string schemaName,
  string objectName) 
  {
    // The as cast yields null when the returned definition is not an ODataObjectDefinition, so the
    // condition below checks for null rather than assuming the lookup matched.
    ODataObjectDefinition api_definition =
      api_dataContainerMetadata.GetObjectDefinitionByName(
        api_globalState,
        api_executionOptions,
        sqlExecutionStep,
        catalogName,
        schemaName,
        objectName
      ) as ODataObjectDefinition;

    // Either condition is enough. A null definition or a null ServiceUrlForSelect counts as no
    // match through ?? false. Contains is a case-sensitive ordinal match, so a URL containing only
    // "Stats" would not qualify. The endpoint comparison needs no definition, so
    // TicketsIncrementalEndpoint gets the columns even when the lookup yields null.
    if ((api_definition != null && (api_definition.ServiceUrlForSelect?.Contains("stats") ?? false)) || objectName == TicketsIncrementalEndpoint) {

      // Every call below passes the same lookup arguments, true, and null for betweenTypeCode,
      // size and padding. Only the column name, type name and JSON property name change. For
      // example, column stats_opened_at is paired with stats.opened_at and typed datetime.
      AddField(
        api_globalState,
        api_executionOptions,
        sqlExecutionStep,
        api_dataContainerMetadata,
        catalogName,
        schemaName,
        objectName,
        "stats_opened_at",
        "datetime",
        true,
        betweenTypeCode: null,
        size: null,
        padding: null,
        jsonPropertyName: "stats.opened_at");

      // This is the only boolean column in the set; the others are datetime or int64.
      AddField(
        api_globalState,
        api_executionOptions,
        sqlExecutionStep,
        api_dataContainerMetadata,
        catalogName,
        schemaName,
        objectName,
        "stats_group_escalated",
        "boolean",
        true,
        betweenTypeCode: null,
        size: null,
        padding: null,
        jsonPropertyName: "stats.group_escalated");

      AddField(
        api_globalState,
        api_executionOptions,
        sqlExecutionStep,
        api_dataContainerMetadata,
        catalogName,
        schemaName,
        objectName,
        "stats_status_updated_at",
        "datetime",
        true,
        betweenTypeCode: null,
        size: null,
        padding: null,
        jsonPropertyName: "stats.status_updated_at");

      AddField(
        api_globalState,
        api_executionOptions,
        sqlExecutionStep,
        api_dataContainerMetadata,
        catalogName,
        schemaName,
        objectName,
        "stats_pending_since",
        "datetime",
        true,
        betweenTypeCode: null,
        size: null,
        padding: null,
        jsonPropertyName: "stats.pending_since");

      AddField(
        api_globalState,
        api_executionOptions,
        sqlExecutionStep,
        api_dataContainerMetadata,
        catalogName,
        schemaName,
        objectName,
        "stats_resolved_at",
        "datetime",
        true,
        betweenTypeCode: null,
        size: null,
        padding: null,
        jsonPropertyName: "stats.resolved_at");

      AddField(
        api_globalState,
        api_executionOptions,
        sqlExecutionStep,
        api_dataContainerMetadata,
        catalogName,
        schemaName,
        objectName,
        "stats_closed_at",
        "datetime",
        true,
        betweenTypeCode: null,
        size: null,
        padding: null,
        jsonPropertyName: "stats.closed_at");

      AddField(
        api_globalState,
        api_executionOptions,
        sqlExecutionStep,
        api_dataContainerMetadata,
        catalogName,
        schemaName,
        objectName,
        "stats_first_assigned_at",
        "datetime",
        true,
        betweenTypeCode: null,
        size: null,
        padding: null,
        jsonPropertyName: "stats.first_assigned_at");

      // stats_assigned_at is a separate column from stats_first_assigned_at above, with its own
      // JSON property name.
      AddField(
        api_globalState,
        api_executionOptions,
        sqlExecutionStep,
        api_dataContainerMetadata,
        catalogName,
        schemaName,
        objectName,
        "stats_assigned_at",
        "datetime",
        true,
        betweenTypeCode: null,
        size: null,
        padding: null,
        jsonPropertyName: "stats.assigned_at");

      AddField(
        api_globalState,
        api_executionOptions,
        sqlExecutionStep,
        api_dataContainerMetadata,
        catalogName,
        schemaName,
        objectName,
        "stats_agent_responded_at",
        "datetime",
        true,
        betweenTypeCode: null,
        size: null,
        padding: null,
        jsonPropertyName: "stats.agent_responded_at");

      AddField(
        api_globalState,
        api_executionOptions,
        sqlExecutionStep,
        api_dataContainerMetadata,
        catalogName,
        schemaName,
        objectName,
        "stats_requester_responded_at",
        "datetime",
        true,
        betweenTypeCode: null,
        size: null,
        padding: null,
        jsonPropertyName: "stats.requester_responded_at");

      // stats_first_responded_at is registered alongside stats_agent_responded_at and
      // stats_requester_responded_at as a third, separate timestamp column.
      AddField(
        api_globalState,
        api_executionOptions,
        sqlExecutionStep,
        api_dataContainerMetadata,
        catalogName,
        schemaName,
        objectName,
        "stats_first_responded_at",
        "datetime",
        true,
        betweenTypeCode: null,
        size: null,
        padding: null,
        jsonPropertyName: "stats.first_responded_at");

      // The values named in seconds are typed int64, not datetime, so they stay plain numbers.
      AddField(
        api_globalState,
        api_executionOptions,
        sqlExecutionStep,
        api_dataContainerMetadata,
        catalogName,
        schemaName,
        objectName,
        "stats_first_resp_time_in_secs",
        "int64",
        true,
        betweenTypeCode: null,
        size: null,
        padding: null,
        jsonPropertyName: "stats.first_resp_time_in_secs");

      AddField(
        api_globalState,
        api_executionOptions,
        sqlExecutionStep,
        api_dataContainerMetadata,
        catalogName,
        schemaName,
        objectName,
        "stats_resolution_time_in_secs",
        "int64",
        true,
        betweenTypeCode: null,
        size: null,
        padding: null,
        jsonPropertyName: "stats.resolution_time_in_secs");

    // The two count columns finish the set, making fifteen in all: ten datetime, one boolean and
    // four int64.
    AddField(
      api_globalState,
      api_executionOptions,
      sqlExecutionStep,
      api_dataContainerMetadata,
      catalogName,
      schemaName,
      objectName,
      "stats_inbound_count",
      "int64",
      true,
      betweenTypeCode: null,
      size: null,
      padding: null,
      jsonPropertyName: "stats.inbound_count");

    // This last call is still inside the if block, so none of the fifteen columns are added when
    // the condition fails.
    AddField(
      api_globalState,
      api_executionOptions,
      sqlExecutionStep,
      api_dataContainerMetadata,
      catalogName,
      schemaName,
      objectName,
      "stats_outbound_count",
      "int64",
      true,
      betweenTypeCode: null,
      size: null,
      padding: null,
      jsonPropertyName: "stats.outbound_count");
    }
  }
}
