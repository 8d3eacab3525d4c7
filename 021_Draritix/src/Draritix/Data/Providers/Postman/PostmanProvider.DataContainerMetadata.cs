/*
 * Declares the tables of the Postman schema. The inherited registration runs first; then each
 * block calls AddGenericEntity to create one table in MainCatalog and follows it with AddColumn
 * calls that append that table's columns in order. The registered column order is the order in
 * which the row iterators, such as EnumerateCollections, EnumerateEvents and
 * EnumerateScriptExecLines, pass their values, so a table and its iterator must change together.
 * Child tables point to their owner through copied path and name columns rather than through an
 * id, and joins between the tables rely on matching those columns.
 */
using System.Data.Common;
using System.Net.Http;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Provider for Postman.
/// </summary>
public partial class PostmanProvider
    : HttpBasedProvider
{
    /// <summary>
    /// Registers the supported data containers (tables, views, table-valued functions).
    /// </summary>
    protected override void RegisterDataContainerMetadata(
        GlobalState            owner,
        ExecutionOptions       executionOptions,
        SqlExecutionStep       sqlExecutionStep,
        IConnection            connection,
        DataContainerMetadata  dataContainerMetadata
    )
    {
        // The inherited registration runs first, so whatever the base provider adds to
        // dataContainerMetadata is already in place before the Postman tables are appended.
        base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

        // All tables below go into this one catalog under the "Postman" schema, so their names
        // share a single namespace.
        string mc = MainCatalog;

        // Every table is registered with the same positional arguments, apart from the table name,
        // the resource key and the description. A new table should copy those values unchanged so
        // that it is registered like its neighbours.
        ObjectDefinition o = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mc, "Postman", "Collections", "table", "{res:fenladex_postman_collections}", null, null, null, false, false, null, null, null, null, null, null, null, false, true, false, false, false, null, null, "Collections.", null, false);
        // The info_ prefix marks values flattened from one nested part of the collection into this
        // row. The description_content/version/type triple recurs in every table that keeps a
        // description.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o, "info_name", "string", true, null);
        // info_id follows info_name, so the name is the first value of a Collections row and the
        // id the second. EnumerateCollections supplies Info.Name and Info.Id in that order.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o, "info_id", "string", true, null);
        // The description content, version and type are read from Info.Description through
        // null-conditional access, so all three are null when the collection has no info or no
        // description.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o, "info_description_content", "string", true, null);
        // Despite the word version, this column is a string, unlike the int32 info_version_ parts
        // below.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o, "info_description_version", "string", true, null);
        // This column ends the description triple. Adding a description field here would move
        // info_version_major off the sixth position that EnumerateCollections fills from
        // Version.Major.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o, "info_description_type", "string", true, null);
        // Only the three numeric version parts are typed int32; info_version_identifier stays a
        // string.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o, "info_version_major", "int32", true, null);
        // Minor is the seventh value of a Collections row and is taken from Info.Version.Minor.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o, "info_version_minor", "int32", true, null);
        // This column takes the eighth value of a Collections row, which EnumerateCollections
        // reads from Info.Version.Patch.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o, "info_version_path", "int32", true, null);
        // For a version with major 1, minor 2, patch 3 and an identifier beta, this table holds
        // three int32 values and one string.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o, "info_version_identifier", "string", true, null);
        // info_schema is the tenth value and is read from Info.Schema. It and every column before
        // it are null for a cached entry whose collection is null.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o, "info_schema", "string", true, null);
        // The collection row holds only the auth type. The key/value pairs for that auth are in
        // AuthProperties.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o, "auth_type", "string", true, null);
        // The two error_message_ columns take the twelfth and thirteenth positions of a
        // Collections row. Values are matched by index, so these columns must stay between
        // auth_type and collection_path while EnumerateCollections keeps its current argument
        // list.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o, "error_message_code", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o, "error_message_text", "string", true, null);
        // collection_path ends the column list of all twenty-three tables. It is the one column
        // they all share, and it ties each row to the collection it came from. Filter or join on
        // it when more than one collection is queried.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o, "collection_path", "string", true, null);

        // AuthProperties is the first of three auth property tables. ItemGroupAuthProperties and
        // RequestAuthProperties repeat its type, key and value columns behind a group or item
        // prefix.
        ObjectDefinition o1 = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mc, "Postman", "AuthProperties", "table", "{res:fenladex_postman_auth_properties}", null, null, null, false, false, null, null, null, null, null, null, null, false, true, false, false, false, null, null, "Auth properties.", null, false);
        // Each AddColumn call names the ObjectDefinition of the table it extends, here o1. A
        // copied line left pointing at o would add the column to Collections instead of this
        // table.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o1, "type", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o1, "key", "string", true, null);
        // Value is declared as a string, so queries get it as text whatever kind of setting it
        // holds.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o1, "value", "string", true, null);
        // Unlike the item group and item copies, this table has no owner columns besides
        // collection_path, so a row is tied only to its collection.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o1, "collection_path", "string", true, null);

        // Variables, ProtocolProfileBehaviors, Events and EventExecs form a block that is
        // registered three times. Here it carries only collection_path. For item groups it is
        // prefixed by group_parent_path and group_name, and for items by item_parent_path and
        // item_name. A column added to one copy normally belongs in the other two as well.
        ObjectDefinition o2 = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mc, "Postman", "Variables", "table", "{res:fenladex_postman_variables}", null, null, null, false, false, null, null, null, null, null, null, null, false, true, false, false, false, null, null, "Variables.", null, false);
        // Variables has eleven columns. The item group and item copies repeat the same eleven
        // after their two owner columns, thirteen in all.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o2, "id", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o2, "key", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o2, "value", "string", true, null);
        // Type and name sit between value and the description triple. The copies keep this order,
        // so a variable column added here should go at the same relative place there.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o2, "type", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o2, "name", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o2, "description_content", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o2, "description_version", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o2, "description_type", "string", true, null);
        // System and disabled are the only boolean columns of the variable tables. Both pass true
        // as the fourth argument, unlike the disabled column of the event tables.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o2, "system", "boolean", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o2, "disabled", "boolean", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o2, "collection_path", "string", true, null);

        // ProtocolProfileBehaviors stores only key and value. The copies for groups and items add
        // their two owner columns in front.
        ObjectDefinition o3 = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mc, "Postman", "ProtocolProfileBehaviors", "table", "{res:fenladex_postman_protocol_profile_behaviors}", null, null, null, false, false, null, null, null, null, null, null, null, false, true, false, false, false, null, null, "Protocol profile behaviors.", null, false);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o3, "key", "string", true, null);
        // Value is a string here too, so whatever a behavior holds arrives as text by the declared
        // type.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o3, "value", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o3, "collection_path", "string", true, null);

        // Events rows come from EnumerateEvents, one per event of a collection. Each row carries
        // seven values in this order: id, listen, script_id, script_type, script_src, disabled and
        // collection_path.
        ObjectDefinition o4 = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mc, "Postman", "Events", "table", "{res:fenladex_postman_events}", null, null, null, false, false, null, null, null, null, null, null, null, false, true, false, false, false, null, null, "Events.", null, false);
        // This id is the value EventExecs refers to through event_id.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o4, "id", "string", true, null);
        // Listen is taken from the event's Listen member and kept as a string.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o4, "listen", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o4, "script_id", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o4, "script_type", "string", true, null);
        // script_src holds Script.Src converted with ToString, so its text is whatever that type's
        // ToString returns. It is null when the event has no script or the script has no Src.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o4, "script_src", "string", true, null);
        // This disabled column passes false for the fourth argument, where every other column
        // passes true. That includes the disabled columns of the variable and header tables.
        // ItemGroupEvents and ItemEvents pass the same false, so keep the three event tables alike
        // when changing it.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o4, "disabled", "boolean", false, null);
        // In this table collection_path receives the collectionCache key of the collection that
        // holds the event, which is the last value EnumerateEvents passes.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o4, "collection_path", "string", true, null);

        // EnumerateScriptExecLines fills this table with four values per row: the event id, the
        // line index, the line text and the cache key, matching the four columns below in order.
        ObjectDefinition o5 = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mc, "Postman", "EventExecs", "table", "{res:fenladex_postman_event_execs}", null, null, null, false, false, null, null, null, null, null, null, null, false, true, false, false, false, null, null, "Event execs.", null, false);
        // Each row is one exec entry. event_id matches the id column of Events, and together with
        // position it tells apart the entries of a single event.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o5, "event_id", "string", true, null);
        // Position counts from 0 within one event, so a script of three lines yields positions 0,
        // 1 and 2.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o5, "position", "int32", true, null);
        // Exec holds one script line as text. The full script is the set of rows for one event_id,
        // ordered by position.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o5, "exec", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o5, "collection_path", "string", true, null);

        // ItemGroups has no id column. A group is located by parent_path and name, and the group
        // child tables point back through group_parent_path and group_name. Renaming or retyping
        // either side breaks that pairing.
        ObjectDefinition o6 = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mc, "Postman", "ItemGroups", "table", "{res:fenladex_postman_item_groups}", null, null, null, false, false, null, null, null, null, null, null, null, false, true, false, false, false, null, null, "Item groups.", null, false);
        // parent_path and name together stand in for a key. Two groups with the same name under
        // the same parent therefore share the same values in every child table and cannot be told
        // apart there.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o6, "parent_path", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o6, "name", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o6, "description_content", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o6, "description_version", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o6, "description_type", "string", true, null);
        // The group row holds only its auth type. The group's key/value pairs are in
        // ItemGroupAuthProperties.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o6, "auth_type", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o6, "collection_path", "string", true, null);

        // This table has the same type, key and value columns as AuthProperties, with the group's
        // location in front, six columns in all.
        ObjectDefinition o7 = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mc, "Postman", "ItemGroupAuthProperties", "table", "{res:fenladex_postman_item_group_auth_properties}", null, null, null, false, false, null, null, null, null, null, null, null, false, true, false, false, false, null, null, "Item group auth properties.", null, false);
        // group_parent_path and group_name mirror parent_path and name of ItemGroups. With
        // collection_path they locate the owning group; the same holds for the other ItemGroup
        // tables.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o7, "group_parent_path", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o7, "group_name", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o7, "type", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o7, "key", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o7, "value", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o7, "collection_path", "string", true, null);

        // ItemGroupVariables repeats the Variables columns after group_parent_path and group_name.
        ObjectDefinition o8 = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mc, "Postman", "ItemGroupVariables", "table", "{res:fenladex_postman_item_group_variables}", null, null, null, false, false, null, null, null, null, null, null, null, false, true, false, false, false, null, null, "Item group variables.", null, false);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o8, "group_parent_path", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o8, "group_name", "string", true, null);
        // Id starts the copied Variables columns, so the third column here corresponds to the
        // first column of Variables.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o8, "id", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o8, "key", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o8, "value", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o8, "type", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o8, "name", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o8, "description_content", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o8, "description_version", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o8, "description_type", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o8, "system", "boolean", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o8, "disabled", "boolean", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o8, "collection_path", "string", true, null);

        // This table has five columns: the group's two location columns, then key and value as in
        // ProtocolProfileBehaviors, then collection_path.
        ObjectDefinition o9 = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mc, "Postman", "ItemGroupProtocolProfileBehaviors", "table", "{res:fenladex_postman_item_group_protocol_profile_behaviors}", null, null, null, false, false, null, null, null, null, null, null, null, false, true, false, false, false, null, null, "Item group protocol profile behaviors.", null, false);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o9, "group_parent_path", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o9, "group_name", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o9, "key", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o9, "value", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o9, "collection_path", "string", true, null);

        // ItemGroupEvents copies the seven Events columns behind the two group columns, nine in
        // all. That includes the disabled column with false as its fourth argument.
        ObjectDefinition o10 = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mc, "Postman", "ItemGroupEvents", "table", "{res:fenladex_postman_item_group_events}", null, null, null, false, false, null, null, null, null, null, null, null, false, true, false, false, false, null, null, "Item group events.", null, false);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o10, "group_parent_path", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o10, "group_name", "string", true, null);
        // This id is what event_id in ItemGroupEventExecs refers to, together with the group
        // columns, just as id in Events is for EventExecs.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o10, "id", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o10, "listen", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o10, "script_id", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o10, "script_type", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o10, "script_src", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o10, "disabled", "boolean", false, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o10, "collection_path", "string", true, null);

        // ItemGroupEventExecs mirrors EventExecs. A line is identified by group_parent_path,
        // group_name, event_id, position and collection_path together.
        ObjectDefinition o11 = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mc, "Postman", "ItemGroupEventExecs", "table", "{res:fenladex_postman_item_group_event_execs}", null, null, null, false, false, null, null, null, null, null, null, null, false, true, false, false, false, null, null, "Item group event execs.", null, false);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o11, "group_parent_path", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o11, "group_name", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o11, "event_id", "string", true, null);
        // Position is int32 in all three exec tables.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o11, "position", "int32", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o11, "exec", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o11, "collection_path", "string", true, null);

        // Items has an id, but its child tables (ItemVariables through ResponseCookies) do not
        // refer back through it. They use item_parent_path and item_name instead, so a child row
        // is joined to its item on those two columns plus collection_path.
        ObjectDefinition o12 = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mc, "Postman", "Items", "table", "{res:fenladex_postman_items}", null, null, null, false, false, null, null, null, null, null, null, null, false, true, false, false, false, null, null, "Items.", null, false);
        // parent_path comes first here but name is third, after id. The child tables copy only
        // parent_path and name, as item_parent_path and item_name.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o12, "parent_path", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o12, "id", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o12, "name", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o12, "description_content", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o12, "description_version", "string", true, null);
        // This description triple belongs to the item. The request keeps its own triple under the
        // request_description_ columns.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o12, "description_type", "string", true, null);
        // The request is flattened into the item row under a request_ prefix, so each item row
        // carries at most one request. Only the request's auth properties, certificate matches and
        // headers get tables of their own.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o12, "request_url", "string", true, null);
        // request_auth_type holds only the request's auth type. Its key and value pairs are rows
        // of RequestAuthProperties.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o12, "request_auth_type", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o12, "request_method", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o12, "request_description_content", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o12, "request_description_version", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o12, "request_description_type", "string", true, null);
        // The five request_proxy_ columns flatten one proxy setting. Port is int32, tunnel and
        // disabled are booleans, and match and host are strings.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o12, "request_proxy_match", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o12, "request_proxy_host", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o12, "request_proxy_port", "int32", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o12, "request_proxy_tunnel", "boolean", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o12, "request_proxy_disabled", "boolean", true, null);
        // The four request_certificate_ columns flatten the certificate except for its match
        // values, which go to RequestCertificateMatches with one row each.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o12, "request_certificate_name", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o12, "request_certificate_key_src", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o12, "request_certificate_cert_src", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o12, "request_certificate_passphrase", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o12, "collection_path", "string", true, null);

        // ItemVariables holds the Variables columns behind item_parent_path and item_name,
        // thirteen columns in all.
        ObjectDefinition o13 = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mc, "Postman", "ItemVariables", "table", "{res:fenladex_postman_item_item_variables}", null, null, null, false, false, null, null, null, null, null, null, null, false, true, false, false, false, null, null, "Item variables.", null, false);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o13, "item_parent_path", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o13, "item_name", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o13, "id", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o13, "key", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o13, "value", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o13, "type", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o13, "name", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o13, "description_content", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o13, "description_version", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o13, "description_type", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o13, "system", "boolean", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o13, "disabled", "boolean", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o13, "collection_path", "string", true, null);

        // This table has five columns: the item location, key, value and collection_path. It
        // matches the group copy, with item_ in place of group_.
        ObjectDefinition o14 = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mc, "Postman", "ItemProtocolProfileBehaviors", "table", "{res:fenladex_postman_item_item_protocol_profile_behaviors}", null, null, null, false, false, null, null, null, null, null, null, null, false, true, false, false, false, null, null, "Item protocol profile behaviors.", null, false);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o14, "item_parent_path", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o14, "item_name", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o14, "key", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o14, "value", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o14, "collection_path", "string", true, null);

        // ItemEvents repeats the Events block for items. Its id is what event_id in ItemEventExecs
        // refers to.
        ObjectDefinition o15 = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mc, "Postman", "ItemEvents", "table", "{res:fenladex_postman_item_item_events}", null, null, null, false, false, null, null, null, null, null, null, null, false, true, false, false, false, null, null, "Item events.", null, false);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o15, "item_parent_path", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o15, "item_name", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o15, "id", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o15, "listen", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o15, "script_id", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o15, "script_type", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o15, "script_src", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o15, "disabled", "boolean", false, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o15, "collection_path", "string", true, null);

        // ItemEventExecs holds one row per script line of an item event, keyed by the item
        // location, event_id and position.
        ObjectDefinition o16 = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mc, "Postman", "ItemEventExecs", "table", "{res:fenladex_postman_item_item_event_execs}", null, null, null, false, false, null, null, null, null, null, null, null, false, true, false, false, false, null, null, "Item event execs.", null, false);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o16, "item_parent_path", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o16, "item_name", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o16, "event_id", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o16, "position", "int32", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o16, "exec", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o16, "collection_path", "string", true, null);

        // These auth properties belong to the request flattened into Items. They are therefore
        // keyed by item_parent_path and item_name, not by any request column.
        ObjectDefinition o17 = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mc, "Postman", "RequestAuthProperties", "table", "{res:fenladex_postman_request_auth_properties}", null, null, null, false, false, null, null, null, null, null, null, null, false, true, false, false, false, null, null, "Request auth properties.", null, false);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o17, "item_parent_path", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o17, "item_name", "string", true, null);
        // Type, key and value follow the same order as in AuthProperties and
        // ItemGroupAuthProperties.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o17, "type", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o17, "key", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o17, "value", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o17, "collection_path", "string", true, null);

        // Each row holds one match value of the request's certificate. The certificate's other
        // fields live in the request_certificate_ columns of Items.
        ObjectDefinition o18 = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mc, "Postman", "RequestCertificateMatches", "table", "{res:fenladex_postman_request_certificate_matches}", null, null, null, false, false, null, null, null, null, null, null, null, false, true, false, false, false, null, null, "Request certificate matches.", null, false);
        // Value is the only column besides the item location and collection_path. A certificate
        // with two match values therefore gives two rows that differ only in value.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o18, "item_parent_path", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o18, "item_name", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o18, "value", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o18, "collection_path", "string", true, null);

        ObjectDefinition o19 = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mc, "Postman", "RequestHeaders", "table", "{res:fenladex_postman_request_headers}", null, null, null, false, false, null, null, null, null, null, null, null, false, true, false, false, false, null, null, "Request headers.", null, false);
        // RequestHeaders uses the item location because the request has no key of its own in this
        // schema.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o19, "item_parent_path", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o19, "item_name", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o19, "key", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o19, "value", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o19, "description_content", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o19, "description_version", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o19, "description_type", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o19, "disabled", "boolean", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o19, "collection_path", "string", true, null);

        // These are the saved responses of an item. Their id is the value that response_id refers
        // to in ResponseHeaders and ResponseCookies.
        ObjectDefinition o20 = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mc, "Postman", "Responses", "table", "{res:fenladex_postman_responses}", null, null, null, false, false, null, null, null, null, null, null, null, false, true, false, false, false, null, null, "Responses.", null, false);
        // A response row is tied to its item by item_parent_path and item_name. Its own id is the
        // link for its headers and cookies.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o20, "item_parent_path", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o20, "item_name", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o20, "id", "string", true, null);
        // response_time is declared as a string, so queries receive it as text rather than as a
        // number. code, by contrast, is int32 next to the textual status.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o20, "response_time", "string", true, null);
        // Body holds the saved response body as one string value.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o20, "body", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o20, "status", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o20, "code", "int32", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o20, "collection_path", "string", true, null);

        // ResponseHeaders has the RequestHeaders columns plus response_id after the item location.
        // A header row is matched to its response by the item location, response_id and
        // collection_path.
        ObjectDefinition o21 = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mc, "Postman", "ResponseHeaders", "table", "{res:fenladex_postman_response_headers}", null, null, null, false, false, null, null, null, null, null, null, null, false, true, false, false, false, null, null, "Response headers.", null, false);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o21, "item_parent_path", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o21, "item_name", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o21, "response_id", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o21, "key", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o21, "value", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o21, "description_content", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o21, "description_version", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o21, "description_type", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o21, "disabled", "boolean", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o21, "collection_path", "string", true, null);

        // ResponseCookies also carries the item location and response_id, then one column per
        // cookie attribute, fourteen columns in all.
        ObjectDefinition o22 = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mc, "Postman", "ResponseCookies", "table", "{res:fenladex_postman_response_cookies}", null, null, null, false, false, null, null, null, null, null, null, null, false, true, false, false, false, null, null, "Response cookies.", null, false);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o22, "item_parent_path", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o22, "item_name", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o22, "response_id", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o22, "domain", "string", true, null);
        // expires and max_age are strings as well, so the schema implies no date or number
        // conversion for them. The cookie flags that follow are booleans.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o22, "expires", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o22, "max_age", "string", true, null);
        // Four of the following columns are booleans: host_only, http_only, secure and session.
        // The name and path columns between them are strings.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o22, "host_only", "boolean", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o22, "http_only", "boolean", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o22, "name", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o22, "path", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o22, "secure", "boolean", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o22, "session", "boolean", true, null);
        // The cookie value is the thirteenth of fourteen columns, four places after name rather
        // than next to it.
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o22, "value", "string", true, null);
        this.AddColumn(owner, executionOptions, sqlExecutionStep, o22, "collection_path", "string", true, null);
    }
}
