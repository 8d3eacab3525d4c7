/*
 * Registers column definitions for Freshdesk objects in the provider metadata, and supplies the
 * connector's discovery group settings. Fixed requester, company and stats columns are added only
 * when the object's select URL contains the matching word. Custom fields are read as JSON from a
 * field-metadata endpoint, kept only if active, ordered by position, type-mapped through MapType
 * and added one by one, with any nested fields added right after their parent. The object must
 * already be registered in dataContainerMetadata under the given server, database and schema,
 * because these methods look it up there before adding columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Core;
using Draritix.Data.Providers.OData;
using Draritix.Data.Serialization;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Freshdesk
{
    /// <summary>
    /// ADO.Net data provider which supports OData.
    /// </summary>
    public partial class FreshdeskProvider : ODataProvider
    {
        /// <summary>
        /// Adds ticket custom fields read from the /ticket_fields endpoint. All fetching,
        /// filtering, naming and type mapping happens in AddCustomFields.
        /// </summary>
        private void AddTicketCustomFields(GlobalState           executionToken, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            DataContainerMetadata dataContainerMetadata, string strServer, string strDatabase, string strSchema)
        {
            AddCustomFields(
                executionToken, executionOptions, sqlExecutionStep,
                dataContainerMetadata, strServer, strDatabase, strSchema,
                "/ticket_fields");
        }

        private void AddTicketRequesterFields(GlobalState executionToken, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            DataContainerMetadata dataContainerMetadata, string strServer, string strDatabase, string strSchema)
        {
            // The cast to ODataObjectDefinition yields null for a missing object or one of another
            // definition type, and then no requester columns are added.
            var objectDefinition = dataContainerMetadata.GetObjectDefinitionByName(executionToken, executionOptions, sqlExecutionStep, strServer, strDatabase, strSchema) as ODataObjectDefinition;
            if (objectDefinition != null)
            {
                // A null ServiceUrlForSelect counts as no match through ?? false. Each column
                // reads from the nested requester object, so requester_email takes its value from
                // the path requester.email.
                if (objectDefinition.ServiceUrlForSelect?.Contains("requester") ?? false)
                {
		            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, strServer, strDatabase, strSchema, "requester_name", "string", true, null, null, null, "requester.name", null, null, "name", null, true, null, "Name of the requester. If no contact exists with the above mentioned email address in Freshdesk, it will be added as a new contact with this name. Name of the existing contact won't be overwritten by this name.");
		            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, strServer, strDatabase, strSchema, "requester_email", "string", true, null, null, null, "requester.email", null, null, "email", null, true, null, "Email address of the requester. If no contact exists with this email address in Freshdesk, it will be added as a new contact.");
		            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, strServer, strDatabase, strSchema, "requester_mobile", "string", true, null, null, null, "requester.mobile", null, null, "mobile", null, true);
		            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, strServer, strDatabase, strSchema, "requester_phone", "string", true, null, null, null, "requester.phone", null, null, "phone", null, true, null, "Phone number of the requester. If no contact exists with this phone number in Freshdesk, it will be added as a new contact. name is a mandatory attribute if phone number is given.");
		            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, strServer, strDatabase, strSchema, "requester_twitter_id", "string", true, null, null, null, "requester.twitter_id", null, null, "twitter_id", null, true, null, "Twitter id of the requester. If no contact exists with this twitter_id in Freshdesk, it will be added as a new contact.");
		        }
            }
        }

        private void AddTicketCompanyFields(GlobalState executionToken, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            DataContainerMetadata dataContainerMetadata, string strServer, string strDatabase, string strSchema)
        {
            // As with the requester columns, a missing object or one that is not an
            // ODataObjectDefinition adds nothing.
            var objectDefinition = dataContainerMetadata.GetObjectDefinitionByName(executionToken, executionOptions, sqlExecutionStep, strServer, strDatabase, strSchema) as ODataObjectDefinition;
            if (objectDefinition != null)
            {
                // Only one column is added here: company_name, read from company.name. The check
                // needs "company" somewhere in the select URL.
                if (objectDefinition.ServiceUrlForSelect?.Contains("company") ?? false)
                {
		            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, strServer, strDatabase, strSchema, "company_name", "string", true, null, null, null, "company.name", null, null, null, null, true);
		        }
            }
        }

        private void AddTicketStatsFields(GlobalState executionToken, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            DataContainerMetadata dataContainerMetadata, string strServer, string strDatabase, string strSchema)
        {
            var objectDefinition = dataContainerMetadata.GetObjectDefinitionByName(executionToken, executionOptions, sqlExecutionStep, strServer, strDatabase, strSchema) as ODataObjectDefinition;
            // Stats columns are added when the select URL contains "stats", or whenever strSchema
            // equals aM. In that second case they are added even when no object definition was
            // found.
            if ((objectDefinition != null && (objectDefinition.ServiceUrlForSelect?.Contains("stats") ?? false))
             || strSchema == aM)
            {
	            // All eight stats columns are datetime values read from paths under stats. For
	            // example, stats_closed_at maps to stats.closed_at.
	            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, strServer, strDatabase, strSchema, "stats_resolved_at", "datetime", true, null, null, null, "stats.resolved_at", null, null, null, null, true);
	            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, strServer, strDatabase, strSchema, "stats_pending_since", "datetime", true, null, null, null, "stats.pending_since", null, null, null, null, true);
	            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, strServer, strDatabase, strSchema, "stats_reopened_at", "datetime", true, null, null, null, "stats.reopened_at", null, null, null, null, true);
	            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, strServer, strDatabase, strSchema, "stats_status_updated_at", "datetime", true, null, null, null, "stats.status_updated_at", null, null, null, null, true);
	            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, strServer, strDatabase, strSchema, "stats_first_responded_at", "datetime", true, null, null, null, "stats.first_responded_at", null, null, null, null, true);
	            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, strServer, strDatabase, strSchema, "stats_agent_responded_at", "datetime", true, null, null, null, "stats.agent_responded_at", null, null, null, null, true);
	            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, strServer, strDatabase, strSchema, "stats_requester_responded_at", "datetime", true, null, null, null, "stats.requester_responded_at", null, null, null, null, true);
	            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, strServer, strDatabase, strSchema, "stats_closed_at", "datetime", true, null, null, null, "stats.closed_at", null, null, null, null, true);
	        }
        }

        /// <summary>
        /// Adds company custom fields read from the /company_fields endpoint through
        /// AddCustomFields.
        /// </summary>
        private void AddCompanyCustomFields(GlobalState executionToken, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            DataContainerMetadata dataContainerMetadata, string strServer, string strDatabase, string strSchema)
        {
            AddCustomFields(
                executionToken, executionOptions, sqlExecutionStep,
                dataContainerMetadata, strServer, strDatabase, strSchema,
                "/company_fields");
        }

        /// <summary>
        /// Adds contact custom fields read from the /contact_fields endpoint through
        /// AddCustomFields.
        /// </summary>
        private void AddContactCustomFields(GlobalState executionToken, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            DataContainerMetadata dataContainerMetadata, string strServer, string strDatabase, string strSchema)
        {
            AddCustomFields(
                executionToken, executionOptions, sqlExecutionStep,
                dataContainerMetadata, strServer, strDatabase, strSchema,
                "/contact_fields");
        }

        /// <summary>
        /// Fetches the field list at strCustomFieldUrl and adds one column per active field, plus
        /// one per nested field. A null or empty list, or a missing object definition, adds
        /// nothing. Any exception raised while handling a field gets that field's id, name, type,
        /// endpoint and description attached, and is then rethrown. So one bad field stops all
        /// fields after it.
        /// </summary>
        private void AddCustomFields(GlobalState executionToken, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            DataContainerMetadata dataContainerMetadata, string strServer, string strDatabase, string strSchema,
            string strCustomFieldUrl)
        {
	            var pars = null as ParameterList;
	            var qoBase = null as QueryObject;
	            // The provider's metadata cache settings are cloned and merged with
	            // executionOptions before the field list is requested.
	            var cacheSettings = GetMetadataCacheSettings(executionToken, executionOptions).CloneAndMerge(executionOptions);
	            // The cache key is "Fields" followed by server, database and schema with no
	            // separators, so each object gets its own entry. For example, server "S", database
	            // "D" and schema "Tickets" give "FieldsSDTickets". pars and qoBase stay null and
	            // are passed as such.
	            var fieldMetadata = GetAndDeserializeJson<List<FreshdeskFieldMetadata>>(executionToken, executionOptions, sqlExecutionStep, strCustomFieldUrl, null, qoBase, null, cacheSettings, true, false, pars, out _, "Fields" + strServer + strDatabase + strSchema);
	            if (fieldMetadata != null && fieldMetadata.Count > 0)
	            {
	                // The lookup runs only after a non-empty field list has arrived. An unknown
	                // object therefore still costs the metadata request.
	                var objectDefinition = dataContainerMetadata.GetObjectDefinitionByName(executionToken, executionOptions, sqlExecutionStep, strServer, strDatabase, strSchema);
	                if (objectDefinition != null)
	                {
                        // Active == true drops any field not marked active. OrderBy is stable in
                        // LINQ, so fields with the same Position keep the order in which the
                        // endpoint returned them. Columns are added in this order.
                        foreach (var field in fieldMetadata.Where(f => f.Active == true).OrderBy(f => f.Position))
                        {
                            try
                            {
                                var columnName = field.Name;

                                // A field with no name cannot be turned into a column, so it
                                // throws itgenfpr126. The catch below then tags this exception
                                // with the field's details.
                                if (string.IsNullOrEmpty(columnName))
                                {
                                    throw new DraritixSystemException(executionToken, executionOptions,
                                        "itgenfpr126",
                                        $"Could not extract column name from field metadata of endpoint '{strCustomFieldUrl}'.");
                                }

                                // Clashes with an existing column are checked once against the
                                // object's current fields. For example, a custom field named
                                // "status" on an object that already has a status column becomes
                                // "status_custom_field". Its data path still uses the original
                                // name under custom_fields.
                                if (objectDefinition.GetFields(executionToken, executionOptions, sqlExecutionStep).GetDatabaseColumnDefinitionByColumnNameUnsafe(executionToken, executionOptions, columnName, true) != null)
                                {
                                    columnName = columnName + "_custom_field";
                                }

                                // The raw Freshdesk type is kept in strKeyType because it is also
                                // written into the column description below.
                                var strKeyType = field.Type;

                                // A missing type throws itgenfpr127, because MapType needs a type
                                // name to pick a column type.
                                if (string.IsNullOrEmpty(strKeyType))
                                {
                                    throw new DraritixSystemException(executionToken, executionOptions,
                                        "itgenfpr127",
                                        $"Could not extract column field type from field metadata of endpoint '{strCustomFieldUrl}'.");
                                }

                                var strKeyTypeMapped = MapType(
                                    executionToken, executionOptions,
                                    strSchema, strKeyType);

                                // The column reads from "custom_fields." plus the original field
                                // name, not the possibly suffixed column name, and it carries
                                // field.Label. Its description records the id and raw type, for
                                // example "Custom field #17 of type custom_text."
                                AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, strServer,
                                    strDatabase, strSchema,
                                    columnName,
                                    strKeyTypeMapped, true, null, null, null, "custom_fields." + field.Name, null, field.Label,
                                    null, null, true, null,
                                    $"Custom field #{field.Id} of type {strKeyType}.");

                                // Nested fields are each added as a string column named exactly
                                // after the nested field. They skip the duplicate-name check used
                                // for the parent, and they reuse the parent's label.
                                if (field.NestedTicketFields != null)
                                {
                                    foreach (var nestedField in field.NestedTicketFields)
                                    {
                                        // A null entry or an empty nested name throws. The outer
                                        // catch then tags the exception with the parent field's
                                        // details, not the nested field's.
                                        if (nestedField == null)
                                        {
                                            throw new DraritixSystemException(executionToken, executionOptions,
                                                "itgenfpr185",
                                                "Missing nested field.");
                                        }
                                        if (string.IsNullOrEmpty(nestedField.Name))
                                        {
                                            throw new DraritixSystemException(executionToken, executionOptions,
                                                "itgenfpr186",
                                                $"Missing nested field name.");
                                        }

                                        var tagName = nestedField.Name;

                                        // The description names the parent id, the nested level
                                        // and the parent name. For example, nested level 2 under
                                        // field 17 "category" gives "Nested field #17 level 2 on
                                        // custom field 'category'."
                                        AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, strServer,
                                            strDatabase, strSchema,
                                            tagName,
                                            "string", true, null, null, null, "custom_fields." + nestedField.Name, null, field.Label,
                                            null, null, true, null,
                                            $"Nested field #{field.Id} level {nestedField.Level} on custom field '{field.Name}'.");
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // These five keys record which field and endpoint failed before
                                // the exception is rethrown. throw; without an operand keeps the
                                // original stack trace.
                                e.Data.AddOrKeepUntyped(executionToken, executionOptions, "draritix-freshdesk-custom-field-id", field.Id, false);
                                e.Data.AddOrKeepUntyped(executionToken, executionOptions, "draritix-freshdesk-custom-field-name", field.Name, false);
                                e.Data.AddOrKeepUntyped(executionToken, executionOptions, "draritix-freshdesk-custom-field-type", field.Type, false);
                                e.Data.AddOrKeepUntyped(executionToken, executionOptions, "draritix-freshdesk-custom-field-endpoint", strCustomFieldUrl, false);
                                e.Data.AddOrKeepUntyped(executionToken, executionOptions, "draritix-freshdesk-custom-field-description", field.Description, false);

                                throw;
                            }
                        }
	                }
	            }
        }

        /// <summary>
        /// Maps a Freshdesk custom field type name to a provider column type. Only custom_date,
        /// custom_date_time, custom_number and custom_checkbox get a non-string type. Every other
        /// listed type, and any unknown type, becomes "string".
        /// </summary>
        private string MapType(GlobalState executionToken, ExecutionOptions executionOptions, string strSchema, string strKeyType)
        {
            string strKeyTypeMapped;

            switch (strKeyType)
            {
                case "custom_dropdown":
                case "custom_paragraph":
                case "custom_phone_number":
                case "custom_text":
                case "custom_url":
                    strKeyTypeMapped = "string";
                    break;
                case "custom_date":
                    strKeyTypeMapped = "date";
                    break;
                case "custom_date_time":
                    strKeyTypeMapped = "datetime";
                    break;
                // custom_number becomes decimal, while custom_decimal further down is mapped to
                // string.
                case "custom_number":
                    strKeyTypeMapped = "decimal";
                    break;
                case "custom_checkbox":
                    strKeyTypeMapped = "boolean";
                    break;
                case "custom_file":
                    strKeyTypeMapped = "string";
                    break;
                case "nested_field":
                    strKeyTypeMapped = "string";
                    break;
                case "custom_decimal":
                    strKeyTypeMapped = "string";
                    break;
                case "lookup":
                    strKeyTypeMapped = "string";
                    break;
                // An unrecognised type still produces a string column instead of an error. It is
                // written to the trace with code itgenfpr159 and the schema name, so new Freshdesk
                // types can be spotted.
                default:
                    strKeyTypeMapped = "string";
                    DraritixTrace.WriteLine(
                        executionToken, executionOptions, $"Unknown Freshdesk custom field type '{strKeyType}'.",
                        "itgenfpr159",
                        null, null,
                        null, null, null, null, null, strSchema, null, null, null);
                    break;
            }

            return strKeyTypeMapped;
        }

        /// <summary>
        /// Defines the fixed RateLimits table under server "Freshdesk" and schema "DataDictionary".
        /// It does not depend on any object definition or remote metadata call, so it can be
        /// registered on its own.
        /// </summary>
        private void AddRateLimits(GlobalState           executionToken, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            DataContainerMetadata dataContainerMetadata)
        {
            var server = "Freshdesk";
            var schema = "DataDictionary";
            var tableOrView = "RateLimits";
            // The display name is a {res:...} resource placeholder. The cache is invalidated 10
            // seconds relative, 300 seconds absolute and while retrieving, and 3600 seconds after
            // an error, so error results are held far longer than normal ones.
            AddGenericEntity(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, server,
                schema, tableOrView, "table", "{res:fenladex_freshdesk_rate_limits}",
                cacheInvalidationSecondsRelative: 10, cacheInvalidationSecondsIfError: 3600, cacheInvalidationSeconds: 300, cacheInvalidationSecondsRetrieving: 300,
                description:
                "Rate limits returned by Freshdesk.", cacheSearchPattern: "");
            // The counter columns are int64 and the moment columns are datetime. Every column
            // passes an empty defaultMaskType and is not mandatory in views.
            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, server, schema,
                tableOrView,
                "Limit", "int64", true, null, defaultMaskType: "", isMandatoryInView: false);

            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, server, schema,
                tableOrView,
                "Used", "int64", true, null, defaultMaskType: "", isMandatoryInView: false);

            AddField(
                executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, server, schema,
                tableOrView,
                "LastRemaining", "int64", true, null, defaultMaskType: "", isMandatoryInView: false);

            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, server, schema,
                tableOrView,
                "ConsumptionLastCall", "int64", true, null, defaultMaskType: "", isMandatoryInView: false);

            AddField(
                executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, server, schema,
                tableOrView,
                "ResetDate", "datetime", true, null, defaultMaskType: "", isMandatoryInView: false);

            // LastMeasurementMoment, FirstMeasurementMoment, UpdateCount and UpdateWithChangeCount
            // pass false in the argument after the type, where every other column here passes
            // true.
            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, server, schema,
                tableOrView,
                "LastMeasurementMoment", "datetime", false, null, defaultMaskType: "", isMandatoryInView: false);

            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, server, schema,
                tableOrView,
                "FirstLimitRemaining", "int64", true, null, defaultMaskType: "", isMandatoryInView: false);

            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, server, schema,
                tableOrView,
                "FirstMeasurementMoment", "datetime", false, null, defaultMaskType: "", isMandatoryInView: false);

            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, server, schema,
                tableOrView,
                "UpdateCount", "int64", false, null, defaultMaskType: "", isMandatoryInView: false);

            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, server, schema,
                tableOrView,
                "UpdateWithChangeCount", "int64", false, null, defaultMaskType: "", isMandatoryInView: false);

            // The three Previous columns mirror LastRemaining, ConsumptionLastCall and
            // LastMeasurementMoment in type.
            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, server, schema,
                tableOrView,
                "PreviousLimitRemaining", "int64", true, null, defaultMaskType: "", isMandatoryInView: false);

            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, server, schema,
                tableOrView,
                "PreviousConsumptionLastCall", "int64", true, null, defaultMaskType: "", isMandatoryInView: false);

            AddField(executionToken, executionOptions, sqlExecutionStep, dataContainerMetadata, server, schema,
                tableOrView,
                "PreviousMeasurementMoment", "datetime", true, null, defaultMaskType: "", isMandatoryInView: false);
        }

        /// <summary>
        /// Shared identifier of the group for the connector.
        /// </summary>
        public override Guid DiscoveryGroupId
        {
            get
            {
                // Returns the shared constant from SerializableDatabaseGroup rather than a Guid of
                // its own. This connector therefore reports the same group id as any provider that
                // returns GroupBusinessAppsDefaultId.
                return SerializableDatabaseGroup.GroupBusinessAppsDefaultId;
            }
        }

        /// <summary>
        /// Name of the group for the connector.
        /// </summary>
        public override string DiscoveryGroupName
        {
            get
            {
                // A {res:...} resource placeholder, the same form used for the RateLimits table
                // name, rather than literal text.
                return "{res:fenladex_business_apps}";
            }
        }

        /// <summary>
        /// Order of the group for the connector.
        /// </summary>
        public override int DiscoveryGroupSortingOrder
        {
            get
            {
                // A fixed value. Changing it moves the whole group relative to groups with other
                // sorting values.
                return 3000;
            }
        }

        /// <summary>
        /// Resource name for the 16x16 group icon.
        /// </summary>
        public override string DiscoveryGroupIconResourceName16
        {
            get
            {
                // Names the 16-pixel icon resource. The 32-pixel variant below follows the same
                // naming.
                return "business_apps_16.png";
            }
        }

        /// <summary>
        /// Resource name for the 32x32 group icon.
        /// </summary>
        public override string DiscoveryGroupIconResourceName32
        {
            get
            {
                return "business_apps_32.png";
            }
        }
        
        /// <summary>
        /// Order of the database in the group for the connector.
        /// </summary>
        public override int DiscoveryDatabaseSortingOrder
        {
            get
            {
                // Fixed position of this connector within its group. It is independent of the
                // group's own order of 3000.
                return 2500;
            }
        }
    }
}
