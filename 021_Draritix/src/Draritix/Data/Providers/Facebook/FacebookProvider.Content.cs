/*
 * Registers the column metadata for several nested record shapes of an ad reporting source. Each
 * column gets a name, a type string and a description through AddColumn, against the container,
 * schema and table passed in. Every method takes the same parameter list, so any of them can fill
 * a whole table or one nested field of another record. A caller picks that with columnPrefix and
 * includeNested. No state is kept in these methods. All context (global state, options, the SQL
 * step and the metadata object) is passed down unchanged on each call, and nested groups are added
 * after the flat columns of their parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data.Providers.Facebook;

public partial class FacebookProvider
{
    /// <summary>
    /// Adds the flat metric and dimension columns of an insights record, 67 AddColumn calls in all.
    /// When includeNested is set, it then adds one nested group through Q. The caller's
    /// columnPrefix and columnFlag are forwarded unchanged to every flat column, so the same list
    /// can describe a top-level insights table or an insights field inside another record.
    /// </summary>
    private void AddInsightsColumns(GlobalState globalState, ExecutionOptions executionOptions
        , SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string containerName, string schemaName, string tableName, string columnPrefix, bool columnFlag, bool includeNested)
    {
        // The argument order for each call is: shared context, table identity, column name, type
        // string, true, prefix, description, columnFlag. Keep that order when adding a column,
        // because the name and the description are both plain strings and swapping them still
        // compiles.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "account_currency", "string", true, columnPrefix, "Currency that is used by your ad account.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "account_id", "string", true, columnPrefix, "The ID number of your ad account, which groups your advertising activity. Your ad account includes your campaigns, ads and billing.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "account_name", "string", true, columnPrefix, "The name of your ad account, which groups your advertising activity. Your ad account includes your campaigns, ads and billing.", columnFlag);
        // Descriptions that begin with "List of" mark values that come back as lists. They are
        // declared as "string" here, so the list reaches the metadata as a single text value, not
        // as a nested group of its own.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "action_values", "string", true, columnPrefix, "List of total values of all conversions attributed to your ads.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "actions", "string", true, columnPrefix, "List of total numbers of actions people took that are attributed to your ads. Actions may include engagement, clicks or conversions.", columnFlag);
        // Identifier columns such as ad_id, adset_id and campaign_id are declared as "decimal",
        // while the matching name columns are "string". Changing an ID's type here changes how
        // that column is described to anything that reads this metadata.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "ad_id", "decimal", true, columnPrefix, "The unique ID of the ad you're viewing in reporting.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "ad_name", "string", true, columnPrefix, "The name of the ad you're viewing in reporting.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "adset_id", "decimal", true, columnPrefix, "The unique ID of the ad set you're viewing in reporting. An ad set is a group of ads that share the same budget, schedule, delivery optimization and targeting.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "adset_name", "string", true, columnPrefix, "The name of the ad set you're viewing in reporting. An ad set is a group of ads that share the same budget, schedule, delivery optimization and targeting.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "buying_type", "string", true, columnPrefix, "The method by which you pay for and target ads in your campaigns: through dynamic auction bidding, fixed-price bidding, or reach and frequency buying. This field is currently only visible at the campaign level.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "campaign_id", "decimal", true, columnPrefix, "The unique ID number of the ad campaign you're viewing in reporting. Your campaign contains ad sets and ads.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "campaign_name", "string", true, columnPrefix, "The name of the ad campaign you're viewing in reporting. Your campaign contains ad sets and ads.", columnFlag);
        // The canvas_* columns are plain decimals on the insights record itself; the long
        // descriptions are copied into the metadata verbatim, so any edit to the text shows up
        // wherever column descriptions are displayed.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "canvas_avg_view_percent", "decimal", true, columnPrefix, "The average percentage of the Instant Experience that people saw. An Instant Experience is a screen that opens after someone interacts with your ad on a mobile device. It may include a series of interactive or multimedia components, including video, images product catalog and more.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "canvas_avg_view_time", "decimal", true, columnPrefix, "The average total time, in seconds, that people spent viewing an Instant Experience. An Instant Experience is a screen that opens after someone interacts with your ad on a mobile device. It may include a series of interactive or multimedia components, including video, images product catalog and more.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "clicks", "decimal", true, columnPrefix, "The number of clicks on your ads.", columnFlag);
        // cost_per_10_sec_video_view is one of several cost_per_* columns that are "string"
        // because they hold lists. The single-valued averages, such as cost_per_inline_link_click,
        // are "decimal".
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "cost_per_10_sec_video_view", "string", true, columnPrefix, "List of average costs for each 10-second video view.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "cost_per_action_type", "string", true, columnPrefix, "List of average costs of a relevant action.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "cost_per_estimated_ad_recallers", "decimal", true, columnPrefix, "The average cost for each estimated ad recall lift. This metric is only available for assets in the Brand awareness, Post engagement and Video views Objectives. This metric is estimated and in development.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "cost_per_inline_link_click", "decimal", true, columnPrefix, "The average cost of each inline link click.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "cost_per_inline_post_engagement", "decimal", true, columnPrefix, "The average cost of each inline post engagement.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "cost_per_outbound_click", "string", true, columnPrefix, "List of average costs for each outbound click.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "cost_per_thruplay", "string", true, columnPrefix, "List of average costs for each ThruPlay. This metric is in development.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "cost_per_unique_action_type", "string", true, columnPrefix, "List of average costs of each unique action. This metric is estimated.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "cost_per_unique_click", "decimal", true, columnPrefix, "The average cost for each unique click (all). This metric is estimated.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "cost_per_unique_inline_link_click", "decimal", true, columnPrefix, "The average cost of each unique inline link click. This metric is estimated.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "cost_per_unique_outbound_click", "string", true, columnPrefix, "List of average costs for each unique outbound click. This metric is estimated.", columnFlag);
        // cpc, cpm, cpp and ctr are single numeric averages or rates and are declared "decimal".
        // cpm and cpp are per 1,000 impressions or people, per their descriptions; no scaling
        // happens here.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "cpc", "decimal", true, columnPrefix, "The average cost for each click (all).", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "cpm", "decimal", true, columnPrefix, "The average cost for 1,000 impressions.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "cpp", "decimal", true, columnPrefix, "The average cost to reach 1,000 people. This metric is estimated.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "ctr", "decimal", true, columnPrefix, "The percentage of times people saw your ad and performed a click (all).", columnFlag);
        // date_start and date_stop are declared as "string", not as a date type. Any date parsing
        // or comparison has to happen wherever these column values are consumed.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "date_start", "string", true, columnPrefix, "The start date for your data. This is controlled by the date range you've selected for your reporting view.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "date_stop", "string", true, columnPrefix, "The end date for your data. This is controlled by the date range you've selected for your reporting view.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "estimated_ad_recall_rate", "decimal", true, columnPrefix, "The rate at which an estimated number of additional people, when asked, would remember seeing your ads within 2 days. This metric is only available for assets in the Brand awareness, Post engagement and Video views Objectives. This metric is estimated and in development.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "estimated_ad_recallers", "decimal", true, columnPrefix, "An estimate of the number of additional people who may remember seeing your ads, if asked, within 2 days. This metric is only available for assets in the Brand awareness, Post engagement and Video views Objectives. This metric is estimated and in development.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "frequency", "decimal", true, columnPrefix, "The average number of times each person saw your ad. This metric is estimated.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "impressions", "decimal", true, columnPrefix, "The number of times your ads were on screen.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "inline_link_click_ctr", "decimal", true, columnPrefix, "The percentage of time people saw your ads and performed an inline link click.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "inline_link_clicks", "decimal", true, columnPrefix, "The number of clicks on links to select destinations or experiences, on or off Facebook-owned properties. Inline link clicks use a fixed 1-day-click attribution window.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "inline_post_engagement", "decimal", true, columnPrefix, "The total number of actions that people take involving your ads. Inline post engagements use a fixed 1-day-click attribution window.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "mobile_app_purchase_roas", "string", true, columnPrefix, "List of total returns on ad spend (ROAS) from mobile app purchases. This is based on the value that you assigned when you set up the app event.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "objective", "string", true, columnPrefix, "The objective you selected for your campaign. Your objective reflects the goal you want to achieve with your advertising.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "outbound_clicks", "string", true, columnPrefix, "List of number of clicks on links that take people off Facebook-owned properties.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "outbound_clicks_ctr", "string", true, columnPrefix, "List of percentage of times people saw your ad and performed an outbound click.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "place_page_name", "string", true, columnPrefix, "The name of the place page involved in impression or click. Has to be used together with Business Locations breakdown.", columnFlag);
        // reach is registered with the type string "string", while impressions above is "decimal".
        // The type string is passed to AddColumn as written.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "reach", "string", true, columnPrefix, "The number of people who saw your ads at least once. Reach is different from impressions, which may include multiple views of your ads by the same people. This metric is estimated.", columnFlag);
        // spend is a single estimated amount and is declared "decimal". Currency is not part of
        // the value; it is carried separately by the account_currency column at the top of this
        // list.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "spend", "decimal", true, columnPrefix, "The estimated total amount of money you've spent on your campaign, ad set or ad during its schedule. This metric is estimated.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "unique_actions", "string", true, columnPrefix, "List of  number of people who took an action that was attributed to your ads. This metric is estimated.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "unique_clicks", "decimal", true, columnPrefix, "The number of people who performed a click (all). This metric is estimated.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "unique_ctr", "decimal", true, columnPrefix, "The percentage of people who saw your ad and performed a unique click (all). This metric is estimated.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "unique_inline_link_click_ctr", "decimal", true, columnPrefix, "The percentage of times people saw your ad and performed a link click. Inline click-through rate uses a fixed 1-day-click attribution window. This metric is estimated.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "unique_inline_link_clicks", "decimal", true, columnPrefix, "The number of people who performed an inline link click. This metric is estimated.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "unique_link_clicks_ctr", "decimal", true, columnPrefix, "The percentage of people who saw your ad and performed a link click. This metric is estimated.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "unique_outbound_clicks", "string", true, columnPrefix, "List of number of people who performed an outbound click. This metric is estimated.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "unique_outbound_clicks_ctr", "string", true, columnPrefix, "List of percentage of people who saw your ad and performed an outbound click. This metric is estimated.", columnFlag);
        // The video_* watched-action columns are all list-valued and declared "string". The
        // percentage variants p25, p50, p75, p95 and p100 each get their own column.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "video_10_sec_watched_actions", "string", true, columnPrefix, "List of number of times your video played for at least 10 seconds, or for nearly its total length if it's shorter than 10 seconds. For each impression of a video, we'll count video views separately and exclude any time spent replaying the video.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "video_30_sec_watched_actions", "string", true, columnPrefix, "List of number of times your video played for at least 30 seconds, or for nearly its total length if it's shorter than 30 seconds. For each impression of a video, we'll count video views separately and exclude any time spent replaying the video.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "video_avg_percent_watched_actions", "string", true, columnPrefix, "List of average percentage of your video that people played.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "video_avg_time_watched_actions", "string", true, columnPrefix, "List of average time a video was played, including any time spent replaying the video for a single impression.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "video_p100_watched_actions", "string", true, columnPrefix, "List of number of times your video was played at 100% of its length, including plays that skipped to this point.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "video_p25_watched_actions", "string", true, columnPrefix, "List of number of times your video was played at 25% of its length, including plays that skipped to this point.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "video_p50_watched_actions", "string", true, columnPrefix, "List of number of times your video was played at 50% of its length, including plays that skipped to this point.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "video_p75_watched_actions", "string", true, columnPrefix, "List of number of times your video was played at 75% of its length, including plays that skipped to this point.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "video_p95_watched_actions", "string", true, columnPrefix, "List of number of times your video was played at 95% of its length, including plays that skipped to this point.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "video_play_actions", "string", true, columnPrefix, "List of number of times your video starts to play. This is counted for each impression of a video, and excludes replays. This metric is in development.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "video_thruplay_watched_actions", "string", true, columnPrefix, "List of number of times your video was played to completion, or for at least 15 seconds. Learn more. This metric is in development.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "website_ctr", "string", true, columnPrefix, "List of percentage of times people saw your ad and performed a link click.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "website_purchase_roas", "string", true, columnPrefix, "List of total return on ad spend (ROAS) from website purchases. This is based on the value of all conversions recorded by the Facebook pixel on your website and attributed to your ads.", columnFlag);

        // The nested group is added only when the caller asks for it. Without includeNested, the
        // insights table carries just the 67 flat columns above.
        if (includeNested)
        {
            // The nested group gets a prefix built by CombinePrefix from the caller's prefix and
            // "relevance_score". It passes true for columnFlag whatever the caller passed, and
            // passes false for includeNested, so expansion goes exactly one level deep from here.
            Q(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, CombinePrefix(columnPrefix, "relevance_score"), true, false);
        }
    }

    /// <summary>
    /// Adds the twelve columns of a lookalike specification record. Only columnPrefix and
    /// columnFlag from the caller reach the columns. AddCustomAudienceColumns calls it for its
    /// lookalike_spec field, with includeNested false.
    /// </summary>
    private void AddLookalikeSpecColumns(GlobalState globalState, ExecutionOptions executionOptions
        , SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string containerName, string schemaName, string tableName, string columnPrefix, bool columnFlag, bool includeNested)
    {
        // country is a two-letter code held as "string". The plural form, target_countries, is a
        // list also held as a single "string" column further down.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "country", "string", true, columnPrefix, "Two letter country code. The country to find the lookalikes in.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "is_financial_service", "boolean", true, columnPrefix, "Is this lookalike used in financial service.", columnFlag);
        // origin is a list of audience IDs but is declared "string". The minimum size of 100 in
        // the description is documentation only and is not checked here.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "origin", "string", true, columnPrefix, "List of IDs of origin Custom Audience. The origin audience you create must have a minimum size of 100.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "origin_event_name", "string", true, columnPrefix, "The name of the origin event for value based LAL.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "origin_event_source_name", "string", true, columnPrefix, "The name of the origin event source. For example, for a product catalog based lookalike, this field will be the product catalog's name.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "origin_event_source_type", "string", true, columnPrefix, "The type of the origin event sources for value based LAL.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "product_set_name", "string", true, columnPrefix, "The name of the product set that is used to create the lookalike. This field only exists for a product catalog based lookalike.", columnFlag);
        // ratio is the one "double" column in this method. Its stated range is 0.01 to 0.20, with
        // 0.01 meaning the top 1% of the audience. Nothing here clamps or checks the value; the
        // range text is passed as the description only.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "ratio", "double", true, columnPrefix, "Range 0.01-0.20. Indicates the top x% of original audience in the selected country. The default value is 0.01 which is 1%.", columnFlag);
        // starting_ratio is declared "string", unlike ratio above, so the two are described to
        // consumers with different types.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "starting_ratio", "string", true, columnPrefix, "Used for tiered lookalikes.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "target_countries", "string", true, columnPrefix, "List of two letter country codes. The countries to find the lookalikes in.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "target_country_names", "string", true, columnPrefix, "Country names of corresponding two letter country code for each country used to find the lookalikes in.", columnFlag);
        // type is also a column name in AddCustomAudienceDataSourceColumns. Inside a nested group
        // the two stay apart only through the different prefixes their callers pass.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "type", "string", true, columnPrefix, "Type of the lookalike audience: similarity or reach.", columnFlag);
    }

    /// <summary>
    /// Adds the two-column code/description shape shared by status fields. AddCustomAudienceColumns
    /// uses it twice, for delivery_status and operation_status. The two calls differ only by
    /// prefix, so the prefix alone keeps their columns apart.
    /// </summary>
    private void AddStatusColumns(GlobalState globalState, ExecutionOptions executionOptions
        , SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string containerName, string schemaName, string tableName, string columnPrefix, bool columnFlag, bool includeNested)
    {
        // Both status columns are plain strings; no set of allowed codes is declared, so any code
        // value is accepted in the metadata.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "code", "string", true, columnPrefix, "Status code.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "description", "string", true, columnPrefix, "Status description.", columnFlag);
    }

    /// <summary>
    /// Adds the three columns of a custom audience's data source record. AddCustomAudienceColumns
    /// calls it under a "data_source" prefix, with columnFlag true and includeNested false.
    /// </summary>
    private void AddCustomAudienceDataSourceColumns(GlobalState globalState, ExecutionOptions executionOptions
        , SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string containerName, string schemaName, string tableName, string columnPrefix, bool columnFlag, bool includeNested)
    {
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "creation_params", "string", true, columnPrefix, "Additional information on creation source.", columnFlag);
        // The allowed subtypes are only listed in the description text. The column is a free
        // "string", and no enumeration is registered or enforced here.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "sub_type", "string", true, columnPrefix, "Custom Audience subtype: ANYTHING, NOTHING, HASHES, USER_IDS, HASHES_OR_USER_IDS, MOBILE_ADVERTISER_IDS, EXTERNAL_IDS, MULTI_HASHES, TOKENS, EXTERNAL_IDS_MIX, HOUSEHOLD_EXPANSION, WEB_PIXEL_HITS, MOBILE_APP_EVENTS, MOBILE_APP_COMBINATION_EVENTS, VIDEO_EVENTS, WEB_PIXEL_COMBINATION_EVENTS, PLATFORM, MULTI_DATA_EVENTS, IG_BUSINESS_EVENTS, STORE_VISIT_EVENTS, INSTANT_ARTICLE_EVENTS, FB_EVENT_SIGNALS, ENGAGEMENT_EVENT_USERS, CUSTOM_AUDIENCE_USERS, PAGE_FANS, CONVERSION_PIXEL_HITS, APP_USERS, S_EXPR, DYNAMIC_RULE, CAMPAIGN_CONVERSIONS, WEB_PIXEL_HITS_CUSTOM_AUDIENCE_USERS, MOBILE_APP_CUSTOM_AUDIENCE_USERS, COMBINATION_CUSTOM_AUDIENCE_USERS, VIDEO_EVENT_USERS, FB_PIXEL_HITS, IG_PROMOTED_POST, PLACE_VISITS, OFFLINE_EVENT_USERS, EXPANDED_AUDIENCE, SEED_LIST, PARTNER_CATEGORY_USERS, PAGE_SMART_AUDIENCE, MULTICOUNTRY_COMBINATION, PLATFORM_USERS, MULTI_EVENT_SOURCE, SMART_AUDIENCE, LOOKALIKE_PLATFORM, MAIL_CHIMP_EMAIL_HASHES, CONSTANT_CONTACTS_EMAIL_HASHES, COPY_PASTE_EMAIL_HASHES, CONTACT_IMPORTER, DATA_FILE.", columnFlag);
        // The type column lists its allowed values in the description as well. The name type
        // repeats the one used in AddLookalikeSpecColumns, so the prefix is what keeps them apart.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "type", "string", true, columnPrefix, "Custom Audience type: UNKNOWN, FILE_IMPORTED, EVENT_BASED, SEED_BASED, THIRD_PARTY_IMPORTED, COPY_PASTE, CONTACT_IMPORTER, HOUSEHOLD_AUDIENCE.", columnFlag);
    }

    /// <summary>
    /// Adds a custom audience's columns. First comes the audience's own identifier column, then
    /// fifteen named scalar columns. When includeNested is set, five nested groups follow, each
    /// under a prefix built from this method's prefix and the field name.
    /// </summary>
    private void AddCustomAudienceColumns(GlobalState globalState, ExecutionOptions executionOptions
        , SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string containerName, string schemaName, string tableName, string columnPrefix, bool columnFlag, bool includeNested)
    {
        // This call uses a different AddColumn overload that takes no column name or type. It
        // passes columnPrefix where the other calls pass a column name, together with the
        // description "Custom audience ID.".
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, columnPrefix, "Custom audience ID.", columnFlag);
        // account_id is "string" here but "decimal"-style IDs appear elsewhere, for example
        // pixel_id below. Each column's type is fixed independently in its own call.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "account_id", "string", true, columnPrefix, "Ad account ID.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "customer_file_source", "string", true, columnPrefix, "Source of customer information in the uploaded file.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "description", "string", true, columnPrefix, "Custom audience description.", columnFlag);
        // approximate_count is declared "int32", so the metadata describes it as a 32-bit integer.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "approximate_count", "int32", true, columnPrefix, "Approximate number of people in this audience.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "is_value_based", "boolean", true, columnPrefix, "Whether the audience is used to seed value based lookalike.", columnFlag);
        // lookalike_audience_ids is a list of IDs held as one "string" column. The lookalike's
        // full specification is a separate nested group, added only when includeNested is set.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "lookalike_audience_ids", "string", true, columnPrefix, "List of IDs of the lookalike audiences generated from this audience.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "name", "string", true, columnPrefix, "Custom audience name.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "opt_out_link", "string", true, columnPrefix, "Your opt-out URL so people can choose not to be targeted.", columnFlag);
        // pixel_id is the one "decimal" ID in this method, matching how the insights IDs are
        // typed.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "pixel_id", "decimal", true, columnPrefix, "ID of the pixel which is collecting events for this Website Custom audience.", columnFlag);
        // retention_days is "int32". The 1 to 180 range and the "forever" default are only text in
        // the description; nothing here checks them.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "retention_days", "int32", true, columnPrefix, "Number of days to keep the user in this cluster. You can use any value between 1 and 180 days. Defaults to forever if not specified.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "rule", "string", true, columnPrefix, "Audience rules to be applied on the referrer URL.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "rule_aggregation", "string", true, columnPrefix, "Aggregation on top of the rule, examples of aggregations include: count, sum etc.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "subtype", "string", true, columnPrefix, "Type of custom audience, derived from original data source. Note: Subtypes IG_BUSINESS, FB_EVENT, EXPERIMENTAL and MULTI_DATA can only be created through Ads Manager, Audience Manager, and not through the API.", columnFlag);
        // time_content_updated and time_updated are declared "int32". No conversion to a date or
        // time type happens in these methods.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "time_content_updated", "int32", true, columnPrefix, "Last update of people in this custom audience, this field is only supported for Customer List Custom Audiences.", columnFlag);
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "time_updated", "int32", true, columnPrefix, "Last time this audience metadata was updated.", columnFlag);

        // Nested groups are added only on request. Without includeNested, the audience table keeps
        // its identifier column plus the fifteen scalar columns.
        if (includeNested)
        {
            // Each nested call passes true for columnFlag, whatever the caller passed, and false
            // for includeNested. Nested groups therefore never expand further. For a prefix p, the
            // data source columns are named under CombinePrefix(p, "data_source").
            AddCustomAudienceDataSourceColumns(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, CombinePrefix(columnPrefix, "data_source"), true, false);
            // delivery_status and, two lines down, operation_status reuse the same two-column
            // status shape. Only the second argument to CombinePrefix tells them apart.
            AddStatusColumns(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, CombinePrefix(columnPrefix, "delivery_status"), true, false);
            // The external_event_source group is added by W with the same prefix pattern and flags
            // as the other nested groups.
            W(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, CombinePrefix(columnPrefix, "external_event_source"), true, false);
            // The lookalike specification adds its twelve columns under the "lookalike_spec"
            // prefix. With includeNested false it stops there, so a full nested expansion of one
            // audience adds 3 + 2 + 12 + 2 columns from the four helpers shown, plus whatever W
            // adds.
            AddLookalikeSpecColumns(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, CombinePrefix(columnPrefix, "lookalike_spec"), true, false);
            // operation_status comes last. The nested groups are registered in the order of these
            // calls, after all the audience's scalar columns.
            AddStatusColumns(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, CombinePrefix(columnPrefix, "operation_status"), true, false);
        }
    }

    /// <summary>
    /// Adds the two columns of a video status record. Like the other helpers, it uses only
    /// columnPrefix and columnFlag from its parameters beyond the shared context and table
    /// identity.
    /// </summary>
    private void AddVideoStatusColumns(GlobalState globalState, ExecutionOptions executionOptions
        , SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string containerName, string schemaName, string tableName, string columnPrefix, bool columnFlag, bool includeNested)
    {
        // processing_progress is "int32". The 0 to 100 percent range is only in the description,
        // and no bound is checked here.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "processing_progress", "int32", true, columnPrefix, "Video processing progress in percent [int 0 to 100].", columnFlag);
        // video_status is a free "string". The values ready, processing and error are documented
        // in the description text only, so other values would still fit this column.
        AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, containerName, schemaName, tableName, "video_status", "string", true, columnPrefix, "Status of a video, either 'ready' (uploaded, encoded, thumbnails extracted), 'processing' (not ready yet) or 'error' (processing failed).", columnFlag);
    }
}
