/*
 * Pushes a query's simple filters down to Matomo by adding a segment query parameter to the
 * request URLs. LoadSegmentCatalogue reads the segment metadata and stores a map from segment name
 * to segment type in customHeaders. BuildSegmentFilter uses that map and ColumnAliasMap to turn
 * each AND-ed filter it can translate into a clause, and GetServerSideFilters appends the finished
 * expression to every service URL from the base class. The pushdown only has an effect after
 * LoadSegmentCatalogue has filled the map; while customHeaders is null or empty, no segment is
 * added. The file also supplies the request correlation text, the throughput table and a lazily
 * built, shared set of PSQL packages.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Text;

namespace Draritix.Data.Providers.Matomo
{
    /// <summary>
    /// Matomo provider using the JSON over HTTP frame work which supports pagination.
    /// </summary>
    public partial class MatomoProvider : JsonProviderFromHttpBase
    {
        /// <summary>
        /// Builds on the base result: the base call computes clientSideFilters and serviceUrls
        /// first, and this method only rewrites the URLs, passing clientSideFilters through
        /// unchanged.
        /// </summary>
        protected override void GetServerSideFilters(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string                            dataObject,
            string                            requestedObject,
            Draritix.Data.Providers.OData.ODataObjectDefinition        objectDefinition,
            JsonDatabaseColumnDefinitionCollection fields,
            QueryObject                       queryObject,
            ParameterList                     parameters,
            string                            baseServiceUrl,
            out Dictionary<string, List<SimpleFilter>> clientSideFilters,
            out string[]                                  serviceUrls)
        {
            base.GetServerSideFilters(owner, executionOptions, sqlExecutionStep, dataObject, requestedObject, objectDefinition, fields, queryObject, parameters, baseServiceUrl, out clientSideFilters, out serviceUrls);

            var segmentExpression = BuildSegmentFilter(objectDefinition, queryObject);

            // When no filter could be translated, the base URLs are returned untouched and no
            // trace line is written.
            if (string.IsNullOrEmpty(segmentExpression))
            {
                return;
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Pushing a filter on '{requestedObject}' to Matomo as {SegmentParameter}='{segmentExpression}', design chapter 8.",
                "itgenmat010",
                LoggingLevel.Debug);

            // Every URL from the base call gets the same expression, so all requests for this
            // query are narrowed the same way.
            for (var i = 0; i < serviceUrls.Length; i++)
            {
                // When AddQueryParameterToUrl yields null, the URL from the base call is kept
                // instead of being replaced by null.
                serviceUrls[i] = HttpHelper.AddQueryParameterToUrl(serviceUrls[i], SegmentParameter, segmentExpression) ?? serviceUrls[i];
            }
        }

        /// <summary>
        /// Reads the segment catalogue (API.getSegmentsMetadata) and remembers the type of each segment,
        /// so the pushdown can pick the right Matomo segment operator later.
        /// </summary>
        private void LoadSegmentCatalogue(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            // Entries are collected in a local map and assigned to customHeaders only at the end,
            // so customHeaders is not changed while the catalogue is being filled. A failure
            // before any entry is read leaves it empty.
            var loadedTypes = new Dictionary<string, string>(StringComparer.Ordinal);

            try
            {
                // The token is sent as HTTP POST form data and only reported as 'token_auth=***'.
                var token = Password;

                // A missing token throws here, but the catch below turns it into a warning, so the
                // connection continues with an empty catalogue and no pushdown.
                if (token == null)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenmat017",
                        "Missing token.");
                }

                // The token is escaped because the body is form encoded; for example "a b&c" is
                // sent as "a%20b%26c".
                var body = EncodingUtility.Utf8NoBom.GetBytes("token_auth=" + Uri.EscapeDataString(token));

                var cacheSettings = HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

                var responseText = HttpWorker.Post(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    this,
                    "READ",
                    "/index.php?module=API&method=API.getSegmentsMetadata&format=json",
                    null,
                    body,
                    "token_auth=***",
                    cacheSettings,
                    null,
                    null,
                    true,
                    null,
                    out ExecutionStatistics executionStatistics,
                    out ODataErrorProcessingInstructions errorProcessingInstructions,
                    "application/json",
                    "application/x-www-form-urlencoded",
                    true,
                    false,
                    null,
                    "POST",
                    "getSegmentsMetadata",
                    true,
                    null,
                    null);

                // An empty response, or JSON that is not an array, gives null and loads nothing;
                // malformed JSON throws and ends in the catch.
                var reportedMetadata = (string.IsNullOrEmpty(responseText) ? null : JToken.Parse(responseText)) as JArray;

                if (reportedMetadata != null)
                {
                    foreach (JToken reportedSegment in reportedMetadata)
                    {
                        // Entries without a name or a type are skipped, and a name reported twice
                        // keeps the type of its last entry.
                        var segmentName = reportedSegment[SegmentParameter]?.Value<string>();
                        var segmentType = reportedSegment["type"]?.Value<string>();

                        if (!string.IsNullOrEmpty(segmentName) && !string.IsNullOrEmpty(segmentType))
                        {
                            loadedTypes[segmentName] = segmentType;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Without the type, no operator can be chosen, so the connection simply keeps all filtering
                // on the client side. Fall back gracefully instead of failing the connection.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Could not read the segment catalogue via API.getSegmentsMetadata, so design chapter 8's server-side filter pushdown will not narrow any table on this connection: {exception.GetAllMessages(owner, executionOptions)}",
                    "itgenmat009",
                    LoggingLevel.Warning);
            }

            // BuildSegmentFilter reads customHeaders as this segment-name-to-type map, for example
            // to tell "dimension" from "metric".
            customHeaders = loadedTypes;
        }

        /// <summary>
        /// Builds a Matomo segment expression from a query's simple filters, or null when
        /// nothing could be pushed down.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The query's filters only arrive here as a single conjunction (HasAnyFilter and AreAllFiltersAnd),
        /// so the clauses are joined by ';'.
        /// </para>
        /// <para>
        /// Only columns with a known segment and a matching operator are pushed down. Equality and
        /// inequality apply to every segment type, LIKE only to dimensions, and greater-than or
        /// less-than only to metrics.
        /// </para>
        /// </remarks>
        private string BuildSegmentFilter(
            Draritix.Data.Providers.OData.ODataObjectDefinition objectDefinition,
            QueryObject queryObject)
        {
            // Returns null for a query without filters, for one with any OR between filters, and
            // while the catalogue holds no entries.
            if (    queryObject?.FilterGroups == null
                 || !queryObject.HasAnyFilter
                 || !queryObject.AreAllFiltersAnd
                 || customHeaders == null || customHeaders.Count == 0)
            {
                return null;
            }

            var expression = new StringBuilder(64);

            foreach (FilterGroup filterGroup in queryObject.FilterGroups)
            {
                foreach (SimpleFilter simpleFilter in filterGroup.SimpleFilters)
                {
                    // Only whether a value is present is checked here; an empty value is rejected
                    // further down.
                    if (    simpleFilter.Field == null
                         || simpleFilter.Value == null)
                    {
                        continue;
                    }

                    // For example schema "s", table "visits" and field "country" give the key
                    // "s.visits.country", which must be in ColumnAliasMap to be pushed.
                    var columnAlias = $"{objectDefinition.SchemaName}.{objectDefinition.TableName}.{simpleFilter.Field.Name}";

                    if (!ColumnAliasMap.TryGetValue(
                            columnAlias,
                            out var matomoSegmentName))
                    {
                        continue;
                    }

                    // The mapped segment must also be in the catalogue, so a segment that Matomo
                    // did not report is never sent.
                    if (!customHeaders.TryGetValue(matomoSegmentName, out var segmentType))
                    {
                        continue;
                    }

                    string operatorText;

                    // Equals and NotEqual give "==" and "!=" for any type, Like gives "=@" only
                    // for "dimension", and MoreThan or LessThan give ">" or "<" only for "metric".
                    // Any other operator, or a wrong type, yields null and the filter is left out.
                    switch (simpleFilter.CompareOperator)
                    {
                        case CompareOperator.Like:
                            operatorText = segmentType == "dimension" ? "=@" : null;
                            break;
                        case CompareOperator.MoreThan:
                            operatorText = segmentType == "metric" ? ">" : null;
                            break;
                        case CompareOperator.LessThan:
                            operatorText = segmentType == "metric" ? "<" : null;
                            break;
                        case CompareOperator.Equals:
                            operatorText = "==";
                            break;
                        case CompareOperator.NotEqual:
                            operatorText = "!=";
                            break;
                        default:
                            operatorText = null;
                            break;
                    }

                    if (operatorText == null)
                    {
                        continue;
                    }

                    // Only LIKE values are reduced to their single text part; all other values are
                    // sent as their ToString text.
                    var value = simpleFilter.CompareOperator == CompareOperator.Like
                        ? ExtractSingleValue(simpleFilter.Value.ToString() ?? string.Empty)
                        : simpleFilter.Value.ToString();

                    // This also drops LIKE filters for which ExtractSingleValue returned null.
                    if (string.IsNullOrEmpty(value))
                    {
                        continue;
                    }

                    // Clauses are joined by ';'. With a dimension segment a under Like '%fox%' and
                    // a metric segment b under MoreThan 5, the result is "a=@fox;b>5".
                    if (expression.Length > 0)
                    {
                        expression.Append(';');
                    }

                    expression.Append(matomoSegmentName);
                    expression.Append(operatorText);
                    // Only the value is escaped; the segment name and operator text are appended
                    // as they are.
                    expression.Append(EscapeSegmentValue(value));
                }
            }

            // Null when every filter was skipped, which GetServerSideFilters treats as nothing to
            // push.
            return expression.Length > 0 ? expression.ToString() : null;
        }

        /// <summary>
        /// Encodes ';' and ',' inside a value, so they are not read as and/or separators.
        /// </summary>
        private static string EscapeSegmentValue(string value)
        {
            // For example "x;y,z" becomes "x%3By%2Cz"; no other characters are changed.
            return value.Replace(";", "%3B").Replace(",", "%2C");
        }

        /// <summary>
        /// Converts a LIKE filter value to the text for Matomo's contains operator: the single
        /// text between the '%' wildcards. Returns null when the value holds a '_' wildcard,
        /// more than one text part or no text at all, in which case the filter stays on the client side.
        /// </summary>
        private static string ExtractSingleValue(string value)
        {
            // A '_' anywhere in the value rejects the whole value.
            if (value.IndexOf('_') >= 0)
            {
                return null;
            }

            // Splitting on '%' and keeping the non-empty parts: "%fox%" gives "", "fox", "" and
            // returns "fox"; "%a%b%" has two parts and returns null; "%%" has none and returns
            // null.
            var parts = value.Split('%');
            string pattern = null;

            foreach (var part in parts)
            {
                if (part.Length == 0)
                {
                    continue;
                }

                if (pattern != null)
                {
                    return null;
                }

                pattern = part;
            }

            return pattern;
        }

        public override string GetRemoteCorrelationIds(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Dictionary<string, string> httpHeaders)
        {
            // For example a RequestIdHeader value of "abc" gives "request: abc"; a missing header
            // map, a missing header or an empty value gives null.
            if (    httpHeaders == null
                 || !httpHeaders.TryGetValue(RequestIdHeader, out var remoteRequestId)
                 || string.IsNullOrEmpty(remoteRequestId))
            {
                return null;
            }

            return $"request: {remoteRequestId}";
        }

        /// <summary>
        /// The static property and the instance override below both return
        /// StaticThroughputHolder.Table, so both always give the same table.
        /// </summary>
        public static StaticThroughputTable StaticThroughputOfMatomoProvider =>
            StaticThroughputHolder.Table;

        public override StaticThroughputTable StaticThroughput => StaticThroughputOfMatomoProvider;

        public override PredefinedPackages GetPsqlPackages(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            // Double-checked locking: the unlocked check avoids the lock once packages exist, and
            // the check inside the lock makes sure only one thread builds them.
            if (predefinedPackages == null)
            {
                lock (psqlPackagesLock)
                {
                    if (predefinedPackages == null)
                    {
                        var packages = base.GetPsqlPackages(owner, executionOptions, sqlExecutionStep);

                        RegisterTableFunctions(owner, executionOptions, packages);

                        // The field is set only after RegisterTableFunctions has run, so a thread
                        // passing the unlocked check never gets packages without the table
                        // functions.
                        predefinedPackages = packages;
                    }
                }
            }

            return predefinedPackages;
        }
    }
}
