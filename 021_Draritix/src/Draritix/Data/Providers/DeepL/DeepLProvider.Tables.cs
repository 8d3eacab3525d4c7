/*
 * Registers three admin tables of the DeepL provider: a developer-key table and two usage tables
 * that take a period as parameters. Each table is created by CreateODataObjectDefinition, and the
 * AddField calls that follow attach columns to the definition object it returned. The parameter
 * lists for the two usage tables are built first because they are passed into the creation call.
 * The global state, execution options and SQL execution step are passed through unchanged to every
 * call.
 */
using BusinessData;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.DeepL;

public partial class DeepLProvider : JsonProviderFromHttpBase
{
    /// <summary>
    ///     Admin tables for DeepL: the developer keys and the usage of an organisation.
    /// </summary>
    private void DefineTables(GlobalState p_gls, ExecutionOptions p_eo, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dcm)
    {
        // Of the three tables here, only this one names a key column, passes no parameter list,
        // and gets true for the three trailing flags. The two usage tables pass null and false in
        // those positions.
        var odod = CreateODataObjectDefinition(p_gls, p_eo, sqlExecutionStep, dcm, "Admin"            , "DeveloperKeys", DeepLOperation.DeveloperKeys
                                   , "fenladex_dpl_developer_keys"
                                   , "/v2/admin/developer-keys"
                                   , "key_id" , null     , null     , true , true , true
                                   , documentationCommentOuter: "The developer keys of the organisation; needs an admin key. A delete deactivates the key, permanently, and the key stays listed.");

        // key_id is passed to AddObject as the key column and is flagged here as part of the
        // key and excepted on write. Change the two together, or lookups and writes may
        // disagree on how a row is identified.
        AddField   (p_gls, p_eo, sqlExecutionStep, odod, "key_id"                      , "string"     , false, isPartOfKey: true, isExceptOnWrite: true
                  , description: "The id of the key.");
        // From here on, every field passes true in the third position; key_id above is the only
        // field of this table that passes false.
        AddField   (p_gls, p_eo, sqlExecutionStep, odod, "label"                       , "string"     , true
                  , description: "The label of the key.");
        // The long type lets a limit of 0 stay distinct from an empty value, and the two carry
        // different meanings in the description.
        AddField   (p_gls, p_eo, sqlExecutionStep, odod, "usage_limit_characters"      , "int64"      , true
                  , description: "Monthly limit on characters over text, documents and improvement; 0 blocks, empty is no limit.");
        AddField   (p_gls, p_eo, sqlExecutionStep, odod, "usage_limit_speech_to_text_ms", "int64"      , true
                  , description: "Monthly limit on milliseconds of speech to text; 0 blocks, empty is no limit.");
        AddField   (p_gls, p_eo, sqlExecutionStep, odod, "is_deactivated"              , "boolean"    , true
                  , description: "Whether the key is deactivated; can only be set, never cleared.");
        // isPartOfKey is passed as false explicitly here and for deactivated_time, which leaves
        // key_id as the only key column.
        AddField   (p_gls, p_eo, sqlExecutionStep, odod, "creation_time"               , "datetime"   , true , isPartOfKey: false
                  , description: "When the key was created (UTC).");
        AddField   (p_gls, p_eo, sqlExecutionStep, odod, "deactivated_time"            , "datetime"   , true , isPartOfKey: false
                  , description: "When the key was deactivated (UTC).");

        // The capacity of 3 matches the three parameters added below, so the list does not need to
        // grow.
        var tfpl = new TableFunctionParameterList(3);
        // start_date and end_date are both marked as required. A call on this table that lacks
        // either one cannot supply a complete period.
        tfpl.Add (new TableFunctionParameter(p_gls, p_eo, "start_date", "datetime", "date"     , isPresenceRequired: true, null, "The first day of the period."));
        tfpl.Add (new TableFunctionParameter(p_gls, p_eo, "end_date"  , "datetime", "date"     , isPresenceRequired: true, null, "The last day of the period."));
        // group_by is the only optional parameter of this list. Its value sets the row shape: no
        // value gives one total row, key gives one row per key, and key_and_day adds usage_date
        // per key and day.
        tfpl.Add (new TableFunctionParameter(p_gls, p_eo, "group_by"  , "string"  , "varchar2" , isPresenceRequired: false, null, "Empty for one total, key per key, or key_and_day per key and day."));

        // The key column is null because each row is a computed aggregate rather than a stored
        // record. tfpl makes this table take the period parameters defined above.
        var odod_ua = CreateODataObjectDefinition(p_gls, p_eo, sqlExecutionStep, dcm, "Admin"           , "UsageAnalyticsByStartDate", DeepLOperation.UsageAnalytics
                                   , "fenladex_dpl_usage_analytics"
                                   , "/v2/admin/analytics"
                                   , null     , null     , tfpl     , false, false, false
                                   , documentationCommentOuter: "The usage of the organisation over a period, in total, per key or per key and day; needs an admin key.");

        // api_key stays empty on the single total row that an empty group_by returns, so consumers
        // must allow for it.
        AddField   (p_gls, p_eo, sqlExecutionStep, odod_ua, "api_key"                       , "string"     , true
                  , description: "The masked key; empty on the total.");
        AddField   (p_gls, p_eo, sqlExecutionStep, odod_ua, "api_key_label"                 , "string"     , true
                  , description: "The label of the key.");
        // usage_date is filled only when group_by is key_and_day; in the other row shapes the
        // column stays empty.
        AddField   (p_gls, p_eo, sqlExecutionStep, odod_ua, "usage_date"                    , "datetime"   , true
                  , description: "The day; only when grouped per key and day.");
        AddField   (p_gls, p_eo, sqlExecutionStep, odod_ua, "total_characters"              , "int64"      , true
                  , description: "Characters over all character-based products.");
        AddField   (p_gls, p_eo, sqlExecutionStep, odod_ua, "text_translation_characters"   , "int64"      , true
                  , description: "Characters of text translation.");
        AddField   (p_gls, p_eo, sqlExecutionStep, odod_ua, "document_translation_characters", "int64"     , true
                  , description: "Characters of document translation.");
        AddField   (p_gls, p_eo, sqlExecutionStep, odod_ua, "text_improvement_characters"   , "int64"      , true
                  , description: "Characters of text improvement.");
        // Minutes are declared as decimal while character counts are int64, so fractional minutes
        // are not cut off.
        AddField   (p_gls, p_eo, sqlExecutionStep, odod_ua, "speech_to_text_minutes"        , "decimal"    , true
                  , description: "Minutes of speech to text.");

        // This list repeats the period parameters under a separate name so it is not shared with
        // the usage table above. The third parameter here is aggregate_by, not group_by.
        var tfpl_c = new TableFunctionParameterList(3);
        tfpl_c.Add (new TableFunctionParameter(p_gls, p_eo, "start_date"  , "datetime", "date"     , isPresenceRequired: true, null, "The first day of the period."));
        tfpl_c.Add (new TableFunctionParameter(p_gls, p_eo, "end_date"    , "datetime", "date"     , isPresenceRequired: true, null, "The last day of the period."));
        tfpl_c.Add (new TableFunctionParameter(p_gls, p_eo, "aggregate_by", "string"  , "varchar2", isPresenceRequired: false, null, "period (default) or day."));

        // This table follows the pattern of the usage table, with its own operation, endpoint and
        // parameter list tfpl_c.
        var odod_c = CreateODataObjectDefinition(p_gls, p_eo, sqlExecutionStep, dcm, "Admin"                      , "CustomTagUsageAnalyticsByStartDate", DeepLOperation.CustomTagUsageAnalytics
                                   , "fenladex_dpl_custom_tag_usage_analytics"
                                   , "/v2/admin/analytics/custom-tags"
                                   , null     , null     , tfpl_c   , false, false, false
                                   , documentationCommentOuter: "The usage per custom reporting tag over a period; needs an admin key.");

        // Rows are grouped by custom_tag, and this table has no per-key columns.
        AddField   (p_gls, p_eo, sqlExecutionStep, odod_c, "custom_tag"                       , "string"     , true
                  , description: "The custom reporting tag.");
        // usage_date is filled only when aggregate_by is day; under the default, period, it stays
        // empty.
        AddField   (p_gls, p_eo, sqlExecutionStep, odod_c, "usage_date"                       , "datetime"   , true
                  , description: "The day; only when aggregated per day.");
        AddField   (p_gls, p_eo, sqlExecutionStep, odod_c, "total_characters"                 , "int64"      , true
                  , description: "Characters over all character-based products; voice is in minutes.");
        AddField   (p_gls, p_eo, sqlExecutionStep, odod_c, "text_translation_characters"      , "int64"      , true
                  , description: "Characters of text translation.");
        AddField   (p_gls, p_eo, sqlExecutionStep, odod_c, "text_improvement_characters"      , "int64"      , true
                  , description: "Characters of text improvement.");
        AddField   (p_gls, p_eo, sqlExecutionStep, odod_c, "speech_to_text_minutes"           , "decimal"    , true
                  , description: "Minutes of speech to text.");
        // speech_to_speech_minutes appears only in this table and not in the per-key usage table.
        AddField   (p_gls, p_eo, sqlExecutionStep, odod_c, "speech_to_speech_minutes"         , "decimal"    , true
                  , description: "Minutes of speech to speech.");
    }
}
