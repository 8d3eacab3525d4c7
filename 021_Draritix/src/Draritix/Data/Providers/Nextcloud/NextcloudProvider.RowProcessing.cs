/*
 * Turns Nextcloud JSON answers into table rows and shapes the requests that fetch them. Each
 * Process method walks one answer shape (a plain array, a keyed map, table rows with cell arrays,
 * labels, board stacks with cards or with assigned users). It builds or picks one JSON object per
 * row and hands it to AddRowsFromObject, which expands it through the shared extraction, fills
 * pseudo columns and appends the rows to the caller's list. When the container is missing or has
 * another shape, the Process methods return zeros instead of failing. The overrides decide whether
 * rows can be counted by probing offsets, build and read those probe requests, turn single-value
 * enumerations into parameter defaults, and fill path placeholders and a search term into the
 * service URL.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Swagger.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NSwag;

namespace Draritix.Data.Providers.Nextcloud
{
    /// <summary>
    /// Draritix Data Provider for Nextcloud servers.
    /// </summary>
    public partial class NextcloudProvider : SwaggerHttpProvider
    {
        /// <summary>
        /// Extracts all data from a JSON array of objects found at the container property of the <paramref name="keyedMap"/>.
        /// </summary>
        private (long, long) ProcessObjectArray(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ItemRouteTag keyedMap,
            JToken root,
            List<JsonWalkInfo> allFieldTypes,
            List<NamedArray> rows,
            ObjectDefinition objectDefinition,
            JsonDatabaseColumnDefinitionCollection fields,
            QueryObject queryObject,
            ParameterList parameters,
            AdditionalResultInformation additionalResultInformation,
            string schemaName,
            string tableName,
            HashSet<string> selectFields,
            string providerProperties,
            NamedArrayPool pool)
        {
            // An empty Name means the answer itself is the container. A NULL root with a
            // non-empty Name also ends in the no-array branch below.
            var navigationToken = string.IsNullOrEmpty(keyedMap.Name)
                ? root
                : root?[keyedMap.Name];

            // Anything other than a JSON array at that spot counts as no data, including a missing
            // property or an object.
            var navigationArray = navigationToken as JArray;

            if (navigationArray == null)
            {
                // The trace names the property and schema, so an answer of another shape can be
                // told apart from an empty one.
                DraritixTrace.WriteLine(owner, executionOptions, $"Nextcloud answered no array at '{keyedMap.Name}' for '{schemaName}'.", "itgenncl021", LoggingLevel.Debug);

                return (0L, 0L);
            }

            // The first count is rows produced, which can exceed the entries because one object
            // can expand into several rows.
            long foundRowCount = 0L;
            // The second count is the number of array entries that were objects, whether or not
            // they produced rows.
            long foundArrayCount = 0L;

            foreach (var arrayElement in navigationArray)
            {
                // Entries that aren't objects, such as numbers, strings or nulls, are skipped and
                // not counted.
                var arrayObject = arrayElement as JObject;

                if (arrayObject != null)
                {
                    foundArrayCount++;

                    // Rows go into the shared rows list in array order, after whatever rows the
                    // list already held.
                    foundRowCount += AddRowsFromObject(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        arrayObject,
                        allFieldTypes,
                        rows,
                        objectDefinition,
                        fields,
                        queryObject,
                        parameters,
                        additionalResultInformation,
                        schemaName,
                        tableName,
                        selectFields,
                        providerProperties,
                        pool);
                }
            }

            // The tuple order is rows first, then entries, the same as in ProcessKeyedMap.
            return (foundRowCount, foundArrayCount);
        }

        /// <summary>
        /// Extracts all data from a JSON map of keyed objects, injecting the map key into each object, depending on the <paramref name="keyedMap"/> type.
        /// </summary>
        private (long, long) ProcessKeyedMap(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ItemRouteTag keyedMap,
            JToken root,
            List<JsonWalkInfo> allFieldTypes,
            List<NamedArray> rows,
            ObjectDefinition objectDefinition,
            JsonDatabaseColumnDefinitionCollection fields,
            QueryObject queryObject,
            ParameterList parameters,
            AdditionalResultInformation additionalResultInformation,
            string schemaName,
            string tableName,
            HashSet<string> selectFields,
            string providerProperties,
            NamedArrayPool pool)
        {
            // An empty Name means the answer itself is the keyed map.
            var navigationToken = string.IsNullOrEmpty(keyedMap.Name)
                ? root
                : (root as JObject)?[keyedMap.Name];

            // Only an object qualifies as a keyed map; an array, a scalar or a missing property
            // returns zeros.
            var navigationObject = navigationToken as JObject;

            if (navigationObject == null)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Nextcloud answered no keyed map at '{keyedMap.Name}' for '{schemaName}'.", "itgenncl016", LoggingLevel.Debug);

                return (0L, 0L);
            }

            // Path names the column that receives each map key. It is checked only once a map is
            // found, so a missing map never raises this error.
            var keyColumnName = keyedMap.Path
                ?? throw new DraritixSystemException(owner, executionOptions, "itgenncl055", "Missing key column name.");

            long foundRowCount = 0L;
            long foundArrayCount = 0L;

            // For example, {"alice": {"quota": 5}, "bob": {"quota": 7}} with Path "user" and no
            // Filter becomes two objects, {quota: 5, user: alice} and {quota: 7, user: bob}, each
            // passed on as a row.
            foreach (var property in navigationObject.Properties())
            {
                // Map values that aren't objects are skipped and not counted.
                var mapObject = property.Value as JObject;

                if (mapObject != null)
                {
                    // Counted per object entry, even when its Filter property holds no array and
                    // the entry yields no rows.
                    foundArrayCount++;

                    // When Filter is set, it names an array inside each entry that is spread into
                    // one row per element, instead of using the entry itself as the row.
                    var arrayProperty = keyedMap.Filter;

                    if (string.IsNullOrEmpty(arrayProperty))
                    {
                        // This writes into the parsed answer object itself, and it replaces any
                        // property of the same name that the entry already has.
                        mapObject[keyColumnName] = property.Name;

                        foundRowCount += AddRowsFromObject(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            mapObject,
                            allFieldTypes,
                            rows,
                            objectDefinition,
                            fields,
                            queryObject,
                            parameters,
                            additionalResultInformation,
                            schemaName,
                            tableName,
                            selectFields,
                            providerProperties,
                            pool);
                    }
                    else
                    {
                        // With Filter "groups", Sort "group" and Path "user", {"alice": {"groups":
                        // ["admin", "staff"]}} yields {user: alice, group: admin} and {user:
                        // alice, group: staff}. A missing or non-array property yields no rows.
                        var valueArray = mapObject[arrayProperty] as JArray;

                        if (valueArray != null)
                        {
                            foreach (var valueToken in valueArray)
                            {
                                // Only the key and the element go into the new object; the entry's
                                // other properties aren't carried over. Without Sort, the element
                                // lands in a column named value.
                                var combinedObject
                                    = new JObject
                                    {
                                        [keyColumnName] = property.Name,
                                        [keyedMap.Sort ?? "value"] = valueToken
                                    };

                                foundRowCount
                                    += AddRowsFromObject(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        combinedObject,
                                        allFieldTypes,
                                        rows,
                                        objectDefinition,
                                        fields,
                                        queryObject,
                                        parameters,
                                        additionalResultInformation,
                                        schemaName,
                                        tableName,
                                        selectFields,
                                        providerProperties,
                                        pool);
                            }
                        }
                    }
                }
            }

            return (foundRowCount, foundArrayCount);
        }

        /// <summary>
        /// Adds a swagger table function parameter, making a required parameter without default optional when its specification allows a single value, which becomes the default.
        /// </summary>
        protected override void AddSwaggerTableFunctionParameter(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, OpenApiOperationDescription selectOperation, TableFunctionParameterList tableFunctionParameters, string name, string dotnetDataType, bool isRequired, object defaultValue, string documentation, string source)
        {
            // Only required parameters without a default are considered, and only when the
            // operation description is available to look them up.
            if (isRequired && defaultValue == null && selectOperation != null)
            {
                // The specification parameter is matched by name, ignoring case; when none
                // matches, nothing changes.
                var specificationParameter = selectOperation.Operation.ActualParameters?.FirstOrDefault(_ => string.Equals(_.Name, name, StringComparison.OrdinalIgnoreCase));

                // Taking two values is enough to tell exactly one value from several without
                // reading the whole enumeration.
                var enumeration = specificationParameter?.ActualTypeSchema?.Enumeration?.Take(2).ToArray();

                // With a single allowed value the caller can leave the parameter out. An
                // enumeration of only "json" makes it optional with default "json", while two or
                // more values leave it required.
                if (enumeration is { Length: 1 })
                {
                    isRequired = false;

                    // When the data type name resolves to a type, the value is converted to it;
                    // otherwise the raw enumeration value becomes the default.
                    var targetType = DotnetDataType.GetType(owner, executionOptions, dotnetDataType, false);

                    defaultValue = targetType != null
                        ? DataUtility.ConvertTo(owner, executionOptions, targetType, enumeration[0], null, false)
                        : enumeration[0];
                }
            }

            // Changed or not, every parameter is passed on to the base implementation, which does
            // the actual adding.
            base.AddSwaggerTableFunctionParameter(owner, executionOptions, sqlExecutionStep, selectOperation, tableFunctionParameters, name, dotnetDataType, isRequired, defaultValue, documentation, source);
        }

        /// <summary>
        /// Determines whether rows can be counted by probing offsets: only for a fixed item route without filter property and a query without filters.
        /// </summary>
        protected override bool CanCountRowsByOffsetProbe(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ODataObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters)
        {
            // All three conditions must hold: the tag is an item route marked fixed, it has no
            // Filter property that spreads entries into several rows, and the query has no filters
            // that would drop rows afterwards. Only then can counting container entries stand for
            // counting rows.
            return objectDefinition.Tag is ItemRouteTag { IsFixed: true } keyedMap
                   && keyedMap.Filter == null
                   && JsonProviderFromHttpBase.HasNoFilter(queryObject);
        }

        /// <summary>
        /// Returns the count probe request URL: the data service URL carrying how many rows to skip and the number of rows to answer.
        /// </summary>
        protected override string GetRowCountProbeUrl(GlobalState owner, ExecutionOptions executionOptions, ODataObjectDefinition objectDefinition, string url, long offset, int limit)
        {
            // The offset and limit are written under the provider's OffsetParameter and
            // LimitParameter names, for example asking for 50 rows after skipping 100.
            return JsonProviderFromHttpBase.SetRowCountProbeQueryParameters(url, OffsetParameter, offset, LimitParameter, limit);
        }

        /// <summary>
        /// Counts the rows in a probe answer, the entries of the container of the item route.
        /// </summary>
        protected override int CountRowsInRowCountProbeAnswer(GlobalState owner, ExecutionOptions executionOptions, ODataObjectDefinition objectDefinition, string answer, int limit)
        {
            // An empty answer, or a definition without an item route tag, can't be counted, so
            // this throws instead of returning zero.
            if (string.IsNullOrWhiteSpace(answer) || objectDefinition.Tag is not ItemRouteTag keyedMap)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenagg100", "Nextcloud answered nothing to a request of a count by probing offsets.");
            }

            // Invalid JSON makes the parse throw, before any status is looked at.
            var root = JToken.Parse(answer);

            // The OCS envelope carries its own status code at ocs.meta.statuscode. Both 200 and
            // 100 are accepted; any other value fails, and so does a missing code, which compares
            // as null.
            var statusCode = (int?) root.SelectToken("ocs.meta.statuscode")?.Value<int?>();

            if (statusCode != (int) HttpStatusCode.OK && statusCode != (int) HttpStatusCode.Continue)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenagg100", $"Nextcloud answered status {statusCode} to a request of a count by probing offsets.");
            }

            // The data is read below OcsDataKey, and then below Name when that is set, the same
            // container the rows are read from.
            var data = root.SelectToken(OcsDataKey);

            var container = string.IsNullOrEmpty(keyedMap.Name) ? data : data?[keyedMap.Name];

            // An object is counted by its properties, matching how a keyed map yields one entry
            // per property, and an array by its elements. A scalar, a null or a missing container
            // fails.
            return container switch
                   {
                       JObject containerObject => containerObject.Count,
                       JArray containerArray => containerArray.Count,
                       _ => throw new DraritixSystemException(owner, executionOptions, "itgenagg100", "Nextcloud answered no entries to a request of a count by probing offsets.")
                   };
        }

        /// <summary>
        /// Determines the client side filters and service URLs. Tables of an application that is not enabled make no request. For item routes and tables, path parameters are filled in and a search term is added when possible.
        /// </summary>
        protected override void GetServerSideFilters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string dataObject, string requestedObject, ODataObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject queryObject, ParameterList parameters, string baseServiceUrl, out Dictionary<string, List<SimpleFilter>> clientSideFilters, out string[] serviceUrls)
        {
            // Item routes and Nextcloud tables are handled below; every other object goes to the
            // base implementation after the application check.
            var dataObjectDefinition = objectDefinition.Tag;

            if (dataObjectDefinition is not ItemRouteTag
                && dataObjectDefinition is not NextcloudTableTag)
            {
                // The application is resolved from the schema name. When none resolves, the check
                // is skipped and the base implementation runs.
                var appCandidate = ResolveApp(owner, executionOptions, objectDefinition.SchemaName);

                if (appCandidate != null && !IsApplicationEnabled(owner, executionOptions, appCandidate))
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Application '{appCandidate}' is not installed on this Nextcloud server; '{dataObject}' answers no rows and makes no request.", "itgenncl018", LoggingLevel.Info);

                    // An empty URL list with no client side filters means no request is sent, and
                    // the object answers no rows.
                    clientSideFilters = null;
                    serviceUrls       = Array.Empty<string>();

                    return;
                }

                base.GetServerSideFilters(owner, executionOptions, sqlExecutionStep, dataObject, requestedObject, objectDefinition, fields, queryObject, parameters, baseServiceUrl, out clientSideFilters, out serviceUrls);

                return;
            }

            // Stays null when the query has no filters, so no client side filtering is set up.
            clientSideFilters = null;

            if (queryObject?.FilterGroups != null && queryObject.HasAnyFilter)
            {
                // The dictionary is sized to the filter count and filled group by group through
                // GetServerSideFiltersRecursive, using the fields and the data object name.
                clientSideFilters = new Dictionary<string, List<SimpleFilter>>(queryObject.FilterCount);

                foreach (var filterGroup in queryObject.FilterGroups)
                {
                    GetServerSideFiltersRecursive(owner, executionOptions, filterGroup, fields, dataObject, clientSideFilters);
                }
            }

            var serviceUrl = baseServiceUrl;

            // Replace the path parameters with the values of the known table function parameters.

            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    // Every occurrence of the placeholder is replaced. For example,
                    // .../boards/{boardId}/stacks with a parameter boardId becomes the URL holding
                    // that parameter's formatted value.
                    var searchFor = "{" + parameter.Name + "}";

                    if (serviceUrl.Contains(searchFor))
                    {
                        serviceUrl = serviceUrl.Replace(searchFor, FormatFieldValue(objectDefinition, parameter.Value));
                    }
                }
            }

            // Parameters are substituted first, so a primary key placeholder already filled by a
            // parameter of the same name is no longer found here.
            if (objectDefinition.PrimaryKeyField != null)
            {
                var searchFor = "{" + objectDefinition.PrimaryKeyField + "}";

                if (serviceUrl.Contains(searchFor))
                {
                    // The first equality filter on the primary key column supplies the value, and
                    // only when every filter is AND-ed. Without such a filter the placeholder stays
                    // in the URL as it is.
                    var primaryKeyFilter = queryObject != null && queryObject.AreAllFiltersAnd
                        ? queryObject.GetAllFilters().FirstOrDefault(_ => _.CompareOperator == CompareOperator.Equals && SqlUtility.ColumnNameComparer.Equals(_.Field?.Name, objectDefinition.PrimaryKeyField))
                        : null;

                    if (primaryKeyFilter != null)
                    {
                        serviceUrl = serviceUrl.Replace(searchFor, FormatFieldValue(objectDefinition, primaryKeyFilter.Value));
                    }
                }
            }

            // Narrow the collection server side with a search term when possible. The filters are still applied here again.

            var searchTerm = GetSearchTerm(owner, executionOptions, queryObject);

            if (!string.IsNullOrEmpty(searchTerm))
            {
                // If adding the parameter gives no URL, the URL stays as it was, without a search
                // term.
                serviceUrl = HttpHelper.AddQueryParameterToUrl(serviceUrl, SearchParameter, searchTerm) ?? serviceUrl;

                // Only the length of the term is logged, not the term itself.
                DraritixTrace.WriteLine(owner, executionOptions, $"Narrowing '{dataObject}' on the platform with a search term of {searchTerm.Length:N0} characters; the filters themselves are still applied here.", "itgenncl017", LoggingLevel.Debug, default(DateTime?), null, default(double?), searchTerm.Length);
            }

            // Objects handled here always get exactly one service URL.
            serviceUrls = new[] { serviceUrl };
        }

        /// <summary>
        /// Retrieves a search term to narrow the collection with server side when this query object holds a filter on a searchable column: an exact value or a LIKE containing a single term.
        /// </summary>
        private static string GetSearchTerm(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject)
        {
            // An OR anywhere could let rows that lack the term match, so only all-AND queries get
            // a term. Without filters there is nothing to search for.
            if (queryObject?.FilterGroups == null || !queryObject.HasAnyFilter || !queryObject.AreAllFiltersAnd)
            {
                return null;
            }

            foreach (var filterGroup in queryObject.FilterGroups)
            {
                foreach (var filter in filterGroup.SimpleFilters)
                {
                    // Only filters on a column listed in IdColumnNames, compared ignoring case,
                    // supply a term.
                    if (filter.Field != null
                        && IdColumnNames.Contains(filter.Field.Name, StringComparer.OrdinalIgnoreCase))
                    {
                        var text = filter.Value?.ToString();

                        if (!string.IsNullOrEmpty(text))
                        {
                            // Equals uses the text as it is, LIKE uses the single literal between
                            // its wildcards, and any other operator gives no term.
                            var searchTerm
                                = filter.CompareOperator switch
                                  {
                                      CompareOperator.Equals
                                          => text,
                                      CompareOperator.Like
                                          => ExtractLikeLiteral(text),
                                      _
                                          => null
                                  };

                            // Terms shorter than two characters are passed over, and the search
                            // continues with the next filter; the first qualifying filter wins. So
                            // name LIKE '%an%' gives "an", while name = 'A' gives no term from
                            // that filter.
                            if (!string.IsNullOrEmpty(searchTerm) && searchTerm.Length >= 2)
                            {
                                return searchTerm;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Retrieves the term of a wildcard LIKE when it only states that the text contains the term, as underscores or more than one term would state something different.
        /// </summary>
        private static string ExtractLikeLiteral(string pattern)
        {
            // An underscore stands for any single character, so such a pattern can't be reduced to
            // a literal term.
            if (pattern.IndexOf('_') >= 0)
            {
                return null;
            }

            // Splitting on % leaves empty segments for leading, trailing and doubled wildcards,
            // and these are ignored below.
            var segments = pattern.Split('%');

            string term = null;

            foreach (var segment in segments)
            {
                if (segment.Length != 0)
                {
                    // A second non-empty segment means two terms in a fixed order, which no single
                    // search term can express.
                    if (term != null)
                    {
                        return null;
                    }

                    term = segment;
                }
            }

            // Both %ann% and ann% give "ann", and a pattern without % gives the whole text.
            // Patterns such as %a%b% or a lone % give null.
            return term;
        }

        /// <summary>
        /// Increments the number in the offset query parameter in the <paramref name="url"/> by <paramref name="increment"/> rows, NULL when the URL holds no such number.
        /// </summary>
        private static string ShiftOffsetInUrl(GlobalState owner, ExecutionOptions executionOptions, string url, int increment)
        {
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }

            // The first occurrence of the name followed by an equals sign is used, found while
            // ignoring case.
            var searchFor = OffsetParameter + "=";

            var index = url.IndexOf(searchFor, StringComparison.OrdinalIgnoreCase);

            if (index < 0)
            {
                return null;
            }

            var start = index + searchFor.Length;
            var end   = start;

            // Only the run of digits right after the equals sign is read; a sign or any other
            // character ends it.
            while (end < url.Length && char.IsDigit(url[end]))
            {
                end++;
            }

            // An empty value, as in an offset followed directly by &, has no number to shift.
            if (end == start)
            {
                return null;
            }

            // A run of digits too long for an int fails to parse and gives null.
            if (!int.TryParse(url[start..end], NumberStyles.Integer, CultureInfo.InvariantCulture, out var queryNumber))
            {
                return null;
            }

            // Only the number is swapped and the rest of the URL stays as it is: an offset of 40
            // with an increment of 20 becomes 60, and a following limit is kept.
            return url[..start] + (queryNumber + increment).ToString(CultureInfo.InvariantCulture) + url[end..];
        }

        /// <summary>
        /// Extracts all data from a row as a JSON object (and child rows), not depended on missing properties.
        /// </summary>
        private long AddRowsFromObject(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            JObject rowObject,
            List<JsonWalkInfo> allFieldTypes,
            List<NamedArray> rows,
            ObjectDefinition objectDefinition,
            JsonDatabaseColumnDefinitionCollection fields,
            QueryObject queryObject,
            ParameterList parameters,
            AdditionalResultInformation additionalResultInformation,
            string schemaName,
            string tableName,
            HashSet<string> selectFields,
            string providerProperties,
            NamedArrayPool pool)
        {
            // The extraction can yield several rows for one object, so the count reports rows
            // added, not objects.
            long foundRowCount = 0L;

            // Each yielded row comes with a reference to the JSON value it was read from, and the
            // pseudo column step uses that reference.
            foreach (var (row, valueReference) in ExtractRowFromJsonData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters, null, allFieldTypes, JsonValueRef.Of(owner, executionOptions, rowObject), tableName, schemaName, providerProperties, pool))
            {
                // Pseudo columns are filled before a row joins the list, so callers never receive
                // a row without them.
                FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, objectDefinition, valueReference, row, fields, additionalResultInformation, selectFields, providerProperties);

                rows.Add(row);

                foundRowCount++;
            }

            return foundRowCount;
        }

        /// <summary>
        /// Extracts all rows from a JSON array of table rows, one row per cell in their 'data' arrays.
        /// </summary>
        private long ProcessDataRows(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            JToken root,
            List<JsonWalkInfo> allFieldTypes,
            List<NamedArray> rows,
            ObjectDefinition objectDefinition,
            JsonDatabaseColumnDefinitionCollection fields,
            QueryObject queryObject,
            ParameterList parameters,
            AdditionalResultInformation additionalResultInformation,
            string schemaName,
            string tableName,
            HashSet<string> selectFields,
            string providerProperties,
            NamedArrayPool pool)
        {
            // Any answer other than an array yields no rows.
            if (root is not JArray rootArray)
            {
                return 0L;
            }

            long foundRowCount = 0L;

            foreach (var jsonToken in rootArray)
            {
                var jsonObject = jsonToken as JObject;

                if (jsonObject != null)
                {
                    // Entries without a data array, and cells that aren't objects, are skipped.
                    var jsonArray = jsonObject["data"] as JArray;

                    if (jsonArray != null)
                    {
                        foreach (var element in jsonArray)
                        {
                            var elementObject = element as JObject;

                            if (elementObject != null)
                            {
                                // Each cell becomes its own object from copies of the row's id and
                                // tableId and the cell's columnId and value. A row {"id": 3,
                                // "tableId": 1} with two cells in data therefore gives two rows,
                                // both with row_id 3 and table_id 1.
                                var rowObject
                                    = new JObject
                                    {
                                        ["row_id"] = jsonObject["id"]?.DeepClone(),
                                        ["table_id"] = jsonObject["tableId"]?.DeepClone(),
                                        ["column_id"] = elementObject["columnId"]?.DeepClone(),
                                        ["value"] = elementObject["value"]?.DeepClone()
                                    };

                                foundRowCount += AddRowsFromObject(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    rowObject,
                                    allFieldTypes,
                                    rows,
                                    objectDefinition,
                                    fields,
                                    queryObject,
                                    parameters,
                                    additionalResultInformation,
                                    schemaName,
                                    tableName,
                                    selectFields,
                                    providerProperties,
                                    pool);
                            }
                        }
                    }
                }
            }

            return foundRowCount;
        }

        /// <summary>
        /// Extracts all rows from a JSON array of objects, not depended on missing properties.
        /// </summary>
        private long ProcessObjectList(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            JToken root,
            List<JsonWalkInfo> allFieldTypes,
            List<NamedArray> rows,
            ObjectDefinition objectDefinition,
            JsonDatabaseColumnDefinitionCollection fields,
            QueryObject queryObject,
            ParameterList parameters,
            AdditionalResultInformation additionalResultInformation,
            string schemaName,
            string tableName,
            HashSet<string> selectFields,
            string providerProperties,
            NamedArrayPool pool)
        {
            // Any answer other than an array yields no rows; object entries are passed on as they
            // are, and other entries are skipped.
            if (root is not JArray rootArray)
            {
                return 0L;
            }

            long foundRowCount = 0L;

            foreach (var jsonToken in rootArray)
            {
                var jsonObject = jsonToken as JObject;

                if (jsonObject != null)
                {
                    foundRowCount
                        += AddRowsFromObject(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            jsonObject,
                            allFieldTypes,
                            rows,
                            objectDefinition,
                            fields,
                            queryObject,
                            parameters,
                            additionalResultInformation,
                            schemaName,
                            tableName,
                            selectFields,
                            providerProperties,
                            pool);
                }
            }

            return foundRowCount;
        }

        /// <summary>
        /// Extracts all rows from a JSON object holding an array of labels (objects).
        /// </summary>
        private long ProcessLabels(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            JToken root,
            List<JsonWalkInfo> allFieldTypes,
            List<NamedArray> rows,
            ObjectDefinition objectDefinition,
            JsonDatabaseColumnDefinitionCollection fields,
            QueryObject queryObject,
            ParameterList parameters,
            AdditionalResultInformation additionalResultInformation,
            string schemaName,
            string tableName,
            HashSet<string> selectFields,
            string providerProperties,
            NamedArrayPool pool)
        {
            // The answer must be an object holding a labels array; otherwise no rows are produced.
            if (root is not JObject rootObject || rootObject["labels"] is not JArray labelsArray)
            {
                return 0L;
            }

            long foundRowCount = 0L;

            foreach (var jsonToken in labelsArray)
            {
                var jsonObject = jsonToken as JObject;

                // Label entries that aren't objects are skipped.
                if (jsonObject != null)
                {
                    foundRowCount
                        += AddRowsFromObject(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            jsonObject,
                            allFieldTypes,
                            rows,
                            objectDefinition,
                            fields,
                            queryObject,
                            parameters,
                            additionalResultInformation,
                            schemaName,
                            tableName,
                            selectFields,
                            providerProperties,
                            pool);
                }
            }

            return foundRowCount;
        }

        /// <summary>
        /// Extracts all rows from a JSON array of stacks (objects) of objects (named 'cards').
        /// </summary>
        private long ProcessBoardCards(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            JToken root,
            List<JsonWalkInfo> allFieldTypes,
            List<NamedArray> rows,
            ObjectDefinition objectDefinition,
            JsonDatabaseColumnDefinitionCollection fields,
            QueryObject queryObject,
            ParameterList parameters,
            AdditionalResultInformation additionalResultInformation,
            string schemaName,
            string tableName,
            HashSet<string> selectFields,
            string providerProperties,
            NamedArrayPool pool)
        {
            // The answer is read as an array of stacks; any other shape yields no rows.
            if (root is not JArray rootArray)
            {
                return 0L;
            }

            long foundRowCount = 0L;

            foreach (var jsonToken in rootArray)
            {
                var jsonObject = jsonToken as JObject;

                if (jsonObject != null)
                {
                    // Stacks without a cards array, and cards that aren't objects, are skipped.
                    var jsonArray = jsonObject["cards"] as JArray;

                    if (jsonArray != null)
                    {
                        foreach (var element in jsonArray)
                        {
                            var elementObject = element as JObject;

                            if (elementObject != null)
                            {
                                // The card is cloned and the stack's boardId is written into the
                                // clone, so the answer stays unchanged. A boardId the card already
                                // carries is replaced by the stack's value.
                                var rowObject
                                    = (JObject) elementObject.DeepClone();

                                rowObject["boardId"] = jsonObject["boardId"]?.DeepClone();

                                foundRowCount += AddRowsFromObject(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    rowObject,
                                    allFieldTypes,
                                    rows,
                                    objectDefinition,
                                    fields,
                                    queryObject,
                                    parameters,
                                    additionalResultInformation,
                                    schemaName,
                                    tableName,
                                    selectFields,
                                    providerProperties,
                                    pool);
                            }
                        }
                    }
                }
            }

            // One row per card, for every card in every stack.
            return foundRowCount;
        }

        /// <summary>
        /// Extracts all rows from a JSON structure of stacks (objects) of objects (named 'cards') of objects (named 'assignedUsers').
        /// </summary>
        private long ProcessCardAssignees(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            JToken root,
            List<JsonWalkInfo> allFieldTypes,
            List<NamedArray> rows,
            ObjectDefinition objectDefinition,
            JsonDatabaseColumnDefinitionCollection fields,
            QueryObject queryObject,
            ParameterList parameters,
            AdditionalResultInformation additionalResultInformation,
            string schemaName,
            string tableName,
            HashSet<string> selectFields,
            string providerProperties,
            NamedArrayPool pool)
        {
            // The answer is read as an array of stacks; any other shape yields no rows.
            if (root is not JArray rootArray)
            {
                return 0L;
            }

            long foundRowCount = 0L;

            foreach (var jsonToken in rootArray)
            {
                var jsonObject = jsonToken as JObject;

                if (jsonObject != null)
                {
                    var jsonArray = jsonObject["cards"] as JArray;

                    if (jsonArray != null)
                    {
                        foreach (var element in jsonArray)
                        {
                            var elementObject = element as JObject;

                            if (elementObject != null)
                            {
                                // Cards without an assignedUsers array yield no rows.
                                var userArray = elementObject["assignedUsers"] as JArray;

                                if (userArray != null)
                                {
                                    foreach (var userObject in userArray)
                                    {
                                        // Entries in assignedUsers that aren't objects are
                                        // skipped.
                                        if (userObject is JObject userToken)
                                        {
                                            // Each row holds the cloned user object's properties
                                            // plus the stack's boardId, with nothing of the card
                                            // itself.
                                            var rowObject
                                                = (JObject) userToken.DeepClone();

                                            rowObject["boardId"] = jsonObject["boardId"]?.DeepClone();

                                            foundRowCount += AddRowsFromObject(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                rowObject,
                                                allFieldTypes,
                                                rows,
                                                objectDefinition,
                                                fields,
                                                queryObject,
                                                parameters,
                                                additionalResultInformation,
                                                schemaName,
                                                tableName,
                                                selectFields,
                                                providerProperties,
                                                pool);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // One row per assignment, so a user assigned to two cards appears twice.
            return foundRowCount;
        }
    }
}
