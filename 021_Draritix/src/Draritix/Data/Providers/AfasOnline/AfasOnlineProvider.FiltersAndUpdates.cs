using System.Globalization;
using System.Text;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.AfasOnline;

/// <summary>
/// Provider communication with AFAS OnLine.
/// </summary>
public partial class AfasOnlineProvider :
    JsonProviderFromHttpBase
{
    /// <summary>
    /// Reads JSON data into a list of rows.
    ///
    /// Referred in subclasses to perform specific transformations required for the connector given its (error) response structure.
    /// </summary>
    /// <param name="owner">Owner of the current execution; any created sessions belong to this owner.</param>
    /// <param name="executionOptions">Options for execution such as timings and tracings.</param>
    /// <param name="sqlExecutionStep">Step being executed leading to this request.</param>
    /// <param name="token">JSON value tree from the HTTP response.</param>
    /// <param name="executionStatistics">Shared logical session cache.</param>
    /// <param name="basePath">Normalized base path which helps to calculate the reltive index.</param>
    /// <param name="allFieldTypes">List to receive the iterated JValue tokens.</param>
    /// <param name="rows">Parsed rows ready for inclusion in the (named) array result.</param>
    /// <param name="objectDefinition">Object to be read.</param>
    /// <param name="fields">Fields in the data extracted.</param>
    /// <param name="queryObject">Information about filters and pagination</param>
    /// <param name="parameters">Parameters required to perform the request.</param>
    /// <param name="rowsRetrieved">Reference counter for the number of output rows so far in the query.</param>
    /// <param name="additionalResultInformation">Holder for additional information which should be included in the next level of result.</param>
    /// <param name="url">Base URL for the current request.</param>
    /// <param name="partitionCode">Partition being processed; value is subconnector-specific.</param>
    /// <param name="selectFields">The fields to return to the user.</param>
    /// <param name="namedArrayPool">Pool to create rows within.</param>
    /// <returns>Tuple indicating (a boolean) whether more pagination was detected and (a string) a partly or fully built URL for the next page.</returns>
    protected override (bool, string) ReadDataFromJsonToken(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        JsonValueRef token,
        ExecutionStatistics executionStatistics,
        string basePath,
        List<JsonWalkInfo> allFieldTypes,
        List<NamedArray> rows,
        ObjectDefinition objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject queryObject,
        ParameterList parameters,
        ref long rowsRetrieved,
        AdditionalResultInformation additionalResultInformation,
        string url,
        string partitionCode,
        HashSet<string> selectFields,
        string fullQualifiedNameOverrule,
        NamedArrayPool namedArrayPool)
    {
        if (token == null)
        {
            return (false, null);
        }

        try
        {
            // A null objectDefinition gives a null schema name and ends in the default branch.
            switch (objectDefinition?.SchemaName)
            {
                case "GetConnector":

                    var rowsPart = token["rows"];

                    if (rowsPart != null)
                    {
                        var rowsFromPart = ExtractRowsFromJsonData(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            objectDefinition,
                            queryObject,
                            parameters,
                            rows,
                            basePath,
                            allFieldTypes,
                            rowsPart,
                            fields,
                            additionalResultInformation,
                            partitionCode,
                            selectFields,
                            url,
                            fullQualifiedNameOverrule,
                            namedArrayPool
                        );

                        IncreaseLogicalSessionIORows(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            executionStatistics,
                            rowsFromPart
                        );

                        // rowsRetrieved adds the rows that ExtractRowsFromJsonData reports. The
                        // paging test below counts the raw children of "rows" instead, so both
                        // numbers can differ.
                        rowsRetrieved += rowsFromPart;

                        var rowsInResponse = rowsPart.Children.Count;

                        var takeCount = token["take"]?.ToObject<int>();
                        var skipCount = token["skip"]?.ToObject<int>();

                        // A further page is requested only when the page came back full. A short
                        // page ends paging, and so does a response without "take", because
                        // comparing a count with a null int never matches. Example: skip 200 and
                        // take 100 with 100 rows gives skip=300 for the next URL.
                        if (rowsInResponse == takeCount)
                        {
                            int skipAdjusted;
                            if (skipCount != null && takeCount != null)
                            {
                                skipAdjusted = (int)skipCount + (int)takeCount;
                            }
                            else
                            {
                                // Here "take" is present but "skip" is not. The next skip is the
                                // calculated page size, which only lines up when this response was
                                // the first page starting at zero.
                                skipAdjusted = GetCalculatedPageSize(
                                    owner,
                                    executionOptions
                                );
                            }

                            // A null URL becomes empty, so the next-page URL consists of the skip
                            // parameter alone.
                            if (string.IsNullOrEmpty(url))
                            {
                                url = string.Empty;
                            }

                            var nextUrl = HttpHelper.AddQueryParameterToUrl(
                                url,
                                "skip",
                                skipAdjusted.ToString()
                            );

                            return (true, nextUrl);
                        }
                        else
                        {
                            return (false, null);
                        }
                    }
                    else
                    {
                        // A GetConnector response without a "rows" section is an error, not an
                        // empty result.
                        throw new ValidationException(owner,
                            executionOptions,
                            "itgenaoe071",
                            StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_aoe071_msg_par1", "The answer of AFAS Profit for '{0}' has no rows."),
                                objectDefinition.TableName
                            )
                        );
                    }

                case "ReportConnector":

                    var filedata = token["filedata"];
                    var mimetypeReport = token["mimetype"];

                    // The capacity of 2 matches the two columns set below.
                    var resultRow = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, 2);

                    var base64 = filedata?.ToObject<string>();
                    // An absent or empty filedata leaves the column unset rather than an empty
                    // byte array. Invalid base64 throws a FormatException, which the catch below
                    // extends with the base path.
                    if (!string.IsNullOrEmpty(base64))
                    {
                        resultRow["filedata"] = Convert.FromBase64String(base64);
                    }

                    resultRow["mimetype"] = mimetypeReport?.ToObject<string>();

                    IncreaseLogicalSessionIORows(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        executionStatistics,
                        1
                    );

                    rows.Add(resultRow);

                    return (false, null);

                case "FileConnector":
                case "SubjectConnector":

                    var filename = token["filename"];
                    var filedataFile= token["filedata"];
                    var mimetype = token["mimetype"];

                    var resultRowFile = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, 3);
                    resultRowFile["filename"] = filename?.ToObject<string>();
                    var base64File = filedataFile?.ToObject<string>();
                    if (!string.IsNullOrEmpty(base64File))
                    {
                        resultRowFile["filedata"] = Convert.FromBase64String(base64File);
                    }

                    resultRowFile["mimetype"] = mimetype?.ToObject<string>();

                    IncreaseLogicalSessionIORows(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        executionStatistics,
                        1
                    );

                    rows.Add(resultRowFile);

                    return (false, null);

                case "VersionConnector":

                    var resultRowVersion = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, 1);
                    var version = token["version"];
                    resultRowVersion["version"] = version?.ToObject<string>();

                    IncreaseLogicalSessionIORows(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        executionStatistics,
                        1
                    );

                    rows.Add(resultRowVersion);

                    return (false, null);

                case "MetaInfoConnector":

                    if (objectDefinition.TableName == "metainfo")
                    {
                        // Both the metainfo and the connectors tables call EnsureConnectorsListed
                        // before reading the token.
                        EnsureConnectorsListed(
                            owner,
                            executionOptions,
                            token);

                        var info = token["info"];

                        var metaInfoSection = info?["envid"]?.ToObject<string>();

                        var authorizationGroup  = info?["group"]?.ToObject<string>();
                        var resultRowMetaInfo = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, 10);

                        resultRowMetaInfo["environment_id"] = metaInfoSection;
                        resultRowMetaInfo["environment_type"] = DetermineEnvironmentType(metaInfoSection);
                        resultRowMetaInfo["subscription_number"] = SubscriptionNumber;
                        resultRowMetaInfo["app_name"] = info?["appName"]?.ToObject<string>();
                        resultRowMetaInfo["authorization_group"] = authorizationGroup;
                        resultRowMetaInfo["user_log_on_code"] = ExtractUserLogOnCode(authorizationGroup);
                        resultRowMetaInfo["token_expiry"] = info?["tokenExpiry"]?.ToObject<string>();
                        // A count stays null when the section is absent, which differs from zero
                        // for an empty section.
                        resultRowMetaInfo["get_connectors_count"] = token["getConnectors"]?.Children.Count;
                        resultRowMetaInfo["update_connectors_count"] = token["updateConnectors"]?.Children.Count;
                        resultRowMetaInfo["custom_connectors_count"] = token["customConnectors"]?.Children.Count;

                        IncreaseLogicalSessionIORows(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            executionStatistics,
                            1
                        );

                        rows.Add(resultRowMetaInfo);

                        return (false, null);
                    }

                    if (objectDefinition.TableName == "connectors")
                    {
                        EnsureConnectorsListed(
                            owner,
                            executionOptions,
                            token);

                        // One top-level section per connector type.
                        (string ConnectorType, string SectionName)[] connectorSections =
                        {
                            ("get", "getConnectors"),
                            ("update", "updateConnectors"),
                            ("custom", "customConnectors")
                        };

                        foreach (var section in connectorSections)
                        {
                            var connectorSection = token[section.SectionName];

                            if (connectorSection != null)
                            {
                                foreach (var connector in connectorSection.Children)
                                {
                                    // The capacity of 3 matches connector_type, id and
                                    // description.
                                    var resultRowConnector = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, 3);

                                    resultRowConnector["connector_type"] = section.ConnectorType;
                                    resultRowConnector["id"] = connector["id"]?.ToObject<string>();
                                    resultRowConnector["description"] = connector["description"]?.ToObject<string>();

                                    IncreaseLogicalSessionIORows(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        executionStatistics,
                                        1
                                    );

                                    rows.Add(resultRowConnector);

                                    rowsRetrieved++;
                                }
                            }
                        }
                        
                        return (false, null);
                    }
                    else
                    {
                        // A MetaInfoConnector table other than metainfo or connectors gets the
                        // same error as an unknown schema.
                        throw new DraritixSystemException(owner,
                            executionOptions,
                            "itgenaoe016",
                            "Unknown or undefined schema '" + objectDefinition?.SchemaName + "'."
                        ) {};
                    }

                default:

                    throw new DraritixSystemException(owner,
                        executionOptions,
                        "itgenaoe016",
                        "Unknown or undefined schema '" + objectDefinition?.SchemaName + "'."
                    ) {};
            }
        }
        catch (Exception exception)
        {
            // The base path is added to the exception data of any failure. "throw;" then keeps the
            // original stack trace.
            exception.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-afasonline-read-data-from-json-token-base-path",
                basePath
            );

            throw;
        }
    }

    /// <summary>
    /// Retrieves filters to be posted to the service based on the requested object and the provided SQL expression.
    /// Referred in subclasses to offer information which filters are supported by the OData service and which should be
    /// left to client-side application of filter expressions.
    /// </summary>
    /// <param name="owner">Owner of the current execution; any created sessions belong to this owner.</param>
    /// <param name="executionOptions">Options for execution such as timings and tracings.</param>
    /// <param name="sqlExecutionStep">Step being executed leading to this request.</param>
    /// <param name="dataObject">Object being retrieved from the service.</param>
    /// <param name="requestedObject">Requested and optionally aliased (with both <i>AS</i> and a simple space) object being requested in the query.</param>
    /// <param name="objectDefinition">Object being queried.</param>
    /// <param name="fields">Fields to be returned from the object.</param>
    /// <param name="queryObject">QueryObject to be handled by this method.</param>
    /// <param name="parameters">Parameters required to perform the request.</param>
    /// <param name="baseServiceUrl">Service URL which in itself is an URL and doesn't require URL escaping.</param>
    /// <param name="clientSideFilters">Filters still to be applied at the Draritix SQL layer.</param>
    /// <param name="serviceUrls">Array of filtered service URLs to retrieve data from.</param>
    protected override void GetServerSideFilters(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string dataObject,
        string requestedObject,
        ODataObjectDefinition objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject queryObject,
        ParameterList parameters,
        string baseServiceUrl,
        out Dictionary<string, List<SimpleFilter>> clientSideFilters,
        out string[] serviceUrls)
    {
        var urlToUse = baseServiceUrl;

        var parameterCountProvided = parameters?.Count ?? 0;
        var parameterCountSupported = objectDefinition.TableFunctionParameters?.Count ?? 0;

        // The parameter counts must match exactly, and a null list on either side counts as zero.
        if (parameterCountSupported != parameterCountProvided)
        {
            // The list of expected parameters is only given as extra message text when the object
            // accepts parameters.
            var par1 = parameterCountSupported == 0 ? null: StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_sql_supply_parameters_par1"), objectDefinition.TableFunctionParameters?.ToString(", ", null, "(no name)", "(no parameters)", false));
            var msg  = StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_sql_aoe003_user_message_par3"), objectDefinition.TableName, parameterCountSupported, parameterCountProvided);

            throw new ValidationException(owner,
                executionOptions,
                "itgenaoe003",
                msg,
                par1
            ) { };
        }
        else if (objectDefinition.SchemaName == "UpdateConnector")
        {
            // An UpdateConnector cannot be read, so any select on it fails here before a URL is
            // built.
            throw new ValidationException(owner,
                executionOptions,
                "itgenaoe063",
                StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_aoe063_msg_par1", "The UpdateConnector '{0}' can only be written with insert, update and delete."),
                    objectDefinition.TableName
                ),
                TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_aoe063_hint", "Read the data through a GetConnector, such as the tables of the schema GetConnector.")
            ) { };
        }
        // The VersionConnector has no query parameters.
        // MetaInfoConnector has no query parameters.
        else if (objectDefinition.SchemaName == "VersionConnector" || objectDefinition.SchemaName == "MetaInfoConnector")
        {
            // Version and MetaInfo connectors get the base URL unchanged: no take, no filterJson
            // and no ordering.
            clientSideFilters = new(0);
            serviceUrls = new [] {urlToUse};

            return;
        }

        var pageSize = GetCalculatedPageSize(owner, executionOptions);

        if (objectDefinition.SchemaName == "GetConnector" &&
            queryObject is { HasAnyFilter: false } && queryObject.MaximumNumberOfRows > 0 &&
            queryObject.MaximumNumberOfRows < pageSize)
        {
            // The page is shrunk to the row limit only for GetConnector without any filter, where
            // the first rows returned are the rows wanted. A limit of zero or less leaves the page
            // size as is. Example: limit 10 and page size 1000 give take=10.
            pageSize = (int) queryObject.MaximumNumberOfRows;
        }

        // A '?' already in the URL, such as from the base URL, decides between '&' and '?'. The
        // same rule is used for every parameter appended below.
        if (urlToUse.Contains("?"))
        {
            urlToUse += $"&take={pageSize}";
        }
        else
        {
            urlToUse += $"?take={pageSize}";
        }

        var extraUrlParameters = GetParametersAsQueryString(owner, executionOptions, objectDefinition, parameters, null);
        if (!string.IsNullOrEmpty(extraUrlParameters))
        {
            if (urlToUse.Contains("?"))
            {
                urlToUse = urlToUse + "&" + extraUrlParameters;
            }
            else
            {
                urlToUse = urlToUse + "?" + extraUrlParameters;
            }
        }

        // Add query filter if applicable.

        if (queryObject!=null && queryObject.HasAnyFilter)
        {
            var filterValue = CreateAfasMetaFilter(owner, executionOptions, objectDefinition, queryObject);
            
            // An empty meta filter adds no filterJson, so all filtering is left to the client-side
            // filters.
            if (!string.IsNullOrEmpty(filterValue))
            {
                if (urlToUse.Contains("?"))
                {
                    urlToUse = urlToUse + "&filterJson=" + HttpHelper.UrlEncode(owner, executionOptions, filterValue);
                }
                else
                {
                    urlToUse = urlToUse + "?filterJson=" + HttpHelper.UrlEncode(owner, executionOptions, filterValue);
                }
            }

            clientSideFilters = new Dictionary<string, List<SimpleFilter>>(queryObject.FilterCount);

            // The dictionary is filled only when every filter is AND-combined. Otherwise it stays
            // empty at the capacity of FilterCount.
            if (queryObject.FilterGroups!= null && queryObject.AreAllFiltersAnd)
            {
                foreach (var filterGroup in queryObject.FilterGroups)
                {
                    GetServerSideFiltersRecursive(
                        owner,
                        executionOptions,
                        filterGroup,
                        fields,
                        dataObject,
                        clientSideFilters
                    );
                }
            }
        }
        else
        {
            // Without filters the client-side filters are null, while the Version and MetaInfo
            // path above gives an empty dictionary. Callers receive both forms.
            clientSideFilters = null;
        }

        if (parameters != null)
        {
            foreach (var parameter in parameters)
            {
                var parameterUrl = "{" + parameter.Name + "}";

                if (urlToUse.Contains(parameterUrl))
                {
                    // A guid is written as 32 hexadecimal digits without hyphens.
                    var value2 = parameter.Value is System.Guid v
                        ? v.ToString("N")
                        : parameter.Value?.ToString();

                    // The {Name} placeholders are replaced after take, the extra parameters and
                    // filterJson have been appended, so a placeholder anywhere in the URL is
                    // substituted. A null parameter value removes the placeholder, since
                    // string.Replace with a null replacement deletes the match.
                    urlToUse = urlToUse.Replace(parameterUrl, value2);
                }
            }
        }

        // Ordering is requested only for GetConnector when ForceCacheBinaryConnectors is set. A
        // defined primary key is used alone, and then no size estimate is made.
        if (objectDefinition.SchemaName == "GetConnector" && ForceCacheBinaryConnectors)
        {
            var orderby = new StringBuilder(512);
            if (!string.IsNullOrEmpty(objectDefinition.PrimaryKeyField))
            {
                orderby.Append(objectDefinition.PrimaryKeyField);
            }
            else
            {
                var columnsForOrderby = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep).
                    Where(IsOrderbyCandidate).
                    ToList();

                // Sort the columns by their ordinal for the orderby.

                columnsForOrderby.Sort((i,
                    j) => Comparer<int>.Default.Compare(GetOrdinalForOrderby(i), GetOrdinalForOrderby(j)));

                var firstColumn = true;
                var estimatedNumberOfBytesInOrderbyFieldIdsPartOfUrl = 0;
                int currentLengthOfUrlIdentifiedFieldsSoFar = 0;
                var numberOfColumns = 0;

                foreach (var column in columnsForOrderby)
                {
                    if (firstColumn)
                    {
                        firstColumn = false;
                    }
                    else
                    {
                       // The comma counts toward the URL length of the field names.
                       currentLengthOfUrlIdentifiedFieldsSoFar += 1;
                       orderby.Append(",");
                    }
                    switch (column.DotnetDataType)
                    {
                        case "string":

                           // A string without a maximum length is estimated at 4000 bytes. One
                           // such column alone gets close to the 10749-byte limit.
                           estimatedNumberOfBytesInOrderbyFieldIdsPartOfUrl += (column.MaximumLengthCharacters ?? 4000);
                            break;

                        case "datetime":

                            estimatedNumberOfBytesInOrderbyFieldIdsPartOfUrl += 7;
                            break;

                        case "guid":

                            // Guid.
                            estimatedNumberOfBytesInOrderbyFieldIdsPartOfUrl += 16;
                            break;

                        case "int16":

                            // 16 bits.
                            estimatedNumberOfBytesInOrderbyFieldIdsPartOfUrl += 2;
                            break;

                        case "int32":

                            // 32 bits.
                            estimatedNumberOfBytesInOrderbyFieldIdsPartOfUrl += 4;
                            break;

                        case "int64":

                            // 64 bits.
                            estimatedNumberOfBytesInOrderbyFieldIdsPartOfUrl += 8;
                            break;

                        case "decimal":

                            // 16 bytes.
                            estimatedNumberOfBytesInOrderbyFieldIdsPartOfUrl += 16;
                            break;

                        default:

                            // Size unknown.
                            estimatedNumberOfBytesInOrderbyFieldIdsPartOfUrl += 64;
                            break;
                    }

                    // The length counts the field names before URL encoding.
                    currentLengthOfUrlIdentifiedFieldsSoFar += column.Origin?.Length ?? 0;
                    ++numberOfColumns;
                    
                    orderby.Append(column.Origin);

                    // The limits are checked after the column is appended, so the column that
                    // crosses a limit is still part of the ordering. Since the column check is ">
                    // 50", the loop stops after the 51st column, not the 50th.
                    if (estimatedNumberOfBytesInOrderbyFieldIdsPartOfUrl > 10749)
                    {
                        break;
                    }

                    if (currentLengthOfUrlIdentifiedFieldsSoFar > 4000)
                    {
                        break;
                    }

                    if (numberOfColumns > 50)
                    {
                        break;
                    }
                }
            }

            // The whole comma-separated list is encoded as one value, so the commas are sent as
            // %2C.
            var orderbyFieldIds = HttpHelper
                .UrlEncode(
                    owner,
                    executionOptions,
                    orderby.ToString());

            var separator = urlToUse.Contains("?") ? "&" : "?";

            urlToUse = $"{urlToUse}{separator}orderbyfieldids={orderbyFieldIds}";
        }

        // Exactly one service URL is returned, and it is never split into several.
        serviceUrls = [urlToUse];
    }

    /// <summary>
    /// Property whether filters are supported at simple filter update with in-place feedback.
    /// </summary>
    public override bool SupportsSimpleFilterUpdate =>
        true;

    /// <summary>
    /// Property whether filters are supported at simple filter delete with in-place feedback.
    /// </summary>
    public override bool SupportsSimpleFilterDelete =>
        true;

    /// <summary>
    /// The key columns of the connector defined on the ObjectDefinition, or an empty array when none are defined.
    /// </summary>
    /// <param name="objectDefinition">Definition of the connector to read the key columns from.</param>
    /// <returns>The key column names, or an empty array.</returns>
    private static string[] GetPrimaryKeyColumns(ObjectDefinition objectDefinition)
    {
        // A non-empty composite key takes precedence over PrimaryKeyField. The result is never
        // null, so callers can test Length.
        if (objectDefinition.CompositePrimaryKeyFields is { Length: not 0 })
        {
            return objectDefinition.CompositePrimaryKeyFields;
        }

        if (!string.IsNullOrEmpty(objectDefinition.PrimaryKeyField))
        {
            return [objectDefinition.PrimaryKeyField];
        }

        return Array.Empty<string>();
    }

    /// <summary>
    /// Converts a value to a JSON token for an insert or update.
    /// </summary>
    /// <param name="value">Value to convert, possibly null.</param>
    /// <returns>The JSON token; a date without a time part is written as a calendar date and a guid without hyphens in uppercase.</returns>
    private static JToken ToJsonValue(object value)
    {
        switch (value)
        {
            case null:
                return JValue.CreateNull();

            // A DateTime at exactly midnight is written as a date only, so an explicit 00:00:00
            // time is not sent. Kind and offset are not written in either form.
            case DateTime dateTime:

                // A date without a time is written as "yyyy-MM-dd"; a value with a time keeps the
                // T-separated form.
                return new JValue(dateTime.TimeOfDay == TimeSpan.Zero
                    ? dateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                    : dateTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));

            case Guid guid:

                // A guid is written as 32 uppercase hyphen-less hexadecimal characters.
                return new JValue(guid.ToString("N").ToUpperInvariant());

            default:
                // Every other type goes through the default Json.NET serialization.
                return JToken.FromObject(value);
        }
    }

    /// <summary>
    /// Builds the Profit UpdConnector JSON for an update, with the key under the @keys object and the changed fields as siblings under Fields.
    /// </summary>
    /// <param name="objectDefinition">Definition of the connector being written.</param>
    /// <param name="keyValues">Key column and value pairs.</param>
    /// <param name="fieldValues">Field column and value pairs to change.</param>
    /// <param name="objects">Optional array of sub-objects; may be null.</param>
    /// <returns>The JSON body.</returns>
    private static string BuildUpdateRequestBody(
        ObjectDefinition objectDefinition,
        IEnumerable<(DatabaseColumn Column, object Value)> keyValues,
        IEnumerable<(DatabaseColumn Column, object Value)> fieldValues,
        JArray objects = null)
    {
        var element = BuildElementObject(keyValues, fieldValues);

        // An "Objects" property is written only for a non-empty array, so null and empty both omit
        // it.
        if (objects is { Count: > 0 })
        {
            element["Objects"] = objects;
        }

        var body = new JObject();

        // The root element name follows the object.
        var rootName = GetUpdateTarget(objectDefinition).UpdConnectorElement;
        // The body has the shape {"<root>":{"Element":{"@Key":1,"Fields":{...}}}}.
        body[rootName] = new JObject
        {
            ["Element"] = element
        };

        return body.ToString(Formatting.None);
    }

    /// <summary>
    /// Builds the Element object with the keys as @-prefixed properties and the changed fields under Fields.
    /// </summary>
    /// <param name="keyValues">Key column and value pairs.</param>
    /// <param name="fieldValues">Field column and value pairs to change.</param>
    /// <returns>The Element object.</returns>
    private static JObject BuildElementObject(
        IEnumerable<(DatabaseColumn Column, object Value)> keyValues,
        IEnumerable<(DatabaseColumn Column, object Value)> fieldValues)
    {
        var element = new JObject();

        foreach (var (column, value) in keyValues)
        {
            // Origin is preferred over Name. Two columns with the same resulting name overwrite
            // each other, since the JObject indexer sets rather than adds.
            element["@" + (column.Origin ?? column.Name)] = ToJsonValue(value);
        }

        var fieldsObject = new JObject();

        foreach (var (column, value) in fieldValues)
        {
            fieldsObject[column.Origin ?? column.Name] = ToJsonValue(value);
        }

        // "Fields" is always written, even when no field changed.
        element["Fields"] = fieldsObject;

        return element;
    }

    /// <summary>
    /// Splits the parameter values into key column values and non-null field values.
    /// </summary>
    /// <param name="owner">Owner of the current execution; any created sessions belong to this owner.</param>
    /// <param name="executionOptions">Options for execution such as timings and tracings.</param>
    /// <param name="objectDefinition">Definition of the connector being written.</param>
    /// <param name="objectName">Name of the object for messages.</param>
    /// <param name="fields">Fields of the object.</param>
    /// <param name="parameters">Column and value pairs to split.</param>
    /// <returns>The key values and the field values.</returns>
    private static (List<(DatabaseColumn Column, object Value)> KeyValues, List<(DatabaseColumn Column, object Value)> FieldValues) SplitParameterValues(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ObjectDefinition objectDefinition,
        string objectName,
        JsonDatabaseColumnDefinitionCollection fields,
        IEnumerable<Parameter> parameters)
    {
        var keyColumns = GetPrimaryKeyColumns(objectDefinition);
        var keyValues = new List<(DatabaseColumn Column, object Value)>(keyColumns.Length);
        var fieldValues = new List<(DatabaseColumn Column, object Value)>();

        foreach (var parameter in parameters)
        {
            // Parameter names are matched with the SQL column name comparer, and an unknown name
            // stops the whole write.
            DatabaseColumn column = fields.Fields.FirstOrDefault(field => SqlUtility.ColumnNameComparer.Equals(field.Name, parameter.Name));

            if (column == null)
            {
                throw new ValidationException(owner,
                    executionOptions,
                    "itgenaoe065",
                    StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_aoe065_msg_par2", "The column '{0}' does not exist on '{1}'."),
                        parameter.Name,
                        objectName
                    )
                );
            }

            // Key columns are kept even when their value is null. A null value for any other
            // column is left out, so it is not sent at all.
            if (keyColumns.Contains(column.Name, SqlUtility.ColumnNameComparer))
            {
                keyValues.Add((column, parameter.Value));
            }
            else if (parameter.Value != null)
            {
                fieldValues.Add((column, parameter.Value));
            }
        }

        return (keyValues, fieldValues);
    }

    /// <summary>
    /// Reads the key values from the filters of an update or delete, which must name every key column with '=' and nothing else.
    /// </summary>
    /// <param name="owner">Owner of the current execution; any created sessions belong to this owner.</param>
    /// <param name="executionOptions">Options for execution such as timings and tracings.</param>
    /// <param name="objectDefinition">Definition of the connector being written.</param>
    /// <param name="queryObject">Filters of the update or delete.</param>
    /// <returns>The key column and value pairs.</returns>
    private List<(DatabaseColumn Column, object Value)> GetKeyFilterValues(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ObjectDefinition objectDefinition,
        QueryObject queryObject)
    {
        var keyColumns = GetPrimaryKeyColumns(objectDefinition);
        var objectName = objectDefinition.GetFullQualifiedName(owner, executionOptions, null);
        var keyColumnList = string.Join(", ", keyColumns);

        // This check comes before the filter checks, so an object without a key always fails here,
        // whatever the filters are.
        if (keyColumns.Length == 0)
        {
            throw new ValidationException(owner,
                executionOptions,
                "itgenaoe063",
                StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_aoe063b_msg_par1", "The UpdateConnector '{0}' has no key, so a row cannot be updated or deleted."),
                    objectName
                )
            );
        }

        // OR-combined filters are rejected, because a single key value per column cannot be read
        // from them.
        if (queryObject == null || !queryObject.HasAnyFilter || !queryObject.AreAllFiltersAnd)
        {
            throw new ValidationException(owner,
                executionOptions,
                "itgenaoe063",
                StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_aoe063c_msg_par2", "An update or delete on '{0}' must name every key column with '=' and nothing else: {1}."),
                    objectName,
                    keyColumnList
                ),
                TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_aoe063c_hint", "Filter only with '=' on every key column, since an UpdateConnector cannot be read to look up the rows to change.")
            );
        }

        var keyValues = new List<(DatabaseColumn Column, object Value)>(keyColumns.Length);

        foreach (var filter in queryObject.GetAllFilters())
        {
            // Each filter must be an '=' on a key column. A filter without a field is rejected as
            // well, and the message then shows an empty column name.
            if (filter.Field == null
                || !keyColumns.Contains(filter.Field.Name, SqlUtility.ColumnNameComparer)
                || filter.CompareOperator != CompareOperator.Equals)
            {
                throw new ValidationException(owner,
                    executionOptions,
                    "itgenaoe064",
                    StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_aoe064_msg_par4", "An update or delete on '{0}' can only filter with '=' on the key columns {1}, not on '{2}' with '{3}'."),
                        objectName,
                        keyColumnList,
                        filter.Field?.Name,
                        filter.CompareOperator
                    ),
                    TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_aoe064_hint", "Filter only with '=' on every key column, since an UpdateConnector cannot be read to look up the rows to change.")
                );
            }

            // A key column named in two filters is added twice. The check for missing keys below
            // only tests that each key column occurs at least once.
            keyValues.Add((filter.Field, filter.Value));
        }

        // Every key column must appear in at least one filter.
        var missingKeyColumns = keyColumns
            .Where(keyColumn => !keyValues.Any(keyValue => SqlUtility.ColumnNameComparer.Equals(keyValue.Column.Name, keyColumn)))
            .ToArray();

        if (missingKeyColumns.Length != 0)
        {
            throw new ValidationException(owner,
                executionOptions,
                "itgenaoe063",
                StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_aoe063d_msg_par2", "An update or delete on '{0}' must name every key column with '=', but the key columns {1} are missing."),
                    objectName,
                    string.Join(", ", missingKeyColumns)
                )
            );
        }

        return keyValues;
    }

    /// <inheritdoc/>
    protected override bool TryGetPrimaryKeyFiltersFromQueryObject(
        GlobalState owner,
        ExecutionOptions executionOptions,
        QueryObject whereQueryObject,
        ObjectDefinition objectDefinition,
        EntityFieldCollection entityFields,
        string requestedObjectDefinitionFQN,
        string[] partitions,
        out Dictionary<string, List<QueryObject>> pkQueryObjects,
        SqlExecutionStep sqlExecutionStep)
    {
        // Only UpdateConnector uses the key rule below, and all other schemas keep the base
        // behaviour.
        if (objectDefinition.SchemaName != "UpdateConnector")
        {
            return base.TryGetPrimaryKeyFiltersFromQueryObject(
                owner,
                executionOptions,
                whereQueryObject,
                objectDefinition,
                entityFields,
                requestedObjectDefinitionFQN,
                partitions,
                out pkQueryObjects,
                sqlExecutionStep);
        }
        else if (partitions == null || partitions.Length == 0 || whereQueryObject == null)
        {
            pkQueryObjects = null;
            // With no partitions, or no where clause, no key filters are produced. The result is
            // true only when a where clause exists.
            return whereQueryObject != null;
        }
        else
        {
            // The result of this call is not used, so only its side effects count before
            // validation.
            GetFieldsForObject(
                owner,
                executionOptions,
                sqlExecutionStep,
                requestedObjectDefinitionFQN);

            // Validation only.
            GetKeyFilterValues(
                owner,
                executionOptions,
                objectDefinition,
                whereQueryObject);

            // The whole where clause goes under the first partition only. Any further partitions
            // get no entry.
            pkQueryObjects = new Dictionary<string, List<QueryObject>>
            {
                { partitions[0], [whereQueryObject] }
            };

            return true;
        }
    }
}
