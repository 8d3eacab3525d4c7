/*
 * Turns an OpenAPI operation plus SQL-side parameter values into a SwaggerRequest, maps that
 * request onto a file beneath a single configured directory, and reads the file as decompressed
 * text or as raw bytes. CreateSwaggerRequest gathers the object's qualified name, its default
 * response content type, the overridable default parameters and the field definitions.
 * BuildSwaggerRequest then merges the caller's values over the defaults and routes each value to
 * the body, form data, headers, URL path or query string according to its parameter kind. For
 * non-GET operations with exactly one body parameter, AddRequestParameter fills the body property
 * by property. ResolveAbsoluteFilePath rejects requests that still carry query strings, unfilled
 * {placeholders} or a path outside the directory, and LoadCachedText and LoadFileBytes record the
 * size read in ExecutionStatistics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Serialization;
using App.Discretion;
using Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Data.Text;
using Microsoft.Net.Http.Headers;
using NJsonSchema;
using NSwag;
using static Draritix.Basics.Helpers;
using WaitHandle = System.Threading.WaitHandle;

namespace Draritix.Data.Providers.Swagger.File
{
    /// <summary>
    /// Swagger provider reading the source files from the file system.
    /// </summary>
    public abstract partial class SwaggerFileProvider : TextProviderFromFileBase, ISwaggerProvider, IJsonConsumingProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
    {
        /// <summary>
        /// Reads the file at absoluteFilePath through decompression into resultText and builds
        /// statistics from the UTF-8 size of that text. Before any file access, it checks
        /// cacheSettings, requestSwaggerRequest and operation.
        /// </summary>
        private void LoadCachedText(
            GlobalState owner,
            ExecutionOptions executionOptions,
            OpenApiOperationDescription operation,
            SwaggerRequest requestSwaggerRequest,
            string partitionCode,
            SwaggerObjectDefinition swaggerObjectDefinition,
            QueryObject queryObject,
            string objectFullQualifiedName,
            string absoluteFilePath,
            bool retryOnDisconnect,
            CacheSettings cacheSettings,
            ParameterList parameters,
            string requestUrl,
            string responseContentType,
            SqlExecutionStep sqlExecutionStep,
            out string resultText,
            out ExecutionStatistics statistics)
        {
            // The three null checks run before the file is touched, so a missing argument fails
            // with its own error code (248, 249 or 250) instead of a later null reference.
            if (cacheSettings == null)
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgensgr248",
                    "Missing cache settings.");
            }

            if (requestSwaggerRequest == null)
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgensgr249",
                    "Missing request.");
            }

            if (operation == null)
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgensgr250",
                    "Missing operation description.");
            }

            if (string.IsNullOrEmpty(objectFullQualifiedName))
            {
                swaggerObjectDefinition?
                    .GetFullQualifiedName(
                        owner, executionOptions,
                        sqlExecutionStep);
            }

            // tries is attached to any exception raised below so the error data shows the attempt
            // count. Exactly one read is attempted here, so the recorded value is 1.
            int tries = 0;

            tries++;

            try
            {
                // FileShare.Read is passed as the share mode, which in .NET lets other handles
                // read the file but not write it while this read holds it open.
                resultText = CompressionUtility.ReadAllTextFromFileDecompressed(
                    owner, executionOptions,
                    absoluteFilePath, FileShare.Read);

                // The size recorded is the UTF-8 (no byte order mark) length of the decompressed
                // text, not the compressed size on disk. For example the text "aé" counts 3 bytes,
                // and a null text counts 0.
                int resultByteArrayCount = resultText != null
                    ? EncodingUtility.Utf8NoBom.GetByteCount(resultText)
                    : 0;

                // The file path goes in the first position and the byte count and the UTC
                // completion time in their slots; the remaining positions are passed as null or
                // false.
                statistics = new ExecutionStatistics(
                    absoluteFilePath,
                    null,
                    false,
                    false,
                    null,
                    resultByteArrayCount,
                    null,
                    null,
                    DateTime.UtcNow,
                    null
                );
            }
            catch (Exception exception)
            {
                // Context is added to the exception's Data dictionary instead of wrapping the
                // exception. The bare throw then rethrows the same exception with its original
                // stack trace, so callers see the real I/O error together with the path and
                // attempt count.
                exception.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-swagger-get-absolute-file-path",
                    absoluteFilePath
                );
                exception.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-swagger-get-tries",
                    tries
                );

                throw;
            }
        }

        /// <summary>
        /// Byte-level counterpart of LoadCachedText. It runs the same three argument checks with
        /// codes 252 to 254, which also carry the partition code, and then reads the file without
        /// decompression, so the statistics size is the exact file length.
        /// </summary>
        private void LoadFileBytes(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            OpenApiOperationDescription operation,
            SwaggerRequest requestSwaggerRequest,
            string partitionCode,
            SwaggerObjectDefinition swaggerObjectDefinition,
            QueryObject queryObject,
            string objectFullQualifiedName,
            string absoluteFilePath,
            bool retryOnDisconnect,
            CacheSettings cacheSettings,
            ParameterList parameters,
            string requestUrl,
            string responseContentType,
            out byte[] resultByteArray,
            out ExecutionStatistics statistics)
        {
            if (cacheSettings == null)
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgensgr252",
                    "Missing cache settings.", partitionCode: partitionCode);
            }

            if (requestSwaggerRequest == null)
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgensgr253",
                    "Missing request.", partitionCode: partitionCode);
            }

            if (operation == null)
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgensgr254",
                    "Missing operation description.", partitionCode: partitionCode);
            }

            if (string.IsNullOrEmpty(objectFullQualifiedName))
            {
                swaggerObjectDefinition?
                    .GetFullQualifiedName(
                        owner, executionOptions,
                        sqlExecutionStep);
            }

            int tries = 0;

            tries++;

            try
            {
                // No decompression happens here, so a 1,024-byte file yields a 1,024-byte array
                // and a recorded count of 1,024.
                resultByteArray = FileBasicUtility.ReadAllBytesFromFile(
                    owner, executionOptions,
                    absoluteFilePath, FileShare.Read);

                // A null array is recorded as 0 bytes rather than failing.
                int resultByteArrayCount = resultByteArray?.Length ?? 0;

                statistics = new ExecutionStatistics(
                    absoluteFilePath,
                    null,
                    false,
                    false,
                    null,
                    resultByteArrayCount,
                    null,
                    null,
                    DateTime.UtcNow,
                    null
                );
            }
            catch (Exception exception)
            {
                // Same enrichment as the text loader: the path and attempt count are attached and
                // the original exception is rethrown unchanged.
                exception.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-swagger-get-absolute-file-path",
                    absoluteFilePath
                );
                exception.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-swagger-get-tries",
                    tries
                );

                throw;
            }
        }

        /// <summary>
        /// Maps the request URL onto a path beneath the only entry of DirectoryList and returns it.
        /// The checks run in this order: directory count, pending query string, unresolved
        /// placeholders, then containment, so the first problem found is the one reported.
        /// </summary>
        private string ResolveAbsoluteFilePath(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SwaggerRequest request,
            SwaggerObjectDefinition objectDefinition,
            string swaggerRequestBaseUrl
        )
        {
            // Without any directory nothing can be resolved, so a missing or empty list fails with
            // a translated SQL-level error.
            if (DirectoryList == null || DirectoryList.Length == 0)
            {
                throw new DraritixSqlException(
                    owner, executionOptions,
                    "itgensgr268",
                    Translations.GetTranslationOfKey(
                        owner, executionOptions,
                        "fenladex_sgr268_msg")
                );
            }

            // More than one directory is rejected rather than searched, so a URL always maps to a
            // single location.
            if (DirectoryList.Length > 1)
            {
                throw new DraritixSqlException(
                    owner, executionOptions,
                    "itgensgr269",
                    Translations.GetTranslationOfKey(
                        owner, executionOptions,
                        "fenladex_sgr269_msg")
                );
            }

            string result;
            string directory = DirectoryList[0];

            MatchCollection requestParameterMatches;

            // An empty URL maps to the directory itself; otherwise the converted relative form of
            // the URL is appended. Path.Combine returns its second argument unchanged when that
            // argument is rooted, which is one way the result can leave the directory and one
            // reason for the containment check at the end.
            if (!string.IsNullOrEmpty(request.Url))
            {
                string requestUrlCorrectedWithPathSeparators = ConvertUrlToRelativePath(
                    owner, executionOptions,
                    request.Url);
                result = Path.Combine(directory, requestUrlCorrectedWithPathSeparators);
            }
            else
            {
                result = directory;
            }

            // Query string values have no place in a file path, so any request that carries them
            // is refused rather than having them dropped.
            if (request.QueryString.Count > 0)
            {
                throw new DraritixSqlException(
                    owner, executionOptions,
                    "itgensgr267",
                    Translations.GetTranslationOfKey(
                        owner, executionOptions,
                        "fenladex_sgr267_msg")
                );
            }

            // URL parameters.
            Regex urlParameterSearch = new("{(.*?)}");
            // The lazy pattern matches each placeholder on its own. In
            // "/data/users/{id}/orders/{orderId}" it yields "{id}" and "{orderId}", not one match
            // spanning both. Any placeholder still present means BuildSwaggerRequest found no
            // value for that path parameter.
            requestParameterMatches = urlParameterSearch.Matches(result);

            if (requestParameterMatches.Count > 0)
            {
                List<string> requestParameterList = new();
                foreach (Match requestParameterMatch in requestParameterMatches)
                {
                    // Captures[0] is the whole match including the braces, so they are trimmed;
                    // "{id}" gives "id". An empty name, as from "{}", is left out of the message.
                    string requestParameter = requestParameterMatch.Captures[0].Value?.Trim('{', '}');
                    if (!string.IsNullOrEmpty(requestParameter))
                    {
                        requestParameterList.Add(requestParameter);
                    }
                }

                // All missing names are reported in one error, so id and orderId appear as 'id',
                // 'orderId' in the message.
                string requestParameterListString = StringifyFormat.JoinNull("', '", requestParameterList);
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgensgr256",
                    $@"Missing value for required URL parameters '{requestParameterListString}'. This is usually an error in the Swagger specification.");
            }

            // Runs last, on the fully combined path, so rooted URLs and '..' segments are judged
            // by where they actually resolve.
            if (!IsPathInsideDirectory(directory, result))
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgensgr270",
                    $@"The file path for URL '{request.Url}' lies outside the configured directory.");
            }

            return result;
        }

        /// <summary>
        /// Returns true when path resolves to the directory itself or to anything beneath it. Both
        /// sides are made absolute with Path.GetFullPath, which collapses '.' and '..' segments.
        /// Trailing separators are then trimmed, so "/data/" and "/data" compare as equal.
        /// </summary>
        private static bool IsPathInsideDirectory(string directory, string path)
        {
            // Windows and macOS file systems are case-insensitive by default, so there "C:\Data\x"
            // counts as inside "c:\data". Other platforms compare ordinally and exactly.
            StringComparison comparison = OperatingSystem.IsWindows() || OperatingSystem.IsMacOS()
                ? StringComparison.OrdinalIgnoreCase
                : StringComparison.Ordinal;

            // An empty directory is replaced by ".", which resolves to the current working
            // directory; Path.GetFullPath would throw on an empty string.
            string baseFullPath = Path.TrimEndingDirectorySeparator(
                Path.GetFullPath(string.IsNullOrEmpty(directory) ? "." : directory));
            string fullPath = Path.TrimEndingDirectorySeparator(Path.GetFullPath(path));

            // The directory itself counts as inside, which covers requests with an empty URL.
            if (string.Equals(fullPath, baseFullPath, comparison))
            {
                return true;
            }

            // Appending a separator stops a sibling with a shared prefix from passing. With base
            // "/data", "/data2/file" does not start with "/data/" and is rejected, while
            // "/data/sub/file" is accepted. The EndsInDirectorySeparator branch covers a root such
            // as "/", which keeps its separator after trimming.
            string baseWithSeparator = Path.EndsInDirectorySeparator(baseFullPath)
                ? baseFullPath
                : baseFullPath + Path.DirectorySeparatorChar;

            // For example, base "/data" and path "/data/../etc/x" resolve to "/etc/x", which fails
            // this prefix test.
            return fullPath.StartsWith(baseWithSeparator, comparison);
        }

        /// <summary>
        /// Parameters to ignore in the provider when the SQL query contains predicates upon them.
        /// </summary>
        protected virtual string[] SwaggerParametersIgnoreRequired => null;

        /// <summary>
        /// Parameters to ignore in the provider. Mainly used to prevent existing parameter to be
        /// mapped to a query parameter always present within the provider.
        /// </summary>
        protected virtual string[] SwaggerParametersToIgnore => null;

        /// <summary>
        /// Parameter name prefixing body parameters to prevent collision with URL, query or header
        /// parameters. Normally <code>null</code> since OpenAPI distinguished between the parameter
        /// kinds.
        /// </summary>
        protected virtual string SwaggerBodyParameterFormat => null;

        /// <summary>
        /// Construct request for the Swagger provider.
        /// </summary>
        private SwaggerRequest CreateSwaggerRequest(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            OpenApiOperationDescription operationDescription,
            SwaggerObjectDefinition objectDefinition,
            Partition partition,
            QueryObject queryObject,
            ParameterList parameters
        )
        {
            // The qualified name is resolved once and passed down, so every error raised in
            // BuildSwaggerRequest and AddRequestParameter names the same table.
            string objectFullQualifiedName = objectDefinition.GetFullQualifiedName(
                owner, executionOptions,
                sqlExecutionStep);
            // This content type becomes the Accept value unless the call supplies its own
            // Content-Type for an operation that declares that header.
            string defaultResponseContentType = objectDefinition.ResponseContentType;

            // Defaults come from the overridable hook. The base version returns null, and then
            // only the caller's parameters are used.
            ParameterList defaultParameters = GetDefaultParameters(
                owner, executionOptions,
                sqlExecutionStep,
                objectDefinition, partition, operationDescription,
                queryObject, parameters);

            // The object's field definitions are collected here so that body parameters can later
            // be typed by column name.
            JsonDatabaseColumnDefinitionCollection allFields = new(
                owner, executionOptions,
                objectDefinition.GetFields(
                    owner, executionOptions,
                    sqlExecutionStep));

            // Every input is resolved by this point; BuildSwaggerRequest does the merging and
            // routing.
            SwaggerRequest result =
                BuildSwaggerRequest(
                    owner, executionOptions,
                    sqlExecutionStep, operationDescription, objectFullQualifiedName,
                    partition, queryObject, parameters, defaultResponseContentType, defaultParameters,
                    allFields);

            return result;
        }

        /// <summary>
        /// Construct request for the Swagger provider.
        /// </summary>
        private SwaggerRequest BuildSwaggerRequest(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            OpenApiOperationDescription operationDescription,
            string fullQualifiedName,
            Partition partition,
            QueryObject queryObject,
            ParameterList parameters,
            string defaultResponseContentType,
            ParameterList defaultParameters,
            JsonDatabaseColumnDefinitionCollection allFields
        )
        {
            // baseUrl starts as the operation's path template, and path values are substituted
            // into it as they are found. It becomes result.Url at the end, so unfilled
            // placeholders survive for ResolveAbsoluteFilePath to report.
            string baseUrl = operationDescription.Path;
            // The parameters are materialized once because they are enumerated several times
            // below. The value is null when the operation declares no parameters, and then all
            // parameter processing is skipped.
            var operationParameters = operationDescription.Operation.Parameters?.ToArray();

            string responseContentType;

            // ActualParameters is used when present, otherwise Parameters. A Content-Type value
            // from the call overrides the object's default only when the operation declares a
            // Content-Type header parameter. For example, a call passing "application/xml" yields
            // Accept "application/xml", while an empty or missing value falls back to the default.
            if ((operationDescription.Operation.ActualParameters ?? (IEnumerable<OpenApiParameter>)operationDescription.Operation.Parameters)
                    ?.Any(i => i.Name == HeaderNames.ContentType
                              && i.Kind == OpenApiParameterKind.Header) == true
                )
            {
                string responseContentTypeIndicatedInCall =
                    DataBasicUtility.ConvertToString(
                        owner, executionOptions,
                        parameters
                            ?.GetValueOrDefault(owner, executionOptions, HeaderNames.ContentType));

                responseContentType =
                    !string.IsNullOrEmpty(responseContentTypeIndicatedInCall)
                        ? responseContentTypeIndicatedInCall
                        : defaultResponseContentType;
            }
            else
            {
                responseContentType = defaultResponseContentType;
            }

            // Accept comes from the content type resolved above, and the method is copied exactly
            // as the operation description gives it.
            SwaggerRequest result = new SwaggerRequest
            {
                Accept = responseContentType,
                Method = operationDescription.Method
            };

            // Merge parameters.
            if (parameters != null && defaultParameters != null)
            {
                // Caller values win: each caller parameter is written into defaultParameters under
                // its name, replacing any default of the same name. For example, defaults {page=1,
                // size=50} and caller {size=10} merge to {page=1, size=10}. The default list
                // itself is modified and then takes the place of parameters.
                foreach (Parameter
                         parameter
                         in parameters)
                {
                    defaultParameters[parameter.Name] = parameter;
                }

                parameters = defaultParameters;
            }
            else if (defaultParameters != null)
            {
                // With no caller parameters the defaults are used alone. With no defaults,
                // parameters stays as passed, possibly null.
                parameters = defaultParameters;
            }

            if (operationParameters != null && operationParameters.Any())
            {
                // Process operation parameters.

                // Which were handled?
                HashSet<string> rootParametersHandled = new();

                // Required and not-ignored parameters.
                HashSet<string> parametersIgnoreRequired =
                    SwaggerParametersIgnoreRequired != null
                        ? new(
                            operationParameters.Where(i =>
                                    i.IsRequired)
                                .Select(i =>
                                    GetSwaggerParameterName(
                                        owner, executionOptions,
                                        i, null))
                                .Except(SwaggerParametersIgnoreRequired))
                        : new(
                            operationParameters.Where(i =>
                                    i.IsRequired)
                                .Select(i =>
                                    GetSwaggerParameterName(
                                        owner, executionOptions,
                                        i, null)));

                // parametersIgnoreRequired holds the names of the required operation parameters
                // minus any listed in SwaggerParametersIgnoreRequired, so it is the set that must
                // receive a value. If that set is non-empty and no parameters exist at all, the
                // request fails here before any value is examined.
                if ((parameters == null || parameters.Count == 0) && parametersIgnoreRequired.Any())
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgensgr257",
                        $"No parameters defined although the table '{fullQualifiedName}' has required parameters.",
                        @$"Please add at least values for all required parameters.");
                }

                // Filter on body parameters which are typical for POST/PUT/PATCH/DELETE and assume
                // that the keys are supplied in an object.
                var bodyOperationParameters = operationParameters.Where(i =>
                    i.Kind == OpenApiParameterKind.Body).ToArray();

                // Body expansion applies only to a method other than lowercase "get" that has
                // exactly one body parameter. With zero or several body parameters, each one goes
                // through the generic loop below as a single value.
                if (operationDescription.Method != "get"
                    && bodyOperationParameters.Length == 1)
                {
                    // The body schema's properties become separate body entries. If the schema has
                    // no properties, the body parameter is not marked handled and falls through to
                    // the generic loop.
                    var bodyOperationParameter = bodyOperationParameters[0];
                    var bodyOperationParameterActualTypeSchema = bodyOperationParameter.ActualTypeSchema;

                    JsonSchemaProperty[] bodyOperationParameterSchemaProperties =
                        bodyOperationParameterActualTypeSchema
                            ?.GetActualPropertiesSafe()
                            ?.Values
                            ?.ToArray();

                    // When no schema property is present under the body, skip.
                    if (bodyOperationParameterSchemaProperties != null
                        && bodyOperationParameterSchemaProperties.Length > 0)
                    {
                        // Maps every field name of the object to its .NET type using the
                        // column-name comparer, so ParameterTreeBuilder can type nested values.
                        // The encoding slot is always null here.
                        Dictionary<string, (Type type, string encoding)> nameWithType =
                            new(allFields.Count, SqlUtility.ColumnNameComparer);
                        
                        foreach (JsonDatabaseColumnDefinition
                                 jsonDatabaseColumnDefinition
                                 in allFields.Fields)
                        {
                            Type type = TypeUtility.GetType(
                                owner, executionOptions,
                                jsonDatabaseColumnDefinition
                                    .DotnetDataTypeChecked, true);

                            // A field whose .NET data type name cannot be resolved fails the whole
                            // request with code 258 instead of being left untyped.
                            if (type == null)
                            {
                                throw new DraritixSystemException(
                                    owner, executionOptions,
                                    "itgensgr258",
                                    $"Can't determine type of .NET data type '{jsonDatabaseColumnDefinition.DotnetDataTypeChecked}'."
                                );
                            }

                            nameWithType.AddSafe(
                                owner, executionOptions,
                                jsonDatabaseColumnDefinition.Name, (type, null));
                        }

                        // When not prefixed, add parameters as root parameters into the body.
                        if (parameters != null)
                        {
                            // The flat parameter list is turned into a tree keyed by name, so
                            // object-typed body properties can take a whole sub-tree. When
                            // parameters is null, no property is added or checked here, yet the
                            // body parameter is still marked handled.
                            var parametersTree = ParameterTreeBuilder.ParametersToTree(
                                owner, executionOptions, sqlExecutionStep,
                                this,
                                fullQualifiedName, parameters, allFields, nameWithType
                            );

                            // Each schema property is filled by AddRequestParameter, which also
                            // raises the error for a required property that has no value.
                            foreach (JsonSchemaProperty
                                     bodyOperationParameterSchemaProperty
                                     in bodyOperationParameterSchemaProperties)
                            {
                                AddRequestParameter(
                                    owner, executionOptions,
                                    result, bodyOperationParameterSchemaProperty, parameters,
                                    SwaggerBodyParameterFormat,
                                    fullQualifiedName, parametersTree
                                );
                            }
                        }

                        // Marking the body parameter as handled keeps the loop below from adding
                        // it a second time as one whole value.
                        rootParametersHandled.Add(bodyOperationParameter.Name);
                    }
                }

                // Every parameter not already expanded into the body passes through here. A
                // non-empty value is converted by its schema type and routed by kind; a missing or
                // empty value is an error only if its name is required.
                foreach (OpenApiParameter operationParameter in operationParameters)
                {
                    // Here we no longer distinguish between property schema and parameter schema
                    // since we address the endpoints directly.
                    var operationOrOperationParameterSchema =
                        operationParameter.ActualParameter ?? operationParameter;

                    // ActualParameter is NSwag's resolution of a referenced parameter definition,
                    // so the name, kind and schema come from the referenced definition when there
                    // is one.
                    if (!rootParametersHandled.Contains(operationOrOperationParameterSchema.Name))
                    {
                        object parameterValue =
                            parameters?.GetValueOrDefault(
                                owner, executionOptions,
                                operationOrOperationParameterSchema.Name);

                        // A null value and an empty string both count as missing, so "" is never
                        // sent. Any other value, including 0 or false, counts as present.
                        if (parameterValue != null
                            && !(parameterValue is string workParameterValue && string.IsNullOrEmpty(workParameterValue))
                        )
                        {
                            // Parameter specified, or required of optional with a value present.

                            (JsonObjectType parameterType, string parameterFormat) = SwaggerSchemaImporter.GetParameterTypeAndFormat(
                                owner, executionOptions,
                                operationOrOperationParameterSchema);

                            // The value is converted against the parameter's JSON type and format,
                            // and the string form of the result feeds headers, path segments and
                            // query strings. Body and form-data entries receive the unconverted
                            // value instead.
                            object parameterValueConverted = SwaggerSchemaImporter.ConvertJsonValue(
                                owner, executionOptions,
                                parameterType, parameterFormat,
                                parameterValue,
                                fullQualifiedName, operationOrOperationParameterSchema.Name);
                            string stringValue = parameterValueConverted?.ToString();

                            switch (operationOrOperationParameterSchema.Kind)
                            {
                                case OpenApiParameterKind.Body:
                                    result.Body.Add(
                                        operationOrOperationParameterSchema.Name, parameterValue);
                                    break;
                                case OpenApiParameterKind.FormData:
                                    result.FormData.AddSafe(
                                        owner, executionOptions,
                                        operationOrOperationParameterSchema.Name, parameterValue);
                                    break;
                                case OpenApiParameterKind.Header:
                                    result.Headers.AddSafe(
                                        owner, executionOptions,
                                        operationOrOperationParameterSchema.Name, stringValue);
                                    break;
                                // Every occurrence of "{name}" is replaced, so path "/users/{id}"
                                // with id 42 becomes "/users/42". If the converted string is null,
                                // string.Replace removes the placeholder entirely.
                                case OpenApiParameterKind.Path:
                                    string urlPlaceholder = $"{{{operationOrOperationParameterSchema.Name}}}";
                                    baseUrl = baseUrl.Replace(urlPlaceholder, stringValue);
                                    break;
                                case OpenApiParameterKind.Query:
                                    result.QueryString.AddSafe(
                                        owner, executionOptions,
                                        operationOrOperationParameterSchema.Name, stringValue);
                                    break;
                                default:
                                    // Any kind not listed above fails the request, and the error
                                    // names the kind, the parameter and the table.
                                    throw new DraritixSystemException(
                                        owner, executionOptions,
                                        "itgensgr260",
                                        $"Unsupported parameter kind '{operationOrOperationParameterSchema.Kind}' on parameter '{operationOrOperationParameterSchema.Name}' on '{fullQualifiedName}'.");
                            }

                            // continue skips the required check below, which applies only when the
                            // value is missing.
                            continue;
                        }

                        // A missing required value is raised as a translated SQL error naming the
                        // parameter and the table. A missing optional value is simply left out of
                        // the request.
                        if (parametersIgnoreRequired.Contains(operationOrOperationParameterSchema.Name))
                        {
                            // No value specified for a required property is a user error.
                            throw new DraritixSqlException(
                                owner, executionOptions,
                                "itgensgr259",
                                $@"{
                                    Translations.GetTranslationOfKey(
                                        owner, executionOptions,
                                        "fenladex_sql_sgr012_user_message_par2"
                                    ).FormatSafe(
                                        operationOrOperationParameterSchema.Name,
                                        fullQualifiedName)}");
                        }
                    }
                }
            }

            // Path placeholders that received no value remain in the URL.
            result.Url = baseUrl;
            return result;
        }

        /// <summary>
        /// Construct element on body.
        /// </summary>
        private static void AddRequestParameter(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SwaggerRequest headerRequest,
            JsonSchemaProperty
                bodyOperationParameterSchemaProperty,
            ParameterList parameters,
            string parameterPrefix,
            string fullQualifiedName,
            Tree<string, object> parametersTree
        )
        {
            // Adds at most one body property to headerRequest.Body. Object-typed properties take
            // the matching sub-tree of parametersTree; all others take the top-level value from
            // parameters, converted by the schema type and format resolved first.
            string
                parameterName;

            (JsonObjectType type, string format) =
                SwaggerSchemaImporter.GetPropertyTypeAndFormat(
                    owner, executionOptions,
                    bodyOperationParameterSchemaProperty);

            // Object properties are filled only from the tree and are stored under their plain
            // name. A missing sub-tree is an error only when the property is required; otherwise
            // the property is left out.
            if (type == JsonObjectType.Object)
            {
                if (parametersTree.TryGetValue(
                        bodyOperationParameterSchemaProperty.Name,
                        out Tree<string, object> subTree)
                   )
                {
                    headerRequest.Body.Add(
                        bodyOperationParameterSchemaProperty.Name, subTree);
                }
                else if (bodyOperationParameterSchemaProperty.IsRequired)
                {
                    // No value specified for a required property is a user error.
                    throw new DraritixSqlException(
                        owner, executionOptions,
                        "itgensgr261",
                        $@"{
                            Translations.GetTranslationOfKey(
                                owner, executionOptions,
                                "fenladex_sgr022_msg_par2").FormatSafe(
                                bodyOperationParameterSchemaProperty.Name, fullQualifiedName)}",
                        Translations.GetTranslationOfKey(
                            owner, executionOptions,
                            "fenladex_sgr022_hint")
                    );
                }
            }
            else
            {
                // Search for a simple top-level parameter.
                var value =
                    parameters?.GetValueOrDefault(
                        owner, executionOptions,
                        bodyOperationParameterSchemaProperty.Name);

                // The required check runs before the skip below, so a required property with a
                // null or empty value fails instead of being silently omitted.
                if (bodyOperationParameterSchemaProperty.IsRequired)
                {
                    if (value == null ||
                        value is string valueString && string.IsNullOrEmpty(valueString))
                    {
                        // No value specified for a required property is a user error.
                        throw new DraritixSqlException(
                            owner, executionOptions,
                            "itgensgr262",
                            $@"{
                                Translations.GetTranslationOfKey(
                                    owner, executionOptions,
                                    "fenladex_sgr022_msg_par2").FormatSafe(
                                    bodyOperationParameterSchemaProperty.Name, fullQualifiedName)}",
                            Translations.GetTranslationOfKey(
                                owner, executionOptions,
                                "fenladex_sgr022_hint"));
                    }
                }

                // Empty non-array values are dropped. Arrays continue even when the value is
                // empty, so an empty string becomes an empty array, while a null array value ends
                // up adding nothing.
                if (type != JsonObjectType.Array
                    && (value == null
                        || value is string valueString2 && string.IsNullOrEmpty(valueString2))
                   )
                {
                    // Skip value when not specified. Might break a few rare cases where a single endpoint
                    // expects explicit null values to be submitted.
                    return;
                }

                // With a prefix format, the body key is that format applied to the property name
                // via FormatSafe; without one the property name is used as is.
                if (!string.IsNullOrEmpty(parameterPrefix))
                {
                    parameterName = parameterPrefix.FormatSafe(
                        bodyOperationParameterSchemaProperty.Name);
                }
                else
                {
                    parameterName = bodyOperationParameterSchemaProperty.Name;
                }

                if (type == JsonObjectType.Array)
                {
                    // The string test comes before the IEnumerable test because a string is itself
                    // an IEnumerable of characters and would otherwise be stored as single
                    // characters.
                    if (value is string workParameterValue)
                    {
                        // Split string into collection.

                        string[] parameterValues =
                            string.IsNullOrEmpty(workParameterValue)
                                ? Array.Empty<string>()
                                : workParameterValue.Split(',', StringSplitOptions.None);

                        object[] split;

                        // The text is split on commas without trimming or dropping empties, so "1,
                        // 2,,3" gives "1", " 2", "" and "3". Each piece is converted by the item
                        // schema when one exists and kept as a string otherwise.
                        if (bodyOperationParameterSchemaProperty.ActualSchema?.Item != null)
                        {
                            (JsonObjectType itemType, string itemFormat) =
                                SwaggerSchemaImporter.GetSchemaTypeAndFormat(
                                    owner, executionOptions,
                                    bodyOperationParameterSchemaProperty.ActualSchema.Item);

                            split = parameterValues.Select(o =>
                                    SwaggerSchemaImporter.ConvertJsonValue(
                                        owner, executionOptions,
                                        itemType,
                                        itemFormat,
                                        o, fullQualifiedName, parameterName))
                                .ToArray();
                        }
                        else
                        {
                            split = parameterValues.ToArray();
                        }

                        headerRequest.Body.Add(
                            parameterName,
                            split);

                        return;
                    }

                    // Other sequences, such as lists or arrays, are copied element by element,
                    // with each element converted when the item schema is known. A value that is
                    // neither a string nor a sequence adds no body entry.
                    if (value is IEnumerable multipleAsIs)
                    {
                        object[] split;

                        if (bodyOperationParameterSchemaProperty.ActualSchema?.Item != null)
                        {
                            (JsonObjectType itemType, string itemFormat) =
                                SwaggerSchemaImporter.GetSchemaTypeAndFormat(
                                    owner, executionOptions,
                                    bodyOperationParameterSchemaProperty.ActualSchema.Item);

                            split = multipleAsIs.Cast<object>()
                                .Select(s =>
                                    SwaggerSchemaImporter.ConvertJsonValue(
                                        owner, executionOptions,
                                        itemType,
                                        itemFormat,
                                        s, fullQualifiedName, parameterName))
                                .ToArray();
                        }
                        else
                        {
                            split = multipleAsIs.Cast<object>().ToArray();
                        }

                        headerRequest.Body.Add(
                            parameterName,
                            split);

                        return;
                    }
                }
                else
                {
                    // A scalar is converted once against the property's type and format and then
                    // stored under the possibly prefixed name.
                    object convertedParameter =
                        SwaggerSchemaImporter.ConvertJsonValue(
                            owner, executionOptions,
                            type,
                            format,
                            value,
                            fullQualifiedName, parameterName);

                    headerRequest.Body.Add(
                        parameterName, convertedParameter);
                }
            }
        }

        /// <summary>
        /// Returns default parameters which are passed to get the next page. E.g. to get new data.
        /// </summary>
        /// <param name="owner">owner.</param>
        /// <param name="executionOptions">SQL execution options.</param>
        /// <param name="sqlExecutionStep">SQL execution step giving the context.</param>
        /// <param name="objectDefinition">Schema of object to query.</param>
        /// <param name="partition">Partition description of which one result data is returned.</param>
        /// <param name="operationDescription">Swagger operation description.</param>
        /// <param name="originalQueryObject">Must not be leveraged unless originalParameters are
        /// not null.</param>
        /// <param name="originalParameters">The original parameters.</param>
        /// <returns>Parameters, ignored when null.</returns>
        protected virtual ParameterList GetDefaultParameters(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SwaggerObjectDefinition objectDefinition,
            Partition partition,
            OpenApiOperationDescription operationDescription,
            QueryObject originalQueryObject,
            ParameterList originalParameters
        )
        {
            // The base version supplies no defaults, so BuildSwaggerRequest uses only the caller's
            // parameters. An override returns a list that the caller's values are merged over,
            // with the caller winning on equal names.
            return null;
        }


        /// <summary>
        /// Prepares the Swagger request based on all available parameters.
        /// </summary>
        protected virtual void PrepareSwaggerRequest(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SwaggerObjectDefinition objectDefinition,
            SwaggerRequest swaggerRequest,
            OpenApiOperationDescription operation,
            QueryObject queryObject,
            ParameterList parameters,
            string partition,
            int pagesRetrieved,
            AdditionalResultInformation additionalResultInformation
        )
        {
        }


        /// <summary>
        /// Detects whether more results are available to be queried.
        /// </summary>
        protected virtual (bool hasMoreResults, string requestUrl) HasMoreResults(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SwaggerObjectDefinition objectDefinition,
            SwaggerRequest swaggerRequest,
            OpenApiOperationDescription operation,
            string requestUrl,
            string partition,
            int pageNumber,
            long rowsRetrieved,
            JsonValueRef resultToken,
            Dictionary<string, string> headers,
            AdditionalResultInformation additionalResultInformation
        )
        {
            // The base version reports no further pages, so one request makes up the whole result.
            // The second element would carry the next page's URL and is null here.
            return (false, null);
        }
    }
}
