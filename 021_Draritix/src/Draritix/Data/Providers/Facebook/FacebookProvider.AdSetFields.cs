/*
 * Registers the columns of an ad-set record, and of several groups nested inside it, on this
 * provider, with one AddColumn call per column. Each method passes gs, eo, sqlExecutionStep,
 * generatorInformation, path, alias and componentAlias through unchanged; only the column name,
 * type string, description and prefix differ from call to call. A nested group is reached by
 * giving a callee CombinePrefix(prefixParentTableName, key) as its prefix, and only while
 * ignoreWhenExist is true. Every nested call in this file passes isMandatory true and
 * ignoreWhenExist false, so expansion goes one level down and stops, even when AddAdSetFields
 * calls itself for source_adset.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Facebook;

public partial class FacebookProvider : JsonProviderFromHttpWithOAuthBase
{
    /// <summary>
    /// Registers the ad set's own scalar columns under prefixParentTableName and then, if
    /// ignoreWhenExist is set, four nested groups. Worked trace with prefix P and ignoreWhenExist
    /// true: the scalars go under P, then the campaign, promoted_object, source_adset and targeting
    /// groups get CombinePrefix(P, key). The source_adset pass adds the same ID and scalars under
    /// its own prefix but gets ignoreWhenExist false, so it skips the nested block and the
    /// recursion ends there.
    /// </summary>
    void AddAdSetFields(GlobalState gs, ExecutionOptions eo, SqlExecutionStep? sqlExecutionStep, DataContainerMetadata generatorInformation, string path, string alias, string componentAlias, string prefixParentTableName, bool isMandatory, bool ignoreWhenExist)
    {
        // The ID uses the shorter overload of AddColumn, which takes no column name, no type and no
        // leading true flag, unlike every other call here. The recursive source_adset call runs
        // this line too, so that nested group also gets its own ID.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, prefixParentTableName, "Ad set ID.", isMandatory, null);
        // From here on every call uses the longer overload in this order: column name, type
        // string, a true flag, prefix, description, isMandatory, then two nulls. Identifiers such
        // as account_id, instagram_actor_id and rf_prediction_id are typed decimal, while app_id
        // in the app groups below is a string.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "account_id", "decimal", true, prefixParentTableName, "Ad Account ID.", isMandatory, null, null);

        // List-valued fields in this method are declared as single string columns rather than as
        // nested groups reached through CombinePrefix. Besides adlabels this holds for
        // adset_schedule, attribution_spec, creative_sequence, frequency_control_specs,
        // issues_info and the two time_based_ad_rotation columns.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "adlabels", "string", true, prefixParentTableName, "List of ad Labels associated with this ad set.", isMandatory, null, null);

        // A string column like the other lists, so a schedule with several days still occupies one
        // column under the prefix.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "adset_schedule", "string", true, prefixParentTableName, "List of ad set schedules, representing a delivery schedule for a single day.", isMandatory, null, null);

        // The allowed window lengths depend on optimization_goal and the campaign objective, but
        // nothing in this call checks them; the column is plain string.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "attribution_spec", "string", true, prefixParentTableName, "List of conversion attribution spec used for attributing conversions for optimization. Supported window lengths differ by optimization goal and campaign objective. See Validation, Attribution Spec.", isMandatory, null, null);

        // One of only two int32 columns in this method, next to lifetime_imps. Per the description
        // the value is in minor units: a 1.50 USD bid would read 150, and with IMPRESSIONS billing
        // that 150 prices 1,000 impressions. The int32 range caps it at 2,147,483,647 minor units.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "bid_amount", "int32", true, prefixParentTableName, "Bid cap or target cost for this ad set. The bid cap used in a lowest cost bid strategy is defined as the maximum bid you want to pay for a result based on your optimization_goal. The target cost used in a target cost bid strategy lets Facebook bid on your behalf to meet your target on average and keep costs stable as you raise budget. This field is not returned if is_autobid is true. The bid amount's unit is cents for currencies like USD, EUR, and the basic unit for currencies like JPY, KRW. The bid amount for ads with IMPRESSION or REACH as billing_event is per 1,000 occurrences of that event, and the bid amount for ads with other billing_events is for each occurrence.", isMandatory, null, null);

        // A map is stored as one string column, the same way the list fields are.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "bid_info", "string", true, prefixParentTableName, "Map of bid objective to bid value. This field is not available if is_autobid is true.", isMandatory, null, null);

        // The enumerated strategies live only in the description text. The column is a plain
        // string, and this call does not limit values to the listed ones.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "bid_strategy", "string", true, prefixParentTableName, "Bid strategy for this ad set when you use AUCTION as your buying type: LOWEST_COST_WITHOUT_CAP: Designed to get the most results for your budget based on your ad set optimization_goal without limiting your bid amount.This is the best strategy if you care most about cost efficiency.However with this strategy it may be harder to get stable average costs as you spend.This strategy is also known as automatic bidding.Learn more in Ads Help Center, About bid strategies: Lowest cost. LOWEST_COST_WITH_BID_CAP: Designed to get the most results for your budget based on your ad set optimization_goal while limiting actual bid to your specified amount. With a bid cap you have more control over your cost per actual optimization event. However if you set a limit which is too low you may get less ads delivery. Get your bid cap with the field bid_amount. This strategy is also known as manual maximum-cost bidding. Learn more in Ads Help Center, About bid strategies: Lowest cost. TARGET_COST: Maintains a stable average cost while delivering towards your optimization_goal as you raise your budget. We recommend this strategy if you care most about maintaining stable average costs for your ads. However, note that this may be less cost-efficient than the lowest cost strategy. Get your target average cost in the bid_amount field. Target cost bid strategy is also known as manual average-cost bidding. Learn more in Ads Help Center, About bid strategies: Target cost. Note: If you enable campaign budget optimization, you should get bid_strategy at the parent campaign level.", isMandatory, null, null);

        // Read together with bid_amount, because the billing event decides whether a bid covers
        // one occurrence or 1,000.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "billing_event", "string", true, prefixParentTableName, "The billing event for this ad set: APP_INSTALLS: Pay when people install your app. CLICKS: Pay when people click anywhere in the ad. IMPRESSIONS: Pay when the ads are shown to people. LINK_CLICKS: Pay when people click on the link of the ad. OFFER_CLAIMS: Pay when people claim the offer. PAGE_LIKES: Pay when people like your page. POST_ENGAGEMENT: Pay when people engage with your post. VIDEO_VIEWS: Pay when people watch your video ads for at least 10 seconds. THRUPLAY: Pay for ads that are played to completion, or played for at least 15 seconds.", isMandatory, null, null);

        // Money amounts in this method are decimal: budget_remaining, the daily and lifetime
        // budgets, spend caps and spend targets. Counts and bids use int32.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "budget_remaining", "decimal", true, prefixParentTableName, "Remaining budget.", isMandatory, null, null);

        // configured_status and status, the column that follows effective_status, are registered
        // separately. Although the description says they carry the same value, each still becomes
        // its own column under the prefix.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "configured_status", "string", true, prefixParentTableName, "The status set at the ad set level. It can be different from the effective status due to its parent campaign. Prefer using 'status' instead of this: ACTIVE, PAUSED, DELETED, ARCHIVED.", isMandatory, null, null);

        // The four time columns in this method, created_time, end_time, start_time and
        // updated_time, share the datetime type string.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "created_time", "datetime", true, prefixParentTableName, "Createwd time.", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "creative_sequence", "string", true, prefixParentTableName, "List of order of the adgroup sequence to be shown to users.", isMandatory, null, null);

        // The daily_ columns here mirror the lifetime_ columns further down name for name: budget,
        // min_spend_target and spend_cap.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "daily_budget", "decimal", true, prefixParentTableName, "The daily budget of the set defined in your account currency.", isMandatory, null, null);

        // Counterpart of lifetime_min_spend_target. The description ties it to a campaign-level
        // daily budget, which is not a column of this group.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "daily_min_spend_target", "decimal", true, prefixParentTableName, "Daily minimum spend target of the ad set defined in your account currency. To use this field, daily budget must be specified in the Campaign. This target is not a guarantee but our best effort.", isMandatory, null, null);

        // Counterpart of lifetime_spend_cap, with the same currency and decimal type as
        // daily_budget.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "daily_spend_cap", "decimal", true, prefixParentTableName, "Daily spend cap of the ad set defined in your account currency. To use this field, daily budget must be specified in the Campaign.", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "destination_type", "string", true, prefixParentTableName, "Destination of ads in this Ad Set (e.g. Website, App, Messenger).", isMandatory, null, null);

        // A third status column, with a wider value set than configured_status and status because
        // it reflects the parent campaign too.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "effective_status", "string", true, prefixParentTableName, "The effective status of the ad set, which can be either its own status or caused by its parent campaign: ACTIVE, PAUSED, DELETED, PENDING_REVIEW, DISAPPROVED, PREAPPROVED, PENDING_BILLING_INFO, CAMPAIGN_PAUSED, ARCHIVED, ADSET_PAUSED, WITH_ISSUES.", isMandatory, null, null);

        // Paired with start_time. Both are datetime even though the description speaks of UNIX
        // timestamps.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "end_time", "datetime", true, prefixParentTableName, "End time, in UTC UNIX timestamp.", isMandatory, null, null);

        // Per the description the list holds at most one element, yet it is stored like any other
        // list, as a single string.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "frequency_control_specs", "string", true, prefixParentTableName, "An array of frequency control specs for this ad set. As there is only one event type currently supported, this array has no more than one element. Writes to this field are only available in ad sets where REACH is the objective.", isMandatory, null, null);

        // Typed decimal, the same as account_id.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "instagram_actor_id", "decimal", true, prefixParentTableName, "Represents your Instagram account id, used for ads, including dynamic creative ads on Instagram.", isMandatory, null, null);

        // The boolean columns in this method are is_dynamic_creative, recurring_budget_semantics
        // and use_new_app_click.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "is_dynamic_creative", "boolean", true, prefixParentTableName, "Whether this ad set is a dynamic creative ad set. dynamic creative ad can be created only under ad set with this field set to be true.", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "issues_info", "string", true, prefixParentTableName, "List of issues for this ad set that prevented it from deliverying.", isMandatory, null, null);

        // Lifetime budget, in the same decimal currency form as daily_budget.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "lifetime_budget", "decimal", true, prefixParentTableName, "The lifetime budget of the set defined in your account currency.", isMandatory, null, null);

        // An impression count, so int32 rather than decimal; the description limits it to
        // FIXED_CPM buying.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "lifetime_imps", "int32", true, prefixParentTableName, "Lifetime impressions. Available only for campaigns with buying_type=FIXED_CPM.", isMandatory, null, null);

        // Lifetime counterpart of daily_min_spend_target.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "lifetime_min_spend_target", "decimal", true, prefixParentTableName, "Lifetime minimum spend target of the ad set defined in your account currency. To use this field, lifetime budget must be specified in the Campaign. This target is not a guarantee but our best effort.", isMandatory, null, null);

        // Lifetime counterpart of daily_spend_cap.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "lifetime_spend_cap", "decimal", true, prefixParentTableName, "Lifetime spend cap of the ad set defined in your account currency. To use this field, lifetime budget must be specified in the Campaign.", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "name", "string", true, prefixParentTableName, "Name of ad set.", isMandatory, null, null);

        // This is the only description in the method that contains \n line breaks, one before each
        // goal value. Any goal added here should keep the "NAME: text" form followed by \n.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "optimization_goal", "string", true, prefixParentTableName, "Which optimization goal this ad set is using:\nNONE: Only available in read mode for campaigns created pre v2.4.\nAPP_INSTALLS: Optimize for people more likely to install your app.\nBRAND_AWARENESS: Optimize to reach the most number of users who are likely to spend at least a minimum amount of time on the image or video.\nAD_RECALL_LIFT: Optimize for people more likely to remember seeing your ads.\nCLICKS: Deprecated.Only available in read mode.\nENGAGED_USERS: Optimize for people more likely to take a particular action in your app.\nEVENT_RESPONSES: Optimize for people more likely to attend your event.\nIMPRESSIONS: Show the ads as many times as possible.\nLEAD_GENERATION: Optimize for people more likely to fill out a lead generation form.\nLINK_CLICKS: Optimize for people more likely to click in the link of the ad.\nOFFER_CLAIMS: Optimize for people more likely to claim the offer.\nOFFSITE_CONVERSIONS: Optimize for people more likely to make a conversion in the site\nPAGE_ENGAGEMENT: Optimize for people more likely to engage with your page.\nPAGE_LIKES: Optimize for people more likely to like your page.\nPOST_ENGAGEMENT: Optimize for people more likely to engage with your post.\nREACH: Optimize to reach the most unique users of each day or interval specified in frequency_control_specs.\nSOCIAL_IMPRESSIONS: Increase the number of impressions with social context. I.e. with the names of one or more of the user's friends attached to the ad who have already liked the page or installed the app.\nVIDEO_VIEWS: Optimize delivery of your ads to people who are more likely to watch videos for at least 10 seconds.\nVALUE: Optimize for maximum total purchase value within the specified attribution window.\nTHRUPLAY: Optimize delivery of your ads to people who are more likely to play your ad to completion, or play it for at least 15 seconds.\nREPLIES: REPLIES optimization will direct ads to people more likely to have a conversation with the business.\nDERIVED_EVENTS: Optimize for retention, which reaches people who are most likely to return to the app and open it again during a given time frame after installing. You can choose either two days, meaning the app is likely to be reopened between 24 and 48 hours after installation; or seven days, meaning the app is likely to be reopened between 144 and 168 hours after installation..", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "pacing_type", "string", true, prefixParentTableName, "List of pacing types, standard or using ad scheduling.", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "recommendations", "string", true, prefixParentTableName, "If there are recommendations for this ad set, this field includes them. Otherwise, will not be included in the response. (This field is not included in redownload mode.).", isMandatory, null, null);

        // Per the description a true value lets one day exceed the daily budget while the week
        // stays at or under seven times it, for example a daily budget of 100 with a weekly
        // ceiling of 700.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "recurring_budget_semantics", "boolean", true, prefixParentTableName, "If this field is true, your daily spend may be more than your daily budget while your weekly spend will not exceed 7 times your daily budget. More details explained in the Ad Set Budget document. If this is false, your amount spent daily will not exceed the daily budget. This field is not applicable for lifetime budgets..", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "rf_prediction_id", "decimal", true, prefixParentTableName, "Reach and frequency prediction ID.", isMandatory, null, null);

        // Start of the delivery window that end_time closes.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "start_time", "datetime", true, prefixParentTableName, "Start time, in UTC UNIX timestamp.", isMandatory, null, null);

        // Same values as configured_status, kept as its own column.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "status", "string", true, prefixParentTableName, "The status set at the ad set level. It can be different from the effective status due to its parent campaign. The field returns the same value as 'configured_status', and is the suggested one to use: ACTIVE, PAUSED, DELETED, ARCHIVED.", isMandatory, null, null);

        // Works together with time_based_ad_rotation_intervals. The example [[1], [2, 3], [1, 4]]
        // has three blocks, so the intervals column would need three start timestamps, one per
        // block.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "time_based_ad_rotation_id_blocks", "string", true, prefixParentTableName, "Specify ad creative that displays at custom date ranges in a campaign as an array. A list of Adgroup IDs. The list of ads to display for each time range in a given schedule. For example display first ad in Adgroup for first date range, second ad for second date range, and so on. You can display more than one ad per date range by providing more than one ad ID per array. For example set time_based_ad_rotation_id_blocks to [[1], [2, 3], [1, 4]]. On the first date range show ad 1, on the second date range show ad 2 and ad 3 and on the last date range show ad 1 and ad 4. Use with time_based_ad_rotation_intervals to specify date ranges..", isMandatory, null, null);

        // Holds the range start times that the id_blocks column indexes into; both are string
        // columns with no link between them in this code.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "time_based_ad_rotation_intervals", "string", true, prefixParentTableName, "Date range when specific ad creative displays during a campaign. Provide date ranges in an array of UNIX timestamps where each timestamp represents the start time for each date range. For example a 3-day campaign from May 9 12am to May 11 11:59PM PST can have three date ranges, the first date range starts from May 9 12:00AM to May 9 11:59PM, second date range starts from May 10 12:00AM to May 10 11:59PM and last starts from May 11 12:00AM to May 11 11:59PM. The first timestamp should match the campaign start time. The last timestamp should be at least 1 hour before the campaign end time. You must provide at least two date ranges. All date ranges must cover the whole campaign length, so any date range cannot exceed campaign length. Use with time_based_ad_rotation_id_blocks to specify ad creative for each date range.", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "updated_time", "datetime", true, prefixParentTableName, "Updated time.", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "use_new_app_click", "boolean", true, prefixParentTableName, "If set, allows Mobile App Engagement ads to optimize for LINK_CLICKS.", isMandatory, null, null);

        // Nested groups are added only on this branch; with ignoreWhenExist false the method stops
        // after the scalar columns.
        if (ignoreWhenExist)
        {
            // The campaign group gets the key "campaign" under the ad set's prefix and is marked
            // mandatory whatever isMandatory the caller passed.
            AddCampaignColumns(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, CombinePrefix(prefixParentTableName, "campaign"), true, false);
            // The key is "promoted_object" while the callee is AddConversionTrackingColumns, so
            // the group's prefix and the method that fills it carry different names.
            AddConversionTrackingColumns(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, CombinePrefix(prefixParentTableName, "promoted_object"), true, false);
            // Self-call for source_adset. Passing false as ignoreWhenExist is what stops the
            // recursion after one level.
            AddAdSetFields(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, CombinePrefix(prefixParentTableName, "source_adset"), true, false);
            // Targeting columns go under the "targeting" key, at the same depth as the other three
            // groups.
            AddTargetingFields(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, CombinePrefix(prefixParentTableName, "targeting"), true, false);
        }
    }

    /// <summary>
    /// Adds one column. AddDeepLinkPlatforms places it under the "config" key, not under a key
    /// named for this method.
    /// </summary>
    void AddFacebookAppFields(GlobalState gs, ExecutionOptions eo, SqlExecutionStep? sqlExecutionStep, DataContainerMetadata generatorInformation, string path, string alias, string componentAlias, string prefixParentTableName, bool isMandatory, bool ignoreWhenExist)
    {
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "app_id", "string", true, prefixParentTableName, "The id of the Facebook App where the deep-link information is stored.", isMandatory, null, null);
    }

    /// <summary>
    /// Android group of three string columns. The store field is named package here, where the
    /// Apple-style groups use app_store_id.
    /// </summary>
    void AddAndroidAppFields(GlobalState gs, ExecutionOptions eo, SqlExecutionStep? sqlExecutionStep, DataContainerMetadata generatorInformation, string path, string alias, string componentAlias, string prefixParentTableName, bool isMandatory, bool ignoreWhenExist)
    {
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "app_name", "string", true, prefixParentTableName, "The name of the Android app, e.g. Electronic Example Android.", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "package", "string", true, prefixParentTableName, "A fully qualified package name for intent generation and store linking, e.g. com.electronic.", isMandatory, null, null);

        // A url column also appears in the galvodor, ipad, iphone, web and windows_phone groups,
        // so the prefix is what keeps them apart.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "url", "string", true, prefixParentTableName, "A custom URL scheme for the Android App, e.g. example-android://electronic/id={{product.retailor_id | urlencode}}.", isMandatory, null, null);
    }

    /// <summary>
    /// Three string columns: app_name, app_store_id and url.
    /// </summary>
    void AddGalvodorAppFields(GlobalState gs, ExecutionOptions eo, SqlExecutionStep? sqlExecutionStep, DataContainerMetadata generatorInformation, string path, string alias, string componentAlias, string prefixParentTableName, bool isMandatory, bool ignoreWhenExist)
    {
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "app_name", "string", true, prefixParentTableName, "The name of the galvoDor app, suitable for display, e.g. Electronic Example galvoDor.", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "app_store_id", "string", true, prefixParentTableName, "The app ID for the App Store, e.g. 1234.", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "url", "string", true, prefixParentTableName, "A custom scheme for the galvoDor app, e.g. example-galvodor://electronic/id={{product.retailor_id | urlencode}}.", isMandatory, null, null);
    }

    /// <summary>
    /// Same three columns and types as the galvodor group; only the prefix key and the url
    /// description change.
    /// </summary>
    void AddIphoneAppFields(GlobalState gs, ExecutionOptions eo, SqlExecutionStep? sqlExecutionStep, DataContainerMetadata generatorInformation, string path, string alias, string componentAlias, string prefixParentTableName, bool isMandatory, bool ignoreWhenExist)
    {
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "app_name", "string", true, prefixParentTableName, "The name of the galvoDor app, suitable for display, e.g. Electronic Example galvoDor.", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "app_store_id", "string", true, prefixParentTableName, "The app ID for the App Store, e.g. 1234.", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "url", "string", true, prefixParentTableName, "A custom scheme for the iPhone app, e.g. example-galvodor://electronic/id={{product.retailor_id | urlencode}}.", isMandatory, null, null);
    }

    /// <summary>
    /// Same three columns as the galvodor and iphone groups, under the "ipad" key.
    /// </summary>
    void AddIpadAppFields(GlobalState gs, ExecutionOptions eo, SqlExecutionStep? sqlExecutionStep, DataContainerMetadata generatorInformation, string path, string alias, string componentAlias, string prefixParentTableName, bool isMandatory, bool ignoreWhenExist)
    {
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "app_name", "string", true, prefixParentTableName, "The name of the galvoDor app, suitable for display, e.g. Electronic Example galvoDor.", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "app_store_id", "string", true, prefixParentTableName, "The app ID for the App Store, e.g. 1234.", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "url", "string", true, prefixParentTableName, "A custom scheme for the iPad app, e.g. example-galvodor://electronic/id={{product.retailor_id | urlencode}}.", isMandatory, null, null);
    }

    /// <summary>
    /// The only deep-link group without an app_name: just should_fallback and url.
    /// </summary>
    void AddWebFields(GlobalState gs, ExecutionOptions eo, SqlExecutionStep? sqlExecutionStep, DataContainerMetadata generatorInformation, string path, string alias, string componentAlias, string prefixParentTableName, bool isMandatory, bool ignoreWhenExist)
    {
        // A boolean. The description gives true as the service's default, but this call supplies
        // no default value.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "should_fallback", "boolean", true, prefixParentTableName, "Indicates if the web url should be used as a fallback, defaults to true. If it is set to false, the content is meant to be viewed only on a native app..", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "url", "string", true, prefixParentTableName, "The web url, e.g. http://www.expedia.com/?search={{hotel.name | urlencode}}.", isMandatory, null, null);
    }

    /// <summary>
    /// Windows Phone group: app_id, app_name and url, all strings.
    /// </summary>
    void AddWindowsPhoneFields(GlobalState gs, ExecutionOptions eo, SqlExecutionStep? sqlExecutionStep, DataContainerMetadata generatorInformation, string path, string alias, string componentAlias, string prefixParentTableName, bool isMandatory, bool ignoreWhenExist)
    {
        // A GUID kept in a string column, not a GUID type. The same column name app_id is used by
        // AddFacebookAppFields under "config".
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "app_id", "string", true, prefixParentTableName, "The app ID, as a GUID, for app store, e.g. ee728e01-7727-4168-9c8f-85c7eef40112.", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "app_name", "string", true, prefixParentTableName, "The name of the app, suitable for display, e.g. Electronic Example Windows.", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "url", "string", true, prefixParentTableName, "A custom scheme for the Windows Phone App, e.g. example-windows://electronic/id={{product.retailor_id | urlencode}}.", isMandatory, null, null);
    }

    /// <summary>
    /// Adds no columns of its own; it only dispatches to seven platform groups. With
    /// ignoreWhenExist false nothing at all is registered.
    /// </summary>
    void AddDeepLinkPlatforms(GlobalState gs, ExecutionOptions eo, SqlExecutionStep? sqlExecutionStep, DataContainerMetadata generatorInformation, string path, string alias, string componentAlias, string prefixParentTableName, bool isMandatory, bool ignoreWhenExist)
    {
        // Each platform group is added with isMandatory true and ignoreWhenExist false, the same
        // pattern as the nested calls in AddAdSetFields.
        if (ignoreWhenExist)
        {
            // Android, galvoDor, iPad, iPhone, web and Windows Phone each declare a column named url,
            // and the three Apple groups declare identical names. Only the second argument passed
            // to CombinePrefix tells these calls apart.
            AddAndroidAppFields(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, CombinePrefix(prefixParentTableName, "android"), true, false);
            // AddFacebookAppFields gets CombinePrefix(prefixParentTableName, "config") as its prefix. Its
            // app_id therefore belongs to the "config" group, not to a group named after the
            // platform.
            AddFacebookAppFields(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, CombinePrefix(prefixParentTableName, "config"), true, false);
            // The galvodor key matches a column name in AddNativeDeeplinkFields, but here it names
            // a group of three columns.
            AddGalvodorAppFields(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, CombinePrefix(prefixParentTableName, "galvodor"), true, false);
            // iPad group under the "ipad" key.
            AddIpadAppFields(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, CombinePrefix(prefixParentTableName, "ipad"), true, false);
            // iPhone group under the "iphone" key.
            AddIphoneAppFields(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, CombinePrefix(prefixParentTableName, "iphone"), true, false);
            // Web group under "web"; AddNativeDeeplinkFields has no column to match it.
            AddWebFields(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, CombinePrefix(prefixParentTableName, "web"), true, false);
            // The key is written with an underscore as windows_phone and is the last of the seven
            // platform groups.
            AddWindowsPhoneFields(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, CombinePrefix(prefixParentTableName, "windows_phone"), true, false);
        }
    }

    /// <summary>
    /// Eight overlay-text columns. position and float_with_margin are also declared by
    /// AddOverlayStyleFields, so only the prefix separates them if both groups sit under one
    /// parent.
    /// </summary>
    void AddOverlayTextFields(GlobalState gs, ExecutionOptions eo, SqlExecutionStep? sqlExecutionStep, DataContainerMetadata generatorInformation, string path, string alias, string componentAlias, string prefixParentTableName, bool isMandatory, bool ignoreWhenExist)
    {
        // Only relevant when text_type, declared below in this method, is custom; the one listed
        // value is free_shipping.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "custom_text_type", "string", true, prefixParentTableName, "Render custom text overlays on the image. This option only applies when text_type is custom: free_shipping.", isMandatory, null, null);

        // Applies only with the pill_with_text template from overlay_template.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "float_with_margin", "boolean", true, prefixParentTableName, "Render margin between overlay and edge. This option only applies with pill_with_text.", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "overlay_template", "string", true, prefixParentTableName, "Overlay creative template. This includes a background shape and text layout: pill_with_text, circle_with_text, triangle_with_text.", isMandatory, null, null);

        // Allowed positions depend on overlay_template: triangle_with_text takes two of the four
        // corners, while the other two templates take all four.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "position", "string", true, prefixParentTableName, "Position for overlay on an image. pill_with_text and circle_with_text templates allowed on all four positions. triangle_with_text only allowed on top_left and top_right: top_left, top_right, bottom_left, bottom_right.", isMandatory, null, null);

        // Lists ten fonts; AddOverlayStyleFields' font column lists eight of them and omits
        // open_sans_condensed_bold and dynads_hybrid_bold.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "text_font", "string", true, prefixParentTableName, "Font type for text strings. If you choose a text type which shows prices, and there are items with currencies other than dollar and euro in the product set, you should use dynads_hybrid_bold for your font. If you choose another font, we default to dynads_hybrid_bold for items with non-dollar, non-euro currencies: droid_serif_regular, lato_regular, nunito_sans_bold, open_sans_bold, open_sans_condensed_bold, pt_serif_bold, roboto_medium, roboto_condensed_regular, noto_sans_regular, dynads_hybrid_bold.", isMandatory, null, null);

        // A list of template tags stored as one string. For example, the tag {{product.price
        // round}} turns 334.56 into 335, per the description.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "text_template_tags", "string", true, prefixParentTableName, "A list of template tags used to create custom content for a particular text_type. For example, when text_type is price, format price by passing in [\"{{product.price round}}\"] in order to format 334.56 as 335. Some businesses have multiple pricing options and this field enables you to customize the pricing option that appears in an ad. For example, for hotels, two pricing options are [\"{{hotel.base_price}}\"] or [\"{{hotel.sale_price}}\"]. If you use text types with multiple fields, such as strikethrough and percentage_off, you should provide the higher price to be the first element in the array.", isMandatory, null, null);

        // Length limits per the description: price under pill_with_text allows 13 characters and
        // other templates 6. A 9-character price string such as $1,234.99 fits the pill template
        // but would not be shown with the others.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "text_type", "string", true, prefixParentTableName, "Content type for text string that overlays a dynamic item. We display the actual text strings from your catalog. For price text type with pill_with_text template, limited to 13 characters, including whole price string with currency symbols. Limited to 6 characters for price text type with other templates. Limited to 6 characters for strikethrough_price text type with all templates. We do not display text overlay for any item with a price string longer than these limits: price, strikethrough_price, percentage_off, custom, from_price.", isMandatory, null, null);

        // Theme values pack background and text colour into one name, while AddOverlayStyleFields
        // splits them into background_color and text_color.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "theme_color", "string", true, prefixParentTableName, "Theme colors to use in overlay. Includes background color and text color. Valid themes must contain two sets of color themes: one for white background with color text and another for color background and white text: background_e50900_text_ffffff, background_f78400_text_ffffff, background_00af4c_text_ffffff, background_0090ff_text_ffffff, background_755dde_text_ffffff, background_f23474_text_ffffff, background_595959_text_ffffff, background_000000_text_ffffff, background_ffffff_text_c91b00, background_ffffff_text_f78400, background_ffffff_text_009c2a, background_ffffff_text_007ad0, background_ffffff_text_755dde, background_ffffff_text_f23474, background_ffffff_text_646464, background_ffffff_text_000000.", isMandatory, null, null);
    }

    /// <summary>
    /// The column names match the platform keys android, galvodor, ipad and iphone that
    /// AddDeepLinkPlatforms uses as prefixes. Here, though, each one is a single string column
    /// holding a list, not a nested group. There is no web or windows_phone entry.
    /// </summary>
    void AddNativeDeeplinkFields(GlobalState gs, ExecutionOptions eo, SqlExecutionStep? sqlExecutionStep, DataContainerMetadata generatorInformation, string path, string alias, string componentAlias, string prefixParentTableName, bool isMandatory, bool ignoreWhenExist)
    {
        // One string column per platform, holding that platform's deeplink list.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "android", "string", true, prefixParentTableName, "List of native deeplinks to use on Android.", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "galvodor", "string", true, prefixParentTableName, "List of native deeplinks to use on galvoDor.", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "ipad", "string", true, prefixParentTableName, "List of native deeplinks to use on iPad.", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "iphone", "string", true, prefixParentTableName, "List of native deeplinks to use on iPhone.", isMandatory, null, null);
    }

    /// <summary>
    /// Eight overlay-style columns, a narrower form of the overlay-text group with separate colour
    /// columns and a render_with_icon flag.
    /// </summary>
    void AddOverlayStyleFields(GlobalState gs, ExecutionOptions eo, SqlExecutionStep? sqlExecutionStep, DataContainerMetadata generatorInformation, string path, string alias, string componentAlias, string prefixParentTableName, bool isMandatory, bool ignoreWhenExist)
    {
        // The background half of what theme_color combines in AddOverlayTextFields.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "background_color", "string", true, prefixParentTableName, "Background color to use in overlay: background_ffffff, background_e50900, background_f78400, background_00af4c, background_0090ff, background_755dde, background_f23474, background_595959, background_000000.", isMandatory, null, null);

        // Shares its name with the overlay-text column but has a broader description here, with no
        // tie to a template.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "float_with_margin", "boolean", true, prefixParentTableName, "Whether the overlay should have a margin.", isMandatory, null, null);

        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "font", "string", true, prefixParentTableName, "Font to be used for rendering text on overlay: droid_serif_regular, lato_regular, nunito_sans_bold, open_sans_bold, pt_serif_bold, roboto_medium, roboto_condensed_regular, noto_sans_regular.", isMandatory, null, null);

        // option picks the overlay kind, such as free_shipping, which also appears as
        // custom_text_type's value in the overlay-text group.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "option", "string", true, prefixParentTableName, "What type of overlay should be rendered: bank_transfer, boleto, discount_with_boleto, cash_on_delivery, home_delivery, free_shipping, inventory, pay_on_arrival, pay_at_hotel, fast_delivery.", isMandatory, null, null);

        // Same four corners as the overlay-text position, with no template restriction listed.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "position", "string", true, prefixParentTableName, "Position for overlay on an image: top_left, top_right, bottom_left, bottom_right.", isMandatory, null, null);

        // One of two boolean columns in this group, alongside float_with_margin.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "render_with_icon", "boolean", true, prefixParentTableName, "Whether an icon should be rendered on the overlay.", isMandatory, null, null);

        // Lists only pill_with_text, where the overlay-text group's overlay_template lists three
        // templates.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "template", "string", true, prefixParentTableName, "Overlay creative template: pill_with_text.", isMandatory, null, null);

        // The text half of theme_color. Its colours differ from background_color's list except for
        // ffffff and 000000.
        AddColumn(gs, eo, sqlExecutionStep, generatorInformation, path, alias, componentAlias, "text_color", "string", true, prefixParentTableName, "Text color to use in overlay: text_ffffff, text_c91b00, text_f78400, text_009c2a, text_007ad0, text_755dde, text_f23474, text_646464, text_000000.", isMandatory, null, null);
    }
}
