/*
 * Declares the columns that the Facebook provider exposes for ad sets and for several nested ad
 * objects: app links per platform, image overlays and native deeplinks. Every builder takes the
 * same context (global state, execution options, execution step, the metadata being filled, and
 * the catalog, schema and object names) and forwards it unchanged to AddColumn, along with a
 * column prefix and the nested flag from its caller. Builders for composite objects reach their
 * children by deriving a child prefix with GetColumn and calling the child builder with nested
 * true and expand false. Because of that, expansion only ever goes one level below the builder
 * that was asked to expand. Within each builder the field calls run in alphabetical order of field
 * name.
 */
using Draritix.Basics;
using Draritix.Data.Interfaces.Core;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Facebook;

/// <summary>
/// Database provider implementation for Facebook.
/// </summary>
public partial class FacebookProvider : ODataWithOAuthProvider
{
    /// <summary>
    /// Adds one column per ad set field under columnPrefix, forwarding the caller's nested flag to
    /// each of them. When expand is true it also adds the columns of the campaign, promoted object,
    /// source ad set and targeting sub-objects. Each sub-object gets its own prefix. The sub-object
    /// calls always pass expand false, which is what keeps the self-call through source_adset from
    /// recursing without end.
    /// </summary>
    private void AddAdSetColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalogName, string schemaName, string objectName, string columnPrefix, bool nested, bool expand)
  {
    // The id column is the only call in this file that uses the shorter AddColumn overload. It
    // receives no field name, no type string and not the flag that every other call passes as
    // true, only the prefix, the help text and nested. Changing it to the long form means choosing
    // those values explicitly.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, columnPrefix, "Ad set ID.", nested);
    // From here on every call has the same shape: field name, type string, the flag true, the
    // inherited prefix, the help text and the caller's nested flag. Adding a field means copying a
    // line and placing it in alphabetical order. Identifier fields such as account_id,
    // instagram_actor_id and rf_prediction_id use the decimal type rather than int32, so a new id
    // field should match them.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "account_id", "decimal", true, columnPrefix, "Ad Account ID.", nested);
    // adlabels is list-valued according to its help text, yet it is declared as a single string
    // column. This builder declares no child columns for it. Only the four properties in the
    // expand block below get columns of their own.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "adlabels", "string", true, columnPrefix, "List of ad Labels associated with this ad set.", nested);
    // adset_schedule is also list-valued but is declared as one string column, the same as
    // adlabels.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "adset_schedule", "string", true, columnPrefix, "List of ad set schedules, representing a delivery schedule for a single day.", nested);
    // The help text is a verbatim string, so any backslash in it would stay literal. It passes
    // through to AddColumn exactly as written.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "attribution_spec", "string", true, columnPrefix, @"List of conversion attribution spec used for attributing conversions for optimization. Supported window lengths differ by optimization goal and campaign objective. See Validation, Attribution Spec.", nested);
    // bid_amount and lifetime_imps are the only int32 columns in this builder. A value above
    // 2,147,483,647 does not fit that type, whereas the budget and spend fields use decimal.
    // Widening either column means changing this type string, not the help text.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "bid_amount", "int32", true, columnPrefix, @"Bid cap or target cost for this ad set. The bid cap used in a lowest cost bid strategy is defined as the maximum bid you want to pay for a result based on your optimization_goal. The target cost used in a target cost bid strategy lets Facebook bid on your behalf to meet your target on average and keep costs stable as you raise budget. This field is not returned if is_autobid is true. The bid amount's unit is cents for currencies like USD, EUR, and the basic unit for currencies like JPY, KRW. The bid amount for ads with IMPRESSION or REACH as billing_event is per 1,000 occurrences of that event, and the bid amount for ads with other billing_events is for each occurrence.", nested);
    // Map-valued fields such as bid_info are declared as string too. No key columns are declared
    // for the map's entries.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "bid_info", "string", true, columnPrefix, "Map of bid objective to bid value. This field is not available if is_autobid is true.", nested);
    // The strategy names listed in the help text are documentation only. The declaration passes
    // nothing but the type string "string", so the column itself carries no list of allowed
    // values.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "bid_strategy", "string", true, columnPrefix, @"Bid strategy for this ad set when you use AUCTION as your buying type: LOWEST_COST_WITHOUT_CAP: Designed to get the most results for your budget based on your ad set optimization_goal without limiting your bid amount.This is the best strategy if you care most about cost efficiency.However with this strategy it may be harder to get stable average costs as you spend.This strategy is also known as automatic bidding.Learn more in Ads Help Center, About bid strategies: Lowest cost. LOWEST_COST_WITH_BID_CAP: Designed to get the most results for your budget based on your ad set optimization_goal while limiting actual bid to your specified amount. With a bid cap you have more control over your cost per actual optimization event. However if you set a limit which is too low you may get less ads delivery. Get your bid cap with the field bid_amount. This strategy is also known as manual maximum-cost bidding. Learn more in Ads Help Center, About bid strategies: Lowest cost. TARGET_COST: Maintains a stable average cost while delivering towards your optimization_goal as you raise your budget. We recommend this strategy if you care most about maintaining stable average costs for your ads. However, note that this may be less cost-efficient than the lowest cost strategy. Get your target average cost in the bid_amount field. Target cost bid strategy is also known as manual average-cost bidding. Learn more in Ads Help Center, About bid strategies: Target cost. Note: If you enable campaign budget optimization, you should get bid_strategy at the parent campaign level.", nested);
    // The billing event names, like the bid strategy names, exist only in the help text. Any new
    // event name needs no change here beyond its description.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "billing_event", "string", true, columnPrefix, "The billing event for this ad set: APP_INSTALLS: Pay when people install your app. CLICKS: Pay when people click anywhere in the ad. IMPRESSIONS: Pay when the ads are shown to people. LINK_CLICKS: Pay when people click on the link of the ad. OFFER_CLAIMS: Pay when people claim the offer. PAGE_LIKES: Pay when people like your page. POST_ENGAGEMENT: Pay when people engage with your post. VIDEO_VIEWS: Pay when people watch your video ads for at least 10 seconds. THRUPLAY: Pay for ads that are played to completion, or played for at least 15 seconds.", nested);
    // budget_remaining, like the other money fields, uses decimal. That keeps fractional currency
    // amounts exact, where a binary floating type would round them.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "budget_remaining", "decimal", true, columnPrefix, "Remaining budget.", nested);
    // configured_status and status describe the same value according to their help texts, but they
    // are two separate columns. A change to one's type or description usually belongs in the other
    // as well.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "configured_status", "string", true, columnPrefix, @"The status set at the ad set level. It can be different from the effective status due to its parent campaign. Prefer using 'status' instead of this: ACTIVE, PAUSED, DELETED, ARCHIVED.", nested);
    // The four time fields of this builder (created_time, end_time, start_time and updated_time)
    // all use the datetime type.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "created_time", "datetime", true, columnPrefix, "Createwd time.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "creative_sequence", "string", true, columnPrefix, "List of order of the adgroup sequence to be shown to users.", nested);
    // The daily and lifetime groups mirror each other. Budget, minimum spend target and spend cap
    // each exist in both forms, and all six are decimal, so a type change in one group normally
    // goes with the same change in the other.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "daily_budget", "decimal", true, columnPrefix, "The daily budget of the set defined in your account currency.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "daily_min_spend_target", "decimal", true, columnPrefix, @"Daily minimum spend target of the ad set defined in your account currency. To use this field, daily budget must be specified in the Campaign. This target is not a guarantee but our best effort.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "daily_spend_cap", "decimal", true, columnPrefix, "Daily spend cap of the ad set defined in your account currency. To use this field, daily budget must be specified in the Campaign.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "destination_type", "string", true, columnPrefix, "Destination of ads in this Ad Set (e.g. Website, App, Messenger).", nested);
    // effective_status lists a wider set of values than status and configured_status, yet all
    // three are plain string columns. The difference is visible only in the help text.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "effective_status", "string", true, columnPrefix, "The effective status of the ad set, which can be either its own status or caused by its parent campaign: ACTIVE, PAUSED, DELETED, PENDING_REVIEW, DISAPPROVED, PREAPPROVED, PENDING_BILLING_INFO, CAMPAIGN_PAUSED, ARCHIVED, ADSET_PAUSED, WITH_ISSUES.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "end_time", "datetime", true, columnPrefix, "End time, in UTC UNIX timestamp.", nested);
    // frequency_control_specs is an array per its help text and is declared as one string column.
    // Nothing here limits it to one element.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "frequency_control_specs", "string", true, columnPrefix, "An array of frequency control specs for this ad set. As there is only one event type currently supported, this array has no more than one element. Writes to this field are only available in ad sets where REACH is the objective.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "instagram_actor_id", "decimal", true, columnPrefix, "Represents your Instagram account id, used for ads, including dynamic creative ads on Instagram.", nested);
    // is_dynamic_creative is one of three boolean columns in this builder. The other two are
    // recurring_budget_semantics and use_new_app_click.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "is_dynamic_creative", "boolean", true, columnPrefix, "Whether this ad set is a dynamic creative ad set. dynamic creative ad can be created only under ad set with this field set to be true.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "issues_info", "string", true, columnPrefix, "List of issues for this ad set that prevented it from deliverying.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "lifetime_budget", "decimal", true, columnPrefix, "The lifetime budget of the set defined in your account currency.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "lifetime_imps", "int32", true, columnPrefix, "Lifetime impressions. Available only for campaigns with buying_type=FIXED_CPM.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "lifetime_min_spend_target", "decimal", true, columnPrefix, @"Lifetime minimum spend target of the ad set defined in your account currency. To use this field, lifetime budget must be specified in the Campaign. This target is not a guarantee but our best effort.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "lifetime_spend_cap", "decimal", true, columnPrefix, "Lifetime spend cap of the ad set defined in your account currency. To use this field, lifetime budget must be specified in the Campaign.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "name", "string", true, columnPrefix, "Name of ad set.", nested);
    // Unlike most long descriptions here, this one is a regular string literal, not a verbatim
    // one. Each \n escape therefore becomes a real line break, and the help text carries one goal
    // per line. Rewriting it as a verbatim string would turn the escapes into the literal
    // characters backslash and n.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "optimization_goal", "string", true, columnPrefix, "Which optimization goal this ad set is using:\nNONE: Only available in read mode for campaigns created pre v2.4.\nAPP_INSTALLS: Optimize for people more likely to install your app.\nBRAND_AWARENESS: Optimize to reach the most number of users who are likely to spend at least a minimum amount of time on the image or video.\nAD_RECALL_LIFT: Optimize for people more likely to remember seeing your ads.\nCLICKS: Deprecated.Only available in read mode.\nENGAGED_USERS: Optimize for people more likely to take a particular action in your app.\nEVENT_RESPONSES: Optimize for people more likely to attend your event.\nIMPRESSIONS: Show the ads as many times as possible.\nLEAD_GENERATION: Optimize for people more likely to fill out a lead generation form.\nLINK_CLICKS: Optimize for people more likely to click in the link of the ad.\nOFFER_CLAIMS: Optimize for people more likely to claim the offer.\nOFFSITE_CONVERSIONS: Optimize for people more likely to make a conversion in the site\nPAGE_ENGAGEMENT: Optimize for people more likely to engage with your page.\nPAGE_LIKES: Optimize for people more likely to like your page.\nPOST_ENGAGEMENT: Optimize for people more likely to engage with your post.\nREACH: Optimize to reach the most unique users of each day or interval specified in frequency_control_specs.\nSOCIAL_IMPRESSIONS: Increase the number of impressions with social context. I.e. with the names of one or more of the user's friends attached to the ad who have already liked the page or installed the app.\nVIDEO_VIEWS: Optimize delivery of your ads to people who are more likely to watch videos for at least 10 seconds.\nVALUE: Optimize for maximum total purchase value within the specified attribution window.\nTHRUPLAY: Optimize delivery of your ads to people who are more likely to play your ad to completion, or play it for at least 15 seconds.\nREPLIES: REPLIES optimization will direct ads to people more likely to have a conversation with the business.\nDERIVED_EVENTS: Optimize for retention, which reaches people who are most likely to return to the app and open it again during a given time frame after installing. You can choose either two days, meaning the app is likely to be reopened between 24 and 48 hours after installation; or seven days, meaning the app is likely to be reopened between 144 and 168 hours after installation..", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "pacing_type", "string", true, columnPrefix, "List of pacing types, standard or using ad scheduling.", nested);
    // The sentence about the field being absent from responses is help text only. The column is
    // declared the same way as every other field.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "recommendations", "string", true, columnPrefix, "If there are recommendations for this ad set, this field includes them. Otherwise, will not be included in the response. (This field is not included in redownload mode.).", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "recurring_budget_semantics", "boolean", true, columnPrefix, @"If this field is true, your daily spend may be more than your daily budget while your weekly spend will not exceed 7 times your daily budget. More details explained in the Ad Set Budget document. If this is false, your amount spent daily will not exceed the daily budget. This field is not applicable for lifetime budgets..", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "rf_prediction_id", "decimal", true, columnPrefix, "Reach and frequency prediction ID.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "start_time", "datetime", true, columnPrefix, "Start time, in UTC UNIX timestamp.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "status", "string", true, columnPrefix, @"The status set at the ad set level. It can be different from the effective status due to its parent campaign. The field returns the same value as 'configured_status', and is the suggested one to use: ACTIVE, PAUSED, DELETED, ARCHIVED.", nested);
    // time_based_ad_rotation_id_blocks and time_based_ad_rotation_intervals are meant to be used
    // together, and alphabetical order keeps them adjacent. Both are declared as single string
    // columns even though they hold nested arrays such as [[1], [2, 3], [1, 4]].
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "time_based_ad_rotation_id_blocks", "string", true, columnPrefix, @"Specify ad creative that displays at custom date ranges in a campaign as an array. A list of Adgroup IDs. The list of ads to display for each time range in a given schedule. For example display first ad in Adgroup for first date range, second ad for second date range, and so on. You can display more than one ad per date range by providing more than one ad ID per array. For example set time_based_ad_rotation_id_blocks to [[1], [2, 3], [1, 4]]. On the first date range show ad 1, on the second date range show ad 2 and ad 3 and on the last date range show ad 1 and ad 4. Use with time_based_ad_rotation_intervals to specify date ranges..", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "time_based_ad_rotation_intervals", "string", true, columnPrefix, @"Date range when specific ad creative displays during a campaign. Provide date ranges in an array of UNIX timestamps where each timestamp represents the start time for each date range. For example a 3-day campaign from May 9 12am to May 11 11:59PM PST can have three date ranges, the first date range starts from May 9 12:00AM to May 9 11:59PM, second date range starts from May 10 12:00AM to May 10 11:59PM and last starts from May 11 12:00AM to May 11 11:59PM. The first timestamp should match the campaign start time. The last timestamp should be at least 1 hour before the campaign end time. You must provide at least two date ranges. All date ranges must cover the whole campaign length, so any date range cannot exceed campaign length. Use with time_based_ad_rotation_id_blocks to specify ad creative for each date range.", nested);
    // updated_time closes the datetime group. Like created_time, it has no extra description
    // beyond its name.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "updated_time", "datetime", true, columnPrefix, "Updated time.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "use_new_app_click", "boolean", true, columnPrefix, "If set, allows Mobile App Engagement ads to optimize for LINK_CLICKS.", nested);

    // Sub-object columns are added only after all of the ad set's own fields, so a nested group's
    // columns always follow its parent's. When expand is false, this block is skipped and the ad
    // set contributes only its flat fields.
    if (expand)
    {
      // GetColumn builds each child's prefix from this builder's prefix and the property name.
      // That prefix is what ties the child's columns to their property. The four children are
      // called in alphabetical order of property name.
      AddCampaignColumns(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, GetColumn(columnPrefix, "campaign"), true, false);
      AddPromotedObjectColumns(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, GetColumn(columnPrefix, "promoted_object"), true, false);
      // This is a call back into the same method for the source_adset property. Because expand is
      // false here, the inner call adds the flat ad set fields under the source_adset prefix and
      // then skips this block. The result is no source_adset inside source_adset, and the
      // recursion has depth one.
      AddAdSetColumns(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, GetColumn(columnPrefix, "source_adset"), true, false);
      // targeting is the last sub-object. Its builder, like the others, receives nested true and
      // expand false, so none of its own sub-objects are expanded from this path.
      AddTargetingColumns(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, GetColumn(columnPrefix, "targeting"), true, false);
    }
  }

  /// <summary>
  /// Declares the single app_id column of the app link config object. It keeps the full builder
  /// signature so that AddAppLinksColumns can call it in the same way as the platform builders.
  /// </summary>
  private void AddAppLinkConfigColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalogName, string schemaName, string objectName, string columnPrefix, bool nested, bool expand)
  {
    // app_id here is a string column, unlike the decimal id columns of the ad set builder.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "app_id", "string", true, columnPrefix, "The id of the Facebook App where the deep-link information is stored.", nested);
  }

  /// <summary>
  /// Declares the three Android app link columns: display name, package name and URL scheme. All
  /// three are strings.
  /// </summary>
  private void AddAndroidAppLinkColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalogName, string schemaName, string objectName, string columnPrefix, bool nested, bool expand)
  {
    // This help text names the Android app. The galvoDor, iPhone and iPad groups share their
    // column names but not this text.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "app_name", "string", true, columnPrefix, "The name of the Android app, e.g. Electronic Example Android.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "package", "string", true, columnPrefix, "A fully qualified package name for intent generation and store linking, e.g. com.electronic.", nested);
    // The {{...}} placeholder in the help text is plain text. The literal is verbatim and not
    // interpolated, so the braces are neither parsed nor escaped.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "url", "string", true, columnPrefix, @"A custom URL scheme for the Android App, e.g. example-android://electronic/id={{product.retailor_id | urlencode}}.", nested);
  }

  /// <summary>
  /// The galvoDor, iPhone and iPad groups declare the same three columns with the same types. Only the
  /// url help text names the device, so a change to one group usually belongs in all three.
  /// </summary>
  private void AddGalvodorAppLinkColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalogName, string schemaName, string objectName, string columnPrefix, bool nested, bool expand)
  {
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "app_name", "string", true, columnPrefix, "The name of the galvoDor app, suitable for display, e.g. Electronic Example galvoDor.", nested);
    // app_store_id is declared as a string even though its example value is numeric. The iPhone
    // and iPad builders declare it the same way.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "app_store_id", "string", true, columnPrefix, "The app ID for the App Store, e.g. 1234.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "url", "string", true, columnPrefix, @"A custom scheme for the galvoDor app, e.g. example-galvodor://electronic/id={{product.retailor_id | urlencode}}.", nested);
  }

  /// <summary>
  /// Called for the iphone property of app links. It declares the same three columns as the
  /// galvoDor group.
  /// </summary>
  private void AddIphoneAppLinkColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalogName, string schemaName, string objectName, string columnPrefix, bool nested, bool expand)
  {
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "app_name", "string", true, columnPrefix, "The name of the galvoDor app, suitable for display, e.g. Electronic Example galvoDor.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "app_store_id", "string", true, columnPrefix, "The app ID for the App Store, e.g. 1234.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "url", "string", true, columnPrefix, "A custom scheme for the iPhone app, e.g. example-galvodor://electronic/id={{product.retailor_id | urlencode}}.", nested);
  }

  /// <summary>
  /// Called for the ipad property of app links. It declares the same three columns as the galvoDor
  /// and iPhone groups.
  /// </summary>
  private void AddIpadAppLinkColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalogName, string schemaName, string objectName, string columnPrefix, bool nested, bool expand)
  {
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "app_name", "string", true, columnPrefix, "The name of the galvoDor app, suitable for display, e.g. Electronic Example galvoDor.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "app_store_id", "string", true, columnPrefix, "The app ID for the App Store, e.g. 1234.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "url", "string", true, columnPrefix, "A custom scheme for the iPad app, e.g. example-galvodor://electronic/id={{product.retailor_id | urlencode}}.", nested);
  }

  /// <summary>
  /// The web app link has no app name or store id. It declares only a fallback switch and a URL.
  /// </summary>
  private void AddWebAppLinkColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalogName, string schemaName, string objectName, string columnPrefix, bool nested, bool expand)
  {
    // The default of true stated in the help text is documentation only. The declaration passes
    // just the boolean type, not a default value.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "should_fallback", "boolean", true, columnPrefix, @"Indicates if the web url should be used as a fallback, defaults to true. If it is set to false, the content is meant to be viewed only on a native app..", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "url", "string", true, columnPrefix, @"The web url, e.g. http://www.expedia.com/?search={{hotel.name | urlencode}}.", nested);
  }

  /// <summary>
  /// The Windows Phone link has its own app_id, given as a GUID string in the help text. Its
  /// app_name and url columns match the other platforms.
  /// </summary>
  private void AddWindowsPhoneAppLinkColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalogName, string schemaName, string objectName, string columnPrefix, bool nested, bool expand)
  {
    // The GUID in the help text is an example value. The column type is string, so no GUID format
    // is enforced by this declaration.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "app_id", "string", true, columnPrefix, "The app ID, as a GUID, for app store, e.g. ee728e01-7727-4168-9c8f-85c7eef40112.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "app_name", "string", true, columnPrefix, "The name of the app, suitable for display, e.g. Electronic Example Windows.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "url", "string", true, columnPrefix, @"A custom scheme for the Windows Phone App, e.g. example-windows://electronic/id={{product.retailor_id | urlencode}}.", nested);
  }

  /// <summary>
  /// Declares no app links columns of its own. When expand is true, it adds one prefixed group per
  /// platform plus the config object. Every child is called with nested true whatever this method
  /// received, and with expand false. A call with expand false adds nothing at all.
  /// </summary>
  private void AddAppLinksColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalogName, string schemaName, string objectName, string columnPrefix, bool nested, bool expand)
  {
    // The whole body sits inside this check. That is why a caller that does not expand app links
    // gets no columns for them, not even flat ones.
    if (expand)
    {
      // Sub-objects are added in alphabetical order of property name, so config falls between
      // android and galvodor. Each group gets nested true and expand false, and none of them expands
      // further.
      AddAndroidAppLinkColumns(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, GetColumn(columnPrefix, "android"), true, false);
      AddAppLinkConfigColumns(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, GetColumn(columnPrefix, "config"), true, false);
      AddGalvodorAppLinkColumns(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, GetColumn(columnPrefix, "galvodor"), true, false);
      AddIpadAppLinkColumns(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, GetColumn(columnPrefix, "ipad"), true, false);
      AddIphoneAppLinkColumns(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, GetColumn(columnPrefix, "iphone"), true, false);
      // The web group is the only child with a boolean column. Its prefix is built from the
      // property name "web".
      AddWebAppLinkColumns(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, GetColumn(columnPrefix, "web"), true, false);
      // The property name windows_phone contains an underscore, and GetColumn receives it exactly
      // as written.
      AddWindowsPhoneAppLinkColumns(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, GetColumn(columnPrefix, "windows_phone"), true, false);
    }
  }

  /// <summary>
  /// Declares the eight image overlay columns as flat string and boolean fields with no
  /// sub-objects. The allowed template, position, font, text type and theme names appear only in
  /// the help texts.
  /// </summary>
  private void AddImageOverlayColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalogName, string schemaName, string objectName, string columnPrefix, bool nested, bool expand)
  {
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "custom_text_type", "string", true, columnPrefix, "Render custom text overlays on the image. This option only applies when text_type is custom: free_shipping.", nested);
    // float_with_margin is the only boolean in the overlay group. The rule that it applies only
    // with pill_with_text lives in the help text, not in the declaration.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "float_with_margin", "boolean", true, columnPrefix, "Render margin between overlay and edge. This option only applies with pill_with_text.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "overlay_template", "string", true, columnPrefix, "Overlay creative template. This includes a background shape and text layout: pill_with_text, circle_with_text, triangle_with_text.", nested);
    // The rule that triangle_with_text is allowed only at the top corners is documentation. The
    // column is a plain string.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "position", "string", true, columnPrefix, "Position for overlay on an image. pill_with_text and circle_with_text templates allowed on all four positions. triangle_with_text only allowed on top_left and top_right: top_left, top_right, bottom_left, bottom_right.", nested);
    // The font names and the fallback to dynads_hybrid_bold are help text only. Nothing in this
    // declaration chooses a font.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "text_font", "string", true, columnPrefix, "Font type for text strings. If you choose a text type which shows prices, and there are items with currencies other than dollar and euro in the product set, you should use dynads_hybrid_bold for your font. If you choose another font, we default to dynads_hybrid_bold for items with non-dollar, non-euro currencies: droid_serif_regular, lato_regular, nunito_sans_bold, open_sans_bold, open_sans_condensed_bold, pt_serif_bold, roboto_medium, roboto_condensed_regular, noto_sans_regular, dynads_hybrid_bold.", nested);
    // Inside this verbatim string each doubled quote becomes one quote character. The text
    // [""{{product.price round}}""] is therefore stored as ["{{product.price round}}"]. Changing
    // this literal to a regular string would require \" escapes instead.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "text_template_tags", "string", true, columnPrefix, @"A list of template tags used to create custom content for a particular text_type. For example, when text_type is price, format price by passing in [""{{product.price round}}""] in order to format 334.56 as 335. Some businesses have multiple pricing options and this field enables you to customize the pricing option that appears in an ad. For example, for hotels, two pricing options are [""{{hotel.base_price}}""] or [""{{hotel.sale_price}}""]. If you use text types with multiple fields, such as strikethrough and percentage_off, you should provide the higher price to be the first element in the array.", nested);
    // The character limits in the help text (13 for price with pill_with_text, 6 otherwise) are
    // documentation and are not checked by this declaration.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "text_type", "string", true, columnPrefix, @"Content type for text string that overlays a dynamic item. We display the actual text strings from your catalog. For price text type with pill_with_text template, limited to 13 characters, including whole price string with currency symbols. Limited to 6 characters for price text type with other templates. Limited to 6 characters for strikethrough_price text type with all templates. We do not display text overlay for any item with a price string longer than these limits: price, strikethrough_price, percentage_off, custom, from_price.", nested);
    // Each theme name packs a background and a text colour as six hexadecimal digits each. All of
    // them are one string column.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "theme_color", "string", true, columnPrefix, "Theme colors to use in overlay. Includes background color and text color. Valid themes must contain two sets of color themes: one for white background with color text and another for color background and white text: background_e50900_text_ffffff, background_f78400_text_ffffff, background_00af4c_text_ffffff, background_0090ff_text_ffffff, background_755dde_text_ffffff, background_f23474_text_ffffff, background_595959_text_ffffff, background_000000_text_ffffff, background_ffffff_text_c91b00, background_ffffff_text_f78400, background_ffffff_text_009c2a, background_ffffff_text_007ad0, background_ffffff_text_755dde, background_ffffff_text_f23474, background_ffffff_text_646464, background_ffffff_text_000000.", nested);
  }

  /// <summary>
  /// Declares one list column per platform, named after the platform itself under the prefix.
  /// Unlike app links, platforms here are columns, not sub-objects. This builder has no web or
  /// windows_phone entry.
  /// </summary>
  private void AddNativeDeeplinksColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalogName, string schemaName, string objectName, string columnPrefix, bool nested, bool expand)
  {
    // Each deeplink list is declared as a single string column. This builder adds no per-entry
    // columns.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "android", "string", true, columnPrefix, "List of native deeplinks to use on Android.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "galvodor", "string", true, columnPrefix, "List of native deeplinks to use on galvoDor.", nested);
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "ipad", "string", true, columnPrefix, "List of native deeplinks to use on iPad.", nested);
    // iphone comes after ipad in alphabetical order, the same order the app links builder uses for
    // its ipad and iphone groups.
    AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, objectName, "iphone", "string", true, columnPrefix, "List of native deeplinks to use on iPhone.", nested);
  }
}
