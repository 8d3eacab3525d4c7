/*
 * Describes the tables of a Postman collection for a provider built on HttpBasedProvider. The
 * RegisterDataContainerMetadata override first lets the base class register its own metadata. It
 * then adds 23 tables to the main catalog under the class "Postman", each through one
 * AddGenericEntity call followed by AddProperty calls for its columns. The tables flatten a
 * collection's nesting into levels: collection-wide rows, item-group rows keyed by
 * group_parent_path and group_name, item rows keyed by item_parent_path and item_name, and
 * saved-response rows further keyed by response_id. Every table ends with the same collection_path
 * column, and the instance fields, including the collection cache, are not touched during
 * registration.
 */
using System.Text.Json;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.ComponentModels.TableFunctions;
using Draritix.Data.ConfigurationFiles;
using Draritix.Data.DataDictionaries;
using Draritix.Data.Http;
using Draritix.Data.Providers.Http;
using Draritix.Sql;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Data.Common;
using System.Net.Http;
using System.Security.Cryptography;
using Draritix.Cryptography;
using Draritix.Serialization;
using Microsoft.Extensions.ObjectPool;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Draritix.Diagnostics;

namespace Draritix.Data.Providers.Postman
{
    /// <summary>
    ///  Provider for Postman collections.
    /// </summary>
    /// <summary xml:lang="nl">
    ///  Provider voor Postman collecties.
    /// </summary>
    public partial class PostmanProvider : HttpBasedProvider
    {
        /// <summary>
        /// Passed as the class argument to every AddGenericEntity call in this file, so all 23
        /// Postman tables are registered under one class within the main catalog; changing it moves
        /// every table at once.
        /// </summary>
        private const string workspaceClass = "Postman";
        private const string viewSchema = "Views";
        private const string viewClass = "Postman";

        private const string postmanDataDictionary = "DataDictionary";
        /// <summary>
        /// The constants from here through postmanVariables are the entity names passed to
        /// AddGenericEntity, one per table, so each table name is spelled in one place. The
        /// {res:...} resource key and the description string beside each name in the call are
        /// separate literals, so renaming a constant does not rename them.
        /// </summary>
        private const string postmanAuthProperties = "AuthProperties";
        private const string postmanCollections = "Collections";
        private const string postmanEventExecs = "EventExecs";
        private const string postmanEvents = "Events";
        private const string postmanItemEventExecs = "ItemEventExecs";
        private const string postmanItemEvents = "ItemEvents";
        private const string postmanItemGroupAuthProperties = "ItemGroupAuthProperties";
        private const string postmanItemGroupEventExecs = "ItemGroupEventExecs";
        private const string postmanItemGroupEvents = "ItemGroupEvents";
        private const string postmanItemGroupProtocolProfileBehaviors = "ItemGroupProtocolProfileBehaviors";
        private const string postmanItemGroupVariables = "ItemGroupVariables";
        private const string postmanItemGroups = "ItemGroups";
        private const string postmanItemProtocolProfileBehaviors = "ItemProtocolProfileBehaviors";
        private const string postmanItemVariables = "ItemVariables";
        private const string postmanItems = "Items";
        private const string postmanProtocolProfileBehaviors = "ProtocolProfileBehaviors";
        private const string postmanRequestAuthProperties = "RequestAuthProperties";
        private const string postmanRequestCertificateMatches = "RequestCertificateMatches";
        private const string postmanRequestHeaders = "RequestHeaders";
        private const string postmanResponseCookies = "ResponseCookies";
        private const string postmanResponseHeaders = "ResponseHeaders";
        private const string postmanResponses = "Responses";
        private const string postmanVariables = "Variables";
        /// <summary>
        /// Name of the column that ends every table registered below. Because all 23 tables use
        /// this one constant, the trailing column has the same name and string type everywhere, so
        /// rows of any table can be filtered or matched on collection_path alike.
        /// </summary>
        private const string piCollectionPath = "collection_path";

        private PredefinedQueryDefinitions predefinedQueries;
        private PredefinedDomains _predefinedDomains;
        private string[] _restrictionDefinition;
        private string collectionPath;
        private string[] apiKeyArray;
        /// <summary>
        /// Keyed by string, and each value pairs a parsed PostmanCollection with a file name and a
        /// file date held as a string. The registration method neither reads nor fills it, so the
        /// table layout it declares is the same whichever collections are loaded.
        /// </summary>
        private Dictionary<string, (PostmanCollection collection, string fileName, string fileDate)> collectionCache;

        /// <summary>
        ///  Register metadata of all Postman entities.
        /// </summary>
        /// <param name="owner">family which groups all state needed for administration of the process.</param>
        /// <param name="executionOptions">execution options for the current execution.</param>
        /// <param name="sqlExecutionStep">execution step.</param>
        /// <param name="connection">connection to object.</param>
        /// <param name="dataContainerMetadata">container for the metadata to register.</param>
        protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
        {
            // The base registration runs first with the same five arguments, and the Postman
            // tables are added afterwards to the same dataContainerMetadata, so they sit alongside
            // whatever the HttpBasedProvider chain registers there.
            base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

            // Read once into a local and reused for every AddGenericEntity call below, so all 23
            // tables are placed in the same catalog.
            var mainCatalog = MainCatalog;

            {
                // Each table sits in its own brace block so the local od can be declared again in
                // the next block. Across all 23 AddGenericEntity calls only three arguments
                // change: the entity-name constant, the {res:...} resource key and the short
                // description string. The cost figures all come from the GenericProvider
                // STATIC_AVG constants, and every flag and null is identical, so a new table is
                // added by copying a block, changing those three and listing its columns.
                var od = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, workspaceClass, postmanCollections, "table", "{res:fenladex_postman_collections}", null, null, null, false, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, false, true, false, false, false, null, null, "Collections.", null, null, false, null);
                // Columns are added to od in call order. The info_ prefix groups the fields of the
                // collection's info section, with its description split into content, version and
                // type; with the auth, error and path columns this table has 14 columns.
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "info_name", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "info_id", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "info_description_content", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "info_description_version", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "info_description_type", "string", true);
                // The info version is spread over three int32 columns plus a string identifier
                // rather than held as one string, so major, minor and path compare as numbers:
                // version 2.10 sorts after 2.9 because minor 10 is greater than 9.
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "info_version_major", "int32", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "info_version_minor", "int32", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "info_version_path", "int32", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "info_version_identifier", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "info_schema", "string", true);
                // Only the collection-level auth type is kept on the collection row; the key/value
                // pairs of that auth are rows of the AuthProperties table registered next.
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "auth_type", "string", true);
                // The two error_message columns are strings on the collection row itself and
                // appear in no other table.
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "error_message_code", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "error_message_text", "string", true);
                // collection_path is the last column here and in every table that follows.
                AddProperty(owner, executionOptions, sqlExecutionStep, od, piCollectionPath, "string", true);
            }

            {
                // AuthProperties has no group or item key columns, only type, key and value plus
                // collection_path, so its rows belong to the collection's auth as a whole.
                // ItemGroupAuthProperties and RequestAuthProperties reuse the same three columns
                // with two key columns in front.
                var od = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, workspaceClass, postmanAuthProperties, "table", "{res:fenladex_postman_auth_properties}", null, null, null, false, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, false, true, false, false, false, null, null, "Auth properties.", null, null, false, null);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "type", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "key", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "value", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, piCollectionPath, "string", true);
            }

            {
                // Collection-level variables, 11 columns. ItemGroupVariables and ItemVariables
                // repeat this column list in the same order and prepend two key columns, giving 13
                // each, so a column added here needs adding in both of them to keep the three
                // tables alike.
                var od = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, workspaceClass, postmanVariables, "table", "{res:fenladex_postman_variables}", null, null, null, false, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, false, true, false, false, false, null, null, "Variables.", null, null, false, null);
                // id and name sit beside key; all three are separate string columns and none is
                // declared as the table key here.
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "id", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "key", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "value", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "type", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "name", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "description_content", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "description_version", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "description_type", "string", true);
                // system and disabled are the only boolean columns in this table; every other
                // column is a string.
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "system", "boolean", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "disabled", "boolean", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, piCollectionPath, "string", true);
            }

            {
                // Protocol profile behaviors are stored as plain string key/value pairs, and the
                // same two-column shape is reused at group and item level.
                var od = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, workspaceClass, postmanProtocolProfileBehaviors, "table", "{res:fenladex_postman_protocol_profile_behaviors}", null, null, null, false, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, false, true, false, false, false, null, null, "Protocol profile behaviors.", null, null, false, null);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "key", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "value", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, piCollectionPath, "string", true);
            }

            {
                // Collection-level events. The script of each event is flattened into script_id,
                // script_type and script_src on the event row, while the script's exec lines go to
                // EventExecs, one row each.
                var od = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, workspaceClass, postmanEvents, "table", "{res:fenladex_postman_events}", null, null, null, false, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, false, true, false, false, false, null, null, "Events.", null, null, false, null);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "id", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "listen", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "script_id", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "script_type", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "script_src", "string", true);
                // Here and in the disabled column of ItemGroupEvents and ItemEvents the last
                // AddProperty argument is false; every other column in the method passes true, so
                // the three event tables should be changed together.
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "disabled", "boolean", false);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, piCollectionPath, "string", true);
            }

            {
                // Each row is one exec entry, tied by name to the id column of Events through
                // event_id.
                var od = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, workspaceClass, postmanEventExecs, "table", "{res:fenladex_postman_event_execs}", null, null, null, false, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, false, true, false, false, false, null, null, "Event execs.", null, null, false, null);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "event_id", "string", true);
                // position is int32, so exec rows of one event sort numerically: positions 2 and
                // 10 order as 2 then 10, not as text would put them. exec holds one string per
                // row.
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "position", "int32", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "exec", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, piCollectionPath, "string", true);
            }

            {
                // ItemGroups registers no id column, so a group is identified by parent_path
                // together with name; every group child table repeats those two as
                // group_parent_path and group_name.
                var od = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, workspaceClass, postmanItemGroups, "table", "{res:fenladex_postman_item_groups}", null, null, null, false, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, false, true, false, false, false, null, null, "Item groups.", null, null, false, null);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "parent_path", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "name", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "description_content", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "description_version", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "description_type", "string", true);
                // The group's own auth type; its key/value pairs are rows of
                // ItemGroupAuthProperties.
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "auth_type", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, piCollectionPath, "string", true);
            }

            {
                // Same type/key/value shape as AuthProperties, preceded by group_parent_path and
                // group_name, which name the owning row of ItemGroups.
                var od = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, workspaceClass, postmanItemGroupAuthProperties, "table", "{res:fenladex_postman_item_group_auth_properties}", null, null, null, false, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, false, true, false, false, false, null, null, "Item group auth properties.", null, null, false, null);
                // The two group key columns come first in every group child table, in this same
                // order.
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "group_parent_path", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "group_name", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "type", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "key", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "value", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, piCollectionPath, "string", true);
            }

            {
                // The 11 columns of Variables after group_parent_path and group_name, 13 in all.
                var od = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, workspaceClass, postmanItemGroupVariables, "table", "{res:fenladex_postman_item_group_variables}", null, null, null, false, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, false, true, false, false, false, null, null, "Item group variables.", null, null, false, null);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "group_parent_path", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "group_name", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "id", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "key", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "value", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "type", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "name", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "description_content", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "description_version", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "description_type", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "system", "boolean", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "disabled", "boolean", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, piCollectionPath, "string", true);
            }

            {
                // Group-level copy of ProtocolProfileBehaviors: the key/value pair with the two
                // group key columns in front.
                var od = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, workspaceClass, postmanItemGroupProtocolProfileBehaviors, "table", "{res:fenladex_postman_item_group_protocol_profile_behaviors}", null, null, null, false, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, false, true, false, false, false, null, null, "Item group protocol profile behaviors.", null, null, false, null);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "group_parent_path", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "group_name", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "key", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "value", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, piCollectionPath, "string", true);
            }

            {
                // Group-level copy of Events with the two group key columns prepended; column
                // order and types match Events, including false as the last argument for disabled.
                var od = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, workspaceClass, postmanItemGroupEvents, "table", "{res:fenladex_postman_item_group_events}", null, null, null, false, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, false, true, false, false, false, null, null, "Item group events.", null, null, false, null);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "group_parent_path", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "group_name", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "id", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "listen", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "script_id", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "script_type", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "script_src", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "disabled", "boolean", false);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, piCollectionPath, "string", true);
            }

            {
                // A group exec row is placed by four columns, group_parent_path, group_name,
                // event_id and position, mirroring EventExecs with the group key added.
                var od = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, workspaceClass, postmanItemGroupEventExecs, "table", "{res:fenladex_postman_item_group_event_execs}", null, null, null, false, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, false, true, false, false, false, null, null, "Item group event execs.", null, null, false, null);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "group_parent_path", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "group_name", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "event_id", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "position", "int32", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "exec", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, piCollectionPath, "string", true);
            }

            {
                // Items is the widest table, 22 columns. Unlike ItemGroups it registers an id
                // column next to parent_path and name, yet each item child table below refers to
                // its item by item_parent_path and item_name, not by id.
                var od = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, workspaceClass, postmanItems, "table", "{res:fenladex_postman_items}", null, null, null, false, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, false, true, false, false, false, null, null, "Items.", null, null, false, null);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "parent_path", "string", true);
                // id is a string column; no item child table carries an item_id column that would
                // match it.
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "id", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "name", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "description_content", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "description_version", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "description_type", "string", true);
                // From request_url on, the item's request is flattened into request_ columns on
                // the item row rather than given a table of its own, so each item row carries one
                // set of request settings.
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "request_url", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "request_auth_type", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "request_method", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "request_description_content", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "request_description_version", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "request_description_type", "string", true);
                // Proxy settings take five columns: match and host as strings, port as int32,
                // tunnel and disabled as booleans.
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "request_proxy_match", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "request_proxy_host", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "request_proxy_port", "int32", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "request_proxy_tunnel", "boolean", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "request_proxy_disabled", "boolean", true);
                // Certificate settings take four string columns on the item row; the certificate's
                // list of matches is in RequestCertificateMatches, one value per row.
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "request_certificate_name", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "request_certificate_key_src", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "request_certificate_cert_src", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "request_certificate_passphrase", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, piCollectionPath, "string", true);
            }

            {
                // Item-level variables: the Variables column list with item_parent_path and
                // item_name in front, 13 columns.
                var od = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, workspaceClass, postmanItemVariables, "table", "{res:fenladex_postman_item_item_variables}", null, null, null, false, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, false, true, false, false, false, null, null, "Item variables.", null, null, false, null);
                // The two item key columns lead every item child table from here to the end of the
                // method, in this order.
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "item_parent_path", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "item_name", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "id", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "key", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "value", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "type", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "name", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "description_content", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "description_version", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "description_type", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "system", "boolean", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "disabled", "boolean", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, piCollectionPath, "string", true);
            }

            {
                // Item-level key/value behaviors, keyed by item_parent_path and item_name.
                var od = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, workspaceClass, postmanItemProtocolProfileBehaviors, "table", "{res:fenladex_postman_item_item_protocol_profile_behaviors}", null, null, null, false, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, false, true, false, false, false, null, null, "Item protocol profile behaviors.", null, null, false, null);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "item_parent_path", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "item_name", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "key", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "value", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, piCollectionPath, "string", true);
            }

            {
                // Item-level events; the same columns as Events after the two item key columns,
                // again with false as the last argument for disabled.
                var od = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, workspaceClass, postmanItemEvents, "table", "{res:fenladex_postman_item_item_events}", null, null, null, false, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, false, true, false, false, false, null, null, "Item events.", null, null, false, null);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "item_parent_path", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "item_name", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "id", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "listen", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "script_id", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "script_type", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "script_src", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "disabled", "boolean", false);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, piCollectionPath, "string", true);
            }

            {
                // Exec rows for item events, placed by item_parent_path, item_name, event_id and
                // position.
                var od = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, workspaceClass, postmanItemEventExecs, "table", "{res:fenladex_postman_item_item_event_execs}", null, null, null, false, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, false, true, false, false, false, null, null, "Item event execs.", null, null, false, null);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "item_parent_path", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "item_name", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "event_id", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "position", "int32", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "exec", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, piCollectionPath, "string", true);
            }

            {
                // Auth key/value pairs of the item's request; the request's auth type itself is
                // the request_auth_type column of Items.
                var od = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, workspaceClass, postmanRequestAuthProperties, "table", "{res:fenladex_postman_request_auth_properties}", null, null, null, false, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, false, true, false, false, false, null, null, "Request auth properties.", null, null, false, null);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "item_parent_path", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "item_name", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "type", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "key", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "value", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, piCollectionPath, "string", true);
            }

            {
                // One value per row for the request certificate's matches, kept apart from Items
                // because a list has no place in that table's single set of request_ columns.
                var od = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, workspaceClass, postmanRequestCertificateMatches, "table", "{res:fenladex_postman_request_certificate_matches}", null, null, null, false, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, false, true, false, false, false, null, null, "Request certificate matches.", null, null, false, null);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "item_parent_path", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "item_name", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "value", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, piCollectionPath, "string", true);
            }

            {
                // Request headers carry their own description triple and a boolean disabled
                // besides key and value. They are keyed by item only, since Items holds one
                // request per row and the request has no key of its own.
                var od = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, workspaceClass, postmanRequestHeaders, "table", "{res:fenladex_postman_request_headers}", null, null, null, false, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, false, true, false, false, false, null, null, "Request headers.", null, null, false, null);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "item_parent_path", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "item_name", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "description_content", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "description_version", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "description_type", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "key", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "value", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "disabled", "boolean", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, piCollectionPath, "string", true);
            }

            {
                // Saved responses of an item; the id here is what ResponseHeaders and
                // ResponseCookies refer to through response_id.
                var od = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, workspaceClass, postmanResponses, "table", "{res:fenladex_postman_responses}", null, null, null, false, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, false, true, false, false, false, null, null, "Responses.", null, null, false, null);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "item_parent_path", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "item_name", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "id", "string", true);
                // response_time and status are registered as strings, while code is the only int32
                // column, so numeric comparison applies to code alone.
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "response_time", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "body", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "status", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "code", "int32", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, piCollectionPath, "string", true);
            }

            {
                // A response header is placed by item_parent_path, item_name and response_id,
                // putting it under one saved response of one item; its remaining columns mirror
                // RequestHeaders.
                var od = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, workspaceClass, postmanResponseHeaders, "table", "{res:fenladex_postman_response_headers}", null, null, null, false, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, false, true, false, false, false, null, null, "Response headers.", null, null, false, null);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "item_parent_path", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "item_name", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "response_id", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "description_content", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "description_version", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "description_type", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "key", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "value", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "disabled", "boolean", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, piCollectionPath, "string", true);
            }

            {
                // Cookies of a saved response, keyed like ResponseHeaders. expires and max_age are
                // strings, so the schema declares no date or number conversion for them.
                var od = base.AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, workspaceClass, postmanResponseCookies, "table", "{res:fenladex_postman_response_cookies}", null, null, null, false, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, false, true, false, false, false, null, null, "Response cookies.", null, null, false, null);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "item_parent_path", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "item_name", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "response_id", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "domain", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "expires", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "max_age", "string", true);
                // host_only, http_only, secure and session are the four boolean cookie flags;
                // every other cookie column is a string.
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "host_only", "boolean", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "http_only", "boolean", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "name", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "path", "string", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "secure", "boolean", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "session", "boolean", true);
                AddProperty(owner, executionOptions, sqlExecutionStep, od, "value", "string", true);
                // The last column the method registers; after this block all 23 tables are in
                // dataContainerMetadata.
                AddProperty(owner, executionOptions, sqlExecutionStep, od, piCollectionPath, "string", true);
            }
        }
    }
}
