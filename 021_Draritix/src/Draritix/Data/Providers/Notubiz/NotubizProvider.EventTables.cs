/*
 * Declares the SQL tables and table functions that the provider exposes over the remote meeting
 * API, in three groups: events, documents and media. The Define methods create each table with
 * AddNotubizEntity, which takes the group, the table name, a column-kind value, a request path
 * template, a listing flag, the key and an optional parameter list. Each table's columns are then
 * declared one AddFieldWithDescription call at a time. The Add…Columns helpers hold column sets
 * that several tables share, so a listing table and its by-id function get the same columns. Every
 * call threads the same owner, execution options and SQL execution step through.
 */
namespace Draritix.Data.Providers.Notubiz
{
public
  partial class NotubizProvider : Draritix.Data.Providers.OData.JsonProviderFromHttpBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, Draritix.Basics.IBasicProviderInfo, IDmlProvider, IFileManagementWebAddressProvider
  {
    /// <summary>
    /// Declares the columns of one agenda-item row on the given definition. AgendaItems,
    /// AgendaItemsByMeetingId and AgendaItemById all call it, so a column added or changed here
    /// changes all three tables at once. Those three tables name "id" as their single key, so the
    /// id column must keep that name and stay non-nullable.
    /// </summary>
    private
    void
    AddAgendaItemColumns(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, Draritix.Data.Providers.OData.ODataObjectDefinition definition)
    {
      // The boolean after the type tracks whether the column may be empty. It is false here
      // because "id" is the key column, and true for parent_id below, whose description says it is
      // empty for a top-level item.
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "id", "int64", false, "The id of the agenda item."                                                                                                                        );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "meeting_id", "int64", false, "The meeting."                                                                                                                             );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "organisation_id", "int64", true, "The organisation."                                                                                                                   );
      // parent_id, depth and position together carry the tree of items and sub-items in flat rows.
      // A top-level item has an empty parent_id and depth 0, and its sub-items follow it in
      // position order.
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "parent_id", "int64", true, "The agenda item this one is a sub-item of; empty at the top."                                                                                                                  );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "depth", "int32", false, "0 for an item at the top."                                                                                                                      );
      // position counts from 1 across the whole agenda, sub-items included. item_order is a
      // separate column holding the service's own ordering, so the two need not agree.
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "position", "int32", false, "The position on the agenda, from 1, sub-items following their item."                                                                                          );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "type", "string", true, "agenda_point, or voting for a vote."                                                                                                                     );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "heading", "boolean", true, "Whether the item is only a heading."                                                                                                                 );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "title_prefix", "string", true, "The number as printed on the agenda, such as 1 or 4a."                                                                                                      );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "title", "string", true, "The title, field 1."                                                                );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "description", "string", true, "The description as HTML, field 3.");
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "item_order", "int32", true, "The order Notubiz gives the item."                                                                                                                      );
      // The two offsets are whole seconds into the recording. They are declared int32, so a
      // recording longer than about 68 years would be needed to overflow them.
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "start_offset_seconds", "int32", true, "Where the item starts in the recording, in seconds."                                                                                                               );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "end_offset_seconds", "int32", true, "Where it ends in the recording, in seconds."                                                                                                                   );
      // start_date and end_date are both nullable. Per the description, items that were timed in
      // the recording carry offsets instead of a start date.
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "start_date", "datetime", true, "When it starts, UTC; empty for every item measured."                                                                                                                   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "end_date", "datetime", true, "When it ends, UTC."                                                                 );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "confidential", "int32", true, "0 for public."                                                                                                                              );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "permission_group", "string", true, "Who may see it."                                                                                                                       );
      // document_count is declared non-nullable here, so every agenda-item row is expected to
      // carry a count, even if it is 0.
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "document_count", "int32", false, "The number of documents of the item itself."                                                                                                             );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "last_modified", "datetime", true, "When it last changed, UTC.");
    }

    /// <summary>
    /// Declares the columns of one meeting row for Meetings and MeetingById. Both tables call this
    /// helper, so their schemas stay identical. A query can then take rows from the listing or from
    /// the single-meeting function without remapping columns.
    /// </summary>
    private
    void
    AddMeetingColumns(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, Draritix.Data.Providers.OData.ODataObjectDefinition definition)
    {
      // The shared event columns come first, before the meeting-only ones. The Events table in
      // DefineEventTables also calls AddEventFields first, so the columns common to events and
      // meetings come from one place.
      this.AddEventFields(owner, executionOptions, sqlExecutionStep, definition );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "parent_id", "int64", true, "The assembly this meeting is part of; empty for a meeting on its own."   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "url", "string", true, "The public page of the meeting."                                                );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "template", "boolean", true, "Whether it is a template."                                                              );
      // The counts are non-nullable here, whereas the Events table declares its agenda_item_count
      // and document_count nullable. Code that reads both tables should not assume the same
      // nullability.
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "agenda_item_count", "int32", false, "The number of agenda items, sub-items included."                               );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "document_count", "int32", false, "The number of documents of the meeting itself.");
    }

    /// <summary>
    /// Registers the Events group: a listing of events, tables read per event or per meeting of
    /// that listing, and three table functions that take an id. Each AddNotubizEntity call returns
    /// the definition that the AddFieldWithDescription calls and the column helpers after it fill.
    /// Each table's columns must therefore be added right after that table is created and through
    /// its own variable.
    /// </summary>
    private
    void
    DefineEventTables(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata)
    {
      // Events is a listing table: the flag is true and no parameter list is passed. "id" is its
      // single key, and the key array is null. In every call in this file, the flag is true
      // exactly when no parameter list is passed, and a table names either a single key column or
      // a key array, never both.
      var evt = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, metadata , "Events", "Events", global::Discretion.ColumnKind2.Value19,               "/events", true, "id", null, null, 40000,
                              "The meetings and assemblies of every selected organisation in the window of the connection. The meetings of an assembly are not listed here; they are in Meetings. Events that only members of the council may see are listed, but their content cannot be read. A count, a filter on start_date, gremium_id or archive_state and the first or last start_date are answered by Notubiz. Read for the window of the connection, by default from 2010 to the end of next year, a calendar year at a time and 200 events per request; a filter on start_date narrows the window. All 407 organisations over that window take almost two hours at 60 requests a minute, so select an organisation with use and a period."                                          );
      // After the shared event columns, Events adds three counts, all nullable. An event is either
      // a meeting or an assembly, and agenda_item_count applies to meetings while meetings_count
      // applies to assemblies.
      this.AddEventFields(owner, executionOptions, sqlExecutionStep, evt);
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evt, "agenda_item_count", "int32", true, "The number of agenda items of a meeting."                                                                 );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evt, "document_count", "int32", true, "The number of documents of the event itself.");
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evt, "meetings_count", "int32", true, "The number of meetings of an assembly."    );

      // EventAttributes reuses the "/events" path of Events but has no single key. The key is the
      // three-column array, so one row is one value of one numbered field of one event. A field
      // holding three values yields rows with value_position 1, 2 and 3.
      var evtAtt = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, metadata , "Events", "EventAttributes", global::Discretion.ColumnKind2.Value20,    "/events", true, null, new[] { "event_id", "field_id", "value_position" }, null, 160000,
                                 "Every value of every numbered field of the events; the names of the fields are in EventFieldDefinitions. Read for the window of the connection, by default from 2010 to the end of next year, a calendar year at a time and 200 events per request; a filter on start_date narrows the window. All 407 organisations over that window take almost two hours at 60 requests a minute, so select an organisation with use and a period."                                               );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAtt, "event_id", "int64", false, "The event."             );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAtt, "organisation_id", "int64", false, "The organisation."             );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAtt, "gremium_id", "int64", true, "The gremium."             );
      // field_id is a number rather than a name. The names live in a separate definitions table,
      // so joining on field_id is how a query gets a readable field name.
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAtt, "field_id", "int64", false, "The number of the field, such as 1 for the title and 50 for the location."               );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAtt, "value_position", "int32", false, "The position of the value, from 1."               );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAtt, "reference_model", "string", true,  "What the value points at, when it points at something."   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAtt, "value", "string", true, "The value as text."   );

      // The path carries an {id} placeholder, and the key pairs assembly_id with meeting_id. One
      // assembly therefore yields one row per meeting it holds, and a meeting appears once per
      // assembly that lists it.
      var evtAss = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, metadata , "Events", "AssemblyMeetings", global::Discretion.ColumnKind2.Value21,    "/events/assemblies/{id}", true, null, new[] { "assembly_id", "meeting_id" }, null, 40000,
                                 "The meetings of the assemblies: an assembly is an evening of several meetings, and only this table names them. Costs one request per assembly of the window, after the listing of the events. Read for the window of the connection, by default from 2010 to the end of next year, a calendar year at a time and 200 events per request; a filter on start_date narrows the window. All 407 organisations over that window take almost two hours at 60 requests a minute, so select an organisation with use and a period.");
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAss, "assembly_id", "int64", false, "The assembly.");
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAss, "meeting_id", "int64", false, "The meeting." );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAss, "organisation_id", "int64", false, "The organisation.");
      // meeting_order and start_date are nullable, so code ordering the meetings of an evening has
      // to handle rows where they are empty.
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAss, "meeting_order", "int32", true, "The position of the meeting in the evening.");
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAss, "start_date", "datetime", true, "When the meeting starts, UTC.");

      // Meetings reads "/events/meetings/{id}" per meeting, keyed on "id". The same path is used
      // by the six per-meeting listing tables after it and by MeetingById and
      // AgendaItemsByMeetingId.
      var evtMee = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, metadata , "Events", "Meetings", global::Discretion.ColumnKind2.Value22,    "/events/meetings/{id}", true, "id", null, null, 35000,
                                 "The meetings of every selected organisation in the window, the meetings of assemblies included. A meeting only members of the council may see is left out with a warning. Costs one request per meeting of the window, after the listing of the events: a typical year of an organisation holds 50 to 270 events, 1 to 5 minutes at 60 requests a minute. For one meeting use the table functions MeetingById and AgendaItemsByMeetingId, which take one request. Read for the window of the connection, by default from 2010 to the end of next year, a calendar year at a time and 200 events per request; a filter on start_date narrows the window. All 407 organisations over that window take almost two hours at 60 requests a minute, so select an organisation with use and a period.");
      // The same helper declares the columns of MeetingById further down.
      this.AddMeetingColumns(owner, executionOptions, sqlExecutionStep, evtMee);

      // AgendaItems keeps each sub-item as its own row. Its columns come from
      // AddAgendaItemColumns, the same set used by the two agenda-item functions at the end of
      // this method.
      var evtAgePoi = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, metadata , "Events", "AgendaItems", global::Discretion.ColumnKind2.Value23,    "/events/meetings/{id}", true, "id", null, null, 500000,
                                    "The agenda items of the meetings, sub-items included as rows with a parent_id. Costs one request per meeting of the window, after the listing of the events: a typical year of an organisation holds 50 to 270 events, 1 to 5 minutes at 60 requests a minute. For one meeting use the table functions MeetingById and AgendaItemsByMeetingId, which take one request. Read for the window of the connection, by default from 2010 to the end of next year, a calendar year at a time and 200 events per request; a filter on start_date narrows the window. All 407 organisations over that window take almost two hours at 60 requests a minute, so select an organisation with use and a period.");
      this.AddAgendaItemColumns(owner, executionOptions, sqlExecutionStep, evtAgePoi);

      // This key follows the EventAttributes pattern but uses agenda_item_id in place of event_id.
      // meeting_id is declared as a column without being part of the key.
      var evtAgePoiAtt = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, metadata , "Events", "AgendaItemAttributes", global::Discretion.ColumnKind2.Value24,    "/events/meetings/{id}", true, null, new[] { "agenda_item_id", "field_id", "value_position" }, null, 1000000,
                                       "Every value of every numbered field of the agenda items; the names of the fields are in AgendaItemFieldDefinitions. Costs one request per meeting of the window, after the listing of the events: a typical year of an organisation holds 50 to 270 events, 1 to 5 minutes at 60 requests a minute. For one meeting use the table functions MeetingById and AgendaItemsByMeetingId, which take one request. Read for the window of the connection, by default from 2010 to the end of next year, a calendar year at a time and 200 events per request; a filter on start_date narrows the window. All 407 organisations over that window take almost two hours at 60 requests a minute, so select an organisation with use and a period.");
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAgePoiAtt, "agenda_item_id", "int64", false, "The agenda item."                );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAgePoiAtt, "meeting_id", "int64", false, "The meeting."                );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAgePoiAtt, "field_id", "int64", false, "The number of the field, such as 1 for the title."                 );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAgePoiAtt, "value_position", "int32", false, "The position of the value, from 1."               );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAgePoiAtt, "reference_model", "string", true,  "What the value points at, when it points at something.");
      // preview exists only on agenda-item attributes; EventAttributes declares no such column.
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAgePoiAtt, "preview", "boolean", true, "Whether the value is shown in the preview of the agenda.");
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAgePoiAtt, "value", "string", true, "The value as text.");

      // The key references document_id, which is not declared in this block. It is added by
      // AddDocumentColumns below, so that helper call must stay on this definition or the key
      // would name an undeclared column.
      var evtMeeDoc = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, metadata , "Events", "MeetingDocuments", global::Discretion.ColumnKind2.Value25,    "/events/meetings/{id}", true, null, new[] { "meeting_id", "document_id" }, null, 1000000,
                                    "The documents of the meetings themselves, such as the invitation; the documents of the agenda items are in AgendaItemDocuments. Costs one request per meeting of the window, after the listing of the events: a typical year of an organisation holds 50 to 270 events, 1 to 5 minutes at 60 requests a minute. For one meeting use the table functions MeetingById and AgendaItemsByMeetingId, which take one request. Read for the window of the connection, by default from 2010 to the end of next year, a calendar year at a time and 200 events per request; a filter on start_date narrows the window. All 407 organisations over that window take almost two hours at 60 requests a minute, so select an organisation with use and a period.");
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtMeeDoc, "meeting_id", "int64", false, "The meeting."   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtMeeDoc, "organisation_id", "int64", true, "The organisation."   );
      // The document columns are appended after meeting_id and organisation_id. The same helper
      // later fills DocumentById, so a document row has the same document columns whichever table
      // it comes from.
      this.AddDocumentColumns(owner, executionOptions, sqlExecutionStep, evtMeeDoc);

      // Same shape as MeetingDocuments, keyed on agenda_item_id and document_id. meeting_id and
      // organisation_id are carried as extra columns, and document_id again comes from
      // AddDocumentColumns.
      var evtAgePoiDoc = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, metadata , "Events", "AgendaItemDocuments", global::Discretion.ColumnKind2.Value26,    "/events/meetings/{id}", true, null, new[] { "agenda_item_id", "document_id" }, null, 1000000,
                                       "The documents of the agenda items: proposals, letters, minutes. The file is DocumentFileById. Costs one request per meeting of the window, after the listing of the events: a typical year of an organisation holds 50 to 270 events, 1 to 5 minutes at 60 requests a minute. For one meeting use the table functions MeetingById and AgendaItemsByMeetingId, which take one request. Read for the window of the connection, by default from 2010 to the end of next year, a calendar year at a time and 200 events per request; a filter on start_date narrows the window. All 407 organisations over that window take almost two hours at 60 requests a minute, so select an organisation with use and a period.");
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAgePoiDoc, "agenda_item_id", "int64", false, "The agenda item."   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAgePoiDoc, "meeting_id", "int64", false, "The meeting."   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAgePoiDoc, "organisation_id", "int64", true, "The organisation."   );
      this.AddDocumentColumns(owner, executionOptions, sqlExecutionStep, evtAgePoiDoc);

      // Link table between meetings and register entries, keyed on the pair. The entries
      // themselves are rows of ModuleItems, which is declared elsewhere.
      var evtMeeModItm = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, metadata , "Events", "MeetingModuleItems", global::Discretion.ColumnKind2.Value27,    "/events/meetings/{id}", true, null, new[] { "meeting_id", "module_item_id" }, null, 35000,
                                       "The register entries linked to the meetings themselves. Costs one request per meeting of the window, after the listing of the events: a typical year of an organisation holds 50 to 270 events, 1 to 5 minutes at 60 requests a minute. For one meeting use the table functions MeetingById and AgendaItemsByMeetingId, which take one request. Read for the window of the connection, by default from 2010 to the end of next year, a calendar year at a time and 200 events per request; a filter on start_date narrows the window. All 407 organisations over that window take almost two hours at 60 requests a minute, so select an organisation with use and a period.");
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtMeeModItm, "meeting_id", "int64", false, "The meeting."   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtMeeModItm, "module_item_id", "int64", false, "The entry, a row of ModuleItems."   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtMeeModItm, "organisation_id", "int64", true, "The organisation."   );
      // field_id is nullable, so a link may carry no field number.
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtMeeModItm, "field_id", "int64", true, "The field of the entry that links it."   );

      // Link table between agenda items and register entries. It holds meeting_id next to the key
      // so that rows can be grouped by meeting without going through AgendaItems.
      var evtAgePoiModItm = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, metadata , "Events", "AgendaItemModuleItems", global::Discretion.ColumnKind2.Value28,    "/events/meetings/{id}", true, null, new[] { "agenda_item_id", "module_item_id" }, null, 500000,
                                          "The register entries linked to the agenda items, such as the motions submitted under an item. Costs one request per meeting of the window, after the listing of the events: a typical year of an organisation holds 50 to 270 events, 1 to 5 minutes at 60 requests a minute. For one meeting use the table functions MeetingById and AgendaItemsByMeetingId, which take one request. Read for the window of the connection, by default from 2010 to the end of next year, a calendar year at a time and 200 events per request; a filter on start_date narrows the window. All 407 organisations over that window take almost two hours at 60 requests a minute, so select an organisation with use and a period.");
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAgePoiModItm, "agenda_item_id", "int64", false, "The agenda item."   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAgePoiModItm, "module_item_id", "int64", false, "The entry, a row of ModuleItems."   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAgePoiModItm, "meeting_id", "int64", false, "The meeting."   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAgePoiModItm, "organisation_id", "int64", true, "The organisation."   );
      // Per the description, field number 54 marks the entry field that links an entry to an
      // agenda item.
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, evtAgePoiModItm, "field_id", "int64", true, "The field of the entry that links it; 54 links an entry to an agenda item."   );

      // The first table function: the flag is false and CreateIdParameters builds a single
      // parameter named meeting_id. The path is the same one Meetings uses. The trailing number is
      // 1 here, as it is for the other single-row functions in this file.
      var evtMeeById = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, metadata, "Events", "MeetingById", global::Discretion.ColumnKind2.Value29, "/events/meetings/{id}", false, "id", null, CreateIdParameters(owner, executionOptions, "meeting_id", "The id of the meeting, such as an id of Events or a meeting_id of AssemblyMeetings."), 1,
                                     "One meeting. A meeting only members of the council may see answers no rows. One request per call; an id Notubiz does not know answers no rows.");
      this.AddMeetingColumns(owner, executionOptions, sqlExecutionStep, evtMeeById);

      // Returns the agenda of one meeting through the meeting path and the shared agenda-item
      // columns. Its rows match those of AgendaItems for the same meeting id.
      var evtAgePoiByMeeId = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, metadata, "Events", "AgendaItemsByMeetingId", global::Discretion.ColumnKind2.Value30, "/events/meetings/{id}", false, "id", null, CreateIdParameters(owner, executionOptions, "meeting_id", "The id of the meeting."), 25,
                                           "The agenda of one meeting, sub-items included. One request per call; an id Notubiz does not know answers no rows.");
      this.AddAgendaItemColumns(owner, executionOptions, sqlExecutionStep, evtAgePoiByMeeId);

      // Unlike the two functions above, this one reads the agenda-point path with an
      // agenda_item_id parameter. It still declares the same columns through AddAgendaItemColumns.
      var evtAgePoiById = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, metadata, "Events", "AgendaItemById", global::Discretion.ColumnKind2.Value31, "/agenda_items/agenda_points/{id}", false, "id", null, CreateIdParameters(owner, executionOptions, "agenda_item_id", "The id of the agenda item."), 1,
                                        "One agenda item with its sub-items. One request per call; an id Notubiz does not know answers no rows.");
      this.AddAgendaItemColumns(owner, executionOptions, sqlExecutionStep, evtAgePoiById);
    }

    /// <summary>
    /// Declares the columns of one document. It is shared by MeetingDocuments, AgendaItemDocuments
    /// and DocumentById. The link tables key on document_id, so that column has to stay here,
    /// non-nullable and under that name.
    /// </summary>
    private
    void
    AddDocumentColumns(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, Draritix.Data.Providers.OData.ODataObjectDefinition definition)
    {
      // document_id is the value passed to DocumentFileById, which also reads the file of a given
      // version.
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "document_id", "int64", false, "The id of the document; the argument of DocumentFileById."       );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "title", "string", true, "The title."   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "description", "string", true, "The description."   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "document_type", "string", true, "The kind of document, such as Besluitenlijst."   );
      // version rises when a document changes. file_name and url describe the file of the current
      // version, so they can change between reads while document_id stays the same.
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "version", "int32", true, "The current version; a changed document gets a higher version."   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "file_name", "string", true, "The name of the file of the current version."   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "mime_type", "string", true, "The kind of file, such as application/pdf."  );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "file_size", "int64", true, "The size of the file in bytes."   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "confidential", "int32", true, "0 for public."   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "case_code", "string", true, "The case code of the organisation."   );
      // This column is typed "date", with no time part, while last_modified is "datetime" in UTC.
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "publication_date", "date", true, "A date Notubiz names publication date; it is the day of reading for most documents, so it says nothing about when the document was published."   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "last_modified", "datetime", true, "When the document last changed, UTC."   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "url", "string", true, "Where the file of the current version can be downloaded.");
    }

    /// <summary>
    /// Registers the Documents group: four table functions that each take a document id. Three of
    /// them get their parameter list from argument(ref context). DocumentFileById builds its own
    /// two-parameter list because its path also carries a version.
    /// </summary>
    private
    void
    DefineDocumentTables(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata)
    {
      // context is a struct local, as its fields are assigned before the struct is used. It has to
      // be definitely assigned before it can be passed by ref, so both field assignments must come
      // before the first argument(ref context) call.
      CallContext context;
      context.owner = owner;
      context.executionOptions = executionOptions;

      // DocumentById is keyed on document_id, not on "id", unlike the listing tables of the Events
      // group. Its parameters come from a fresh argument(ref context) call, one call per table in
      // this method.
      var docById = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, metadata, "Documents", "DocumentById", global::Discretion.ColumnKind2.Value32, "/document/{id}", false, "document_id", null, argument(ref context), 1,
                                  "One document without its file. One request per call; an id Notubiz does not know answers no rows.");
      this.AddDocumentColumns(owner, executionOptions, sqlExecutionStep, docById);

      // The key pairs document_id with version, so one document yields one row per version. The
      // trailing number is 2 here, against 1 for the other functions of this group.
      var docVerById = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, metadata, "Documents", "DocumentVersionsById", global::Discretion.ColumnKind2.Value33, "/document/{id}", false, null, new[] { "document_id", "version" }, argument(ref context), 2,
                                     "The versions of one document; every version can be read with DocumentFileById. One request per call; an id Notubiz does not know answers no rows.");
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, docVerById, "document_id", "int64", false, "The document."   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, docVerById, "version", "int32", false, "The version."  );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, docVerById, "is_current", "boolean", false, "Whether it is the current version."                 );
      // type is a free string; per its description, the value "file" marks a version that is a
      // file.
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, docVerById, "type", "string", true, "file for a file."   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, docVerById, "file_name", "string", true, "The name of the file."   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, docVerById, "mime_type", "string", true, "The kind of file."  );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, docVerById, "file_size", "int64", true, "The size in bytes."   );

      // The key spans four columns because the same document and version can be attached to
      // several targets of different connection types.
      var docConById = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, metadata, "Documents", "DocumentConnectionsById", global::Discretion.ColumnKind2.Value34, "/document/{id}", false, null, new[] { "document_id", "version", "connection_type", "connection_id" }, argument(ref context), 1,
                                     "Where one document is attached: connection type 1 is an agenda item, whose id is connection_id; types 16 and 17 were not resolved. One request per call; an id Notubiz does not know answers no rows.");
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, docConById, "document_id", "int64", false, "The document."  );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, docConById, "version", "int32", false, "The version."  );
      // connection_id holds an agenda-item id only when connection_type is 1; for other types it
      // holds the id of something else.
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, docConById, "connection_type", "int32", false, "1 for an agenda item."   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, docConById, "connection_id", "int64", false, "The id of what it is attached to."   );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, docConById, "connection_order", "int32", true, "The position among the documents of what it is attached to."   );

      // A hand-built list with document_id first and version second, matching the {id} and
      // {version} placeholders of the DocumentFileById path.
      var fileParameters = new TableFunctionParameterList(2);
      // The boolean after "number" is true for document_id and false for version. Per the version
      // parameter's description, an empty version selects the current one, so version is the
      // parameter that may be left out.
      fileParameters.Add(new TableFunctionParameter(owner, executionOptions, "document_id", "int64", "number", true, null, "The id of the document."));
      fileParameters.Add(new TableFunctionParameter(owner, executionOptions, "version", "int32", "number", false, null, "The version; the current one when empty."));
      // p3 refers to the same list as fileParameters and is what gets passed to AddNotubizEntity.
      var p3 = fileParameters;

      // DocumentFileById is the only table here whose path has two placeholders. It has no single
      // key column; document_id and version form its key.
      var docFilById = this.AddNotubizEntity(owner, executionOptions, sqlExecutionStep, metadata, "Documents", "DocumentFileById", global::Discretion.ColumnKind2.Value35, "/document/{id}/{version}", false, null, new[] { "document_id", "version" }, p3, 1,
                                     "The file of one version of a document, mostly a PDF. Fetched once per machine and then answered from the shared disk cache, since a changed document gets a new version: two requests the first time, one afterwards. One request per call; an id Notubiz does not know answers no rows.");
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, docFilById, "document_id", "int64", false, "The document."  );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, docFilById, "version", "int32", false, "The version."  );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, docFilById, "file_name", "string", true, "The name of the file."  );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, docFilById, "mime_type", "string", true, "The kind of file."  );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, docFilById, "file_size", "int64", true, "The size in bytes."  );
      // contents is the only "binary" column in this file. The other DocumentFileById columns
      // describe the file held in it.
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, docFilById, "contents", "binary", true, "The file."  );
    }

    /// <summary>
    /// Declares the columns of one recording for Media and MediaByEventId. The file itself is not a
    /// column: only its name, size and addresses are. Both tables call this helper, so they share
    /// one schema.
    /// </summary>
    private
    void
    AddRecordingColumns(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, Draritix.Data.Providers.OData.ODataObjectDefinition definition)
    {
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "id", "int64", false, "The id of the recording."                                     );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "event_id", "int64", false, "The meeting recorded."                              );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "organisation_id", "int64", true, "The organisation."                            );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "media_type", "string", true, "video or audio."                                  );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "file_name", "string", true, "The name of the file."                             );
      // file_size is int64, so sizes above 2 GB, which the description calls typical for a council
      // meeting, fit without overflow.
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "file_size", "int64", true, "The size in bytes; a council meeting is 2 GB and more, so the driver does not download it.");
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "download_url", "string", true, "Where the file can be downloaded."              );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "subtitles_file_name", "string", true, "The name of the transcript; empty without one."               );
      // subtitles_url is where SubtitleCuesByEventId gets its text; when a recording has no
      // transcript, this column and subtitles_file_name are empty.
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "subtitles_url", "string", true, "Where the transcript can be downloaded; SubtitleCuesByEventId reads it.");
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "streamer", "string", true, "The server of the stream."                          );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "stream_name", "string", true, "The name of the stream on that server."          );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "audio_encoding", "string", true, "The encoding of the sound, such as aac."     );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "video_encoding", "string", true, "The encoding of the image, such as h264."    );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "aspect_ratio", "string", true, "The aspect ratio, such as 16:9."               );
      this.AddFieldWithDescription(owner, executionOptions, sqlExecutionStep, definition , "last_modified", "datetime", true, "When it last changed, UTC."                  );
    }

    /// <summary>
    /// Registers the Media group: a listing of recordings, a function for the recordings of one
    /// meeting, and a function that splits a meeting's transcripts into cues. This method names its
    /// options and metadata parameters differently from the other Define methods, but it passes
    /// them through in the same argument positions.
    /// </summary>
    private
    void
    DefineMediaTables(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions options, Draritix.Basics.SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
    {
      // Media passes neither a single key nor a key array, so its rows are declared without a key.
      // Its path has no placeholder, unlike the per-meeting tables of the Events group.
      var media = this.AddNotubizEntity(owner, options, sqlExecutionStep, dataContainerMetadata, "Media", "Media", global::Discretion.ColumnKind2.Value36,       "/media", true, null, null, null, 15000,
                                "The video and audio recordings of the meetings; about half of the meetings have none. The file is not downloaded, its address is given. Costs one request per meeting of the window, after the listing of the events: a typical year of an organisation holds 50 to 270 events, 1 to 5 minutes at 60 requests a minute. For one meeting use the table functions MeetingById and AgendaItemsByMeetingId, which take one request. Read for the window of the connection, by default from 2010 to the end of next year, a calendar year at a time and 200 events per request; a filter on start_date narrows the window. All 407 organisations over that window take almost two hours at 60 requests a minute, so select an organisation with use and a period."                                                           );
      this.AddRecordingColumns(owner, options, sqlExecutionStep, media);

      // The parameter is event_id, but the path "/media" has no {id} placeholder.
      var medById = this.AddNotubizEntity(owner, options, sqlExecutionStep, dataContainerMetadata, "Media", "MediaByEventId", global::Discretion.ColumnKind2.Value37, "/media", false, null, null, CreateIdParameters(owner, options, "event_id", "The id of the meeting."), 1,
                                  "The recordings of one meeting. One request per call; an id Notubiz does not know answers no rows.");
      this.AddRecordingColumns(owner, options, sqlExecutionStep, medById);

      // The key pairs media_id with cue_number, so cue numbers restart at 1 for each recording of
      // the meeting. A meeting with two transcribed recordings takes three requests: one for the
      // recordings and one per transcript.
      var subCueByEveId = this.AddNotubizEntity(owner, options, sqlExecutionStep, dataContainerMetadata, "Media", "SubtitleCuesByEventId", global::Discretion.ColumnKind2.Value38, "/media/subtitles", false, null, new[] { "media_id", "cue_number" }, CreateIdParameters(owner, options, "event_id", "The id of the meeting."), 3000,
                                        "What was said in the recordings of one meeting, fragment by fragment, as Notubiz publishes the subtitles: the speech of public officials and of residents who spoke, which is personal data. One request for the recordings and one per transcript.");
      this.AddFieldWithDescription(owner, options, sqlExecutionStep, subCueByEveId, "media_id", "int64", false, "The recording.");
      this.AddFieldWithDescription(owner, options, sqlExecutionStep, subCueByEveId, "event_id", "int64", false, "The meeting.");
      this.AddFieldWithDescription(owner, options, sqlExecutionStep, subCueByEveId, "cue_number", "int32", false, "The number of the fragment, from 1." );
      // start_seconds and end_seconds are decimal rather than int32 like the agenda-item offsets,
      // so cue times keep fractions of a second.
      this.AddFieldWithDescription(owner, options, sqlExecutionStep, subCueByEveId, "start_seconds", "decimal", false, "Where the fragment starts, in seconds from the start of the recording.");
      this.AddFieldWithDescription(owner, options, sqlExecutionStep, subCueByEveId, "end_seconds", "decimal", false, "Where it ends.");
      this.AddFieldWithDescription(owner, options, sqlExecutionStep, subCueByEveId, "text", "string", true, "What was said.");
    }
  }
}
