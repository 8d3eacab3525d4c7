/*
 * Supplies the provider's per-endpoint throughput table and helpers that turn fetched event JSON
 * into flat rows and request windows. GetFilteredIds and WalkNestedItems lazily stream event ids
 * and nested agenda items. GetAttributeObjects expands each attribute into one object per value.
 * GetYearRanges splits the configured event date window, narrowed by optional UTC bounds, into
 * filter text pairs, one per calendar year. Every helper is an iterator, so nothing runs until a
 * caller enumerates it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Web;
using Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Rest;

namespace Draritix.Data.Providers.Notubiz;

public partial class NotubizProvider : JsonProviderFromHttpBase,
    IFileManagementProvider,
    IFileManagementWebAddressProvider
{
    /// <summary>
    /// Holds the static throughput configuration, built once when this nested class is first used.
    /// </summary>
    private static class ThroughputSettings
    {
        /// <summary>
        /// Each line of the text is one tab-separated row keyed by a dotted endpoint name, and some
        /// rows leave a middle column empty; the first constructor argument is passed separately
        /// from these rows.
        /// </summary>
        internal static readonly StaticThroughputTable Throughput = new(
            new(180, 12000, 60, null),
            "Notubiz.Directory.Organisations\t1800.0\t24000\t\t\n" +
            "Notubiz.Organisation.OrganisationDetails\t180.0\t60\t\t\n" +
            "Notubiz.Organisation.OrganisationDomains\t180.0\t120\t\t\n" +
            "Notubiz.Organisation.OrganisationFeatures\t180.0\t3600\t\t\n" +
            "Notubiz.Organisation.GremiumTypes\t180.0\t600\t\t\n" +
            "Notubiz.Organisation.Gremia\t250.0\t1800\t\t\n" +
            "Notubiz.Organisation.GremiumPermissionGroups\t250.0\t7200\t\t\n" +
            "Notubiz.Organisation.GremiumRetentionPeriods\t250.0\t1800\t\t\n" +
            "Notubiz.Settings.EventFieldDefinitions\t600.0\t12000\t\t\n" +
            "Notubiz.Settings.AgendaItemFieldDefinitions\t600.0\t12000\t\t\n" +
            "Notubiz.Settings.ResolutionFieldDefinitions\t600.0\t6000\t\t\n" +
            "Notubiz.Settings.DocumentFieldDefinitions\t600.0\t300\t\t\n" +
            "Notubiz.Settings.FolderFieldDefinitions\t600.0\t600\t\t\n" +
            "Notubiz.Settings.ModuleFieldDefinitions\t600.0\t3600\t\t\n" +
            "Notubiz.Modules.Modules\t180.0\t360\t\t\n" +
            "Notubiz.Modules.ModuleItems\t3000.0\t30000\t\t\n" +
            "Notubiz.Modules.ModuleItemValues\t3000.0\t180000\t\t\n" +
            "Notubiz.Modules.ModuleItemDocuments\t3000.0\t10000\t\t\n" +
            "Notubiz.Modules.ModuleItemById\t180.0\t\t60\t\n" +
            "Notubiz.Events.Events\t400.0\t12000\t\t\n" +
            "Notubiz.Events.EventAttributes\t400.0\t36000\t\t\n" +
            "Notubiz.Events.AssemblyMeetings\t180.0\t180\t\t\n" +
            "Notubiz.Events.Meetings\t250.0\t60\t\t\n" +
            "Notubiz.Events.AgendaItems\t250.0\t1500\t\t\n" +
            "Notubiz.Events.AgendaItemAttributes\t250.0\t3000\t\t\n" +
            "Notubiz.Events.MeetingDocuments\t250.0\t60\t\t\n" +
            "Notubiz.Events.AgendaItemDocuments\t250.0\t3000\t\t\n" +
            "Notubiz.Events.MeetingModuleItems\t250.0\t60\t\t\n" +
            "Notubiz.Events.AgendaItemModuleItems\t250.0\t600\t\t\n" +
            "Notubiz.Events.MeetingById\t250.0\t\t60\t\n" +
            "Notubiz.Events.AgendaItemsByMeetingId\t250.0\t\t1500\t\n" +
            "Notubiz.Events.AgendaItemById\t180.0\t\t60\t\n" +
            "Notubiz.Documents.DocumentById\t180.0\t\t60\t\n" +
            "Notubiz.Documents.DocumentVersionsById\t180.0\t\t120\t\n" +
            "Notubiz.Documents.DocumentConnectionsById\t180.0\t\t60\t\n" +
            "Notubiz.Documents.DocumentFileById\t600.0\t\t30\t\n" +
            "Notubiz.Media.Media\t180.0\t30\t\t\n" +
            "Notubiz.Media.MediaByEventId\t180.0\t\t60\t\n" +
            "Notubiz.Media.SubtitleCuesByEventId\t1200.0\t\t60000\t\n" +
            "Notubiz.People.Speakers\t1500.0\t60000\t\t\n" +
            "Notubiz.People.Parties\t250.0\t720\t\t\n" +
            "Notubiz.People.PartyMembers\t250.0\t3600\t\t\n" +
            "Notubiz.People.SpeakerIndexationsByEventId\t1500.0\t\t3000\t\n" +
            "Notubiz.Folders.Folders\t180.0\t600\t\t\n" +
            "Notubiz.Folders.FolderAttributes\t180.0\t6000\t\t\n");
    }

    /// <summary>
    /// Streams the ids of the events returned by GetEvents as invariant-culture strings, so id 42
    /// becomes "42" whatever the current culture is.
    /// </summary>
    private IEnumerable<string> GetFilteredIds(ParameterReader context, EventFilters filters)
    {
        foreach (JsonNode node in GetEvents(context))
        {
            long? id = NotubizJson.GetLong(node, "id");
            // Events without a numeric id cannot be referenced, so they are dropped rather than
            // yielded as empty text.
            if (!id.HasValue)
            {
                continue;
            }

            // A null Ids filter means there is no id restriction; otherwise only the listed ids
            // pass.
            if (filters.Ids != null && !filters.Ids.Contains(id.Value))
            {
                continue;
            }

            yield return id.Value.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Flattens attribute nodes into one object per value text, and copies the attribute's id,
    /// reference model and preview flag onto each object.
    /// </summary>
    private static IEnumerable<JsonObject> GetAttributeObjects(JsonNode attributes)
    {
        foreach (JsonNode attribute in NotubizJson.AsList(attributes))
        {
            // The position restarts for each attribute and is pre-incremented, so an attribute
            // with values "a" and "b" yields positions 1 and 2.
            int position = 0;

            foreach (string value in NotubizJson.ValueTexts(NotubizJson.Get(attribute, "value")))
            {
                yield return new JsonObject
                {
                    ["field_id"] = NotubizJson.GetLong(attribute, "id"),
                    ["value_position"] = ++position,
                    ["reference_model"] = NotubizJson.GetString(attribute, "reference_model"),
                    ["preview"] = NotubizJson.GetBool(attribute, "preview"),
                    ["value"] = value
                };
            }
        }
    }

    /// <summary>
    /// Walks depth-first in pre-order: each item is yielded before its "agenda_items" children, and
    /// those children get the item's id as their parent and a depth one higher.
    /// </summary>
    private static IEnumerable<(JsonNode Item, long? ParentId, int Depth)> WalkNestedItems(IEnumerable<JsonNode> items,
        long? parentId, int depth)
    {
        foreach (JsonNode item in items)
        {
            yield return (item, parentId, depth);

            // The recursion nests iterators, so a deep tree keeps one live enumerator per level.
            foreach (var child in WalkNestedItems(NotubizJson.GetList(item, "agenda_items"), NotubizJson.GetLong(item, "id"), depth + 1))
            {
                yield return child;
            }
        }
    }

    /// <summary>
    /// Returns since/until filter texts, one pair per calendar year that the effective window
    /// covers.
    /// </summary>
    internal IEnumerable<(string PeriodSince, string PeriodUntil)>
        GetYearRanges(DateTime? lowerUtc, DateTime? upperUtc)
    {
        DateTime start = EventsFromDate.Date;
        // The end is the last whole second of the final day, which makes the to-date inclusive.
        DateTime end = EffectiveEventsToDate.Date.AddDays(1).AddSeconds(-1);

        if (lowerUtc.HasValue)
        {
            DateTime lowerLocal = NotubizJson.ToLocal(lowerUtc.Value);
            // Truncates the lower bound down to a whole second so the filter still covers it
            // exactly; the bound can only narrow the configured window, never widen it.
            DateTime lowerSecond = new DateTime(lowerLocal.Ticks - lowerLocal.Ticks % TimeSpan.TicksPerSecond);
            if (lowerSecond > start)
            {
                start = lowerSecond;
            }
        }

        if (upperUtc.HasValue)
        {
            DateTime upperLocal = NotubizJson.ToLocal(upperUtc.Value);
            // Rounds the upper bound up to the next whole second unless it is already exact:
            // 10:00:00.4 becomes 10:00:01, while 10:00:00.0 stays unchanged.
            DateTime upperSecond = new DateTime(upperLocal.Ticks + (TimeSpan.TicksPerSecond - upperLocal.Ticks % TimeSpan.TicksPerSecond) % TimeSpan.TicksPerSecond);
            if (upperSecond < end)
            {
                end = upperSecond;
            }
        }

        // If the bounds leave the start after the end, the loop yields nothing. A start of
        // 2022-03-15 and an end of 2023-06-30 23:59:59 give two pairs: 2022-03-15 to 2022-12-31
        // 23:59:59, then 2023-01-01 to 2023-06-30 23:59:59.
        for (int year = start.Year; year <= end.Year && start <= end; year++)
        {
            DateTime since = year == start.Year ? start : new DateTime(year, 1, 1);
            DateTime until = year == end.Year ? end : new DateTime(year, 12, 31, 23, 59, 59);

            yield return (NotubizJson.ToLocalFilterTextFromLocal(since), NotubizJson.ToLocalFilterTextFromLocal(until));
        }
    }
}
