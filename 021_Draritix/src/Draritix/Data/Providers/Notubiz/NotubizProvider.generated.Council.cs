/*
 * Registers the tables this provider exposes. Each table is created with a group, a name, a
 * request path template and the columns that identify a row, and then gets its typed, described
 * columns one at a time. RegisterDataContainerMetadata is the entry point: it lets the base class
 * register first, then calls the registration helpers in a fixed order and ends with DefineKeys.
 * Every column passes through AddFieldWithDescription, which fixes almost every option of
 * AddField. Column sets that several tables share live in AddSettingFields, AddEntryFields and
 * AddEventFields, so a change there reaches every table that calls them.
 */
namespace Draritix.Data.Providers.Notubiz;

/// <summary>
/// Provides access to Notubiz data.
/// </summary>
public partial class NotubizProvider : Draritix.Data.Providers.OData.JsonProviderFromHttpBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, Draritix.Basics.IBasicProviderInfo, IDmlProvider, IFileManagementWebAddressProvider
{
    /// <summary>
    /// Registers a field with its description; a binary field is formatted as base64.
    /// </summary>
    void AddFieldWithDescription(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, Draritix.Data.Providers.OData.ODataObjectDefinition definition, string name, string dataType, bool nullable, string description)
    {
        // The arguments to AddField are positional, so each literal must stay aligned with
        // AddField's parameter order. Only the exact, case-sensitive type string "binary" selects
        // DataFormat.Base64Decode; "int64", "Binary" and every other value pass null. The calls in
        // this file use only int64, int32, string, decimal, datetime, date and boolean, so none of
        // them takes the base64 branch. Type, nullability and description are the only options a
        // caller can vary.
        this.AddField(owner, executionOptions, sqlExecutionStep, definition, name, dataType, nullable, null, null, null, null, dataType == "binary" ? (DataFormat?)DataFormat.Base64Decode : null, null, null, null, true, null, description, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
    }

    /// <summary>
    /// Creates the parameter list with one required id parameter.
    /// </summary>
    static TableFunctionParameterList CreateIdParameters(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string name, string description)
    {
        // The method is static and builds a new list on every call, so no two entities share one
        // parameter list instance.
        var parameters = new TableFunctionParameterList(1);

        // The data type is always int64, whatever name the caller passes; ModuleItemById, for
        // example, passes module_item_id. The other literals are fixed for every caller, so a
        // parameter that needs different options cannot be built with this helper.
        parameters.Add(new TableFunctionParameter(owner, executionOptions, name, "int64", "number", true, null, description, null, null, null, false));
        // The returned list holds exactly the one parameter added above.
        return parameters;
    }

    /// <summary>
    /// Registers the metadata for the supported containers.
    /// </summary>
    protected override void RegisterDataContainerMetadata(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
    {
        // The base registration runs before any table of this provider is added. The helpers below
        // then append to the same dataContainerMetadata.
        base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

        // The helpers run in a fixed sequence and all write to the one dataContainerMetadata. The
        // organisation tables come first, then the settings and register tables, and the remaining
        // table groups follow in turn.
        this.RegisterOrganisations(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        this.RegisterOrganisationDetails(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        // RegisterFieldDefinitionTables and RegisterModuleTables both rely on AddSettingFields or
        // AddEntryFields. Changing those shared column sets alters tables registered by both
        // calls.
        this.RegisterFieldDefinitionTables(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        this.RegisterModuleTables(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        this.DefineEventTables(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        this.DefineDocumentTables(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        this.DefineMediaTables(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        this.AddPeopleTables(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        this.AddFolderTables(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        // DefineKeys is the last call, so every table the calls above registered is already in
        // dataContainerMetadata when it runs. A table helper placed after it would register its
        // table only after DefineKeys has finished.
        this.DefineKeys(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
    }

    /// <summary>
    /// Registers the driver Organisations.
    /// </summary>
    void RegisterOrganisations(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
    {
        // Organisations is the only table in this file whose path has no placeholder. It is also
        // one of only two tables, with ModuleItemById, that pass false as the flag after the path;
        // every table passing true has a description stating one request per selected
        // organisation. Its identifying column is given as the single string id, with the column
        // array left null. Tables with several identifying columns do the reverse and pass null
        // plus an array.
        var organisations = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Directory", "Organisations", global::Discretion.ColumnKind2.Value0, "/organisations", false, "id", null, null, 400L, "The councils, provinces, water authorities and joint arrangements in the directory of Notubiz, one row per organisation and one request for all of them. The id is also the code of the partition: use 1550@nbz reads only Ermelo. Organisations that no longer use Notubiz and test organisations are listed too.");

        // id and name are the only non-nullable columns of Organisations. The seven columns after
        // them all accept empty values.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, organisations, "id", "int64", false, "The id of the organisation, such as 1550 for Ermelo; the code of its partition.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, organisations, "name", "string", false, "The name of the organisation, without the space Notubiz writes after it.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, organisations, "logo_url", "string", true, "Where the logo of the organisation is published.");
        // latitude and longitude are registered as decimal, not as a floating-point type, so the
        // degrees reach callers as decimal values.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, organisations, "latitude", "decimal", true, "The latitude of the organisation in degrees.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, organisations, "longitude", "decimal", true, "The longitude of the organisation in degrees.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, organisations, "last_change", "datetime", true, "When the organisation last changed its settings, UTC.");
        // This description names the table SpeakerIndexationsByEventId in plain text. Renaming
        // that table leaves this description out of date.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, organisations, "speaker_indexations_enabled", "boolean", true, "Whether the organisation records who speaks when in its recordings; then SpeakerIndexationsByEventId answers rows.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, organisations, "sharing_speaker_moments_enabled", "boolean", true, "Whether moments of a speaker can be shared.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, organisations, "written_questions_enabled", "boolean", true, "Whether the organisation publishes written questions of council members.");
    }

    /// <summary>
    /// Registers the drivers OrganisationDetails, OrganisationDomains, OrganisationFeatures, GremiumTypes, Gremia, GremiumPermissionGroups and GremiumRetentionPeriods.
    /// </summary>
    void RegisterOrganisationDetails(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
    {
        // OrganisationDetails declares organisation_id as its only identifying column, so it gives
        // one row per organisation. The next three tables read the same /organisations/{id}
        // template but identify rows by composite columns, because one organisation yields several
        // rows in each of them.
        var details = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Organisation", "OrganisationDetails", global::Discretion.ColumnKind2.Value1, "/organisations/{id}", true, "organisation_id", null, null, 400L, "The details of every selected organisation. An organisation that no longer uses Notubiz answers no row and a warning. One request per selected organisation; narrow it with use, for instance use 1550@nbz.");

        // Only organisation_id and name are non-nullable here; the five columns after them may be
        // empty.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, details, "organisation_id", "int64", false, "The organisation.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, details, "name", "string", false, "The name of the organisation.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, details, "logo_url", "string", true, "Where the logo is published.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, details, "latitude", "decimal", true, "The latitude in degrees.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, details, "longitude", "decimal", true, "The longitude in degrees.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, details, "last_change", "datetime", true, "When the organisation last changed its settings, UTC.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, details, "public_site", "string", true, "The first public site of the organisation, such as ermelo.raadsinformatie.nl.");

        // OrganisationDomains is identified by the pair organisation_id and domain. An
        // organisation 7 with two sites gives the rows (7, a) and (7, b), which stay distinct only
        // because domain is part of the identity.
        var domains = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Organisation", "OrganisationDomains", global::Discretion.ColumnKind2.Value2, "/organisations/{id}", true, null, new[] { "organisation_id", "domain" }, null, 800L, "The public sites of every selected organisation, such as ermelo.raadsinformatie.nl and ermelo.notubiz.nl. One request per selected organisation; narrow it with use, for instance use 1550@nbz.");

        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, domains, "organisation_id", "int64", false, "The organisation.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, domains, "domain", "string", false, "The host name of the site.");
        // position is non-nullable but is not an identifying column; it only carries the order of
        // the domains.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, domains, "position", "int32", false, "The position in the list, from 1.");

        // One table holds two kinds of row, so kind is part of the identity. A module and a switch
        // with the same name in one organisation remain two rows, told apart by organisation_id,
        // kind and name.
        var features = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Organisation", "OrganisationFeatures", global::Discretion.ColumnKind2.Value3, "/organisations/{id}", true, null, new[] { "organisation_id", "kind", "name" }, null, 24000L, "Which parts of Notubiz every selected organisation uses: the modules, such as voting and written questions, and about 40 switches of the product whose meaning Notubiz does not document. One request per selected organisation; narrow it with use, for instance use 1550@nbz.");

        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, features, "organisation_id", "int64", false, "The organisation.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, features, "kind", "string", false, "module for a part of the product, switch for a setting.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, features, "name", "string", false, "The name Notubiz gives it, such as written_question or digital_voting.");
        // enabled, custom_name and value are all nullable. This matches their descriptions, which
        // tie the first two to modules and value to switches.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, features, "enabled", "boolean", true, "For a module: whether the organisation uses it.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, features, "custom_name", "string", true, "For a module: the name the organisation gave it.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, features, "value", "string", true, "For a switch: its value as text.");

        // GremiumTypes identifies a row by organisation_id and id together, whereas Gremia below
        // uses id on its own. The identifying columns are chosen per table here, not inferred from
        // names.
        var gremiumTypes = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Organisation", "GremiumTypes", global::Discretion.ColumnKind2.Value4, "/organisations/{id}", true, null, new[] { "organisation_id", "id" }, null, 4000L, "The kinds of gremium every selected organisation distinguishes, such as Raad and Commissie, with the colour of the calendar. One request per selected organisation; narrow it with use, for instance use 1550@nbz.");

        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, gremiumTypes, "organisation_id", "int64", false, "The organisation.");
        // id is non-nullable, like organisation_id, because both are part of the identity.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, gremiumTypes, "id", "int64", false, "The id of the kind.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, gremiumTypes, "label", "string", true, "The name of the kind.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, gremiumTypes, "color", "string", true, "The colour in the calendar, such as #FF0000.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, gremiumTypes, "creation_date", "datetime", true, "When it was made, UTC.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, gremiumTypes, "last_modified", "datetime", true, "When it last changed, UTC.");

        // Gremia reads /organisations/{id}/gremia and is identified by id alone.
        // GremiumPermissionGroups and GremiumRetentionPeriods read the same path and split each
        // gremium into several rows, each identified by gremium_id plus further columns.
        var gremia = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Organisation", "Gremia", global::Discretion.ColumnKind2.Value5, "/organisations/{id}/gremia", true, "id", null, null, 6000L, "The bodies of every selected organisation that meet: the council, its committees, the executive. An event names its gremium by gremium_id. One request per selected organisation; narrow it with use, for instance use 1550@nbz.");

        // Because Gremia uses id alone as its identity, other tables can join to it on a single
        // gremium_id column.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, gremia, "id", "int64", false, "The id of the gremium.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, gremia, "organisation_id", "int64", false, "The organisation.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, gremia, "title", "string", true, "The name of the gremium.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, gremia, "abbreviation", "string", true, "Its abbreviation.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, gremia, "body", "string", true, "council for the council and its committees, college for the executive.");
        // type_id refers to a row of GremiumTypes but is nullable, so a join from Gremia to
        // GremiumTypes has to be an outer join to keep gremia without a type. GremiumTypes is
        // identified by organisation_id and id, so the join also needs a matching organisation_id.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, gremia, "type_id", "int64", true, "The kind of gremium, a row of GremiumTypes; empty for most gremia.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, gremia, "active", "boolean", true, "Whether the gremium still meets.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, gremia, "assemblies", "boolean", true, "Whether the gremium meets as an assembly of several meetings in one evening.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, gremia, "record_management", "boolean", true, "Whether its records are kept in a record management system.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, gremia, "creation_date", "datetime", true, "When it was made, UTC.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, gremia, "last_modified", "datetime", true, "When it last changed, UTC.");

        // GremiumPermissionGroups is identified by gremium_id, body and permission_group. One
        // gremium therefore has a row for each body and group pair, and organisation_id is carried
        // along without being part of the identity.
        var permissionGroups = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Organisation", "GremiumPermissionGroups", global::Discretion.ColumnKind2.Value6, "/organisations/{id}/gremia", true, null, new[] { "gremium_id", "body", "permission_group" }, null, 24000L, "Who may see the content of every gremium, per body. Only content of the group public is answered by the driver; the others are members of the council and the staff. One request per selected organisation; narrow it with use, for instance use 1550@nbz.");

        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, permissionGroups, "gremium_id", "int64", false, "The gremium.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, permissionGroups, "organisation_id", "int64", false, "The organisation.");
        // body and permission_group are non-nullable because both belong to the identifying
        // columns.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, permissionGroups, "body", "string", false, "council, college or other.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, permissionGroups, "permission_group", "string", false, "public, members, content_management, agendacommission or not_public.");

        // GremiumRetentionPeriods is identified by gremium_id, selection_list_id and
        // selection_list_number, so a gremium gets one row for each category of each selection
        // list.
        var retentionPeriods = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Organisation", "GremiumRetentionPeriods", global::Discretion.ColumnKind2.Value7, "/organisations/{id}/gremia", true, null, new[] { "gremium_id", "selection_list_id", "selection_list_number" }, null, 6000L, "How long the records of every gremium are kept, per selection list of the archives. One request per selected organisation; narrow it with use, for instance use 1550@nbz.");

        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, retentionPeriods, "gremium_id", "int64", false, "The gremium.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, retentionPeriods, "organisation_id", "int64", false, "The organisation.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, retentionPeriods, "selection_list_id", "int64", false, "The selection list.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, retentionPeriods, "selection_list_description", "string", true, "Its name, such as VNG Selectielijst 2017.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, retentionPeriods, "selection_list_start_date", "date", true, "Since when the list applies.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, retentionPeriods, "selection_list_number_id", "int64", true, "The id of the category of the list.");
        // selection_list_number is text, not a number. Like gremium_id, organisation_id and
        // selection_list_id, it is registered non-nullable; the other four columns of this table
        // may be empty.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, retentionPeriods, "selection_list_number", "string", false, "The number of the category, such as 19.1.7.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, retentionPeriods, "selection_list_retention_period", "string", true, "How long the records are kept; empty when the list says to keep them.");
    }

    /// <summary>
    /// Registers the fields of the drivers EventFieldDefinitions, AgendaItemFieldDefinitions, ResolutionFieldDefinitions, DocumentFieldDefinitions, FolderFieldDefinitions and ModuleFieldDefinitions.
    /// </summary>
    void AddSettingFields(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, Draritix.Data.Providers.OData.ODataObjectDefinition definition)
    {
        // All six field-definition tables call this method, so a column added or changed here
        // appears in each of them. field_id is the only non-nullable column it adds, and every one
        // of those tables includes field_id in its identifying columns.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "field_id", "int64", false, "The number of the field; the same number means the same in every organisation, such as 1 for the title.");
        // setting_id is nullable and is not used to identify a row; field_id fills that role.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "setting_id", "int64", true, "The id of this setting of the field.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "label", "string", true, "The name the organisation gave the field; it differs between organisations.");
        // data_type is plain text, not an enumeration, so a value beyond the five in its
        // description passes through unchanged.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "data_type", "string", true, "varchar, text, integer, datetime or document.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "field_order", "int32", true, "The position of the field on the screen.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "multiple", "boolean", true, "Whether the field holds several values.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "last_modified", "datetime", true, "When the setting last changed, UTC.");
    }

    /// <summary>
    /// Registers the drivers of the field definitions.
    /// </summary>
    void RegisterFieldDefinitionTables(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
    {
        // Each tuple gives a table name, its column kind and a plural noun that is spliced into
        // the description. For the first tuple the text becomes "...numbered fields of its events;
        // join on field_id...". Both tables read the entity type settings path and are identified
        // by gremium_id and field_id, so one field number yields one row per gremium.
        foreach (var (name, kind, subject) in new[] { ("EventFieldDefinitions", global::Discretion.ColumnKind2.Value8, "events"), ("AgendaItemFieldDefinitions", global::Discretion.ColumnKind2.Value9, "agenda items") })
        {
            var definition = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Settings", name, kind, "/organisations/{id}/entity_type_settings", true, null, new[] { "gremium_id", "field_id" }, null, 50000L, "The names every gremium of the selected organisations gives to the numbered fields of its " + subject + "; join on field_id to read the values with their name. From the settings of the organisation, about 110 to 210 KB per organisation. One request per selected organisation; narrow it with use, for instance use 1550@nbz.");

            // organisation_id and gremium_id are registered before the shared setting columns for
            // both tables in this loop.
            this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "organisation_id", "int64", false, "The organisation.");
            this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "gremium_id", "int64", false, "The gremium.");
            this.AddSettingFields(owner, executionOptions, sqlExecutionStep, definition);
            // Only AgendaItemFieldDefinitions, whose kind is Value9, gets the two preview columns;
            // EventFieldDefinitions skips them. Changing that kind in the tuple without changing
            // this test would drop or move these columns.
            if (kind == global::Discretion.ColumnKind2.Value9)
            {
                this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "preview_enabled", "boolean", true, "Whether the field can be shown in the preview of the agenda.");
                this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "preview_checked", "boolean", true, "Whether the field is shown in the preview by default.");
            }
        }

        {
            // The bare braces around this block and the last one give each block its own
            // definition variable. Without them, a method-level definition would clash with the
            // one declared inside the foreach bodies, which C# rejects. ResolutionFieldDefinitions
            // adds entity to its identity, so one field_id under resolution and under
            // resolution_agenda_point forms two rows.
            var definition = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Settings", "ResolutionFieldDefinitions", global::Discretion.ColumnKind2.Value10, "/organisations/{id}/entity_type_settings", true, null, new[] { "gremium_id", "entity", "field_id" }, null, 50000L, "The names every gremium of the selected organisations gives to the numbered fields of its resolutions and of the agenda items of a resolution. From the settings of the organisation, about 110 to 210 KB per organisation. One request per selected organisation; narrow it with use, for instance use 1550@nbz.");

            this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "organisation_id", "int64", false, "The organisation.");
            this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "gremium_id", "int64", false, "The gremium.");
            // entity is non-nullable because it is one of the three identifying columns.
            this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "entity", "string", false, "resolution or resolution_agenda_point.");
            this.AddSettingFields(owner, executionOptions, sqlExecutionStep, definition);
        }
        // Document and folder definitions have no gremium_id column and are identified by
        // organisation_id and field_id, so each organisation has one definition per field number.
        // For the second tuple the spliced description reads "...numbered fields of its
        // dossiers.".
        foreach (var (name, kind, subject) in new[] { ("DocumentFieldDefinitions", global::Discretion.ColumnKind2.Value11, "documents"), ("FolderFieldDefinitions", global::Discretion.ColumnKind2.Value12, "dossiers") })
        {
            var definition = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Settings", name, kind, "/organisations/{id}/entity_type_settings", true, null, new[] { "organisation_id", "field_id" }, null, 4000L, "The names every selected organisation gives to the numbered fields of its " + subject + ". From the settings of the organisation, about 110 to 210 KB per organisation. One request per selected organisation; narrow it with use, for instance use 1550@nbz.");

            // Only organisation_id precedes the shared setting columns here, since these tables
            // have no gremium level.
            this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "organisation_id", "int64", false, "The organisation.");
            this.AddSettingFields(owner, executionOptions, sqlExecutionStep, definition);
        }

        {
            // ModuleFieldDefinitions adds module_id to the identity, so the same field_id in two
            // registers of one organisation gives two rows. ModuleItemValues matches it on
            // module_id and field_id.
            var definition = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Settings", "ModuleFieldDefinitions", global::Discretion.ColumnKind2.Value13, "/organisations/{id}/entity_type_settings", true, null, new[] { "organisation_id", "module_id", "field_id" }, null, 15000L, "The names every selected organisation gives to the numbered fields of the entries of its registers; join on module_id and field_id to read the values of ModuleItemValues with their name. One organisation of 30 measured has registers without settings. From the settings of the organisation, about 110 to 210 KB per organisation. One request per selected organisation; narrow it with use, for instance use 1550@nbz.");

            this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "organisation_id", "int64", false, "The organisation.");
            this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "module_id", "int64", false, "The register.");
            // module_name and module_custom_name are nullable and descriptive only; module_id
            // alone identifies the register.
            this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "module_name", "string", true, "The name Notubiz gives the register.");
            this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "module_custom_name", "string", true, "The name the organisation gave it.");
            this.AddSettingFields(owner, executionOptions, sqlExecutionStep, definition);
        }
    }

    /// <summary>
    /// Registers the fields of the drivers ModuleItems and ModuleItemById.
    /// </summary>
    void AddEntryFields(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, Draritix.Data.Providers.OData.ODataObjectDefinition definition)
    {
        // AddEntryFields is the column set of both ModuleItems and ModuleItemById, so the list
        // answer and the single-entry answer have identical columns, and a change here alters
        // both. id, organisation_id, module_id and document_count are its non-nullable columns.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "id", "int64", false, "The id of the entry.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "organisation_id", "int64", false, "The organisation.");
        // module_id holds the same register number as Modules.id, so joining entries to registers
        // also needs organisation_id.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "module_id", "int64", false, "The register, such as 1 for incoming documents, 4 for written questions and 6 for motions.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "title", "string", true, "The title, field 1.");
        // main_date is registered as a datetime even though it mostly carries a whole day, so
        // callers comparing by day must handle the midnight time part.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "main_date", "datetime", true, "The date the register is ordered and filtered on, UTC: field 15, or field 44 in the one register without it. Mostly a day at midnight.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "confidential", "int32", true, "0 for a public entry.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "permission_group", "string", true, "Who may see it; public for every entry answered.");
        // document_count is non-nullable, so an entry without documents carries zero rather than
        // an empty value.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "document_count", "int32", false, "The number of documents attached.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "creation_date", "datetime", true, "When it was made, UTC; empty in every entry measured.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "last_modified", "datetime", true, "When it last changed, UTC.");
    }

    /// <summary>
    /// Registers the drivers Modules, ModuleItems, ModuleItemValues, ModuleItemDocuments and ModuleItemById.
    /// </summary>
    void RegisterModuleTables(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
    {
        // Modules is identified by organisation_id and id together, since the same register id
        // recurs in every organisation.
        var modules = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Modules", "Modules", global::Discretion.ColumnKind2.Value14, "/organisations/{id}/modules", true, null, new[] { "organisation_id", "id" }, null, 1500L, "The registers of every selected organisation, such as incoming documents, written questions, motions and commitments. The id is the same register in every organisation; the name may differ. One request per selected organisation; narrow it with use, for instance use 1550@nbz.");

        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, modules, "organisation_id", "int64", false, "The organisation.");
        // id is non-nullable as part of the identity; name and custom_name may be empty.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, modules, "id", "int64", false, "The register, such as 4 for written questions.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, modules, "name", "string", true, "The name Notubiz gives the register.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, modules, "custom_name", "string", true, "The name the organisation gave it; often empty.");

        // The three per-entry tables that follow read /modules/{module}/items, a template keyed on
        // a register rather than on the organisation id used in the paths above. ModuleItems is
        // identified by id alone and takes all its columns from AddEntryFields.
        var moduleItems = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Modules", "ModuleItems", global::Discretion.ColumnKind2.Value15, "/modules/{module}/items", true, "id", null, null, 500000L, "The entries of the registers of every selected organisation, such as a written question or a motion. The fields of an entry are in ModuleItemValues. Read per register in slices of 500 entries by id: a register of 10 000 entries takes 20 requests. A filter on module_id, on id or on main_date is passed to Notubiz. One request per selected organisation; narrow it with use, for instance use 1550@nbz.");

        this.AddEntryFields(owner, executionOptions, sqlExecutionStep, moduleItems);

        // ModuleItemValues holds one row per value, identified by module_item_id, field_id and
        // value_position. A field with three values yields rows with positions 1, 2 and 3 for the
        // same entry and field, which is why value_position belongs to the identity.
        var moduleItemValues = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Modules", "ModuleItemValues", global::Discretion.ColumnKind2.Value16, "/modules/{module}/items", true, null, new[] { "module_item_id", "field_id", "value_position" }, null, 3000000L, "Every value of every field of the entries of the registers, one row per value. A value that points at a party, a person, a gremium or an agenda item names it in reference_label. Read per register in slices of 500 entries by id: a register of 10 000 entries takes 20 requests. A filter on module_id, on id or on main_date is passed to Notubiz. One request per selected organisation; narrow it with use, for instance use 1550@nbz.");

        // The three identifying columns are non-nullable, as are organisation_id and module_id;
        // every descriptive column after them may be empty.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, moduleItemValues, "module_item_id", "int64", false, "The entry.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, moduleItemValues, "organisation_id", "int64", false, "The organisation.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, moduleItemValues, "module_id", "int64", false, "The register.");
        // field_id uses the same numbering as the field-definition tables, which is what makes the
        // join on module_id and field_id work.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, moduleItemValues, "field_id", "int64", false, "The number of the field, such as 1 for the title and 15 for the date.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, moduleItemValues, "label", "string", true, "The name the organisation gave the field.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, moduleItemValues, "data_type", "string", true, "varchar, text, integer, datetime or document.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, moduleItemValues, "field_order", "int32", true, "The position of the field on the screen.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, moduleItemValues, "multiple", "boolean", true, "Whether the field holds several values.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, moduleItemValues, "visible", "string", true, "Where the field is shown: both, detail or overview.");
        // value_position is the column that keeps several values of one field apart.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, moduleItemValues, "value_position", "int32", false, "The position of the value in the field, from 1.");
        // value is always registered as text, whatever data_type says, so a caller needing an
        // integer or a date converts it using data_type.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, moduleItemValues, "value", "string", true, "The value as text; for a document the id of the document.");
        // reference_model and reference_label are nullable and are filled only for values that
        // point at another record.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, moduleItemValues, "reference_model", "string", true, "What the value points at: agenda_item, role, party, person, gremium, module_item, event or theme_file.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, moduleItemValues, "reference_label", "string", true, "The name of what the value points at.");

        // ModuleItemDocuments is identified by module_item_id and document_id. document_id is not
        // registered by any of the field calls below; AddDocumentColumns runs after them.
        var moduleItemDocuments = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Modules", "ModuleItemDocuments", global::Discretion.ColumnKind2.Value17, "/modules/{module}/items", true, null, new[] { "module_item_id", "document_id" }, null, 1000000L, "The documents of the entries of the registers. The file is DocumentFileById. Read per register in slices of 500 entries by id: a register of 10 000 entries takes 20 requests. A filter on module_id, on id or on main_date is passed to Notubiz. One request per selected organisation; narrow it with use, for instance use 1550@nbz.");

        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, moduleItemDocuments, "module_item_id", "int64", false, "The entry.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, moduleItemDocuments, "organisation_id", "int64", false, "The organisation.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, moduleItemDocuments, "module_id", "int64", false, "The register.");
        // field_id is nullable here, unlike in ModuleItemValues, and is not among the identifying
        // columns; its description leaves it empty for an attachment.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, moduleItemDocuments, "field_id", "int64", true, "The field holding the document; empty for an attachment.");
        this.AddDocumentColumns(owner, executionOptions, sqlExecutionStep, moduleItemDocuments);

        // ModuleItemById receives its single int64 parameter, named module_item_id, from
        // CreateIdParameters. It passes false as the flag after the path, like Organisations, and
        // its description speaks of one request per call rather than one per organisation.
        var moduleItemById = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Modules", "ModuleItemById", global::Discretion.ColumnKind2.Value18, "/modules/0/items/{id}", false, "id", null, CreateIdParameters(owner, executionOptions, "module_item_id", "The id of the entry, such as a module_item_id of an agenda item."), 1L, "One entry of a register. One request per call; an id Notubiz does not know answers no rows.");

        // Because it shares AddEntryFields, ModuleItemById answers the same columns as
        // ModuleItems.
        this.AddEntryFields(owner, executionOptions, sqlExecutionStep, moduleItemById);
    }

    /// <summary>
    /// Registers the fields of the driver Events.
    /// </summary>
    void AddEventFields(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, Draritix.Data.Providers.OData.ODataObjectDefinition definition)
    {
        // AddEventFields registers the event columns. Only id, organisation_id and type are
        // non-nullable, so every other event column may arrive empty.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "id", "int64", false, "The id of the event; meetings and assemblies share one range of ids.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "organisation_id", "int64", false, "The organisation.");
        // gremium_id refers to Gremia, which is identified by id alone, so this single column is
        // enough to join an event to its gremium. It is nullable, so an inner join drops events
        // without a gremium.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "gremium_id", "int64", true, "The gremium that meets, a row of Gremia.");
        // type is non-nullable and distinguishes meetings from assemblies, whose ids share one
        // range.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "type", "string", false, "meeting, or assembly for an evening of several meetings.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "title", "string", true, "The title, field 1.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "description", "string", true, "The description as HTML, field 3.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "location", "string", true, "Where it is held, field 50.");
        // The descriptions state UTC while the source gives Dutch local time; this method only
        // registers the columns and converts nothing.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "start_date", "datetime", true, "When it starts, UTC; Notubiz gives Dutch time.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "end_date", "datetime", true, "When it ends, UTC; empty for most events.");
        // permission_group is text, not an enumeration; the three values named in its description
        // are not enforced here.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "permission_group", "string", true, "Who may see it: public, members or content_management. Only public content can be read.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "body", "string", true, "council or college.");
        // confidential is an int32 code rather than a boolean like the flags below, so it can
        // carry more than two states, such as 0 and 2.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "confidential", "int32", true, "0 for public, 2 for confidential.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "announcement", "boolean", true, "Whether it is announced on the calendar.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "canceled", "boolean", true, "Whether it was cancelled.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "inactive", "boolean", true, "Whether it is inactive.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "live", "boolean", true, "Whether it is broadcast live.");
        // archive_state is free text; the four values in its description are not checked here.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "archive_state", "string", true, "unarchived, frozen, archivist or prepared.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "archive_state_last_modified", "datetime", true, "When the archive state last changed, UTC.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "allow_subscriptions", "boolean", true, "Whether people can subscribe to it.");
        // event_order is nullable, so sorting the events of one day by it has to handle empty
        // values.
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "event_order", "int32", true, "The position among the events of one day.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "creation_date", "datetime", true, "When it was made, UTC.");
        this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition, "last_modified", "datetime", true, "When it last changed, UTC.");
    }
}
