/*
 * Turns the "<field key>_raw" sub-object of a parsed Knack record into column values for one Knack
 * field, whose key comes from knackFieldMetadata. The two file readers follow raw.url and download
 * the content through the owning provider, counting one logical I/O row per download. The
 * timestamp readers scan the raw "times" array for the earliest "from" or latest "to" Unix
 * timestamp and convert it to a DateTime, and another reader counts the array's entries. Every
 * reader returns null when the raw node, the URL or the times array is absent, and all share one
 * parameter list. knackFieldMetadata must be set before any reader runs, and Provider must also be
 * set before a file reader runs.
 */
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data.Providers.Knack
{
    /// <summary>
    /// Provider to consume Knack API.
    /// </summary>
    /// <remarks>
    /// Inspired by https://knackhq.com/docs/rest/reference/getting-started-with-the-rest-api.
    /// </remarks>
    public partial class KnackProvider
    {
        private sealed partial class FieldValueReader
        {
            /// <summary>
            /// Supplies the field key used to build the "_raw" property name; each reader
            /// dereferences it without a null check.
            /// </summary>
            public Applications.Field knackFieldMetadata;
            public KnackProvider Provider;
            public CacheSettings metadataCacheSettings;
            /// <summary>
            /// These three fields, not the matching method parameters, are what
            /// IncreaseLogicalSessionIORows receives, so the I/O row count is booked against the
            /// context stored here even when a call passes a different one.
            /// </summary>
            public GlobalState owner;
            public ExecutionOptions executionOptions;
            public SqlExecutionStep sqlExecutionStep;

            /// <summary>
            /// Returns the downloaded bytes of the field's file, or null when there is no raw
            /// object, no "url" member or an empty URL.
            /// </summary>
            internal object ReadFileBytes(GlobalState _owner, ExecutionOptions _executionOptions, SqlExecutionStep accountSqlExecutionStep, ObjectDefinition objectDefinition, JsonValueRef jsonParsed, string queryObject, AdditionalResultInformation resultInformation, NamedArray newRecord, JsonDatabaseColumnDefinitionCollection columns, JsonDatabaseColumnDefinition _field)
            {
                // For key "field_7" the raw node is read from the property "field_7_raw".
                string rawName = knackFieldMetadata.Key + "_raw";

                JsonValueRef rawNode = jsonParsed?[rawName];

                // The property pattern also fails for a null node, so a null record or a missing
                // raw member both reach the final return null.
                if (rawNode is { IsObject: true })
                {
                    JsonValueRef urlNode = rawNode["url"];

                    if (urlNode != null)
                    {
                        string url = urlNode.ToObject<string>();

                        if (!string.IsNullOrEmpty(url))
                        {
                            QueryObject tempQueryObject = null;

                            byte[] content = Provider.GetBytes(
                                _owner,
                                _executionOptions,
                                accountSqlExecutionStep,
                                url,
                                null,
                                tempQueryObject,
                                "*/*",
                                null,
                                metadataCacheSettings,
                                false,
                                true,
                                true,
                                "DownloadUrl",
                                null,
                                true,
                                null,
                                out ExecutionStatistics statistics,
                                null);

                            // One row is added per downloaded file, using the statistics returned
                            // by GetBytes.
                            Provider.IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, statistics, 1);

                            return content;
                        }

                        return null;
                    }

                    return null;
                }

                return null;
            }

            /// <summary>
            /// Does the same steps as ReadFileBytes and returns the downloaded bytes or null in the
            /// same cases.
            /// </summary>
            internal object ReadFileBytesCopy(GlobalState _owner, ExecutionOptions _executionOptions, SqlExecutionStep accountSqlExecutionStep, ObjectDefinition objectDefinition, JsonValueRef jsonParsed, string queryObject, AdditionalResultInformation resultInformation, NamedArray newRecord, JsonDatabaseColumnDefinitionCollection columns, JsonDatabaseColumnDefinition _field)
            {
                string rawName = knackFieldMetadata.Key + "_raw";

                JsonValueRef rawNode = jsonParsed?[rawName];

                if (rawNode is { IsObject: true })
                {
                    JsonValueRef urlNode = rawNode["url"];

                    if (urlNode != null)
                    {
                        string url = urlNode.ToObject<string>();

                        if (!string.IsNullOrEmpty(url))
                        {
                            QueryObject tempQueryObject = null;

                            byte[] content = Provider.GetBytes(
                                _owner,
                                _executionOptions,
                                accountSqlExecutionStep,
                                url,
                                null,
                                tempQueryObject,
                                "*/*",
                                null,
                                metadataCacheSettings,
                                false,
                                true,
                                true,
                                "DownloadUrl",
                                null,
                                true,
                                null,
                                out ExecutionStatistics statistics,
                                null);

                            Provider.IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, statistics, 1);

                            return content;
                        }

                        return null;
                    }

                    return null;
                }

                return null;
            }

            /// <summary>
            /// Returns the earliest start among the field's date entries:
            /// raw.times[].from.unix_timestamp, minimised and converted from epoch milliseconds.
            /// </summary>
            internal object ReadCreatedTimestamp(GlobalState _owner, ExecutionOptions _executionOptions, SqlExecutionStep accountSqlExecutionStep, ObjectDefinition objectDefinition, JsonValueRef jsonParsed, string queryObject, AdditionalResultInformation resultInformation, NamedArray newRecord, JsonDatabaseColumnDefinitionCollection columns, JsonDatabaseColumnDefinition _field)
            {
                string rawName = knackFieldMetadata.Key + "_raw";

                JsonValueRef rawNode = jsonParsed?[rawName];

                JsonValueRef timesArrayNode = rawNode?["times"];

                if (timesArrayNode != null && timesArrayNode.IsArray)
                {
                    // Min over long? skips entries without a from timestamp: from values 1700 and
                    // 1200 yield 1200, while an empty array or one with no timestamps yields null.
                    long? minMillis = timesArrayNode.Children.Select(s => s["from"]?["unix_timestamp"]?.ToObject<long>()).Min();

                    if (minMillis.HasValue)
                    {
                        return DataUtility.ConvertUnixEpochMilliToDateTime(_owner, _executionOptions, minMillis);
                    }

                    return null;
                }

                return null;
            }

            /// <summary>
            /// Mirrors ReadCreatedTimestamp, but uses raw.times[].to and keeps the largest value.
            /// </summary>
            internal object ReadModifiedTimestamp(GlobalState _owner, ExecutionOptions _executionOptions, SqlExecutionStep accountSqlExecutionStep, ObjectDefinition objectDefinition, JsonValueRef jsonParsed, string queryObject, AdditionalResultInformation resultInformation, NamedArray newRecord, JsonDatabaseColumnDefinitionCollection columns, JsonDatabaseColumnDefinition _field)
            {
                string rawName = knackFieldMetadata.Key + "_raw";

                JsonValueRef rawNode = jsonParsed?[rawName];

                JsonValueRef timesArrayNode = rawNode?["times"];

                if (timesArrayNode != null && timesArrayNode.IsArray)
                {
                    // Max also skips nulls: to values 1200, missing and 1900 give 1900, and no
                    // values at all give null.
                    long? maxMillis = timesArrayNode.Children.Select(s => s["to"]?["unix_timestamp"]?.ToObject<long>()).Max();

                    if (maxMillis.HasValue)
                    {
                        return DataUtility.ConvertUnixEpochMilliToDateTime(_owner, _executionOptions, maxMillis);
                    }

                    return null;
                }

                return null;
            }

            /// <summary>
            /// Returns null rather than 0 when the times array is absent.
            /// </summary>
            internal object ReadTimesCount(GlobalState _owner, ExecutionOptions _executionOptions, SqlExecutionStep accountSqlExecutionStep, ObjectDefinition objectDefinition, JsonValueRef jsonParsed, string queryObject, AdditionalResultInformation resultInformation, NamedArray newRecord, JsonDatabaseColumnDefinitionCollection columns, JsonDatabaseColumnDefinition _field)
            {
                string rawName = knackFieldMetadata.Key + "_raw";

                JsonValueRef rawNode = jsonParsed?[rawName];

                JsonValueRef timesArrayNode = rawNode?["times"];

                if (timesArrayNode != null && timesArrayNode.IsArray)
                {
                    // Counts every entry, including entries lacking from or to, so the count can
                    // exceed the number of values the timestamp readers use.
                    return timesArrayNode.Children.Count;
                }

                return null;
            }
        }
    }
}
