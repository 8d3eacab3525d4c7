/*
 * Turns error response text from an OData service into error-processing instructions, and shapes
 * request data and exception details for a JSON-over-HTTP provider. GetErrorFromResponseContent
 * tries JSON first, reading it as an OData3 error and then as an OData4 error before wrapping the
 * raw text. It then tries XML read through XPath, and returns null for anything else.
 * ParametersToPostJson and SparseArrayToTree turn filters and row values into nested trees, where
 * dotted column paths become nested objects. GetFieldsForObject validates the column metadata of a
 * table once and keeps the result in columnDefinitionCache, keyed by fully qualified name, for
 * later calls to reuse.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using Discretion;

using Draritix.Basics;
using Draritix.Data.Providers.Http;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Provider based on JSON over the Web.
    /// </summary>
    public abstract partial class JsonProviderFromHttpBase : HttpBasedProvider, IJsonConsumingProvider
    {
        /// <summary>
        /// Check whether the parameter content causes a fail in the connected system.
        /// </summary>
        /// <param name="owner">Owner for states and resources.</param> 
        /// <param name="executionOptions">Execution options.</param> 
        /// <param name="sqlExecutionStep">SQL execution step if relevant, else <c>null</c>.</param>
        /// <param name="htmlText">HTML text as an indicator for the error.</param>
        /// <param name="objectDefinition">Requested database object.</param>
        /// <param name="queryObject">The command object.</param>
        /// <param name="partitionCode">Partition code.</param>
        /// <param name="httpWebResponse">Web response as an indicator for the error.</param>
        /// <param name="parameters">Columns and operators possibly filtering the result set.</param>
        /// <param name="url">HTTP URL at an error.</param>
        /// <param name="occurredUtc">Moment the error occured in UTC.</param>
        /// <returns>Processing instructions on finding an error.</returns>
        public override ODataErrorProcessingInstructions
                    GetErrorFromResponseContent
                        (GlobalState          owner
                        , ExecutionOptions    executionOptions
                        , SqlExecutionStep?  sqlExecutionStep
                        , string              htmlText
                        , ObjectDefinition?  objectDefinition
                        , QueryObject?       queryObject
                        , string              partitionCode
                        , HttpWebResponsePayload      httpWebResponse
                        , ParameterList      parameters
                        , string              url
                        , DateTime            occurredUtc
                        )
        {
            // Null or empty text yields null before any parsing, the same result as text that
            // looks neither like JSON nor like XML.
            if (string.IsNullOrEmpty (htmlText))
            {
                return null;
            }

            ODataErrorProcessingInstructions result;

            // Null when no object definition is given; it serves only as trace context and as the
            // table name stored in the fallback error.
            var fqn = objectDefinition?.GetFullQualifiedName (owner, executionOptions, sqlExecutionStep);

            // JSON is checked before XML, and inside the JSON branch the order is fixed: OData3,
            // then OData4, then a plain wrap of the text.
            if (DataUtility.IsTextPossiblyJson (htmlText))
            {
                // Records whether either deserialization returned without an exception; later
                // steps use it to decide whether to try the next format and which trace code to
                // write.
                var success = false;
                result = null;

                // First attempt: read the body as an OData3 error.
                if (!success)
                {
                    try
                    {
                        OData3Error errorOData3;

                        // The inner try only attaches the response text to the exception and
                        // rethrows it, so the outer catch blocks still pick by exception type.
                        try
                        {
                            errorOData3 = JsonConvert.DeserializeObject<OData3Error> (htmlText, BasicJsonUtility.DefaultJsonSerializerSettings);
                        }
                        catch (Exception ex)
                        {
                            // The text is cut to 4096 characters before it is stored on the
                            // exception, which keeps large HTML or JSON bodies from bloating the
                            // exception data.
                            ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-odata3-error-json", htmlText?.CutOutWithEllipsis (4096), false);
                            // A bare rethrow keeps the original exception type and stack, which
                            // the typed catch blocks below depend on.
                            throw;
                        }

                        // Set only after deserialization returns; the JSON literal null
                        // deserializes to null without throwing and still counts as success here.
                        success = true;
                        result  = new ODataErrorProcessingInstructions (errorOData3);
                    }
                    catch (JsonSerializationException ex)
                    {
                        // The body is JSON but does not fit the OData3 shape; this is logged at
                        // Debug and swallowed so the OData4 attempt below still runs.
                        DraritixTrace.WriteLine (owner, executionOptions, $@"Error parsing error response as OData3 to JSON. Exception: {ex}", "itgenoda388", LoggingLevel.Debug, partitionCode: partitionCode, table: fqn, provider: Name);
                    }
                    catch (JsonReaderException ex)
                    {
                        // The text passed IsTextPossiblyJson but is not well-formed JSON; this is
                        // logged and swallowed in the same way.
                        DraritixTrace.WriteLine (owner, executionOptions, $@"Error reading JSON as OData3. Exception: {ex}", "itgenoda389", LoggingLevel.Debug, partitionCode: partitionCode, table: fqn, provider: Name);
                    }
                    catch (Exception ex)
                    {
                        // Any other failure is also swallowed, so parsing problems never escape
                        // this method from the JSON branch.
                        DraritixTrace.WriteLine (owner, executionOptions, $@"Other error parsing error response as OData3 to JSON. Exception: {ex}", "itgenoda390", LoggingLevel.Debug, partitionCode: partitionCode, table: fqn, provider: Name);
                    }
                }

                // Second attempt, reached only when the OData3 read threw.
                if (!success)
                {
                    try
                    {
                        OData4Error errorOData4;

                        try
                        {
                            errorOData4 = JsonConvert.DeserializeObject<OData4Error> (htmlText, BasicJsonUtility.DefaultJsonSerializerSettings);
                        }
                        catch (Exception ex)
                        {
                            ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-odata4-error-json", htmlText?.CutOutWithEllipsis (4096), false);
                            throw;
                        }

                        success = true;
                        // Unlike the OData3 path, which uses the one-argument constructor, the
                        // OData4 result is built with three explicit false flags.
                        result  = new ODataErrorProcessingInstructions (errorOData4, false, false, false);
                    }
                    catch (JsonSerializationException ex)
                    {
                        DraritixTrace.WriteLine (owner, executionOptions, $@"Error parsing error response as OData4 to JSON. Exception: {ex}", "itgenoda475", LoggingLevel.Debug, partitionCode: partitionCode, table: fqn, provider: Name);
                    }
                    catch (JsonReaderException ex)
                    {
                        DraritixTrace.WriteLine (owner, executionOptions, $@"Error reading JSON as OData4. Exception: {ex}", "itgenoda476", LoggingLevel.Debug, partitionCode: partitionCode, table: fqn, provider: Name);
                    }
                    catch (Exception ex)
                    {
                        DraritixTrace.WriteLine (owner, executionOptions, $@"Other error parsing error response as OData4 to JSON. Exception: {ex}", "itgenoda477", LoggingLevel.Debug, partitionCode: partitionCode, table: fqn, provider: Name);
                    }
                }

                // When both reads fail, JSON-looking text still yields instructions: an
                // OData3Error with a null code and the text cut to 500 characters as its message,
                // plus the time, provider name, table name and partition code.
                if (!success)
                {
                    result = new ODataErrorProcessingInstructions (new OData3Error (owner, executionOptions, null, htmlText.CutOutWithEllipsis (500), null, null, null, occurredUtc, Name, fqn, partitionCode));
                }

                // The two trace lines differ only in their codes, itgenoda730 after a successful
                // read and itgenoda731 after the fallback wrap, so logs can tell a parsed error
                // from a wrapped one.
                if (success)
                {
                    DraritixTrace.WriteLine (owner, executionOptions, $@"Mapped OData error to {result?.Label}, from {htmlText?.CutOutWithEllipsis (512)}", "itgenoda730", LoggingLevel.Info, partitionCode: partitionCode, table: fqn, provider: Name);
                }
                else
                {
                    DraritixTrace.WriteLine (owner, executionOptions, $@"Mapped OData error to {result?.Label}, from {htmlText?.CutOutWithEllipsis (512)}", "itgenoda731", LoggingLevel.Info, partitionCode: partitionCode, table: fqn, provider: Name);
                }
            }
            else if (IsTextPossiblyXml (htmlText))
            {
                try
                {
                    // Any parsing failure here, including malformed XML, lands in the catch below
                    // and makes the result null.
                    var xml = LoadXml (owner, executionOptions, htmlText);
                    // A namespace manager built on the document's name table is needed because
                    // XPath can only match prefixed names through such a mapping.
                    XmlNamespaceManager namespaceManager = new
                        XmlNamespaceManager (xml.NameTable);
                    // The error elements live in the OData data services metadata namespace, so
                    // unprefixed paths would not match them.
                    namespaceManager.AddNamespace ("md", "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata");
                    // The path is anchored at the root, so an md:error element that is not the
                    // document element is not found; a missing node gives null through the
                    // null-conditional access.
                    var code    = xml.SelectSingleNode ("/md:error/md:code/text()",    namespaceManager)?.Value;
                    var message = xml.SelectSingleNode ("/md:error/md:message/text()", namespaceManager)?.Value;
                    // Inner error code and message are not read from XML and stay null.
                    string innererrorcode = null;
                    string innermessage   = null;

                    // For example, an XML-like page without an md:error element gives a null
                    // message, and the whole text becomes the message. Unlike the 500-character
                    // cut in the JSON fallback, this text is not shortened, and it is traced in
                    // full.
                    if (string.IsNullOrEmpty (message))
                    {
                        DraritixTrace.WriteLine (owner, executionOptions, $@"Wrap full HTML text as OData error: " + htmlText, "itgenoda472", LoggingLevel.Info, partitionCode: partitionCode, table: fqn, provider: Name);
                        message = htmlText;
                    }

                    // The code may be null here, while the message is never empty after the step
                    // above.
                    result = new ODataErrorProcessingInstructions (new OData3Error (owner, executionOptions, code, message, innererrorcode, innermessage, null, occurredUtc, Name, fqn, partitionCode));

                    DraritixTrace.WriteLine (owner, executionOptions, $@"Mapped OData error to {result.Label}, from {htmlText?.CutOutWithEllipsis (512)}", "itgenoda732", LoggingLevel.Info, partitionCode: partitionCode, table: fqn, provider: Name);
                }
                catch (Exception ex)
                {
                    // An XML parse or lookup failure is logged at Info and turned into a null
                    // result rather than rethrown.
                    DraritixTrace.WriteLine (owner, executionOptions, $@"Other error parsing error response as XML. Exception: {ex}", "itgenoda391", LoggingLevel.Info, partitionCode: partitionCode, table: fqn, provider: Name);
                    result = null;
                }
            }
            else
            {
                // Text that is neither JSON-like nor XML-like is not mapped at all; only its first
                // 512 characters go to the trace.
                result = null;
                DraritixTrace.WriteLine (owner, executionOptions, $@"Could not map text to OData error: " + htmlText?.CutOutWithEllipsis (512), "itgenoda733", LoggingLevel.Info, partitionCode: partitionCode, table: fqn, provider: Name);
            }

            return result;
        }

        /// <summary>
        /// Convert parameter list into JSON structure to use in POST requests.
        /// </summary>
        /// <param name="owner">Owner for states and resources.</param> 
        /// <param name="executionOptions">Execution options</param>
        /// <param name="sqlExecutionStep">SQL Execution step.</param>
        /// <param name="objectDefinition">Requested database object.</param>
        /// <param name="fullQualifiedName">Name of the object in external system.</param>
        /// <param name="entityFields">List of fields that must be available.</param>
        /// <param name="parameterList">Possible downwards filters on columns merged using and.</param>
        /// <param name="allFields">All fields, including those not in the result set.</param>
        /// <returns>JSON structure representing parameter list.</returns>
        protected virtual string ParametersToPostJson
            (GlobalState                       owner
            , ExecutionOptions                 executionOptions
            , SqlExecutionStep?               sqlExecutionStep
            , ObjectDefinition?               objectDefinition
            , string                           fullQualifiedName
            , EntityFieldCollection            entityFields
            , ParameterList                    parameterList
            , JsonDatabaseColumnDefinitionCollection allFields)
        {
            // Maps column names to a type tuple using the column-name comparison rules, sized up
            // front to the number of fields; the second tuple item is always null here.
            var allFieldTypes = new Dictionary<string, ValueTuple<Type, string>> (allFields.Count, SqlUtility.ColumnNameComparer);

            foreach (var f in allFields.Fields)
            {
                // A field without a declared .NET type is handled as a string.
                var type = f.DotnetDataType ?? "string";

                allFieldTypes.AddSafe (owner, executionOptions, f.Name, (TypeUtility.GetType (owner, executionOptions, type, true), null), null, null);
            }

            // ParameterTreeBuilder turns the filter list into a tree, using the field metadata and
            // the type map built above.
            var parametersTree = ParameterTreeBuilder.ParametersToTree (owner, executionOptions, sqlExecutionStep, this, fullQualifiedName, parameterList, allFields, allFieldTypes);

            // TreeToJsonConverter writes that tree as the JSON string used as the POST body.
            return JsonConvert.SerializeObject (parametersTree, new TreeToJsonConverter (owner, executionOptions));
        }

        /// <summary>
        /// Convert sparse array to tree structure to transfer upwards in OData calls.
        /// </summary>
        /// <param name="owner">Owner for states and resources.</param> 
        /// <param name="executionOptions">Execution options</param>
        /// <param name="sqlExecutionStep">SQL Execution step.</param>
        /// <param name="objectDefinition">Optional Object Definition - null in case of query objects.</param>
        /// <param name="resultSetFields">Column names retrieved.</param>
        /// <param name="row">Values of row to insert.</param>
        /// <param name="allFields">All columns including descriptions.</param>
        /// <param name="allFieldTypes">Database server types of columns.</param>
        /// <returns>Tree of values allowing to generate children such as JSON or XML.</returns>
        private Tree<string, object> SparseArrayToTree
            (GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep? sqlExecutionStep
            , ObjectDefinition? objectDefinition
            , DatabaseColumnDefinitionCollection resultSetFields
            , ISparseArray row
            , JsonDatabaseColumnDefinitionCollection allFields
            , Dictionary<string, Type> allFieldTypes)
        {
            // Root of the nested property object; dotted paths add child trees under it.
            var propertiesTree = new Tree<string, object> ();

            // Only positions that hold a value are visited, so columns with no value in the row
            // are left out of the tree rather than written as null.
            foreach (var position in row.GetUsedPositions ())
            {
                // Row positions index the result set columns, so the row and resultSetFields must
                // use the same column order.
                var resultSetField                = resultSetFields [position];
                // The result set column is matched by name to the full metadata, which supplies
                // the update path, the changeability flag and the canonical name.
                var updatableDatabaseColumnMetadata = allFields.GetDatabaseColumnDefinitionByColumnNameSafe (owner, executionOptions, resultSetField.Name, true);
                var columnName                      = updatableDatabaseColumnMetadata.Name;

                // Columns that are not user-changeable are skipped without error.
                if (updatableDatabaseColumnMetadata.UserChangeable)
                {
                    // A matched column with an empty name is rejected with a translated validation
                    // message that names the column and the object, followed by similar column
                    // names when any are found.
                    if (string.IsNullOrEmpty (columnName))
                    {
                        // Hints are limited to 128 characters.
                        var hints = GetHintsForColumn (owner, executionOptions, allFields, resultSetField.Name, 128);

                        throw new ValidationException (owner, executionOptions, "itgenoda294", ((ITranslator) Helpers.Translations).GetTranslationOfKey (owner, executionOptions, "fenladex_unknown_column_with_tip_par3").FormatSafe (resultSetField.Name, objectDefinition?.GetFullQualifiedName (owner, executionOptions, sqlExecutionStep), string.IsNullOrEmpty (hints) ? string.Empty : @" " + ((ITranslator) Helpers.Translations).GetTranslationOfKey (owner, executionOptions, "fenladex_unknown_column_tip_par1").FormatSafe (hints)));
                    }

                    var valueObject           = row [position];
                    object databaseValue;
                    // A value is converted only when the column has a known, non-null type;
                    // otherwise it is passed on as given.
                    if (allFieldTypes.TryGetValue (columnName, out var dataType) && dataType != null)
                    {
                        databaseValue = DataUtility.ConvertTo
                            (owner
                            , executionOptions
                            , dataType
                            , valueObject
                            );
                    }
                    else
                    {
                        databaseValue = valueObject;
                    }

                    // The target path comes from UpdatePath, falling back to SourcePath and then
                    // to the column name.
                    var topPath = updatableDatabaseColumnMetadata.UpdatePath;

                    if (string.IsNullOrEmpty (topPath))
                    {
                        topPath = updatableDatabaseColumnMetadata.SourcePath;
                    }

                    if (string.IsNullOrEmpty (topPath))
                    {
                        topPath = updatableDatabaseColumnMetadata.Name;
                    }

                    // For example, the path "Address.City" with the value "Oslo" splits into
                    // [Address, City]; the loop finds or creates the child "Address", and City is
                    // added under it, giving {Address: {City: Oslo}}.
                    var segments    = topPath.Split ('.');

                    var segmentTree = propertiesTree;

                    foreach (var segment in segments.Take (segments.Length - 1))
                    {
                        // An existing child is reused, so a second column such as "Address.Zip"
                        // lands in the same Address node instead of creating a new one.
                        if (!segmentTree.TryGetValue(segment, out var childSegmentTree))
                        {
                            childSegmentTree = new Tree<string, object> ();
                            segmentTree.Add(segment, childSegmentTree);
                        }

                        segmentTree = childSegmentTree;
                    }

                    // The last segment holds the converted value; a path without dots puts the
                    // value directly on the root.
                    segmentTree.Add(segments.Last (), databaseValue);
                }
            }

            return propertiesTree;
        }

        /// <summary>
        /// Add data to an exception to provide more insight in the error.
        /// </summary>
        /// <param name="owner">Owner for states and resources.</param> 
        /// <param name="executionOptions">Execution options</param>
        /// <param name="sqlExecutionStep">SQL Execution step.</param>
        /// <param name="executionStatistics">Execution statistics.</param>
        /// <param name="ex">Exception to add user-friendly information to.</param>
        protected override void AddProviderPropertiesToException (GlobalState               owner
                                                                 , ExecutionOptions         executionOptions
                                                                 , SqlExecutionStep?       sqlExecutionStep
                                                                 , ExecutionStatistics?    executionStatistics
                                                                 , Exception                ex
                                                                 )
        {
            // The base class adds its entries first; the OData-specific keys below are added after
            // them.
            base.AddProviderPropertiesToException (owner, executionOptions, sqlExecutionStep, executionStatistics, ex);

            // Silently ignore any errors.
            try
            {
                // Read once so that every comparison below uses the same configuration instance.
                var httpWorkerConfig = HttpWorkerConfig;

                ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-odata-connection-apibaseurl", ApiBaseUrl, false);

                // Resolves the host of the base URL to an IPv6 address; when nothing is resolved,
                // the null-conditional access stores null as the value.
                var resolvedConnectionIPV6Address = HttpHelper.GetResolvedConnectionIPV6Address (owner, executionOptions, ApiBaseUrl, false);

                ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-odata-connection-apibaseurl-ip", resolvedConnectionIPV6Address?.GetDatabaseString(false), false);

                // Each of the four timeouts (GET, GET maximum on retry, POST, POST maximum on
                // retry) is recorded only when it differs from its default, so the exception shows
                // only settings that were changed.
                if (httpWorkerConfig.HttpGetTimeoutMs != httpWorkerConfig.DefaultHttpGetTimeoutMs)
                {
                    ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-odata-http-get-timeout-ms", httpWorkerConfig.HttpGetTimeoutMs, false);
                }
                if (httpWorkerConfig.HttpGetTimeoutMaxOnRetryMs != httpWorkerConfig.DefaultHttpGetTimeoutMaxOnRetryMs)
                {
                    ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-odata-http-get-timeout-max-ms", httpWorkerConfig.HttpGetTimeoutMaxOnRetryMs, false);
                }

                if (httpWorkerConfig.HttpPostTimeoutMs != httpWorkerConfig.DefaultHttpPostTimeoutMs)
                {
                    ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-odata-http-post-timeout-ms", httpWorkerConfig.HttpPostTimeoutMs, false);
                }

                if (httpWorkerConfig.HttpPostTimeoutMaxOnRetryMs != httpWorkerConfig.DefaultHttpPostTimeoutMaxOnRetryMs)
                {
                    ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-odata-http-post-timeout-max-ms", httpWorkerConfig.HttpPostTimeoutMaxOnRetryMs, false);
                }
            }
            catch (Exception eex)
            {
                // A failure while adding details is logged at Debug and stored as its own entry on
                // the original exception; it is never rethrown, so it cannot replace the exception
                // being described.
                DraritixTrace.WriteLine (owner, executionOptions, $"Silently ignored exception during determination of user-friendly exception: {eex}", "itgenoda665", LoggingLevel.Debug, provider: Name);
                ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-odata-add-properties-error", eex.ToString(), false);
            }
        }

        /// <summary>
        /// Get field specification for a fully qualified object name.
        /// </summary>
        /// <param name="owner">Owner for states and resources.</param> 
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">SQL execution step.</param>
        /// <param name="fullyQualifiedName">Fully qualified object name.</param>
        /// <remarks>
        /// Retrieval may need an http-call.
        /// </remarks>

        protected virtual JsonDatabaseColumnDefinitionCollection
            GetFieldsForObject (GlobalState       owner,
                                ExecutionOptions  executionOptions,
                                SqlExecutionStep? sqlExecutionStep,
                                string            fullyQualifiedName)
        {
            // A null or empty name is rejected before any metadata lookup, which may involve an
            // HTTP call.
            if (string.IsNullOrEmpty (fullyQualifiedName))
            {
                throw new DraritixSystemException (owner, executionOptions, "itgenoda087", @"Parameter fullyQualifiedName misses a value.");
            }

            var objectDefinition = GetDataContainerMetadata (owner, executionOptions, sqlExecutionStep)
                                     .GetObjectDefinitionByName (owner, executionOptions, sqlExecutionStep, fullyQualifiedName);

            if (objectDefinition == null)
            {
                // An unknown table is reported through ThrowErrorForUnknownTable before the cache
                // is consulted.
                ThrowErrorForUnknownTable (owner, executionOptions, sqlExecutionStep, fullyQualifiedName);
            }

            // The cache is keyed only by the fully qualified name, so the duplicate check and the
            // building of the collection run only when no entry exists yet. An exception thrown by
            // the factory stores nothing, so a later call tries again.
            return columnDefinitionCache
                .GetOrAdd (fullyQualifiedName,
                    i =>
                    {
                        var allFields = objectDefinition.GetFields (owner, executionOptions, sqlExecutionStep);
                        // Groups the columns by position and keeps only positions that hold more
                        // than one column.
                        var doubleFields = allFields.GroupBy (n => n.Position).Where (o => o.Count () != 1).ToArray ();

                        if (doubleFields.Any ())
                        {
                            // For example, columns A and B both at position 3 give the text "3: A,
                            // B"; several such positions are joined with "; ".
                            var message = StringifyFormat.JoinNull ("; ", doubleFields.Select (p => $"{p.Key}: {StringifyFormat.JoinNull (@", ", p.Select (k => k.Name))}"));
                            throw new DraritixSystemException (owner, executionOptions, "itgenoda433", $"Metadata on table '{fullyQualifiedName}' is invalid. Multiple columns on position(s): {message}.");
                        }

                        return new JsonDatabaseColumnDefinitionCollection (owner, executionOptions, allFields);
                    });
        }

        /// <summary>
        /// Convert query parameters to calls what can safely be sent using the rules of the OData API.
        /// </summary>
        /// <param name="owner">Owner for states and resources.</param> 
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">SQL execution step.</param>
        /// <param name="dataObject">The object name used in the communication with the external system.</param>
        /// <param name="requestedObject">The object name in the query.</param>
        /// <param name="objectDefinition">Requested database object.</param>
        /// <param name="fields">Fields including descriptions and key.</param>
        /// <param name="queryObject">The command object.</param>
        /// <param name="parameters">Columns and operators possibly filtering the result set.</param>
        /// <param name="baseServiceUrl">The object base URL to be combined with the parameter calls.</param>
        /// <param name="clientSideFilters">Filters to be applied localy, specified as alias, name and filters to apply.</param>
        /// <param name="serviceUrls">Service URLs to execute to retrieve data for parameters. Each contains service URL and set of server side filters.</param>

        protected virtual void
            GetServerSideFilters (GlobalState owner,
                                  ExecutionOptions executionOptions,
                                  SqlExecutionStep? sqlExecutionStep,
                                  string dataObject,
                                  string requestedObject,
                                  ODataObjectDefinition objectDefinition,
                                  JsonDatabaseColumnDefinitionCollection fields,
                                  QueryObject? queryObject,
                                  ParameterList parameters,
                                  string baseServiceUrl,
                                  out Dictionary<string, List<SimpleFilter>> clientSideFilters,
                                  out string[] serviceUrls)

        {
            // Passes every argument unchanged to GetServerSideFiltersForOData; derived providers
            // can override this to split filters between server and client differently.
            GetServerSideFiltersForOData (owner, executionOptions, sqlExecutionStep, dataObject, requestedObject, objectDefinition, fields, queryObject, parameters, baseServiceUrl, out clientSideFilters, out serviceUrls);
        }

        /// <summary>
        /// Returns false by default, so no narrowing takes place unless a derived provider
        /// overrides it.
        /// </summary>
        protected virtual bool CanNarrowRequiredExpandedSelection(GlobalState      owner,
                                                                  ExecutionOptions executionOptions,
                                                                  SqlExecutionStep? sqlExecutionStep,
                                                                  ODataObjectDefinition objectDefinition)
        {
            return false;
        }

        /// <summary>
        /// Gives the set of column names to request, or null when the selection should not be
        /// narrowed.
        /// </summary>
        private static HashSet<string> GetFieldNamesToSelect(
            QueryObject? queryObject,
            ObjectDefinition? objectDefinition)
        {
            // The lifted comparison is false when queryObject or SelectFields is null, so a
            // missing query falls through to the next check.
            if (queryObject?.SelectFields?.Count > 0)

            {
                // Explicitly selected fields win; names are compared using the column-name rules.
                return new HashSet<string>  (queryObject.SelectFields.Select (n => n.Name), SqlUtility.ColumnNameComparer);
            }
            else if (queryObject?.FieldsInUse?.Count > 0
                     && objectDefinition is ODataObjectDefinition odataObjectDefinition
                     && (odataObjectDefinition.FieldSelectionMethod == ODataFieldSelectionMethod.Supported
                         || odataObjectDefinition.FieldSelectionMethod == ODataFieldSelectionMethod.Required
                        )
                    )
            {
                // Fields in use are used only for OData definitions whose field selection method
                // is Supported or Required, for example not when it is any other value.
                return new HashSet<string>  (queryObject.FieldsInUse.Select (o => o.Name), SqlUtility.ColumnNameComparer);
            }

            // Null rather than an empty set, so callers can tell that there is nothing to narrow
            // from an empty selection.
            return null;
        }

        /// <summary>
        /// Names of columns like the one that was not found, to suggest instead; empty without.
        /// </summary>
        protected static string GetHintsForColumn(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<DatabaseColumn> fields, string fieldName, int maxLengthHints = 128)
            => fieldName.GetSimilarAlternatives(owner, executionOptions, fields?.Select(f => f.Name).ToArray(), maxLengthHints);
    }
}
