/*
 * Turns Notubiz responses into flat JsonObject rows for organisations, parties or party members,
 * speakers, subtitle cues and speaker indexations. Each method is a lazy iterator, so nothing is
 * fetched until the caller enumerates it. It builds a request path, fetches JSON, plain text or
 * XML through the provider's shared helpers, and then maps each item to one row with snake_case
 * column names. The party and speaker methods take the organisation code from the scope and stamp
 * every row with the parsed partition id. The cue and indexation methods instead key their rows on
 * the required event_id parameter.
 */
using Discretion;
using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Notubiz;

public partial class NotubizProvider : JsonProviderFromHttpBase, IFileManagementProvider
{
    /// <summary>
    /// Emits one row per organisation, reading three feature flags from the nested modules object,
    /// one enabled field per module.
    /// </summary>
    private IEnumerable<JsonObject> GetOrganisations(ParameterReader scope)
    {
        string url = BuildQueryUrl("/organisations", Array.Empty<(string, string)>());
        JsonNode organisations = FetchJsonContaining(scope, url, "organisations", null);

        foreach (JsonNode organisation in NotubizJson.GetWrappedList(organisations, "organisations", "organisation"))
        {
            JsonNode modules = NotubizJson.Get(organisation, "modules");

            // last_change arrives as Unix seconds and is converted through FromUnixSeconds; the
            // module flags all read from the modules node taken just above.
            yield return new JsonObject
            {
                ["id"] = NotubizJson.GetLong(organisation, "id"),
                ["name"] = NotubizJson.GetTrimmed(organisation, "name"),
                ["logo_url"] = NotubizJson.GetString(organisation, "logo"),
                ["latitude"] = NotubizJson.GetDecimal(organisation, "latitude"),
                ["longitude"] = NotubizJson.GetDecimal(organisation, "longitude"),
                ["last_change"] = NotubizJson.FromUnixSeconds(NotubizJson.GetLong(organisation, "last_change")),
                ["speaker_indexations_enabled"] = NotubizJson.GetBool(NotubizJson.Get(modules, "speakersindexations"), "enabled"),
                ["sharing_speaker_moments_enabled"] = NotubizJson.GetBool(NotubizJson.Get(modules, "sharing_speaker_moments"), "enabled"),
                ["written_questions_enabled"] = NotubizJson.GetBool(NotubizJson.Get(modules, "written_question"), "enabled")
            };
        }
    }

    /// <summary>
    /// Yields either one summary row per party or one row per party member, chosen per call by
    /// scope.Context.
    /// </summary>
    private IEnumerable<JsonObject> GetParties(ParameterReader scope)
    {
        string organisationCode = GetOrganisationCode(scope);
        // The partition id is parsed once and copied into every row, so all rows from one call
        // share the same organisation_id.
        long? organisationId = ParsePartitionId(scope);

        JsonNode parties = TryFetchJson(scope, BuildQueryUrl("/organisations/" + organisationCode + "/parties", Array.Empty<(string, string)>()), "parties");

        foreach (JsonNode party in NotubizJson.GetWrappedList(parties, "parties", "party"))
        {
            long? partyId = NotubizJson.GetLong(party, "id");
            string partyName = NotubizJson.GetString(party, "name");
            // Materialized because the summary branch needs its Count; for example, a party with
            // three members gives one row with member_count 3, or three member rows in the other
            // mode.
            List<JsonNode> members = NotubizJson.GetWrappedList(party, "members", "member").ToList();

            // Only the ColumnKind2.Value40 context produces party summary rows; any other context
            // falls through to member rows.
            if (scope.Context == ColumnKind2.Value40)
            {
                yield return new JsonObject
                {
                    ["organisation_id"] = organisationId,
                    ["id"] = partyId,
                    ["name"] = partyName,
                    ["active"] = NotubizJson.GetBool(party, "active"),
                    ["member_count"] = members.Count,
                    ["last_modified"] = NotubizJson.ToUtcTimestamp(NotubizJson.GetString(party, "last_modified"))
                };

                // Skips the member loop so a party in summary mode never also produces member
                // rows.
                continue;
            }

            // A party with an empty member list yields nothing in member mode, so it does not
            // appear in the output at all.
            foreach (JsonNode member in members)
            {
                yield return new JsonObject
                {
                    ["organisation_id"] = organisationId,
                    ["party_id"] = partyId,
                    ["party_name"] = partyName,
                    ["person_id"] = NotubizJson.GetLong(member, "id"),
                    ["initials"] = NormalizeText(NotubizJson.GetString(member, "initials")),
                    ["full_name"] = NormalizeText(NotubizJson.GetString(member, "fullname")),
                    ["first_name"] = NormalizeText(NotubizJson.GetString(member, "firstname")),
                    ["last_name_prefix"] = NormalizeText(NotubizJson.GetString(member, "lastname_prefix")),
                    ["last_name"] = NormalizeText(NotubizJson.GetString(member, "lastname"))
                };
            }
        }
    }

    /// <summary>
    /// Yields one row per speaker, passing every text field through NormalizeText; id and person_id
    /// are read separately, so both identifiers are kept on the row.
    /// </summary>
    private IEnumerable<JsonObject> GetSpeakers(ParameterReader scope)
    {
        string organisationCode = GetOrganisationCode(scope);
        long? organisationId = ParsePartitionId(scope);

        JsonNode speakers = TryFetchJson(scope, BuildQueryUrl("/organisations/" + organisationCode + "/speakers", Array.Empty<(string, string)>()), "speakers");

        foreach (JsonNode speaker in NotubizJson.GetWrappedList(speakers, "speakers", "speaker"))
        {
            yield return new JsonObject
            {
                ["id"] = NotubizJson.GetLong(speaker, "id"),
                ["person_id"] = NotubizJson.GetLong(speaker, "person_id"),
                ["organisation_id"] = organisationId,
                ["active"] = NotubizJson.GetBool(speaker, "active"),
                ["initials"] = NormalizeText(NotubizJson.GetString(speaker, "initials")),
                ["first_name"] = NormalizeText(NotubizJson.GetString(speaker, "firstname")),
                ["last_name"] = NormalizeText(NotubizJson.GetString(speaker, "lastname")),
                ["sex"] = NormalizeText(NotubizJson.GetString(speaker, "sex")),
                ["function"] = NormalizeText(NotubizJson.GetString(speaker, "function")),
                ["party"] = NormalizeText(NotubizJson.GetString(speaker, "party")),
                ["email"] = NormalizeText(NotubizJson.GetString(speaker, "email")),
                ["photo_url"] = NormalizeText(NotubizJson.GetString(speaker, "photo")),
                ["url"] = NormalizeText(NotubizJson.GetString(speaker, "url")),
                ["last_modified"] = NotubizJson.ToUtcTimestamp(NotubizJson.GetString(speaker, "last_modified"))
            };
        }
    }

    /// <summary>
    /// For each media item of the event, downloads its subtitle file as plain text and yields one
    /// row per parsed cue, tagged with media and event ids.
    /// </summary>
    private IEnumerable<JsonObject> GetCues(ParameterReader scope)
    {
        // event_id is required here, because the media lookup and every emitted row depend on it.
        long eventId = scope.ReadRequiredLong("event_id");

        foreach (JsonNode media in GetEventMedia(scope, eventId))
        {
            string? subtitleUrl = GetSubtitlesPathAndQuery(media);

            // Media without a subtitle path are skipped rather than failing the whole event.
            if (subtitleUrl is null)
            {
                continue;
            }

            // The download goes through the scope's cache settings; the returned statistics are
            // not used further.
            string srt = GetResponseText(scope.State, scope.Options, scope.ExecutionStep, subtitleUrl, "text/plain", GetCacheSettings(scope.State, scope.Options), scope.Definition, scope.Query, scope.Parameters, scope.ContextName, out ExecutionStatistics statistics, null);
            // mediaId is read once per media item and shared by all of its cues.
            long? mediaId = NotubizJson.GetLong(media, "id");

            foreach (NotubizSrt.Cue cue in NotubizSrt.Parse(srt))
            {
                yield return new JsonObject
                {
                    ["media_id"] = mediaId,
                    ["event_id"] = eventId,
                    ["cue_number"] = cue.Number,
                    ["start_seconds"] = cue.StartSeconds,
                    ["end_seconds"] = cue.EndSeconds,
                    ["text"] = cue.Text
                };
            }
        }
    }

    /// <summary>
    /// Reads speaker indexations for one event from an XML response and yields one row per
    /// indexation, each tagged with the event id.
    /// </summary>
    private IEnumerable<JsonObject> GetSpeakerIndexations(ParameterReader scope)
    {
        long eventId = scope.ReadRequiredLong("event_id");
        // The path is built directly rather than through BuildQueryUrl, so no query parameters are
        // added to it. InvariantCulture keeps the id as plain digits, for example 12345 becomes
        // /events/12345.
        string url = "/events/" + eventId.ToString(CultureInfo.InvariantCulture);

        string xml = GetResponseText(scope.State, scope.Options, scope.ExecutionStep, url, "text/xml", GetCacheSettings(scope.State, scope.Options), scope.Definition, scope.Query, scope.Parameters, scope.ContextName, out ExecutionStatistics statistics, null);

        // The request path is handed to the parser together with the XML text and the scope's
        // state and options.
        foreach (NotubizLegacyXml.SpeakerIndexation indexation in NotubizLegacyXml.ParseSpeakerIndexations(scope.State, scope.Options, url, xml))
        {
            yield return new JsonObject
            {
                ["id"] = indexation.Id,
                ["event_id"] = eventId,
                ["agenda_item_id"] = indexation.AgendaItemId,
                ["speaker_id"] = indexation.SpeakerId,
                ["speaker_name"] = indexation.SpeakerName,
                ["speaker_function"] = indexation.SpeakerFunction,
                ["speaker_party"] = indexation.SpeakerParty,
                ["start_seconds"] = indexation.StartSeconds,
                ["url"] = indexation.Url,
                ["description"] = indexation.Description
            };
        }
    }
}
