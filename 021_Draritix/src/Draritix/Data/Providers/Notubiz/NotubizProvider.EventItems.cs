/*
 * Turns Notubiz responses into flat streams of JSON row objects. Each method is a lazy iterator,
 * so nothing is fetched until a caller enumerates it. Outer loops walk events, organisation
 * matches, items or modules, and inner calls expand each one into zero or more rows that are
 * yielded one at a time.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

using Draritix.Data.Providers.OData;

using Discretion;

namespace Draritix.Data.Providers.Notubiz;

/// <summary>
/// Notubiz local government meeting information provider.
/// </summary>
#pragma warning disable VSTHRD110
#pragma warning disable VSTHRD200
public partial class NotubizProvider : JsonProviderFromHttpBase, 
    IFileManagementProvider
{

    /// <summary>
    /// Retrieves events.
    /// </summary>
    /// <param name="p_parent_context">Context of the connection.</param>
    private IEnumerable<JsonObject> ListEventItems(ParameterReader p_parent_context)
                    {
        // Parsed once per enumeration, before any event is read, and handed unchanged (possibly
        // null) to every event's rows.
        long? v_organisationid = ParsePartitionId(p_parent_context);

        // Each event id read from the context under "event_id" triggers its own media lookup, so
        // rows come out grouped by event in id order.
        foreach (long v_eventid in EnumerateMeetingIds(p_parent_context, "event_id"))
        {
            IEnumerable<JsonObject> v_js_edcs = ListItemsForEvent(p_parent_context, v_eventid, v_organisationid);

            foreach (JsonObject v_js_edc in v_js_edcs)
            {
                yield return v_js_edc;
            }
        }
    }

    /// <summary>
    /// Retrieves an event.
    /// </summary>
    private IEnumerable<JsonObject> ListItemsForEvent(ParameterReader p_parent_context, long p_event_id, long? p_organisation_id)
                    {
        IEnumerable<JsonNode?> v_js_es = GetEventMedia(p_parent_context, p_event_id);

        foreach (JsonNode v_js_e in v_js_es)
        {
            // Each media node yields exactly one row, given this event's id and the caller's
            // organisation id.
            yield return ToMediaRow(
                    v_js_e!,
                    p_event_id,
                    p_organisation_id);
        }
    }

    /// <summary>
    /// Retrieves meetings.
    /// </summary>
    /// <param name="p_parent_context">Context of the connection.</param>
    private IEnumerable<JsonObject> ListMeetingDetails(ParameterReader p_parent_context)
                    {
        // Matches are looked up by "id" when the context is ColumnKind2.Value22, and by
        // "meeting_id" for any other kind.
        IEnumerable<JsonNode?> v_js_os = EnumerateOrganisationMatches(
            p_parent_context,
            p_parent_context.Context != ColumnKind2.Value22 ? "meeting_id" : "id");
        foreach (JsonNode v_js_o in v_js_os)
        {
            // One match may expand to several records, and all of them are yielded before the next
            // match is read.
            IEnumerable<JsonObject> v_js_ms = GetMeetingRecords(p_parent_context.Context, v_js_o);

            foreach (JsonObject v_js_m in v_js_ms)
            {
                yield return v_js_m;
            }
        }
    }

    /// <summary>
    /// Retrieves module item records.
    /// </summary>
    /// <param name="p_parent_context">Context of the connection.</param>
    private IEnumerable<JsonObject> ListAllRecords(ParameterReader p_parent_context)
                    {
        IEnumerable<JsonNode?> v_js_is = EnumerateItems(p_parent_context);

        foreach (JsonNode v_js_i in v_js_is)
        {
            // Each item expands into its module records for the current context kind.
            IEnumerable<JsonObject> v_js_rs = GetModuleItemRecords(p_parent_context.Context, v_js_i);

            foreach (JsonObject v_js_r in v_js_rs)
            {
                yield return v_js_r;
            }
        }
    }

    /// <summary>
    /// Retrieves organisation summaries.
    /// </summary>
    /// <param name="p_parent_context">Context of the connection.</param>
    private IEnumerable<JsonObject> ListOrganisationSummaries(ParameterReader p_parent_context)
                    {
        long? v_organisationid = ParsePartitionId(p_parent_context);

        IEnumerable<JsonNode?> v_js_os = GetModules(p_parent_context);

        foreach (JsonNode v_js_o in v_js_os)
        {
            // One summary row per module node. The organisation_id is the same parsed partition id
            // for every row in one enumeration.
            yield return new JsonObject()
                   {
                       ["organisation_id"] = v_organisationid,
                       ["id"] = NotubizJson.GetLong(v_js_o!, "id"),
                       ["name"] = NotubizJson.GetString(v_js_o!, "name"),
                       ["custom_name"] = NotubizJson.GetString(v_js_o!, "custom_name")
                   };
        }
    }
}
