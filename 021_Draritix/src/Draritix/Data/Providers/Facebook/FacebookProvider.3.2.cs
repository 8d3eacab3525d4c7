/*
 * Registers the column layout of several remote object types: each private method hands every
 * field of one object to MapColumn, or to MapIdColumn for its key field, along with a type name, a
 * description and the caller's prefix, strict flag and execution context. All methods share one
 * parameter list so they can call each other, and the ones whose objects contain sub-objects use
 * addStructure to decide whether to map those too, each under a prefix built by PrefixMap from the
 * current prefix and the field name. Every nested call in this file passes true for strict and
 * false for addStructure, and the methods shown here only descend when addStructure is true, so a
 * nested call to any of them maps just its own fields. Nothing here returns a value or holds state
 * of its own; every effect goes through MapColumn, MapIdColumn and PrefixMap.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Facebook 
{
	public partial class FacebookProvider : ODataWithOAuthProvider {

        /// <summary>
        /// Maps a privacy-settings object as six "string" columns: allow, deny, description,
        /// friends, networks and value. It has no MapIdColumn call and never reads addStructure, so
        /// it is a leaf: calling it with addStructure true or false registers the same six columns.
        /// MapEndpoint0 reaches it under a prefix derived from "privacy", so the six columns are
        /// placed under whatever prefix the video object was given, extended by that field name.
        /// </summary>
        private void MapEndpoint9(
                Basics.GlobalState state
            ,   ExecutionOptions executionOptions
            ,   SqlExecutionStep executionStep
            ,   DataContainerMetadata databaseMetadata
            ,   string selectStatement
            ,   string annotatedDatabaseId
            ,   string annotatedSchemaName
            ,   string annotatedObjectPrefix
            ,   bool strict
            ,   bool addStructure
        ) 
        {

            // Every MapColumn call in this file has the same argument shape: the shared context
            // (state, options, step, metadata, select statement, database id and schema name),
            // then the column name, a type name, a literal true, the object prefix, a description,
            // the strict flag and two nulls. Only the name, type name and description change from
            // call to call. The prefix is passed through unchanged, so all columns of one call to
            // this method share it.
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "allow", "string", true, annotatedObjectPrefix, "The IDs of the specific users or friend lists that can see the object (as a comma-separated string).", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "deny", "string", true, annotatedObjectPrefix, "The IDs of the specific users or friend lists that cannot see the object (as a comma-separate string).", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "description", "string", true, annotatedObjectPrefix, "A description of the privacy settings. For custom settings, it can contain names of users, networks and friend lists.", strict, null, null);
            // The description says friends is only filled when value is CUSTOM, but the mapping
            // does not depend on value: both columns are registered in every call, and this method
            // does no checking of one field against another.
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "friends", "string", true, annotatedObjectPrefix, "Which category of users can see the object. This field is only set when the 'value' field is CUSTOM.", strict, null, null);
            // Although the description speaks of a network ID or the number 1, the column is
            // declared with the type name "string", like every other column in this method, not
            // with a numeric type such as "int32" or "decimal" used elsewhere in the file.
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "networks", "string", true, annotatedObjectPrefix, "The ID of the network that can see the object, or 1 for all of the user's networks.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "value", "string", true, annotatedObjectPrefix, "The privacy value for the object.", strict, null, null);

        } // MapEndpoint9.

        /// <summary>
        /// Maps a video object: one id column, then 28 ordinary columns, then, only when
        /// addStructure is true, four sub-objects (event, place, privacy and status) each through
        /// its own MapEndpoint method. For example, a call with addStructure false registers 1 + 28
        /// = 29 columns; with addStructure true it also registers the six privacy columns of
        /// MapEndpoint9 under the privacy prefix, plus whatever the other three methods map.
        /// </summary>
        private void MapEndpoint0(
                Basics.GlobalState state
            ,   ExecutionOptions executionOptions
            ,   SqlExecutionStep executionStep
            ,   DataContainerMetadata databaseMetadata
            ,   string selectStatement
            ,   string annotatedDatabaseId
            ,   string annotatedSchemaName
            ,   string annotatedObjectPrefix
            ,   bool strict
            ,   bool addStructure
        ) 
        {

            // The id column is registered first and, unlike the MapColumn calls below, is given no
            // column name and no type name; its inputs beyond the shared context are only the
            // prefix, the description, strict and one null.
            MapIdColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, annotatedObjectPrefix, "Video ID.", strict, null);
            // List-valued fields such as ad_breaks, content_tags, custom_labels and format are
            // declared with the type name "string", so they come through as a single string column
            // each and are not split into child rows here.
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "ad_breaks", "string", true, annotatedObjectPrefix, "List of time offsets of ad breaks in milliseconds. Ad breaks are short ads that play within a video.", strict, null, null);
            // The time fields of this object (backdated_time, created_time, scheduled_publish_time
            // and updated_time) are the ones declared "datetime"; backdated_time_granularity,
            // which only describes the accuracy of backdated_time, is an ordinary "string" column.
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "backdated_time", "datetime", true, annotatedObjectPrefix, "The time when the video post was created.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "backdated_time_granularity", "string", true, annotatedObjectPrefix, "Accuracy of the backdated time.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "content_category", "string", true, annotatedObjectPrefix, "The content category of this video.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "content_tags", "string", true, annotatedObjectPrefix, "List of tags that describe the contents of the video.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "created_time", "datetime", true, annotatedObjectPrefix, "The time the video was initially published.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "custom_labels", "string", true, annotatedObjectPrefix, "List of labels used to describe the video. Unlike content tags, custom labels are not published and only appear in insights data.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "description", "string", true, annotatedObjectPrefix, "The description of the video.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "embed_html", "string", true, annotatedObjectPrefix, "The HTML element that may be embedded in a Web page to play the video.", strict, null, null);
            // Flag fields (embeddable and the is_* fields, published) use the type name "boolean";
            // each is one column with no link to the others.
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "embeddable", "boolean", true, annotatedObjectPrefix, "Whether the video is embeddable.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "format", "string", true, annotatedObjectPrefix, "List of different formats of the video.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "icon", "string", true, annotatedObjectPrefix, "The icon that Facebook displays when videos are published to the feed.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "is_crosspost_video", "boolean", true, annotatedObjectPrefix, "Whether the video is crossposted from other page.", strict, null, null);
            // The description notes that this field needs a page access token to be read, but the
            // column is registered the same way as all the rest, with no check of the token here.
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "is_crossposting_eligible", "boolean", true, annotatedObjectPrefix, "Specifies if the video is eligible for crossposting. Page access-token is required to query this field.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "is_episode", "boolean", true, annotatedObjectPrefix, "Whether this video is episode or not.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "is_instagram_eligible", "boolean", true, annotatedObjectPrefix, "Whether the video is eligible to be promoted on Instagram.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "is_reference_only", "boolean", true, annotatedObjectPrefix, "Whether the video is exclusively used for copyright monitoring.", strict, null, null);
            // length is the only column in this method declared "double"; the description gives
            // its unit as seconds, so fractional values fit the declared type.
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "length", "double", true, annotatedObjectPrefix, "Duration of this video in seconds.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "live_status", "string", true, annotatedObjectPrefix, "The live status of the video.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "permalink_url", "string", true, annotatedObjectPrefix, "URL to the permalink page of the video.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "picture", "string", true, annotatedObjectPrefix, "The URL for the thumbnail picture of the video.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "premiere_living_room_status", "string", true, annotatedObjectPrefix, "The status of the Premiere Watch Party, if any.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "published", "boolean", true, annotatedObjectPrefix, "Whether a post about this video is published. The post is not scheduled, draft, or ads_post.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "scheduled_publish_time", "datetime", true, annotatedObjectPrefix, "The time that the video is scheduled to publish.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "source", "string", true, annotatedObjectPrefix, "A URL to the raw, playable video file.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "title", "string", true, annotatedObjectPrefix, "The video title or caption.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "universal_video_id", "string", true, annotatedObjectPrefix, "The publishers asset management code for this video.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "updated_time", "datetime", true, annotatedObjectPrefix, "The last time the video or its caption was updated.", strict, null, null);

            // addStructure is the only thing deciding whether sub-objects are mapped. When it is
            // false, event, place, privacy and status get no columns at all, which is how every
            // nested call in this file keeps the mapping to one level.
            if (addStructure)
            {

                // Each sub-object gets its own prefix from PrefixMap, combining the video's prefix
                // with the field name, so columns with the same name in different sub-objects
                // (description appears both here and in privacy) are kept apart by prefix. strict
                // is fixed to true and addStructure to false for each of these calls, whatever the
                // caller passed.
                MapEndpoint36(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, PrefixMap(annotatedObjectPrefix, "event"), true, false);
                MapEndpoint71(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, PrefixMap(annotatedObjectPrefix, "place"), true, false);
                // MapEndpoint9 never reads addStructure, so the false passed here changes nothing
                // for privacy; it registers its six string columns in every case.
                MapEndpoint9(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, PrefixMap(annotatedObjectPrefix, "privacy"), true, false);
                MapEndpoint11(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, PrefixMap(annotatedObjectPrefix, "status"), true, false);

            } // if (addStructure.

        } // MapEndpoint0.

        /// <summary>
        /// Maps an app-restrictions object as four "string" columns: age, age_distribution,
        /// location and type. No id column is registered and addStructure is never read, so the
        /// result is the same four columns for any flag value.
        /// </summary>
        private void MapEndpoint1(
                Basics.GlobalState state
            ,   ExecutionOptions executionOptions
            ,   SqlExecutionStep executionStep
            ,   DataContainerMetadata databaseMetadata
            ,   string selectStatement
            ,   string annotatedDatabaseId
            ,   string annotatedSchemaName
            ,   string annotatedObjectPrefix
            ,   bool strict
            ,   bool addStructure
        ) 
        {

            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "age", "string", true, annotatedObjectPrefix, "Age restrictions for the app.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "age_distribution", "string", true, annotatedObjectPrefix, "Age restrictions by location.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "location", "string", true, annotatedObjectPrefix, "Location restrictions for the app.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "type", "string", true, annotatedObjectPrefix, "Custom made category restrictions for the app, such as alcohol restriction.", strict, null, null);

        } // MapEndpoint1.

        /// <summary>
        /// Maps an object of store links as seven "string" columns, one per store or platform name,
        /// each described as a URL. It is a leaf: no id column, no sub-objects, and addStructure is
        /// accepted only so that the signature matches the other mapping methods.
        /// </summary>
        private void MapEndpoint2(
                Basics.GlobalState state
            ,   ExecutionOptions executionOptions
            ,   SqlExecutionStep executionStep
            ,   DataContainerMetadata databaseMetadata
            ,   string selectStatement
            ,   string annotatedDatabaseId
            ,   string annotatedSchemaName
            ,   string annotatedObjectPrefix
            ,   bool strict
            ,   bool addStructure
        ) 
        {

            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "amazon_app_store", "string", true, annotatedObjectPrefix, "URL for the app in the Amazon App store.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "fb_canvas", "string", true, annotatedObjectPrefix, "URL for the Facebook Canvas app.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "fb_gameroom", "string", true, annotatedObjectPrefix, "URL for the app in Facebook Gameroom.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "google_play", "string", true, annotatedObjectPrefix, "URL for the app in the Google Play store.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "itunes", "string", true, annotatedObjectPrefix, "URL for the app in the iTunes store.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "itunes_ipad", "string", true, annotatedObjectPrefix, "URL for the iPad app in the iTunes store.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "windows_10_store", "string", true, annotatedObjectPrefix, "URL for the app in the Windows 10 store.", strict, null, null);

        } // MapEndpoint2.

        /// <summary>
        /// Maps an object that consists of a single key, described as a social-context token,
        /// through MapIdColumn alone. No MapColumn call is made and addStructure is not read, so
        /// one column is registered in every case.
        /// </summary>
        private void MapEndpoint3(
                Basics.GlobalState state
            ,   ExecutionOptions executionOptions
            ,   SqlExecutionStep executionStep
            ,   DataContainerMetadata databaseMetadata
            ,   string selectStatement
            ,   string annotatedDatabaseId
            ,   string annotatedSchemaName
            ,   string annotatedObjectPrefix
            ,   bool strict
            ,   bool addStructure
        ) 
        {

            MapIdColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, annotatedObjectPrefix, "The token representing the social context.", strict, null);

        } // MapEndpoint3.

        /// <summary>
        /// Maps a pixel object: one id column, ten ordinary columns, and, when addStructure is
        /// true, three sub-objects for creator, owner_ad_account and owner_business. For example,
        /// with addStructure false it registers 1 + 10 = 11 columns; with true, the three
        /// sub-object methods add their own columns under prefixes derived from those field names.
        /// </summary>
        private void MapEndpoint4(
                Basics.GlobalState state
            ,   ExecutionOptions executionOptions
            ,   SqlExecutionStep executionStep
            ,   DataContainerMetadata databaseMetadata
            ,   string selectStatement
            ,   string annotatedDatabaseId
            ,   string annotatedSchemaName
            ,   string annotatedObjectPrefix
            ,   bool strict
            ,   bool addStructure
        ) 
        {

            MapIdColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, annotatedObjectPrefix, "ID of the pixel.", strict, null);
            // automatic_matching_fields is described as a list yet declared "string", the same way
            // list fields are declared throughout this file.
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "automatic_matching_fields", "string", true, annotatedObjectPrefix, "List of advanced matching fields which are enabled for automatic advanced matching.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "can_proxy", "boolean", true, annotatedObjectPrefix, "Can proxy.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "code", "string", true, annotatedObjectPrefix, "Pixel code to be placed on the website.", strict, null, null);
            // creation_time and last_fired_time are the two "datetime" columns of the pixel; the
            // rest are "string" or "boolean".
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "creation_time", "datetime", true, annotatedObjectPrefix, "Time at which the pixel was created.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "data_use_setting", "string", true, annotatedObjectPrefix, "Setting to capture how pixel data should be used.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "enable_automatic_matching", "boolean", true, annotatedObjectPrefix, "Represents whether automatic advanced matching is enabled for the pixel for identity matching purposes.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "first_party_cookie_status", "string", true, annotatedObjectPrefix, "First party cookie status to indicate whether first party cookies can be set for this pixel.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "is_created_by_business", "boolean", true, annotatedObjectPrefix, "Flag stands for if a pixel is created by busines.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "last_fired_time", "datetime", true, annotatedObjectPrefix, "Time at which the pixel was last fired.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "name", "string", true, annotatedObjectPrefix, "Name of the pixel.", strict, null, null);

            if (addStructure)
            {

                // MapEndpoint76 takes one more trailing argument than the other mapping methods,
                // passed as true here after the usual true for strict and false for addStructure.
                // Any change to that parameter list must be made here and at every other caller.
                MapEndpoint76(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, PrefixMap(annotatedObjectPrefix, "creator"), true, false, true);
                // The two owner sub-objects are mapped through different methods, MapEndpoint23
                // for owner_ad_account and MapEndpoint53 for owner_business, each under its own
                // prefix, so their columns never clash even where field names match.
                MapEndpoint23(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, PrefixMap(annotatedObjectPrefix, "owner_ad_account"), true, false);
                MapEndpoint53(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, PrefixMap(annotatedObjectPrefix, "owner_business"), true, false);

            } // if (addStructure.

        } // MapEndpoint4.

        /// <summary>
        /// Maps a per-placement review object as 22 "string" columns, one for each placement, each
        /// holding that placement's disapproval reasons. It is a leaf: no id column, and
        /// addStructure is never read. MapEndpoint6 is its caller here, under a prefix derived from
        /// "placement_specific".
        /// </summary>
        private void MapEndpoint5(
                Basics.GlobalState state
            ,   ExecutionOptions executionOptions
            ,   SqlExecutionStep executionStep
            ,   DataContainerMetadata databaseMetadata
            ,   string selectStatement
            ,   string annotatedDatabaseId
            ,   string annotatedSchemaName
            ,   string annotatedObjectPrefix
            ,   bool strict
            ,   bool addStructure
        ) 
        {

            // Column names are the lowercase forms of the placement names quoted in the
            // descriptions, for example account_admin for 'ACCOUNT_ADMIN'. The reasons are
            // described as key and description pairs, but each placement is still one "string"
            // column.
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "account_admin", "string", true, annotatedObjectPrefix, "Reasons for disapproval on 'ACCOUNT_ADMIN'. Each reason has key and a description. Some of the key-description combinations can be found at Ad review feedback definitions.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "ad", "string", true, annotatedObjectPrefix, "Reasons for disapproval on 'AD'. Each reason has key and a description. Some of the key-description combinations can be found at Ad review feedback definition.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "b2c", "string", true, annotatedObjectPrefix, "Reasons for disapproval on 'B2C'. Each reason has key and a description. Some of the key-description combinations can be found at Ad review feedback definitions.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "bsg", "string", true, annotatedObjectPrefix, "Reasons for disapproval on 'BSG'. Each reason has key and a description. Some of the key-description combinations can be found at Ad review feedback definitions.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "city_community", "string", true, annotatedObjectPrefix, "Reasons for disapproval on 'CITY_COMMUNITY'. Each reason has key and a description. Some of the key-description combinations can be found at Ad review feedback definitions.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "daily_deals", "string", true, annotatedObjectPrefix, "Reasons for disapproval on 'DAILY_DEALS'. Each reason has key and a description. Some of the key-description combinations can be found at Ad review feedback definitions.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "daily_deals_legacy", "string", true, annotatedObjectPrefix, "Reasons for disapproval on 'DAILY_DEALS_LEGACY'. Each reason has key and a description. Some of the key-description combinations can be found at Ad review feedback definitions.", strict, null, null);
            // From dpa onward the descriptions are shorter, but the calls are otherwise identical
            // to the ones above: same type name "string", same literal true, same prefix, strict
            // flag and trailing nulls.
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "dpa", "string", true, annotatedObjectPrefix, "Reasons for disapproval on 'DPA'.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "facebook", "string", true, annotatedObjectPrefix, "Reasons for disapproval on 'FACEBOOK'.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "instagram", "string", true, annotatedObjectPrefix, "Reasons for disapproval on 'INSTAGRAM'.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "instagram_shop", "string", true, annotatedObjectPrefix, "Reasons for disapproval on 'INSTAGRAM_SHOP'.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "marketplace", "string", true, annotatedObjectPrefix, "Reasons for disapproval on 'MARKETPLACE'.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "marketplace_home_rentals", "string", true, annotatedObjectPrefix, "Reasons for disapproval on 'MARKETPLACE_HOME_RENTALS'.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "marketplace_home_sales", "string", true, annotatedObjectPrefix, "Reasons for disapproval on 'MARKETPLACE_HOME_SALES'.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "marketplace_motors", "string", true, annotatedObjectPrefix, "Reasons for disapproval on 'MARKETPLACE_MOTORS'.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "page_admin", "string", true, annotatedObjectPrefix, "Reasons for disapproval on 'PAGE_ADMIN'.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "product", "string", true, annotatedObjectPrefix, "Reasons for disapproval on 'PRODUCT'.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "product_service", "string", true, annotatedObjectPrefix, "Reasons for disapproval on 'PRODUCT_SERVICE'.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "profile", "string", true, annotatedObjectPrefix, "Reasons for disapproval on 'PROFILE'.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "seller", "string", true, annotatedObjectPrefix, "Reasons for disapproval on 'SELLER'.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "shops", "string", true, annotatedObjectPrefix, "Reasons for disapproval on 'SHOPS'.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "whatsapp", "string", true, annotatedObjectPrefix, "Reasons for disapproval on 'WHATSAPP'.", strict, null, null);

        } // MapEndpoint5.

        /// <summary>
        /// Maps a review-feedback object: one "string" column global for reasons across all
        /// platforms, plus, when addStructure is true, the 22 per-placement columns of MapEndpoint5
        /// under a prefix built from "placement_specific". With addStructure true it therefore
        /// registers 1 + 22 = 23 columns; with false, just 1.
        /// </summary>
        private void MapEndpoint6(
                Basics.GlobalState state
            ,   ExecutionOptions executionOptions
            ,   SqlExecutionStep executionStep
            ,   DataContainerMetadata databaseMetadata
            ,   string selectStatement
            ,   string annotatedDatabaseId
            ,   string annotatedSchemaName
            ,   string annotatedObjectPrefix
            ,   bool strict
            ,   bool addStructure
        ) 
        {

            // global is registered before the addStructure check, so it is the only column mapped
            // when this method is itself called as a sub-object.
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "global", "string", true, annotatedObjectPrefix, "Reasons for review disapproval across all platforms, such as facebook or instagram. Each reason has a key and a description. Some of the key-description combinations can be found at Ad review feedback definitions.", strict, null, null);

            if (addStructure)
            {

                // When MapEndpoint6 is reached from MapEndpoint7 it receives addStructure false,
                // so this branch does not run there and placement_specific is only mapped when
                // MapEndpoint6 is called directly with addStructure true.
                MapEndpoint5(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, PrefixMap(annotatedObjectPrefix, "placement_specific"), true, false);

            } // if (addStructure.

        } // MapEndpoint6.

        /// <summary>
        /// Maps an ad object: one id column, sixteen ordinary columns, and, when addStructure is
        /// true, five sub-objects: ad_review_feedback, adset, campaign, creative and source_ad, the
        /// last of which is again an ad mapped by this same method. For example, with addStructure
        /// true it registers 1 + 16 own columns, the single global column of the review feedback,
        /// the 1 + 16 columns of source_ad, and whatever the adset, campaign and creative methods
        /// add.
        /// </summary>
        private void MapEndpoint7(
                Basics.GlobalState state
            ,   ExecutionOptions executionOptions
            ,   SqlExecutionStep executionStep
            ,   DataContainerMetadata databaseMetadata
            ,   string selectStatement
            ,   string annotatedDatabaseId
            ,   string annotatedSchemaName
            ,   string annotatedObjectPrefix
            ,   bool strict
            ,   bool addStructure
        ) 
        {

            MapIdColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, annotatedObjectPrefix, "ID of this report run.", strict, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "account_id", "string", true, annotatedObjectPrefix, "The ID of the ad account that this ad belongs to.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "adlabels", "string", true, annotatedObjectPrefix, "List of ad labels associated with this ad.", strict, null, null);
            // bid_amount is declared "int32"; the description says it overrides the ad set's bid
            // amount when set, but this method only registers the column and applies no rule
            // between the two values.
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "bid_amount", "int32", true, annotatedObjectPrefix, "Bid amount for this ad which will be used in auction instead of the ad set bid_amount, if specified. Any updates to the ad set bid_amount will overwrite this value with the new ad set value.", strict, null, null);
            // bid_info is described as a dictionary of objective to value pairs, yet it is
            // declared "string" like the other structured fields, so it is one column and not a
            // nested mapping.
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "bid_info", "string", true, annotatedObjectPrefix, "A dictionary of {objective}:{value} that you place on your bid, based on the bid_type of ad set. Values are defined in your currency's minimum denomination.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "bid_type", "string", true, annotatedObjectPrefix, "Bid type: CPC, CPM, MULTI_PREMIUM, ABSOLUTE_OCPM, CPA.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "configured_status", "string", true, annotatedObjectPrefix, "The configured status of the ad. Prefer using 'status' instead of this: ACTIVE, PAUSED, DELETED, ARCHIVED.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "conversion_specs", "string", true, annotatedObjectPrefix, "List of conversion specs.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "created_time", "string", true, annotatedObjectPrefix, "Created time.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "effective_status", "string", true, annotatedObjectPrefix, "The effective status of the ad. The status could be effective either because of its own status, or the status of its parent units. WITH_ISSUES is available for version 3.2 or higher: ACTIVE, PAUSED, DELETED, PENDING_REVIEW, DISAPPROVED, PREAPPROVED, PENDING_BILLING_INFO, CAMPAIGN_PAUSED, ARCHIVED, ADSET_PAUSED, WITH_ISSUES.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "issues_info", "string", true, annotatedObjectPrefix, "List of issues for this ad that prevented it from delivering.", strict, null, null);
            // last_updated_by_app_id is declared "decimal", unlike account_id, which is a "string"
            // column; the two ids are therefore typed differently by this mapping.
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "last_updated_by_app_id", "decimal", true, annotatedObjectPrefix, "Last Updated By App ID.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "name", "string", true, annotatedObjectPrefix, "Name of the ad.", strict, null, null);
            // The description says this field can be missing from a response; the column is
            // registered in every case, and nothing here checks whether data for it arrives.
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "recommendations", "string", true, annotatedObjectPrefix, "If there are recommendations for this ad, this field includes them. Otherwise, will not be included in the response. (This field is not included in redownload mode.)", strict, null, null);
            // status and configured_status are both registered as separate "string" columns even
            // though the descriptions say they return the same value; this method does not merge
            // or choose between them.
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "status", "string", true, annotatedObjectPrefix, "The configured status of the ad. The field returns the same value as 'configured_status', and is the suggested one to use: ACTIVE, PAUSED, DELETED, ARCHIVED.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "tracking_specs", "string", true, annotatedObjectPrefix, "List of tracking specs.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "updated_time", "datetime", true, annotatedObjectPrefix, "Updated time.", strict, null, null);

            if (addStructure)
            {

                // MapEndpoint6 receives addStructure false here, so review feedback contributes
                // only its global column under this prefix and not the 22 per-placement columns.
                MapEndpoint6(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, PrefixMap(annotatedObjectPrefix, "ad_review_feedback"), true, false);
                MapEndpoint51(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, PrefixMap(annotatedObjectPrefix, "adset"), true, false);
                MapEndpoint38(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, PrefixMap(annotatedObjectPrefix, "campaign"), true, false);
                MapEndpoint32(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, PrefixMap(annotatedObjectPrefix, "creative"), true, false);
                // MapEndpoint7 calls itself for source_ad. The inner call gets addStructure false,
                // so it registers its id and sixteen columns under the source_ad prefix and skips
                // this block, which ends the recursion after one level; passing true here would
                // make the method call itself again and again without end.
                MapEndpoint7(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, PrefixMap(annotatedObjectPrefix, "source_ad"), true, false);

            } // if (addStructure.

        } // MapEndpoint7.

        /// <summary>
        /// Maps a report-run object: one id column and twelve ordinary columns, with no sub-objects
        /// and no use of addStructure. It always registers 1 + 12 = 13 columns under the prefix it
        /// is given.
        /// </summary>
        private void MapEndpoint8(
                Basics.GlobalState state
            ,   ExecutionOptions executionOptions
            ,   SqlExecutionStep executionStep
            ,   DataContainerMetadata databaseMetadata
            ,   string selectStatement
            ,   string annotatedDatabaseId
            ,   string annotatedSchemaName
            ,   string annotatedObjectPrefix
            ,   bool strict
            ,   bool addStructure
        ) 
        {

            MapIdColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, annotatedObjectPrefix, "ID of this report run.", strict, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "account_id", "string", true, annotatedObjectPrefix, "ID for the ad account this Ad Report Run belongs to.", strict, null, null);
            // async_percent_completion is declared "int32"; the description gives it as a percent,
            // so a whole-number type fits its range of zero to one hundred.
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "async_percent_completion", "int32", true, annotatedObjectPrefix, "Completion percent of async job for this report run.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "async_status", "string", true, annotatedObjectPrefix, "The status of async job for this report run.", strict, null, null);
            // date_start and date_stop are declared "string", not "datetime", so the mapping
            // itself does not treat them as date values.
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "date_start", "string", true, annotatedObjectPrefix, "Earliest date in the time range of the report generated by this Ad Report Run.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "date_stop", "string", true, annotatedObjectPrefix, "Latest date in the time range of the report generated by this Ad Report Run.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "emails", "string", true, annotatedObjectPrefix, "List of recipients to send the finished report to.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "friendly_name", "string", true, annotatedObjectPrefix, "Friendly name for this Ad Report Run.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "is_bookmarked", "boolean", true, annotatedObjectPrefix, "Whether this Ad Report Run is bookmarked.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "is_running", "boolean", true, annotatedObjectPrefix, "Whether this Ad Report Run is still runing.", strict, null, null);
            // schedule_id is declared "decimal", while account_id in the same object is a "string"
            // column, so the two ids are typed differently by this mapping.
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "schedule_id", "decimal", true, annotatedObjectPrefix, "ID for the schedule that determines this Ad Report Run's execution.", strict, null, null);
            // time_completed and time_ref are declared "int32" although the descriptions call them
            // times; the mapping registers them as plain integers and does no conversion to a date
            // type here.
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "time_completed", "int32", true, annotatedObjectPrefix, "Time when this Ad Report Run was completed.", strict, null, null);
            MapColumn(state, executionOptions, executionStep, databaseMetadata, selectStatement, annotatedDatabaseId, annotatedSchemaName, "time_ref", "int32", true, annotatedObjectPrefix, "Time when this Ad Report Run was created.", strict, null, null);

        } // MapEndpoint8.

	} // class FacebookProvider.

} // namespace Draritix.Data.Providers.Facebook.
