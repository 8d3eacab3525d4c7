/*
 * Connects the SQL engine's reads, counts and writes to a paged REST payroll API when an object
 * definition carries an EntityRequestSpec tag, and falls back to the base JSON-over-HTTP behaviour
 * otherwise. Counts ask for a one-record page and read the total from the pagination block of the
 * answer. Inserts, updates and deletes resolve the table spec, look up its write operation and map
 * SQL column names to the operation's parameter names. BuildAndSendWrite then fills URL
 * placeholders and builds either a nested JSON body or a multipart form, and SendWriteRequest
 * posts it and checks the answer. Updates and deletes take the row key from an equality filter in
 * the WHERE clause and, unless that key is the employee id, need the employee stored in
 * containerIdsByKey when the row was read.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Http;
using Discretion;

namespace Draritix.Data.Providers.NmbrsRest
{
    /// <summary>
    /// Interfaces SQL-queries directly with Nmbrs via REST Web Service.
    /// </summary>
    public partial class NmbrsRestProvider: JsonProviderFromHttpWithOAuthBase, IFileManagementProvider
    {
        /// <summary>
        /// The placeholder of the partition in the service URL.
        /// </summary>
        public override string ServiceUrlPartitionPlaceHolder => "{companyId}";

        /// <summary>
        /// The API URL when only counting.
        /// </summary>
        /// <param name="baseUrl">The HTTP API URL without query parameters.</param>
        /// <param name="filterQueryParameter">The query to filter.</param>
        /// <returns>The collecting URL.</returns>
        protected override string GetUrlForCount(string baseUrl, string filterQueryParameter)
        {
            // The one-record page below carries no filter, so any filter would make its total
            // unusable; null means no count URL is offered.
            if (!string.IsNullOrEmpty(filterQueryParameter))
            {
                return null;
            }

            // Finds the spec whose Target equals the base URL exactly (ordinal, case-sensitive),
            // skipping specs with a HistoryProperty; when several match, the first in the cache's
            // enumeration order wins.
            EntityRequestSpec tableSpec = schemaCache.Values.FirstOrDefault(m => m.HistoryProperty == null && string.Equals(m.Target, baseUrl, StringComparison.Ordinal));

            // Only paged specs of the PerCompany or Global kind get a count URL; unknown URLs,
            // unpaged lists and other kinds such as Parameterized return null.
            if (tableSpec == null || !tableSpec.IsPaged || (tableSpec.Kind != ApiScope.PerCompany && tableSpec.Kind != ApiScope.Global))
            {
                return null;
            }

            // Asks for page 1 of size 1 so the answer is small yet still holds
            // pagination.totalRecords, which GetCountFromAnswer reads. The query string is
            // appended with ?, so Target must not already carry one; e.g. a Target of /x/items
            // gives /x/items?pageNumber=1&pageSize=1.
            return tableSpec.Target + "?pageNumber=1&pageSize=1";
        }

        /// <summary>
        /// Accept header for retrieving count via data API.
        /// </summary>
        protected override string AcceptHeaderForCount => "application/json";

        /// <summary>
        /// Retrieve count from the answer.
        /// </summary>
        /// <param name="owner">The owner of the execution.</param>
        /// <param name="executionOptions">The general execution options.</param>
        /// <param name="answer">The answer retrieved from the service to analyze.</param>
        /// <returns>The found count, if any.</returns>
        protected override long? GetCountFromAnswer(GlobalState owner, ExecutionOptions executionOptions, string answer)
        {
            // Reads totalRecords inside the pagination object of the answer; the ?. keeps a null
            // parse result from throwing here and hands null on to GetPropertyLong.
            return
                JsonDateHelpers.GetPropertyLong(JsonDateHelpers.ParseJsonOrNull(answer)?["pagination"], "totalRecords");
        }

        /// <summary>
        /// Turns already fetched JSON records into NamedArray rows by wrapping them in one
        /// JsonArray and running the generic ReadDataFromJsonToken walk over it. The walk infos,
        /// selected fields and parent column and value strings are passed through unchanged, and
        /// only the rows are returned.
        /// </summary>
        private List<NamedArray> ReadNamedArrays(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ObjectDefinition objectDefinition,
            JsonDatabaseColumnDefinitionCollection supportedObjectMembers,
            QueryObject queryObject,
            ParameterList parameters,
            List<JsonObject> jsonObjects,
            List<JsonWalkInfo> jsonWalkInfos,
            string parentColumns,
            string parentValues,
            HashSet<string> selectFields,
            NamedArrayPool pool)
        {
            List<NamedArray> result = new List<NamedArray>(jsonObjects.Count);

            // No records means no walk: an empty list is returned without building the array.
            if (jsonObjects.Count == 0)
            {
                return result;
            }

            // JsonArray.Add sets the parent of each object, and System.Text.Json refuses a node
            // that already has a parent, so the objects passed in must not belong to another JSON
            // tree.
            JsonArray reportGeneralResult = new JsonArray();

            foreach (JsonObject jsonObject in jsonObjects)
            {
                reportGeneralResult.Add(jsonObject);
            }

            long readCount = 0;

            // The walk appends rows to result; readCount and the new AdditionalResultInformation
            // are filled by the walk but not read afterwards.
            ReadDataFromJsonToken(owner, executionOptions, sqlExecutionStep, JsonValueRef.Of(owner, executionOptions, reportGeneralResult), null, null, jsonWalkInfos, result, objectDefinition, supportedObjectMembers, queryObject, parameters, ref readCount, new AdditionalResultInformation(), parentColumns, parentValues, selectFields, null, pool);

            return result;
        }

        /// <summary>
        /// Whether the request is for a single employee.
        /// </summary>
        private static bool IsEmployeeScopedRequest(EntityRequestSpec tableSpec, string query)
        {
            // && binds tighter than ||. The check is true when the query contains "employeeId=",
            // or when the spec is Parameterized and scoped. A null query is judged only by the spec.
            return query != null && query.Contains("employeeId=", StringComparison.Ordinal) || tableSpec.Kind == ApiScope.Parameterized && tableSpec.IsScoped;
        }

        /// <summary>
        /// Whether the error reports that the employee identifier must be supplied.
        /// </summary>
        private static bool IsUnknownEmployeeError(Exception exception)
        {
            // Checks the whole exception chain for this message code, so a wrapped error still
            // matches.
            return ContainsErrorMessage(exception, "itgennrs008");
        }

        /// <summary>
        /// Whether the exception or one of its inner exceptions contains the text in its message.
        /// </summary>
        private static bool ContainsErrorMessage(Exception exception, string text)
        {
            // Walks InnerException one level at a time and matches case-sensitively; for an
            // AggregateException only its first inner exception lies on this chain.
            for (Exception current = exception; current != null; current = current.InnerException)
            {
                if (current.Message.Contains(text, StringComparison.Ordinal))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines the filters to evaluate client side and the URLs to call.
        /// </summary>
        protected override void GetServerSideFilters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string dataObject, string requestedObject, ODataObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject queryObject, ParameterList parameters, string baseServiceUrl, out Dictionary<string, List<SimpleFilter>> clientSideFilters, out string[] serviceUrls)
        {
            // Objects not tagged with an EntityRequestSpec are handled entirely by the base logic.
            if (!(objectDefinition.Tag is EntityRequestSpec))
            {
                base.GetServerSideFilters(owner, executionOptions, sqlExecutionStep, dataObject, requestedObject, objectDefinition, fields, queryObject, parameters, baseServiceUrl, out clientSideFilters, out serviceUrls);
                return;
            }

            // Filters are collected only when every condition is joined with AND; with any OR the
            // dictionary is created but left empty, which differs from the null given when the
            // query has no filters at all.
            if (queryObject != null && queryObject.FilterGroups != null && queryObject.HasAnyFilter)
            {
                clientSideFilters = new Dictionary<string, List<SimpleFilter>>(queryObject.FilterCount);

                if (queryObject.AreAllFiltersAnd)
                {
                    foreach (FilterGroup filterGroup in queryObject.FilterGroups)
                    {
                        // Each group is walked recursively and its filters are added to
                        // clientSideFilters; no filter is turned into URL parameters here.
                        GetServerSideFiltersRecursive(owner, executionOptions, filterGroup, fields, dataObject, clientSideFilters);
                    }
                }
            }
            else
            {
                clientSideFilters = null;
            }

            // The base service URL is always the single URL to call, whatever the filters.
            serviceUrls = new string[] { baseServiceUrl };
        }

        /// <summary>
        /// Gets the value of an equality filter on a column, when all filters are combined with AND.
        /// </summary>
        internal static string GetEqualityFilterValue(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject, string columnName)
        {
            // Only a plain AND chain can pin a column to one value; with any OR the column could
            // take several values, so null is returned.
            if (queryObject == null || !queryObject.HasAnyFilter || !queryObject.AreAllFiltersAnd)
            {
                return null;
            }

            // The first equality filter on the column wins, with the column name compared
            // case-insensitively; e.g. WHERE ID = 5 AND name > 'a' asked for 'id' gives "5", while
            // WHERE id > 5 gives null.
            foreach (SimpleFilter simpleFilter in queryObject.GetAllFilters())
            {
                if (simpleFilter.CompareOperator == CompareOperator.Equals
                    &&
                    string.Equals(simpleFilter.Field?.Name, columnName, StringComparison.OrdinalIgnoreCase))
                {
                    // The filter value is turned to text, so numbers and other types come back as
                    // strings.
                    return DataBasicUtility.ConvertToString(owner, executionOptions, simpleFilter.Value);
                }
            }

            return null;
        }

        /// <summary>
        /// Wraps a translated message in a ValidationException under one shared code; messageCode
        /// and postFormat go to GetTranslation, and FormatSafe fills the result's {n} slots with
        /// the arguments.
        /// </summary>
        private static ValidationException CreateValidationException(GlobalState owner, ExecutionOptions executionOptions, string messageCode, string postFormat, params object[] arguments)
        {
            return new ValidationException(owner, executionOptions, "itgennrs035",
                StringifyFormat.FormatSafe(GetTranslation(owner, executionOptions, messageCode, postFormat), arguments));
        }

        /// <summary>
        /// Raised when a required parameter, a URL placeholder or a write key has no value.
        /// </summary>
        private static ValidationException CreateMissingValueException(GlobalState owner, ExecutionOptions executionOptions, string parameterName, string tableName)
        {
            return CreateValidationException(owner, executionOptions, "fenladex_nrs_write_value_required_par2", "Nmbrs needs a value for {0} to write {1}. Add it to the statement.",
                parameterName, tableName);
        }

        /// <summary>
        /// Builds one write call from an operation and values keyed by parameter name. Placeholders
        /// are URL-escaped into operation.Prefix, and other fields go into a nested JSON body, or
        /// into multipart parts when operation.IsNullable is set. The call is sent with
        /// operation.Alias as the method, and the parsed answer is returned, or null for a blank
        /// answer.
        /// </summary>
        private JsonNode BuildAndSendWrite(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, OperationDefinition operation, Dictionary<string, object> values, ObjectDefinition objectDefinition, string tableName)
        {
            // The CachedRequest only carries the values and context so GetValueAsString can read
            // file_name and file_extension for multipart file parts.
            CachedRequest request = default;
            request.values = values;
            request.owner = owner;
            request.executionOptions = executionOptions;

            // The URL starts as the operation's Prefix with its template placeholders still in it.
            string query = operation.Prefix;

            JsonObject body = new JsonObject();
            // fileParts only receives entries on the multipart path but is built either way.
            List<MultipartFormDataPart> fileParts = new List<MultipartFormDataPart>();
            bool hasBody = false;

            foreach (ParameterDefinition parameterDefinition in operation.Fields)
            {
                // provided tells a key that is present, even with a null value, from one that is
                // absent; this matters below, because a present null is still written.
                bool provided = request.values.TryGetValue(parameterDefinition.Name, out object providedValue);

                // An empty string counts as no value, so it can trigger the missing-value check or
                // be filled from the partition.
                if (providedValue is string providedText && providedText.Length == 0)
                {
                    providedValue = null;
                }

                // A missing company placeholder is filled from the current partition; when
                // GetPartitionCode gives null, the check below raises the missing-value error.
                if (parameterDefinition.IsCompanyPlaceholder && providedValue == null)
                {
                    providedValue = GetPartitionCode();
                }

                if (providedValue == null)
                {
                    // Placeholders are treated as required even when not flagged so, since the URL
                    // cannot be built without them.
                    if (parameterDefinition.IsRequired || parameterDefinition.IsPlaceholder)
                    {
                        throw CreateMissingValueException(owner, executionOptions, parameterDefinition.Name, tableName);
                    }
                }

                if (parameterDefinition.IsPlaceholder)
                {
                    // Every occurrence of the template in the URL is replaced by the escaped text;
                    // e.g. template {id} with value a b turns .../{id}/x into .../a%20b/x. A null
                    // value was already rejected above, so the ?? never changes the result here.
                    query = query.Replace(parameterDefinition.Template, Uri.EscapeDataString(DataBasicUtility.ConvertToString(owner, executionOptions, providedValue) ?? string.Empty));
                    continue;
                }

                // Any non-placeholder field of the operation marks a body as needed even when no
                // value is given, so an operation whose optional fields are all unset sends an
                // empty JSON object {}.
                hasBody = true;

                if (!provided)
                {
                    // Unset optional parameters are left out entirely.
                }
                else if (!operation.IsNullable)
                {
                    // JSON path: a present value, including a present null, is placed at the
                    // template's dot-path; e.g. an update setting a column to '' writes an
                    // explicit JSON null for that field.
                    SetNestedValue(body, parameterDefinition.Template, ConvertToJsonValue(owner, executionOptions, parameterDefinition, providedValue));
                }
                else if (providedValue is byte[] rawBytes)
                {
                    // Multipart path: raw bytes become a file part named by the template, with the
                    // file name built as file_name + '.' + file_extension from the values and a
                    // generic binary content type.
                    fileParts.Add(MultipartFormDataPart.File(parameterDefinition.Template, GetValueAsString("file_name", ref request) + "." + GetValueAsString("file_extension", ref request), "application/octet-stream", rawBytes));
                }
                else
                {
                    // Other multipart values are converted like JSON values and sent as their
                    // text; a null value adds no part.
                    JsonNode textValue = ConvertToJsonValue(owner, executionOptions, parameterDefinition, providedValue);

                    if (textValue != null)
                    {
                        fileParts.Add(MultipartFormDataPart.Text(parameterDefinition.Template, JsonDateHelpers.GetNodeText(textValue) ?? string.Empty));
                    }
                }
            }

            // A createEmployee body that has PersonalInfo without birthInfo gets an empty
            // birthInfo object added before sending.
            if (operation.Name == "createEmployee" && body["PersonalInfo"] is JsonObject personalInfo && !personalInfo.ContainsKey("birthInfo"))
            {
                personalInfo["birthInfo"] = new JsonObject();
            }

            if (operation.IsNullable)
            {
                // The multipart bytes and their content type come from one Build call and are sent
                // together.
                byte[] multipartBytes = MultipartFormData.Build(fileParts, out string multipartContentType);

                return SendWriteRequest(owner, executionOptions, sqlExecutionStep, operation.Alias, query, multipartBytes, multipartContentType, objectDefinition, tableName);
            }

            // Without any body field neither content nor a content type is sent, e.g. for a delete
            // whose only parameters are URL placeholders.
            return SendWriteRequest(owner, executionOptions, sqlExecutionStep, operation.Alias, query, hasBody ? Encoding.UTF8.GetBytes(body.ToJsonString()) : null, hasBody ? "application/json; charset=utf-8" : null, objectDefinition, tableName);
        }

        /// <summary>
        /// Posts the bytes through HttpWorker with the given method name and the cheapest cache
        /// settings, then requires any non-blank answer to be JSON without an error property.
        /// </summary>
        private JsonNode SendWriteRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string method, string url, byte[] bytes, string contentType, ObjectDefinition objectDefinition, string tableName)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Write {tableName} as {method} {url}.", "itgennrs036", LoggingLevel.Debug);

            isInitialized = true;

            string responseContent = HttpWorker.Post(owner, executionOptions, sqlExecutionStep, this, "WRITE", url, null, bytes, null, CacheSettingsCheapestPossible(owner, executionOptions), objectDefinition, null, false, null, out ExecutionStatistics _, out ODataErrorProcessingInstructions _, "application/json", contentType, true, false, null, method, objectDefinition == null ? tableName : null, true, null, null);

            // A blank answer counts as success without content; callers then get null, so an
            // insert returns no key.
            if (string.IsNullOrWhiteSpace(responseContent))
            {
                return null;
            }

            JsonNode answer;

            try
            {
                answer = JsonDateHelpers.ParseJson(responseContent);
            }
            catch (JsonException jsonException)
            {
                // A non-JSON answer after a write leaves it unknown whether the write happened, so
                // the message asks to check before trying again instead of retrying here.
                throw CreateUnexpectedAnswerException(owner, executionOptions, tableName, jsonException.Message);
            }

            // Only a top-level object with an error property counts as a failure; arrays and other
            // JSON values pass through as the answer.
            if (answer is JsonObject answerObject && answerObject.ContainsKey("error"))
            {
                throw CreateUnexpectedAnswerException(owner, executionOptions, tableName, answerObject["error"]?.ToJsonString());
            }

            return answer;
        }

        private static ValidationException CreateUnexpectedAnswerException(GlobalState owner, ExecutionOptions executionOptions, string tableName, string details)
        {
            return new ValidationException(owner, executionOptions, "itgennrs037",
                StringifyFormat.FormatSafe(GetTranslation(owner, executionOptions, "fenladex_nrs_write_answer_unexpected_par2", "The write of {0} got an answer that does not come from Nmbrs, probably from a proxy in between ({1}). Check in Nmbrs whether the record was written before you try again."), tableName, details));
        }

        /// <summary>
        /// Builds the request body, nesting dot-paths like PersonalInfo.FirstName and writes lists that end with [] as array with one entry.
        /// </summary>
        private static void SetNestedValue(JsonObject body, string providedPath, JsonNode value)
        {
            // Example: PersonalInfo.FirstName gives body.PersonalInfo.FirstName = value, and
            // contracts[].startDate gives body.contracts = [ { startDate: value } ].
            string[] segments = providedPath.Split('.');
            JsonObject walker = body;

            for (int i = 0; i < segments.Length - 1; i++)
            {
                bool asList = segments[i].EndsWith("[]", StringComparison.Ordinal);
                string name = asList ? segments[i][..^2] : segments[i];

                // Existing nodes are reused, so several paths under one prefix fill one object,
                // and several paths under one list segment all fill its first entry.
                if (!walker.ContainsKey(name))
                {
                    walker[name] = asList ? new JsonArray(new JsonObject()) : new JsonObject();
                }

                // A prefix must not also be written as a plain value, since the cast needs an
                // object at that name.
                walker = (JsonObject)(asList ? walker[name][0] : walker[name]);
            }

            // Only intermediate segments honour [], and the last segment is used as written,
            // brackets included.
            walker[segments[^1]] = value;
        }

        /// <summary>
        /// Converts a written parameter value to its JSON representation.
        /// </summary>
        /// <param name="owner">The owner of the execution.</param>
        /// <param name="executionOptions">The general execution options.</param>
        /// <param name="parameterDefinition">The parameter to write.</param>
        /// <param name="value">The value to write.</param>
        /// <returns>The JSON value, or 'null' when no value is provided.</returns>
        private static JsonNode ConvertToJsonValue(GlobalState owner, ExecutionOptions executionOptions, ParameterDefinition parameterDefinition, object value)
        {
            // The context carries the parameter and text so CreateInvalidValueException can name
            // them in its error.
            ParameterConversionContext context = default;
            context.owner = owner;
            context.executionOptions = executionOptions;
            context.parameter = parameterDefinition;

            // Null gives null, and the caller decides what that means: the JSON path writes an
            // explicit null and the multipart path adds no part.
            if (value == null)
            {
                return null;
            }

            // DateTime values are formatted with a fixed invariant pattern without a time zone, so
            // the date and datetime cases below can parse them back whatever the culture.
            context.text = value is DateTime dateTimeValue
                ?
                dateTimeValue.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture)
                :
                DataBasicUtility.ConvertToString(owner, executionOptions, value) ?? string.Empty;

            if (parameterDefinition.Definition == ParameterLocation.Enumerated)
            {
                // Enumerated values keep only the text before the first |, trimmed; e.g. '2 |
                // Monthly' gives '2'.
                context.text = context.text.Split('|')[0].Trim();
            }

            if (parameterDefinition.Definition == ParameterLocation.JsonList)
            {
                // JsonList parameters must hold a JSON array as text; anything that does not parse
                // to an array, an object included, raises the invalid-value error.
                return JsonDateHelpers.ParseJsonOrNull(context.text) as JsonArray
                    ??
                    throw CreateInvalidValueException("JSON", ref context);
            }

            switch (parameterDefinition.Label)
            {
                case "int32":
                case "int64":
                    {
                        // Integers are parsed as decimal with thousands separators allowed and
                        // must have no fraction; e.g. '1,000' gives 1000, while '1.5' is rejected.
                        if (!decimal.TryParse(context.text, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal parsed) || parsed != decimal.Truncate(parsed))
                        {
                            throw CreateInvalidValueException("int32", ref context);
                        }

                        return JsonValue.Create((long)parsed);
                    }
                case "decimal":
                    {
                        // Float allows exponents but not thousands separators; e.g. '1.5e2' gives
                        // 150, while '1,5' is rejected.
                        if (!decimal.TryParse(context.text, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal parsed))
                        {
                            throw CreateInvalidValueException("number", ref context);
                        }

                        return JsonValue.Create(parsed);
                    }
                case "boolean":
                    {
                        // Booleans are converted from the original value's text, not from
                        // context.text.
                        return JsonValue.Create(DataBasicUtility.ConvertToBoolean(owner, executionOptions, DataBasicUtility.ConvertToString(owner, executionOptions, value)));
                    }
                case "date":
                case "datetime":
                    {
                        // Dates are parsed with the invariant culture; the date label writes only
                        // the date, and datetime writes the date with a literal midnight UTC time
                        // part, so any time of day is dropped.
                        if (!DateTime.TryParse(context.text, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsed))
                        {
                            throw CreateInvalidValueException("date", ref context);
                        }

                        return JsonValue.Create(parsed.ToString(parameterDefinition.Label == "date" ? "yyyy-MM-dd" : "yyyy-MM-dd'T00:00:00Z'", CultureInfo.InvariantCulture));
                    }
                default:
                    // Any other label is written as the plain text.
                    return JsonValue.Create(context.text);
            }
        }

        /// <summary>
        /// The partition code to write to: the single selected partition, else the single company, else none.
        /// </summary>
        private string GetPartitionCode()
        {
            // An explicit partition selection wins: exactly one selected code is used, and several
            // give null without falling back to the company list.
            if (SelectedPartitionCodes != null)
            {
                return SelectedPartitionCodes.Length == 1
                    ?
                    SelectedPartitionCodes[0]
                    :
                    null;
            }

            // Without a selection, a single known company supplies its companyId; zero or several
            // give null, which makes a company placeholder fail as missing.
            return Companies.Count == 1
                    ?
                    JsonDateHelpers.GetPropertyText(Companies[0].Item3, "companyId")
                    :
                    null;
        }

        /// <summary>
        /// Remembers which employee a row was read for,
        /// so its update/delete can be sent with the employee.
        /// </summary>
        private void RememberEmployeeOfRow(EntityRequestSpec tableSpec, JsonObject record)
        {
            // Nothing is stored for tables without a key, for tables keyed by the employee id
            // itself, since that key already names the employee, or for tables with neither an
            // update nor a delete action.
            if (tableSpec.PrimaryKeyColumn == null || tableSpec.PrimaryKeyColumn == EmployeeIdParameterName || tableSpec.UpdateAction == null && tableSpec.DeleteAction == null)
            {
                return;
            }

            string identifier = JsonDateHelpers.GetPropertyText(record, tableSpec.PrimaryKeyColumn);
            string employee = JsonDateHelpers.GetPropertyText(record, EmployeeIdParameterName);

            // Records lacking either value cannot be matched later, so they are skipped.
            if (identifier == null || employee == null)
            {
                return;
            }

            // The map is emptied at 100000 entries to bound its size; rows read before that point
            // lose their employee, and SetKeyValues then reports them as no longer known.
            if (containerIdsByKey.Count >= 100000)
            {
                containerIdsByKey.Clear();
            }

            // Keyed by table action and row key, so equal keys in different tables don't clash; a
            // later read of the same row overwrites its employee.
            containerIdsByKey[(tableSpec.Action, identifier)] = employee;
        }

        private (EntityRequestSpec Spec, ObjectDefinition Definition) ResolveWriteTarget(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields)
        {
            // The object definition is looked up by the fully qualified name of the written table.
            ObjectDefinition objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, entityFields.GetFullQualifiedName(owner, executionOptions));

            // A definition without an EntityRequestSpec tag, or no definition at all, gives a null
            // spec, which the write methods take as the signal to use the base behaviour.
            return (objectDefinition?.Tag as EntityRequestSpec, objectDefinition);
        }

        private static OperationDefinition GetWriteOperation(GlobalState owner, ExecutionOptions executionOptions, ActionSpec action)
        {
            // Write operations are looked up by the action's table name; a name with no operation
            // raises a system exception rather than a validation error.
            if (!operationsByName.Value.TryGetValue(action.TableName, out OperationDefinition operation))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgennrs039", String.Format("Missing write operation '{0}' of Nmbrs.", action.TableName));
            }

            return operation;
        }

        /// <summary>
        /// The values of a write, named as Nmbrs names them.
        /// </summary>
        private static Dictionary<string, object> MapColumnValues(GlobalState owner, ExecutionOptions executionOptions, EntityRequestSpec tableSpec, ActionSpec action, IEnumerable<(string Name, object Value)> columns)
        {
            // Parameter names are matched ordinally, as BuildAndSendWrite looks them up.
            Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.Ordinal);

            foreach ((string columnName, object value) in columns)
            {
                // action.Columns pairs a SQL column (Item1, matched case-insensitively) with a
                // parameter name (Item2); when nothing matches, FirstOrDefault gives a default
                // tuple whose Item2 is null.
                string placeholder = action.Columns.FirstOrDefault(c => string.Equals(c.Item1, columnName, StringComparison.OrdinalIgnoreCase)).Item2;

                if (placeholder != null)
                {
                    // A column given twice keeps its last value.
                    values[placeholder] = value;
                }
                else if (!string.Equals(columnName, CompanyIdParameterName, StringComparison.OrdinalIgnoreCase))
                {
                    // An unmapped company id column is dropped silently, because BuildAndSendWrite
                    // fills the company placeholder from the partition; any other unmapped column
                    // stops the write.
                    throw CreateValidationException(owner, executionOptions, "fenladex_nrs_column_not_writable_par2", "Nmbrs does not take the column {0} of {1} on this write. Leave it out.", columnName, tableSpec.Action);
                }
            }

            return values;
        }

        /// <summary>
        /// Inserts records in the provider.
        /// </summary>
        /// <param name="owner">The owner of the execution.</param>
        /// <param name="executionOptions">The general execution options.</param>
        /// <param name="sqlExecutionStep">The SQL execution step</param>
        /// <param name="entityFields">Metadata of the column of the table to insert.</param>
        /// <param name="allowRetryOnConnectionLoss">Whether retry is safe.</param>
        /// <param name="parameters">The inserted parameters.</param>
        /// <param name="identifiedBy">Identifier of inserted parameters.</param>
        /// <param name="attachTo">Object to attach to.</param>
        /// <returns>Status and the insert response.</returns>
        protected override (ActionResultStatus, InsertResponse) InsertReturningMessage(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            EntityFieldCollection entityFields,
            bool allowRetryOnConnectionLoss,
            ParameterList parameters,
            object identifiedBy,
            object attachTo)
        {
            (EntityRequestSpec tableSpec, ObjectDefinition objectDefinition) = ResolveWriteTarget(owner, executionOptions, sqlExecutionStep, entityFields);

            // Tables without an EntityRequestSpec fall back to the base insert.
            if (tableSpec == null)
            {
                return base.InsertReturningMessage(owner, executionOptions, sqlExecutionStep, entityFields, allowRetryOnConnectionLoss, parameters, identifiedBy, attachTo);
            }

            // A table without an insert action rejects the insert before any request is sent.
            ActionSpec action = tableSpec.InsertAction ?? throw CreateValidationException(owner, executionOptions, "fenladex_nrs_insert_not_supported_par1", "Nmbrs does not allow to insert into {0}.", tableSpec.Action);
            OperationDefinition operation = GetWriteOperation(owner, executionOptions, action);

            // Null and empty-string parameters are dropped before mapping, so on insert they count
            // as not provided and optional fields are left out of the body.
            Dictionary<string, object> values = MapColumnValues(owner, executionOptions, tableSpec, action, parameters.Where(m => m.Value != null && !(m.Value is string stringValue && stringValue.Length == 0)).Select(m => (m.Name, (object)m.Value)));
            JsonNode responseNode = BuildAndSendWrite(owner, executionOptions, sqlExecutionStep, operation, values, objectDefinition, tableSpec.Action);

            // The new key is read from the answer property named by the operation; the count is
            // always 1, and the raw answer JSON is passed along, null when the answer was blank.
            return (ActionResultStatus.Successful, new InsertResponse(operation.AnswerProperty == null ? null : JsonDateHelpers.GetPropertyText(responseNode, operation.AnswerProperty), 1, responseNode?.ToJsonString()));
        }

        /// <summary>
        /// Updates the records in the provider.
        /// </summary>
        /// <param name="owner">The owner of the execution.</param>
        /// <param name="executionOptions">The general execution options.</param>
        /// <param name="entityFields">Metadata of the columns.</param>
        /// <param name="queryObject">SQL-like query object.</param>
        /// <param name="parameters">The updated parameters.</param>
        /// <returns>Status and amount of updated items.</returns>
        protected override (ActionResultStatus, long) UpdateReturningMessage(
            GlobalState owner,
            ExecutionOptions executionOptions,
            EntityFieldCollection entityFields,
            QueryObject queryObject,
            ParameterList parameters,
            SqlExecutionStep sqlExecutionStep,
            string partition)
        {
            (EntityRequestSpec tableSpec, ObjectDefinition objectDefinition) = ResolveWriteTarget(owner, executionOptions, sqlExecutionStep, entityFields);

            // Tables without an EntityRequestSpec fall back to the base update.
            if (tableSpec == null)
            {
                return base.UpdateReturningMessage(owner, executionOptions, entityFields, queryObject, parameters, sqlExecutionStep, partition);
            }

            // A table without an update action rejects the update before any request is sent.
            ActionSpec action = tableSpec.UpdateAction ?? throw CreateValidationException(owner, executionOptions, "fenladex_nrs_update_not_supported_par1", "Nmbrs does not allow to update {0}.", tableSpec.Action);

            // Unlike insert, nulls are kept here, so setting a column to null or '' writes an
            // explicit null for that field in a JSON body.
            Dictionary<string, object> values = MapColumnValues(owner, executionOptions, tableSpec, action, parameters.Select(m => (m.Name, (object)m.Value)));
            // Runs after mapping, so the key taken from the WHERE clause overwrites any SET value
            // for the key's parameter.
            SetKeyValues(owner, executionOptions, tableSpec, action, queryObject, values);

            BuildAndSendWrite(owner, executionOptions, sqlExecutionStep, GetWriteOperation(owner, executionOptions, action), values, objectDefinition, tableSpec.Action);

            // One request writes one row, so 1 is reported without reading the answer.
            return (ActionResultStatus.Successful, 1);
        }

        /// <summary>
        /// Takes the write key out of the WHERE clause and adds the employee of the row.
        /// </summary>
        private void SetKeyValues(GlobalState owner, ExecutionOptions executionOptions, EntityRequestSpec tableSpec, ActionSpec action, QueryObject queryObject, Dictionary<string, object> values)
        {
            // A writable table must declare its key column.
            string writeKeyColumn = tableSpec.PrimaryKeyColumn ?? throw new DraritixSystemException(owner, executionOptions, "itgennrs039", "Missing primary key of Nmbrs table '" + tableSpec.Action + "'.");
            // The key must be pinned by an equality filter in a pure AND WHERE clause; e.g. WHERE
            // id = 7 gives '7', while an OR or a range filter gives nothing.
            string identifier = GetEqualityFilterValue(owner, executionOptions, queryObject, writeKeyColumn);

            if (string.IsNullOrEmpty(identifier))
            {
                throw CreateMissingValueException(owner, executionOptions, writeKeyColumn, tableSpec.Action);
            }

            // The key goes in under the action's parameter name for that column; this lookup is
            // case-sensitive, and First throws when the action lacks the column.
            values[action.Columns.First(c => c.Item1 == writeKeyColumn).Item2] = identifier;

            // A row keyed by the employee id already names its employee.
            if (writeKeyColumn == EmployeeIdParameterName)
            {
                return;
            }

            // Otherwise the employee must have been stored by RememberEmployeeOfRow when the row
            // was read; a row never read, or dropped when the map was cleared, stops the write.
            if (!containerIdsByKey.TryGetValue((tableSpec.Action, identifier), out string employee))
            {
                throw CreateValidationException(owner, executionOptions, "fenladex_nrs_employee_of_row_unknown_par2", "The employee of the row {0} of {1} is no longer known, since too many rows were read in between. Select fewer companies with use, and run the statement again.", identifier, tableSpec.Action);
            }

            values[EmployeeIdParameterName] = employee;
        }

        /// <summary>
        /// Deletes in the provider.
        /// </summary>
        /// <param name="owner">The owner of the execution.</param>
        /// <param name="executionOptions">The general execution options.</param>
        /// <param name="sqlExecutionStep">The SQL execution step</param>
        /// <param name="entityFields">Metadata of the table to delete.</param>
        /// <param name="queryObject">SQL-like query object.</param>
        /// <param name="allowRetryOnConnectionLoss">Whether retry is safe.</param>
        /// <returns>The tuple with status and records affected.</returns>
        protected override (ActionResultStatus, long) DeleteReturningMessage(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            EntityFieldCollection entityFields,
            QueryObject queryObject,
            bool allowRetryOnConnectionLoss,
            string partitionCode)
        {
            (EntityRequestSpec tableSpec, ObjectDefinition objectDefinition) = ResolveWriteTarget(owner, executionOptions, sqlExecutionStep, entityFields);

            // Tables without an EntityRequestSpec fall back to the base delete.
            if (tableSpec == null)
            {
                return base.DeleteReturningMessage(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, allowRetryOnConnectionLoss, partitionCode);
            }

            // A table without a delete action rejects the delete before any request is sent.
            ActionSpec action = tableSpec.DeleteAction ?? throw CreateValidationException(owner, executionOptions, "fenladex_nrs_delete_not_supported_par1", "Nmbrs does not allow to delete from {0}.", tableSpec.Action);

            // A delete carries no column values, only the key and the employee that SetKeyValues
            // adds.
            Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.Ordinal);

            SetKeyValues(owner, executionOptions, tableSpec, action, queryObject, values);

            BuildAndSendWrite(owner, executionOptions, sqlExecutionStep, GetWriteOperation(owner, executionOptions, action), values, objectDefinition, tableSpec.Action);

            // One request deletes one row, so 1 is reported without reading the answer.
            return (ActionResultStatus.Successful, 1);
        }

        /// <summary>
        /// Addresses a row directly when the only filter is an equality filter on its key.
        /// </summary>
        protected override bool TryGetPrimaryKeyFiltersFromQueryObject(GlobalState owner, ExecutionOptions executionOptions, QueryObject whereQueryObject, ObjectDefinition objectDefinition, EntityFieldCollection entityFields, string requestedObjectDefinitionFQN, string[] partitions, out Dictionary<string /* partition */, List<QueryObject>> pkQueryObjects, SqlExecutionStep sqlExecutionStep)
        {
            // Applies only when the WHERE clause is a single equality filter on the table's key
            // and at least one partition exists; e.g. WHERE id = 7 qualifies, while WHERE id = 7
            // AND name = 'x' does not.
            if (objectDefinition.Tag is EntityRequestSpec tableSpec
                &&
                tableSpec.PrimaryKeyColumn != null
                &&
                partitions.Length > 0
                &&
                whereQueryObject != null
                &&
                whereQueryObject.FilterCount == 1
                &&
                !string.IsNullOrEmpty(NmbrsRestProvider.GetEqualityFilterValue(owner, executionOptions, whereQueryObject, tableSpec.PrimaryKeyColumn)))
            {
                // Identified rows are addressed directly.
                pkQueryObjects = new Dictionary<string, List<QueryObject>>(1);
                // The whole WHERE object goes to the first partition only, so other partitions are
                // not queried on this path.
                string partition = partitions[0];
                pkQueryObjects[partition] = new List<QueryObject> { whereQueryObject };
                return true;
            }

            // Anything else uses the base key detection.
            return base.TryGetPrimaryKeyFiltersFromQueryObject(owner, executionOptions, whereQueryObject, objectDefinition, entityFields, requestedObjectDefinitionFQN, partitions, out pkQueryObjects, sqlExecutionStep);
        }
    }
}
