/*
 * Sends the row held in values as an ActiveCampaign track-event request, once per partition, using
 * state shared through InsertContext. ProcessTrackEvent is the per-partition loop body and hands
 * off to PostTrackEvent. PostTrackEvent resolves the partition and fills in the insert URL. It
 * then validates and converts each supplied column value, and adds the provider's default key and
 * account id when they are absent. Finally it posts the form and checks the status response. Any
 * failure while handling a value is rethrown with that value's field name attached.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;
using Draritix.Data.Providers.ActiveCampaign.TrackEvent;

namespace Draritix.Data.Providers.ActiveCampaign;

public partial class ActiveCampaignProvider
{
    private sealed class InsertContext
    {
        /// <summary>
        /// Matches the parallel loop body signature used for partitions and posts the event for the
        /// given partition.
        /// </summary>
        internal void ProcessTrackEvent(
            string partition,
            System.Threading.Tasks.ParallelLoopState parallelLoopState,
            long index)
        {
            PostTrackEvent(partition);
        }

        /// <summary>
        /// Provider that supplies partition handling, the EventKey and AccountID defaults, and the
        /// HTTP post and JSON deserialization.
        /// </summary>
        public ActiveCampaignProvider provider;

        public ObjectDefinition objectDefinition;

        public GlobalState owner;

        public ExecutionOptions executionOptions;

        public SqlExecutionStep sqlExecutionStep;

        public QueryObject queryObject;

        public ParameterList values;

        /// <summary>
        /// Supplies ServiceUrlForInsert, the target of the post.
        /// </summary>
        public ODataObjectDefinition oDataObjectDefinition;

        /// <summary>
        /// Column definitions used to find each supplied column, its .NET type, and the path it is
        /// posted under.
        /// </summary>
        public JsonDatabaseColumnDefinitionCollection allFields;
        internal void PostTrackEvent(string partition)
        {
            // The partition is resolved and validated before anything is built, so an invalid
            // partition fails before any request is sent.
            string partitionCode = provider.GetPartitionCodeNotNull(partition, objectDefinition);

            provider.ValidatePartitionUse(owner, executionOptions, sqlExecutionStep, partitionCode, objectDefinition, queryObject, values);

            //
            // https://developers.activecampaign.com/reference/track-event .
            //
            var urlInsert = oDataObjectDefinition.ServiceUrlForInsert!;

            // When the provider defines a partition placeholder, every occurrence of it in the
            // insert URL is replaced by the resolved partition code; otherwise the URL is used as
            // it is.
            urlInsert = provider.ServiceUrlPartitionPlaceHolder != null
                ? urlInsert.Replace(provider.ServiceUrlPartitionPlaceHolder, partitionCode!)
                : urlInsert;

            // Maps each column name to its .NET type using the same name comparer as the lookup
            // below, so the conversion later finds the type through the definition's name.
            Dictionary<string, Type> nameAndType = new Dictionary<string, Type>(allFields.Count, SqlUtility.ColumnNameComparer);

            foreach (var columnDefinition in allFields.Fields)
            {
                nameAndType.AddSafe(owner, executionOptions, columnDefinition.Name, Draritix.Data.DotnetDataType.GetType(owner, executionOptions, columnDefinition.DotnetDataTypeChecked, false));
            }

            var postData = new Dictionary<string, string>(values.Count);

            foreach (var filter in values)
            {
                var originalFieldName = filter.Name;

                try
                {
                    // Matches the supplied name against the column definitions with the column
                    // name comparer; SingleOrDefault throws if more than one column matches.
                    var databaseColumn
                        = allFields.Fields.SingleOrDefault(cs => SqlUtility.ColumnNameComparer.Equals(cs.Name, originalFieldName));

                    var name = databaseColumn?.Name;

                    // Unknown columns are rejected with a translated message, which appends a tip
                    // about similar column names when one is found.
                    if (databaseColumn == null || string.IsNullOrEmpty(name))
                    {
                        var hint
                            = JsonProviderFromHttpBase.GetHintsForColumn(owner, executionOptions, allFields, originalFieldName);

                        throw new ValidationException(owner, executionOptions, "itgenacn033"
                            , Translate(owner, executionOptions, "fenladex_unknown_column_with_tip_par3"
                                , originalFieldName
                                , objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                                , string.IsNullOrEmpty(hint) ? string.Empty : " " + Translate(owner, executionOptions, "fenladex_unknown_column_tip_par1", hint)));
                    }

                    object? value;

                    // The switch compares the definition's own column name, not the supplied one.
                    // A name supplied in other casing therefore still reaches these checks
                    // whenever the comparer treats the two as equal.
                    switch (name)
                    {
                        case TRACK_EVENT_COLUMN_KEY:
                            {
                                var stringValue = filter.Value as string;

                                // The key must be exactly 40 characters, all hexadecimal. A
                                // 39-character value fails here with itgenacn036, and a
                                // 40-character value containing 'g' fails the next check with
                                // itgenacn037.
                                if (string.IsNullOrEmpty(stringValue) || stringValue.Length != 40)
                                {
                                    throw new ValidationException(owner, executionOptions, "itgenacn036"
                                        , Translate(owner, executionOptions, "fenladex_sql_acn036_user_message")
                                        , Translate(owner, executionOptions, "fenladex_sql_acn036_hint"));
                                }

                                if (!DataUtility.IsHexaDecimal(owner, executionOptions, stringValue))
                                {
                                    throw new ValidationException(owner, executionOptions, "itgenacn037"
                                        , Translate(owner, executionOptions, "fenladex_sql_acn037_user_message")
                                        , Translate(owner, executionOptions, "fenladex_sql_acn037_hint"));
                                }
                                break;
                            }
                        case TRACK_EVENT_COLUMN_EVENT:
                            {
                                var stringValue = filter.Value as string;

                                if (string.IsNullOrEmpty(stringValue))
                                {
                                    throw new ValidationException(owner, executionOptions, "itgenacn060"
                                        , Translate(owner, executionOptions, "fenladex_acn060_msg_par1"
                                            , TRACK_EVENT_COLUMN_KEY));
                                }

                                // Only ASCII letters, digits, space, hyphen and underscore are
                                // allowed. "order placed-2" passes, while "a.b" throws itgenacn038
                                // naming the '.'.
                                foreach (var c in stringValue)
                                {
                                    if (c is (>= 'a' and <= 'z') or (>= 'A' and <= 'Z') or (>= '0' and <= '9'))
                                    {
                                        continue;
                                    }

                                    switch (c)
                                    {
                                        case ' ':
                                            continue;
                                        case '-':
                                            continue;
                                        case '_':
                                            continue;
                                    }

                                    throw new ValidationException(owner, executionOptions, "itgenacn038"
                                        , Translate(owner, executionOptions, "fenladex_sql_acn038_user_message_par1", c)
                                        , Translate(owner, executionOptions, "fenladex_sql_acn038_hint"));
                                }

                                break;
                            }
                        case TRACK_EVENT_COLUMN_EMAIL:
                            {
                                var stringValue = filter.Value as string;

                                // The only email check is that the value is non-empty and contains
                                // "@".
                                if (string.IsNullOrEmpty(stringValue) || !stringValue.Contains("@"))
                                {
                                    throw new ValidationException(owner, executionOptions, "itgenacn040"
                                        , Translate(owner, executionOptions, "fenladex_sql_acn040_user_message_par1", stringValue));
                                }

                                break;
                            }
                    }

                    // An email value is wrapped into a JSON object string with one member named by
                    // the email column constant. Any other column that has a DataFormat throws
                    // itgenacn041. The remaining values are converted to the column's .NET type
                    // when one is known; otherwise they pass through unchanged.
                    value
                        = name == TRACK_EVENT_COLUMN_EMAIL && filter.Value as string is { } emailAddress && !string.IsNullOrEmpty(emailAddress)
                        ? $"{{\"{TRACK_EVENT_COLUMN_EMAIL}\":\"{emailAddress}\"}}"
                        : databaseColumn.DataFormat != null
                        ? throw new DraritixSystemException(owner, executionOptions, "itgenacn041", $"Unsupported data format '{databaseColumn.DataFormat}' on field '{databaseColumn.Name}' while inserting/updating '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'.")
                        : (nameAndType.TryGetValue(name, out var aggrStrat) && aggrStrat != null
                            ? DataUtility.ConvertTo(owner, executionOptions, aggrStrat, filter.Value)
                            : filter.Value);

                    // Form values are strings, so the converted value is posted through ToString,
                    // and a null value stays null.
                    var stringValue2 = value != null ? value.ToString() : null;

                    // Updated/inserted.
                    var updatePath = databaseColumn.UpdatePath;
                    // The post key falls back from UpdatePath to SourcePath to the column name,
                    // taking the first one that is not null or empty.
                    if (string.IsNullOrEmpty(updatePath))
                    {
                        updatePath = databaseColumn.SourcePath;
                    }
                    if (string.IsNullOrEmpty(updatePath))
                    {
                        updatePath = databaseColumn.Name;
                    }

                    postData.AddSafe(owner, executionOptions, updatePath, stringValue2);
                }
                catch (Exception ex)
                {
                    // Records the failing field name in the exception's Data, then rethrows with
                    // "throw;" so the original exception type and stack trace are kept.
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-insert-returning-message-field-name", originalFieldName);

                    throw;
                }
            }

            // Defaults are added only when the caller supplied none. The check looks at post keys,
            // which are the columns' UpdatePath, SourcePath or Name, not the column names
            // themselves.
            if (!postData.ContainsKey(TRACK_EVENT_COLUMN_KEY)
                && !string.IsNullOrEmpty(provider.EventKey))
            {
                postData.AddSafe(owner, executionOptions, TRACK_EVENT_COLUMN_KEY, provider.EventKey);
            }

            if (!postData.ContainsKey(TRACK_EVENT_COLUMN_ACTID)
                 && !string.IsNullOrEmpty(provider.AccountID))
            {
                postData.AddSafe(owner, executionOptions, TRACK_EVENT_COLUMN_ACTID, provider.AccountID);
            }

            // Cache settings start from the all-user-disabled preset, merged with
            // CacheType.Permanent and the provider's public-data-source flag.
            var cacheSettings
                = provider.IsPublicDataSource
                ? PredefinedCacheSettings
                    .AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Permanent, provider.IsPublicDataSource)
                : PredefinedCacheSettings
                    .AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Permanent, provider.IsPublicDataSource);

            // Posts the collected fields as a write request, retrying as set by the provider's
            // RetryEventUpload, and returns the response body as a string.
            var resultString
                = provider.PostFormUrlEncoded(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "WRITE",
                    urlInsert,
                    null,
                    postData,
                    cacheSettings,
                    objectDefinition,
                    queryObject,
                    provider.RetryEventUpload,
                    null,
                    partitionCode,
                    out _,
                    out _,
                    "application/json",
                    true,
                    false,
                    null,
                    null,
                    true);

            var responseObject
                = provider.DeserializeJson<StatusResponse>(owner, executionOptions, sqlExecutionStep, null, resultString, urlInsert, objectDefinition, queryObject, partitionCode, values);

            // A response whose Success is anything other than 1 becomes a validation error
            // carrying the service's message; a null response is accepted without error.
            if (responseObject != null
                && responseObject.Success != 1)
            {
                throw new ValidationException(owner, executionOptions, "itgenacn039"
                    , Translate(owner, executionOptions, "fenladex_sql_acn039_user_message_par1"
                        , responseObject.Message));
            }
        }
    }
}
