/*
 * Builds column metadata for several Facebook data containers: insights metrics, lookalike specs,
 * status pairs, audience data sources, custom audiences, video processing and privacy settings.
 * Every method takes the same context objects, a column prefix, an isQueryable flag and an
 * addGroupingFields flag, and registers its columns through ColPlusAdd, one call per column in a
 * fixed order. Most calls pass the column name, a declared type as text, the literal true, the
 * prefix, a description and isQueryable. AddInsightsFields2 and AddCustomAudienceFields can go on
 * to call other methods of the class for nested groups, each with a prefix built by ColPlus from
 * their own prefix and a group name. Every such nested call passes true for isQueryable and false
 * for addGroupingFields, so nesting never goes deeper than one level. No state is kept between
 * calls beyond the objects passed in.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Facebook;

public partial class FacebookProvider: JsonProviderFromHttpWithOAuthBase
{
    /// <summary>
    /// Adds the reporting metric columns of one insights container under columnPrefix, passing
    /// isQueryable through unchanged. Metrics described as "List of ..." are declared as string, so
    /// each list is held as a single text value. The columns follow alphabetical order by name.
    /// </summary>
    private void AddInsightsFields2(GlobalState        gs,
                                    ExecutionOptions   eo,
                                    SqlExecutionStep   sqlExecutionStep,
                                    DataContainerMetadata dataContainerMetadata,
                                    string            containerNameInProvider,
                                    string            containerPath,
                                    string            documentation,
                                    string            columnPrefix,
                                    bool              isQueryable,
                                    bool              addGroupingFields)

    {
        // Every ColPlusAdd call in this method has the same shape: the seven context arguments,
        // then the column name, the declared type as text, the literal true, columnPrefix, the
        // description and the isQueryable value this method received. Only the name, the type and
        // the description change from call to call. To add a metric, copy one call, change those
        // three values and insert it where its name falls in the alphabetical order.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "account_currency",
                          "string",
                          true,
                          columnPrefix,
                          "Currency that is used by your ad account.",
                          isQueryable);

        // account_id is declared string, so values in this column compare as text rather than as
        // numbers. Under text ordering, for example, "10" sorts before "9". Keep that in mind when
        // sorting or range-filtering on it, because the ID columns declared decimal further down
        // do not behave this way.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "account_id",
                          "string",
                          true,
                          columnPrefix,
                          "The ID number of your ad account, which groups your advertising activity. Your ad account includes your campaigns, ads and billing.",
                          isQueryable);

        // account_name ends with the same explanatory sentence about campaigns, ads and billing as
        // account_id. If that wording changes, it has to be edited in both calls, because each
        // description is a separate literal and nothing shares the text between them.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "account_name",
                          "string",
                          true,
                          columnPrefix,
                          "The name of your ad account, which groups your advertising activity. Your ad account includes your campaigns, ads and billing.",
                          isQueryable);

        // action_values and actions are lists, so they are declared string even though the entries
        // are numeric.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "action_values",
                          "string",
                          true,
                          columnPrefix,
                          "List of total values of all conversions attributed to your ads.",
                          isQueryable);

        // actions is the count counterpart of action_values: one lists money values of
        // conversions, the other lists numbers of actions. Each list arrives as one text value per
        // row. Splitting it into per-action entries is left to whoever reads the column, since
        // nothing in this method breaks it apart.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "actions",
                          "string",
                          true,
                          columnPrefix,
                          "List of total numbers of actions people took that are attributed to your ads. Actions may include engagement, clicks or conversions.",
                          isQueryable);

        // ad_id is declared decimal, while account_id above is declared string, so the two kinds
        // of ID do not share a column type. adset_id and campaign_id follow ad_id.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "ad_id",
                          "decimal",
                          true,
                          columnPrefix,
                          "The unique ID of the ad you're viewing in reporting.",
                          isQueryable);

        // ad_name pairs with ad_id in the pattern repeated for ad sets and campaigns: the ID is
        // declared decimal and the name string. A new reporting level would need the same choice
        // if its ID column is to compare and sort like the existing three.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "ad_name",
                          "string",
                          true,
                          columnPrefix,
                          "The name of the ad you're viewing in reporting.",
                          isQueryable);

        // adset_id follows ad_name rather than ad_id because the calls are in plain character
        // order, and '_' sorts before 's'. So "ad_id", "ad_name", "adset_id" is the correct
        // sequence. Inserting new ad-level columns means comparing full names character by
        // character, not by the words they contain.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "adset_id",
                          "decimal",
                          true,
                          columnPrefix,
                          "The unique ID of the ad set you're viewing in reporting. An ad set is a group of ads that share the same budget, schedule, delivery optimization and targeting.",
                          isQueryable);

        // adset_name repeats the ad set definition also found in the adset_id description. The two
        // literals are separate, so a wording change to one does not reach the other.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "adset_name",
                          "string",
                          true,
                          columnPrefix,
                          "The name of the ad set you're viewing in reporting. An ad set is a group of ads that share the same budget, schedule, delivery optimization and targeting.",
                          isQueryable);

        // buying_type is described as visible only at the campaign level, so rows at the ad set or
        // ad level may carry no value.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "buying_type",
                          "string",
                          true,
                          columnPrefix,
                          "The method by which you pay for and target ads in your campaigns: through dynamic auction bidding, fixed-price bidding, or reach and frequency buying. This field is currently only visible at the campaign level.",
                          isQueryable);

        // campaign_id lands after buying_type only because of name order, even though buying_type
        // is described as a campaign-level field. Related campaign columns are therefore spread
        // across the list rather than grouped together.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "campaign_id",
                          "decimal",
                          true,
                          columnPrefix,
                          "The unique ID number of the ad campaign you're viewing in reporting. Your campaign contains ad sets and ads.",
                          isQueryable);

        // campaign_name completes the id and name pair for campaigns. Like account_name, ad_name
        // and adset_name, it is declared string and carries the level's explanatory sentence
        // inside its description literal.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "campaign_name",
                          "string",
                          true,
                          columnPrefix,
                          "The name of the ad campaign you're viewing in reporting. Your campaign contains ad sets and ads.",
                          isQueryable);

        // The two canvas_ columns describe Instant Experience views: this one holds a share of the
        // experience seen, and the next holds a time in seconds. Both are declared decimal, so
        // fractional averages come through instead of being truncated.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "canvas_avg_view_percent",
                          "decimal",
                          true,
                          columnPrefix,
                          "The average percentage of the Instant Experience that people saw. An Instant Experience is a screen that opens after someone interacts with your ad on a mobile device. It may include a series of interactive or multimedia components, including video, images product catalog and more.",
                          isQueryable);

        // canvas_avg_view_time is an average in seconds. For example, two viewers at 5 and 6
        // seconds average (5 + 6) / 2 = 5.5. The decimal type keeps that value, where an integer
        // type would lose the half second.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "canvas_avg_view_time",
                          "decimal",
                          true,
                          columnPrefix,
                          "The average total time, in seconds, that people spent viewing an Instant Experience. An Instant Experience is a screen that opens after someone interacts with your ad on a mobile device. It may include a series of interactive or multimedia components, including video, images product catalog and more.",
                          isQueryable);

        // clicks is a whole-number count but is declared decimal, like impressions and the
        // single-value cost columns. All the single-value numeric metrics in this method therefore
        // share one type. As described, cpc divides spend by this count, and ctr relates it to
        // impressions.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "clicks",
                          "decimal",
                          true,
                          columnPrefix,
                          "The number of clicks on your ads.",
                          isQueryable);

        // The type of each cost_per_ column follows the shape of its value, not its unit. Columns
        // whose descriptions begin with "List of", such as this one, are declared string.
        // Single-value ones, such as cost_per_inline_link_click, are declared decimal. Check the
        // description before picking a type for a new cost column.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "cost_per_10_sec_video_view",
                          "string",
                          true,
                          columnPrefix,
                          "List of average costs for each 10-second video view.",
                          isQueryable);

        // cost_per_action_type is the cost side of the actions list above, with one average per
        // action type. For example, a spend of 20 with 4 actions of one type gives 20 / 4 = 5 for
        // that type. The whole list is still held as one string value.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "cost_per_action_type",
                          "string",
                          true,
                          columnPrefix,
                          "List of average costs of a relevant action.",
                          isQueryable);

        // This column is available only for the Brand awareness, Post engagement and Video views
        // objectives, as are estimated_ad_recall_rate and estimated_ad_recallers.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "cost_per_estimated_ad_recallers",
                          "decimal",
                          true,
                          columnPrefix,
                          "The average cost for each estimated ad recall lift. This metric is only available for assets in the Brand awareness, Post engagement and Video views Objectives. This metric is estimated and in development.",
                          isQueryable);

        // cost_per_inline_link_click is a single value, so it is declared decimal. For example,
        // 12.00 spent over 48 inline link clicks gives 0.25. Because inline link clicks use the
        // fixed 1-day-click window described further down, this cost inherits that window.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "cost_per_inline_link_click",
                          "decimal",
                          true,
                          columnPrefix,
                          "The average cost of each inline link click.",
                          isQueryable);

        // cost_per_inline_post_engagement is a single decimal value. For example, 30.00 spent over
        // 200 inline post engagements gives 0.15. Its basis is the inline_post_engagement column
        // below, which uses the same fixed 1-day-click window as inline link clicks.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "cost_per_inline_post_engagement",
                          "decimal",
                          true,
                          columnPrefix,
                          "The average cost of each inline post engagement.",
                          isQueryable);

        // cost_per_outbound_click is a list held as one string, matching the outbound_clicks list
        // further down. By contrast, cost_per_inline_link_click above is a single decimal, so the
        // two kinds of click cost cannot be handled with the same numeric code.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "cost_per_outbound_click",
                          "string",
                          true,
                          columnPrefix,
                          "List of average costs for each outbound click.",
                          isQueryable);

        // cost_per_thruplay is the cost side of video_thruplay_watched_actions below. Both are
        // lists declared string, so any per-entry arithmetic between them needs parsing first.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "cost_per_thruplay",
                          "string",
                          true,
                          columnPrefix,
                          "List of average costs for each ThruPlay. This metric is in development.",
                          isQueryable);

        // Unique costs divide by people rather than by actions. For example, 20 spent on 10
        // actions taken by 4 people gives 2 per action in cost_per_action_type, but 20 / 4 = 5 per
        // person here. Both columns are lists declared string.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "cost_per_unique_action_type",
                          "string",
                          true,
                          columnPrefix,
                          "List of average costs of each unique action. This metric is estimated.",
                          isQueryable);

        // cost_per_unique_click divides spend by people who clicked rather than by clicks. For
        // example, 12.00 spent on 60 clicks from 40 people gives 0.20 in cpc but 12.00 / 40 = 0.30
        // here. It is a single value, so it is declared decimal.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "cost_per_unique_click",
                          "decimal",
                          true,
                          columnPrefix,
                          "The average cost for each unique click (all). This metric is estimated.",
                          isQueryable);

        // cost_per_unique_inline_link_click is the per-person counterpart of
        // cost_per_inline_link_click and is declared decimal like it. Its basis is
        // unique_inline_link_clicks further down.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "cost_per_unique_inline_link_click",
                          "decimal",
                          true,
                          columnPrefix,
                          "The average cost of each unique inline link click. This metric is estimated.",
                          isQueryable);

        // cost_per_unique_outbound_click is a list declared string. Its neighbour
        // cost_per_unique_click is a single decimal, so columns with near-identical names can
        // differ in type here. Always check the declared type string rather than inferring it from
        // the name.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "cost_per_unique_outbound_click",
                          "string",
                          true,
                          columnPrefix,
                          "List of average costs for each unique outbound click. This metric is estimated.",
                          isQueryable);

        // cpc is cost per click. For example, 12.50 spent over 50 clicks gives 0.25.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "cpc",
                          "decimal",
                          true,
                          columnPrefix,
                          "The average cost for each click (all).",
                          isQueryable);

        // cpm is scaled to 1,000 impressions. For example, 12.50 spent over 5,000 impressions
        // gives 12.50 / 5 = 2.50.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "cpm",
                          "decimal",
                          true,
                          columnPrefix,
                          "The average cost for 1,000 impressions.",
                          isQueryable);

        // cpp is scaled to 1,000 people reached rather than to impressions. For example, 12.50
        // spent reaching 2,500 people gives 12.50 / 2.5 = 5.00.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "cpp",
                          "decimal",
                          true,
                          columnPrefix,
                          "The average cost to reach 1,000 people. This metric is estimated.",
                          isQueryable);

        // ctr is a percentage, not a fraction. For example, 30 clicks over 1,500 impressions gives
        // 2, meaning 2 %.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "ctr",
                          "decimal",
                          true,
                          columnPrefix,
                          "The percentage of times people saw your ad and performed a click (all).",
                          isQueryable);

        // date_start and date_stop are declared as string, not as a date type.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "date_start",
                          "string",
                          true,
                          columnPrefix,
                          "The start date for your data. This is controlled by the date range you've selected for your reporting view.",
                          isQueryable);

        // date_stop closes the range opened by date_start. Both bounds are text, so any date
        // arithmetic or range comparison on them needs a conversion first, and sorting them orders
        // by characters rather than by calendar.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "date_stop",
                          "string",
                          true,
                          columnPrefix,
                          "The end date for your data. This is controlled by the date range you've selected for your reporting view.",
                          isQueryable);

        // estimated_ad_recall_rate is a decimal rate. It shares the objective restriction noted at
        // cost_per_estimated_ad_recallers, and like the other estimated metrics its value may be
        // missing for rows outside the listed objectives.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "estimated_ad_recall_rate",
                          "decimal",
                          true,
                          columnPrefix,
                          "The rate at which an estimated number of additional people, when asked, would remember seeing your ads within 2 days. This metric is only available for assets in the Brand awareness, Post engagement and Video views Objectives. This metric is estimated and in development.",
                          isQueryable);

        // estimated_ad_recallers is the count behind cost_per_estimated_ad_recallers. For example,
        // 50.00 spent for 1,000 estimated recallers gives 50.00 / 1,000 = 0.05 per recaller. It is
        // declared decimal like the other single-value counts.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "estimated_ad_recallers",
                          "decimal",
                          true,
                          columnPrefix,
                          "An estimate of the number of additional people who may remember seeing your ads, if asked, within 2 days. This metric is only available for assets in the Brand awareness, Post engagement and Video views Objectives. This metric is estimated and in development.",
                          isQueryable);

        // frequency relates impressions to people reached. For example, 3,000 impressions seen by
        // 1,000 people average 3.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "frequency",
                          "decimal",
                          true,
                          columnPrefix,
                          "The average number of times each person saw your ad. This metric is estimated.",
                          isQueryable);

        // impressions is the view count that cpm, ctr and frequency are described against. It is
        // declared decimal, unlike reach below, which is declared string.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "impressions",
                          "decimal",
                          true,
                          columnPrefix,
                          "The number of times your ads were on screen.",
                          isQueryable);

        // inline_link_click_ctr is a percentage like ctr. For example, 15 inline link clicks over
        // 1,000 impressions gives 1.5, meaning 1.5 %, not 0.015. It is a single value, so it is
        // declared decimal.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "inline_link_click_ctr",
                          "decimal",
                          true,
                          columnPrefix,
                          "The percentage of time people saw your ads and performed an inline link click.",
                          isQueryable);

        // Inline link clicks use a fixed 1-day-click attribution window, so their counts need not
        // match metrics attributed over other windows.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "inline_link_clicks",
                          "decimal",
                          true,
                          columnPrefix,
                          "The number of clicks on links to select destinations or experiences, on or off Facebook-owned properties. Inline link clicks use a fixed 1-day-click attribution window.",
                          isQueryable);

        // inline_post_engagement uses the same fixed 1-day-click window as inline_link_clicks. Its
        // count therefore need not match engagement totals attributed over other windows, such as
        // entries in the actions list.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "inline_post_engagement",
                          "decimal",
                          true,
                          columnPrefix,
                          "The total number of actions that people take involving your ads. Inline post engagements use a fixed 1-day-click attribution window.",
                          isQueryable);

        // ROAS divides a purchase value by spend. For example, 300 of purchase value on 100 of
        // spend gives 3. Here the values come as a list, so the column is declared string and
        // holds the whole list in one text value.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "mobile_app_purchase_roas",
                          "string",
                          true,
                          columnPrefix,
                          "List of total returns on ad spend (ROAS) from mobile app purchases. This is based on the value that you assigned when you set up the app event.",
                          isQueryable);

        // objective holds the campaign objective as text. Several columns in this method, such as
        // the estimated ad recall metrics, are described as available only for certain objectives,
        // so this column tells which of them can be expected to carry values.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "objective",
                          "string",
                          true,
                          columnPrefix,
                          "The objective you selected for your campaign. Your objective reflects the goal you want to achieve with your advertising.",
                          isQueryable);

        // outbound_clicks is a list declared string, while clicks above is a single decimal.
        // Totals over outbound clicks therefore need the list parsed before they can be added up.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "outbound_clicks",
                          "string",
                          true,
                          columnPrefix,
                          "List of number of clicks on links that take people off Facebook-owned properties.",
                          isQueryable);

        // outbound_clicks_ctr is a list of percentages declared string, unlike ctr and
        // inline_link_click_ctr, which are single decimals. Two rate columns with similar names
        // can differ in type here.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "outbound_clicks_ctr",
                          "string",
                          true,
                          columnPrefix,
                          "List of percentage of times people saw your ad and performed an outbound click.",
                          isQueryable);

        // place_page_name is filled only when the Business Locations breakdown is used as well.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "place_page_name",
                          "string",
                          true,
                          columnPrefix,
                          "The name of the place page involved in impression or click. Has to be used together with Business Locations breakdown.",
                          isQueryable);

        // reach is declared string, while impressions and frequency are declared decimal.
        // Combining reach with those columns therefore needs a conversion. It counts people rather
        // than views, which is the distinction that frequency and the unique_ metrics rest on.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "reach",
                          "string",
                          true,
                          columnPrefix,
                          "The number of people who saw your ads at least once. Reach is different from impressions, which may include multiple views of your ads by the same people. This metric is estimated.",
                          isQueryable);

        // spend is the amount that cpc, cpm and cpp are described as dividing. It is a single
        // decimal value and is documented as estimated, so derived costs computed from it are
        // estimates too.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "spend",
                          "decimal",
                          true,
                          columnPrefix,
                          "The estimated total amount of money you've spent on your campaign, ad set or ad during its schedule. This metric is estimated.",
                          isQueryable);

        // unique_actions is the per-person counterpart of actions, one list per row declared
        // string. The description text contains a doubled space after "List of", and it is passed
        // as written.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "unique_actions",
                          "string",
                          true,
                          columnPrefix,
                          "List of  number of people who took an action that was attributed to your ads. This metric is estimated.",
                          isQueryable);

        // unique_clicks counts people who clicked, so it is at most clicks for the same row. For
        // example, one person clicking three times adds 3 to clicks but 1 here.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "unique_clicks",
                          "decimal",
                          true,
                          columnPrefix,
                          "The number of people who performed a click (all). This metric is estimated.",
                          isQueryable);

        // unique_ctr is a percentage of people. For example, 40 people clicking out of 2,000 who
        // saw the ad gives 2, meaning 2 %. It is declared decimal like ctr.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "unique_ctr",
                          "decimal",
                          true,
                          columnPrefix,
                          "The percentage of people who saw your ad and performed a unique click (all). This metric is estimated.",
                          isQueryable);

        // unique_inline_link_click_ctr is described with the same fixed 1-day-click window as the
        // other inline metrics. It is a percentage of times seen rather than a fraction, and is
        // declared decimal.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "unique_inline_link_click_ctr",
                          "decimal",
                          true,
                          columnPrefix,
                          "The percentage of times people saw your ad and performed a link click. Inline click-through rate uses a fixed 1-day-click attribution window. This metric is estimated.",
                          isQueryable);

        // unique_inline_link_clicks counts people rather than clicks, so it is the basis of
        // cost_per_unique_inline_link_click above. It is declared decimal.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "unique_inline_link_clicks",
                          "decimal",
                          true,
                          columnPrefix,
                          "The number of people who performed an inline link click. This metric is estimated.",
                          isQueryable);

        // unique_link_clicks_ctr comes after the unique_inline_ columns because of character order
        // ("i" before "l"). It is a single decimal percentage of people.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "unique_link_clicks_ctr",
                          "decimal",
                          true,
                          columnPrefix,
                          "The percentage of people who saw your ad and performed a link click. This metric is estimated.",
                          isQueryable);

        // unique_outbound_clicks is a list declared string, unlike unique_clicks and
        // unique_inline_link_clicks, which are single decimals.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "unique_outbound_clicks",
                          "string",
                          true,
                          columnPrefix,
                          "List of number of people who performed an outbound click. This metric is estimated.",
                          isQueryable);

        // unique_outbound_clicks_ctr is the last unique_ column. Like outbound_clicks_ctr, it is a
        // list of percentages held in one string.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "unique_outbound_clicks_ctr",
                          "string",
                          true,
                          columnPrefix,
                          "List of percentage of people who saw your ad and performed an outbound click. This metric is estimated.",
                          isQueryable);

        // A view counts at 10 seconds, or at nearly the full length for videos shorter than 10
        // seconds. Replays within one impression are excluded.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "video_10_sec_watched_actions",
                          "string",
                          true,
                          columnPrefix,
                          "List of number of times your video played for at least 10 seconds, or for nearly its total length if it's shorter than 10 seconds. For each impression of a video, we'll count video views separately and exclude any time spent replaying the video.",
                          isQueryable);

        // The 30-second count follows the same rule as the 10-second one with a longer threshold.
        // For example, a 20-second video counts once it has played for nearly its full length,
        // even though 30 seconds are never reached.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "video_30_sec_watched_actions",
                          "string",
                          true,
                          columnPrefix,
                          "List of number of times your video played for at least 30 seconds, or for nearly its total length if it's shorter than 30 seconds. For each impression of a video, we'll count video views separately and exclude any time spent replaying the video.",
                          isQueryable);

        // video_avg_percent_watched_actions is a list declared string. Each entry is an average
        // share of the video, not a count, unlike the percentage-watched counts further down.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "video_avg_percent_watched_actions",
                          "string",
                          true,
                          columnPrefix,
                          "List of average percentage of your video that people played.",
                          isQueryable);

        // This average includes replay time within a single impression, unlike the 10- and
        // 30-second counts and video_play_actions, which exclude replays.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "video_avg_time_watched_actions",
                          "string",
                          true,
                          columnPrefix,
                          "List of average time a video was played, including any time spent replaying the video for a single impression.",
                          isQueryable);

        // The percentage-watched counts include plays that skipped ahead to that point, so a p100
        // count does not imply the whole video was played.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "video_p100_watched_actions",
                          "string",
                          true,
                          columnPrefix,
                          "List of number of times your video was played at 100% of its length, including plays that skipped to this point.",
                          isQueryable);

        // The video_p columns are in character order, so p100 comes before p25, p50, p75 and p95,
        // because "1" sorts before "2". Keep that order when adding a threshold: a p10 column
        // would go right after p100.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "video_p25_watched_actions",
                          "string",
                          true,
                          columnPrefix,
                          "List of number of times your video was played at 25% of its length, including plays that skipped to this point.",
                          isQueryable);

        // video_p50_watched_actions counts plays reaching half the length, with skips included as
        // described at p100. For that reason this count need not be at most the p25 count.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "video_p50_watched_actions",
                          "string",
                          true,
                          columnPrefix,
                          "List of number of times your video was played at 50% of its length, including plays that skipped to this point.",
                          isQueryable);

        // video_p75_watched_actions has the same list shape and string type as the other
        // percentage-watched columns. Only the threshold in its name and description differs.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "video_p75_watched_actions",
                          "string",
                          true,
                          columnPrefix,
                          "List of number of times your video was played at 75% of its length, including plays that skipped to this point.",
                          isQueryable);

        // video_p95_watched_actions ends the percentage series. It is placed after p75 by
        // character order, which here also matches the numeric order.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "video_p95_watched_actions",
                          "string",
                          true,
                          columnPrefix,
                          "List of number of times your video was played at 95% of its length, including plays that skipped to this point.",
                          isQueryable);

        // video_play_actions counts starts once per impression and excludes replays, like the 10-
        // and 30-second counts. It is the broadest of the video counts, since every other video
        // threshold needs at least a start.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "video_play_actions",
                          "string",
                          true,
                          columnPrefix,
                          "List of number of times your video starts to play. This is counted for each impression of a video, and excludes replays. This metric is in development.",
                          isQueryable);

        // A ThruPlay counts at completion or at 15 seconds, whichever the play reaches.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "video_thruplay_watched_actions",
                          "string",
                          true,
                          columnPrefix,
                          "List of number of times your video was played to completion, or for at least 15 seconds. Learn more. This metric is in development.",
                          isQueryable);

        // website_ctr is a list of percentages declared string, while ctr is a single decimal.
        // Despite the similar names, code written for ctr cannot be reused on this column as it
        // is.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "website_ctr",
                          "string",
                          true,
                          columnPrefix,
                          "List of percentage of times people saw your ad and performed a link click.",
                          isQueryable);

        // website_purchase_roas works like mobile_app_purchase_roas but uses website purchases.
        // For example, 500 of recorded value on 250 of spend gives 2. The list is held as one
        // string.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "website_purchase_roas",
                          "string",
                          true,
                          columnPrefix,
                          "List of total return on ad spend (ROAS) from website purchases. This is based on the value of all conversions recorded by the Facebook pixel on your website and attributed to your ads.",
                          isQueryable);

        // The relevance_score group is added only when grouping is requested, and it receives
        // false for grouping, so it adds no further groups of its own.
        if (addGroupingFields)
        {
            // The relevance_score group is added after all metric columns, so its columns follow
            // them in the container. It always receives true for isQueryable, whatever this method
            // was given, and its prefix is built from columnPrefix with ColPlus.
            AddQualityScoreColumns(gs,
                                   eo,
                                   sqlExecutionStep,
                                   dataContainerMetadata,
                                   containerNameInProvider,
                                   containerPath,
                                   documentation,
                                   ColPlus(columnPrefix, "relevance_score"),
                                   true,
                                   false);
        }
    }

    /// <summary>
    /// Adds the lookalike spec columns under columnPrefix. AddCustomAudienceFields calls it with a
    /// lookalike_spec prefix and false for grouping.
    /// </summary>
    private void AddLookalikeSpecFields(GlobalState        gs,
                                        ExecutionOptions   eo,
                                        SqlExecutionStep   sqlExecutionStep,
                                        DataContainerMetadata dataContainerMetadata,
                                        string            containerNameInProvider,
                                        string            containerPath,
                                        string            documentation,
                                        string            columnPrefix,
                                        bool              isQueryable,
                                        bool              addGroupingFields)

    {
        // country holds one two-letter code. target_countries holds a list of codes in a single
        // string column.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "country",
                          "string",
                          true,
                          columnPrefix,
                          "Two letter country code. The country to find the lookalikes in.",
                          isQueryable);

        // is_financial_service is the only boolean in the lookalike group. Together with
        // is_value_based in the custom audience root, it is one of the two boolean columns in this
        // code.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "is_financial_service",
                          "boolean",
                          true,
                          columnPrefix,
                          "Is this lookalike used in financial service.",
                          isQueryable);

        // origin is a list of custom audience IDs held as one string. The description requires an
        // origin audience of at least 100 people.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "origin",
                          "string",
                          true,
                          columnPrefix,
                          "List of IDs of origin Custom Audience. The origin audience you create must have a minimum size of 100.",
                          isQueryable);

        // origin_event_name, together with the two origin_event_source columns after it, describes
        // the origin of a value based lookalike. These columns pair with is_value_based on the
        // origin custom audience.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "origin_event_name",
                          "string",
                          true,
                          columnPrefix,
                          "The name of the origin event for value based LAL.",
                          isQueryable);

        // For a product catalog based lookalike, this holds the catalog's name.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "origin_event_source_name",
                          "string",
                          true,
                          columnPrefix,
                          "The name of the origin event source. For example, for a product catalog based lookalike, this field will be the product catalog's name.",
                          isQueryable);

        // origin_event_source_type completes the origin columns. All three are plain strings, so
        // nothing here limits them to particular event source types.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "origin_event_source_type",
                          "string",
                          true,
                          columnPrefix,
                          "The type of the origin event sources for value based LAL.",
                          isQueryable);

        // product_set_name exists only for product catalog based lookalikes, so other lookalikes
        // carry no value here.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "product_set_name",
                          "string",
                          true,
                          columnPrefix,
                          "The name of the product set that is used to create the lookalike. This field only exists for a product catalog based lookalike.",
                          isQueryable);

        // ratio is a double in the range 0.01 to 0.20 and is read as a share of the original
        // audience in the selected country. For example, 0.05 selects the top 5 %, and the default
        // 0.01 selects the top 1 %.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "ratio",
                          "double",
                          true,
                          columnPrefix,
                          "Range 0.01-0.20. Indicates the top x% of original audience in the selected country. The default value is 0.01 which is 1%.",
                          isQueryable);

        // starting_ratio is declared string, unlike ratio, which is double.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "starting_ratio",
                          "string",
                          true,
                          columnPrefix,
                          "Used for tiered lookalikes.",
                          isQueryable);

        // target_countries is the multi-country form of country above, with a list of two-letter
        // codes held in one string. A row can therefore carry one code in country and several in
        // this column.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "target_countries",
                          "string",
                          true,
                          columnPrefix,
                          "List of two letter country codes. The countries to find the lookalikes in.",
                          isQueryable);

        // Each entry here is the name of the matching code in target_countries.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "target_country_names",
                          "string",
                          true,
                          columnPrefix,
                          "Country names of corresponding two letter country code for each country used to find the lookalikes in.",
                          isQueryable);

        // type holds similarity or reach. This is a lookalike type, unrelated to the reach metric
        // column added by AddInsightsFields2, and the two live in different containers.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "type",
                          "string",
                          true,
                          columnPrefix,
                          "Type of the lookalike audience: similarity or reach.",
                          isQueryable);
    }

    /// <summary>
    /// Adds a code and a description column under columnPrefix. AddCustomAudienceFields uses this
    /// one list for two groups, so any column added here shows up under both the delivery_status
    /// and operation_status prefixes.
    /// </summary>
    private void AddStatusFields(GlobalState        gs,
                                 ExecutionOptions   eo,
                                 SqlExecutionStep   sqlExecutionStep,
                                 DataContainerMetadata dataContainerMetadata,
                                 string            containerNameInProvider,
                                 string            containerPath,
                                 string            documentation,
                                 string            columnPrefix,
                                 bool              isQueryable,
                                 bool              addGroupingFields)

    {
        // Both status columns are strings, including code. Codes that look numeric therefore
        // compare and sort as text, so "10" sorts before "9".
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "code",
                          "string",
                          true,
                          columnPrefix,
                          "Status code.",
                          isQueryable);

        // description is also a column name in the custom audience root and in the privacy group.
        // Each copy sits under the prefix given to its own method call, which keeps them separate.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "description",
                          "string",
                          true,
                          columnPrefix,
                          "Status description.",
                          isQueryable);
    }

    /// <summary>
    /// Adds the data source columns under columnPrefix; AddCustomAudienceFields uses a data_source
    /// prefix. The allowed values of sub_type and type appear only in the description text. The
    /// columns are plain strings, so nothing here restricts them to those values.
    /// </summary>
    private void AddAudienceTypeFields(GlobalState        gs,
                                       ExecutionOptions   eo,
                                       SqlExecutionStep   sqlExecutionStep,
                                       DataContainerMetadata dataContainerMetadata,
                                       string            containerNameInProvider,
                                       string            containerPath,
                                       string            documentation,
                                       string            columnPrefix,
                                       bool              isQueryable,
                                       bool              addGroupingFields)

    {
        // creation_params is a free-form string describing the creation source. Unlike sub_type
        // and type, its description gives no set of allowed values.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "creation_params",
                          "string",
                          true,
                          columnPrefix,
                          "Additional information on creation source.",
                          isQueryable);

        // sub_type lists many allowed values in its description only. The column is a plain
        // string, so new subtypes from the service pass through unchanged, and no code here has to
        // be updated for them.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "sub_type",
                          "string",
                          true,
                          columnPrefix,
                          "Custom Audience subtype: ANYTHING, NOTHING, HASHES, USER_IDS, HASHES_OR_USER_IDS, MOBILE_ADVERTISER_IDS, EXTERNAL_IDS, MULTI_HASHES, TOKENS, EXTERNAL_IDS_MIX, HOUSEHOLD_EXPANSION, WEB_PIXEL_HITS, MOBILE_APP_EVENTS, MOBILE_APP_COMBINATION_EVENTS, VIDEO_EVENTS, WEB_PIXEL_COMBINATION_EVENTS, PLATFORM, MULTI_DATA_EVENTS, IG_BUSINESS_EVENTS, STORE_VISIT_EVENTS, INSTANT_ARTICLE_EVENTS, FB_EVENT_SIGNALS, ENGAGEMENT_EVENT_USERS, CUSTOM_AUDIENCE_USERS, PAGE_FANS, CONVERSION_PIXEL_HITS, APP_USERS, S_EXPR, DYNAMIC_RULE, CAMPAIGN_CONVERSIONS, WEB_PIXEL_HITS_CUSTOM_AUDIENCE_USERS, MOBILE_APP_CUSTOM_AUDIENCE_USERS, COMBINATION_CUSTOM_AUDIENCE_USERS, VIDEO_EVENT_USERS, FB_PIXEL_HITS, IG_PROMOTED_POST, PLACE_VISITS, OFFLINE_EVENT_USERS, EXPANDED_AUDIENCE, SEED_LIST, PARTNER_CATEGORY_USERS, PAGE_SMART_AUDIENCE, MULTICOUNTRY_COMBINATION, PLATFORM_USERS, MULTI_EVENT_SOURCE, SMART_AUDIENCE, LOOKALIKE_PLATFORM, MAIL_CHIMP_EMAIL_HASHES, CONSTANT_CONTACTS_EMAIL_HASHES, COPY_PASTE_EMAIL_HASHES, CONTACT_IMPORTER, DATA_FILE.",
                          isQueryable);

        // type lists eight values in its description. Like sub_type, it is a plain string and is
        // distinct from the lookalike_spec type column through its prefix.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "type",
                          "string",
                          true,
                          columnPrefix,
                          "Custom Audience type: UNKNOWN, FILE_IMPORTED, EVENT_BASED, SEED_BASED, THIRD_PARTY_IMPORTED, COPY_PASTE, CONTACT_IMPORTER, HOUSEHOLD_AUDIENCE.",
                          isQueryable);
    }

    /// <summary>
    /// Adds the root columns of a custom audience under columnPrefix. When addGroupingFields is
    /// true, it then adds five nested groups, each under ColPlus(columnPrefix, group name).
    /// </summary>
    private void AddCustomAudienceFields(GlobalState        gs,
                                         ExecutionOptions   eo,
                                         SqlExecutionStep   sqlExecutionStep,
                                         DataContainerMetadata dataContainerMetadata,
                                         string            containerNameInProvider,
                                         string            containerPath,
                                         string            documentation,
                                         string            columnPrefix,
                                         bool              isQueryable,
                                         bool              addGroupingFields)

    {
        // This overload passes columnPrefix where the other calls pass a column name, and it gives
        // no type string, no literal true and no separate prefix. The ID column therefore takes
        // its type from that overload, and it is registered before every other column of the
        // container.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          columnPrefix,
                          "Custom audience ID.",
                          isQueryable);
        // account_id here is declared string, as in AddInsightsFields2. IDs of the ad account
        // therefore compare as text in both containers and can be joined without a type
        // conversion.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "account_id",
                          "string",
                          true,
                          columnPrefix,
                          "Ad account ID.",
                          isQueryable);

        // customer_file_source is a plain string. Its description names no allowed values, so
        // whatever the service sends is stored as text.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "customer_file_source",
                          "string",
                          true,
                          columnPrefix,
                          "Source of customer information in the uploaded file.",
                          isQueryable);

        // The root description column shares its name with the description column of each status
        // group. The status groups get their own prefixes through ColPlus, which is what keeps the
        // names apart.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "description",
                          "string",
                          true,
                          columnPrefix,
                          "Custom audience description.",
                          isQueryable);

        // approximate_count is int32, so it cannot hold more than 2,147,483,647.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "approximate_count",
                          "int32",
                          true,
                          columnPrefix,
                          "Approximate number of people in this audience.",
                          isQueryable);

        // is_value_based marks an audience that can seed a value based lookalike. Such lookalikes
        // carry their origin details in the origin_event_ columns of the lookalike_spec group.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "is_value_based",
                          "boolean",
                          true,
                          columnPrefix,
                          "Whether the audience is used to seed value based lookalike.",
                          isQueryable);

        // lookalike_audience_ids points from this audience to lookalikes made from it, while
        // origin in the lookalike_spec group points the other way. Both hold their ID lists as one
        // string.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "lookalike_audience_ids",
                          "string",
                          true,
                          columnPrefix,
                          "List of IDs of the lookalike audiences generated from this audience.",
                          isQueryable);

        // name is the audience name. It does not collide with any column added by the nested
        // groups, since those groups use their own prefixes.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "name",
                          "string",
                          true,
                          columnPrefix,
                          "Custom audience name.",
                          isQueryable);

        // opt_out_link holds a URL as text. Nothing here checks its format, so it is stored as
        // received.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "opt_out_link",
                          "string",
                          true,
                          columnPrefix,
                          "Your opt-out URL so people can choose not to be targeted.",
                          isQueryable);

        // pixel_id is declared decimal, while account_id in this container is declared string.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "pixel_id",
                          "decimal",
                          true,
                          columnPrefix,
                          "ID of the pixel which is collecting events for this Website Custom audience.",
                          isQueryable);

        // retention_days ranges from 1 to 180. When it is not specified the audience keeps people
        // forever, so an unspecified value does not mean zero days.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "retention_days",
                          "int32",
                          true,
                          columnPrefix,
                          "Number of days to keep the user in this cluster. You can use any value between 1 and 180 days. Defaults to forever if not specified.",
                          isQueryable);

        // rule holds the audience rule text as one string. Its structure is not broken into
        // columns, so filtering on parts of a rule means working with text.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "rule",
                          "string",
                          true,
                          columnPrefix,
                          "Audience rules to be applied on the referrer URL.",
                          isQueryable);

        // rule_aggregation qualifies rule above. For example, a count aggregation would be applied
        // on top of the rule's matches, as the description suggests. It is a plain string.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "rule_aggregation",
                          "string",
                          true,
                          columnPrefix,
                          "Aggregation on top of the rule, examples of aggregations include: count, sum etc.",
                          isQueryable);

        // This subtype column and the sub_type column of the data_source group are separate
        // columns. The second one sits under the data_source prefix.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "subtype",
                          "string",
                          true,
                          columnPrefix,
                          "Type of custom audience, derived from original data source. Note: Subtypes IG_BUSINESS, FB_EVENT, EXPERIMENTAL and MULTI_DATA can only be created through Ads Manager, Audience Manager, and not through the API.",
                          isQueryable);

        // time_content_updated is supported only for Customer List Custom Audiences, so other
        // audiences may have no value here.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "time_content_updated",
                          "int32",
                          true,
                          columnPrefix,
                          "Last update of people in this custom audience, this field is only supported for Customer List Custom Audiences.",
                          isQueryable);

        // time_updated is declared int32, like time_content_updated and approximate_count. It
        // shares the same upper limit of 2,147,483,647.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "time_updated",
                          "int32",
                          true,
                          columnPrefix,
                          "Last time this audience metadata was updated.",
                          isQueryable);

        // Nested groups are added only when the caller asks for them, and every nested call below
        // passes false for addGroupingFields. Nesting therefore stops one level below this
        // container.
        if (addGroupingFields)
        {
            // The data_source group reuses AddAudienceTypeFields; its type and sub_type columns
            // sit under this prefix.
            AddAudienceTypeFields(gs,
                                  eo,
                                  sqlExecutionStep,
                                  dataContainerMetadata,
                                  containerNameInProvider,
                                  containerPath,
                                  documentation,
                                  ColPlus(columnPrefix, "data_source"),
                                  true,
                                  false);

            // AddStatusFields is called twice, for delivery_status and operation_status. Both
            // calls add columns named code and description. The prefix built by ColPlus is the
            // only thing that differs between them, so the two prefixes must stay distinct or the
            // same names are added twice.
            AddStatusFields(gs,
                            eo,
                            sqlExecutionStep,
                            dataContainerMetadata,
                            containerNameInProvider,
                            containerPath,
                            documentation,
                            ColPlus(columnPrefix, "delivery_status"),
                            true,
                            false);

            // The external_event_source group comes from AddPixelColumns and gets its own prefix,
            // like the other groups.
            AddPixelColumns(gs,
                            eo,
                            sqlExecutionStep,
                            dataContainerMetadata,
                            containerNameInProvider,
                            containerPath,
                            documentation,
                            ColPlus(columnPrefix, "external_event_source"),
                            true,
                            false);

            // The lookalike_spec group; its type column stays distinct from the data_source type
            // column through the prefix.
            AddLookalikeSpecFields(gs,
                                   eo,
                                   sqlExecutionStep,
                                   dataContainerMetadata,
                                   containerNameInProvider,
                                   containerPath,
                                   documentation,
                                   ColPlus(columnPrefix, "lookalike_spec"),
                                   true,
                                   false);

            // This is the second use of the status group. Its prefix must stay different from the
            // delivery_status one above, because the column names inside the group are identical.
            AddStatusFields(gs,
                            eo,
                            sqlExecutionStep,
                            dataContainerMetadata,
                            containerNameInProvider,
                            containerPath,
                            documentation,
                            ColPlus(columnPrefix, "operation_status"),
                            true,
                            false);
        }
    }

    /// <summary>
    /// Adds the video processing columns under columnPrefix.
    /// </summary>
    private void AddVideoStatusFields(GlobalState        gs,
                                      ExecutionOptions   eo,
                                      SqlExecutionStep   sqlExecutionStep,
                                      DataContainerMetadata dataContainerMetadata,
                                      string            containerNameInProvider,
                                      string            containerPath,
                                      string            documentation,
                                      string            columnPrefix,
                                      bool              isQueryable,
                                      bool              addGroupingFields)

    {
        // Progress is a whole-number percent from 0 to 100. For example, halfway is 50, not 0.5.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "processing_progress",
                          "int32",
                          true,
                          columnPrefix,
                          "Video processing progress in percent [int 0 to 100].",
                          isQueryable);

        // video_status is one of ready, processing or error. Only ready means uploading, encoding
        // and thumbnail extraction are all done.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "video_status",
                          "string",
                          true,
                          columnPrefix,
                          "Status of a video, either 'ready' (uploaded, encoded, thumbnails extracted), 'processing' (not ready yet) or 'error' (processing failed).",
                          isQueryable);
    }

    /// <summary>
    /// Adds the privacy setting columns under columnPrefix, all declared string.
    /// </summary>
    private void AddPrivacyFields(GlobalState        gs,
                                  ExecutionOptions   eo,
                                  SqlExecutionStep   sqlExecutionStep,
                                  DataContainerMetadata dataContainerMetadata,
                                  string            containerNameInProvider,
                                  string            containerPath,
                                  string            documentation,
                                  string            columnPrefix,
                                  bool              isQueryable,
                                  bool              addGroupingFields)

    {
        // allow and deny hold comma-separated lists of user or friend list IDs in one string each,
        // not one row per ID.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "allow",
                          "string",
                          true,
                          columnPrefix,
                          "The IDs of the specific users or friend lists that can see the object (as a comma-separated string).",
                          isQueryable);

        // deny mirrors allow: one comma-separated string of IDs. For example, "1,2,3" stays a
        // single value of five characters, and the separator is not checked.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "deny",
                          "string",
                          true,
                          columnPrefix,
                          "The IDs of the specific users or friend lists that cannot see the object (as a comma-separate string).",
                          isQueryable);

        // The privacy description can contain names of users, networks and friend lists for custom
        // settings. That text is exposed as a plain string column under this prefix.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "description",
                          "string",
                          true,
                          columnPrefix,
                          "A description of the privacy settings. For custom settings, it can contain names of users, networks and friend lists.",
                          isQueryable);

        // friends is set only when the value column is CUSTOM, so expect it empty for other
        // privacy values.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "friends",
                          "string",
                          true,
                          columnPrefix,
                          "Which category of users can see the object. This field is only set when the 'value' field is CUSTOM.",
                          isQueryable);

        // networks holds either a network ID or 1, which stands for all of the user's networks.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "networks",
                          "string",
                          true,
                          columnPrefix,
                          "The ID of the network that can see the object, or 1 for all of the user's networks.",
                          isQueryable);

        // value decides whether friends is filled; see above.
        ColPlusAdd(gs,
                          eo,
                          sqlExecutionStep,
                          dataContainerMetadata,
                          containerNameInProvider,
                          containerPath,
                          documentation,
                          "value",
                          "string",
                          true,
                          columnPrefix,
                          "The privacy value for the object.",
                          isQueryable);
    }
}
