/*
 * Connects SQL queries to a REST service described by an OpenAPI specification, on top of the
 * generic Swagger HTTP provider. Rows of an answer sit under a data property and are read with
 * limit/offset paging. PrepareSwaggerRequest sets the offset from the number of pages already
 * read, and HasMoreResults asks for another page only after a full one. Inserts and updates on
 * data[*] tables map each parameter onto a property of the operation's body schema, checking text
 * date columns on the way, and then post the JSON body. RegisterDataContainerMetadata adds text
 * date formats and foreign keys once the base has registered the tables, and all file-management
 * calls forward to one tree that is built lazily.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;

using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Swagger;
using Draritix.Data.Providers.Swagger.Http;

using NJsonSchema;
using NSwag;

using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Simplicate
{
    public partial class SimplicateProvider : SwaggerHttpProvider, IFileManagementProvider
    {
        /// <summary>
        /// The static table and the instance override return the same throughput table, so code
        /// with or without an instance sees the same limits.
        /// </summary>
        public static StaticThroughputTable StaticThroughputOfSimplicateProvider => SimplicateThroughputTables.ThroughputTable;
        public        override StaticThroughputTable StaticThroughput           => StaticThroughputOfSimplicateProvider;

        /// <summary>
        /// Paging goes on only when the answer is an object whose data array holds exactly
        /// DefaultMaximumNumberOfRowsInPage rows. The forced next-page URL is null on every path,
        /// so PrepareSwaggerRequest works out the next offset from the page count alone. For
        /// example, 100 rows ask for another page, while 37 rows or a 150-row array stop paging.
        /// </summary>
        protected override (bool hasMoreResults, string? forcedNextPageUrl) HasMoreResults(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SwaggerObjectDefinition objectDefinition, SwaggerRequest swaggerRequest, OpenApiOperationDescription operation, 
            string requestUrl, string partitionCode, int pageNumber, long rowsRetrieved, JsonValueRef resultToken, Dictionary<string, string> headers, AdditionalResultInformation additionalResultInformation)
        {
            // A bare array at the top level has no page envelope, so it is taken as the whole
            // result.
            if (resultToken != null && resultToken.IsArray)
            {
                return (false, null);
            }

            if (resultToken != null)
            {
                // The rows of a paged answer sit under the data property.
                var dataValueToken = resultToken[DataKey];

                if (dataValueToken != null && dataValueToken.IsArray)
                {
                    long arraySize = dataValueToken.Count;

                    // A page larger than the requested limit ends paging, so no further offset is
                    // requested.
                    if (arraySize > DefaultMaximumNumberOfRowsInPage)
                    {
                        return (false, null);
                    }

                    // A full page means more rows may follow. For example, 100 rows at offset 0
                    // lead to a request at offset 100.
                    if (arraySize == DefaultMaximumNumberOfRowsInPage)
                    {
                        return (true, null);
                    }

                    // A short page, such as 37 rows, is the last one.
                    return (false, null);
                }

                // When data is missing or is not an array, for example a single record, the answer
                // counts as one page.
                return (false, null);
            }

            return (false, null);
        }

        /// <summary>
        /// Before the base reader gets the token, an answer object whose rows are expected under
        /// data, but whose data is missing or JSON null, is turned into an error instead of an
        /// empty result. Every other token goes to the base unchanged.
        /// </summary>
        protected override (bool, string?) ReadDataFromJsonToken(
            GlobalState                        owner,
            ExecutionOptions                   executionOptions,
            SqlExecutionStep                   sqlExecutionStep,
            JsonValueRef                       token,
            ExecutionStatistics                executionStatistics,
            string                             basePath,
            List<JsonWalkInfo>                 allFieldTypes,
            List<NamedArray>                   rows,
            ObjectDefinition                   objectDefinition,
            JsonDatabaseColumnDefinitionCollection fields,
            QueryObject                        queryObject,
            ParameterList                      parameters,
            ref long                           rowsRetrieved,
            AdditionalResultInformation        additionalResultInformation,
            string                             url,
            string                             partitionCode,
            HashSet<string>                    selectFields,
            string                             fullQualifiedNameOverrule,
            NamedArrayPool                     namedArrayPool)
        {
            // The check applies only when the object definition's base path starts with "data"
            // (ordinal comparison) and the token is an object.
            if (token != null && token.IsObject && basePath != null && basePath.StartsWith(DataKey, StringComparison.Ordinal))
            {
                var dataValueToken = token[DataKey];

                if (dataValueToken == null || dataValueToken.IsNull)
                {
                    // The URL is anonymized before it goes into the message. A null result becomes
                    // an empty string.
                    var anonymizedUrl = HttpHelper.AnonymizeUrl(owner, executionOptions, url, false) ?? string.Empty;
                    // The raw answer is cut to 512 characters with an ellipsis, so a large body
                    // does not swamp the message.
                    var message = StringifyFormat.FormatSafe(
                        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spe045_user_message_par2"),
                        anonymizedUrl, token.ToString()!.CutOutWithEllipsis(512));

                    throw new DraritixSqlException(
                        owner,
                        executionOptions,
                        "itgenspe045",
                        message,
                        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spe045_hint"));
                }
            }

            // The base reader turns the token into rows and reports whether reading finished.
            return base.ReadDataFromJsonToken(
                owner, executionOptions, sqlExecutionStep, token, executionStatistics, basePath, allFieldTypes, rows, objectDefinition,
                fields, queryObject, parameters, ref rowsRetrieved, additionalResultInformation, url, partitionCode, selectFields, fullQualifiedNameOverrule, namedArrayPool);
        }

        /// <summary>
        /// Objects read from custom_fields arrays never get the hint to reduce their field count.
        /// Every other object follows the base rule.
        /// </summary>
        protected override bool GetGiveHintsToReduceFieldCount(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            ObjectDefinition objectDefinition)
        {
            // Only an ODataObjectDefinition offers the base path checked here. Any other
            // definition type falls through to the base.
            var odataObjectDefinition = objectDefinition as ODataObjectDefinition;

            if (odataObjectDefinition != null && !string.IsNullOrEmpty(odataObjectDefinition.BasePath) && odataObjectDefinition.BasePath.EndsWith(".custom_fields[*]"))
            {
                return false;
            }

            return base.GetGiveHintsToReduceFieldCount(owner, executionOptions, objectDefinition);
        }

        /// <summary>
        /// Returns the correlation header's value prefixed with "ray: ", so a header value abc
        /// gives "ray: abc". The result is null when there are no headers or the header is absent.
        /// </summary>
        public override string? GetRemoteCorrelationIds(
            GlobalState                 owner,
            ExecutionOptions            executionOptions,
            Dictionary<string, string>? httpHeaders)
        {
            string? rayId = null;

            // Comparing with true makes a null header dictionary count as not found.
            if (httpHeaders?.TryGetValue(CorrelationHeaderName, out rayId) == true)
            {
                return "ray: " + rayId;
            }

            return null;
        }

        /// <summary>
        /// The tree is created on first use around a file store bound to this provider, then kept
        /// in fileManagementTree. Every file call on this instance therefore shares one tree.
        /// </summary>
        private FileManagementTree FileManagement => fileManagementTree ??= new FileManagementTree(new SimplicateFileStore(this));

        /// <summary>
        /// This and the file-management members below only forward to the shared tree and add no
        /// logic of their own.
        /// </summary>
        public IReadOnlyList<FileManagementEntry> ListFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
        {
            return FileManagement.ListFolder(owner, executionOptions, folderPath);
        }

        public byte[] ReadFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, string version, long offset, int length)
        {
            return FileManagement.ReadFile(owner, executionOptions, filePath, version, offset, length);
        }

        public FileManagementEntry WriteFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, long offset, long size, byte[] data, bool newVersion)
        {
            return FileManagement.WriteFile(owner, executionOptions, filePath, offset, size, data, newVersion);
        }

        public FileManagementEntry CreateFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
        {
            return FileManagement.CreateFolder(owner, executionOptions, folderPath);
        }

        public void Delete(GlobalState owner, ExecutionOptions executionOptions, string path)
        {
            FileManagement.Delete(owner, executionOptions, path);
        }

        public FileManagementEntry Move(GlobalState owner, ExecutionOptions executionOptions, string sourcePath, string targetPath)
        {
            return FileManagement.Move(owner, executionOptions, sourcePath, targetPath);
        }

        public FileManagementChanges GetChanges(GlobalState owner, ExecutionOptions executionOptions, string cursor)
        {
            return FileManagement.GetChanges(owner, executionOptions, cursor);
        }

        /// <summary>
        /// Read-only status comes from the tree alone. The owner and options are not used.
        /// </summary>
        public bool IsReadOnly(GlobalState owner, ExecutionOptions executionOptions)
        {
            return FileManagement.IsReadOnly;
        }

        /// <summary>
        /// The document download operation asks for raw bytes, while every other operation uses the
        /// base's preferred MIME type.
        /// </summary>
        protected override string GetPreferredMimeType(
            GlobalState                 owner,
            ExecutionOptions            executionOptions,
            OpenApiOperationDescription operation)
        {
            // An exact ordinal match on the path template, so only the download path itself
            // qualifies.
            if (string.Equals(operation.Path, DownloadPathTemplate, StringComparison.Ordinal))
            {
                return "application/octet-stream";
            }

            return base.GetPreferredMimeType(owner, executionOptions, operation);
        }

        /// <summary>
        /// Assigns the text date format to the string columns that are known
        /// to hold date values as text.
        /// </summary>
        private void ApplyTextDateFormats(
            GlobalState         owner,
            ExecutionOptions    executionOptions,
            SqlExecutionStep    sqlExecutionStep,
            DataContainerMetadata dataContainerMetadata)
        {
            // Every registered object definition is visited. A null schema name is looked up as
            // the empty string.
            foreach (var od in dataContainerMetadata.ObjectDefinitions)
            {
                var schema = od.SchemaName ?? string.Empty;
                var table  = od.TableName;

                foreach (var field in od.GetFields(owner, executionOptions, sqlExecutionStep))
                {
                    // Only columns whose .NET type is string can carry a text date format.
                    if (field.DotnetDataTypeChecked != "string")
                    {
                        continue;
                    }

                    if (field.Name == null)
                    {
                        continue;
                    }

                    // The format is found by exact (schema, table, column) first, then by the last
                    // segment of the source path.
                    var fmt = GetTextDateFormat(schema, table, field.Name, field.SourcePath);

                    // A column without a known format keeps whatever TextDateFormat it already
                    // had.
                    if (fmt is not null)
                    {
                        field.TextDateFormat = fmt;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the text date format for a Simplicate column known to hold
        /// date-typed values as text, or <see langword="null"/> when the column
        /// is not known.
        /// Match strategy: triple set (schema, table, column-name);
        /// fallback by trailing segment of <paramref name="sourcePath"/>.
        /// </summary>
        protected static string? GetTextDateFormat(string? schema, string? table, string column, string? sourcePath)
        {
            // The lookup set is built on the first call from dateTimeColumnFormats, keeping only
            // the first three members of each entry, and is reused after that.
            textDateFormatColumns ??= dateTimeColumnFormats
                .Select(c => (c.Item1, c.Item2, c.Item3))
                .ToHashSet();

            // Tuple equality compares the three names case-sensitively through the default string
            // comparer.
            if (textDateFormatColumns.Contains((schema!, table!, column!)))
            {
                // The bar separates two accepted patterns: a date alone, or a date with a time.
                return "yyyy-MM-dd|yyyy-MM-dd HH:mm:ss";
            }

            // Without a source path, the column name itself is used for the fallback match.
            var src    = sourcePath ?? column;
            var dotIdx = src.LastIndexOf('.');
            // The source path "project.start_date" gives the segment "start_date". A path without
            // dots is used whole.
            var seg    = dotIdx < 0 ? src : src[(dotIdx + 1)..];

            // A segment that is not in the manually set names yields no format.
            if (!_columnNamesForDateFormatManuallySet.Contains(seg))
            {
                return null;
            }

            return "yyyy-MM-dd|yyyy-MM-dd HH:mm:ss";
        }

        /// <summary>
        /// Validates the value written to a column with a text date format.
        /// <c>null</c>, <c>DBNull.Value</c> and the empty string are accepted
        /// as-is. Other values must match the column's format; otherwise a
        /// validation error is raised.
        /// </summary>
        protected static void CheckTextDateWritten(
            GlobalState         owner,
            ExecutionOptions    executionOptions,
            SqlExecutionStep    sqlExecutionStep,
            ObjectDefinition    objectDefinition,
            DatabaseColumn?     field,
            string              columnName,
            object?             value)
        {
            // Columns without a text date format are not checked at all.
            if (field?.TextDateFormat is null)
            {
                return;
            }

            // null and DBNull pass, because they write no date.
            if (value is null || value is System.DBNull)
            {
                return;
            }

            // Only strings can pass the format check. Any other non-null value, such as a
            // DateTime, falls through to the validation error.
            if (value is string s)
            {
                // The empty string passes without a format check.
                if (s.Length == 0 || TextDateFormats.IsValid(s, field.TextDateFormat))
                {
                    return;
                }
            }

            // The message gives the value in invariant culture, the column, the fully qualified
            // table and a readable description of the expected format.
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenspe053",
                StringifyFormat.FormatSafe(
                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spe053_user_message_par4"),
                    Convert.ToString(value, CultureInfo.InvariantCulture),
                    columnName,
                    objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                    TextDateFormats.Describe(field.TextDateFormat)),
                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spe053_hint"));
        }

        /// <summary>
        /// Validates the value read from a column with a text date format. Empty
        /// and zero dates are returned as <c>NULL</c>. Any value not matching
        /// the column's declared format (<see cref="TextDateFormats"/>) raises
        /// an <see cref="DraritixSqlException"/>.
        /// </summary>
        protected static string? CheckTextDateRead(
            GlobalState         owner,
            ExecutionOptions    executionOptions,
            ObjectDefinition    objectDefinition,
            DatabaseColumn?     field,
            string              text,
            Newtonsoft.Json.Linq.JToken? token = null)
        {
            // Empty text, and text that TextDateFormats counts as a zero date, both read as NULL
            // instead of failing.
            if (text.Length == 0 || TextDateFormats.IsZeroDate(text))
            {
                return null;
            }

            // The field must be non-null and carry a format, because it is dereferenced with the
            // null-forgiving operator.
            if (TextDateFormats.IsValid(text, field!.TextDateFormat))
            {
                return text;
            }

            // The offending text is cut to 64 characters in the message. Column and table names
            // may be null when they are missing.
            var ex = new DraritixSqlException(
                owner,
                executionOptions,
                "itgenspe052",
                StringifyFormat.FormatSafe(
                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spe052_user_message_par4"),
                    text.CutOutWithEllipsis(64),
                    field.Name,
                    objectDefinition?.TableName,
                    TextDateFormats.Describe(field.TextDateFormat)),
                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spe052_hint"));

            // The same details are also attached to the exception's Data under fixed keys, so a
            // handler can read the value, column, source path, table, format and JSON path without
            // parsing the message.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-spe-text-date-value", text);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-spe-text-date-column", field.Name);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-spe-text-date-source-path", field.SourcePath);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-spe-text-date-table", objectDefinition?.TableName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-spe-text-date-format", TextDateFormats.Describe(field.TextDateFormat));
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-spe-text-date-json-path", token?.Path);
            // For a value token, the parent is its JProperty and the grandparent is the record
            // object, whose id identifies the row. The result is null when the token has a
            // different shape or was not passed.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-spe-text-date-row-id",
                (token?.Parent?.Parent as JObject)?[IdKey]?.ToString());

            throw ex;
        }

        /// <summary>
        /// Handles inserts into data[*] tables that have an insert operation. It builds the body,
        /// fills in defaults, posts it and reads the new key from the answer. All other inserts go
        /// to the base.
        /// </summary>
        protected override (ActionResultStatus, InsertResponse?) InsertReturningMessage(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            SqlExecutionStep  sqlExecutionStep,
            EntityFieldCollection? entityFields,
            bool              allowRetryOnConnectionLoss,
            ParameterList     parameters,
            object?           identifiedBy = null,
            object?           attachTo     = null)
        {
            // The result is null unless the definition reads its rows from data[*].
            var definition = GetDataObjectDefinition(owner, executionOptions, sqlExecutionStep, entityFields);

            if (definition?.InsertOperation is null)
            {
                return base.InsertReturningMessage(
                    owner, executionOptions, sqlExecutionStep, entityFields, allowRetryOnConnectionLoss, parameters, identifiedBy, attachTo);
            }

            var    operation = definition.InsertOperation;
            // No key is passed for the body, because an insert takes its key from the service's
            // answer.
            var    body      = BuildRequestBody(owner, executionOptions, sqlExecutionStep, definition, operation, parameters, null);

            // Default values are kept per operation path and applied only to that operation.
            if (defaultParametersByPath.TryGetValue(operation.Path, out var defaults))
            {
                // Fill defaults for fields the caller omitted before sending.
                foreach (var (defaultProperty, defaultValue) in defaults)
                {
                    // The JObject indexer gives null for an absent property. Only absent
                    // properties are filled, so a property already in the body keeps its value.
                    if (body[defaultProperty] is null)
                    {
                        body[defaultProperty] = JToken.FromObject(defaultValue);
                    }
                }
            }

            // The answer is kept, both to read the new key and to return it as text.
            var responseToken = PostWriteRequest(owner, executionOptions, sqlExecutionStep, definition, operation, operation.Path, body, false, null, parameters);

            var dataToken = responseToken?[DataKey];
            // The key is data.id when data is an object, or data itself when it is a plain value.
            // So {"data":{"id":"p1"}} and {"data":"p1"} both give "p1". Any other shape gives
            // null.
            var resultId = dataToken is JObject dataObject ? (dataObject[IdKey] as JValue)?.Value<string>() : (dataToken as JValue)?.Value<string>();

            // One row is reported as inserted, and the answer is returned as compact JSON.
            return (ActionResultStatus.Successful, new InsertResponse(resultId, 1L, responseToken?.ToString(Newtonsoft.Json.Formatting.None)));
        }

        /// <summary>
        /// Handles updates on data[*] tables that have an update operation. It needs the record
        /// key, places it in the path or the body, and posts only when there is something to
        /// change.
        /// </summary>
        protected override (ActionResultStatus, long) UpdateReturningMessage(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            EntityFieldCollection? entityFields,
            QueryObject?     queryObject,
            ParameterList?   parameters,
            SqlExecutionStep sqlExecutionStep,
            string?          partitionCode)
        {
            var definition = GetDataObjectDefinition(owner, executionOptions, sqlExecutionStep, entityFields);

            if (definition?.UpdateOperation is null)
            {
                return base.UpdateReturningMessage(
                    owner, executionOptions, entityFields, queryObject, parameters, sqlExecutionStep, partitionCode);
            }

            var    operation          = definition.UpdateOperation;
            // The key comes first from an equality filter on id in the query.
            var    recordKey          = FindEqualityFilterValue(owner, executionOptions, queryObject, IdKey);

            if (string.IsNullOrEmpty(recordKey))
            {
                // Without such a filter, an id parameter supplies the key.
                recordKey = DataBasicUtility.ConvertToString(owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, IdKey));
            }

            // Without a key no request can name the record, so a validation error names the table.
            if (string.IsNullOrEmpty(recordKey))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenspe048",
                    StringifyFormat.FormatSafe(
                        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spe048_user_message_par1"),
                        definition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)));
            }

            // When the path has an {id} placeholder, the key goes into the URL. Otherwise it goes
            // into the body as id.
            var    idInPath = operation.Path.Contains(IdPlaceholder, StringComparison.Ordinal);
            var    body     = BuildRequestBody(owner, executionOptions, sqlExecutionStep, definition, operation, parameters, idInPath ? null : recordKey);

            // An empty body means nothing to change, so no request is sent and one row is
            // reported. This can only happen when the key went into the path, because a key in the
            // body makes the body non-empty.
            if (!body.HasValues)
            {
                return (ActionResultStatus.Successful, 1L);
            }

            // The key is escaped before it replaces the placeholder, so "a/b" becomes "a%2Fb".
            var    actualPath = idInPath ? operation.Path.Replace(IdPlaceholder, Uri.EscapeDataString(recordKey)) : operation.Path;

            // The answer of the update is not read.
            PostWriteRequest(owner, executionOptions, sqlExecutionStep, definition, operation, actualPath, body, true, queryObject, parameters);

            // Simplicate responses on success do not have a record count line. Assumed all
            // records updated have been identified to have success.
            return (ActionResultStatus.Successful, 1L);
        }

        /// <summary>
        /// Looks up the definition by the fully qualified name of the entity fields, which must not
        /// be null. Only a definition whose base path is exactly "data[*]" is returned. Any other
        /// gives null, which sends the caller to the base implementation.
        /// </summary>
        private SwaggerObjectDefinition? GetDataObjectDefinition(
            GlobalState           owner,
            ExecutionOptions      executionOptions,
            SqlExecutionStep      sqlExecutionStep,
            EntityFieldCollection? entityFields)
        {
            var fullName = entityFields!.GetFullQualifiedName(owner, executionOptions);

            var definition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullName) as SwaggerObjectDefinition;

            if (definition is null || definition.BasePath != "data[*]")
            {
                return null;
            }

            return definition;
        }

        /// <summary>
        /// Builds the Simplicate JSON body from the parameters by copying values into the
        /// properties of the body schema of the operation (ie POST or PUT). Nested properties
        /// are located through the source path of the column, separated by dots.
        /// </summary>
        private JObject BuildRequestBody(
            GlobalState        owner,
            ExecutionOptions   executionOptions,
            SqlExecutionStep   sqlExecutionStep,
            SwaggerObjectDefinition definition,
            OpenApiOperationDescription operation,
            ParameterList?     parameters,
            string?            idInBody)
        {
            // The first body parameter's schema lists the allowed properties. Without one the map
            // is empty, so every non-null parameter other than id ends in the validation error
            // below.
            var insertOperationParametersSchema = operation.Operation.ActualParameters.FirstOrDefault(x => x.Kind == OpenApiParameterKind.Body)?.ActualSchema;

            IReadOnlyDictionary<string, JsonSchemaProperty> availableProperties = insertOperationParametersSchema?.GetActualPropertiesSafe() ??
                                                                                  new Dictionary<string, JsonSchemaProperty>();

            // Body of POST and PUT request.
            var    result = new JObject();

            // The key is written before the parameters, so an update whose path lacks {id} always
            // carries it in the body.
            if (idInBody is not null)
            {
                result[IdKey] = idInBody;
            }

            // With no parameters, the body holds at most the key.
            if (parameters is null)
            {
                return result;
            }

            var    entityParameters  = definition!.GetFields(owner, executionOptions, sqlExecutionStep);

            foreach (var parameter in parameters)
            {
                // An id parameter never becomes a body property, with case ignored. The key is
                // placed only through idInBody or the path.
                if (string.Equals(parameter.Name, IdKey, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // The lookup can give null for a parameter that matches no column. Such a
                // parameter is still placed by its name.
                var    selectedParameter = entityParameters.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, parameter.Name, true);

                // Known columns that do not influence inserts are skipped. This holds for updates
                // as well, because one builder serves both.
                if (selectedParameter is not null && !selectedParameter.InfluencesInsert)
                {
                    continue;
                }

                // Write to a textDate column carrying a declared format is
                // strictly validated against that format.
                CheckTextDateWritten(owner, executionOptions, sqlExecutionStep, definition, selectedParameter, parameter.Name, parameter.Value);

                // The location is the object and property that receive the value, which may be
                // inside nested objects created on the way.
                var location = FindPropertyLocation(
                    result, availableProperties,
                    parameter.Name,
                    selectedParameter?.SourcePath);

                // A parameter that cannot be placed is dropped when its value is null. Otherwise
                // an error lists the allowed property names in ordinal order.
                if (location is null)
                {
                    if (parameter.Value is not null)
                    {
                        object availablePropertyNamesString = string.Join(", ", availableProperties.Keys.OrderBy(y => y, StringComparer.Ordinal).ToList()) ;
                            
                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgenspe047",
                            StringifyFormat.FormatSafe(
                                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spe047_user_message_par3"),
                                parameter.Name,
                                definition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                                availablePropertyNamesString));
                    }
                }
                else
                {
                    var (targetObject, targetProperty, schemaProperty) = location.Value;

                    // The value is converted using both the schema property and the column before
                    // it is stored.
                    targetObject![targetProperty]                      = ConvertValueToJsonToken(owner, executionOptions, schemaProperty!, selectedParameter, parameter.Value);
                }
            }

            return result;
        }

        /// <summary>
        /// Tries in order: the parameter name as a top-level property, then the column's source
        /// path, then a match on the name without underscores. For example, source path
        /// "organization.name" creates body.organization and returns it with "name". A walk that
        /// fails removes the empty objects it created.
        /// </summary>
        private static (JObject targetObject, string targetProperty, JsonSchemaProperty schemaProperty)? FindPropertyLocation(
            JObject body, 
            IReadOnlyDictionary<string, JsonSchemaProperty> availableProperties, 
            string parameterName,
            string? sourcePath)
        {
            if (availableProperties.TryGetValue(parameterName, out var schemaProperty))
            {
                return (body, parameterName, schemaProperty);
            }

            // Empty paths, paths with array indexers and ancestor paths cannot be walked as dotted
            // object properties, so only name matching is tried.
            if (string.IsNullOrEmpty(sourcePath) ||
                sourcePath.Contains('[') ||
                sourcePath.StartsWith("::ancestor", StringComparison.Ordinal))
            {
                // Name matching always targets the top level of the body.
                return FindPropertyByNormalizedName(body, availableProperties, parameterName);
            }

            var sourceSegments = sourcePath.Split('.');

            // A single-segment path names a top-level property, so column ProjectName with source
            // path "name" writes "name".
            if (sourceSegments.Length == 1)
            {
                return availableProperties.TryGetValue(sourceSegments[0], out var flatSchemaProperty) 
                    ? (body, sourceSegments[0]!, flatSchemaProperty) 
                    : FindPropertyByNormalizedName(body, availableProperties, parameterName);
            }

            var currentObject     = body;
            var currentProperties = availableProperties;
            // Records each nested object the walk creates, so it can be removed if the walk fails.
            var containers        = new List<(JObject Container, string SegmentName)>();

            for (var i = 0; i < sourceSegments.Length; i++)
            {
                // The walk stops at the first segment that the schema at this level does not have.
                if (currentProperties is null || !currentProperties.TryGetValue(sourceSegments[i], out var segmentSchemaProperty))
                {
                    break;
                }

                // The last segment was found, so the target is the nested object built so far.
                if (i == sourceSegments.Length - 1)
                {
                    return (currentObject, sourceSegments[i], segmentSchemaProperty);
                }

                // An inner segment must be an object schema with properties to walk into.
                var segmentObjectSchema = segmentSchemaProperty!.ActualSchema;
                var segmentProperties   = segmentObjectSchema?.GetActualPropertiesSafe();

                // Not an object schema or an empty object schema.
                if (segmentProperties is null || segmentProperties.Count == 0)
                {
                    break; 
                }

                // An object created by an earlier parameter is reused, so "a.x" and "a.y" fill one
                // nested object a.
                if (currentObject[sourceSegments[i]] is not JObject segmentObject)
                {
                    segmentObject                     = new JObject();
                    currentObject[sourceSegments[i]] = segmentObject;
                    containers.Add((currentObject, sourceSegments[i]));
                }

                currentObject     = segmentObject;
                currentProperties = segmentProperties;
            }

            // Walking deepest first removes an empty inner object before its parent is checked, so
            // a parent left empty is removed as well.
            foreach (var (container, segmentName) in containers.AsEnumerable().Reverse())
            {
                if (container[segmentName] is JObject segmentObject && !segmentObject.HasValues)
                {
                    container.Remove(segmentName);
                }
            }

            // A source path of foo.id maps to the flattened property foo_id
            // when the body schema has it.
            if (sourceSegments.Length == 2 &&
                sourceSegments[1] == IdKey &&
                availableProperties.TryGetValue(sourceSegments[0] + "_id", out var flattenedReferenceSchemaProperty))
            {
                return (body, sourceSegments[0] + "_id", flattenedReferenceSchemaProperty);
            }

            return FindPropertyByNormalizedName(body, availableProperties, parameterName);
        }

        private static (JObject targetObject, string targetProperty, JsonSchemaProperty schemaProperty)? FindPropertyByNormalizedName(
            JObject body,
            IReadOnlyDictionary<string, JsonSchemaProperty> availableProperties,
            string parameterName)
        {
            // Underscores are removed and case is ignored, so "Project_Name" matches "projectname"
            // or "project_name". The first match in enumeration order wins.
            var needle = parameterName.Replace("_", string.Empty);

            foreach (var availableProperty in availableProperties)
            {
                if (string.Equals(availableProperty.Key.Replace("_", string.Empty), needle, StringComparison.OrdinalIgnoreCase))
                {
                    return (body, availableProperty.Key, availableProperty.Value);
                }
            }

            // No property matched the parameter name.
            return null;
        }
    
        /// <summary>
        /// Property of an answer that holds its rows or its record.
        /// </summary>
        private const string DataKey = "data";

        /// <summary>
        /// Property of a record that holds its key.
        /// </summary>
        private const string IdKey = "id";

        /// <summary>
        /// Placeholder of the key in the path of an operation on one record.
        /// </summary>
        private const string IdPlaceholder = "{id}";

        /// <summary>
        /// Path of the operation that downloads the content of a document.
        /// </summary>
        private const string DownloadPathTemplate = "/documents/download/{id}";

        /// <summary>
        /// Header of an answer that carries the identifier of the request at the service's edge.
        /// </summary>
        private const string CorrelationHeaderName = "cf-ray";

        /// <summary>
        /// Largest number of rows the service gives in one page.
        /// </summary>
        private const int DefaultMaximumNumberOfRowsInPage = 100;

        /// <summary>
        /// The (schema, table, column) of dateTimeColumnFormats, built on first use.
        /// </summary>
        private static HashSet<(string, string, string)>? textDateFormatColumns;

        /// <summary>
        /// A specification from the base setting is used when present. Otherwise
        /// lazySwaggerSpecifications supplies the embedded one.
        /// </summary>
        protected override Swagger.Http.SwaggerSpecification[] GetSwaggerSpecificationOverride(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ConnectionStringAttributes connectionAttributes)
        {
            // The file of the setting swagger-specification-file comes first; the embedded specification is read without it.
            return base.GetSwaggerSpecificationOverride(owner, executionOptions, sqlExecutionStep, connectionAttributes)
                ?? lazySwaggerSpecifications.GetValue(owner, executionOptions);
        }

        /// <summary>
        /// The specification in the text, parsed.
        /// </summary>
        private static Swagger.Http.SwaggerSpecification[] GetSwaggerSpecificationFromConstant(GlobalState owner, ExecutionOptions executionOptions, string specification)
        {
            // Only the parsed document, the first member of the tuple, is kept.
            var document = App.Discretion.SwaggerSchemaImporter.LoadDocumentWithVersion(owner, executionOptions, null, null, specification).Item1;

            // A single specification named after the provider class, carrying both the raw text
            // and the parsed document.
            return [new Swagger.Http.SwaggerSpecification(nameof(SimplicateProvider), null, specification, document, null)];
        }

        /// <summary>
        /// A table is named by its operation as endpointToTableNames gives it, in the schema of its tag (getProjectsProject
        /// gives Projects.Projects); an operation the map lacks keeps the name of the base.
        /// </summary>
        protected override (string schemaName, string packageName, bool isTable, string name) GetTableName(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SwaggerSpecificationBase swaggerSpecification,
            SwaggerOperationGroup entity,
            string responseContentType,
            string defaultSchemaName,
            string path)
        {
            // The base name is computed first, so it can serve as the fallback.
            var result = base.GetTableName(owner, executionOptions, swaggerSpecification, entity, responseContentType, defaultSchemaName, path);

            // Only select operations whose id is in endpointToTableNames are renamed.
            if (entity.SelectOperation?.Operation.OperationId is string operationId && endpointToTableNames.TryGetValue(operationId, out var tableName))
            {
                // The schema is the first tag, or the default schema when the operation has no
                // tags. The package and the name are both the mapped table name, marked as a
                // table.
                return (entity.SelectOperation.Operation.Tags.FirstOrDefault() ?? defaultSchemaName, tableName, true, tableName);
            }

            return result;
        }

        /// <summary>
        /// After the tables of the specification: the text date formats of their columns and the links between them.
        /// </summary>
        protected override void RegisterDataContainerMetadata(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IConnection connection,
            DataContainerMetadata dataContainerMetadata)
        {
            // The base must register the tables first, because formats and keys are attached to
            // those definitions.
            base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

            ApplyTextDateFormats(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);

            // Each link refers to the key (id) of the referenced table; a link whose tables are not registered is skipped.
            foreach (var (schema, table, column, toSchema, toTable) in foreignKeyRelations.Concat(additionalForeignKeyRelations))
            {
                // Both ends are looked up by "schema.table" names. The link is added only when
                // both exist.
                if (dataContainerMetadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, $"{schema}.{table}") is ObjectDefinition definition
                    && dataContainerMetadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, $"{toSchema}.{toTable}") is ObjectDefinition referenced)
                {
                    // For example, table projects with column organization_id gets the key
                    // fk_projects_organization_id to the referenced table's id. New keys are
                    // appended to any existing ones.
                    definition.ForeignKeys = (definition.ForeignKeys ?? []).Append(new ForeignKeyDefinition($"fk_{table}_{column}", [column], referenced.SchemaName, referenced.TableName, [IdKey], KeyGuarantee.Declared)).ToArray();
                }
            }
        }

        /// <summary>
        /// Every call returns the same glossary instance.
        /// </summary>
        public override ProviderGlossary GetGlossary(GlobalState owner, ExecutionOptions executionOptions) => providerGlossary;

        /// <summary>
        /// Each page asks for DefaultMaximumNumberOfRowsInPage rows (limit) after the rows of the pages already read
        /// (offset): the page number alone decides the page, as HasMoreResults gives no reference.
        /// </summary>
        protected override void PrepareSwaggerRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SwaggerObjectDefinition objectDefinition,
            SwaggerRequest swaggerRequest, OpenApiOperationDescription operation, QueryObject? queryObject, ParameterList? parameters,
            string? partition, int pagesRetrieved, AdditionalResultInformation additionalResultInformation)
        {
            // The limit is always the page size. The offset skips the pages already read, so page
            // 0 starts at offset 0 and page 2 at offset 200.
            swaggerRequest.QueryString["limit"] = DefaultMaximumNumberOfRowsInPage.ToString(CultureInfo.InvariantCulture);
            swaggerRequest.QueryString["offset"] = (pagesRetrieved * DefaultMaximumNumberOfRowsInPage).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Stays null until the first file-management call creates the tree.
        /// </summary>
        private FileManagementTree? fileManagementTree;

        /// <summary>
        /// Create a new instance.
        /// </summary>
        public SimplicateProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        /// <summary>
        /// Identifier of the discovery group.
        /// </summary>
        public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

        /// <summary>
        /// Name of the discovery group defined in the resource file.
        /// </summary>
        public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

        /// <summary>
        /// Sorting order of the group (ascending) within discovery phase.
        /// </summary>
        public override int DiscoveryGroupSortingOrder => 3000;

        /// <summary>
        /// Icon for a 16x16 pixels.
        /// </summary>
        public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

        /// <summary>
        /// Icon for a 32x32 pixels.
        /// </summary>
        public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

        /// <summary>
        /// Relative sorting order in a group for discovery phase.
        /// </summary>
        public override int DiscoveryDatabaseSortingOrder => 3116;

        /// <summary>
        /// No file gives the licence answer of this service's objects: none counts as licensed (the fetch refuses them
        /// with the licence message).
        /// </summary>
        public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => false;
}
}
