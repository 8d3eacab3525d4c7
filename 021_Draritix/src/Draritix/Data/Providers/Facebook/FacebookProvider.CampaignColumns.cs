/*
 * Declares the column sets of four kinds of Facebook records for this provider: page sets,
 * activity log entries, campaigns and conversion tracking specs. Each method calls AutoColumns
 * once per column. Every call forwards the same connection, options, execution step, container
 * metadata, schema, container and set names, level and addAutoColumns flag, and adds only a column
 * name, a type name, the literal true and a description. Two methods act on their expand flag. The
 * page set method hands on to AddPageFields and the campaign method calls itself, each under a
 * level built by DetermineParent from the current level and a fixed field name, and each with
 * expand passed as false so the nesting stops after one step. The activity log and conversion
 * tracking methods take an expand flag but never read it.
 */
using System;
using System.Collections.Concurrent;
using System.Text.Json;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Facebook;

/// <summary>
///     Provider to query Facebook Business.
/// </summary>
public
    partial class FacebookProvider
    : JsonProviderFromHttpWithOAuthBase
{
  /// <summary>
  /// Builds the page set columns under the given level. Its five AutoColumns calls share every
  /// argument except the column name, type name and description. When expand is set, it then adds
  /// the fields of the page reached through parent_page.
  /// </summary>
  private void AddPageSetColumns(GlobalState connection,
    ExecutionOptions context,
    SqlExecutionStep sqlExecutionStep,
    DataContainerMetadata containerMetadata,
    string schemaName,
    string containerName,
    string setName,
    string level,
    bool addAutoColumns,
    bool expand)
  {
    // id is passed as decimal, the type name this file uses for numeric identifiers such as
    // actor_id, object_id and pixel_id.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "id",
      "decimal",
      true,
      level,
      @"ID of the Page set.",
      addAutoColumns);

    // account_id is passed as string here, whereas AddCampaignColumns passes decimal for a column
    // of the same name, so code that reads both sets should not assume one type for it.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "account_id",
      "string",
      true,
      level,
      @"ID of the payments ad account associated with the Page set.",
      addAutoColumns);

    // Per its description location_types is a list, yet it is declared as string, as adlabels and
    // brand_lift_studies are in the campaign columns; list-shaped fields go under the single
    // string type name.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "location_types",
      "string",
      true,
      level,
      @"List of types of user location the page set targets (e.g., 'recent', 'home').",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "name",
      "string",
      true,
      level,
      @"Name of the Page set.",
      addAutoColumns);

    // pages_count is the only column in this file passed as int32; identifiers use decimal
    // instead.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "pages_count",
      "int32",
      true,
      level,
      @"The number of pages that are contained in the Page set.",
      addAutoColumns);

    // Without expand, the page set yields just its own five columns.
    if (expand)
    {
      // The nested call gets its level from DetermineParent(level, "parent_page") and the literals
      // true and false in its trailing positions, the same pattern the campaign self-call uses,
      // where those positions are addAutoColumns and expand. The true is passed whatever this
      // call's own addAutoColumns is.
      AddPageFields(connection, context, sqlExecutionStep, containerMetadata, schemaName, containerName, setName,
        DetermineParent(level, "parent_page"),
        true,
        false);
    }
  }

  /// <summary>
  /// Builds the activity log columns. It has the same parameter list as the other builders, but
  /// expand is never read, so no nested columns are added whatever its value.
  /// </summary>
  private void AddActivityLogColumns(GlobalState connection,
    ExecutionOptions context,
    SqlExecutionStep sqlExecutionStep,
    DataContainerMetadata containerMetadata,
    string schemaName,
    string containerName,
    string setName,
    string level,
    bool addAutoColumns,
    bool expand)
  {
    // actor_id and actor_name form an ID plus name pair, the same shape used for application_id
    // and application_name, and for object_id and object_name, below.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "actor_id",
      "decimal",
      true,
      level,
      @"Actor ID.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "actor_name",
      "string",
      true,
      level,
      @"Actor name.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "application_id",
      "decimal",
      true,
      level,
      @"Application ID.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "application_name",
      "string",
      true,
      level,
      @"Application name.",
      addAutoColumns);

    // The event time appears twice: date_time_in_timezone as a string in the account timezone, and
    // event_time below as datetime, so a query can pick either form.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "date_time_in_timezone",
      "string",
      true,
      level,
      @"Date/time string in account timezone.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "event_time",
      "datetime",
      true,
      level,
      @"Timestamp.",
      addAutoColumns);

    // Unlike the other descriptions, this one is a regular literal, so each \n is a real line
    // break and the text shows one category per block, with blank lines between blocks. The pieces
    // joined by + are all constants and form one string. Several event names appear under more
    // than one category, such as update_ad_set_bidding in AD_SET and BID, or ad_review_approved in
    // ACCOUNT and AD. The text is therefore grouped by category rather than being a list of unique
    // codes.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "event_type",
      "string",
      true,
      level,
      "Event types by category:\nACCOUNT\nad_review_approved: Ad approved\nad_review_declined: Ad not approved\nad_account_set_business_information: Account business information updated\nad_account_update_status: Account status updated\nad_account_add_user_to_role: Person added to account\nad_account_remove_user_from_role: Person removed from account\n\n"
      + "AD\nad_review_approved: Ad approved\nad_review_declined: Ad not approved\nadd_images: Image added to the library\ncreate_ad: Ad created\nedit_images: Image edited in library\nupdate_ad_creative: Ad updated\nupdate_ad_friendly_name: Ad name updated\nupdate_ad_run_status: Ad status updated\nupdate_ad_run_status_to_be_set_after_review: Updated status of ad after it finishes Ad Review\n\n"
      + "AD_SET\ncreate_ad_set: Ad set created\nupdate_ad_set_bidding: Ad set bidding updated\nupdate_ad_set_bid_strategy: Ad set bid strategy updated\nupdate_ad_set_bid_adjustments: Ad set bid adjustments updated\nupdate_ad_set_budget: Ad set budget updated\nupdate_ad_set_duration: Ad set schedule updated\nupdate_ad_set_name: Ad set name updated\nupdate_ad_set_run_status: Ad set status updated\nupdate_ad_set_target_spec: Ad set targeting updated\n\n"
      + "AUDIENCE\ncreate_audience: Custom audience created\nupdate_audience: Custom audience updated\ndelete_audience: Custom audience deleted\nshare_audience: Custom audience shared\nreceive_audience: Custom audience received\nunshare_audience: Custom audience unshared\nremove_shared_audience: Shared custom audience removed\nupdate_adgroup_stop_delivery: Shared audience ad stopped\n\n"
      + "BID\nupdate_ad_bid_info: Bid updated\nupdate_ad_bid_type: Bidding type updated\nupdate_ad_set_bidding: Ad set bidding updated\nupdate_ad_set_bid_strategy: Ad set bid strategy updated\nupdate_ad_set_bid_adjustments: Ad set bid adjustments updated\n\n"
      + "BUDGET\nad_account_billing_charge: Account billed\nad_account_billing_chargeback: Bank refund\nad_account_billing_chargeback_reversal: Paid (Bank refund cancelled)\nad_account_billing_decline: Account payment method declined\nad_account_billing_refund: Account refunded\nad_account_remove_spend_limit: Spending limit removed\nad_account_reset_spend_limit: Spending limit reset\nad_account_update_spend_limit: Spending limit updated\nadd_funding_source: Payment method added\nbilling_event: Billing Event\nfunding_event_initiated: Funding Event Initiated\nfunding_event_successful: Money added to balance\nremove_funding_source: Payment method removed\nupdate_ad_set_budget: Ad set budget updated\nupdate_campaign_budget: Campaign budget updated\nupdate_campaign_group_spend_cap: Campaign spending limit updated\n\n"
      + "CAMPAIGN\ncreate_campaign_legacy: Campaign created\ncreate_campaign_group: Campaign created\nupdate_campaign_duration: Campaign schedule updated\nupdate_campaign_name: Campaign name updated\nupdate_campaign_run_status: Campaign status updated\n\n"
      + "DATE\nupdate_campaign_duration: Campaign schedule updated\nupdate_ad_set_duration: Ad set schedule updated\n\n"
      + "STATUS\nad_account_update_status: Account status updated\nupdate_ad_run_status: Ad status updated\nupdate_ad_run_status_to_be_set_after_review: Updated status of ad after it finishes Ad Review\nupdate_ad_set_run_status: Ad set status updated\nupdate_campaign_run_status: Campaign status updated\n\n"
      + "TARGETING\nupdate_ad_set_target_spec: Ad set targeting updated\nupdate_ad_targets_spec: Ad targeting updated\n\n.",
      addAutoColumns);

    // extra_data stays one string holding JSON, and it is not split into separate columns.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "extra_data",
      "string",
      true,
      level,
      @"JSON encoded extra information.",
      addAutoColumns);

    // object_id, object_name and object_type together describe the object an event acted on; only
    // the ID is passed as decimal.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "object_id",
      "decimal",
      true,
      level,
      @"Object ID.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "object_name",
      "string",
      true,
      level,
      @"Object name.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "object_type",
      "string",
      true,
      level,
      @"Object type.",
      addAutoColumns);

    // translated_event_type is a string column kept next to the raw event_type codes.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "translated_event_type",
      "string",
      true,
      level,
      @"Translated event type.",
      addAutoColumns);
  }

  /// <summary>
  /// Builds the campaign columns. The key column comes first, followed by one AutoColumns call per
  /// field. When expand is set, the method calls itself once to add the columns of the source
  /// campaign.
  /// </summary>
  private void AddCampaignColumns(GlobalState connection,
    ExecutionOptions context,
    SqlExecutionStep sqlExecutionStep,
    DataContainerMetadata containerMetadata,
    string schemaName,
    string containerName,
    string setName,
    string level,
    bool addAutoColumns,
    bool expand)
  {
    // AutoKeyColumn gets no column name, type name or true flag, only the level and a description,
    // unlike every AutoColumns call. Campaign is the only builder in this file that makes this
    // call, and the nested source_campaign pass makes it again under its own level.
    AutoKeyColumn(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      level,
      @"Ad campaign group ID.",
      addAutoColumns);

    // Here account_id is decimal, matching the other ID columns of this method.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "account_id",
      "decimal",
      true,
      level,
      @"ID of the ad account that owns this campaign.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "adlabels",
      "string",
      true,
      level,
      @"List of ad Labels associated with this campaign.",
      addAutoColumns);

    // bid_strategy carries the text of all three strategy values in one verbatim @ literal. A
    // backslash in it stays literal, so a line break would need a real newline in the source, or a
    // regular literal like the one for event_type.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "bid_strategy",
      "string",
      true,
      level,
      @"Bid strategy for this ad set when you use AUCTION as your buying type: LOWEST_COST_WITHOUT_CAP: Designed to get the most results for your budget based on your ad set optimization_goal without limiting your bid amount.This is the best strategy if you care most about cost efficiency.However with this strategy it may be harder to get stable average costs as you spend.This strategy is also known as automatic bidding.Learn more in Ads Help Center, About bid strategies: Lowest cost. LOWEST_COST_WITH_BID_CAP: Designed to get the most results for your budget based on your ad set optimization_goal while limiting actual bid to your specified amount. With a bid cap you have more control over your cost per actual optimization event. However if you set a limit which is too low you may get less ads delivery. Get your bid cap with the field bid_amount. This strategy is also known as manual maximum-cost bidding. Learn more in Ads Help Center, About bid strategies: Lowest cost. TARGET_COST: Maintains a stable average cost while delivering towards your optimization_goal as you raise your budget. We recommend this strategy if you care most about maintaining stable average costs for your ads. However, note that this may be less cost-efficient than the lowest cost strategy. Get your target average cost in the bid_amount field. Target cost bid strategy is also known as manual average-cost bidding. Learn more in Ads Help Center, About bid strategies: Target cost. Note: If you enable campaign budget optimization, you should get bid_strategy at the parent campaign level.",
      addAutoColumns);

    // boosted_object_id is decimal like the other IDs; its description says a campaign may have no
    // boosted object.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "boosted_object_id",
      "decimal",
      true,
      level,
      @"The Boosted Object this campaign has associated, if any.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "brand_lift_studies",
      "string",
      true,
      level,
      @"List of automated Brand Lift V2 studies for this ad set..",
      addAutoColumns);

    // budget_rebalance_flag, can_create_brand_lift_study and can_use_spend_cap are the boolean
    // columns of this method.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "budget_rebalance_flag",
      "boolean",
      true,
      level,
      @"Whether to automatically rebalance budgets daily for all the adsets under this campaign.",
      addAutoColumns);

    // The money columns budget_remaining, daily_budget, lifetime_budget and spend_cap are all
    // passed as decimal, the same type name as the ID columns.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "budget_remaining",
      "decimal",
      true,
      level,
      @"Remaining budget.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "buying_type",
      "string",
      true,
      level,
      @"Buying type, possible values are AUCTION: default, RESERVED: for reach and frequency ads.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "can_create_brand_lift_study",
      "boolean",
      true,
      level,
      @"If we can create a new automated brand lift study for the ad set.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "can_use_spend_cap",
      "boolean",
      true,
      level,
      @"Whether the campaign can set the spend cap.",
      addAutoColumns);

    // configured_status and status below describe the same states. Both are passed to AutoColumns,
    // so either name can be used.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "configured_status",
      "string",
      true,
      level,
      @"If this status is PAUSED, all its active ad sets and ads will be paused and have an effective status CAMPAIGN_PAUSED. Prefer using 'status' instead of this: ACTIVE, PAUSED, DELETED, ARCHIVED.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "created_time",
      "datetime",
      true,
      level,
      @"Created time.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "daily_budget",
      "decimal",
      true,
      level,
      @"The daily budget of the campaign.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "effective_status",
      "string",
      true,
      level,
      @"The effective status of this campaign: ACTIVE, PAUSED, DELETED, PENDING_REVIEW, DISAPPROVED, PREAPPROVED, PENDING_BILLING_INFO, CAMPAIGN_PAUSED, ARCHIVED, ADSET_PAUSED, WITH_ISSUES.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "lifetime_budget",
      "decimal",
      true,
      level,
      @"The lifetime budget of the campaign.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "name",
      "string",
      true,
      level,
      @"Campaign's name.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "objective",
      "string",
      true,
      level,
      @"Campaign's objective.",
      addAutoColumns);

    // Its description says this field can be left out of a response entirely, so the column has no
    // value when there are no recommendations.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "recommendations",
      "string",
      true,
      level,
      @"If there are recommendations for this campaign, this field includes them. Otherwise, will not be included in the response. (This field is not included in redownload mode.).",
      addAutoColumns);

    // Per its description, spend_cap is an integer count of the currency's subunit. In a currency
    // with cents, 5000 stands for 50.00. Like the other money columns, it is passed as decimal.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "spend_cap",
      "decimal",
      true,
      level,
      @"A spend cap for the campaign, such that it will not spend more than this cap. Expressed as integer value of the subunit in your currency.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "start_time",
      "datetime",
      true,
      level,
      @"Start time.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "status",
      "string",
      true,
      level,
      @"If this status is PAUSED, all its active ad sets and ads will be paused and have an effective status CAMPAIGN_PAUSED. The field returns the same value as 'configured_status', and is the suggested one to use: ACTIVE, PAUSED, DELETED, ARCHIVED.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "stop_time",
      "datetime",
      true,
      level,
      @"Stop time.",
      addAutoColumns);

    // Its description says changing spend_cap does not move updated_time, so this column does not
    // show spend cap edits.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "updated_time",
      "datetime",
      true,
      level,
      @"Updated Time. If you update spend_cap, this will not automatically update this field.",
      addAutoColumns);

    // Expansion adds the columns of the campaign reached through source_campaign.
    if (expand)
    {
      // The nesting has a fixed depth. The inner call passes expand as false, so it adds the
      // source campaign's key and columns under the level from DetermineParent(level,
      // "source_campaign") and goes no deeper. addAutoColumns is forced to true for that pass. For
      // example, one outer call with expand true makes two AutoKeyColumn calls and two runs of the
      // 23 AutoColumns calls, 46 in all.
      AddCampaignColumns(connection, context, sqlExecutionStep, containerMetadata, schemaName, containerName, setName,
        DetermineParent(level, "source_campaign"),
        true,
        false);
    }
  }

  /// <summary>
  /// Builds the twelve columns of a conversion tracking spec, nearly all of them IDs of the object
  /// a conversion refers to. expand is not read.
  /// </summary>
  private void AddConversionTrackingColumns(GlobalState connection,
    ExecutionOptions context,
    SqlExecutionStep sqlExecutionStep,
    DataContainerMetadata containerMetadata,
    string schemaName,
    string containerName,
    string setName,
    string level,
    bool addAutoColumns,
    bool expand)
  {
    // application_id is decimal here too, as in the activity log columns.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "application_id",
      "decimal",
      true,
      level,
      @"The ID of a Facebook Application. Usually related to mobile or canvas games being promoted on Facebook for installs or engagement.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "custom_conversion_id",
      "decimal",
      true,
      level,
      @"The ID of a Custom Conversion.",
      addAutoColumns);

    // custom_event_type is the one enumerated column in this method. Its allowed codes exist only
    // in the description text, so adding a code means editing that string.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "custom_event_type",
      "string",
      true,
      level,
      @"The event from an App Event of a mobile app, (Purchase, Lead or CompleteRegistration) event from Offline Conversion data, or tag of an conversion pixel: RATE, TUTORIAL_COMPLETION, CONTACT, CUSTOMIZE_PRODUCT, DONATE, FIND_LOCATION, SCHEDULE, START_TRIAL, SUBMIT_APPLICATION, SUBSCRIBE, ADD_TO_CART, ADD_TO_WISHLIST, INITIATED_CHECKOUT, ADD_PAYMENT_INFO, PURCHASE, LEAD, COMPLETE_REGISTRATION, CONTENT_VIEW, SEARCH, SERVICE_BOOKING_REQUEST, MESSAGING_CONVERSATION_STARTED_7D, LEVEL_ACHIEVED, ACHIEVEMENT_UNLOCKED, SPENT_CREDITS, D2_RETENTION, D7_RETENTION, OTHER.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "event_id",
      "decimal",
      true,
      level,
      @"The ID of a Facebook Event.",
      addAutoColumns);

    // Per its description, object_store_url pairs with application_id. Besides custom_event_type,
    // it is the only string column in this method.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "object_store_url",
      "string",
      true,
      level,
      @"The uri of the mobile / digital store where an application can be bought / downloaded. This is platform specific. When combined with the 'application_id' this uniquely specifies an object which can be the subject of a Facebook advertising campaign.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "offer_id",
      "decimal",
      true,
      level,
      @"The ID of an Offer from a Facebook Page.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "offline_conversion_data_set_id",
      "decimal",
      true,
      level,
      @"The ID of the offline dataset.",
      addAutoColumns);

    // page_id and the other IDs that follow are all decimal; they differ only in which object
    // their description names.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "page_id",
      "decimal",
      true,
      level,
      @"The ID of a Facebook Page.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "pixel_id",
      "decimal",
      true,
      level,
      @"The ID of a Facebook conversion pixel. Used with offsite conversion campaigns.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "place_page_set_id",
      "decimal",
      true,
      level,
      @"The ID of a Place Page Set for Dynamic Local Ads.",
      addAutoColumns);

    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "product_catalog_id",
      "decimal",
      true,
      level,
      @"The ID of a Product Catalog. Used with Dynamic Product Ads.",
      addAutoColumns);

    // product_set_id closes the method. Like product_catalog_id it is decimal, and its description
    // ties it to the catalog.
    AutoColumns(
      connection,
      context,
      sqlExecutionStep,
      containerMetadata,
      schemaName,
      containerName,
      setName,
      "product_set_id",
      "decimal",
      true,
      level,
      @"The ID of a Product Set within an Ad Set level Product Catalog. Used with Dynamic Product Ads..",
      addAutoColumns);
  }
}
