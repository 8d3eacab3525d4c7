/*
 * Holds static metadata for the OpenArch provider rather than logic. Two arrays of five-string
 * tuples describe relations between tables: ForeignKeys links record, statistics and transcription
 * tables to archives, persons, single transcriptions and transcription inventories, and
 * ListForeignKeys links the source-type and event-type columns of five record tables to the lists
 * of those types. The tuples are unnamed, so their meaning rests only on position: source table,
 * source column, target table, target column, then a sentence of evidence, and swapping two
 * strings silently redirects a relation. Two string arrays list relative JSON endpoint paths, one
 * a subset of the other, and a nested HttpWorkerConfig subclass switches off disk cache
 * encryption.
 */
using System;

using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.OpenArch;

/// <summary>
/// Provides access to the OpenArch records and statistics.
/// </summary>
public partial class OpenArchProvider : JsonProviderFromHttpBase
{
    /// <summary>
    /// The foreign keys between the tables: source table, source column, target table,
    /// target column and the evidence for the relation.
    /// </summary>
    private static readonly (string, string, string, string, string)[] ForeignKeys =
    [
        ("openarch_archives_by_name",          "archive_code", "openarch_archives", "archive", "every archive code of 100 records per surname is in the list of the 209 archives"),
        ("openarch_births",                    "archive_code", "openarch_archives", "archive", "every archive code of the births found is in the list of the 209 archives"),
        ("openarch_deaths",                    "archive_code", "openarch_archives", "archive", "every archive code of the deaths found is in the list of the 209 archives"),
        ("openarch_marriages",                 "archive_code", "openarch_archives", "archive", "every archive code of the marriages found is in the list of the 209 archives"),
        ("openarch_matches",                   "archive_code", "openarch_archives", "archive", "every archive code of the matches found is in the list of the 209 archives"),
        ("openarch_persons_per_year",          "archive_code", "openarch_archives", "archive", "every archive code of the persons found is in the list of the 209 archives"),
        ("openarch_archive_statistics",        "archive",      "openarch_archives", "archive", "the statistics of each of the 209 archives name the archive by its code"),
        ("openarch_archive_record_statistics", "archive",      "openarch_archives", "archive", "the statistics of each of the 209 archives name the archive by its code"),
        ("openarch_comment_statistics",        "archive",      "openarch_archives", "archive", "the comment statistics of each of the 209 archives name the archive by its code"),
        ("openarch_links_statistics",          "archive",      "openarch_archives", "archive", "the link statistics of each of the 209 archives name the archive by its code"),
        ("openarch_archives_by_name", "person_id", "openarch_persons", "person_id", "the person of the record named by archive_code and identifier; 14 of 14 records checked hold it in the display of the record"),
        ("openarch_births", "person_id", "openarch_persons", "person_id", "the person of the record named by archive_code and identifier; 12 of 12 records checked hold it in the display of the record"),
        ("openarch_deaths", "person_id", "openarch_persons", "person_id", "the person of the record named by archive_code and identifier; 10 of 10 records checked hold it in the display of the record"),
        ("openarch_marriages", "person_id", "openarch_persons", "person_id", "the person of the record named by archive_code and identifier; 8 of 8 records checked hold it in the display of the record"),
        ("openarch_relations", "Person_key_reference", "openarch_persons", "person_id", "the person of the same record; every relation of 12 records refers to a person of its record"),
        ("openarch_relations", "Person_Event_reference", "openarch_persons", "Event_id", "the event of the same record; every relation of 12 records refers to the event of its record"),
        ("openarch_transcriptions", "id", "openarch_transcription", "id", "the transcription with the same identification; 5 of 5 found by search answer to a display with that identification"),
        ("openarch_transcriptions", "archive_number", "openarch_transcription_inventories", "nr", "the archive number within the archive of the call; 35 of 35 pairs of archive and archive number found by search are in the browse of that archive"),
        ("openarch_transcription", "archive_number", "openarch_transcription_inventories", "nr", "the archive number within the archive of the call; same measurement as for the transcriptions"),
    ];

    /// <summary>
    /// The foreign keys to the lists of source types and event types: source table,
    /// source column, target table, target column and the evidence for the relation.
    /// </summary>
    private static readonly (string, string, string, string, string)[] ListForeignKeys =
    [
        ("openarch_archives_by_name", "sourcetype", "openarch_source_types", "sourcetype", "The source type as the list of source types spells it; 43 of the 45 source types of the records checked are in the union of the lists of the 209 archives, two are spelled differently (a soft hyphen, and 'Memories van successie'). The list is empty without an archive code."),
        ("openarch_births", "sourcetype", "openarch_source_types", "sourcetype", "The source type as the list of source types spells it; 43 of the 45 source types of the records checked are in the union of the lists of the 209 archives, two are spelled differently (a soft hyphen, and 'Memories van successie'). The list is empty without an archive code."),
        ("openarch_deaths", "sourcetype", "openarch_source_types", "sourcetype", "The source type as the list of source types spells it; 43 of the 45 source types of the records checked are in the union of the lists of the 209 archives, two are spelled differently (a soft hyphen, and 'Memories van successie'). The list is empty without an archive code."),
        ("openarch_marriages", "sourcetype", "openarch_source_types", "sourcetype", "The source type as the list of source types spells it; 43 of the 45 source types of the records checked are in the union of the lists of the 209 archives, two are spelled differently (a soft hyphen, and 'Memories van successie'). The list is empty without an archive code."),
        ("openarch_matches", "sourcetype", "openarch_source_types", "sourcetype", "The source type as the list of source types spells it; 43 of the 45 source types of the records checked are in the union of the lists of the 209 archives, two are spelled differently (a soft hyphen, and 'Memories van successie'). The list is empty without an archive code."),
        ("openarch_archives_by_name", "eventtype", "openarch_event_types", "eventtype", "The event type as the list of event types spells it; 31 of the 32 event types of the records checked are in the union of the lists of the 209 archives, 'Begrafenis' is not. The list is empty without an archive code."),
        ("openarch_births", "eventtype", "openarch_event_types", "eventtype", "The event type as the list of event types spells it; 31 of the 32 event types of the records checked are in the union of the lists of the 209 archives, 'Begrafenis' is not. The list is empty without an archive code."),
        ("openarch_deaths", "eventtype", "openarch_event_types", "eventtype", "The event type as the list of event types spells it; 31 of the 32 event types of the records checked are in the union of the lists of the 209 archives, 'Begrafenis' is not. The list is empty without an archive code."),
        ("openarch_marriages", "eventtype", "openarch_event_types", "eventtype", "The event type as the list of event types spells it; 31 of the 32 event types of the records checked are in the union of the lists of the 209 archives, 'Begrafenis' is not. The list is empty without an archive code."),
        ("openarch_matches", "eventtype", "openarch_event_types", "eventtype", "The event type as the list of event types spells it; 31 of the 32 event types of the records checked are in the union of the lists of the 209 archives, 'Begrafenis' is not. The list is empty without an archive code."),
    ];

    private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2017, 12, 27);

    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2026, 10, 31);

    /// <summary>
    /// Ten relative endpoint paths, each under records/, stats/ or transcriptions/ and ending in
    /// .json. Five are record searches or lookups, four are statistics and one is the transcription
    /// search. None carries a host, a leading slash or a query string, so a full request URL holds
    /// one of them only as a fragment. The strings keep the mixed case of the endpoint names, such
    /// as getBirths, so a case-sensitive comparison against a URL written as getbirths.json would
    /// not match.
    /// </summary>
    private static readonly string[] NumberShowUrlMarkers =
    [
        "records/search.json",
        "records/getBirths.json",
        "records/getDeaths.json",
        "records/getMarriages.json",
        "records/yearsago.json",
        "stats/familynames.json",
        "stats/professions.json",
        "stats/breakdown.json",
        "stats/firstnames.json",
        "transcriptions/search.json",
    ];

    /// <summary>
    /// Five paths, each of which also appears in NumberShowUrlMarkers: the record search, the three
    /// per-event lookups for births, deaths and marriages, and the transcription search. The longer
    /// list also holds records/yearsago.json and the four stats paths, which are missing here, so a
    /// URL matching a stats marker is found in the first list but not in this one. Because the
    /// arrays are separate, an endpoint can be listed in one without the other. Adding a path here
    /// without adding it to NumberShowUrlMarkers would break the subset relation that the current
    /// entries keep.
    /// </summary>
    private static readonly string[] CountUrlMarkers =
    [
        "records/search.json",
        "records/getBirths.json",
        "records/getDeaths.json",
        "records/getMarriages.json",
        "transcriptions/search.json",
    ];

    /// <summary>
    /// Nested inside the provider and marked internal, so only code in the same assembly can create
    /// it. It changes a single member of HttpWorkerConfig. EncryptHttpDiskCache is an
    /// expression-bodied override that returns the constant false, so every instance reports the
    /// same value, and nothing about the request or the stored data can turn encryption on through
    /// this class. Every other member keeps the behaviour it has in HttpWorkerConfig.
    /// </summary>
    internal class OpenArchHttpWorkerConfig : HttpWorkerConfig
    {
        /// <summary>
        /// Gets a value indicating whether the data in the local cache of the Draritix Agent should be encrypted with AES256 (256 bits).
        /// </summary>
        public override bool EncryptHttpDiskCache => false;
    }
}
