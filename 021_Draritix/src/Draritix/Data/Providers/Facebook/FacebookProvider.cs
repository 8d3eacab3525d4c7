/*
 * Declares the column layouts of several nested Facebook object shapes: reach frequency
 * predictions, blocklists, targeting estimates, targeting sentences, Instagram users and accounts,
 * minimum budgets and quality scores. Every Add...Columns method here takes the same context (gs,
 * execution options, an optional SQL step, the result metadata, catalog, schema and root table)
 * plus a column prefix and ownColumns, and forwards all of it unchanged to AddColumn once per
 * field. The caller chooses the prefix, so one field list can describe an object at the top level
 * or nested inside another. No method returns a value or keeps state of its own; the whole effect
 * is whatever AddColumn and AddTargetingFields do with the passed metadata. The prediction and
 * targeting sentence methods also read mark and, when it is set, hand a sub-prefix to
 * AddTargetingFields so the embedded targeting spec gets its own columns after the flat fields.
 */
#nullable enable

using Draritix.Basics;
using Draritix.Data.Providers.OData;

using System;

namespace Draritix.Data.Providers.Facebook;

/// <summary>
/// Provider for Facebook services.
/// </summary>
public partial class FacebookProvider
    : JsonProviderFromHttpWithOAuthBase
{
    #region Tables

    /// <summary>
    /// Registers the columns of a reach frequency prediction under columnPrefixCurrent in three
    /// stages: a column for the prefix itself described as "ID.", then thirty-eight typed and
    /// described fields, and finally, only when mark is true, the nested targeting spec. Because
    /// every argument except the field name, type and description is passed straight through, a
    /// caller embedding a prediction inside another object only has to supply the prefix of that
    /// position.
    /// </summary>
    private void AddReachFrequencyPredictionColumns(GlobalState gs, ExecutionOptions options, SqlExecutionStep? sqlExecutionStep, DataContainerMetadata resultMetadata, String catalogName, String schemaName, String rootTable, String columnPrefixCurrent, Boolean ownColumns, Boolean mark)
    {
        // This call uses the shorter AddColumn overload: the prefix sits where the typed calls
        // below pass a field name, and no type string is given, so the object node itself gets a
        // column here rather than one of its fields.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, columnPrefixCurrent, "ID.", ownColumns, null);

        // In the typed overload the declared type is the string after the field name and the
        // description is the free text after the prefix; they are independent arguments, so
        // editing a description never changes a column's type. Identifiers such as account,
        // campaign group, campaign and destination are declared decimal, while counts and budgets
        // below use int32.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "account_id",  "decimal", true, columnPrefixCurrent ,"The ID of the Ad Account this reach frequency prediction belongs to.", ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "campaign_group_id", "decimal", true, columnPrefixCurrent ,"The id of the campaign which this prediction belongs to.", ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "campaign_id", "decimal", true, columnPrefixCurrent ,"The ID of the ad set to which this reach frequency prediction is assigned.", ownColumns, null);
        // Both campaign time bounds are declared datetime; the declared type comes only from the
        // type argument, not from what the description text says about the value.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "campaign_time_start", "datetime", true, columnPrefixCurrent ,"Unix timestamp of the ad set start time.", ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "campaign_time_stop", "datetime", true, columnPrefixCurrent ,"Unix timestamp of the ad set stop time.", ownColumns, null);
        // The budget and reach curve is declared as a single string column: the parallel arrays
        // described in its text are not split into separate columns here, so any reading of the
        // individual points is left to whoever consumes the column.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "curve_budget_reach", "string", true, columnPrefixCurrent , "The curve for budget and reach. It is a string in JSON format representing a JSON object with these fields.\nnum_points: the number of data points within the object.\nreach: Data contained at corresponding indices of each array form a single data point.The 'reach' values are presented in ascending order with the final value containing the maximum available reach.In video view buying, this is the number of unique users with viewsraw_reach: Data contained at corresponding indices of each array form a single data point.In video view buying, reach representsunique view throughs and raw_reach represents unique views\nbudget: Data contained at corresponding indices of each array form a single data point.Cent of accounts currency.\nimpression: Data contained at corresponding indices of each array form a single data point.In video view buying, this is the number of view throughs(aka impression by conversion)interpolated_reach: Interpolated reach which is the original.value of reach without truncationraw_impression: Data contained at corresponding indices of each array form a single data point.In video view buying, impressions represents view throughs and raw_impressions representstotal number of views." , ownColumns, null);
        // The daily impression curve is likewise one string column holding the whole per-day
        // vector, not one column per day.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "daily_impression_curve", "string", true, columnPrefixCurrent , "List of daily Impression fields represents a vector of predicted daily impressions for every single day. Measured from midnight to midnight in the advertiser timezone during the campaign duration." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "destination_id", "decimal", true, columnPrefixCurrent , "The ID of the Page or the ID of the app which the ad promotes." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "expiration_time", "datetime", true, columnPrefixCurrent , "Unix timestamp of the expiration time of prediction, if applicable." , ownColumns, null);
        // The external_* group covers predicted, maximum and minimum budget, impression and reach
        // values, all declared int32; the budget fields are in cents according to their
        // descriptions, so no currency conversion happens at this level.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "external_budget", "int32", true, columnPrefixCurrent , "Predicted budget in cents for the ad set, relevant if prediction mode is 0." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "external_impression", "int32", true, columnPrefixCurrent , "Predicted impressions for the ad set." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "external_maximum_budget", "int32", true, columnPrefixCurrent , "Maximum budget given the target, in cents." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "external_maximum_impression", "int32", true, columnPrefixCurrent , "Maximum number of impressions given the target." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "external_maximum_reach", "int32", true, columnPrefixCurrent , "Maximum reach given the target." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "external_minimum_budget", "int32", true, columnPrefixCurrent , "Minimum budget given the target, in cents." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "external_minimum_impression", "int32", true, columnPrefixCurrent , "Minimum impressions given the target." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "external_minimum_reach", "int32", true, columnPrefixCurrent , "Minimum reach given the target." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "external_reach", "int32", true, columnPrefixCurrent , "Predicted reach for the ad set, relevant if prediction mode is 1." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "frequency_cap", "int32", true, columnPrefixCurrent , "Lifetime frequency cap per user, always relevant, 0 means no frequncy cap." , ownColumns, null);
        // The three frequency distribution fields are lists or key-value maps in their
        // descriptions, and all three are declared string, keeping the nested structure inside one
        // column value.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "frequency_distribution", "string", true, columnPrefixCurrent , "List of predicted percentages. The first value in the list represents the predicted percentage of people that will be reached once. The second value is the predicted percentage of people reached twice, and so on." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "frequency_distribution_map", "string", true, columnPrefixCurrent , "List of key-value pairs. Each key is a predicted number of people reached by your ad and each value is a frequency_distribution associated with that reach." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "frequency_distribution_map_agg", "string", true, columnPrefixCurrent , "List of key-value pairs. Each key is a predicted number of people reached by your ad and each value is a list of 10 numbers associated with that reach. The first number represents the number of people reached which is greater than or equal to 1 time, 2 times and so on. The last number represents the number of people reached which is greater than or equal to 10 times." , ownColumns, null);
        // This audience size is the only column in this file declared double; every other numeric
        // field uses int32 or decimal.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "grp_dmas_audience_size", "double", true, columnPrefixCurrent , "GRP: Audience size within DMAs based on Nielsen definition." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "holdout_percentage", "int32", true, columnPrefixCurrent , "Percent of users in hold-out." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "instagram_destination_id", "decimal", true, columnPrefixCurrent , "The Instagram account id if instagramstream placement is used, except in the case of Mobile App Installs ads." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "interval_frequency_cap", "int32", true, columnPrefixCurrent , "Interval frequency cap which is set for a custom period." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "interval_frequency_cap_reset_period", "int32", true, columnPrefixCurrent , "Custom reset period (hours) for interval frequency cap." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "is_io", "boolean", true, columnPrefixCurrent , "Flag to indicate whether prediction is tied to an IO." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "name", "string", true, columnPrefixCurrent , "Prediction name." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "pause_periods", "string", true, columnPrefixCurrent , "List of time periods the associated campaign has been paused." , ownColumns, null);
        // prediction_mode, reservation_status and status are int32 codes whose meanings exist only
        // in their description text, so the column holds the raw number and nothing here checks it
        // against the listed values.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "prediction_mode", "int32", true, columnPrefixCurrent , "The prediction mode: 0 = given reach, predict budget, 1 = given budget, predict reach." , ownColumns, null);
        // prediction_progress is declared as a plain int32; the 0 to 100 range in its description
        // is not enforced by this call.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "prediction_progress", "int32", true, columnPrefixCurrent , "Percentage value indicating the prediction progress (values 0-100). When 100 check status to indicate whether the prediction was successful." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "reservation_status", "int32", true, columnPrefixCurrent , "Reservation status: 0 = Cancelled prediction, 1 = Reserved prediction, 2 = Prediction has been attached to a campaign." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "status", "int32", true, columnPrefixCurrent , "Represents the status of the prediction, refer to Response Status." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "story_event_type", "int32", true, columnPrefixCurrent , "Used to indicated the prediction is for video ads or not. If it is for video, the prediction will not include devices that cannot play video." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "target_audience_size", "int32", true, columnPrefixCurrent , "Unique 30-day active users for given targetting specs. Used as tip to indicate the maximum possible audience size if campaign length is increased." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "time_created", "datetime", true, columnPrefixCurrent , "The time when this reach frequency prediction was created." , ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "time_updated", "datetime", true, columnPrefixCurrent , "Unix timestamp when the row is updated." , ownColumns, null);

        // mark gates the nested targeting columns; with mark false the prediction contributes only
        // the prefix column and the flat fields above.
        if (mark)
        {
            // The targeting fields go under a prefix built by MakeColumn from the current prefix
            // and "target_spec", so they nest beneath this prediction rather than beside it; the
            // two trailing booleans are fixed literals here and do not follow ownColumns or mark.
            AddTargetingFields(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, MakeColumn(columnPrefixCurrent, "target_spec"), true, false);
        }
    }

    /// <summary>
    /// Registers a blocklist's columns: the prefix-level column described as "ID." followed by
    /// seven typed fields, with no nested part added afterwards.
    /// </summary>
    private void AddBlocklistColumns(GlobalState gs, ExecutionOptions options, SqlExecutionStep? sqlExecutionStep, DataContainerMetadata resultMetadata, String catalogName, String schemaName, String rootTable, String columnPrefixCurrent, Boolean ownColumns, Boolean mark)
    {
        // Same shorter overload as in the prediction method, giving the blocklist object itself a
        // column under the current prefix.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, columnPrefixCurrent, "ID.", ownColumns, null);

        // The business owner, last update user and owning ad account identifiers are declared
        // decimal, matching how other identifiers in this file are typed.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "business_owner_id", "decimal", true, columnPrefixCurrent, "ID of the business owner if the blocklist is shared to a business.", ownColumns, null);
        // The two blocklist flags are declared boolean; last_update_time is the only datetime
        // field of a blocklist.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "is_auto_blocking_on", "boolean", true, columnPrefixCurrent, "Auto blocking field for this blocklist.", ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "is_eligible_at_campaign_level", "boolean", true, columnPrefixCurrent, "Bool field to state if the block list adheres to campaign level maximum block list thresholds.", ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "last_update_time", "datetime", true, columnPrefixCurrent, "ID of the user who last update the list.", ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "last_update_user", "decimal", true, columnPrefixCurrent, "ID of the user who last update the list.", ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "name", "string", true, columnPrefixCurrent, "Name.", ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "owner_ad_account_id", "decimal", true, columnPrefixCurrent, "ID of the ad account who owns this blocklist.", ownColumns, null);
    }

    /// <summary>
    /// Registers the three fields of a targeting estimate. No call registers the prefix itself as a
    /// column, unlike the prediction, blocklist and Instagram methods, so this shape contributes
    /// only its named fields.
    /// </summary>
    private void AddTargetingEstimateColumns(GlobalState gs, ExecutionOptions options, SqlExecutionStep? sqlExecutionStep, DataContainerMetadata resultMetadata, String catalogName, String schemaName, String rootTable, String columnPrefixCurrent, Boolean ownColumns, Boolean mark)
    {
        // Readiness and support are booleans and the user estimate is int32; all three are passed
        // through with the same context, prefix and ownColumns as every other call in this method.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "estimate_ready", "boolean", true, columnPrefixCurrent ,"Estimate is ready or not. If the targeting spec is very large, or contains Custom audiences, it may take time to be available. If your targeting is either Dynamic Product Audiences or Product Audiences or Incomplete Audiences.", ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "unsupported", "boolean", true, columnPrefixCurrent ,"Whether the estimate is unsupported.", ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "users", "int32", true, columnPrefixCurrent ,"The estimated number of users reached by this targeting.", ownColumns, null);
    }

    /// <summary>
    /// Registers a targeting sentence as two string fields plus, when mark is set, the targeting
    /// parameters it was built from.
    /// </summary>
    private void AddTargetingSentenceColumns(GlobalState gs, ExecutionOptions options, SqlExecutionStep? sqlExecutionStep, DataContainerMetadata resultMetadata, String catalogName, String schemaName, String rootTable, String columnPrefixCurrent, Boolean ownColumns, Boolean mark)
    {
        // The identifier is added as an ordinary typed field named "id" and declared string,
        // instead of through the prefix-level overload used by the prediction, blocklist and
        // Instagram methods.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "id", "string", true, columnPrefixCurrent, "ID.", ownColumns, null);
        // The plain language lines are kept together in one string column rather than one column
        // per line.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "targetingsentencelines", "string", true, columnPrefixCurrent, "Plain language description of the target spec.", ownColumns, null);

        // Mirrors the prediction method: only when mark is true are the targeting fields appended.
        if (mark)
        {
            // Here the sub-prefix is built from "params" instead of "target_spec", so the
            // targeting columns nest under the sentence's parameters; the trailing true and false
            // are the same literals the prediction method passes.
            AddTargetingFields(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, MakeColumn(columnPrefixCurrent, "params"), true, false);
        }
    }

    /// <summary>
    /// Registers an Instagram user: the prefix-level column, described as "Instagram user ID.",
    /// then a name and a task list.
    /// </summary>
    private void AddInstagramUserColumns(GlobalState gs, ExecutionOptions options, SqlExecutionStep? sqlExecutionStep, DataContainerMetadata resultMetadata, String catalogName, String schemaName, String rootTable, String columnPrefixCurrent, Boolean ownColumns, Boolean mark)
    {
        // Uses the same prefix-level overload and the same description text as
        // AddInstagramAccountColumns, so both Instagram shapes expose their object node the same
        // way.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, columnPrefixCurrent, "Instagram user ID.", ownColumns, null);

        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "name", "string", true, columnPrefixCurrent, "User public full name.", ownColumns, null);
        // tasks is described as a list but declared as a single string column.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "tasks", "string", true, columnPrefixCurrent, "List of tasks of app-scoped user.", ownColumns, null);
    }

    /// <summary>
    /// Registers the minimum daily budgets: one currency column and four int32 amounts, with no
    /// identifier column for the object itself.
    /// </summary>
    private void AddMinimumBudgetColumns(GlobalState gs, ExecutionOptions options, SqlExecutionStep? sqlExecutionStep, DataContainerMetadata resultMetadata, String catalogName, String schemaName, String rootTable, String columnPrefixCurrent, Boolean ownColumns, Boolean mark)
    {
        // The amounts below are plain int32 values with no unit of their own, so this currency
        // column is what gives them meaning; it is added alongside them under the same prefix.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "currency", "string", true, columnPrefixCurrent, "The currency these budgets pertain to.", ownColumns, null);
        // The four daily minimums differ only by optimisation target (high frequency actions,
        // impressions, low frequency actions and video views) and share the same type and flags.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "min_daily_budget_high_freq", "int32", true, columnPrefixCurrent, "The minimum daily budget for an ad set optimized for high frequency actions like clicks and likes.", ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "min_daily_budget_imp", "int32", true, columnPrefixCurrent, "The minimum daily budget for an ad set optimized for impressions.", ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "min_daily_budget_low_freq", "int32", true, columnPrefixCurrent, "The minimum daily budget for an ad set optimized for low frequency actions like mobile app installs, offer claims, or canvas app installs.", ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "min_daily_budget_video_views", "int32", true, columnPrefixCurrent, "The minimum daily budget for an ad set optimized for video views.", ownColumns, null);
    }

    /// <summary>
    /// Registers an Instagram account: the prefix-level column, then eight typed fields covering
    /// counts, flags and profile data.
    /// </summary>
    private void AddInstagramAccountColumns(GlobalState gs, ExecutionOptions options, SqlExecutionStep? sqlExecutionStep, DataContainerMetadata resultMetadata, String catalogName, String schemaName, String rootTable, String columnPrefixCurrent, Boolean ownColumns, Boolean mark)
    {
        // The description text here is identical to the one in AddInstagramUserColumns; only the
        // fields that follow differ between the two shapes.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, columnPrefixCurrent, "Instagram user ID.", ownColumns, null);

        // Follow, follower and media counts are declared int32, while the three account flags
        // further down are boolean.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "follow_count", "int32", true, columnPrefixCurrent ,"Number of Instagram users that this Instagram user follows.", ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "followed_by_count", "int32", true, columnPrefixCurrent ,"Number of Instagram users that follow this Instagram user.", ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "has_profile_picture", "boolean", true, columnPrefixCurrent ,"Indicates whether Instagram Account has a profile picture.", ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "is_private", "boolean", true, columnPrefixCurrent ,"Whether the Instagram user is private.", ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "is_published", "boolean", true, columnPrefixCurrent ,"Whether the Instagram user is published.", ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "media_count", "int32", true, columnPrefixCurrent ,"Number of active media posted by this Instagram user.", ownColumns, null);
        // The profile picture is stored as a string holding a URI; no download or check of the
        // address happens here.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "profile_pic", "string", true, columnPrefixCurrent ,"URI to user's Instagram profile picture.", ownColumns, null);
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "username", "string", true, columnPrefixCurrent, "Instagram username.", ownColumns, null);
    }

    /// <summary>
    /// Registers a quality score as two columns, with no prefix-level identifier column and no
    /// nested part.
    /// </summary>
    private void AddQualityScoreColumns(GlobalState gs, ExecutionOptions options, SqlExecutionStep? sqlExecutionStep, DataContainerMetadata resultMetadata, String catalogName, String schemaName, String rootTable, String columnPrefixCurrent, Boolean ownColumns, Boolean mark)
    {
        // The score is a plain int32; its 1 to 10 range appears only in the description and is not
        // enforced by this call.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "score", "int32", true, columnPrefixCurrent ,"Score: 1-10, 10 being the highest.", ownColumns, null);
        // status is declared string, so the listed values are kept as text, and nothing in this
        // method restricts the column to them.
        AddColumn(gs, options, sqlExecutionStep, resultMetadata, catalogName, schemaName, rootTable, "status", "string", true, columnPrefixCurrent ,"Status: OK, NOT_ENOUGH_IMPRESSIONS, UNKNOWN_ERROR.", ownColumns, null);
    }

    #endregion Tables
}
