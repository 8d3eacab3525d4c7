/*
 * Builds the column metadata for five ad-related record shapes of the Facebook OData provider: ad
 * images, page sets, activity log entries, a campaign-like delivery estimate and governed
 * targeting objects. Each private method takes the same ten parameters and makes a fixed run of
 * AddColumn calls, one per field, with a field name, a type name, the literal true and a
 * description. The caller's state, options, execution step, metadata, SPACE, table name, column
 * name, BUSINESS_ID and collection flag pass through unchanged. Only Advertisingpagesets and
 * DeliveryEstimate read navigational. The first adds one navigation column, and the second calls
 * itself once with navigational false, so nesting stops after a single level.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Facebook;

/// <summary>
///  Ads API OData data container provider.
/// </summary>
public partial class FacebookProvider
    : ODataWithOAuthProvider
{
    /// <summary>
    /// Registers sixteen columns describing an ad image. Every call forwards the caller's context
    /// unchanged; only the field name, type name and description differ from one call to the next.
    /// Unlike Advertisingpagesets and DeliveryEstimate, this method adds no navigation column
    /// whatever navigational holds, so the column set is the same for every call.
    /// </summary>
    private void Advertisingimages(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata dataContainerMetadata,
        string SPACE,
        string table_name,
        string column_name,
        string BUSINESS_ID,
        bool collection,
        bool navigational)
    {
        // The image id is typed "string", while Advertisingpagesets types its own id as "decimal".
        // Each builder holds its own literal, so changing the type here does not affect any other
        // record shape.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "id",
            "string",
            true,
            BUSINESS_ID,
            "Account ID.",
            collection
        );
        // Every call in this method passes the literal true in the same position and forwards
        // collection as given. All sixteen image columns therefore share those two settings, and a
        // caller cannot vary them per field.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "account_id",
            "string",
            true,
            BUSINESS_ID,
            "Account ID.",
            collection
        );
        // created_time and updated_time are the only "datetime" columns for images. Across the
        // whole file, the type names used are exactly string, decimal, int32, datetime and
        // boolean.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "created_time",
            "datetime",
            true,
            BUSINESS_ID,
            "Time the image was created.",
            collection
        );
        // Although the description calls creatives a list of creative IDs, it is registered as a
        // single "string" column. location_types and adlabels are handled the same way, and no
        // element type is recorded for any of them.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "creatives",
            "string",
            true,
            BUSINESS_ID,
            "List of ad creative IDs that this ad image is being used in. Not applicable for creatives using object_story_spec and a URL in the picture field..",
            collection
        );
        // The description calls hash the value that uniquely identifies the image, yet nothing in
        // the call marks it differently from id or any other column. Both go through the same
        // AddColumn arguments apart from name and description.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "hash",
            "string",
            true,
            BUSINESS_ID,
            "The hash which uniquely identifies the image.",
            collection
        );
        // height, width, original_height and original_width are the four "int32" columns here. The
        // original_* pair describes the image as first uploaded; the plain pair carries no such
        // qualifier.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "height",
            "int32",
            true,
            BUSINESS_ID,
            "The height of the image.",
            collection
        );
        // This is the only "boolean" column among the image fields. Its description simply
        // restates the field name.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "is_associated_creatives_in_adgroups",
            "boolean",
            true,
            BUSINESS_ID,
            "Is associated creatives in adgroups.",
            collection
        );
        // The description says name holds the image's filename, not a display title. The column is
        // a plain string like the others.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "name",
            "string",
            true,
            BUSINESS_ID,
            "The filename of the image.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "original_height",
            "int32",
            true,
            BUSINESS_ID,
            "The height of the image that was originally uploaded.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "original_width",
            "int32",
            true,
            BUSINESS_ID,
            "The width of the image that was originally uploaded.",
            collection
        );
        // permalink_url is described as the permanent address for story creatives. That contrasts
        // with url and url_128 further down, which the descriptions call temporary.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "permalink_url",
            "string",
            true,
            BUSINESS_ID,
            "A permanent URL of the image to use in story creatives.",
            collection
        );
        // The allowed values ACTIVE and DELETED appear only inside the description text. The
        // column itself is registered as an unrestricted "string".
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "status",
            "string",
            true,
            BUSINESS_ID,
            "Status of the image: ACTIVE, DELETED.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "updated_time",
            "datetime",
            true,
            BUSINESS_ID,
            "Time the image was updated.",
            collection
        );
        // The usage warning lives only in the description string, so whatever displays column
        // descriptions is the only place a user would see it.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "url",
            "string",
            true,
            BUSINESS_ID,
            "A temporary URL which the image can be retrieved at. NOTE: do not use this URL in ad creative creation.",
            collection
        );
        // url_128 is described as a copy resized to fit a 128x128 box. It is still a plain string
        // column with no size information stored separately.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "url_128",
            "string",
            true,
            BUSINESS_ID,
            "A temporary URL pointing to a version of the image resized to fit within a 128x128 pixel box.",
            collection
        );
        // width is the last of the sixteen image columns. Adding another image field means another
        // AddColumn call with the same first seven arguments, then name, type, true, BUSINESS_ID,
        // description and collection.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "width",
            "int32",
            true,
            BUSINESS_ID,
            "The width of the image.",
            collection
        );
    }

    /// <summary>
    /// Registers five columns for a page set, then optionally one navigation column. With
    /// navigational false it makes exactly five AddColumn calls; with navigational true it makes
    /// five AddColumn calls plus one AddNavigationsColumn call.
    /// </summary>
    private void Advertisingpagesets(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata dataContainerMetadata,
        string SPACE,
        string table_name,
        string column_name,
        string BUSINESS_ID,
        bool collection,
        bool navigational)
    {
        // The page set id is typed "decimal", unlike the "string" id of Advertisingimages.
        // account_id just below stays "string" even here.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "id",
            "decimal",
            true,
            BUSINESS_ID,
            "ID of the Page set.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "account_id",
            "string",
            true,
            BUSINESS_ID,
            "ID of the payments ad account associated with the Page set.",
            collection
        );
        // The example values 'recent' and 'home' appear only in the description. The column is a
        // single string, in the same way creatives and adlabels are stored.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "location_types",
            "string",
            true,
            BUSINESS_ID,
            "List of types of user location the page set targets (e.g., 'recent', 'home').",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "name",
            "string",
            true,
            BUSINESS_ID,
            "Name of the Page set.",
            collection
        );
        // pages_count is the only numeric count in this builder and uses "int32", matching the
        // image dimension columns.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "pages_count",
            "int32",
            true,
            BUSINESS_ID,
            "The number of pages that are contained in the Page set.",
            collection
        );

        // The parent_page navigation column is added only on the navigational path. The five plain
        // columns above are registered either way, so navigational controls only this extra link.
        if (navigational)
        {
            // The navigation identifier comes from GetNavigationColumnName with BUSINESS_ID and
            // the literal "parent_page". The last two arguments are the literals true and false
            // rather than this method's collection and navigational values, so the navigation
            // column's flags do not follow the caller's.
            AddNavigationsColumn(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, SPACE, table_name, column_name, GetNavigationColumnName(BUSINESS_ID, "parent_page"), true, false);
        }
    }

    /// <summary>
    /// Registers twelve columns for an activity log entry, in a fixed order. Actor, application and
    /// object each get an id/name pair, followed by time, event type, extra data and a translated
    /// event type. navigational is not consulted, so no navigation column is ever added.
    /// </summary>
    private void Ataglog(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata dataContainerMetadata,
        string SPACE,
        string table_name,
        string column_name,
        string BUSINESS_ID,
        bool collection,
        bool navigational)
    {
        // The id half of each actor, application and object pair is "decimal" and the name half is
        // "string". A new pair added here would follow the same split.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "actor_id",
            "decimal",
            true,
            BUSINESS_ID,
            "Actor ID.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "actor_name",
            "string",
            true,
            BUSINESS_ID,
            "Actor name.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "application_id",
            "decimal",
            true,
            BUSINESS_ID,
            "Application ID.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "application_name",
            "string",
            true,
            BUSINESS_ID,
            "Application name.",
            collection
        );
        // Two time-related columns exist. date_time_in_timezone is kept as a "string" in the
        // account timezone, while event_time just below uses the "datetime" type.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "date_time_in_timezone",
            "string",
            true,
            BUSINESS_ID,
            "Date/time string in account timezone.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "event_time",
            "datetime",
            true,
            BUSINESS_ID,
            "Timestamp.",
            collection
        );
        // The long description is built with + from string literals only, so C# folds it into one
        // constant at compile time and no concatenation runs when columns are added. Category
        // headings are separated by blank lines. Some event names, such as update_ad_set_budget
        // and update_ad_set_run_status, are listed under more than one category. The text ends
        // with a lone "." after the final blank line.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "event_type",
            "string",
            true,
            BUSINESS_ID,
            "Event types by category:\n" +
            "ACCOUNT\n" +
            "ad_review_approved: Ad approved\n" +
            "ad_review_declined: Ad not approved\n" +
            "ad_account_set_business_information: Account business information updated\n" +
            "ad_account_update_status: Account status updated\n" +
            "ad_account_add_user_to_role: Person added to account\n" +
            "ad_account_remove_user_from_role: Person removed from account\n\n" +

            "AD\n" +
            "ad_review_approved: Ad approved\n" +
            "ad_review_declined: Ad not approved\n" +
            "add_images: Image added to the library\n" +
            "create_ad: Ad created\n" +
            "edit_images: Image edited in library\n" +
            "update_ad_creative: Ad updated\n" +
            "update_ad_friendly_name: Ad name updated\n" +
            "update_ad_run_status: Ad status updated\n" +
            "update_ad_run_status_to_be_set_after_review: Updated status of ad after it finishes Ad Review\n\n" +

            "AD_SET\n" +
            "create_ad_set: Ad set created\n" +
            "update_ad_set_bidding: Ad set bidding updated\n" +
            "update_ad_set_bid_strategy: Ad set bid strategy updated\n" +
            "update_ad_set_bid_adjustments: Ad set bid adjustments updated\n" +
            "update_ad_set_budget: Ad set budget updated\n" +
            "update_ad_set_duration: Ad set schedule updated\n" +
            "update_ad_set_name: Ad set name updated\n" +
            "update_ad_set_run_status: Ad set status updated\n" +
            "update_ad_set_target_spec: Ad set targeting updated\n\n" +

            "AUDIENCE\n" +
            "create_audience: Custom audience created\n" +
            "update_audience: Custom audience updated\n" +
            "delete_audience: Custom audience deleted\n" +
            "share_audience: Custom audience shared\n" +
            "receive_audience: Custom audience received\n" +
            "unshare_audience: Custom audience unshared\n" +
            "remove_shared_audience: Shared custom audience removed\n" +
            "update_adgroup_stop_delivery: Shared audience ad stopped\n\n" +

            "BID\n" +
            "update_ad_bid_info: Bid updated\n" +
            "update_ad_bid_type: Bidding type updated\n" +
            "update_ad_set_bidding: Ad set bidding updated\n" +
            "update_ad_set_bid_strategy: Ad set bid strategy updated\n" +
            "update_ad_set_bid_adjustments: Ad set bid adjustments updated\n\n" +

            "BUDGET\n" +
            "ad_account_billing_charge: Account billed\n" +
            "ad_account_billing_chargeback: Bank refund\n" +
            "ad_account_billing_chargeback_reversal: Paid (Bank refund cancelled)\n" +
            "ad_account_billing_decline: Account payment method declined\n" +
            "ad_account_billing_refund: Account refunded\n" +
            "ad_account_remove_spend_limit: Spending limit removed\n" +
            "ad_account_reset_spend_limit: Spending limit reset\n" +
            "ad_account_update_spend_limit: Spending limit updated\n" +
            "add_funding_source: Payment method added\n" +
            "billing_event: Billing Event\n" +
            "funding_event_initiated: Funding Event Initiated\n" +
            "funding_event_successful: Money added to balance\n" +
            "remove_funding_source: Payment method removed\n" +
            "update_ad_set_budget: Ad set budget updated\n" +
            "update_campaign_budget: Campaign budget updated\n" +
            "update_campaign_group_spend_cap: Campaign spending limit updated\n\n" +

            "CAMPAIGN\n" +
            "create_campaign_legacy: Campaign created\n" +
            "create_campaign_group: Campaign created\n" +
            "update_campaign_duration: Campaign schedule updated\n" +
            "update_campaign_name: Campaign name updated\n" +
            "update_campaign_run_status: Campaign status updated\n\n" +

            "DATE\n" +
            "update_campaign_duration: Campaign schedule updated\n" +
            "update_ad_set_duration: Ad set schedule updated\n\n" +

            "STATUS\n" +
            "ad_account_update_status: Account status updated\n" +
            "update_ad_run_status: Ad status updated\n" +
            "update_ad_run_status_to_be_set_after_review: Updated status of ad after it finishes Ad Review\n" +
            "update_ad_set_run_status: Ad set status updated\n" +
            "update_campaign_run_status: Campaign status updated\n\n" +

            "TARGETING\n" +
            "update_ad_set_target_spec: Ad set targeting updated\n" +
            "update_ad_targets_spec: Ad targeting updated\n\n" +

            ".",
            collection
        );
        // extra_data is described as JSON-encoded, but it is registered as a plain "string". Any
        // structure inside it is not expressed as separate columns.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "extra_data",
            "string",
            true,
            BUSINESS_ID,
            "JSON encoded extra information.",
            collection
        );
        // object_id is "decimal" like actor_id and application_id. Together with object_name and
        // object_type, it identifies what the logged event acted on.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "object_id",
            "decimal",
            true,
            BUSINESS_ID,
            "Object ID.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "object_name",
            "string",
            true,
            BUSINESS_ID,
            "Object name.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "object_type",
            "string",
            true,
            BUSINESS_ID,
            "Object type.",
            collection
        );
        // translated_event_type is the last of the twelve log columns and pairs with event_type
        // above. Both are plain strings.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "translated_event_type",
            "string",
            true,
            BUSINESS_ID,
            "Translated event type.",
            collection
        );
    }

    /// <summary>
    /// Registers twenty-four columns for a campaign-like record through AddColumn and can add one
    /// level of nesting. When navigational is true, it calls itself with a derived identifier and
    /// navigational false, so the inner call registers the same twenty-four columns and stops. For
    /// example, one call with navigational true makes 24 + 24 = 48 AddColumn calls; with
    /// navigational false it makes 24.
    /// </summary>
    private void DeliveryEstimate(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata dataContainerMetadata,
        string SPACE,
        string table_name,
        string column_name,
        string BUSINESS_ID,
        bool collection,
        bool navigational)
    {
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            BUSINESS_ID,
            "Ad campaign group ID.",
            collection
        );
        // This account_id is "decimal", whereas the image and page set builders register
        // account_id as "string". Each builder states its own type.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "account_id",
            "decimal",
            true,
            BUSINESS_ID,
            "ID of the ad account that owns this campaign.",
            collection
        );
        // adlabels is described as a list of labels, but like the other list-like fields it is
        // registered as a single "string" column.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "adlabels",
            "string",
            true,
            BUSINESS_ID,
            "List of ad Labels associated with this campaign.",
            collection
        );
        // The bid strategy values LOWEST_COST_WITHOUT_CAP, LOWEST_COST_WITH_BID_CAP and
        // TARGET_COST are documented only inside this description. The column is an unrestricted
        // string, and nothing in the call checks or limits the values.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "bid_strategy",
            "string",
            true,
            BUSINESS_ID,
            "Bid strategy for this ad set when you use AUCTION as your buying type: LOWEST_COST_WITHOUT_CAP: Designed to get the most results for your budget based on your ad set optimization_goal without limiting your bid amount.This is the best strategy if you care most about cost efficiency.However with this strategy it may be harder to get stable average costs as you spend.This strategy is also known as automatic bidding.Learn more in Ads Help Center, About bid strategies: Lowest cost. LOWEST_COST_WITH_BID_CAP: Designed to get the most results for your budget based on your ad set optimization_goal while limiting actual bid to your specified amount. With a bid cap you have more control over your cost per actual optimization event. However if you set a limit which is too low you may get less ads delivery. Get your bid cap with the field bid_amount. This strategy is also known as manual maximum-cost bidding. Learn more in Ads Help Center, About bid strategies: Lowest cost. TARGET_COST: Maintains a stable average cost while delivering towards your optimization_goal as you raise your budget. We recommend this strategy if you care most about maintaining stable average costs for your ads. However, note that this may be less cost-efficient than the lowest cost strategy. Get your target average cost in the bid_amount field. Target cost bid strategy is also known as manual average-cost bidding. Learn more in Ads Help Center, About bid strategies: Target cost. Note: If you enable campaign budget optimization, you should get bid_strategy at the parent campaign level.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "boosted_object_id",
            "decimal",
            true,
            BUSINESS_ID,
            "The Boosted Object this campaign has associated, if any.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "brand_lift_studies",
            "string",
            true,
            BUSINESS_ID,
            "List of automated Brand Lift V2 studies for this ad set..",
            collection
        );
        // budget_rebalance_flag, can_create_brand_lift_study and can_use_spend_cap are the
        // "boolean" columns in this builder. All the other non-text fields are decimal or
        // datetime.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "budget_rebalance_flag",
            "boolean",
            true,
            BUSINESS_ID,
            "Whether to automatically rebalance budgets daily for all the adsets under this campaign.",
            collection
        );
        // budget_remaining, daily_budget, lifetime_budget and spend_cap all use "decimal", so
        // money amounts here share one type name.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "budget_remaining",
            "decimal",
            true,
            BUSINESS_ID,
            "Remaining budget.",
            collection
        );
        // The possible values AUCTION and RESERVED appear only in the description. The column is a
        // plain string.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "buying_type",
            "string",
            true,
            BUSINESS_ID,
            "Buying type, possible values are AUCTION: default, RESERVED: for reach and frequency ads.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "can_create_brand_lift_study",
            "boolean",
            true,
            BUSINESS_ID,
            "If we can create a new automated brand lift study for the ad set.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "can_use_spend_cap",
            "boolean",
            true,
            BUSINESS_ID,
            "Whether the campaign can set the spend cap.",
            collection
        );
        // configured_status and status further down list the same four values, and status's
        // description says both return the same value. They are still registered as two separate
        // string columns.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "configured_status",
            "string",
            true,
            BUSINESS_ID,
            "If this status is PAUSED, all its active ad sets and ads will be paused and have an effective status CAMPAIGN_PAUSED. Prefer using 'status' instead of this: ACTIVE, PAUSED, DELETED, ARCHIVED.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "created_time",
            "datetime",
            true,
            BUSINESS_ID,
            "Created time.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "daily_budget",
            "decimal",
            true,
            BUSINESS_ID,
            "The daily budget of the campaign.",
            collection
        );
        // effective_status lists eleven possible values in its description, more than
        // configured_status. Like the rest, it is typed "string" with no value list attached to
        // the column.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "effective_status",
            "string",
            true,
            BUSINESS_ID,
            "The effective status of this campaign: ACTIVE, PAUSED, DELETED, PENDING_REVIEW, DISAPPROVED, PREAPPROVED, PENDING_BILLING_INFO, CAMPAIGN_PAUSED, ARCHIVED, ADSET_PAUSED, WITH_ISSUES.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "lifetime_budget",
            "decimal",
            true,
            BUSINESS_ID,
            "The lifetime budget of the campaign.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "name",
            "string",
            true,
            BUSINESS_ID,
            "Campaign's name.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "objective",
            "string",
            true,
            BUSINESS_ID,
            "Campaign's objective.",
            collection
        );
        // The description notes that this field can be absent from a response. The column is still
        // registered on every call, with the same true flag as the others.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "recommendations",
            "string",
            true,
            BUSINESS_ID,
            "If there are recommendations for this campaign, this field includes them. Otherwise, will not be included in the response. (This field is not included in redownload mode.).",
            collection
        );
        // The description says spend_cap is an integer count of the currency's subunit, yet the
        // column type is "decimal", the same as the other budget amounts.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "spend_cap",
            "decimal",
            true,
            BUSINESS_ID,
            "A spend cap for the campaign, such that it will not spend more than this cap. Expressed as integer value of the subunit in your currency.",
            collection
        );
        // start_time and stop_time are "datetime" columns, alongside created_time and
        // updated_time, four datetime fields in all for this record.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "start_time",
            "datetime",
            true,
            BUSINESS_ID,
            "Start time.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "status",
            "string",
            true,
            BUSINESS_ID,
            "If this status is PAUSED, all its active ad sets and ads will be paused and have an effective status CAMPAIGN_PAUSED. The field returns the same value as 'configured_status', and is the suggested one to use: ACTIVE, PAUSED, DELETED, ARCHIVED.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "stop_time",
            "datetime",
            true,
            BUSINESS_ID,
            "Stop time.",
            collection
        );
        // updated_time is the final plain column. After it, only the optional nested call below
        // remains.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "updated_time",
            "datetime",
            true,
            BUSINESS_ID,
            "Updated Time. If you update spend_cap, this will not automatically update this field.",
            collection
        );

        // Nesting is entered only when navigational is true. Because the nested call passes false,
        // it cannot reach this branch again, so the depth never exceeds one level and the
        // recursion always ends.
        if (navigational)
        {
            // For the nested call, column_name is passed unchanged, BUSINESS_ID is replaced by
            // GetNavigationColumnName of the current BUSINESS_ID and "source_campaign", collection
            // is forced to true and navigational to false. The nested columns are therefore added
            // under the derived identifier with collection set, whatever the outer call received.
            DeliveryEstimate(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, SPACE, table_name, column_name, GetNavigationColumnName(BUSINESS_ID, "source_campaign"), true, false);
        }
    }

    /// <summary>
    /// Registers twelve columns for a targeting object, with no navigation step. Eleven are
    /// "decimal" ID columns; the only string fields are custom_event_type and object_store_url.
    /// </summary>
    private void DeprecatedTargetingAdRulesGovernedTargeting(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata dataContainerMetadata,
        string SPACE,
        string table_name,
        string column_name,
        string BUSINESS_ID,
        bool collection,
        bool navigational)
    {
        // The description says application_id together with object_store_url identifies a promoted
        // object. Nothing here links the two columns beyond their order and descriptions.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "application_id",
            "decimal",
            true,
            BUSINESS_ID,
            "The ID of a Facebook Application. Usually related to mobile or canvas games being promoted on Facebook for installs or engagement.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "custom_conversion_id",
            "decimal",
            true,
            BUSINESS_ID,
            "The ID of a Custom Conversion.",
            collection
        );
        // custom_event_type lists many values in its description, ending with OTHER. The column
        // stays a free "string" and nothing in the call restricts it to that list.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "custom_event_type",
            "string",
            true,
            BUSINESS_ID,
            "The event from an App Event of a mobile app, (Purchase, Lead or CompleteRegistration) event from Offline Conversion data, or tag of an conversion pixel: RATE, TUTORIAL_COMPLETION, CONTACT, CUSTOMIZE_PRODUCT, DONATE, FIND_LOCATION, SCHEDULE, START_TRIAL, SUBMIT_APPLICATION, SUBSCRIBE, ADD_TO_CART, ADD_TO_WISHLIST, INITIATED_CHECKOUT, ADD_PAYMENT_INFO, PURCHASE, LEAD, COMPLETE_REGISTRATION, CONTENT_VIEW, SEARCH, SERVICE_BOOKING_REQUEST, MESSAGING_CONVERSATION_STARTED_7D, LEVEL_ACHIEVED, ACHIEVEMENT_UNLOCKED, SPENT_CREDITS, D2_RETENTION, D7_RETENTION, OTHER.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "event_id",
            "decimal",
            true,
            BUSINESS_ID,
            "The ID of a Facebook Event.",
            collection
        );
        // object_store_url is one of only two string columns in this builder. Its description
        // notes that the value is platform-specific.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "object_store_url",
            "string",
            true,
            BUSINESS_ID,
            "The uri of the mobile / digital store where an application can be bought / downloaded. This is platform specific. When combined with the 'application_id' this uniquely specifies an object which can be the subject of a Facebook advertising campaign.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "offer_id",
            "decimal",
            true,
            BUSINESS_ID,
            "The ID of an Offer from a Facebook Page.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "offline_conversion_data_set_id",
            "decimal",
            true,
            BUSINESS_ID,
            "The ID of the offline dataset.",
            collection
        );
        // page_id, pixel_id, place_page_set_id and the catalog IDs that follow are each "decimal",
        // continuing the ID typing used throughout this builder.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "page_id",
            "decimal",
            true,
            BUSINESS_ID,
            "The ID of a Facebook Page.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "pixel_id",
            "decimal",
            true,
            BUSINESS_ID,
            "The ID of a Facebook conversion pixel. Used with offsite conversion campaigns.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "place_page_set_id",
            "decimal",
            true,
            BUSINESS_ID,
            "The ID of a Place Page Set for Dynamic Local Ads.",
            collection
        );
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "product_catalog_id",
            "decimal",
            true,
            BUSINESS_ID,
            "The ID of a Product Catalog. Used with Dynamic Product Ads.",
            collection
        );
        // product_set_id is the last of the twelve targeting columns. The method then returns
        // without reading navigational, so callers get the same columns on either setting.
        AddColumn(
            globalState,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            SPACE,
            table_name,
            column_name,
            "product_set_id",
            "decimal",
            true,
            BUSINESS_ID,
            "The ID of a Product Set within an Ad Set level Product Catalog. Used with Dynamic Product Ads..",
            collection
        );
    }

}
