/*
 * Declares the Notubiz tables of the provider and turns failed Notubiz responses into errors.
 * Constants hold row estimates, cost notes that are appended to table descriptions, and page and
 * slice sizes. Tuple arrays record references, conditional references, bare-number references and
 * unique keys between the tables. Each Define method handles one schema. For every table it passes
 * a schema name, table name, ObjectKind, route template, key columns, row estimate and description
 * to A, then makes one call per column. GetErrorFromResponseContent reads the status code and the
 * JSON body and picks one error code per case, or returns null for the statuses it does not map.
 */
using System.Text.Json.Nodes;

using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Notubiz;

/// <summary>
/// Retrieves information from Notubiz with an Draritix SQL statement.
///
/// The driver reads the selected organisations, chosen with use such as use 1550@nbz.
/// </summary>
public partial class NotubizProvider : JsonProviderFromHttpBase, IFileManagementProvider, IConnectionDataProvider, IFileManagementWebAddressProvider
{
  private const string ProviderName = "Notubiz";
  /// <summary>
  /// Schema names. The Define methods and the reference tuples write the same words as literals,
  /// such as "Organisation", so renaming a schema means changing these constants and every literal
  /// together.
  /// </summary>
  internal const string DirectorySchema = "Directory";
  internal const string OrganisationSchema = "Organisation";
  internal const string SettingsSchema = "Settings";
  internal const string ModulesSchema = "Modules";
  internal const string EventsSchema = "Events";
  internal const string DocumentsSchema = "Documents";
  internal const string MediaSchema = "Media";
  internal const string PeopleSchema = "People";
  internal const string FoldersSchema = "Folders";

  /// <summary>
  /// Row estimates handed to A for the tables. Several are shared: GremiumRowEstimate by Gremia and
  /// GremiumRetentionPeriods, EventRowEstimate by Events and AssemblyMeetings, MeetingRowEstimate
  /// by Meetings and MeetingModuleItems, AgendaItemRowEstimate by AgendaItems and
  /// AgendaItemModuleItems, and DocumentRowEstimate by the three document link tables.
  /// </summary>
  private const long OrganisationRowEstimate = 400;
  private const long GremiumRowEstimate = 6000;
  private const long GremiumTypeRowEstimate = 4000;
  private const long FieldDefinitionRowEstimate = 50000;
  private const long ModuleRowEstimate = 1500;
  private const long ModuleItemRowEstimate = 500000;
  private const long ModuleItemValueRowEstimate = 3000000;
  private const long EventRowEstimate = 40000;
  private const long MeetingRowEstimate = 35000;
  private const long AgendaItemRowEstimate = 500000;
  private const long DocumentRowEstimate = 1000000;
  private const long ModuleFieldDefinitionRowEstimate = 15000;
  private const long SpeakerRowEstimate = 300000;
  private const long PartyRowEstimate = 4000;
  private const long DefaultRowEstimate = 5000;
  /// <summary>
  /// The cost notes are appended to descriptions by string interpolation, right after the last
  /// sentence, so each one begins with a space. This note ends the Speakers description.
  /// </summary>
  private const string PerOrganisationNote = " One request per selected organisation; narrow it with use, for instance use 1550@nbz.";
  /// <summary>
  /// Appended to the ten listing tables of DefineEventTables but not to their by-id table
  /// functions. As a worked number, two hours at 60 requests a minute is about 7 200 requests,
  /// roughly 18 per organisation for 407 organisations.
  /// </summary>
  private const string WindowNote = " Read for the window of the connection, by default from 2010 to the end of next year, a calendar year at a time and 200 events per request; a filter on start_date narrows the window. All 407 organisations over that window take almost two hours at 60 requests a minute, so select an organisation with use and a period.";
  /// <summary>
  /// Placed before WindowNote in the meeting tables. The range follows from the rate: 50 events at
  /// 60 a minute take under a minute, and 270 events take 4.5 minutes, hence 1 to 5 minutes.
  /// </summary>
  private const string PerMeetingNote = " Costs one request per meeting of the window, after the listing of the events: a typical year of an organisation holds 50 to 270 events, 1 to 5 minutes at 60 requests a minute. For one meeting use the table functions MeetingById and AgendaItemsByMeetingId, which take one request.";
  /// <summary>
  /// Ends the description of every by-id table function in the event and document schemas and of
  /// SpeakerIndexationsByEventId.
  /// </summary>
  private const string PerCallNote = " One request per call; an id Notubiz does not know answers no rows.";
  private const string SettingsNote = " From the settings of the organisation, about 110 to 210 KB per organisation. One request per selected organisation; narrow it with use, for instance use 1550@nbz.";
  /// <summary>
  /// The worked number matches RegisterSliceSize: 10 000 entries divided by 500 per slice gives 20
  /// requests for one register.
  /// </summary>
  private const string RegisterNote = " Read per register in slices of 500 entries by id: a register of 10 000 entries takes 20 requests. A filter on module_id, on id or on main_date is passed to Notubiz. One request per selected organisation; narrow it with use, for instance use 1550@nbz.";
  private const string PersonalDataNote = " Holds names and addresses of public officials as Notubiz publishes them, which is personal data.";
  private const string BaseUrl = "https://api.notubiz.nl";
  /// <summary>
  /// The version of the driver.
  ///
  /// This is the version of the driver, not of the API of Notubiz.
  /// </summary>
  internal const string DriverVersion = "1.17.0";
  /// <summary>
  /// The address of Notubiz itself.
  /// </summary>
  internal const string SiteDomain = "notubiz.nl";
  private DateTime? referenceDateUtc;

  /// <summary>
  /// GetErrorFromResponseContent compares the Notubiz message ordinally with these same texts,
  /// written there as literals, so a change here must be made there too.
  /// </summary>
  internal const string NonActiveMessage = "This organisation is non-active.";
  internal const string UnknownOrganisationMessage = "This organisation does not exist.";

  private PartitionCollection partitions;
  private FileManagementTree fileManagementTree;

  private const int PageLimit = 500;

  /// <summary>
  /// The most events read per request.
  /// </summary>
  internal const int EventPageSize = 200;
  /// <summary>
  /// The number of register entries read per slice.
  /// </summary>
  internal const int RegisterSliceSize = 500;

  /// <summary>
  /// Each tuple links ColumnNames of a child table to KeyColumnNames of a parent table, in the same
  /// order. ModuleItems points at Modules on two columns, because the register id repeats across
  /// organisations, and at Organisations by organisation_id alone. AgendaItems refers to itself
  /// through parent_id for sub-items. Meetings refers to Events through parent_id. AssemblyMeetings
  /// points both at Events, for the assembly, and at Meetings. Media links event_id to Meetings
  /// rather than to Events.
  /// </summary>
  private static readonly (string DriverSchemaName, string DataContainerName, string[] ColumnNames, string ParentObjectName, string ParentDataContainerName, string[] KeyColumnNames)[] References = [
       ("Organisation", "OrganisationDetails", ["organisation_id"], "Directory", "Organisations", ["id"])
       ,("Organisation", "OrganisationDomains", ["organisation_id"], "Directory", "Organisations", ["id"])
       ,("Organisation", "OrganisationFeatures", ["organisation_id"], "Directory", "Organisations", ["id"])
       ,("Organisation", "GremiumTypes", ["organisation_id"], "Directory", "Organisations", ["id"])
       ,("Organisation", "Gremia", ["organisation_id"], "Directory", "Organisations", ["id"])
       ,("Organisation", "GremiumPermissionGroups", ["gremium_id"], "Organisation", "Gremia", ["id"])
       ,("Organisation", "GremiumRetentionPeriods", ["gremium_id"], "Organisation", "Gremia", ["id"])
       ,("Settings", "EventFieldDefinitions", ["gremium_id"], "Organisation", "Gremia", ["id"])
       ,("Settings", "AgendaItemFieldDefinitions", ["gremium_id"], "Organisation", "Gremia", ["id"])
       ,("Modules", "Modules", ["organisation_id"], "Directory", "Organisations", ["id"])
       ,("Modules", "ModuleItems", ["organisation_id"], "Directory", "Organisations", ["id"])
       ,("Modules", "ModuleItems", ["organisation_id", "module_id"], "Modules", "Modules", ["organisation_id", "id"])
       ,("Modules", "ModuleItemValues", ["module_item_id"], "Modules", "ModuleItems", ["id"])
       ,("Modules", "ModuleItemDocuments", ["module_item_id"], "Modules", "ModuleItems", ["id"])
       ,("Events", "Events", ["organisation_id"], "Directory", "Organisations", ["id"])
       ,("Events", "EventAttributes", ["event_id"], "Events", "Events", ["id"])
       ,("Events", "AssemblyMeetings", ["assembly_id"], "Events", "Events", ["id"])
       ,("Events", "AssemblyMeetings", ["meeting_id"], "Events", "Meetings", ["id"])
       ,("Events", "Meetings", ["organisation_id"], "Directory", "Organisations", ["id"])
       ,("Events", "Meetings", ["parent_id"], "Events", "Events", ["id"])
       ,("Events", "AgendaItems", ["meeting_id"], "Events", "Meetings", ["id"])
       ,("Events", "AgendaItems", ["parent_id"], "Events", "AgendaItems", ["id"])
       ,("Events", "AgendaItemAttributes", ["agenda_item_id"], "Events", "AgendaItems", ["id"])
       ,("Events", "MeetingDocuments", ["meeting_id"], "Events", "Meetings", ["id"])
       ,("Events", "AgendaItemDocuments", ["agenda_item_id"], "Events", "AgendaItems", ["id"])
       ,("Events", "MeetingModuleItems", ["meeting_id"], "Events", "Meetings", ["id"])
       ,("Events", "MeetingModuleItems", ["module_item_id"], "Modules", "ModuleItems", ["id"])
       ,("Events", "AgendaItemModuleItems", ["agenda_item_id"], "Events", "AgendaItems", ["id"])
       ,("Events", "AgendaItemModuleItems", ["module_item_id"], "Modules", "ModuleItems", ["id"])
       ,("Media", "Media", ["event_id"], "Events", "Meetings", ["id"])
       ,("People", "Speakers", ["organisation_id"], "Directory", "Organisations", ["id"])
       ,("Folders", "Folders", ["organisation_id"], "Directory", "Organisations", ["id"])
       ,("Folders", "FolderAttributes", ["folder_id"], "Folders", "Folders", ["id"])
   ];

  /// <summary>
  /// References that hold unless Notubiz hides the referenced row, and how.
  /// </summary>
  private static readonly (string DriverSchemaName, string DataContainerName, string[] ColumnNames, string ParentObjectName, string ParentDataContainerName, string[] KeyColumnNames, string Note)[] ConditionalReferences = [
       ("Events", "Events", ["gremium_id"], "Organisation", "Gremia", ["id"], """
        The gremium that meets. Holds unless Notubiz hides the gremium from the list of the organisation: 1 of 963 events measured on 2026-11-23 named such a gremium.
        """)
       ,("Events", "Meetings", ["gremium_id"], "Organisation", "Gremia", ["id"], """
        The gremium that meets. Holds unless Notubiz hides the gremium from the list of the organisation.
        """)
       ,("Events", "Meetings", ["id"], "Events", "Events", ["id"], """
        The event of a meeting. Holds for a meeting that is no part of an assembly: the meetings of an assembly are not listed in Events and are named by AssemblyMeetings.
        """)
   ];

  /// <summary>
  /// References of a bare number, and how.
  /// </summary>
  private static readonly (string DriverSchemaName, string DataContainerName, string[] ColumnNames, string ParentObjectName, string ParentDataContainerName, string[] KeyColumnNames, string Note)[] BareNumberReferences = [
       ("Organisation", "Gremia", ["organisation_id", "type_id"], "Organisation", "GremiumTypes", ["organisation_id", "id"], """
        The kind of gremium; a bare number in the answer, found in the kinds of the organisation for 168 of 168 gremia on 2026-11-23.
        """)
       ,("Events", "EventAttributes", ["gremium_id", "field_id"], "Settings", "EventFieldDefinitions", ["gremium_id", "field_id"], """
        The definition of the field; a bare number, found for 2 591 of 2 591 values on 2026-11-23.
        """)
       ,("Modules", "ModuleItemValues", ["organisation_id", "module_id", "field_id"], "Settings", "ModuleFieldDefinitions", ["organisation_id", "module_id", "field_id"], """
        The definition of the field; a bare number, found for 1 490 of 1 490 values on 2026-11-23. One organisation has registers without settings.
        """)
   ];

  /// <summary>
  /// Candidate keys that were unique over every row measured.
  /// </summary>
  private static readonly (string DriverSchemaName, string DataContainerName, string[] ColumnNames, string Note)[] UniqueKeys = [
       ("Media", "Media", ["id"], """
        Unique over 19 of 19 recordings of 30 organisations on 2026-11-23; no route serves a recording by its id.
        """)
       ,("Media", "MediaByEventId", ["id"], """
        Unique over the recordings of a meeting; no route serves a recording by its id.
        """)
   ];
  /// <summary>
  /// The day the driver was implemented.
  /// </summary>
  private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2026, 11, 23);
  /// <summary>
  /// The last day the driver was fully reviewed.
  /// </summary>
  private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2026, 11, 23);
  /// <summary>
  /// The start of the default window of the connection.
  /// </summary>
  private static readonly DateTime DefaultWindowStart = new DateTime(2010, 1, 1);

  /// <summary>
  /// The address of one version of a document.
  /// </summary>
  private static readonly System.Text.RegularExpressions.Regex VersionedDocumentUrlRegex = new(
    @"/document/\d+/\d+(\?|$)",
    System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.CultureInvariant);

  /// <summary>
  /// Describes the seven tables of the Organisation schema. The first four use the route
  /// /organisations/{id} and the last three use /organisations/{id}/gremia. Each table is followed
  /// by one call per column, passing a name, a type name, a flag and a description; every column
  /// that belongs to a key is passed false.
  /// </summary>
  private void DefineOrganisationTables(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
  {
    // The only table here keyed by a single column named as a string, organisation_id. The other
    // tables pass null in that place and give their key as an array instead.
    var objectDefinitionOrganisationDetails = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Organisation", "OrganisationDetails", ObjectKind.OrganisationDetails, "/organisations/{id}", true, "organisation_id", null, null, OrganisationRowEstimate, """
      The details of every selected organisation. An organisation that no longer uses Notubiz answers no row and a warning. One request per selected organisation; narrow it with use, for instance use 1550@nbz.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionOrganisationDetails, "organisation_id", "int64", false, """
      The organisation.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionOrganisationDetails, "name", "string", false, """
      The name of the organisation.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionOrganisationDetails, "logo_url", "string", true, """
      Where the logo is published.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionOrganisationDetails, "latitude", "decimal", true, """
      The latitude in degrees.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionOrganisationDetails, "longitude", "decimal", true, """
      The longitude in degrees.
      """);
    // A datetime column whose description promises UTC. The sibling tables use the same wording
    // for creation_date and last_modified.
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionOrganisationDetails, "last_change", "datetime", true, """
      When the organisation last changed its settings, UTC.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionOrganisationDetails, "public_site", "string", true, """
      The first public site of the organisation, such as ermelo.raadsinformatie.nl.
      """);

    // Keyed by organisation_id and domain, with the literal estimate 800. A site is identified by
    // its host name within an organisation; position only orders the list.
    var objectDefinitionOrganisationDomains = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Organisation", "OrganisationDomains", ObjectKind.OrganisationDomains, "/organisations/{id}", true, null, ["organisation_id", "domain"], null, 800, """
      The public sites of every selected organisation, such as ermelo.raadsinformatie.nl and ermelo.notubiz.nl. One request per selected organisation; narrow it with use, for instance use 1550@nbz.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionOrganisationDomains, "organisation_id", "int64", false, """
      The organisation.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionOrganisationDomains, "domain", "string", false, """
      The host name of the site.
      """);
    // Counts from 1. The first entry is the one OrganisationDetails calls public_site.
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionOrganisationDomains, "position", "int32", false, """
      The position in the list, from 1.
      """);

    // The key includes kind as well as name, so a module and a switch with the same name within
    // one organisation stay separate rows.
    var objectDefinitionOrganisationFeatures = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Organisation", "OrganisationFeatures", ObjectKind.OrganisationFeatures, "/organisations/{id}", true, null, ["organisation_id", "kind", "name"], null, 24000, """
      Which parts of Notubiz every selected organisation uses: the modules, such as voting and written questions, and about 40 switches of the product whose meaning Notubiz does not document. One request per selected organisation; narrow it with use, for instance use 1550@nbz.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionOrganisationFeatures, "organisation_id", "int64", false, """
      The organisation.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionOrganisationFeatures, "kind", "string", false, """
      module for a part of the product, switch for a setting.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionOrganisationFeatures, "name", "string", false, """
      The name Notubiz gives it, such as written_question or digital_voting.
      """);
    // enabled and custom_name describe modules while value describes switches. All three are
    // passed true, so each row can leave the columns of the other kind empty.
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionOrganisationFeatures, "enabled", "boolean", true, """
      For a module: whether the organisation uses it.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionOrganisationFeatures, "custom_name", "string", true, """
      For a module: the name the organisation gave it.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionOrganisationFeatures, "value", "string", true, """
      For a switch: its value as text.
      """);

    // Keyed by organisation_id and id. BareNumberReferences uses this pair as the target when it
    // joins Gremia.type_id together with organisation_id.
    var objectDefinitionGremiumTypes = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Organisation", "GremiumTypes", ObjectKind.GremiumTypes, "/organisations/{id}", true, null, ["organisation_id", "id"], null, GremiumTypeRowEstimate, """
      The kinds of gremium every selected organisation distinguishes, such as Raad and Commissie, with the colour of the calendar. One request per selected organisation; narrow it with use, for instance use 1550@nbz.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremiumTypes, "organisation_id", "int64", false, """
      The organisation.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremiumTypes, "id", "int64", false, """
      The id of the kind.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremiumTypes, "label", "string", true, """
      The name of the kind.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremiumTypes, "color", "string", true, """
      The colour in the calendar, such as #FF0000.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremiumTypes, "creation_date", "datetime", true, """
      When it was made, UTC.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremiumTypes, "last_modified", "datetime", true, """
      When it last changed, UTC.
      """);

    // Keyed by id alone. Events.gremium_id, Meetings.gremium_id and the per-gremium settings
    // tables refer to this id in the reference tuples.
    var objectDefinitionGremia = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Organisation", "Gremia", ObjectKind.Gremia, "/organisations/{id}/gremia", true, "id", null, null, GremiumRowEstimate, """
      The bodies of every selected organisation that meet: the council, its committees, the executive. An event names its gremium by gremium_id. One request per selected organisation; narrow it with use, for instance use 1550@nbz.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremia, "id", "int64", false, """
      The id of the gremium.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremia, "organisation_id", "int64", false, """
      The organisation.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremia, "title", "string", true, """
      The name of the gremium.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremia, "abbreviation", "string", true, """
      Its abbreviation.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremia, "body", "string", true, """
      council for the council and its committees, college for the executive.
      """);
    // Passed true because most gremia have no kind. When it is filled, it is resolved through
    // GremiumTypes together with organisation_id.
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremia, "type_id", "int64", true, """
      The kind of gremium, a row of GremiumTypes; empty for most gremia.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremia, "active", "boolean", true, """
      Whether the gremium still meets.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremia, "assemblies", "boolean", true, """
      Whether the gremium meets as an assembly of several meetings in one evening.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremia, "record_management", "boolean", true, """
      Whether its records are kept in a record management system.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremia, "creation_date", "datetime", true, """
      When it was made, UTC.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremia, "last_modified", "datetime", true, """
      When it last changed, UTC.
      """);
    // One row per gremium, body and permission group, so one gremium yields several rows.
    // organisation_id is carried along but is not part of the key.
    var objectDefinitionGremiumPermissionGroups = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Organisation", "GremiumPermissionGroups", ObjectKind.GremiumPermissionGroups, "/organisations/{id}/gremia", true, null, ["gremium_id", "body", "permission_group"], null, 24000, """
      Who may see the content of every gremium, per body. Only content of the group public is answered by the driver; the others are members of the council and the staff. One request per selected organisation; narrow it with use, for instance use 1550@nbz.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremiumPermissionGroups, "gremium_id", "int64", false, """
      The gremium.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremiumPermissionGroups, "organisation_id", "int64", false, """
      The organisation.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremiumPermissionGroups, "body", "string", false, """
      council, college or other.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremiumPermissionGroups, "permission_group", "string", false, """
      public, members, content_management, agendacommission or not_public.
      """);
    // The key takes selection_list_number as well as selection_list_id, so one gremium can hold
    // several categories of the same selection list.
    var objectDefinitionGremiumRetentionPeriods = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Organisation", "GremiumRetentionPeriods", ObjectKind.GremiumRetentionPeriods, "/organisations/{id}/gremia", true, null, ["gremium_id", "selection_list_id", "selection_list_number"], null, GremiumRowEstimate, """
      How long the records of every gremium are kept, per selection list of the archives. One request per selected organisation; narrow it with use, for instance use 1550@nbz.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremiumRetentionPeriods, "gremium_id", "int64", false, """
      The gremium.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremiumRetentionPeriods, "organisation_id", "int64", false, """
      The organisation.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremiumRetentionPeriods, "selection_list_id", "int64", false, """
      The selection list.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremiumRetentionPeriods, "selection_list_description", "string", true, """
      Its name, such as VNG Selectielijst 2017.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremiumRetentionPeriods, "selection_list_start_date", "date", true, """
      Since when the list applies.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremiumRetentionPeriods, "selection_list_number_id", "int64", true, """
      The id of the category of the list.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremiumRetentionPeriods, "selection_list_number", "string", false, """
      The number of the category, such as 19.1.7.
      """);
    // Empty is meaningful here: per the description, it marks records the list says to keep, not a
    // missing value.
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionGremiumRetentionPeriods, "selection_list_retention_period", "string", true, """
      How long the records are kept; empty when the list says to keep them.
      """);
  }

  /// <summary>
  /// Describes the six field definition tables of the Settings schema, all read from
  /// /organisations/{id}/entity_type_settings. Two per-gremium tables are built in one loop, then
  /// ResolutionFieldDefinitions, two per-organisation tables in a second loop, and finally
  /// ModuleFieldDefinitions.
  /// </summary>
  private void DefineSettingsTables(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
  {
    // The tuple gives the table name, the ObjectKind and the word used in the description. For
    // example, "events" produces "the numbered fields of its events".
    foreach (var (tableName, objectName, description) in new[]
    {
      ("EventFieldDefinitions", ObjectKind.EventFieldDefinitions, "events"),
      ("AgendaItemFieldDefinitions", ObjectKind.AgendaItemFieldDefinitions, "agenda items"),
    })
    {
      // Keyed by gremium_id and field_id. BareNumberReferences joins EventAttributes on this same
      // pair to name the field of an event value.
      var objectDefinitionDefinitions = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Settings", tableName, objectName, "/organisations/{id}/entity_type_settings", true, null, ["gremium_id", "field_id"], null, FieldDefinitionRowEstimate, $"""
        The names every gremium of the selected organisations gives to the numbered fields of its {description}; join on field_id to read the values with their name. From the settings of the organisation, about 110 to 210 KB per organisation. One request per selected organisation; narrow it with use, for instance use 1550@nbz.
        """);
      A(owner, executionOptions, sqlExecutionStep, objectDefinitionDefinitions, "organisation_id", "int64", false, """
        The organisation.
        """);
      A(owner, executionOptions, sqlExecutionStep, objectDefinitionDefinitions, "gremium_id", "int64", false, """
        The gremium.
        """);
      // This four-argument call of A also closes ResolutionFieldDefinitions, the two
      // per-organisation tables and ModuleFieldDefinitions, after their own columns.
      A(owner, executionOptions, sqlExecutionStep, objectDefinitionDefinitions);
      // Only agenda items get the two preview columns; they pair with the preview column of
      // AgendaItemAttributes.
      if (objectName == ObjectKind.AgendaItemFieldDefinitions)
      {
        A(owner, executionOptions, sqlExecutionStep, objectDefinitionDefinitions, "preview_enabled", "boolean", true, """
          Whether the field can be shown in the preview of the agenda.
          """);
        A(owner, executionOptions, sqlExecutionStep, objectDefinitionDefinitions, "preview_checked", "boolean", true, """
          Whether the field is shown in the preview by default.
          """);
      }
    }

    // The key includes entity because one gremium defines fields both for resolution and for
    // resolution_agenda_point, and the same field_id may occur in both.
    var objectDefinitionResolutionFieldDefinitions = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Settings", "ResolutionFieldDefinitions", ObjectKind.ResolutionFieldDefinitions, "/organisations/{id}/entity_type_settings", true, null, ["gremium_id", "entity", "field_id"], null, FieldDefinitionRowEstimate, """
      The names every gremium of the selected organisations gives to the numbered fields of its resolutions and of the agenda items of a resolution. From the settings of the organisation, about 110 to 210 KB per organisation. One request per selected organisation; narrow it with use, for instance use 1550@nbz.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionResolutionFieldDefinitions, "organisation_id", "int64", false, """
      The organisation.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionResolutionFieldDefinitions, "gremium_id", "int64", false, """
      The gremium.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionResolutionFieldDefinitions, "entity", "string", false, """
      resolution or resolution_agenda_point.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionResolutionFieldDefinitions);

    // These tables are per organisation rather than per gremium, so the key is organisation_id and
    // field_id, and the literal 4000 replaces the field definition estimate.
    foreach (var (tableName, objectName, description) in new[]
    {
      ("DocumentFieldDefinitions", ObjectKind.DocumentFieldDefinitions, "documents"),
      ("FolderFieldDefinitions", ObjectKind.FolderFieldDefinitions, "dossiers"),
    })
    {
      var objectDefinitionDefinitions = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Settings", tableName, objectName, "/organisations/{id}/entity_type_settings", true, null, ["organisation_id", "field_id"], null, 4000, $"""
        The names every selected organisation gives to the numbered fields of its {description}. From the settings of the organisation, about 110 to 210 KB per organisation. One request per selected organisation; narrow it with use, for instance use 1550@nbz.
        """);
      A(owner, executionOptions, sqlExecutionStep, objectDefinitionDefinitions, "organisation_id", "int64", false, """
        The organisation.
        """);
      A(owner, executionOptions, sqlExecutionStep, objectDefinitionDefinitions);
    }

    // Keyed by organisation_id, module_id and field_id, the same triple BareNumberReferences takes
    // from ModuleItemValues. Registers without settings leave those values unmatched.
    var objectDefinitionModuleFieldDefinitions = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Settings", "ModuleFieldDefinitions", ObjectKind.ModuleFieldDefinitions, "/organisations/{id}/entity_type_settings", true, null, ["organisation_id", "module_id", "field_id"], null, ModuleFieldDefinitionRowEstimate, """
      The names every selected organisation gives to the numbered fields of the entries of its registers; join on module_id and field_id to read the values of ModuleItemValues with their name. One organisation of 30 measured has registers without settings. From the settings of the organisation, about 110 to 210 KB per organisation. One request per selected organisation; narrow it with use, for instance use 1550@nbz.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleFieldDefinitions, "organisation_id", "int64", false, """
      The organisation.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleFieldDefinitions, "module_id", "int64", false, """
      The register.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleFieldDefinitions, "module_name", "string", true, """
      The name Notubiz gives the register.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleFieldDefinitions, "module_custom_name", "string", true, """
      The name the organisation gave it.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleFieldDefinitions);
  }

  /// <summary>
  /// Describes the five tables of the Modules schema. Modules is read per organisation;
  /// ModuleItems, ModuleItemValues and ModuleItemDocuments share the route /modules/{module}/items,
  /// and their rows are split out of each entry by ModuleItemRowEnumerator. ModuleItemById reads a
  /// single entry.
  /// </summary>
  private void DefineModuleTables(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
  {
    // Keyed by organisation_id and id because the description says the id names the same register
    // in every organisation. The id alone would repeat across organisations.
    var objectDefinitionModules = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Modules", "Modules", ObjectKind.Modules, "/organisations/{id}/modules", true, null, ["organisation_id", "id"], null, ModuleRowEstimate, """
      The registers of every selected organisation, such as incoming documents, written questions, motions and commitments. The id is the same register in every organisation; the name may differ. One request per selected organisation; narrow it with use, for instance use 1550@nbz.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModules, "organisation_id", "int64", false, """
      The organisation.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModules, "id", "int64", false, """
      The register, such as 4 for written questions.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModules, "name", "string", true, """
      The name Notubiz gives the register.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModules, "custom_name", "string", true, """
      The name the organisation gave it; often empty.
      """);

    // Keyed by id alone, and read per register in slices of RegisterSliceSize.
    // ModuleItemRowEnumerator builds its rows with the ModuleItems kind.
    var objectDefinitionModuleItems = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Modules", "ModuleItems", ObjectKind.ModuleItems, "/modules/{module}/items", true, "id", null, null, ModuleItemRowEstimate, """
      The entries of the registers of every selected organisation, such as a written question or a motion. The fields of an entry are in ModuleItemValues. Read per register in slices of 500 entries by id: a register of 10 000 entries takes 20 requests. A filter on module_id, on id or on main_date is passed to Notubiz. One request per selected organisation; narrow it with use, for instance use 1550@nbz.
      """);
    a(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleItems);

    // The key of entry, field and value_position matches ModuleItemRowEnumerator, which numbers
    // the values of each field from 1. A field that holds several values therefore gives several
    // rows.
    var objectDefinitionModuleItemValues = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Modules", "ModuleItemValues", ObjectKind.ModuleItemValues, "/modules/{module}/items", true, null, ["module_item_id", "field_id", "value_position"], null, ModuleItemValueRowEstimate, """
      Every value of every field of the entries of the registers, one row per value. A value that points at a party, a person, a gremium or an agenda item names it in reference_label. Read per register in slices of 500 entries by id: a register of 10 000 entries takes 20 requests. A filter on module_id, on id or on main_date is passed to Notubiz. One request per selected organisation; narrow it with use, for instance use 1550@nbz.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleItemValues, "module_item_id", "int64", false, """
      The entry.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleItemValues, "organisation_id", "int64", false, """
      The organisation.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleItemValues, "module_id", "int64", false, """
      The register.
      """);
    // ModuleItemRowEnumerator takes the title from field 1 and main_date from field 15 of the
    // entry.
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleItemValues, "field_id", "int64", false, """
      The number of the field, such as 1 for the title and 15 for the date.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleItemValues, "label", "string", true, """
      The name the organisation gave the field.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleItemValues, "data_type", "string", true, """
      varchar, text, integer, datetime or document.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleItemValues, "field_order", "int32", true, """
      The position of the field on the screen.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleItemValues, "multiple", "boolean", true, """
      Whether the field holds several values.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleItemValues, "visible", "string", true, """
      Where the field is shown: both, detail or overview.
      """);
    // The numbering restarts at 1 for every field of an entry. Two fields with one value each
    // therefore both have value_position 1.
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleItemValues, "value_position", "int32", false, """
      The position of the value in the field, from 1.
      """);
    // When the value is a document, ModuleItemRowEnumerator stores the id of the document instead
    // of the content.
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleItemValues, "value", "string", true, """
      The value as text; for a document the id of the document.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleItemValues, "reference_model", "string", true, """
      What the value points at: agenda_item, role, party, person, gremium, module_item, event or theme_file.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleItemValues, "reference_label", "string", true, """
      The name of what the value points at.
      """);

    // The documents of the entries of the registers, next to their values.
    var objectDefinitionModuleItemDocuments = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Modules", "ModuleItemDocuments", ObjectKind.ModuleItemDocuments, "/modules/{module}/items", true, null, ["module_item_id", "document_id"], null, DocumentRowEstimate, """
      The documents of the entries of the registers. The file is DocumentFileById. Read per register in slices of 500 entries by id: a register of 10 000 entries takes 20 requests. A filter on module_id, on id or on main_date is passed to Notubiz. One request per selected organisation; narrow it with use, for instance use 1550@nbz.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleItemDocuments, "module_item_id", "int64", false, """
      The entry.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleItemDocuments, "organisation_id", "int64", false, """
      The organisation.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleItemDocuments, "module_id", "int64", false, """
      The register.
      """);
    // Passed true because ModuleItemRowEnumerator copies the fieldId that comes with each
    // document, which is empty for an attachment.
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleItemDocuments, "field_id", "int64", true, """
      The field holding the document; empty for an attachment.
      """);
    c(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleItemDocuments);

    // A table function. The route has a fixed 0 where the listing route has {module}. The entry id
    // comes from the module_item_id parameter, and the estimate is 1 row.
    var objectDefinitionModuleItemById = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Modules", "ModuleItemById", ObjectKind.ModuleItemById, "/modules/0/items/{id}", false, "id", null, a(owner, executionOptions, "module_item_id", """
      The id of the entry, such as a module_item_id of an agenda item.
      """), 1, """
      One entry of a register. One request per call; an id Notubiz does not know answers no rows.
      """);
    a(owner, executionOptions, sqlExecutionStep, objectDefinitionModuleItemById);
  }

  /// <summary>
  /// Describes the event tables. Events, EventAttributes and AssemblyMeetings come from the listing
  /// of events and assemblies. The other listing tables share /events/meetings/{id}, and
  /// MeetingRowEnumerator splits them out of one meeting answer. Three table functions then read a
  /// single meeting, its agenda, or one agenda item.
  /// </summary>
  private void DefineEventTables(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
  {
    // Keyed by id. WindowNote is appended here and on every following listing table, so each
    // description states the window and its cost.
    var objectDefinitionEvents = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Events", "Events", ObjectKind.Events, "/events", true, "id", null, null, EventRowEstimate, $"""
      The meetings and assemblies of every selected organisation in the window of the connection. The meetings of an assembly are not listed here; they are in Meetings. Events that only members of the council may see are listed, but their content cannot be read. A count, a filter on start_date, gremium_id or archive_state and the first or last start_date are answered by Notubiz.{WindowNote}
      """);
    B(owner, executionOptions, sqlExecutionStep, objectDefinitionEvents);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionEvents, "agenda_item_count", "int32", true, """
      The number of agenda items of a meeting.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionEvents, "document_count", "int32", true, """
      The number of documents of the event itself.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionEvents, "meetings_count", "int32", true, """
      The number of meetings of an assembly.
      """);

    // Keyed by event_id, field_id and value_position, with the literal estimate 160000.
    // BareNumberReferences adds gremium_id to find the field name in EventFieldDefinitions.
    var objectDefinitionEventAttributes = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Events", "EventAttributes", ObjectKind.EventAttributes, "/events", true, null, ["event_id", "field_id", "value_position"], null, 160000, $"""
      Every value of every numbered field of the events; the names of the fields are in EventFieldDefinitions.{WindowNote}
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionEventAttributes, "event_id", "int64", false, """
      The event.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionEventAttributes, "organisation_id", "int64", false, """
      The organisation.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionEventAttributes, "gremium_id", "int64", true, """
      The gremium.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionEventAttributes, "field_id", "int64", false, """
      The number of the field, such as 1 for the title and 50 for the location.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionEventAttributes, "value_position", "int32", false, """
      The position of the value, from 1.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionEventAttributes, "reference_model", "string", true, """
      What the value points at, when it points at something.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionEventAttributes, "value", "string", true, """
      The value as text.
      """);
    // Keyed by the assembly and meeting pair. The References tuples link assembly_id to Events and
    // meeting_id to Meetings, since the meetings of an assembly are missing from Events.
    var objectDefinitionAssemblyMeetings = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Events", "AssemblyMeetings", ObjectKind.AssemblyMeetings, "/events/assemblies/{id}", true, null, ["assembly_id", "meeting_id"], null, EventRowEstimate, $"""
      The meetings of the assemblies: an assembly is an evening of several meetings, and only this table names them. Costs one request per assembly of the window, after the listing of the events.{WindowNote}
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionAssemblyMeetings, "assembly_id", "int64", false, """
      The assembly.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionAssemblyMeetings, "meeting_id", "int64", false, """
      The meeting.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionAssemblyMeetings, "organisation_id", "int64", false, """
      The organisation.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionAssemblyMeetings, "meeting_order", "int32", true, """
      The position of the meeting in the evening.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionAssemblyMeetings, "start_date", "datetime", true, """
      When the meeting starts, UTC.
      """);

    // Keyed by id. MeetingRowEnumerator produces one row per meeting answer with the Meetings
    // kind, adding parent_id, url, template, agenda_item_count and document_count.
    var objectDefinitionMeetings = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Events", "Meetings", ObjectKind.Meetings, "/events/meetings/{id}", true, "id", null, null, MeetingRowEstimate, $"""
      The meetings of every selected organisation in the window, the meetings of assemblies included. A meeting only members of the council may see is left out with a warning.{PerMeetingNote}{WindowNote}
      """);
    // MeetingById receives the same call, so both tables get the same columns from it.
    C(owner, executionOptions, sqlExecutionStep, objectDefinitionMeetings);

    // The rows come from the Meetings enumerator's AgendaItems case, which counts a sequence from
    // 1 in list order next to the position of each item.
    var objectDefinitionAgendaItems = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Events", "AgendaItems", ObjectKind.AgendaItems, "/events/meetings/{id}", true, "id", null, null, AgendaItemRowEstimate, $"""
      The agenda items of the meetings, sub-items included as rows with a parent_id.{PerMeetingNote}{WindowNote}
      """);
    b(owner, executionOptions, sqlExecutionStep, objectDefinitionAgendaItems);

    // Keyed like EventAttributes. The rows come from each agenda item's type_data.attributes in
    // MeetingRowEnumerator, which adds agenda_item_id and meeting_id.
    var objectDefinitionAgendaItemAttributes = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Events", "AgendaItemAttributes", ObjectKind.AgendaItemAttributes, "/events/meetings/{id}", true, null, ["agenda_item_id", "field_id", "value_position"], null, 1000000, $"""
      Every value of every numbered field of the agenda items; the names of the fields are in AgendaItemFieldDefinitions.{PerMeetingNote}{WindowNote}
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionAgendaItemAttributes, "agenda_item_id", "int64", false, """
      The agenda item.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionAgendaItemAttributes, "meeting_id", "int64", false, """
      The meeting.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionAgendaItemAttributes, "field_id", "int64", false, """
      The number of the field, such as 1 for the title.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionAgendaItemAttributes, "value_position", "int32", false, """
      The position of the value, from 1.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionAgendaItemAttributes, "reference_model", "string", true, """
      What the value points at, when it points at something.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionAgendaItemAttributes, "preview", "boolean", true, """
      Whether the value is shown in the preview of the agenda.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionAgendaItemAttributes, "value", "string", true, """
      The value as text.
      """);

    // Keyed by meeting_id and document_id. MeetingRowEnumerator skips a document id it has already
    // yielded for the meeting, so a repeated document does not break the key.
    var objectDefinitionMeetingDocuments = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Events", "MeetingDocuments", ObjectKind.MeetingDocuments, "/events/meetings/{id}", true, null, ["meeting_id", "document_id"], null, DocumentRowEstimate, $"""
      The documents of the meetings themselves, such as the invitation; the documents of the agenda items are in AgendaItemDocuments.{PerMeetingNote}{WindowNote}
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionMeetingDocuments, "meeting_id", "int64", false, """
      The meeting.
      """);
    // Passed true because the enumerator takes it from the organisation object of the meeting
    // answer, and a missing object gives no value.
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionMeetingDocuments, "organisation_id", "int64", true, """
      The organisation.
      """);
    c(owner, executionOptions, sqlExecutionStep, objectDefinitionMeetingDocuments);

    // Keyed by agenda_item_id and document_id. The enumerator tracks seen ids per agenda item, so
    // one document attached to two items gives two rows.
    var objectDefinitionAgendaItemDocuments = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Events", "AgendaItemDocuments", ObjectKind.AgendaItemDocuments, "/events/meetings/{id}", true, null, ["agenda_item_id", "document_id"], null, DocumentRowEstimate, $"""
      The documents of the agenda items: proposals, letters, minutes. The file is DocumentFileById.{PerMeetingNote}{WindowNote}
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionAgendaItemDocuments, "agenda_item_id", "int64", false, """
      The agenda item.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionAgendaItemDocuments, "meeting_id", "int64", false, """
      The meeting.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionAgendaItemDocuments, "organisation_id", "int64", true, """
      The organisation.
      """);
    c(owner, executionOptions, sqlExecutionStep, objectDefinitionAgendaItemDocuments);

    // Keyed by meeting_id and module_item_id and de-duplicated the same way in
    // MeetingRowEnumerator. It borrows MeetingRowEstimate.
    var objectDefinitionMeetingModuleItems = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Events", "MeetingModuleItems", ObjectKind.MeetingModuleItems, "/events/meetings/{id}", true, null, ["meeting_id", "module_item_id"], null, MeetingRowEstimate, $"""
      The register entries linked to the meetings themselves.{PerMeetingNote}{WindowNote}
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionMeetingModuleItems, "meeting_id", "int64", false, """
      The meeting.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionMeetingModuleItems, "module_item_id", "int64", false, """
      The entry, a row of ModuleItems.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionMeetingModuleItems, "organisation_id", "int64", true, """
      The organisation.
      """);
    // Taken from the field_id of the module item in the answer. It may be absent, hence true.
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionMeetingModuleItems, "field_id", "int64", true, """
      The field of the entry that links it.
      """);
    // Keyed by agenda_item_id and module_item_id. The set of seen ids resets for each agenda item,
    // as it does for the agenda item documents.
    var objectDefinitionAgendaItemModuleItems = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Events", "AgendaItemModuleItems", ObjectKind.AgendaItemModuleItems, "/events/meetings/{id}", true, null, ["agenda_item_id", "module_item_id"], null, AgendaItemRowEstimate, $"""
      The register entries linked to the agenda items, such as the motions submitted under an item.{PerMeetingNote}{WindowNote}
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionAgendaItemModuleItems, "agenda_item_id", "int64", false, """
      The agenda item.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionAgendaItemModuleItems, "module_item_id", "int64", false, """
      The entry, a row of ModuleItems.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionAgendaItemModuleItems, "meeting_id", "int64", false, """
      The meeting.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionAgendaItemModuleItems, "organisation_id", "int64", true, """
      The organisation.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionAgendaItemModuleItems, "field_id", "int64", true, """
      The field of the entry that links it; 54 links an entry to an agenda item.
      """);

    // A table function on the same route as Meetings, taking the meeting_id parameter and
    // estimating 1 row. An id of Events or a meeting_id of AssemblyMeetings both serve as input.
    var objectDefinitionMeetingById = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Events", "MeetingById", ObjectKind.MeetingById, "/events/meetings/{id}", false, "id", null, a(owner, executionOptions, "meeting_id", """
      The id of the meeting, such as an id of Events or a meeting_id of AssemblyMeetings.
      """), 1, $"""
      One meeting. A meeting only members of the council may see answers no rows.{PerCallNote}
      """);
    C(owner, executionOptions, sqlExecutionStep, objectDefinitionMeetingById);

    // Estimates 25 rows, the only by-id table here expecting more than one row, and gets the same
    // call b as AgendaItems.
    var objectDefinitionAgendaItemsByMeeting = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Events", "AgendaItemsByMeetingId", ObjectKind.AgendaItemsByMeetingId, "/events/meetings/{id}", false, "id", null, a(owner, executionOptions, "meeting_id", """
      The id of the meeting.
      """), 25, $"""
      The agenda of one meeting, sub-items included.{PerCallNote}
      """);
    b(owner, executionOptions, sqlExecutionStep, objectDefinitionAgendaItemsByMeeting);

    // The one event table on /agenda_items/agenda_points/{id}. It still gets the AgendaItems call
    // b, so sub-items come back in the same shape.
    var objectDefinitionAgendaItemById = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Events", "AgendaItemById", ObjectKind.AgendaItemById, "/agenda_items/agenda_points/{id}", false, "id", null, a(owner, executionOptions, "agenda_item_id", """
      The id of the agenda item.
      """), 1, $"""
      One agenda item with its sub-items.{PerCallNote}
      """);
    b(owner, executionOptions, sqlExecutionStep, objectDefinitionAgendaItemById);
  }

  /// <summary>
  /// Describes four table functions that each read one document: its details, its versions, its
  /// connections and its file. The first three take their parameter from A(ref requestContext),
  /// built from one RequestContext that holds owner and executionOptions.
  /// </summary>
  private void DefineDocumentTables(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
  {
    // The context is filled before its first use and passed by ref to every call, so anything A
    // writes into it carries over to the next table.
    var requestContext = new RequestContext();
    requestContext.owner = owner;
    requestContext.executionOptions = executionOptions;

    // Keyed by document_id, with an estimate of 1 row.
    var objectDefinitionDocumentById = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Documents", "DocumentById", ObjectKind.DocumentById, "/document/{id}", false, "document_id", null, A(ref requestContext), 1, $"""
      One document without its file.{PerCallNote}
      """);
    c(owner, executionOptions, sqlExecutionStep, objectDefinitionDocumentById);

    // Keyed by document_id and version, estimating 2 rows. Any version listed here can be passed
    // to DocumentFileById.
    var objectDefinitionDocumentVersionsById = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Documents", "DocumentVersionsById", ObjectKind.DocumentVersionsById, "/document/{id}", false, null, ["document_id", "version"], A(ref requestContext), 2, $"""
      The versions of one document; every version can be read with DocumentFileById.{PerCallNote}
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionDocumentVersionsById, "document_id", "int64", false, """
      The document.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionDocumentVersionsById, "version", "int32", false, """
      The version.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionDocumentVersionsById, "is_current", "boolean", false, """
      Whether it is the current version.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionDocumentVersionsById, "type", "string", true, """
      file for a file.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionDocumentVersionsById, "file_name", "string", true, """
      The name of the file.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionDocumentVersionsById, "mime_type", "string", true, """
      The kind of file.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionDocumentVersionsById, "file_size", "int64", true, """
      The size in bytes.
      """);

    // The key spans all four columns, because one version can be attached to several things of
    // several types.
    var objectDefinitionDocumentConnectionsById = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Documents", "DocumentConnectionsById", ObjectKind.DocumentConnectionsById, "/document/{id}", false, null, ["document_id", "version", "connection_type", "connection_id"], A(ref requestContext), 1, $"""
      Where one document is attached: connection type 1 is an agenda item, whose id is connection_id; types 16 and 17 were not resolved.{PerCallNote}
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionDocumentConnectionsById, "document_id", "int64", false, """
      The document.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionDocumentConnectionsById, "version", "int32", false, """
      The version.
      """);
    // Only type 1 is resolved to an agenda item; per the description, 16 and 17 are left as
    // numbers.
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionDocumentConnectionsById, "connection_type", "int32", false, """
      1 for an agenda item.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionDocumentConnectionsById, "connection_id", "int64", false, """
      The id of what it is attached to.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionDocumentConnectionsById, "connection_order", "int32", true, """
      The position among the documents of what it is attached to.
      """);

    // Built here rather than with A(ref requestContext) because this function takes two
    // parameters; the capacity of 2 fits them.
    var tableFunctionParametersDocumentFileById = new TableFunctionParameterList(2);
    tableFunctionParametersDocumentFileById.Add(new TableFunctionParameter(owner, executionOptions, "document_id", "int64", "number", true, null, """
      The id of the document.
      """));
    // Per its description, the version may be left empty to read the current version.
    tableFunctionParametersDocumentFileById.Add(new TableFunctionParameter(owner, executionOptions, "version", "int32", "number", false, null, """
      The version; the current one when empty.
      """));

    // The route /document/{id}/{version} is the one VersionedDocumentUrlRegex matches. A 403, or a
    // 400 without a JSON body, on it maps to itgennbz009 in GetErrorFromResponseContent.
    var objectDefinitionDocumentFileById = A(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Documents", "DocumentFileById", ObjectKind.DocumentFileById, "/document/{id}/{version}", false, null, ["document_id", "version"], tableFunctionParametersDocumentFileById, 1, $"""
      The file of one version of a document, mostly a PDF. Fetched once per machine and then answered from the shared disk cache, since a changed document gets a new version: two requests the first time, one afterwards.{PerCallNote}
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionDocumentFileById, "document_id", "int64", false, """
      The document.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionDocumentFileById, "version", "int32", false, """
      The version.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionDocumentFileById, "file_name", "string", true, """
      The name of the file.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionDocumentFileById, "mime_type", "string", true, """
      The kind of file.
      """);
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionDocumentFileById, "file_size", "int64", true, """
      The size in bytes.
      """);
    // The file itself as binary; the description says it is answered from the shared disk cache
    // after the first read.
    A(owner, executionOptions, sqlExecutionStep, objectDefinitionDocumentFileById, "contents", "binary", true, """
      The file.
      """);
  }

  /// <summary>
  /// Describes Speakers, Parties, PartyMembers and SpeakerIndexationsByEventId. It takes
  /// globalState where the other Define methods take owner, and passes it in the same position.
  /// </summary>
  private void DefinePeopleTables(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
  {
    // Keyed by id. A person who spoke in several roles gets one row per role, so person_id repeats
    // while id stays unique.
    var objectDefinitionSpeakers = A(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, "People", "Speakers", ObjectKind.Speakers, "/organisations/{id}/speakers", true, "id", null, null, SpeakerRowEstimate, $"""
      Everybody who spoke in a meeting of every selected organisation, inactive speakers included; a person who spoke in several roles has a row per role. Up to 950 KB per organisation. Holds names and addresses of public officials as Notubiz publishes them, which is personal data.{PerOrganisationNote}
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakers, "id", "int64", false, """
      The id of the speaker; SpeakerIndexationsByEventId names it as speaker_id.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakers, "person_id", "int64", true, """
      The person; the same in every role.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakers, "organisation_id", "int64", false, """
      The organisation.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakers, "active", "boolean", true, """
      Whether the speaker is active.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakers, "initials", "string", true, """
      The initials.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakers, "first_name", "string", true, """
      The first name.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakers, "last_name", "string", true, """
      The last name.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakers, "sex", "string", true, """
      m, v or n as Notubiz writes it; empty when not given.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakers, "function", "string", true, """
      The role, such as burgemeester or gespreksleider.
      """);
    // Passed true and, per the description, empty in every row measured; party membership is read
    // from PartyMembers instead.
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakers, "party", "string", true, """
      The party as text; empty in every row measured, see PartyMembers.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakers, "email", "string", true, """
      The e-mail address as published.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakers, "photo_url", "string", true, """
      Where the photo is published.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakers, "url", "string", true, """
      The public page of the speaker.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakers, "last_modified", "datetime", true, """
      When it last changed, UTC.
      """);

    // Passes no key because the group of members without a party has no id, so id cannot identify
    // every row.
    var objectDefinitionParties = A(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, "People", "Parties", ObjectKind.Parties, "/organisations/{id}/parties", true, null, null, null, PartyRowEstimate, $"""
      The parties of every selected organisation. The group of members without a party has no id. One request per selected organisation; narrow it with use, for instance use 1550@nbz.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionParties, "organisation_id", "int64", false, """
      The organisation.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionParties, "id", "int64", true, """
      The id of the party; empty for the members without a party.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionParties, "name", "string", true, """
      The name of the party.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionParties, "active", "boolean", true, """
      Whether the party is active.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionParties, "member_count", "int32", false, """
      The number of members.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionParties, "last_modified", "datetime", true, """
      When it last changed, UTC.
      """);

    // Passes no key because a person can belong to several parties and party_id is empty for
    // members without a party.
    var objectDefinitionPartyMembers = A(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, "People", "PartyMembers", ObjectKind.PartyMembers, "/organisations/{id}/parties", true, null, null, null, 40000, $"""
      The members of the parties; a person can be a member of more than one party. Holds names and addresses of public officials as Notubiz publishes them, which is personal data. One request per selected organisation; narrow it with use, for instance use 1550@nbz.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionPartyMembers, "organisation_id", "int64", false, """
      The organisation.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionPartyMembers, "party_id", "int64", true, """
      The party; empty for the members without a party.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionPartyMembers, "party_name", "string", true, """
      The name of the party.
      """);
    // Matches Speakers.person_id, not Speakers.id, since one person has a speaker row per role.
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionPartyMembers, "person_id", "int64", false, """
      The person, the person_id of Speakers.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionPartyMembers, "initials", "string", true, """
      The initials.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionPartyMembers, "full_name", "string", true, """
      The full name.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionPartyMembers, "first_name", "string", true, """
      The first name.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionPartyMembers, "last_name_prefix", "string", true, """
      The prefix of the last name, such as van der.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionPartyMembers, "last_name", "string", true, """
      The last name.
      """);

    // A table function on /events/{id}, taking the event_id parameter and estimating 100 rows, one
    // for each moment a speaker starts.
    var objectDefinitionSpeakerIndexations = A(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, "People", "SpeakerIndexationsByEventId", ObjectKind.SpeakerIndexationsByEventId, "/events/{id}", false, "id", null, a(globalState, executionOptions, "event_id", """
      The id of the meeting.
      """), 100, $"""
      Who spoke when in one meeting, per agenda item, from the older XML layer of Notubiz: one row per moment a speaker starts. Only organisations that record speakers answer rows; see Organisations.speaker_indexations_enabled. About 300 KB for a council meeting. Holds names and addresses of public officials as Notubiz publishes them, which is personal data.{PerCallNote}
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakerIndexations, "id", "int64", false, """
      The id of the moment.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakerIndexations, "event_id", "int64", false, """
      The meeting.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakerIndexations, "agenda_item_id", "int64", true, """
      The agenda item discussed.
      """);
    // Matches Speakers.id, the role row, not person_id.
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakerIndexations, "speaker_id", "int64", true, """
      The speaker, a row of Speakers.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakerIndexations, "speaker_name", "string", true, """
      The name of the speaker as the meeting names it.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakerIndexations, "speaker_function", "string", true, """
      The role of the speaker in the meeting.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakerIndexations, "speaker_party", "string", true, """
      The party of the speaker in the meeting.
      """);
    // Counted from the start of the recording; for example, 125 means two minutes and five seconds
    // in.
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakerIndexations, "start_seconds", "int32", true, """
      Where the speaker starts, in seconds from the start of the recording.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakerIndexations, "url", "string", true, """
      The public page of the moment.
      """);
    A(globalState, executionOptions, sqlExecutionStep, objectDefinitionSpeakerIndexations, "description", "string", true, """
      A description of the moment, when given.
      """);
  }

  /// <summary>
  /// Interprets an error of the Notubiz API.
  /// </summary>
  public override ODataErrorProcessingInstructions? GetErrorFromResponseContent(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string? responseText, ObjectDefinition? objectDefinition, QueryObject? queryObject, string partitionCode, HttpWebResponsePayload? httpWebResponse, ParameterList? parameters, string url, DateTime occurredUtc)
  {
    // No response gives status 0. The body is parsed once, and message and error_code are read
    // from it; a body that does not parse leaves body null, which several of the branches below
    // test.
    var statusCode = (int)(httpWebResponse?.StatusCode ?? 0);
    var body = NotubizJson.TryParse(responseText);
    var apiMessage = NotubizJson.GetString(body, "message");
    var apiCode = NotubizJson.GetString(body, "error_code");

    // A filter value out of the enumeration of archive_state is answered with HTTP 500.
    var archiveState = statusCode == 500 && apiMessage is not null && apiMessage.Contains("archive_state", StringComparison.Ordinal);
    // Returns null for a missing response and for 5xx statuses, except 503 and the archive_state
    // 500. For example, a 502 returns null, while a 500 whose message mentions archive_state
    // carries on and later maps to itgennbz007.
    if (statusCode == 0 || statusCode >= 500 && statusCode != 503 && !archiveState)
    {
      return null;
    }

    // The branches are tried in order and the first match wins. A 404 whose message is the
    // non-active text therefore maps to itgennbz008, not itgennbz004, because the status is tested
    // first.
    string draritixErrorCode;
    string details;
    bool canLater = false;
    bool canStop = false;
    // Only 429 and 503 set canLater and canStop; every other case leaves both false.
    if (statusCode == 429)
    {
      draritixErrorCode = "itgennbz005";
      details = b(owner, executionOptions, "fenladex_nbz_too_many_requests", "Notubiz asks to send fewer requests; the request is repeated after the time it names.");
      canLater = true;
      canStop = true;
    }
    else if (statusCode == 503)
    {
      draritixErrorCode = "itgennbz006";
      details = b(owner, executionOptions, "fenladex_nbz_unavailable", "Notubiz is not available at the moment; the request is repeated after a pause.");
      canLater = true;
      canStop = true;
    }
    else if ((statusCode == 403 || statusCode == 400 && body is null) && url is not null && VersionedDocumentUrlRegex.IsMatch(url))
    {
      draritixErrorCode = "itgennbz009";
      details = b(owner, executionOptions, "fenladex_nbz_version_withheld", "Notubiz does not publish this version of the document; only its current version is public.");
    }
    else if (statusCode == 404 && body is null)
    {
      draritixErrorCode = "itgennbz017";
      details = b(owner, executionOptions, "fenladex_nbz_route_unknown_par1", "Notubiz does not know the address {0}; this is a defect of the driver, report it to Draritix.").FormatSafe(url ?? string.Empty);
    }
    else if (statusCode == 404)
    {
      draritixErrorCode = "itgennbz008";
      details = b(owner, executionOptions, "fenladex_nbz_not_found", "Notubiz does not hold what was asked for.");
    }
    else if (statusCode == 401)
    {
      // Shares itgennbz009 with the withheld document version.
      draritixErrorCode = "itgennbz009";
      details = b(owner, executionOptions, "fenladex_nbz_no_rights", "Notubiz does not publish this content; only members of the council may see it.");
    }
    else if (string.Equals(apiMessage, "This organisation is non-active.", StringComparison.Ordinal))
    {
      draritixErrorCode = "itgennbz004";
      details = b(owner, executionOptions, "fenladex_nbz_organisation_non_active", "The organisation no longer uses Notubiz; select another one with use.");
    }
    else if (string.Equals(apiMessage, "This organisation does not exist.", StringComparison.Ordinal))
    {
      draritixErrorCode = "itgennbz026";
      details = b(owner, executionOptions, "fenladex_nbz_organisation_unknown", "Notubiz does not know the organisation; take an id of the table Organisations.");
    }
    else if (statusCode == 400 || archiveState)
    {
      draritixErrorCode = "itgennbz007";
      details = b(owner, executionOptions, "fenladex_nbz_invalid_parameter", "Notubiz refused a value of the request; correct the filter or the parameter named in its message.");
    }
    else
    {
      draritixErrorCode = "itgennbz010";
      details = b(owner, executionOptions, "fenladex_nbz_request_refused", "Notubiz refused the request.");
    }

    // Adds the message of Notubiz, or the response text through CutOutWithEllipsis(256) when there
    // is none, plus the status and the error code or "-". For example: details, then "Notubiz: Not
    // found (HTTP 404, E1)".
    var message = $"""
      {details} Notubiz: {apiMessage ?? responseText?.CutOutWithEllipsis(256)} (HTTP {statusCode}, {apiCode ?? "-"})
      """;

    // Writes the mapping to the trace at Debug level. Here a missing apiCode shows as empty quotes
    // rather than "-".
    DraritixTrace.WriteLine(owner, executionOptions, $"""
      Mapped Notubiz HTTP {statusCode} '{apiCode}' to {draritixErrorCode}.
      """, "itgennbz011", LoggingLevel.Debug);

    // The error carries the provider Name, the qualified name of the object when there is one, and
    // the partition code. canLater and canStop are passed on, and the last flag is always false.
    var processingInstructions = new ODataErrorProcessingInstructions(new OData4Error(owner, executionOptions, draritixErrorCode, message, null, null, null, occurredUtc, Name, objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), partitionCode), canLater, canStop, false);

    return processingInstructions;
  }
}
