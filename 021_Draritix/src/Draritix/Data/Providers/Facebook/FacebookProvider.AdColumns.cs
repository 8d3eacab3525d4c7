/*
 * Defines the column layout that the provider reports for several object kinds: videos, app
 * restrictions, app store links, social context, pixels, ad review feedback (overall and per
 * placement), ads, ad report runs and ad images. Each column comes from one AddColumn or
 * AddIdColumn call. Every method takes the same parameter list and passes globalState,
 * executionOptions, sqlExecutionStep, metadata, catalog, schema and tableName through unchanged,
 * so all columns go into the same table metadata and differ only by name, type, prefix and
 * description. Related objects are flattened into that same table: a method that checks
 * includeRelations calls another Add method with a prefix from GetNestedColumnName, isNested set
 * to true and includeRelations set to false. Passing false stops nesting after one level, so even
 * the self-call that AddAdColumns makes for source_ad ends.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Facebook;

public partial class FacebookProvider : JsonProviderFromHttpWithOAuthBase
{
    /// <summary>
    /// Registers one id column through AddIdColumn and then 28 scalar columns. All of them use the
    /// caller's columnPrefix and isNested. When includeRelations is true, it also adds four nested
    /// groups (event, place, privacy, status). Callers that nest a video pass includeRelations as
    /// false, so those four groups appear only for a top-level video.
    /// </summary>
    private void AddVideoColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalog, string schema, string tableName, string columnPrefix, bool isNested, bool includeRelations)
    {
        // AddIdColumn takes no column name, only the prefix and a description, so the id column's
        // name is decided inside AddIdColumn rather than here.
        AddIdColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, columnPrefix, "Video ID.", isNested);
        // The description calls this a list of offsets, but the column type is a single string.
        // Other list-valued fields in this method, such as content_tags, custom_labels and format,
        // are declared the same way.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "ad_breaks", "string", true, columnPrefix, "List of time offsets of ad breaks in milliseconds. Ad breaks are short ads that play within a video.", isNested);
        // Time fields in this group are typed "datetime", while flags use "boolean". The type
        // string passed here is the only thing that sets each column's declared type.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "backdated_time", "datetime", true, columnPrefix, "The time when the video post was created.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "backdated_time_granularity", "string", true, columnPrefix, "Accuracy of the backdated time.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "content_category", "string", true, columnPrefix, "The content category of this video.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "content_tags", "string", true, columnPrefix, "List of tags that describe the contents of the video.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "created_time", "datetime", true, columnPrefix, "The time the video was initially published.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "custom_labels", "string", true, columnPrefix, "List of labels used to describe the video. Unlike content tags, custom labels are not published and only appear in insights data.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "description", "string", true, columnPrefix, "The description of the video.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "embed_html", "string", true, columnPrefix, "The HTML element that may be embedded in a Web page to play the video.", isNested);
        // embeddable and the is_* flags below are typed "boolean". Only description is typed
        // "string" among the text fields nearby, and the flag columns do not share that type.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "embeddable", "boolean", true, columnPrefix, "Whether the video is embeddable.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "format", "string", true, columnPrefix, "List of different formats of the video.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "icon", "string", true, columnPrefix, "The icon that Facebook displays when videos are published to the feed.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "is_crosspost_video", "boolean", true, columnPrefix, "Whether the video is crossposted from other page.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "is_crossposting_eligible", "boolean", true, columnPrefix, "Specifies if the video is eligible for crossposting. Page access-token is required to query this field.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "is_episode", "boolean", true, columnPrefix, "Whether this video is episode or not.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "is_instagram_eligible", "boolean", true, columnPrefix, "Whether the video is eligible to be promoted on Instagram.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "is_reference_only", "boolean", true, columnPrefix, "Whether the video is exclusively used for copyright monitoring.", isNested);
        // length is the one "double" column in the video group, so a duration in seconds can keep
        // a fractional part, for example 12.5.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "length", "double", true, columnPrefix, "Duration of this video in seconds.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "live_status", "string", true, columnPrefix, "The live status of the video.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "permalink_url", "string", true, columnPrefix, "URL to the permalink page of the video.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "picture", "string", true, columnPrefix, "The URL for the thumbnail picture of the video.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "premiere_living_room_status", "string", true, columnPrefix, "The status of the Premiere Watch Party, if any.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "published", "boolean", true, columnPrefix, "Whether a post about this video is published. The post is not scheduled, draft, or ads_post.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "scheduled_publish_time", "datetime", true, columnPrefix, "The time that the video is scheduled to publish.", isNested);
        // source, picture and permalink_url hold URLs but are plain "string" columns. No
        // URL-specific type is used anywhere in this file.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "source", "string", true, columnPrefix, "A URL to the raw, playable video file.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "title", "string", true, columnPrefix, "The video title or caption.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "universal_video_id", "string", true, columnPrefix, "The publishers asset management code for this video.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "updated_time", "datetime", true, columnPrefix, "The last time the video or its caption was updated.", isNested);

        // N:1.
        if (includeRelations)
        {
            // Each relation gets its own prefix from GetNestedColumnName, built from this method's
            // columnPrefix and the relation name. isNested is true and includeRelations is false
            // for all four, so event, place, privacy and status add only their own columns and
            // never their relations.
            AddEventColumns(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, GetNestedColumnName(columnPrefix, "event"), true, false);
            AddPlaceColumns(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, GetNestedColumnName(columnPrefix, "place"), true, false);
            AddPrivacyFields(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, GetNestedColumnName(columnPrefix, "privacy"), true, false);
            AddVideoStatusFields(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, GetNestedColumnName(columnPrefix, "status"), true, false);
        }
    }
    
    /// <summary>
    /// Registers only four string columns and makes no AddIdColumn call, so when this group is
    /// nested it adds no id column of its own under its prefix.
    /// </summary>
    private void AddAppRestrictionColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalog, string schema, string tableName, string columnPrefix, bool isNested, bool includeRelations)
    {
        // All four restriction fields (age, age_distribution, location, type) are declared as
        // "string", even where the description speaks of a distribution by location.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "age", "string", true, columnPrefix, "Age restrictions for the app.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "age_distribution", "string", true, columnPrefix, "Age restrictions by location.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "location", "string", true, columnPrefix, "Location restrictions for the app.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "type", "string", true, columnPrefix, "Custom made category restrictions for the app, such as alcohol restriction.", isNested);
    }
    
    /// <summary>
    /// Registers seven string columns, one per store or platform link, and nothing else. There is
    /// no id column and no nested group.
    /// </summary>
    private void AddAppStoreLinkColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalog, string schema, string tableName, string columnPrefix, bool isNested, bool includeRelations)
    {
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "amazon_app_store", "string", true, columnPrefix, "URL for the app in the Amazon App store.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "fb_canvas", "string", true, columnPrefix, "URL for the Facebook Canvas app.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "fb_gameroom", "string", true, columnPrefix, "URL for the app in Facebook Gameroom.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "google_play", "string", true, columnPrefix, "URL for the app in the Google Play store.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "itunes", "string", true, columnPrefix, "URL for the app in the iTunes store.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "itunes_ipad", "string", true, columnPrefix, "URL for the iPad app in the iTunes store.", isNested);
        // Each store link is a separate column, not one combined value, so a query can select a
        // single store's URL by its own column name.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "windows_10_store", "string", true, columnPrefix, "URL for the app in the Windows 10 store.", isNested);
    }
    
    /// <summary>
    /// Adds exactly one column, the id, through AddIdColumn. A nested social context therefore adds
    /// a single prefixed id column to the table.
    /// </summary>
    private void AddSocialContextColumn(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalog, string schema, string tableName, string columnPrefix, bool isNested, bool includeRelations)
    {
        AddIdColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, columnPrefix, "The token representing the social context.", isNested);
    }
    
    /// <summary>
    /// Registers an id column and ten scalar columns. When includeRelations is true, it also adds
    /// three nested groups: the creating user, the owning ad account and the owning business.
    /// </summary>
    private void AddPixelColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalog, string schema, string tableName, string columnPrefix, bool isNested, bool includeRelations)
    {
        AddIdColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, columnPrefix, "ID of the pixel.", isNested);
        // automatic_matching_fields is described as a list but is a single "string" column, in
        // line with the other list fields in this file.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "automatic_matching_fields", "string", true, columnPrefix, "List of advanced matching fields which are enabled for automatic advanced matching.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "can_proxy", "boolean", true, columnPrefix, "Can proxy.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "code", "string", true, columnPrefix, "Pixel code to be placed on the website.", isNested);
        // creation_time and last_fired_time are the only "datetime" columns in the pixel group.
        // The other non-text fields are booleans.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "creation_time", "datetime", true, columnPrefix, "Time at which the pixel was created.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "data_use_setting", "string", true, columnPrefix, "Setting to capture how pixel data should be used.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "enable_automatic_matching", "boolean", true, columnPrefix, "Represents whether automatic advanced matching is enabled for the pixel for identity matching purposes.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "first_party_cookie_status", "string", true, columnPrefix, "First party cookie status to indicate whether first party cookies can be set for this pixel.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "is_created_by_business", "boolean", true, columnPrefix, "Flag stands for if a pixel is created by busines.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "last_fired_time", "datetime", true, columnPrefix, "Time at which the pixel was last fired.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "name", "string", true, columnPrefix, "Name of the pixel.", isNested);

        // N:1.
        if (includeRelations)
        {
            // The user group is the only nested call in this file that passes a third boolean
            // (true) after the isNested and includeRelations pair, so AddUserColumns takes one
            // more parameter than the shared signature used here.
            AddUserColumns(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, GetNestedColumnName(columnPrefix, "creator"), true, false, true);
            // owner_ad_account and owner_business each get their own prefix, so their id and name
            // columns do not clash with the pixel's own id and name columns.
            AddAdAccountColumns(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, GetNestedColumnName(columnPrefix, "owner_ad_account"), true, false);
            AddBusinessColumns(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, GetNestedColumnName(columnPrefix, "owner_business"), true, false);
        }
    }
    
    /// <summary>
    /// Registers 22 string columns, one per placement key, each holding the disapproval reasons for
    /// that placement. There is no id column and no relations branch. In this file, it is reached
    /// only from AddAdReviewFeedbackColumns when that method runs with includeRelations set to
    /// true.
    /// </summary>
    private void AddPlacementSpecificReviewColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalog, string schema, string tableName, string columnPrefix, bool isNested, bool includeRelations)
    {
        // The column name is the lower-case form of the placement key named in its description;
        // for example, the ACCOUNT_ADMIN placement becomes the column account_admin.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "account_admin", "string", true, columnPrefix, "Reasons for disapproval on 'ACCOUNT_ADMIN'. Each reason has key and a description. Some of the key-description combinations can be found at Ad review feedback definitions.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "ad", "string", true, columnPrefix, "Reasons for disapproval on 'AD'. Each reason has key and a description. Some of the key-description combinations can be found at Ad review feedback definition.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "b2c", "string", true, columnPrefix, "Reasons for disapproval on 'B2C'. Each reason has key and a description. Some of the key-description combinations can be found at Ad review feedback definitions.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "bsg", "string", true, columnPrefix, "Reasons for disapproval on 'BSG'. Each reason has key and a description. Some of the key-description combinations can be found at Ad review feedback definitions.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "city_community", "string", true, columnPrefix, "Reasons for disapproval on 'CITY_COMMUNITY'. Each reason has key and a description. Some of the key-description combinations can be found at Ad review feedback definitions.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "daily_deals", "string", true, columnPrefix, "Reasons for disapproval on 'DAILY_DEALS'. Each reason has key and a description. Some of the key-description combinations can be found at Ad review feedback definitions.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "daily_deals_legacy", "string", true, columnPrefix, "Reasons for disapproval on 'DAILY_DEALS_LEGACY'. Each reason has key and a description. Some of the key-description combinations can be found at Ad review feedback definitions.", isNested);
        // From here to the end of the group, descriptions are shorter. Only the description text
        // differs; name, type, flag, prefix and isNested follow the same pattern as above.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "dpa", "string", true, columnPrefix, "Reasons for disapproval on 'DPA'.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "facebook", "string", true, columnPrefix, "Reasons for disapproval on 'FACEBOOK'.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "instagram", "string", true, columnPrefix, "Reasons for disapproval on 'INSTAGRAM'.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "instagram_shop", "string", true, columnPrefix, "Reasons for disapproval on 'INSTAGRAM_SHOP'.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "marketplace", "string", true, columnPrefix, "Reasons for disapproval on 'MARKETPLACE'.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "marketplace_home_rentals", "string", true, columnPrefix, "Reasons for disapproval on 'MARKETPLACE_HOME_RENTALS'.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "marketplace_home_sales", "string", true, columnPrefix, "Reasons for disapproval on 'MARKETPLACE_HOME_SALES'.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "marketplace_motors", "string", true, columnPrefix, "Reasons for disapproval on 'MARKETPLACE_MOTORS'.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "page_admin", "string", true, columnPrefix, "Reasons for disapproval on 'PAGE_ADMIN'.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "product", "string", true, columnPrefix, "Reasons for disapproval on 'PRODUCT'.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "product_service", "string", true, columnPrefix, "Reasons for disapproval on 'PRODUCT_SERVICE'.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "profile", "string", true, columnPrefix, "Reasons for disapproval on 'PROFILE'.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "seller", "string", true, columnPrefix, "Reasons for disapproval on 'SELLER'.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "shops", "string", true, columnPrefix, "Reasons for disapproval on 'SHOPS'.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "whatsapp", "string", true, columnPrefix, "Reasons for disapproval on 'WHATSAPP'.", isNested);
    }
    
    /// <summary>
    /// Adds the global disapproval-reasons column and, when includeRelations is true, the
    /// placement-specific group. Traced from AddAdColumns: that method calls this one with
    /// includeRelations false, so a top-level ad gets its ad_review_feedback global column but none
    /// of the 22 placement columns.
    /// </summary>
    private void AddAdReviewFeedbackColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalog, string schema, string tableName, string columnPrefix, bool isNested, bool includeRelations)
    {
        // global is one string column that holds the reasons across all platforms, beside the
        // per-placement columns that the nested group adds.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "global", "string", true, columnPrefix, "Reasons for review disapproval across all platforms, such as facebook or instagram. Each reason has a key and a description. Some of the key-description combinations can be found at Ad review feedback definitions.", isNested);

        if (includeRelations)
        {
            // The placement group is always called with includeRelations false and isNested true.
            // It has no relations of its own, so the chain stops here either way.
            AddPlacementSpecificReviewColumns(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, GetNestedColumnName(columnPrefix, "placement_specific"), true, false);
        }
    }
    
    /// <summary>
    /// Registers an id column and 16 scalar columns for an ad. When includeRelations is true, it
    /// also adds five nested groups: review feedback, ad set, campaign, creative and a second ad
    /// (source_ad).
    /// </summary>
    private void AddAdColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalog, string schema, string tableName, string columnPrefix, bool isNested, bool includeRelations)
    {
        AddIdColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, columnPrefix, "ID of this report run.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "account_id", "string", true, columnPrefix, "The ID of the ad account that this ad belongs to.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "adlabels", "string", true, columnPrefix, "List of ad labels associated with this ad.", isNested);
        // bid_amount is "int32". The description says bid values are in the currency's minimum
        // unit, so these are whole numbers, for example 150 for a 1.50 bid in a two-decimal
        // currency.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "bid_amount", "int32", true, columnPrefix, "Bid amount for this ad which will be used in auction instead of the ad set bid_amount, if specified. Any updates to the ad set bid_amount will overwrite this value with the new ad set value.", isNested);
        // bid_info is described as an objective-to-value dictionary, but it is stored as a single
        // "string" column rather than split into separate columns.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "bid_info", "string", true, columnPrefix, "A dictionary of {objective}:{value} that you place on your bid, based on the bid_type of ad set. Values are defined in your currency's minimum denomination.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "bid_type", "string", true, columnPrefix, "Bid type: CPC, CPM, MULTI_PREMIUM, ABSOLUTE_OCPM, CPA.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "configured_status", "string", true, columnPrefix, "The configured status of the ad. Prefer using 'status' instead of this: ACTIVE, PAUSED, DELETED, ARCHIVED.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "conversion_specs", "string", true, columnPrefix, "List of conversion specs.", isNested);
        // created_time is declared as "string" here, while updated_time further down is
        // "datetime". The two time fields of an ad therefore carry different column types.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "created_time", "string", true, columnPrefix, "Created time.", isNested);
        // effective_status and configured_status/status are all plain strings. The allowed values
        // listed in the descriptions are not enforced by anything in this method.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "effective_status", "string", true, columnPrefix, "The effective status of the ad. The status could be effective either because of its own status, or the status of its parent units. WITH_ISSUES is available for version 3.2 or higher: ACTIVE, PAUSED, DELETED, PENDING_REVIEW, DISAPPROVED, PREAPPROVED, PENDING_BILLING_INFO, CAMPAIGN_PAUSED, ARCHIVED, ADSET_PAUSED, WITH_ISSUES.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "issues_info", "string", true, columnPrefix, "List of issues for this ad that prevented it from delivering.", isNested);
        // last_updated_by_app_id is "decimal". A decimal can hold large integer ids exactly,
        // whereas a double would start rounding integers above 2^53.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "last_updated_by_app_id", "decimal", true, columnPrefix, "Last Updated By App ID.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "name", "string", true, columnPrefix, "Name of the ad.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "recommendations", "string", true, columnPrefix, "If there are recommendations for this ad, this field includes them. Otherwise, will not be included in the response. (This field is not included in redownload mode.)", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "status", "string", true, columnPrefix, "The configured status of the ad. The field returns the same value as 'configured_status', and is the suggested one to use: ACTIVE, PAUSED, DELETED, ARCHIVED.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "tracking_specs", "string", true, columnPrefix, "List of tracking specs.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "updated_time", "datetime", true, columnPrefix, "Updated time.", isNested);
        
        // N:1.
        if (includeRelations)
        {
            // Review feedback is called with includeRelations false, so only its global column is
            // added under the ad_review_feedback prefix. The placement-specific columns do not
            // appear for ads added through this path.
            AddAdReviewFeedbackColumns(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, GetNestedColumnName(columnPrefix, "ad_review_feedback"), true, false);
            AddAdSetFields(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, GetNestedColumnName(columnPrefix, "adset"), true, false);
            AddCampaignColumns(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, GetNestedColumnName(columnPrefix, "campaign"), true, false);
            AddCreativeFields(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, GetNestedColumnName(columnPrefix, "creative"), true, false);
            // This self-call cannot recurse without end: it passes includeRelations as false, so
            // the nested source_ad run adds its 17 own columns and skips this whole branch.
            AddAdColumns(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, GetNestedColumnName(columnPrefix, "source_ad"), true, false);
        }
    }
    /// <summary>
    /// Registers an id column and twelve scalar columns for an ad report run. There is no relations
    /// branch, so the result is the same whether includeRelations is true or false.
    /// </summary>
    private void AddAdReportRunColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalog, string schema, string tableName, string columnPrefix, bool isNested, bool includeRelations)
    {
        AddIdColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, columnPrefix, "ID of this report run.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "account_id", "string", true, columnPrefix, "ID for the ad account this Ad Report Run belongs to.", isNested);
        // async_percent_completion is "int32", so progress is reported as a whole number such as
        // 75 rather than a fraction such as 0.75.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "async_percent_completion", "int32", true, columnPrefix, "Completion percent of async job for this report run.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "async_status", "string", true, columnPrefix, "The status of async job for this report run.", isNested);
        // date_start and date_stop are "string" columns, so the dates pass through as text with no
        // datetime typing.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "date_start", "string", true, columnPrefix, "Earliest date in the time range of the report generated by this Ad Report Run.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "date_stop", "string", true, columnPrefix, "Latest date in the time range of the report generated by this Ad Report Run.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "emails", "string", true, columnPrefix, "List of recipients to send the finished report to.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "friendly_name", "string", true, columnPrefix, "Friendly name for this Ad Report Run.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "is_bookmarked", "boolean", true, columnPrefix, "Whether this Ad Report Run is bookmarked.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "is_running", "boolean", true, columnPrefix, "Whether this Ad Report Run is still runing.", isNested);
        // schedule_id is "decimal", the same type used for the large numeric app id in the ad
        // group.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "schedule_id", "decimal", true, columnPrefix, "ID for the schedule that determines this Ad Report Run's execution.", isNested);
        // time_completed and time_ref are typed "int32" rather than "datetime", so they are
        // exposed as numbers and not converted into date values by their column type.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "time_completed", "int32", true, columnPrefix, "Time when this Ad Report Run was completed.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "time_ref", "int32", true, columnPrefix, "Time when this Ad Report Run was created.", isNested);
    }
    
    
    /// <summary>
    /// Registers 16 columns for an ad image, all through AddColumn, with no AddIdColumn call and no
    /// relations branch.
    /// </summary>
    private void AddAdImageColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalog, string schema, string tableName, string columnPrefix, bool isNested, bool includeRelations)
    {
        // The id here is a plain "string" column added through AddColumn. Whatever AddIdColumn
        // sets up for the other groups in this file is not applied to it.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "id", "string", true, columnPrefix, "Account ID.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "account_id", "string", true, columnPrefix, "Account ID.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "created_time", "datetime", true, columnPrefix, "Time the image was created.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "creatives", "string", true, columnPrefix, "List of ad creative IDs that this ad image is being used in. Not applicable for creatives using object_story_spec and a URL in the picture field..", isNested);
        // hash is a string column. Its description says it uniquely identifies the image, but
        // nothing in this method marks it as a key.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "hash", "string", true, columnPrefix, "The hash which uniquely identifies the image.", isNested);
        // height, width and the original_* sizes are all "int32" pixel counts, so the current and
        // the originally uploaded dimensions can be compared directly as numbers.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "height", "int32", true, columnPrefix, "The height of the image.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "is_associated_creatives_in_adgroups", "boolean", true, columnPrefix, "Is associated creatives in adgroups.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "name", "string", true, columnPrefix, "The filename of the image.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "original_height", "int32", true, columnPrefix, "The height of the image that was originally uploaded.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "original_width", "int32", true, columnPrefix, "The width of the image that was originally uploaded.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "permalink_url", "string", true, columnPrefix, "A permanent URL of the image to use in story creatives.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "status", "string", true, columnPrefix, "Status of the image: ACTIVE, DELETED.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "updated_time", "datetime", true, columnPrefix, "Time the image was updated.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "url", "string", true, columnPrefix, "A temporary URL which the image can be retrieved at. NOTE: do not use this URL in ad creative creation.", isNested);
        // url_128 is a separate string column next to url, so the resized image and the full-size
        // image each have their own column.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "url_128", "string", true, columnPrefix, "A temporary URL pointing to a version of the image resized to fit within a 128x128 pixel box.", isNested);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalog, schema, tableName, "width", "int32", true, columnPrefix, "The width of the image.", isNested);
    }
}
