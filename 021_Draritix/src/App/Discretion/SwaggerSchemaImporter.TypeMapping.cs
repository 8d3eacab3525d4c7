/*
 * Turns OpenAPI and JSON Schema type and format pairs into the importer's type names, turns values
 * into their JSON wire form, and picks the content types an operation returns. MapSwaggerType and
 * ConvertJsonValue switch on the schema type first and then on the format string. Unknown formats
 * fall back to a wide default and write an error trace; unsupported types throw. ParameterBinder
 * holds per-operation context in public fields, which the caller fills before calling
 * AddParameter. AddParameter either expands an object schema into fields or registers one scalar
 * table-function parameter. The failing paths attach their inputs to the exception's Data and
 * rethrow, so the failure can be traced back to the table and column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Swagger;

using Newtonsoft.Json.Linq;

using NJsonSchema;

using NSwag;

namespace App.Discretion
{
    internal static partial class SwaggerSchemaImporter
    {
        /// <summary>
        /// Returns a type name such as "int64", "decimal", "datetime" or "byte[]" for a JSON Schema
        /// type and format. Array and unrecognised types throw; every other type returns a name.
        /// The context argument is only recorded on failure and does not change the mapping. The
        /// switch compares the whole enum value, so a combined flag value such as String|Null
        /// matches no case and reaches the throwing default.
        /// </summary>
        private static string MapSwaggerType(GlobalState owner, ExecutionOptions executionOptions, NJsonSchema.JsonObjectType type, string format, string context, string columnName, string tableName, string providerName = null)
        {
            // The try block covers both throw statements, so the catch below also annotates the
            // importer's own exceptions.
            try
            {
                switch (type)
                {
                    // Arrays cannot become a single column type, so they fail here and are not
                    // mapped to a fallback.
                    case NJsonSchema.JsonObjectType.Array:
                        throw new DraritixSystemException(owner, executionOptions, "itgensgr345", $"Unsupported Swagger data type '{type}' on {tableName}.{columnName} (format '{format}').");

                    case NJsonSchema.JsonObjectType.Boolean:
                        return "boolean";

                    // A File schema is carried as raw bytes, the same as string with format
                    // "binary".
                    case NJsonSchema.JsonObjectType.File:
                        return "byte[]";

                    // Integers default to 64 bits. A missing format gives "int64", and so does an
                    // unknown format such as "uint8", which also logs an error.
                    case NJsonSchema.JsonObjectType.Integer:
                        switch (format)
                        {
                            case "int32":
                                return "int32";
                            case "int64":
                                return "int64";
                            case null:
                                return "int64";
                            default:
                                DraritixTrace.WriteLine(owner, executionOptions, $"Unsupported format '{format}' of an integer on {tableName}.{columnName}.", "itgensgr192", LoggingLevel.Error, tableName: tableName);
                                return "int64";
                        }

                    // None means the schema gave no type. The format alone then decides the
                    // result, and plain text is the fallback when there is no format.
                    case NJsonSchema.JsonObjectType.None:
                        switch (format)
                        {
                            case "int32":
                                return "int32";
                            case "int64":
                                return "int64";
                            case "float":
                                return "single";
                            case "double":
                                return "double";
                            case null:
                                return "string";
                            default:
                                DraritixTrace.WriteLine(owner, executionOptions, $"Unsupported format '{format}' of a none on {tableName}.{columnName}.", "itgensgr193", LoggingLevel.Error, tableName: tableName);
                                return "string";
                        }

                    // A schema typed only as null has no value type of its own, so it is carried
                    // as text.
                    case NJsonSchema.JsonObjectType.Null:
                        return "string";

                    // Numbers without a format, or with an unknown one, map to "decimal". "float"
                    // and "double" keep their binary floating-point width.
                    case NJsonSchema.JsonObjectType.Number:
                        switch (format)
                        {
                            case "float":
                                return "single";
                            case "double":
                                return "double";
                            case "decimal":
                                return "decimal";
                            case null:
                                return "decimal";
                            default:
                                DraritixTrace.WriteLine(owner, executionOptions, $"Unsupported format '{format}' of a number on {tableName}.{columnName}.", "itgensgr194", LoggingLevel.Error, tableName: tableName, providerName: providerName);
                                return "decimal";
                        }

                    // Nested objects map to a single text column here. Expanding them into
                    // separate fields happens in ParameterBinder.AddParameter.
                    case NJsonSchema.JsonObjectType.Object:
                        return "string";

                    case NJsonSchema.JsonObjectType.String:
                        // Several non-standard date formats also map to "datetime".
                        // ConvertJsonValue gives each of them its own output pattern.
                        switch (format)
                        {
                            case "byte":
                            case "binary":
                                return "byte[]";
                            case "date":
                            case "date-time":
                            case "yyyy-MM-dd":
                            case "date-time-yyyy-mm-dd-plain":
                            case "date-time-yyyy-mm-dd-hh24-mi-plain":
                                return "datetime";
                            case "uuid":
                                return "guid";
                            case null:
                            case "uri":
                            case "enum":
                            case "password":
                            case "email":
                            case "url":
                                return "string";
                            // "JSON" and "metadata" are listed separately from the other text
                            // formats, so they map to "string" without writing the unknown-format
                            // trace.
                            case "JSON":
                                return "string";
                            case "metadata":
                                return "string";
                            default:
                                DraritixTrace.WriteLine(owner, executionOptions, $"Unsupported format '{format}' of a string on {tableName}.{columnName}.", "itgensgr195", LoggingLevel.Error, tableName: tableName, providerName: providerName);
                                return "string";
                        }

                    default:
                        throw new DraritixSystemException(owner, executionOptions, "itgensgr196", $"Unsupported Swagger data type '{type}' on {tableName}.{columnName} (format '{format}').");
                }
            }
            catch (Exception e)
            {
                // The inputs are added to the exception's Data under fixed keys. The bare throw
                // then rethrows the same exception object, so its stack trace is kept.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-map-swagger-type-type", type);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-map-swagger-type-format", format);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-map-swagger-type-context", context);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-map-swagger-type-table", tableName);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-map-swagger-type-column", columnName);

                throw;
            }
        }


        /// <summary>
        /// Returns the media types of the operation's response. Produces wins whenever it is
        /// non-null; the list object itself is returned, so a caller that changes it changes the
        /// operation. Otherwise the content keys of the response with status "200" are collected.
        /// Only if that yields nothing are the keys of the "default" response used. For example, an
        /// operation that declares only "201" and "default" gets the default response's types. The
        /// result may be an empty list.
        /// </summary>
        public static List<string> GetResponseContentTypes(OpenApiOperationDescription operationDescription)
        {
            // A non-null but empty Produces list is still returned as it is, and the
            // response-based lookup below is skipped.
            if (operationDescription.Operation.Produces != null)
            {
                return operationDescription.Operation.Produces;
            }

            // The key must equal "200" exactly, so other 2xx codes are not considered here.
            var result =
                operationDescription
                .Operation
                .ActualResponses
                .Where(kvp => kvp.Key == "200")
                .SelectMany(kvp => kvp.Value.Content.Keys)
                .ToList();

            if (!result.Any())
            {
                result = operationDescription
                    .Operation
                    .ActualResponses
                    .Where(kvp => kvp.Key == "default")
                    .SelectMany(kvp => kvp.Value.Content.Keys)
                    .ToList();
            }

            return result;
        }


        /// <summary>
        /// Converts an outgoing value to the form its JSON schema type expects: booleans, longs,
        /// numbers of the mapped .NET type, or strings formatted per the string format. Dates
        /// become RFC 3339 text or one of two plain patterns, and bytes become Base64.
        /// </summary>
        public static object ConvertJsonValue(GlobalState owner, ExecutionOptions executionOptions, NJsonSchema.JsonObjectType jt, string format, object i, string tableName, string columnName)
        {
            // A nullable type arrives as a flag combination, such as String|Null. The Null bit is
            // removed so the switch below sees plain String. If Null is the only flag, the result
            // is the enum's zero value, which falls to the default branch.
            if ((jt & NJsonSchema.JsonObjectType.Null) == NJsonSchema.JsonObjectType.Null)
            {
                jt -= NJsonSchema.JsonObjectType.Null;
            }

            switch (jt)
            {
                case NJsonSchema.JsonObjectType.Boolean:
                    return DataUtility.ConvertToBoolean(owner, executionOptions, i);

                // A null value stays null for every string format. This check runs before the
                // format switch, so the converters below never see null.
                case NJsonSchema.JsonObjectType.String:
                    if (i == null)
                    {
                        return null;
                    }

                    switch (format)
                    {
                        // Format "byte" means Base64 text in JSON. The value is first converted to
                        // a byte array, and a null array gives null, not an empty string.
                        case "byte":
                            var byteArr = DataUtility.ConvertToByteArr(owner, executionOptions, i);
                            return byteArr != null ? Convert.ToBase64String(byteArr) : null;
                        case "binary":
                            // Raw binary cannot be written into a JSON string value, so this
                            // format is rejected outright.
                            throw new DraritixSystemException(owner, executionOptions, "itgensgr018", $"Unsupported JSON object type '{jt}' with format '{format}'.");
                        case "yyyy-MM-dd":
                        case "date":
                            var datangdate = DataUtility.ConvertToDateTime(owner, executionOptions, i);

                            // A date-only format emits only the date part. If the value cannot be
                            // read as a date, the result is null, not the original text.
                            return datangdate.HasValue ? DataUtility.ToRfc3339DateString(owner, executionOptions, datangdate) : null;
                        case "date-time":
                            var datangdatetime = DataUtility.ConvertToDateTime(owner, executionOptions, i);

                            return datangdatetime.HasValue ? DataUtility.ToRfc3339DateTimeString(owner, executionOptions, datangdatetime) : null;
                        case "date-time-yyyy-mm-dd-plain":
                            var datangdateplain = DataUtility.ConvertToDateTime(owner, executionOptions, i);

                            // Fixed custom pattern: for example, 5 March 2024 at 14:07 becomes
                            // "2024-03-05".
                            return datangdateplain.HasValue ? datangdateplain.Value.ToString("yyyy-MM-dd") : null;
                        case "date-time-yyyy-mm-dd-hh24-mi-plain":
                            var datangdateplain2 = DataUtility.ConvertToDateTime(owner, executionOptions, i);

                            // HH is the 24-hour clock, so the same moment becomes "2024-03-05
                            // 14:07".
                            return datangdateplain2.HasValue ? datangdateplain2.Value.ToString("yyyy-MM-dd HH:mm") : null;

                        // Passwords and all unrecognised formats pass through as text. A DateTime
                        // value is still written as an RFC 3339 date-time so that it keeps a
                        // standard form.
                        case "password":
                        default:
                            if (i is DateTime)
                            {
                                var dt = (DateTime)i;
                                return DataUtility.ToRfc3339DateTimeString(owner, executionOptions, dt);
                            }
                            else
                            {
                                return DataBasicUtility.ConvertToString(owner, executionOptions, i);
                            }
                    }

                // Every integer format, including int32, is converted to long here. Range checks
                // are left to the receiving side.
                case NJsonSchema.JsonObjectType.Integer:
                    // Multiple integer formats supported.
                    return DataUtility.ConvertToLong(owner, executionOptions, i);

                case NJsonSchema.JsonObjectType.Number:
                    // The number format is first mapped to a type name, which is then resolved to
                    // a .NET type, so "float" gives a single-precision value and a missing format
                    // gives decimal.
                    var mappedTypeN = MapSwaggerTypeToSqlType(owner, executionOptions, jt, format, "itgensgr199", tableName, columnName);
                    var typeN = DotnetDataType
                            .GetType(owner, executionOptions, mappedTypeN, true);

                    return DataUtility.ConvertTo(owner, executionOptions, typeN, i, null, false);

                // Object, Array, None and any leftover flag combinations become text. The value is
                // still returned, and an error is traced.
                default:
                    var result = DataBasicUtility.ConvertToString(owner, executionOptions, i);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Unsupported JSON object type '{jt}' on {tableName}.{columnName}.", "itgensgr201", LoggingLevel.Error, tableName: tableName);

                    return result;
            }
        }


        /// <summary>
        /// Static state shared by every caller of this partial class. The dictionaries start with
        /// room for four entries, and cacheLock is the object for guarding access to them.
        /// </summary>
        private static readonly Dictionary<string, OpenApiDocument> DocumentCache = new Dictionary<string, OpenApiDocument>(4);
        private static readonly List<string> DocumentKeys = new List<string>(4);
        private static readonly object cacheLock = new object();
        private static readonly Dictionary<string, Lazy<OpenApiDocument>> lazyDocuments = new Dictionary<string, Lazy<OpenApiDocument>>();

        private static HashSet<string> ParameterNames = new HashSet<string>();
        private static HashSet<string> ColumnNames = new HashSet<string>();
        /// <summary>
        /// Public separator set of '_' and '-'. ToCamelCaseName does not use it; it passes its own
        /// array, which also splits on '&amp;' and on space.
        /// </summary>
        public static readonly char[] CamelCaseSeparators = new char[] { '_', '-' };
        private static HashSet<string> TableNames = new HashSet<string>();
        private static HashSet<string> FunctionNames = new HashSet<string>();
        private static HashSet<string> KeywordNames = new HashSet<string>();

        private static string ToCamelCaseName(string name, GlobalState owner, ExecutionOptions executionOptions)
        {
            // A new separator array is built on each call. The four characters act as word breaks
            // in the conversion.
            return name.GetCamelCaseName(owner, executionOptions, new[] { '-', '_', '&', ' ' });
        }

        /// <summary>
        /// Holds predicates and value getters. Its value getters share one long parameter list and
        /// ignore most of those parameters. The static delegate fields are separate from Instance
        /// and start as null.
        /// </summary>
        [Serializable]
        private sealed class DelegateCache
        {
            public static readonly DelegateCache Instance = new DelegateCache();
            public static Func<string, bool> NameFilter;
            public static JsonGetValueDelegate PartitionCodeGetter;
            public static JsonGetValueDelegate PartitionNameGetter;
            public static JsonGetValueDelegate ValueGetter;
            public static Func<TableFunctionParameter, bool> IsParameterPresent;
            public static Func<string, bool> IsPlainTextFilter;
            public static JsonGetValueDelegate AlternateValueGetter;
            public static Func<OpenApiParameter, bool> IsOperationParameter;
            public static Func<NJsonSchema.JsonSchema, bool> IsSchemaMatch;
            public static JsonGetValueDelegate ColumnValueGetter;
            public static JsonGetValueDelegate ColumnValueFallbackGetter;
            public static Func<NJsonSchema.JsonSchema, bool> IsSchemaPresent;
            public static Func<KeyValuePair<string, OpenApiResponse>, bool> IsSuccessResponse;
            public static Func<KeyValuePair<string, OpenApiResponse>, IEnumerable<string>> SuccessResponseContentTypes;
            public static Func<KeyValuePair<string, OpenApiResponse>, bool> IsDefaultResponse;
            public static Func<KeyValuePair<string, OpenApiResponse>, IEnumerable<string>> DefaultResponseContentTypes;

            /// <summary>
            /// Exact, case-sensitive match, so "text/plain; charset=utf-8" or "Text/Plain" does not
            /// count.
            /// </summary>
            internal bool IsPlainText(string contentType)
            {
                return contentType == "text/plain";
            }

            /// <summary>
            /// Returns the constant "X" whatever it is given, so each row gets the same non-null
            /// value.
            /// </summary>
            internal object GetPlaceholderValue(GlobalState ownerIn, ExecutionOptions executionOptionsIn, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, JsonValueRef valueRef, string columnName, AdditionalResultInformation additionalResultInformation, NamedArray namedArray, JsonDatabaseColumnDefinitionCollection columns, JsonDatabaseColumnDefinition field)
            {
                return "X";
            }

            /// <summary>
            /// Reads the "partition_code" entry from the extra result information. The row and the
            /// column arguments play no part.
            /// </summary>
            internal object GetPartitionCode(GlobalState ownerIn, ExecutionOptions executionOptionsIn, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, JsonValueRef valueRef, string columnName, AdditionalResultInformation additionalResultInformation, NamedArray namedArray, JsonDatabaseColumnDefinitionCollection columns, JsonDatabaseColumnDefinition field)
            {
                return SwaggerSchemaImporter.GetAdditionalResultValue(additionalResultInformation, "partition_code");
            }

            internal object GetPartitionName(GlobalState ownerIn, ExecutionOptions executionOptionsIn, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, JsonValueRef valueRef, string columnName, AdditionalResultInformation additionalResultInformation, NamedArray namedArray, JsonDatabaseColumnDefinitionCollection columns, JsonDatabaseColumnDefinition field)
            {
                return SwaggerSchemaImporter.GetAdditionalResultValue(additionalResultInformation, "partition_name");
            }

            /// <summary>
            /// Whether a parameter counts as required comes only from its IsPresenceRequired flag.
            /// </summary>
            internal bool IsParameterRequired(TableFunctionParameter parameter)
            {
                return parameter.IsPresenceRequired;
            }

            internal bool IsPlainTextResponse(string contentType)
            {
                return contentType == "text/plain";
            }

            internal object GetPlaceholderValueAlternate(GlobalState ownerIn, ExecutionOptions executionOptionsIn, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, JsonValueRef valueRef, string columnName, AdditionalResultInformation additionalResultInformation, NamedArray namedArray, JsonDatabaseColumnDefinitionCollection columns, JsonDatabaseColumnDefinition field)
            {
                return "X";
            }

            /// <summary>
            /// A scalar reference returns its own text whatever field is asked for. Otherwise the
            /// field is looked up by name on the reference. A null reference or a missing field
            /// gives null, never an empty string.
            /// </summary>
            internal object GetJsonFieldValue(GlobalState _owner, ExecutionOptions _executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, JsonValueRef valueRefIn, string _fieldName, AdditionalResultInformation additionalResultInformation, NamedArray namedArray, JsonDatabaseColumnDefinitionCollection columns, JsonDatabaseColumnDefinition _field)
            {
                if (valueRefIn != null && valueRefIn.IsScalar)
                {
                    return valueRefIn.ToString();
                }
                else
                {
                    if (valueRefIn != null)
                    {
                        var valueRef = valueRefIn[_fieldName];

                        if (valueRef != null)
                        {
                            return valueRef.ToString();
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// basePath must be set before IsUnderBasePath is called. A path with a null or empty
        /// ObjectBasePath never matches. The test is a plain prefix check, so a base of "/api"
        /// matches both "/api/x" and "/apiv2".
        /// </summary>
        private sealed class SwaggerBasePathHolder
        {
            public string basePath;

            internal bool IsUnderBasePath(SwaggerObjectDefinitionPath path)
            {
                return !string.IsNullOrEmpty(path.ObjectBasePath) && path.ObjectBasePath.StartsWith(basePath);
            }
        }

        private sealed class SchemaTableState
        {
            public string schemaName;
            /// <summary>
            /// SchemaMatcher is held next to the schema name. MatchesSchemaName compares against
            /// the name field, so it reads that field each time it is called.
            /// </summary>
            public Func<ObjectDefinition, bool> SchemaMatcher;

            internal bool MatchesSchemaName(ObjectDefinition objectDefinition)
            {
                // Uses the same comparer as column names, so the case rules of schema matching
                // follow that comparer.
                return SqlUtility.ColumnNameComparer.Equals(objectDefinition.SchemaName, schemaName);
            }
        }

        /// <summary>
        /// All fields are public and set by the caller before use; the methods read them and never
        /// assign them. The same helper, step and parameter list receive every parameter added
        /// through one instance.
        /// </summary>
        private sealed class ParameterBinder
        {
            public ISwaggerProvider helper;
            public GlobalState owner;
            public ExecutionOptions executionOptions;
            public SqlExecutionStep sqlExecutionStep;
            public TableFunctionParameterList tableFunctionParameters;
            public string entityName;
            public OpenApiOperationDescription operationDescription;

            internal bool IsNotIgnoredParameter(OpenApiParameter parameter)
            {
                // Keeps a parameter unless its exact name is in the helper's ignore set.
                return !helper.SwaggerParametersIgnoreRequired.Contains(parameter.Name);
            }

            /// <summary>
            /// Registers one OpenAPI parameter as a table-function parameter. Nullable types become
            /// optional. Arrays are skipped without a trace. Objects with a schema are expanded
            /// into fields through AddFieldsFromSchema, and objects without one are logged and
            /// skipped. Scalars get a mapped type, a description that lists any enum values, and a
            /// default value converted to that type.
            /// </summary>
            internal void AddParameter(string name, string source, string documentation, NJsonSchema.JsonObjectType type, string format, bool required, object defaultValue, NJsonSchema.JsonSchema schema, string id, NJsonSchema.JsonObjectType parameterType, NJsonSchema.JsonXmlObject xml, NJsonSchema.JsonSchema objectSchema)
            {
                try
                {
                    // A nullable parameter can be left out by the caller, so required is forced to
                    // false even when the schema lists it as required.
                    if ((type & NJsonSchema.JsonObjectType.Null) == NJsonSchema.JsonObjectType.Null)
                    {
                        type -= NJsonSchema.JsonObjectType.Null;
                        required = false;
                    }
                    if (type != NJsonSchema.JsonObjectType.Array)
                    {
                        if (type == NJsonSchema.JsonObjectType.Object)
                        {
                            if (objectSchema != null)
                            {
                                string jsonPathBase = null;
                                string mappedJsonPath = null;
                                // The object is expanded with no base JSON path and a fresh
                                // reserved-word set. fieldsMustExist is false, and the helper's
                                // depth limit applies.
                                var maxJsonPathLevel = helper.GetMaxJsonPathLevelFields(owner, executionOptions, sqlExecutionStep, null);
                                bool fieldsMustExist = false;
                                HashSet<string> reservedWords = new HashSet<string>();

                                SwaggerSchemaImporter.AddFieldsFromSchema(owner, executionOptions, sqlExecutionStep, helper, tableFunctionParameters, entityName, objectSchema, jsonPathBase, mappedJsonPath, maxJsonPathLevel, fieldsMustExist, false, reservedWords);
                            }
                            else
                            {
                                DraritixTrace.WriteLine
                                    (
                                        owner,
                                        executionOptions,
                                        $"Skipping parameter '{name}' on table '{entityName}' with no schema and unsupported data type '{type}' due to missing schema.",
                                        "itgensgr209",
                                        LoggingLevel.Error,
                                        tableName: entityName
                                    );
                            }
                        }
                        else
                        {
                            // The parameter name is passed where the column name goes, so mapping
                            // errors report entity.parameter.
                            var mappedTypeN = MapSwaggerTypeToSqlType(owner, executionOptions, type, format, "itgensgr200", entityName, name);

                            // If the mapped name is null or empty, typeN stays null. The default
                            // value is then passed on unconverted.
                            var typeN = !string.IsNullOrEmpty(mappedTypeN)
                                ? DotnetDataType.GetType(owner, executionOptions, mappedTypeN, true)
                                : null;

                            // Only an enumeration that is an ICollection<object> is used. Anything
                            // else leaves enumValues null, and the documentation is used as it
                            // stands.
                            var enumValues = schema != null ? schema.Enumeration as ICollection<object> : null;

                            string description;

                            // The enum values are appended to the description. With documentation
                            // "Sort order" and values asc and desc, the text is "Sort order ("
                            // plus the translated label and separator, then " asc, desc)". Without
                            // documentation it is the label, separator and " asc, desc.".
                            if (enumValues != null && enumValues.Any())
                            {
                                var dsb = new StringBuilder(256);
                                var extra = !string.IsNullOrEmpty(documentation);

                                if (extra)
                                {
                                    dsb.Append(documentation);
                                    dsb.Append(" (");
                                }

                                dsb.Append(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_values"));
                                dsb.Append(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_colon_as_separator"));
                                dsb.Append(" ");

                                var first = true;

                                foreach (var ev in enumValues)
                                {
                                    if (first)
                                    {
                                        first = false;
                                    }
                                    else
                                    {
                                        dsb.Append(", ");
                                    }

                                    // A value that converts to null or empty text is shown as
                                    // "(null)", so the list keeps one entry for each value.
                                    var dsv = DataBasicUtility.ConvertToString(owner, executionOptions, ev);

                                    if (!string.IsNullOrEmpty(dsv))
                                    {
                                        dsb.Append(dsv);
                                    }
                                    else
                                    {
                                        dsb.Append("(null)");
                                    }
                                }

                                if (extra)
                                {
                                    dsb.Append(")");
                                }
                                else
                                {
                                    dsb.Append(".");
                                }

                                description = dsb.ToString();
                            }
                            else
                            {
                                description = documentation;
                            }

                            // A default given as a JSON token, such as an object or array literal,
                            // is dropped rather than converted.
                            if (defaultValue is JToken)
                            {
                                defaultValue = null;
                            }

                            helper.AddSwaggerTableFunctionParameter
                            (
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                operationDescription,
                                tableFunctionParameters,
                                name,
                                mappedTypeN,
                                required,
                                typeN != null ? DataUtility.ConvertTo(owner, executionOptions, typeN, defaultValue, null, false) : defaultValue,
                                description,
                                source
                            );
                        }
                    }
                }
                catch (Exception e)
                {
                    // Adds the parameter's identity to the exception before rethrowing. The stack
                    // trace is kept, as in MapSwaggerType.
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-schema-parameter-name", name);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-schema-parameter-type", parameterType);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-schema-parameter-id", id);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-schema-parameter-xml", xml);

                    throw;
                }
            }
        }

        private sealed class RequestedPropertyFilter
        {
            public string requestedPropertyName;

            /// <summary>
            /// Exact, case-sensitive match of the property name against the requested name.
            /// </summary>
            internal bool MatchesPropertyName(JsonSchemaProperty property)
            {
                return property.Name == requestedPropertyName;
            }
        }
    }
}
