/*
 * Registers the column metadata for Facebook event rows, place rows and a basic
 * id/name/description shape, by making one AddIdColumn or AddColumn call per field with the
 * caller's metadata, dictionary, foreign key, object name and column prefix passed straight
 * through. Each helper can also expand nested objects when its isIncluding flag is set, and it
 * gives each nested object its own prefix built with CombinePrefix. Every nested call passes
 * include true and isIncluding false, so expansion stops after one level. For example, an event
 * expanded with isIncluding true gets place columns but no place location columns.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Facebook
{
    /// <summary>
    /// Provides access to tables like [Event] in Facebook.
    /// </summary>
    public partial class FacebookProvider : JsonProviderFromHttpWithOAuthBase
    {
        /// <summary>
        /// Adds the event's own scalar columns under columnNamePrefix, marked with the caller's
        /// include flag, and then, only when isIncluding is true, adds the cover photo, parent
        /// group and place sub-objects. Callers that pass isIncluding false get only the flat event
        /// fields, so this is the switch between a shallow and a one-level-deep event shape.
        /// </summary>
        private void AddEventColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string dictionaryName, string parentForeignKey, string objectName, string columnNamePrefix, bool include, bool isIncluding)
        {
            // The event ID goes through AddIdColumn rather than AddColumn, unlike every other
            // field here, and it takes only the prefix and description. Its final argument is
            // null.
            AddIdColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, columnNamePrefix, "The event ID.", include, null);
            // Each AddColumn call passes, after the shared context, the source field name, a type
            // name string, a fixed true flag, the prefix, a description and the include flag.
            // Adding a field means copying this pattern with a new name, type and description.
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "attending_count", "int32", true, columnNamePrefix, "Number of people attending the event.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "can_guests_invite", "boolean", true, columnNamePrefix, "Can guests invite friends. Requires an access token of an Admin of the Event.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "category", "string", true, columnNamePrefix, "The category of the event.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "declined_count", "int32", true, columnNamePrefix, "Number of people who declined the event.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "description", "string", true, columnNamePrefix, "Long-form description.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "discount_code_enabled", "boolean", true, columnNamePrefix, "Is discount code enabled for this event.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "end_time", "string", true, columnNamePrefix, "End time, if one has been set.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "guest_list_enabled", "boolean", true, columnNamePrefix, "Can see guest list. Requires an access token of an Admin of the Event.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "interested_count", "int32", true, columnNamePrefix, "Number of people interested in the event.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "is_canceled", "boolean", true, columnNamePrefix, "Whether or not the event has been marked as canceled.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "is_draft", "boolean", true, columnNamePrefix, "Whether the event is in draft mode or published. Requires an access token of an Admin of the Event.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "is_page_owned", "boolean", true, columnNamePrefix, "Whether the event is created by page or not.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "maybe_count", "int32", true, columnNamePrefix, "Number of people who may be going to the event.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "name", "string", true, columnNamePrefix, "Event name.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "noreply_count", "int32", true, columnNamePrefix, "Number of people who did not reply to the event.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "scheduled_publish_time", "string", true, columnNamePrefix, "Time when event is scheduled to be published.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "start_time", "string", true, columnNamePrefix, "Start time.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "ticket_uri", "string", true, columnNamePrefix, "The link users can visit to buy a ticket to this event.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "ticket_uri_start_sales_time", "string", true, columnNamePrefix, "Time when tickets go on sale.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "ticketing_privacy_uri", "string", true, columnNamePrefix, "URI to seller's privacy policy for ticket purchases.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "ticketing_terms_uri", "string", true, columnNamePrefix, "URI to seller's terms of service for ticket purchases.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "timezone", "string", true, columnNamePrefix, "Timezone.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "type", "string", true, columnNamePrefix, "The type of the event: private, public, group, community.", include);
            // updated_time is the only time field in this method declared with the datetime type.
            // start_time, end_time, scheduled_publish_time and ticket_uri_start_sales_time are
            // registered as string, so a type change here alters what downstream code receives for
            // that column.
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "updated_time", "datetime", true, columnNamePrefix, "Last update time (ISO 8601 formatted).", include);

            // Nested objects are added only on request. Their columns share this object's
            // dictionary, foreign key and objectName, and they are told apart only by the combined
            // prefix.
            if (isIncluding)
            {
                // The prefix for the nested object comes from CombinePrefix(columnNamePrefix,
                // "cover_photo"), so nested columns stay distinct from top-level ones even where
                // field names repeat, such as both the event and the place having "name". The
                // nested call passes include true whatever this call's include was, and
                // isIncluding false, so the cover object does not expand further.
                AddCoverFields(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, CombinePrefix(columnNamePrefix, "cover_photo"), true, false);
                AddGroupFields(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, CombinePrefix(columnNamePrefix, "parent_group"), true, false);
                // Because isIncluding is false here, AddPlaceColumns skips its location block, so
                // events never carry place location columns through this path.
                AddPlaceColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, CombinePrefix(columnNamePrefix, "place"), true, false);
            }
        }

        /// <summary>
        /// Adds a place's ID, name and overall_rating under the given prefix. When called with
        /// isIncluding true, it also adds the location sub-object under a "location" prefix. It is
        /// called from AddEventColumns with isIncluding false, so there only the three flat place
        /// columns appear.
        /// </summary>
        private void AddPlaceColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string dictionaryName, string parentForeignKey, string objectName, string columnNamePrefix, bool include, bool isIncluding)
        {
            AddIdColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, columnNamePrefix, "The place ID.", include, null);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "name", "string", true, columnNamePrefix, "Name.", include);
            // The rating is the one double-typed column in this file, and its description marks 0
            // as "not enough data" rather than a real score.
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "overall_rating", "double", true, columnNamePrefix, "Overall Rating of Place, on a 5-star scale. 0 means not enough data to get a combined rating.", include);
            // Only a caller that passes isIncluding true directly reaches this branch. The nested
            // location call again passes include true and isIncluding false.
            if (isIncluding)
            {
                AddLocationColumns(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, CombinePrefix(columnNamePrefix, "location"), true, false);
            }
        }

        /// <summary>
        /// Gives the smallest common shape, three string columns id, name and description, under
        /// the caller's prefix. It adds no nested objects.
        /// </summary>
        private void AddBasicColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string dictionaryName, string parentForeignKey, string objectName, string columnNamePrefix, bool include, bool isIncluding)
        {
            // Here the ID is registered as an ordinary string column through AddColumn, not
            // through AddIdColumn as in the event and place helpers, so it gets only what
            // AddColumn sets up.
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "id", "string", true, columnNamePrefix, "The ID.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "name", "string", true, columnNamePrefix, "Name.", include);
            AddColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, dictionaryName, parentForeignKey, objectName, "description", "string", true, columnNamePrefix, "Description.", include);
        }
    }
}
