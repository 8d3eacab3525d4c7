/*
 * Walks Notubiz REST listings page by page and exposes them as lazy sequences of JSON nodes. Event
 * listing builds query parameters from optional filters, splits the date span with GetYearRanges
 * and pages through each span. Meeting ids come either straight from a filter or from those
 * events, with assembly events expanded into their meetings. Organisation matching then fetches
 * each meeting and drops those whose organisation id differs from ParsePartitionId's result.
 */
using Discretion;
using Draritix.Data.Providers.OData;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Draritix.Data.Providers.Notubiz;

public partial class NotubizProvider
{
    /// <summary>
    /// Nothing is requested until enumeration starts. With narrowByFilters false the date range
    /// stays default, with both ends null, and the id and archive-state filters stay null.
    /// </summary>
    internal IEnumerable<JsonNode> EnumerateEvents(ParameterReader cn, bool narrowByFilters)
    {
        {
            var beheerorganisatieId = GetOrganisationCode(cn);

            (DateTime? Van, DateTime? Tot) realizatiedatum = 
                narrowByFilters?GetDateRange(cn.State, cn.Options, cn.Query, "start_date"):default;
            
            var bouwlaagOrganisatieIds = 
                narrowByFilters?GetIdFilterValues(cn.State, cn.Options, cn.Query, "gremium_id"):null;
            
            var vergadersatus = 
                narrowByFilters?GetTextFilterValue(cn.State, cn.Options, cn.Query, "archive_state"):null;
            
            // A filter that resolved to no ids must yield nothing: going on would send no
            // gremia_ids[] parameter and return events for every gremium.
            if (bouwlaagOrganisatieIds is not null && bouwlaagOrganisatieIds.Count == 0)
            {
                yield break;
            }
            
            var datumVan = realizatiedatum.Van;
            var datumTot = realizatiedatum.Tot;
            
            foreach (var datumBereik in GetYearRanges(datumVan, datumTot))
            {
                var vanDatum = datumBereik.Item1;
                var totDatum = datumBereik.Item2;
                var paginanummer = 1;
            
                // Pages of 200 are requested from page 1 until pagination.has_more_pages is not
                // true; a missing flag also ends the span, and the next date range restarts at
                // page 1.
                while (true)
                {
                    var queryParameters = new List<(string Name, string Value)>
                    {
                        ("organisation_id", beheerorganisatieId),
                        ("date_from", vanDatum),
                        ("date_to", totDatum),
                        ("per_page", 200.ToString(CultureInfo.InvariantCulture)),
                        ("page", paginanummer.ToString(CultureInfo.InvariantCulture)),
                        ("archive_state", vergadersatus)
                    };
            
                    // Each id becomes its own repeated parameter, e.g. ids 3 and 8 add
                    // gremia_ids[]=3 and gremia_ids[]=8.
                    foreach (var bouwlaagOrganisatieId in bouwlaagOrganisatieIds ?? System.Linq.Enumerable.Empty<long>())
                    {
                        queryParameters.Add(
                            ("gremia_ids[]",
                                bouwlaagOrganisatieId.ToString(CultureInfo.InvariantCulture)));
                    }
            
                    var pad = BuildQueryUrl("/events", queryParameters.ToArray());
                    var root = TryFetchJson(cn, pad, "events");
            
                    // A failed fetch ends the whole enumeration, including any remaining date
                    // ranges, not just this page loop.
                    if (root is null)
                    {
                        yield break;
                    }
            
                    foreach (var vergadering in NotubizJson.GetList(root, "events"))
                    {
                        yield return vergadering;
                    }

                    if (NotubizJson.GetBool(NotubizJson.Get(root, "pagination"), "has_more_pages") != true)
                    {
                        break;
                    }
            
                    paginanummer++;
                }
            }
        }
    }
    
    /// <summary>
    /// Pages through the organisation's folders 200 at a time with the same has_more_pages rule,
    /// stopping entirely on the first failed fetch.
    /// </summary>
    internal IEnumerable<JsonNode> EnumerateFolderNodes(ParameterReader cn)
    {
        var organisatieId = GetOrganisationCode(cn);
        var paginanummer = 1;
        
        while (true)
        {
            var pad = BuildQueryUrl(
                $"/organisations/{organisatieId}/folders",
                ("per_page", 200.ToString(CultureInfo.InvariantCulture)),
                ("page", paginanummer.ToString(CultureInfo.InvariantCulture)));
            var root = TryFetchJson(cn, pad, "folders");

            if (root is null)
            {
                yield break;
            }

            foreach (var map in NotubizJson.GetList(root, "folders"))
            {
                yield return map;
            }

            if (NotubizJson.GetBool(NotubizJson.Get(root, "pagination"), "has_more_pages") != true)
            {
                yield break;
            }

            paginanummer++;
        }
    }
    
    /// <summary>
    /// When the meetingIdColumn filter yields a list, its distinct values are returned with no API
    /// call, and an empty list yields nothing; otherwise ids come from the unfiltered event listing
    /// and are not deduplicated.
    /// </summary>
    internal IEnumerable<long> EnumerateMeetingIds(ParameterReader cn, string? meetingIdColumn)
    {
        var ids = 
            meetingIdColumn is not null ? GetIdFilterValues(cn.State, cn.Options, cn.Query, meetingIdColumn) : null;
        
        if (ids is not null)
        {
            foreach (var id in ids.Distinct())
            {
                yield return id;
            }
            
            yield break;
        }
        
        foreach (var organisatie in EnumerateEvents(cn, false))
        {
            var organisatieId = NotubizJson.GetLong(organisatie, "id");
        
            if (organisatieId is null)
            {
                continue;
            }

            // Non-assembly events count as meetings themselves; only type exactly "assembly",
            // compared case-sensitively, is expanded, and meetings without an id are skipped.
            if (!string.Equals(NotubizJson.GetString(organisatie, "type"), "assembly", StringComparison.Ordinal))
            {
                yield return organisatieId.Value;
                continue;
            }
        
            foreach (var vergadering in GetAssemblyMeetings(cn, organisatieId.Value))
            {
                var vergaderingId = NotubizJson.GetLong(vergadering, "id");
        
                if (vergaderingId is not null)
                {
                    yield return vergaderingId.Value;
                }
            }
        }
    }
    
    private IEnumerable<JsonNode> EnumerateOrganisationMatches(ParameterReader cn, string? meetingIdColumn)
    {
        var beheerorganisatieId = ParsePartitionId(cn);
        
        foreach (var vergaderingId in EnumerateMeetingIds(cn, meetingIdColumn))
        {
            var vergadering = FetchMeeting(cn, vergaderingId);

            if (vergadering is null)
            {
                continue;
            }
            
            var vergaderingOrganisatieId = NotubizJson.GetLong(NotubizJson.Get(vergadering, "organisation"), "id");
            
            // The check applies only when both ids are known: with partition 5, a meeting of
            // organisation 7 is dropped, while one lacking an organisation id is kept.
            if (beheerorganisatieId is not null && vergaderingOrganisatieId is not null &&
                vergaderingOrganisatieId != beheerorganisatieId)
            {
                continue;
            }
        
            yield return vergadering;
        }
    }
}
