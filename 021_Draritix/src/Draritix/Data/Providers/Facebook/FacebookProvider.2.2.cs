/*
 * Registers the column layout for eight shapes of Facebook data with the provider's metadata, one
 * private method per shape. Every method takes the same execution context, metadata target, alias,
 * schema name, table name, column prefix and flag, and passes them unchanged to a run of AddColumn
 * calls. Each typed call names a field, gives a type as a string, adds a description and passes a
 * null DataFormat. Some shapes begin with a shorter AddColumn overload that takes only the prefix
 * and a description. Two shapes, when includeNestedColumns is true, finish with a call to aI after
 * all of their own columns.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using System.Collections.Generic;
using System.Linq;
using Draritix.Data;
using Draritix.Data.Interfaces;
using IdentityModel;
using IdentityModel.Client;
using Newtonsoft.Json;
using NSwag;

namespace Draritix.Data.Providers.Facebook
{
    public partial class FacebookProvider : ODataWithOAuthProvider
    {
        /// <summary>
        /// Declares the columns of a reach frequency prediction under columnPrefix. The caller's
        /// prefix is forwarded into every call, so one method serves wherever this shape appears
        /// under a different prefix. Typed columns are added in the order written, and the optional
        /// aI call, with the target_spec prefix, comes only after the last of them.
        /// </summary>
        private void AddReachFrequencyPredictionColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string dataContainerAlias, string schemaName, string tableName, string columnPrefix, bool columnFlag, bool includeNestedColumns)
        {
            // This overload takes no literal field name and no type string. columnPrefix sits in
            // the slot right after tableName, followed by the description and the flag, so the
            // column it adds is named through the prefix argument alone.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, columnPrefix, "ID.", columnFlag);
            // Every ID column in this file except one uses the "decimal" type string. Decimal
            // holds an integer of up to 28 digits exactly, while double loses exactness above 2^53
            // and int32 stops at 2,147,483,647. The exception is the targeting sentence line id,
            // which is declared as "string".
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "account_id", "decimal", true, columnPrefix, "The ID of the Ad Account this reach frequency prediction belongs to.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "campaign_group_id", "decimal", true, columnPrefix, "The id of the campaign which this prediction belongs to.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "campaign_id", "decimal", true, columnPrefix, "The ID of the ad set to which this reach frequency prediction is assigned.", columnFlag, default(DataFormat?));
            // The start and stop fields are declared with the "datetime" type string. Their
            // description text is passed along as written and does not change the declared type.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "campaign_time_start", "datetime", true, columnPrefix, "Unix timestamp of the ad set start time.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "campaign_time_stop", "datetime", true, columnPrefix, "Unix timestamp of the ad set stop time.", columnFlag, default(DataFormat?));
            // The whole budget/reach curve is one "string" column, so its arrays (reach, budget,
            // impression and the rest) are not split into separate columns here. The description
            // contains \n escapes, which put actual line breaks between the field notes inside the
            // stored text.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "curve_budget_reach", "string", true, columnPrefix, "The curve for budget and reach. It is a string in JSON format representing a JSON object with these fields.\nnum_points: the number of data points within the object.\nreach: Data contained at corresponding indices of each array form a single data point.The 'reach' values are presented in ascending order with the final value containing the maximum available reach.In video view buying, this is the number of unique users with viewsraw_reach: Data contained at corresponding indices of each array form a single data point.In video view buying, reach representsunique view throughs and raw_reach represents unique views\nbudget: Data contained at corresponding indices of each array form a single data point.Cent of accounts currency.\nimpression: Data contained at corresponding indices of each array form a single data point.In video view buying, this is the number of view throughs(aka impression by conversion)interpolated_reach: Interpolated reach which is the original.value of reach without truncationraw_impression: Data contained at corresponding indices of each array form a single data point.In video view buying, impressions represents view throughs and raw_impressions representstotal number of views.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "daily_impression_curve", "string", true, columnPrefix, "List of daily Impression fields represents a vector of predicted daily impressions for every single day. Measured from midnight to midnight in the advertiser timezone during the campaign duration.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "destination_id", "decimal", true, columnPrefix, "The ID of the Page or the ID of the app which the ad promotes.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "expiration_time", "datetime", true, columnPrefix, "Unix timestamp of the expiration time of prediction, if applicable.", columnFlag, default(DataFormat?));
            // Budget amounts here are int32 values in cents. The largest int32, 2,147,483,647,
            // stands for 21,474,836.47 in the account currency. For example, a budget of 150.00 is
            // stored as 15000.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "external_budget", "int32", true, columnPrefix, "Predicted budget in cents for the ad set, relevant if prediction mode is 0.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "external_impression", "int32", true, columnPrefix, "Predicted impressions for the ad set.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "external_maximum_budget", "int32", true, columnPrefix, "Maximum budget given the target, in cents.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "external_maximum_impression", "int32", true, columnPrefix, "Maximum number of impressions given the target.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "external_maximum_reach", "int32", true, columnPrefix, "Maximum reach given the target.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "external_minimum_budget", "int32", true, columnPrefix, "Minimum budget given the target, in cents.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "external_minimum_impression", "int32", true, columnPrefix, "Minimum impressions given the target.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "external_minimum_reach", "int32", true, columnPrefix, "Minimum reach given the target.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "external_reach", "int32", true, columnPrefix, "Predicted reach for the ad set, relevant if prediction mode is 1.", columnFlag, default(DataFormat?));
            // The frequency cap is a plain int32 column. Its description gives 0 the meaning "no
            // cap", so a reader of this column has to treat 0 as a flag value and not as a limit
            // of zero impressions.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "frequency_cap", "int32", true, columnPrefix, "Lifetime frequency cap per user, always relevant, 0 means no frequncy cap.", columnFlag, default(DataFormat?));
            // The frequency distribution and both map columns that follow are lists or key/value
            // structures declared as "string". Each is therefore carried as one text value per
            // row, not one column per entry.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "frequency_distribution", "string", true, columnPrefix, "List of predicted percentages. The first value in the list represents the predicted percentage of people that will be reached once. The second value is the predicted percentage of people reached twice, and so on.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "frequency_distribution_map", "string", true, columnPrefix, "List of key-value pairs. Each key is a predicted number of people reached by your ad and each value is a frequency_distribution associated with that reach.", columnFlag, default(DataFormat?));
            // Per its description, each map value is a list of 10 cumulative counts. The first
            // count is people reached one or more times and the tenth is people reached ten or
            // more times. All of it is kept in this single string column.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "frequency_distribution_map_agg", "string", true, columnPrefix, "List of key-value pairs. Each key is a predicted number of people reached by your ad and each value is a list of 10 numbers associated with that reach. The first number represents the number of people reached which is greater than or equal to 1 time, 2 times and so on. The last number represents the number of people reached which is greater than or equal to 10 times.", columnFlag, default(DataFormat?));
            // This is the only column in the file declared with the "double" type string. The
            // audience size can therefore hold a fractional value, unlike the int32 audience and
            // reach counts around it.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "grp_dmas_audience_size", "double", true, columnPrefix, "GRP: Audience size within DMAs based on Nielsen definition.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "holdout_percentage", "int32", true, columnPrefix, "Percent of users in hold-out.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "instagram_destination_id", "decimal", true, columnPrefix, "The Instagram account id if instagramstream placement is used, except in the case of Mobile App Installs ads.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "interval_frequency_cap", "int32", true, columnPrefix, "Interval frequency cap which is set for a custom period.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "interval_frequency_cap_reset_period", "int32", true, columnPrefix, "Custom reset period (hours) for interval frequency cap.", columnFlag, default(DataFormat?));
            // Flag fields such as is_io use the "boolean" type string. The same spelling is used
            // for every true/false column in the other shapes below.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "is_io", "boolean", true, columnPrefix, "Flag to indicate whether prediction is tied to an IO.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "name", "string", true, columnPrefix, "Prediction name.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "pause_periods", "string", true, columnPrefix, "List of time periods the associated campaign has been paused.", columnFlag, default(DataFormat?));
            // The prediction mode decides which predicted figure matters. With 0, reach is given
            // and external_budget is the prediction. With 1, budget is given and external_reach is
            // the prediction. Both columns are always declared, whatever the mode.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "prediction_mode", "int32", true, columnPrefix, "The prediction mode: 0 = given reach, predict budget, 1 = given budget, predict reach.", columnFlag, default(DataFormat?));
            // The progress value runs from 0 to 100. Only at 100 does the status column, declared
            // two lines below, tell whether the prediction succeeded, so the two columns are read
            // together.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "prediction_progress", "int32", true, columnPrefix, "Percentage value indicating the prediction progress (values 0-100). When 100 check status to indicate whether the prediction was successful.", columnFlag, default(DataFormat?));
            // The reservation status is kept as its raw int32 code (0, 1 or 2) and not as text.
            // The meaning of each code exists only in the description string.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "reservation_status", "int32", true, columnPrefix, "Reservation status: 0 = Cancelled prediction, 1 = Reserved prediction, 2 = Prediction has been attached to a campaign.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "status", "int32", true, columnPrefix, "Represents the status of the prediction, refer to Response Status.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "story_event_type", "int32", true, columnPrefix, "Used to indicated the prediction is for video ads or not. If it is for video, the prediction will not include devices that cannot play video.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "target_audience_size", "int32", true, columnPrefix, "Unique 30-day active users for given targetting specs. Used as tip to indicate the maximum possible audience size if campaign length is increased.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "time_created", "datetime", true, columnPrefix, "The time when this reach frequency prediction was created.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "time_updated", "datetime", true, columnPrefix, "Unix timestamp when the row is updated.", columnFlag, default(DataFormat?));
            // The extra columns are requested only when the caller asks for them. When
            // includeNestedColumns is false, the method ends after time_updated.
            if (includeNestedColumns)
            {
                // The prefix passed on is built by CombinePrefix from the caller's columnPrefix
                // and the literal "target_spec". The call gets the same context, metadata, alias,
                // schema and table as the columns above, followed by fixed true and false
                // arguments.
                aI(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, this.CombinePrefix(columnPrefix, "target_spec"), true, false);
            }
        }
        
        /// <summary>
        /// Declares the block list columns under columnPrefix. It opens with the prefix-only column
        /// and then adds seven typed fields, with IDs as decimal, flags as boolean and the update
        /// time as datetime.
        /// </summary>
        private void AddBlockListColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string dataContainerAlias, string schemaName, string tableName, string columnPrefix, bool columnFlag, bool includeNestedColumns)
        {
            // This is the same prefix-only overload used for the prediction shape, again described
            // as "ID.". It adds the shape's own column before any typed field.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, columnPrefix, "ID.", columnFlag);
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "business_owner_id", "decimal", true, columnPrefix, "ID of the business owner if the blocklist is shared to a business.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "is_auto_blocking_on", "boolean", true, columnPrefix, "Auto blocking field for this blocklist.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "is_eligible_at_campaign_level", "boolean", true, columnPrefix, "Bool field to state if the block list adheres to campaign level maximum block list thresholds.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "last_update_time", "datetime", true, columnPrefix, "ID of the user who last update the list.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "last_update_user", "decimal", true, columnPrefix, "ID of the user who last update the list.", columnFlag, default(DataFormat?));
            // The name field is a plain "string" column. Block lists, predictions and users each
            // declare their own name column through their own method, so each stays under its
            // caller's prefix.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "name", "string", true, columnPrefix, "Name.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "owner_ad_account_id", "decimal", true, columnPrefix, "ID of the ad account who owns this blocklist.", columnFlag, default(DataFormat?));
        }
        
        /// <summary>
        /// Declares the three fields of a reach estimate. There is no prefix-only column here, so
        /// the first column added is estimate_ready.
        /// </summary>
        private void AddReachEstimateColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string dataContainerAlias, string schemaName, string tableName, string columnPrefix, bool columnFlag, bool includeNestedColumns)
        {
            // The readiness flag is a boolean column. When it is false, the users count declared
            // two lines below may not yet hold a final estimate.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "estimate_ready", "boolean", true, columnPrefix, "Estimate is ready or not. If the targeting spec is very large, or contains Custom audiences, it may take time to be available. If your targeting is either Dynamic Product Audiences or Product Audiences or Incomplete Audiences.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "unsupported", "boolean", true, columnPrefix, "Whether the estimate is unsupported.", columnFlag, default(DataFormat?));
            // The estimated user count is int32, so it holds at most 2,147,483,647 users.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "users", "int32", true, columnPrefix, "The estimated number of users reached by this targeting.", columnFlag, default(DataFormat?));
        }
        
        /// <summary>
        /// Declares a targeting sentence line. Unlike the prediction and block list shapes, it adds
        /// its id as an explicit typed column named "id" with the "string" type, rather than
        /// through the prefix-only overload.
        /// </summary>
        private void AddTargetingSentenceLineColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string dataContainerAlias, string schemaName, string tableName, string columnPrefix, bool columnFlag, bool includeNestedColumns)
        {
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "id", "string", true, columnPrefix, "ID.", columnFlag, default(DataFormat?));
            // The plain-language lines are stored as one string column, whatever number of lines
            // the description covers.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "targetingsentencelines", "string", true, columnPrefix, "Plain language description of the target spec.", columnFlag, default(DataFormat?));
            // As in the prediction shape, the extra call happens only when includeNestedColumns is
            // true. Here the prefix is built from the literal "params" instead of "target_spec".
            if (includeNestedColumns)
            {
                // It receives the same context and the same trailing true and false arguments as
                // the prediction shape's call, differing only in the combined prefix.
                aI(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, this.CombinePrefix(columnPrefix, "params"), true, false);
            }
        }
        
        /// <summary>
        /// Declares an assigned user as a prefix-only column followed by a name and a tasks column.
        /// </summary>
        private void AddAssignedUserColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string dataContainerAlias, string schemaName, string tableName, string columnPrefix, bool columnFlag, bool includeNestedColumns)
        {
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, columnPrefix, "Instagram user ID.", columnFlag);
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "name", "string", true, columnPrefix, "User public full name.", columnFlag, default(DataFormat?));
            // The list of tasks is one string column, so several tasks share a single value per
            // row.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "tasks", "string", true, columnPrefix, "List of tasks of app-scoped user.", columnFlag, default(DataFormat?));
        }
        
        /// <summary>
        /// Declares minimum budget figures. There is no prefix-only column, so currency is the
        /// first column added.
        /// </summary>
        private void AddMinimumBudgetColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string dataContainerAlias, string schemaName, string tableName, string columnPrefix, bool columnFlag, bool includeNestedColumns)
        {
            // Currency is a string column kept beside the int32 amounts below. Those amounts only
            // make sense when read together with the currency code from the same row.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "currency", "string", true, columnPrefix, "The currency these budgets pertain to.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "min_daily_budget_high_freq", "int32", true, columnPrefix, "The minimum daily budget for an ad set optimized for high frequency actions like clicks and likes.", columnFlag, default(DataFormat?));
            // Each minimum daily budget is a separate int32 column, one per optimisation kind:
            // high frequency, impressions, low frequency and video views.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "min_daily_budget_imp", "int32", true, columnPrefix, "The minimum daily budget for an ad set optimized for impressions.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "min_daily_budget_low_freq", "int32", true, columnPrefix, "The minimum daily budget for an ad set optimized for low frequency actions like mobile app installs, offer claims, or canvas app installs.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "min_daily_budget_video_views", "int32", true, columnPrefix, "The minimum daily budget for an ad set optimized for video views.", columnFlag, default(DataFormat?));
        }
        
        /// <summary>
        /// Declares an Instagram user: a prefix-only column, then counts, flags and text fields.
        /// Follow and media counts are int32 and the yes/no fields are boolean.
        /// </summary>
        private void AddInstagramUserColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string dataContainerAlias, string schemaName, string tableName, string columnPrefix, bool columnFlag, bool includeNestedColumns)
        {
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, columnPrefix, "Instagram user ID.", columnFlag);
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "follow_count", "int32", true, columnPrefix, "Number of Instagram users that this Instagram user follows.", columnFlag, default(DataFormat?));
            // The followed-by count sits next to follow_count. The two columns count in opposite
            // directions, so they should not be swapped when the shape is edited.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "followed_by_count", "int32", true, columnPrefix, "Number of Instagram users that follow this Instagram user.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "has_profile_picture", "boolean", true, columnPrefix, "Indicates whether Instagram Account has a profile picture.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "is_private", "boolean", true, columnPrefix, "Whether the Instagram user is private.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "is_published", "boolean", true, columnPrefix, "Whether the Instagram user is published.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "media_count", "int32", true, columnPrefix, "Number of active media posted by this Instagram user.", columnFlag, default(DataFormat?));
            // The profile picture is stored as a string holding a URI, not as binary image data.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "profile_pic", "string", true, columnPrefix, "URI to user's Instagram profile picture.", columnFlag, default(DataFormat?));
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "username", "string", true, columnPrefix, "Instagram username.", columnFlag, default(DataFormat?));
        }

        /// <summary>
        /// Declares the two fields of a relevance score. There is no prefix-only column.
        /// </summary>
        private void AddRelevanceScoreColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string dataContainerAlias, string schemaName, string tableName, string columnPrefix, bool columnFlag, bool includeNestedColumns)
        {
            // The score is an int32 expected in the range 1 to 10, with 10 the best.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "score", "int32", true, columnPrefix, "Score: 1-10, 10 being the highest.", columnFlag, default(DataFormat?));
            // Here status is a "string" column holding a word such as OK. In the prediction shape,
            // the column of the same name is an int32 code.
            this.AddColumn(globalState, executionOptions, sqlExecutionStep, metadata, dataContainerAlias, schemaName, tableName, "status", "string", true, columnPrefix, "Status: OK, NOT_ENOUGH_IMPRESSIONS, UNKNOWN_ERROR.", columnFlag, default(DataFormat?));
        }
    }
}
