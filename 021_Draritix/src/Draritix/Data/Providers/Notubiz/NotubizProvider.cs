/*
 * Declares the fixed metadata of a provider that reads public council information as JSON over
 * HTTP through its base class, and implements the two file-management interfaces. The schema-name
 * constants tie together the glossary of concepts, the foreign-key lists and the measured unique
 * keys: each key entry names a child schema and table with its columns, then the parent schema,
 * table and columns they point at. Keys come in three grades: those that hold, those that hold in
 * almost all rows with the reason a row fails, and those on bare numbers backed by a measurement.
 * Instance fields hold per-connection state: the selected organisations, a cached folder tree and
 * a nullable start of the event window. The page and slice sizes fix how many rows one request
 * asks for, and the note strings quote the same figures.
 */
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;

namespace Draritix.Data.Providers.Notubiz;

/// <summary>
/// Provider reading the council information of Notubiz: organisations, meetings, agendas,
/// documents, media and speakers.
/// </summary>
public partial class NotubizProvider : JsonProviderFromHttpBase
  , IFileManagementProvider
  , IFileManagementWebAddressProvider
{
  /// <summary>
  /// Private, unlike the schema names, so only members of this partial class can read it; its text
  /// equals the class name without the Provider suffix.
  /// </summary>
  private const string InternalCode = "Notubiz";

  /// <summary>
  /// Schema names are internal so other types of the assembly can use them. The key lists use these
  /// constants for the parent schema but write the child schema as a literal with the same text, so
  /// renaming a constant here leaves those literals unchanged and the two sides would no longer
  /// match. Directory.Organisations is the parent of every organisation_id key in the lists.
  /// </summary>
  internal const string DirectorySchema    = "Directory";           // Schema.
  /// <summary>
  /// Child schema of seven ForeignKeys entries and also a parent: GremiumPermissionGroups,
  /// GremiumRetentionPeriods and both field-definition tables point at Organisation.Gremia on id.
  /// </summary>
  internal const string OrganisationSchema = "Organisation";        // Schema.
  /// <summary>
  /// Appears on both sides of the keys. EventFieldDefinitions and AgendaItemFieldDefinitions are
  /// children of Gremia, while the measured keys make EventFieldDefinitions a parent on gremium_id
  /// and field_id, and ModuleFieldDefinitions a parent on organisation_id, module_id and field_id.
  /// </summary>
  internal const string SettingsSchema     = "Settings";            // Schema.
  /// <summary>
  /// ModuleItems refers to Modules on the pair organisation_id and module_id. A module id names the
  /// same register in every organisation, so module_id alone would not pick a single row of
  /// Modules.
  /// </summary>
  internal const string ModulesSchema      = "Modules";             // Schema.
  /// <summary>
  /// Holds the most child tables of the key lists. Events.Meetings points at Events.Events on id
  /// only as a partial key, because the meetings of an assembly are named by AssemblyMeetings and
  /// are not listed in Events.
  /// </summary>
  internal const string EventsSchema       = "Events";              // Schema.
  /// <summary>
  /// Schema of the document table functions that the glossary lists, such as DocumentById and
  /// DocumentVersionsById; no entry of the three key lists names it.
  /// </summary>
  internal const string DocumentsSchema    = "Documents";           // Schema.
  /// <summary>
  /// Media.Media is keyed to Events.Meetings on event_id. Both Media tables get only measured
  /// unique keys on id, since no route serves a recording by its id.
  /// </summary>
  internal const string MediaSchema        = "Media";               // Schema.
  /// <summary>
  /// Speakers is the only People table in the key lists, and it is tied to Directory.Organisations;
  /// its rows name people, which PersonalDataNote flags.
  /// </summary>
  internal const string PeopleSchema       = "People";              // Schema.
  /// <summary>
  /// FolderAttributes refers to Folders on folder_id, and Folders refers to Directory.Organisations
  /// on organisation_id.
  /// </summary>
  internal const string FoldersSchema      = "Folders";             // Schema.

  /// <summary>
  /// Fifteen private long constants, so only members of this partial class can name them. They are
  /// typed long rather than int, so values such as the seven-digit Estimate07 need no cast wherever
  /// a long is expected.
  /// </summary>
  private const long Estimate01 = 400;
  private const long Estimate02 = 6000;
  private const long Estimate03 = 4000;
  private const long Estimate04 = 50000;
  private const long Estimate05 = 1500;
  private const long Estimate06 = 500000;
  private const long Estimate07 = 3000000;
  private const long Estimate08 = 40000;
  private const long Estimate09 = 35000;
  private const long Estimate10 = 500000;
  private const long Estimate11 = 1000000;
  private const long Estimate12 = 15000;
  private const long Estimate13 = 300000;
  private const long Estimate14 = 4000;
  private const long Estimate15 = 5000;

  /// <summary>
  /// The leading space lets the note be appended directly after another sentence without a
  /// separator. The example after use names a partition, because the id of an organisation is the
  /// code of a partition.
  /// </summary>
  private const string PerOrganisationNote =
    " One request per selected organisation; narrow it with use, for instance use 1550@nbz.";

  /// <summary>
  /// Its figures can be checked against the constants: 200 events per request is EventsPerRequest.
  /// Two hours at 60 requests a minute is about 7 200 requests, roughly 18 per organisation when
  /// spread over 407 organisations.
  /// </summary>
  private const string EventsWindowNote =
    " Read for the window of the connection, by default from 2010 to the end of next year, a calendar year at a time and 200 events per request; a filter on start_date narrows the window. All 407 organisations over that window take almost two hours at 60 requests a minute, so select an organisation with use and a period.";

  /// <summary>
  /// Worked with EventsPerRequest: a year of 270 events needs two listing requests, of 200 and 70,
  /// and then 270 requests for the meetings themselves. That is 272 requests, about four and a half
  /// minutes at 60 a minute, which matches the upper end quoted.
  /// </summary>
  private const string PerMeetingNote =
    " Costs one request per meeting of the window, after the listing of the events: a typical year of an organisation holds 50 to 270 events, 1 to 5 minutes at 60 requests a minute. For one meeting use the table functions MeetingById and AgendaItemsByMeetingId, which take one request.";

  /// <summary>
  /// The same leading space as the other notes; this one states the cost of a single lookup by id
  /// and what an unknown id returns.
  /// </summary>
  private const string PerCallNote =
    " One request per call; an id Notubiz does not know answers no rows.";

  /// <summary>
  /// Its final sentence repeats PerOrganisationNote word for word, so a change to one text must be
  /// copied to the other to keep them alike.
  /// </summary>
  private const string SettingsNote =
    " From the settings of the organisation, about 110 to 210 KB per organisation. One request per selected organisation; narrow it with use, for instance use 1550@nbz.";

  /// <summary>
  /// Dividing 10 000 entries by the EntriesPerSlice of 500 gives the 20 requests quoted, so
  /// changing EntriesPerSlice makes this figure stale unless the text is updated too. Like
  /// SettingsNote, it ends with the sentence of PerOrganisationNote.
  /// </summary>
  private const string ModuleItemsNote =
    " Read per register in slices of 500 entries by id: a register of 10 000 entries takes 20 requests. A filter on module_id, on id or on main_date is passed to Notubiz. One request per selected organisation; narrow it with use, for instance use 1550@nbz.";

  /// <summary>
  /// Unlike the other notes, it says nothing of requests or cost; it flags tables whose rows name
  /// public officials.
  /// </summary>
  private const string PersonalDataNote =
    " Holds names and addresses of public officials as Notubiz publishes them, which is personal data.";

  /// <summary>
  /// Internal const string, so its text is compiled into every place in the assembly that names it.
  /// </summary>
  internal const string DriverVersion = "1.17.0";

  /// <summary>
  /// Domain of the public sites of the organisations.
  /// </summary>
  internal const string ProviderDomain = "notubiz.nl";

  /// <summary>
  /// Nullable, so having no start set is kept apart from any real date. DefaultWindowStart holds a
  /// fixed start of its own, separate from this per-instance value.
  /// </summary>
  private DateTime? eventWindowStart;
  /// <summary>
  /// Internal, so other types of the assembly can produce or compare exactly this text. Both
  /// messages are full sentences ending in a period.
  /// </summary>
  internal const string NonActiveOrganisationMessage = "This organisation is non-active.";
  /// <summary>
  /// Kept apart from NonActiveOrganisationMessage, so an organisation that exists but is non-active
  /// and one that does not exist at all get distinct texts.
  /// </summary>
  internal const string UnknownOrganisationMessage = "This organisation does not exist.";

  /// <summary>
  /// Per instance rather than static, so two connections can select different organisations. The
  /// notes reckon cost as one request per selected organisation, so every added organisation adds
  /// requests.
  /// </summary>
  private PartitionCollection selectedPartitions;       // Organisation from the use operation.
  /// <summary>
  /// Instance field, so the cached tree lives as long as this provider object and is not shared
  /// between instances.
  /// </summary>
  private FileManagementTree fileManagementTree;      // Cache of the folder tree.

  /// <summary>
  /// Largest number of rows asked for in one request. EventsPerRequest at 200 stays below it, and
  /// EntriesPerSlice at 500 sits exactly at the limit.
  /// </summary>
  private const int MaximumPageSize = 500;
  /// <summary>
  /// Worked example: a year of 450 events pages as 200, 200 and 50, which is three requests.
  /// </summary>
  internal const int EventsPerRequest = 200; // Rows requested per page.
  /// <summary>
  /// Worked example: a register of 1 200 entries takes three slices, of 500, 500 and 200. The 500
  /// is also the figure quoted in ModuleItemsNote.
  /// </summary>
  internal const int EntriesPerSlice  = 500; // Register entries requested per slice.

  /// <summary>
  /// Glossary of the concepts of the provider.
  /// </summary>
  private static readonly ProviderGlossary Glossary = new([

    new("Organisation",

      "A municipality, province, water authority or joint arrangement that publishes its council information through Notubiz.",

      "Notubiz runs the council information sites of several hundred Dutch and Belgian public bodies, and every piece of data belongs to one organisation. Each has a numeric id, a name, a logo, a location and one or more public sites, such as a name under raadsinformatie.nl or notubiz.nl. The directory also lists organisations that stopped using Notubiz and test organisations; those answer an error on every other request. The data of an organisation is public and needs no log-on. In the driver the id of the organisation is the code of a partition, so a query can be limited to one or more organisations (tables Directory.Organisations, Organisation.OrganisationDetails and Organisation.OrganisationDomains)."),

    new("Feature",

      "A part of the Notubiz product that an organisation has switched on, such as digital voting or written questions, or one of its settings.",

      "Organisations do not all use the same parts of Notubiz. Each part, which Notubiz calls a module, is either in use or not and can carry a name the organisation chose. Next to these, an organisation has a few dozen settings of the product, whose meaning Notubiz does not document. Whether an organisation records who speaks when in its recordings, or publishes written questions of council members, is visible here and on the organisation itself (tables Organisation.OrganisationFeatures and Directory.Organisations)."),

    new("Gremium",

      "A body of an organisation that holds meetings, such as the council, one of its committees or the executive.",

      "Gremium, plural gremia, is the Dutch word Notubiz uses for every group that meets in public administration. An organisation typically has a council, several committees and an executive. A gremium has a title, an abbreviation, an optional kind, and flags that tell whether it still meets, whether it meets as an assembly of several meetings in one evening, and whether its records go to a record management system. Every meeting is held by exactly one gremium, and the numbered fields of meetings and agenda items are defined per gremium (table Organisation.Gremia)."),

    new("Gremium Type",

      "A category of gremia that an organisation defines for itself, such as Raad or Commissie, with the colour used in its calendar.",

      "An organisation can sort its gremia into kinds of its own choosing, each with a label and a colour that marks the meetings of that kind in the public calendar. The kinds differ per organisation and are optional: most gremia have none. The kind is separate from the body of the gremium, which tells whether it belongs to the council or the executive (tables Organisation.GremiumTypes and Organisation.Gremia)."),

    new("Body",

      "Whether a gremium, meeting or folder belongs to the council, the elected assembly, or to the college, the executive.",

      "Dutch local government distinguishes the elected council (raad) from the college, the executive, which in a municipality consists of the mayor and aldermen. Notubiz marks every gremium, event and folder with the body it belongs to: council for the council and its committees, college for the executive. Both publish meetings, agendas and documents in the same way, so the body is the way to tell them apart (column body of Organisation.Gremia, Events.Events and Folders.Folders)."),

    new("Permission Group",

      "Who may see a gremium, meeting, agenda item or register entry: the public, the members of the council, or the staff only.",

      "Not everything in Notubiz is public. Every record carries a permission group, such as public, members for the members of the council, content_management for the staff who maintain the content, agendacommission or not_public, and a separate confidentiality number, 0 for public and 2 for confidential. Without a log-on only public content can be read: events of other groups are listed, but their content answers an error or nothing (column permission_group of Events.Events and table Organisation.GremiumPermissionGroups)."),

    new("Event",

      "An entry in the calendar of an organisation: either a single meeting or an assembly of several meetings in one evening.",

      "The calendar of an organisation is a list of events, each held by a gremium, with a title, a description, a location and a start. An event can be announced or not, cancelled, inactive or broadcast live, and people may be able to subscribe to it. It also has an archive state, with the values unarchived, frozen, archivist or prepared, which Notubiz does not explain. Notubiz lists events only for a period, so the driver reads them within a window of dates set on the connection. Meetings and assemblies share one range of ids (table Events.Events)."),

    new("Meeting",

      "A session of one gremium with its own agenda, documents and, often, a recording; held on its own or as part of an assembly.",

      "The meeting is where the agenda lives. It has a public page, a number of agenda items and documents of its own, such as the invitation, and can be linked to register entries, for instance the motions discussed. A meeting that is part of an assembly names that assembly as its parent. A meeting that only members of the council may see cannot be read without a log-on (tables Events.Meetings and Events.MeetingDocuments, table function Events.MeetingById)."),

    new("Assembly",

      "An evening on which several meetings of a gremium follow each other, listed in the calendar as one event.",

      "Some organisations hold their council evening as a series of meetings, for example a debate followed by the council meeting itself. Notubiz then shows one event of type assembly in the calendar, and its separate meetings are found only by asking for the assembly, which names them with their order and start. Whether a gremium works this way is a flag on the gremium (table Events.AssemblyMeetings)."),

    new("Agenda Item",

      "One point on the agenda of a meeting, possibly with sub-items, its own documents and its place in the recording.",

      "The agenda of a meeting is a tree of agenda items. An item has the number as printed on the agenda, such as 4a, a title and a description; a sub-item names its parent, and an item can be no more than a heading. An item of type voting marks a vote. The documents of an item are the proposals, letters and minutes the meeting discusses, and register entries such as motions can be linked to it. Where a recording exists, the item records where it starts and ends in that recording, so viewers can jump to it (tables Events.AgendaItems, Events.AgendaItemDocuments and Events.AgendaItemModuleItems)."),

    new("Numbered Field",

      "A field of an event, agenda item, document, folder or register entry, known by a number that means the same in every organisation.",

      "Much of the content in Notubiz is stored in fields identified by a number rather than a name: 1 is always the title and 3 the description, while for instance 50 holds the location of an event. Each organisation, and for meetings and agenda items each gremium, gives the fields its own label and decides their order and whether they hold one value or several. A value can point at another record, such as a party, a person, a gremium or an agenda item. To read values with their label, the values are joined with the field definitions on the field number (tables such as Events.EventAttributes, Settings.EventFieldDefinitions and Settings.ModuleFieldDefinitions)."),

    new("Module",

      "A register of an organisation, such as incoming documents, written questions, motions or commitments, holding entries with their documents.",

      "Besides meetings, councils keep registers of things that run over time. Notubiz calls each register a module. A module id means the same register in every organisation, for instance 1 for incoming documents, 4 for written questions and 6 for motions, while the name may be renamed by the organisation. An organisation uses only some modules, and a module in use can be empty. The fields of the entries of a module are defined per organisation (tables Modules.Modules and Settings.ModuleFieldDefinitions)."),

    new("Module Item",

      "One entry of a register, such as a written question or a motion, with its fields, documents and links to meetings.",

      "A module item has a title, a main date on which its register is ordered, and further numbered fields whose values can point at a party, a person, a gremium, an agenda item or another entry. It can have documents and can be linked to a meeting or an agenda item, for instance a motion submitted under an item; field 54 is the link to an agenda item. Only public entries are answered (tables Modules.ModuleItems, Modules.ModuleItemValues and Modules.ModuleItemDocuments, table function Modules.ModuleItemById)."),

    new("Document",

      "A file published by the organisation, mostly a PDF, attached to a meeting, an agenda item, a register entry or a folder.",

      "A document has a title, a kind such as a list of decisions, the name, type and size of its file, a case code of the organisation and a download address. The date Notubiz calls its publication date is for most documents the day of the meeting where it is read, not the day it appeared. The same document can be attached to several places, and the attachments are recorded with their order (table functions Documents.DocumentById and Documents.DocumentConnectionsById, tables Events.AgendaItemDocuments and Events.MeetingDocuments)."),

    new("Document Version",

      "One edition of the file of a document; a changed document gets a new, higher version and the earlier ones remain readable.",

      "Notubiz does not overwrite the file of a document. When an organisation replaces it, the document gets a new version number, and the earlier versions stay available with their own file name, type and size. One version is marked as current, and that is the one the download address of the document points at. Because a version never changes once made, its file can safely be kept in a cache (table functions Documents.DocumentVersionsById and Documents.DocumentFileById)."),

    new("Media",

      "The video or audio recording of a meeting, with its download address, stream and, when available, a subtitle file.",

      "Many organisations broadcast and record their meetings; about half of the meetings have a recording. A recording is video or audio, has a file that for a council meeting easily exceeds two gigabytes, and is offered as a download and as a stream. The agenda items of the meeting record where they start and end in the recording, and some recordings have subtitles (tables Media.Media and Media.MediaByEventId)."),

    new("Subtitles",

      "The text of what was said in a recorded meeting, as numbered fragments with their start and end in the recording.",

      "Where an organisation publishes subtitles, every fragment of speech in the recording is available as text with its place in time, so a meeting can be searched or quoted without watching it. The fragments contain the words of officials and of residents who spoke, which makes them personal data (table function Media.SubtitleCuesByEventId)."),

    new("Speaker",

      "A person in the role in which they speak in meetings, such as council member, mayor or chair; one person can have several roles.",

      "Notubiz keeps a list of speakers per organisation, so the recordings can show who is speaking. A speaker is a person in one role, such as burgemeester (mayor) or gespreksleider (chair of a debate), with name, photo and public page; a person who spoke in several roles has a speaker per role, all sharing the same person id. Former speakers stay in the list as inactive. These are personal data (table People.Speakers)."),

    new("Speaker Indexation",

      "A moment in the recording of a meeting at which a speaker starts, linked to the agenda item under discussion.",

      "Organisations that record who speaks when mark in the recording each moment a speaker begins, with the agenda item, the speaker, and the role and party in which that person spoke. Each moment has a public page, so a viewer can go straight to a contribution. Only organisations with this feature switched on answer rows, and Notubiz offers it through an older XML part of its API only (table function People.SpeakerIndexationsByEventId)."),

    new("Party",

      "A political party or group in the council of an organisation, with its members.",

      "Each organisation lists the parties of its council, active or not, with the number of members. The members are persons, the same persons as among the speakers, and a person can belong to more than one party. Members without a party are grouped together without a party id (tables People.Parties and People.PartyMembers)."),

    new("Folder",

      "A dossier in which an organisation groups documents and sub-folders on one subject, with its own numbered fields.",

      "A folder, in Dutch dossier, collects material about one topic across meetings. It has a title, a description, numbered fields whose labels come from the settings for dossiers, and counts of its documents and sub-folders. Most organisations have no folders. Only the top level is reachable through the API: the sub-folders and documents inside a folder are not (tables Folders.Folders and Folders.FolderAttributes)."),

    new("Selection List",

      "The list of the archives that decides how long the records of a gremium are kept before they may be destroyed.",

      "A selection list (selectielijst) states per category of records how long they are kept, such as the list of 2017 of the association of Dutch municipalities, VNG. Each category has a number, such as 19.1.7, and a retention period; when the period is empty, the records are kept permanently. Notubiz records per gremium which list applies since when, and in which category its records fall (table Organisation.GremiumRetentionPeriods).")
  ]);

  /// <summary>
  /// Foreign key relationships linking parent tables to child tables.
  /// </summary>
  private static readonly (string, string, string[], string, string, string[])[]
    ForeignKeys =
      [

        ("Organisation", "OrganisationDetails",    ["organisation_id"],                    DirectorySchema, "Organisations",   ["id"]),
        ("Organisation", "OrganisationDomains",    ["organisation_id"],                    DirectorySchema, "Organisations",   ["id"]),
        ("Organisation", "OrganisationFeatures",   ["organisation_id"],                    DirectorySchema, "Organisations",   ["id"]),
        ("Organisation", "GremiumTypes",           ["organisation_id"],                    DirectorySchema, "Organisations",   ["id"]),
        ("Organisation", "Gremia",                 ["organisation_id"],                    DirectorySchema, "Organisations",   ["id"]),
        ("Organisation", "GremiumPermissionGroups", ["gremium_id"],                        OrganisationSchema, "Gremia",       ["id"]),
        ("Organisation", "GremiumRetentionPeriods", ["gremium_id"],                        OrganisationSchema, "Gremia",       ["id"]),

        ("Settings",     "EventFieldDefinitions",  ["gremium_id"],                         OrganisationSchema, "Gremia",       ["id"]),
        ("Settings",     "AgendaItemFieldDefinitions", ["gremium_id"],                     OrganisationSchema, "Gremia",       ["id"]),

        ("Modules",      "Modules",                ["organisation_id"],                    DirectorySchema, "Organisations",   ["id"]),
        ("Modules",      "ModuleItems",            ["organisation_id"],                    DirectorySchema, "Organisations",   ["id"]),
        ("Modules",      "ModuleItems",            ["organisation_id", "module_id"],       ModulesSchema, "Modules",           ["organisation_id", "id"]),
        ("Modules",      "ModuleItemValues",       ["module_item_id"],                     ModulesSchema, "ModuleItems",       ["id"]),
        ("Modules",      "ModuleItemDocuments",    ["module_item_id"],                     ModulesSchema, "ModuleItems",       ["id"]),

        ("Events",       "Events",                 ["organisation_id"],                    DirectorySchema, "Organisations",   ["id"]),
        ("Events",       "EventAttributes",        ["event_id"],                           EventsSchema, "Events",             ["id"]),
        ("Events",       "AssemblyMeetings",       ["assembly_id"],                        EventsSchema, "Events",             ["id"]),
        ("Events",       "AssemblyMeetings",       ["meeting_id"],                         EventsSchema, "Meetings",           ["id"]),
        ("Events",       "Meetings",               ["organisation_id"],                    DirectorySchema, "Organisations",   ["id"]),
        ("Events",       "Meetings",               ["parent_id"],                          EventsSchema, "Events",             ["id"]),
        ("Events",       "AgendaItems",            ["meeting_id"],                         EventsSchema, "Meetings",           ["id"]),
        ("Events",       "AgendaItems",            ["parent_id"],                          EventsSchema, "AgendaItems",        ["id"]),
        ("Events",       "AgendaItemAttributes",   ["agenda_item_id"],                     EventsSchema, "AgendaItems",        ["id"]),
        ("Events",       "MeetingDocuments",       ["meeting_id"],                         EventsSchema, "Meetings",           ["id"]),
        ("Events",       "AgendaItemDocuments",    ["agenda_item_id"],                     EventsSchema, "AgendaItems",        ["id"]),
        ("Events",       "MeetingModuleItems",     ["meeting_id"],                         EventsSchema, "Meetings",           ["id"]),
        ("Events",       "MeetingModuleItems",     ["module_item_id"],                     ModulesSchema, "ModuleItems",       ["id"]),
        ("Events",       "AgendaItemModuleItems",  ["agenda_item_id"],                     EventsSchema, "AgendaItems",        ["id"]),
        ("Events",       "AgendaItemModuleItems",  ["module_item_id"],                     ModulesSchema, "ModuleItems",       ["id"]),

        ("Media",        "Media",                  ["event_id"],                           EventsSchema, "Meetings",           ["id"]),
        ("People",       "Speakers",               ["organisation_id"],                    DirectorySchema, "Organisations",   ["id"]),
        ("Folders",      "Folders",                ["organisation_id"],                    DirectorySchema, "Organisations",   ["id"]),
        ("Folders",      "FolderAttributes",       ["folder_id"],                          FoldersSchema, "Folders",           ["id"])
      ];

  /// <summary>
  /// Foreign key relationships which hold in almost all, but not all rows of the parent
  /// table, with the reason why a row fails.
  /// </summary>
  private static readonly (string, string, string[], string, string, string[], string)[]
    PartialForeignKeys =
      [

        ("Events", "Events",   ["gremium_id"], OrganisationSchema, "Gremia", ["id"],
          "The gremium that meets. Holds unless Notubiz hides the gremium from the list of the organisation: 1 of 963 events measured on 2026-11-23 named such a gremium."),

        ("Events", "Meetings", ["gremium_id"], OrganisationSchema, "Gremia", ["id"],
          "The gremium that meets. Holds unless Notubiz hides the gremium from the list of the organisation."),

        ("Events", "Meetings", ["id"],         EventsSchema, "Events", ["id"],
          "The event of a meeting. Holds for a meeting that is no part of an assembly: the meetings of an assembly are not listed in Events and are named by AssemblyMeetings.")
      ];

  /// <summary>
  /// Foreign key relationships on bare numbers in the answer, with the measurement that
  /// supports them.
  /// </summary>
  private static readonly (string, string, string[], string, string, string[], string)[]
    MeasuredForeignKeys =
      [

        ("Organisation", "Gremia",           ["organisation_id", "type_id"],              OrganisationSchema, "GremiumTypes",    ["organisation_id", "id"],          "The kind of gremium; a bare number in the answer, found in the kinds of the organisation for 168 of 168 gremia on 2026-11-23."),
        ("Events", "EventAttributes",        ["gremium_id", "field_id"],                  SettingsSchema, "EventFieldDefinitions",   ["gremium_id", "field_id"],        "The definition of the field; a bare number, found for 2 591 of 2 591 values on 2026-11-23."),
        ("Modules", "ModuleItemValues",      ["organisation_id", "module_id", "field_id"], SettingsSchema, "ModuleFieldDefinitions", ["organisation_id", "module_id", "field_id"], "The definition of the field; a bare number, found for 1 490 of 1 490 values on 2026-11-23. One organisation has registers without settings.")
      ];

  /// <summary>
  /// Columns measured to identify a row of a table which holds no primary key.
  /// </summary>
  private static readonly (string, string, string[], string)[]
    MeasuredUniqueKeys =
      [

        ("Media", "Media",          ["id"], "Unique over 19 of 19 recordings of 30 organisations on 2026-11-23; no route serves a recording by its id."),
        ("Media", "MediaByEventId", ["id"], "Unique over the recordings of a meeting; no route serves a recording by its id.")
      ];

  /// <summary>
  /// DateTime cannot be a C# const, so these values are static readonly and are built once, when
  /// the class is first used.
  /// </summary>
  private static readonly DateTime DRIVER_CREATED_ON          = new(2026, 11, 23);
  private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new(2026, 11, 23);
  /// <summary>
  /// Built from year, month and day only, so its time is midnight and its Kind is Unspecified, not
  /// local time or UTC.
  /// </summary>
  private static readonly DateTime DefaultWindowStart = new(2010, 1, 1);

  /// <summary>
  /// Path of a document: two numbers after /document/, optionally followed by a query.
  /// </summary>
  private static readonly Regex DocumentPathRegex =
    new(@"/document/\d+/\d+(\?|$)", RegexOptions.Compiled | RegexOptions.CultureInvariant);
}
