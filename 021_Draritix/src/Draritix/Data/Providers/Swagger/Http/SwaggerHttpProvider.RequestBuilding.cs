/*
 * Turns an OpenAPI operation and the caller's parameters into a SwaggerRequest, then into a final
 * URL. BuildSwaggerRequest merges caller parameters with provider defaults and fills the request
 * body from the schema of a single body parameter. It sends every other declared parameter to the
 * body, form data, headers, path placeholders or the query string, according to its kind.
 * Object-typed body properties come from a parameter tree or are built recursively by
 * BuildBodyObjectFromParameters, while SetRequestBodyFromParameter converts scalars and comma
 * lists to schema types. ConstructUrlForSwaggerRequest reads the request's Url and QueryString,
 * fills placeholders, appends the remaining entries as a query string and rejects any placeholder
 * left unresolved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using NSwag;
using Microsoft.Net.Http.Headers;

namespace Draritix.Data.Providers.Swagger.Http;

/// <summary>
/// Implements all SWAGGER calling logic.
/// </summary>
public abstract partial class SwaggerHttpProvider : JsonProviderFromHttpWithOAuthBase, ISwaggerProvider
{
    #region general

    /// <summary>
    /// Construct the URL for the SWAGGER request.
    /// </summary>
    /// <param name="owner">The connectivity context.</param>
    /// <param name="executionOptions">Additional options.</param>
    /// <param name="requestSwaggerRequest">The swagger request.</param>
    /// <param name="objectDefinition">Underlying object definition.</param>
    /// <param name="swaggerRequestBaseUrl">The base URL for the SWAGGER request.</param>
    /// <returns>A valid URL to execute with HTTP.</returns>
    private string ConstructUrlForSwaggerRequest(
        GlobalState owner, ExecutionOptions executionOptions,
        SwaggerRequest requestSwaggerRequest,
        SwaggerObjectDefinition objectDefinition,
        string swaggerRequestBaseUrl)
    {
        // The request's own Url is used when it has one, otherwise the supplied base URL; either
        // is passed to MakeUrlAbsolute together with the API base URL from GetApiBaseUrlTrimSlash.
        string url;

        if (!string.IsNullOrEmpty(requestSwaggerRequest.Url))
        {
            url = Draritix.Data.Providers.Http.HttpWorker.MakeUrlAbsolute(requestSwaggerRequest.Url, GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition));
        }
        else
        {
            url = Draritix.Data.Providers.Http.HttpWorker.MakeUrlAbsolute(swaggerRequestBaseUrl, GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition));
        }

        // A null or empty result becomes an empty string, so the IndexOf, Contains and Replace
        // calls below never run on null.
        if (string.IsNullOrEmpty(url))
        {
            url = string.Empty;
        }

        // Query string handling runs only when the request carries entries; otherwise the URL
        // keeps any query part it already has and goes straight to the placeholder check.
        if (requestSwaggerRequest.QueryString.Count > 0)
        {
            int qmIndex = url.IndexOf('?');
            string queryStringFromTemplate;

            // A query part already in the URL, the template, is split off and parsed, so its
            // entries can be merged with the request's entries and the whole query rewritten in
            // one place.
            if (qmIndex > 0)
            {
                queryStringFromTemplate = url.Substring(qmIndex + 1);
                url = url.Substring(0, qmIndex);
            }
            else
            {
                queryStringFromTemplate = null;
            }

            Dictionary<string, string> queryStringFromTemplateDictionary;
            if (!string.IsNullOrEmpty(queryStringFromTemplate))
            {
                // Parsed template values are converted to strings so they fit the same string
                // dictionary as the request entries.
                queryStringFromTemplateDictionary =
                new Dictionary<string, object>(Draritix.Basics.HttpHelper.DataAsUrlQueryStringToDictionary(owner, executionOptions, queryStringFromTemplate)).ToDictionarySafe(owner, executionOptions, i => i.Key, i => DataBasicUtility.ConvertToString(owner, executionOptions, i.Value));
            }
            else
            {
                queryStringFromTemplateDictionary = new Dictionary<string, string>();
            }

            // Combination of query strings could be handled case-insensitive. But then the HTTP calling code should also implement it.
            Dictionary<string, string> queryStringTotal = new Dictionary<string, string>(requestSwaggerRequest.QueryString);
            // The merged set starts as a copy of the request's entries and takes each template
            // entry through AddOrKeep.
            foreach (KeyValuePair<string, string> entryQueryStringTemplate in queryStringFromTemplateDictionary)
            {
                queryStringTotal.AddOrKeep(owner, executionOptions, entryQueryStringTemplate.Key, entryQueryStringTemplate.Value);
            }

            // The merged dictionary replaces the request's QueryString, so anyone holding the
            // request also sees the template entries.
            requestSwaggerRequest.QueryString = queryStringTotal;

            StringBuilder qs = new StringBuilder(64 * 21);

            bool first = true;

            // Entries are ordered by value length, shortest first, and a null value counts as
            // length zero; List.Sort is not stable, so entries of equal length have no guaranteed
            // order. Example: values abc, null and x are visited as null, x, abc.
            List<KeyValuePair<string, string>> sortedQueryString = queryStringTotal.ToList();
            sortedQueryString.Sort(
                (a, b) => Comparer<int>.Default.Compare(a.Value?.Length ?? 0, b.Value?.Length ?? 0));

            foreach (KeyValuePair<string, string> nameValue in sortedQueryString)
            {
                string name = nameValue.Key;
                // Each value is URL-encoded before it is used, both for placeholder substitution
                // and for the appended query string; the name is appended as it stands.
                string v = Draritix.Basics.HttpHelper.UrlEncode(owner, executionOptions, nameValue.Value, false)!;
                string searchTerm = "{" + name + "}";

                // An entry whose name appears as a {name} placeholder fills that placeholder
                // instead of being appended. Example: URL /items/{id} with entries id=7 and top=10
                // becomes /items/7?top=10.
                if (url.Contains(searchTerm))
                {
                    url = url.Replace(searchTerm, v);
                }
                else
                {
                    // The first appended pair gets no separator; every later pair is preceded by
                    // an ampersand.
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        qs.Append("&");
                    }

                    qs.Append(name);
                    qs.Append('=');
                    qs.Append(v);
                }
            }

            string queryStringDynamic = qs.ToString();

            // The question mark is added whenever the request had query entries, after any
            // template query part was removed above.
            url = url + "?" + queryStringDynamic;
        }

        // The lazy pattern matches each brace pair on its own, so /a/{x}/b/{y} yields x and y
        // rather than one long match. Any match means a placeholder was left without a value,
        // whether or not the query branch above ran.
        Regex remainingParametersRegex = new Regex("{(.*?)}");
        MatchCollection mc = remainingParametersRegex.Matches(url);

        if (mc.Count > 0)
        {
            List<string> remainingParameters = new();

            foreach (Match m in mc)
            {
                // Trimming the braces leaves the bare name. An empty pair {} gives an empty name
                // that is not listed, but it still leads to the exception below.
                string? rp = m.Captures[0].Value?.Trim('{', '}');

                if (!string.IsNullOrEmpty(rp))
                {
                    remainingParameters.Add(rp);
                }
            }

            // The names are joined with the separator ', ', so two names give x', 'y; the
            // translated message takes this as its single argument.
            string remainingParametersString = StringifyFormat.JoinNull("', '", remainingParameters);

            throw new DraritixSqlException(owner, executionOptions,
                "itgensgr046", StringifyFormat.FormatSafe(((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sgr046_msg_par1"), remainingParametersString),
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sgr046_hint")
                );
        }

        return url;
    }

    /// <summary>
    /// Names of parameters for which the required indicator is ignored.
    /// </summary>
    protected virtual string[] SwaggerParametersIgnoreRequired
    {
        // The base provider returns null, so no parameter is exempt from the required check; when
        // an override returns names, BuildSwaggerRequest removes them from the set of required
        // names.
        get { return null; }
    }

    /// <summary>
    /// Names of parameters to ignore.
    /// </summary>
    protected virtual string[] SwaggerParametersToIgnore
    {
        // The base provider returns null; subclasses can override it to supply names.
        get { return null; }
    }

    /// <summary>
    /// Format for <i>SwaggerParameter</i> when part of a <i>SwaggerObject</i>.
    /// </summary>
    protected virtual string SwaggerBodyParameterFormat
    {
        // Null by default. A non-empty value is used by SetRequestBodyFromParameter as a format,
        // with the body property name as argument, to build the key under which a value is added
        // to the body.
        get { return null; }
    }

    /// <summary>
    /// Format for <i>SwaggerParameter</i> when part of a <i>SwaggerObject</i>.
    /// </summary>
    /// <param name="objectDefinition">The object definition for which to return the format.</param>
    /// <returns>The format.</returns>
    protected virtual string GetSwaggerBodyParameterFormat(SwaggerObjectDefinition objectDefinition)
    {
        // Per-definition hook; the default ignores the definition and returns
        // SwaggerBodyParameterFormat, so overriding either member changes the body key format.
        return SwaggerBodyParameterFormat;
    }

    /// <summary>
    /// Builds a swagger request from the swagger request object.
    /// </summary>
    /// <param name="owner">The connectivity context.</param>
    /// <param name="executionOptions">Additional options.</param>
    /// <param name="sqlExecutionStep">Current SQL execution including all environment settings.</param>
    /// <param name="operationDescription">Description of the operation.</param>
    /// <param name="objectDefinition">The object definition.</param>
    /// <param name="partition">The partition.</param>
    /// <param name="queryObject">The query object.</param>
    /// <param name="parameters">Parameters for the request initialized with the metadata.</param>
    private SwaggerRequest BuildSwaggerRequest(
        GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        OpenApiOperationDescription operationDescription,
        SwaggerObjectDefinition objectDefinition,
        Partition? partition,
        QueryObject queryObject,
        ParameterList? parameters)
    {
        // Gathers the definition-specific inputs (qualified name, default response content type,
        // defaults split into before-body and after-body lists, field list) and hands them to the
        // overload that does the building.
        string fullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
        string defaultResponseContentType = objectDefinition.ResponseContentType;

        (ParameterList defaultParametersBeforeBody, ParameterList defaultParametersAfterBody) = GetDefaultParameters(
            owner, executionOptions,
            sqlExecutionStep, objectDefinition,
            partition, operationDescription, queryObject,
            parameters);

        // The overload uses these fields to map body property names to CLR types and to skip body
        // properties that are filled from the record set.
        JsonDatabaseColumnDefinitionCollection allFields = new JsonDatabaseColumnDefinitionCollection(
            owner, executionOptions,
            objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
            );

        return BuildSwaggerRequest(owner, executionOptions, sqlExecutionStep, 
            operationDescription,
            fullQualifiedName, partition,
            queryObject,
            parameters,
            defaultResponseContentType, defaultParametersBeforeBody, defaultParametersAfterBody,
            allFields, objectDefinition);
    }

    /// <summary>
    /// Builds a swagger request from the swagger request object.
    /// </summary>
    /// <param name="owner">The connectivity context.</param>
    /// <param name="executionOptions">Additional options.</param>
    /// <param name="sqlExecutionStep">Current SQL execution including all environment settings.</param>
    /// <param name="operationDescription">Description of the operation.</param>
    /// <param name="fullQualifiedName">The full name of the object.</param>
    /// <param name="partition">The partition.</param>
    /// <param name="queryObject">The query object.</param>
    /// <param name="parameters">Parameters for the request initialized with the metadata.</param>
    /// <param name="defaultResponseContentType">Expected default response type.</param>
    /// <param name="defaultParametersBeforeBody">Parameters to assign before calling REST.</param>
    /// <param name="defaultParametersAfterBody">Parameters to assign after calling REST.</param>
    /// <param name="allFields">Available fields / columns.</param>
    /// <param name="objectDefinition">The object definition.</param>
    private SwaggerRequest BuildSwaggerRequest(
        GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        OpenApiOperationDescription operationDescription,
        string fullQualifiedName,
        Partition? partition, QueryObject queryObject,
        ParameterList? parameters,
        string defaultResponseContentType,
        ParameterList? defaultParametersBeforeBody, ParameterList? defaultParametersAfterBody,
        JsonDatabaseColumnDefinitionCollection allFields,
        SwaggerObjectDefinition objectDefinition = null
        )
    {
        // The operation path still holds {name} placeholders; Path parameters below replace them.
        string url = operationDescription.Path;

        // Parameters are taken as declared; each one may be a reference, which the loop below
        // resolves through ActualParameter.
        NSwag.OpenApiParameter[] parametersToSet = operationDescription.Operation.Parameters?.ToArray();
        // Accept takes the caller's Content-Type parameter only when the operation declares a
        // header parameter of that name and the caller supplied a non-empty value; otherwise it is
        // the definition's default response content type. ActualParameters is checked first, with
        // the declared Parameters as fallback.
        string swaggerResponseContentType = (operationDescription.Operation.ActualParameters ?? (IEnumerable<NSwag.OpenApiParameter>)operationDescription.Operation.Parameters)?.Any(
            i => i.Name == HeaderNames.ContentType &&
                    i.Kind == NSwag.OpenApiParameterKind.Header
            ) == true
                ? (DataBasicUtility.ConvertToString(owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, HeaderNames.ContentType)) is { } contentType and { Length: > 0 }
                    ? contentType
                    : defaultResponseContentType)
                : defaultResponseContentType
            ;

        SwaggerRequest requestSwagger = new SwaggerRequest()
        {
            Accept = swaggerResponseContentType,
            Method = operationDescription.Method
        };

        // Caller parameters overwrite before-body defaults of the same name, and the defaults list
        // becomes the working list, so it is changed in place. Example: a default top=100 and a
        // caller top=5 leave top=5. Without caller parameters the defaults are used as they are.
        if (parameters!= null && defaultParametersBeforeBody != null)
        {
            foreach (Parameter p in parameters)
            {
                defaultParametersBeforeBody[p.Name] = p;
            }

            parameters = defaultParametersBeforeBody;
        }
        else if (defaultParametersBeforeBody != null)
        {
            parameters = defaultParametersBeforeBody;
        }

        // An operation with no declared parameters skips all routing, and the request keeps only
        // Accept, Method and the path with its placeholders.
        if (parametersToSet != null && parametersToSet.Any())
        {
            HashSet<string> setParameters = new HashSet<string>();

            // Required names go through GetSwaggerParameterName, so they can differ from the raw
            // schema names; that is why the missing-value check below tests both the raw name and
            // the adapted name.
            HashSet<string> requiredParameters;
            if (SwaggerParametersIgnoreRequired is not null)
            {
                 requiredParameters = new HashSet<string>(
                    parametersToSet.
                    Where(i => i.IsRequired).
                    Select(i => GetSwaggerParameterName(owner, executionOptions, i, null)).
                    Except(SwaggerParametersIgnoreRequired));
            }
            else
            {
                requiredParameters = new HashSet<string>(
                    parametersToSet.
                    Where(i => i.IsRequired).
                    Select(i => GetSwaggerParameterName(owner, executionOptions, i, null)));
            }

            // Body parameters are recognized by the kind of the declared parameter, before
            // reference resolution.
            var bodyParameters = parametersToSet.Where(i => i.Kind == NSwag.OpenApiParameterKind.Body).ToArray();

            // Body parameters
            //
            if (operationDescription.Method != "get" && bodyParameters.Length == 1)
            {
                var singleBodyParameter = bodyParameters[0];

                // The schema properties of the body are the fields it can hold; a body schema
                // without properties is left to the general loop.
                var swaggerObjectProperties = singleBodyParameter.ActualTypeSchema?.GetActualPropertiesSafe()?.Values?.ToArray();

                if (swaggerObjectProperties?.Length > 0)
                {
                    // Field names map to CLR types through the column name comparer, so lookups
                    // match names the same way columns do; the second tuple element stays null.
                    var allFieldTypes = new Dictionary<string, (Type, string)>(allFields.Count, SqlUtility.ColumnNameComparer);

                    foreach (JsonDatabaseColumnDefinition f in allFields.Fields)
                    {
                        // A .NET data type that cannot be resolved raises a system exception
                        // naming the table and partition; the field is not skipped.
                        Type? fieldType = TypeUtility.GetType(owner, executionOptions, f.DotnetDataTypeChecked, true);
                        if (fieldType == null)
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgensgr202",
                                                               $"Can't determine type of .NET data type '{f.DotnetDataTypeChecked}'.",
                                                               partitionCode: partition?.Code, tableName: fullQualifiedName);
                        }

                        allFieldTypes.AddSafe(owner, executionOptions, f.Name, (fieldType, null));
                    }

                    // Body properties are filled only when parameters exist. The tree turns the
                    // flat parameter list into nested values, which SetRequestBodyFromParameter
                    // tries first for object-typed properties.
                    if (parameters != null)
                    {
                        Tree<string, object> parametersTree = global::Discretion.ParameterTreeBuilder.ParametersToTree(owner, executionOptions, sqlExecutionStep, this, fullQualifiedName, parameters, allFields, allFieldTypes);

                        foreach (var swaggerObjectProperty in swaggerObjectProperties)
                        {
                            SetRequestBodyFromParameter(owner, executionOptions,
                                                        requestSwagger, swaggerObjectProperty,
                                                        parameters, GetSwaggerBodyParameterFormat(objectDefinition),
                                                        fullQualifiedName, parametersTree, allFieldTypes);
                        }
                    }

                    // Marking the body parameter as set makes the general loop skip it, so its
                    // value is not added a second time; this happens even when no parameters were
                    // present.
                    setParameters.Add(singleBodyParameter.Name);
                }
            }

            // Default parameters
            //
            if (defaultParametersAfterBody is not null)
            {
                // After-body defaults are applied only after the body is built, so they never feed
                // body properties, and they only add names the caller did not supply. Example: a
                // default size=50 is added when the caller gave no size, while a caller's size is
                // kept.
                if (parameters is null)
                {
                    parameters = new ParameterList();
                }

                foreach (Parameter dp in defaultParametersAfterBody)
                {
                    if (!parameters.Contains(dp.Name))
                    {
                        parameters.Add(owner, executionOptions, dp);
                    }
                }
            }

            // With no parameters at all and at least one required name, a single validation error
            // lists every required name in sorted order.
            if (parameters is not {Count: > 0} && requiredParameters.Any())
            {
                throw new ValidationException(owner, executionOptions,
                    "itgensgr011",
                    StringifyFormat.FormatSafe(((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sgr011_msg_par1"), fullQualifiedName),
                    StringifyFormat.FormatSafe(((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sgr011_hint_par1"), string.Join(", ", requiredParameters.OrderBy(i => i))),
                    partitionCode: partition?.Code, tableName: fullQualifiedName);
            }

            foreach (NSwag.OpenApiParameter parameter in parametersToSet)
            {
                // ActualParameter resolves a referenced parameter; the resolved name and kind
                // drive the lookup and the routing below.
                NSwag.OpenApiParameter c = parameter.ActualParameter ?? parameter;

                if (setParameters.Contains(c.Name))
                {
                    continue;
                }

                // A value is looked up by the schema name first; if that gives null and the
                // adapted name differs, it is looked up by the adapted name.
                object? value = parameters?.GetValueOrDefault(owner, executionOptions, c.Name);
                string adaptedName = GetSwaggerParameterName(owner, executionOptions, c.Name, null);

                if (value is null && parameters is not null && adaptedName != c.Name)
                {
                    value = parameters.GetValueOrDefault(owner, executionOptions, adaptedName);
                }

                // Null and the empty string both count as missing. A missing optional parameter is
                // left out, while a missing required one raises an exception naming the parameter
                // and the object.
                if (value is null or string {Length: 0})
                {
                    if (!requiredParameters.Contains(c.Name) && !requiredParameters.Contains(adaptedName))
                    {
                        continue;
                    }

                    throw new DraritixSqlException(
                        owner, executionOptions,
                        "itgensgr012",
                        StringifyFormat.FormatSafe(((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sgr012_user_message_par2"), c.Name, fullQualifiedName),
                        StringifyFormat.FormatSafe(((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sgr012_hint_par1"), c.Name),
                        null,
                        c.Name,
                        partitionCode: partition?.Code, tableName: fullQualifiedName
                        );
                }

                (NJsonSchema.JsonObjectType returnedObjectType, string returnedFormat) = SwaggerParameterTypeUtility.GetTypeAndFormat(owner, executionOptions, c);

                // The value goes through GetParameterValueOrDefault with the schema type and
                // format. Its string form is what headers, path and query receive, while body and
                // form data get the raw value.
                string parameterValue = SwaggerParameterTypeUtility.GetParameterValueOrDefault(owner, executionOptions,
                                                                     returnedObjectType, returnedFormat, value,
                                                                     fullQualifiedName, c.Name)?.ToString();


                switch (c.Kind)
                {
                    case NSwag.OpenApiParameterKind.Body:
                        // Reached only for body parameters that the single-body assembly above did
                        // not handle; they are added with the raw, unconverted value.
                        requestSwagger.Body.Add(c.Name, value);

                        break;
                    case NSwag.OpenApiParameterKind.FormData:
                        requestSwagger.FormData.AddSafe(owner, executionOptions, c.Name, value);

                        break;
                    case NSwag.OpenApiParameterKind.Header:
                        requestSwagger.Headers.AddSafe(owner, executionOptions, c.Name, parameterValue);

                        break;
                    case NSwag.OpenApiParameterKind.Path:
                        // Doubled braces in the interpolated string produce the literal
                        // placeholder, so a parameter id yields {id}.
                        string actualName = $"{{{c.Name}}}";
                        // The path value is URL-encoded here, so reserved characters stay inside
                        // the path segment. A null value removes the placeholder.
                        url = url.Replace(actualName, parameterValue is null ? null : Uri.EscapeDataString(parameterValue));

                        break;
                    case NSwag.OpenApiParameterKind.Query:
                        // Query values are only collected here; merging with a template query and
                        // placeholder substitution happen in ConstructUrlForSwaggerRequest.
                        requestSwagger.QueryString.AddSafe(owner, executionOptions, c.Name, parameterValue);

                        break;
                    // Parameter kinds with no matching request part stop the request with a system
                    // exception naming the kind, the parameter and the object.
                    case NSwag.OpenApiParameterKind.Undefined:
                    case NSwag.OpenApiParameterKind.ModelBinding:
                    default:
                        throw new DraritixSystemException(
                            owner, executionOptions,
                            "itgensgr013",
                                    $"Unsupported parameter kind '{c.Kind}' on parameter '{c.Name}' on '{fullQualifiedName}'.",
                                    tableName: fullQualifiedName, partitionCode: partition?.Code
                                    );
                }
            }
        }

       // The path with its placeholders filled is stored as the request Url; together with
       // QueryString it is what ConstructUrlForSwaggerRequest reads.
       requestSwagger.Url = url;

        return requestSwagger;
    
    }

    /// <summary>
    /// Sets the value from the parameters to the swagger body object properties.
    /// </summary>
    /// <param name="owner">The connectivity context.</param>
    /// <param name="executionOptions">Additional options.</param>
    /// <param name="requestSwagger">The swagger request.</param>
    /// <param name="swaggerObjectProperty">The swagger object property.</param>
    /// <param name="parameters">The parameters.</param>
    /// <param name="parameterPrefix">The prefix to use for the object name when looking for the the parameters.</param>
    /// <param name="fullQualifiedName">Name of the request / method.</param>
    /// <param name="parametersTree">Tree resulting from parameters added at all levels.</param>
    /// <param name="allFieldTypes">CLR types mapped to each field / column.</param>

    private static void SetRequestBodyFromParameter(
        GlobalState owner, ExecutionOptions executionOptions, SwaggerRequest requestSwagger,
        NJsonSchema.JsonSchemaProperty swaggerObjectProperty, 
        ParameterList parameters, string? parameterPrefix, string fullQualifiedName,
        Tree<string, object> parametersTree,
        Dictionary<string, (Type, string)> allFieldTypes
        )
    {
        // Assigned only on the scalar and array path, where it becomes the body key.
        string parameterName;

        (NJsonSchema.JsonObjectType returnedObjectType, string returnedFormat
            ) = SwaggerParameterTypeUtility.GetTypeAndFormat(owner, executionOptions, swaggerObjectProperty);

        // An object property is taken from the parameter tree when the tree has an entry of the
        // same name; that subtree wins over building the object from flat parameters.
        if (returnedObjectType == NJsonSchema.JsonObjectType.Object)
        {
            if (parametersTree.TryGetValue(swaggerObjectProperty.Name, out Tree<string, object> subTree))
            {
                requestSwagger.Body.Add(swaggerObjectProperty.Name, subTree);

                return;
            }

            // Falls back to recursive building with an empty column prefix. A null result means no
            // nested value was found, and only a required property turns that into an exception.
            Tree<string, object> swaggerObjectInstance = BuildBodyObjectFromParameters(owner, executionOptions, swaggerObjectProperty, parameters, fullQualifiedName, allFieldTypes, string.Empty);

            if (swaggerObjectInstance != null)
            {
                requestSwagger.Body.Add(swaggerObjectProperty.Name, swaggerObjectInstance);
            }
            else
            {
                if (swaggerObjectProperty.IsRequired)
                {
                    throw new DraritixSqlException(owner, executionOptions,
                        "itgensgr160",
                        StringifyFormat.FormatSafe(((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sgr022_msg_par2"), swaggerObjectProperty.Name, fullQualifiedName),
                        ((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sgr022_hint"));
                }
            }
        }
        else
        {
            // Scalars and arrays are looked up by the bare property name, without the format
            // prefix.
            object parameterValue = parameters?.GetValueOrDefault(owner, executionOptions, swaggerObjectProperty.Name);

            if (swaggerObjectProperty.IsRequired)
            {
                if (parameterValue is null or string{Length: 0})
                {
                    throw new DraritixSqlException(owner, executionOptions,
                        "itgensgr022",
                        StringifyFormat.FormatSafe(((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sgr022_msg_par2"), swaggerObjectProperty.Name, fullQualifiedName),
                        ((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sgr022_hint"));
                }
            }

            // Arrays are processed even when the value is missing, so an empty string becomes an
            // empty array; other types are added only when a value is present.
            if (returnedObjectType == NJsonSchema.JsonObjectType.Array || parameterValue is not (null or string {Length: 0}))
            {
                // A non-empty prefix is used as a format with the property name as argument to
                // form the body key; without a prefix, the property name is the key.
                if (!string.IsNullOrEmpty(parameterPrefix))
                {
                    parameterName = StringifyFormat.FormatSafe(parameterPrefix, swaggerObjectProperty.Name);
                }
                else
                {
                    parameterName = swaggerObjectProperty.Name;
                }

                if (returnedObjectType == NJsonSchema.JsonObjectType.Array)
                {
                    // Strings are tested before IEnumerable because a string is itself enumerable
                    // and would otherwise be split into characters. A string is split on commas,
                    // so a,b,c gives three items and an empty string gives none.
                    if (parameterValue is string sp)
                    {
                        string[] sps = string.IsNullOrEmpty(sp) ? Array.Empty<string>() : sp.Split(',');

                        object[] arrayItems;

                        // When the schema declares an item schema, each item goes through
                        // GetParameterValueOrDefault with the item type and format; without an
                        // item schema the raw strings are kept.
                        if (swaggerObjectProperty.ActualSchema?.Item is { } arrayItem)
                        {
                            (NJsonSchema.JsonObjectType returnedObjectTypeArrayItem, string returnedFormatArrayItem) = SwaggerParameterTypeUtility.GetTypeAndFormat(owner, executionOptions, arrayItem);

                            arrayItems = sps
                                    .Select(n => SwaggerParameterTypeUtility.
                                        GetParameterValueOrDefault(owner, executionOptions,
                                                                   returnedObjectTypeArrayItem,
                                                                   returnedFormatArrayItem,
                                                                   n,
                                                                   fullQualifiedName, parameterName))
                                    .ToArray();
                        }
                        else
                        {
                            arrayItems = sps.ToArray<object>();
                        }

                        requestSwagger.Body.Add(parameterName, arrayItems);
                    }
                    else if (parameterValue is IEnumerable en)
                    {
                        // Any other enumerable contributes its elements, converted the same way
                        // when an item schema exists. A null array value matches neither branch,
                        // so no body entry is added.
                        object[] arrayItems;

                        if (swaggerObjectProperty.ActualSchema?.Item is { } arrayItem)
                        {
                            (NJsonSchema.JsonObjectType returnedObjectTypeArrayItem, string returnedFormatArrayItem) = SwaggerParameterTypeUtility.GetTypeAndFormat(owner, executionOptions, arrayItem);

                            arrayItems = en.Cast<object>()
                                .Select(
                                        s => SwaggerParameterTypeUtility.
                                            GetParameterValueOrDefault(owner, executionOptions,
                                                                       returnedObjectTypeArrayItem,
                                                                       returnedFormatArrayItem,
                                                                       s,
                                                                       fullQualifiedName, parameterName))
                                .ToArray();
                        }
                        else
                        {
                            arrayItems = en.Cast<object>().ToArray();
                        }

                        requestSwagger.Body.Add(parameterName, arrayItems);
                    }
                }
                else
                {
                    // Non-array scalars go through GetParameterValueOrDefault with the property's
                    // type and format before being added under the body key.
                    object parameterValueTyped = SwaggerParameterTypeUtility
                                                .GetParameterValueOrDefault(owner, executionOptions,
                                                                            returnedObjectType,
                                                                            returnedFormat,
                                                                            parameterValue,
                                                                            fullQualifiedName, parameterName);

                    requestSwagger.Body.Add(parameterName, parameterValueTyped);
                }
            }
        }
    }

    /// <summary>
    /// Builds body object from parameters.
    /// </summary>
    /// <param name="owner">The connectivity context.</param>
    /// <param name="executionOptions">Additional options.</param>
    /// <param name="swaggerObjectProperty">The swagger object property.</param>
    /// <param name="parameters">The parameters.</param>
    /// <param name="fullQualifiedName">Name of the object.</param>
    /// <param name="allFieldTypes">CLR types mapped to each field / column.</param>
    /// <param name="columnPrefix">The prefix which adds the parent object name to the children.</param>
    private static Tree<string, object>? BuildBodyObjectFromParameters(GlobalState owner,
                                                                       ExecutionOptions executionOptions,
                                                                      NJsonSchema.JsonSchemaProperty swaggerObjectProperty,
                                                                      ParameterList parameters,
                                                                      string fullQualifiedName,
                                                                       Dictionary<string, (Type, string)> allFieldTypes,
                                                                       string columnPrefix
                                                                       )
    {
        // The nested object's properties come from the actual schema. Without parameters, or
        // without properties, there is nothing to build and null is returned.
        var swaggerObjectPropertyProperties = swaggerObjectProperty.ActualSchema?.GetActualPropertiesSafe();

        if (parameters is null || swaggerObjectPropertyProperties is null or {Count: 0})
        {
            return null;
        }

        var result = new Tree<string, object>();

        bool anyData = false;

        // Each nesting level appends its property name and an underscore, so a nested geo property
        // under a top property address gets the prefix address_geo_, matching flattened column
        // names such as address_geo_lat.
        string propertyColumnPrefix = columnPrefix + swaggerObjectProperty.Name + "_";

        foreach (var swaggerObjectProperty2 in swaggerObjectPropertyProperties.Values)
        {
            (NJsonSchema.JsonObjectType returnedObjectType, string returnedFormat
                ) = SwaggerParameterTypeUtility.GetTypeAndFormat(owner, executionOptions, swaggerObjectProperty2);

            // Nested objects recurse with the extended prefix and are added only when they
            // produced data, which also marks this level as having data.
            if (returnedObjectType == NJsonSchema.JsonObjectType.Object)
            {
                Tree<string, object> subObject = BuildBodyObjectFromParameters(owner, executionOptions,
                                                                      swaggerObjectProperty2,
                                                                      parameters,
                                                                       fullQualifiedName,
                                                                       allFieldTypes,
                                                                       propertyColumnPrefix
                                                                       );

                if (subObject != null)
                {
                    result.Add(swaggerObjectProperty2.Name, subObject);
                    anyData = true;
                }
            }
            else
            {
                // The column name is the prefix plus the property name; under address, a city
                // property is skipped when a field named address_city exists.
                if (allFieldTypes.ContainsKey(propertyColumnPrefix + swaggerObjectProperty2.Name))
                {
                    // This parameter is computed from the recordset and does not need to be explicitly unless static
                    // properties are used. The reason is the possibility to use the SET key word and create as many
                    // records as there are.
                    //
                    // As an alternative, we could describe the object model of every swagger object but that could
                    // have most parameters as optional. And not all parameters.

                    continue;
                }

                // Values are looked up by the bare property name, not the prefixed column name, so
                // properties with the same name at different levels share one parameter.
                object parameterValue = parameters.GetValueOrDefault(owner, executionOptions, swaggerObjectProperty2.Name);

                if (parameterValue is not (null or string {Length: 0}))
                {
                    if (returnedObjectType == NJsonSchema.JsonObjectType.Array)
                    {
                        // A string is split on commas, any other enumerable is copied, and a
                        // single value becomes a one-element array; unlike the top-level body
                        // path, the items are not converted to an item type.
                        object[] objects = (parameterValue is string ss) ? ss.Split(',') : (parameterValue as IEnumerable)?.Cast<object>().ToArray() ?? new object [] { parameterValue };

                        result.Add(swaggerObjectProperty2.Name, objects);
                    }
                    else
                    {
                        result.Add(swaggerObjectProperty2.Name,
                                           SwaggerParameterTypeUtility.
                                               GetParameterValueOrDefault(owner, executionOptions,
                                                                          returnedObjectType,
                                                                          returnedFormat,
                                                                          parameterValue,
                                                                          fullQualifiedName, swaggerObjectProperty2.Name));
                    }

                    anyData = true;
                }
            }
        }

        // Returning null instead of an empty tree lets the caller leave the property out, or
        // report it when it is required.
        if (!anyData)
        {
            return null;
        }

        return result;
    }

    #endregion general 
}
