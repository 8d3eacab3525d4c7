/*
 * Converts column values into JSON tokens according to a JSON schema property, posts a JSON body
 * for a write, and finds an equality filter value in a query. ConvertValueToJsonToken picks a
 * token kind from the schema type flags and the runtime value. PostWriteRequest serializes a
 * JObject body to compact UTF-8 JSON and sends it through the HTTP worker using the operation's
 * method. It then parses the reply and raises a ValidationException when the reply reports errors.
 * FindEqualityFilterValue reads a value only from filter sets joined purely by AND.
 */
using System;
using System.Buffers;
using System.Buffers.Text;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Web;
using System.Xml;

using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Swagger;
using Draritix.Data.Providers.Swagger.Http;
using Microsoft.OData.Edm;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using NJsonSchema;

using NSwag;


namespace Draritix.Data.Providers.Simplicate
{
    /// <summary>
    /// Simplicate provider.
    /// </summary>
    public partial class SimplicateProvider : SwaggerHttpProvider, IFileManagementProvider
    {
        #region [INSERT, UPDATE, DELETE]

        /// <summary>
        /// Checks run in a fixed order: null, JSON text, DateTime, then the schema flags Boolean,
        /// Integer and Number, with a string as the fallback, so a schema with several flags gets
        /// the first one that matches.
        /// </summary>
        private static JToken ConvertValueToJsonToken(
            GlobalState                   gs
            , ExecutionOptions            eo
            , JsonSchemaProperty          schema
            , DatabaseColumn              field
            , object                      value)
        {
            if(value == null)
            {
                return JValue.CreateNull();
            }

            // The resolved (referenced) schema's type takes precedence over the property's own
            // type.
            JsonObjectType objectType = schema.ActualSchema?.Type ?? schema.Type;

            if(value is string stringValue)
            {
                string trimmedString = stringValue.TrimStart();

                // Text is parsed as JSON only when the schema allows an array or object and the
                // text, ignoring leading whitespace, opens with the matching bracket; malformed
                // text then makes JToken.Parse throw.
                if((objectType.HasFlag(JsonObjectType.Array)
                        && trimmedString.StartsWith('['))
                    || (objectType.HasFlag(JsonObjectType.Object)
                        && trimmedString.StartsWith('{')))
                {
                    return JToken.Parse(stringValue);
                }
            }

            if (value is DateTime dateTime)
            {
                // A value counts as date-only when either schema says format "date" or when a
                // field is given whose checked type is not "datetime"; with no field, only the
                // schema decides.
                bool isDateOnly = schema.Format == "date"
                             || schema.ActualSchema?.Format == "date"
                             || (field != null && field.DotnetDataTypeChecked != "datetime");

                // The time part is dropped only at exactly midnight, so a date-only value carrying
                // a time still gets the full "yyyy-MM-dd HH:mm:ss" form.
                if (dateTime.TimeOfDay == TimeSpan.Zero && isDateOnly)
                {
                    return new JValue(dateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                }

                return new JValue(dateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            }

            if(objectType.HasFlag(JsonObjectType.Boolean))
            {
                // Non-bool values go through their string form before the boolean conversion.
                return new JValue(value is bool booleanValue ? booleanValue : DataBasicUtility.ConvertToBoolean(gs, eo, DataBasicUtility.ConvertToString(gs, eo, value)));
            }

            if(objectType.HasFlag(JsonObjectType.Integer))
            {
                // Convert.ToInt64 rounds floating values to the nearest integer with ties to even,
                // so 2.5 becomes 2 and 3.5 becomes 4; non-numeric strings throw.
                return new JValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }

            if(objectType.HasFlag(JsonObjectType.Number))
            {
                return new JValue(Convert.ToDecimal(value, CultureInfo.InvariantCulture));
            }

            return new JValue(DataBasicUtility.ConvertToString(gs, eo, value));
        }

        private JToken PostWriteRequest(
            GlobalState           gs
            , ExecutionOptions    eo
            , SqlExecutionStep    sqlExecutionStep
            , SwaggerObjectDefinition     sod
            , OpenApiOperationDescription operationDescription
            , string              path
            , JObject             body
            , bool                isNullReturnAllowed
            , QueryObject         queryObject
            , ParameterList       parameters)
        {
            // Caching is based on the all-disabled predefined settings and is merged for temporary
            // use, so write responses are not served from a cache.
            CacheSettings cs =
                PredefinedCacheSettings
                    .AllUserDisabledSettings.ClonePredefinedAndMerge(
                        gs
                        , eo
                        , CacheType.Temporary
                        , IsPublicDataSource);

            // The body is sent as compact JSON bytes without a byte-order mark, to match the UTF-8
            // content type passed below.
            byte[] contentPayload = EncodingUtility.Utf8NoBom.GetBytes(body.ToString(Newtonsoft.Json.Formatting.None));

            string response =
                Http.HttpWorker.Post(
                    gs
                    , eo
                    , sqlExecutionStep
                    , this

                    , "WRITE"
                    , path
                    , null // Querystring

                    , contentPayload

                    , null  // Post fields
                    , cs
                    , sod
                    , queryObject
                    , isNullReturnAllowed
                    , parameters
                    , out _
                    , out _

                    , "application/json"
                    , "application/json; charset=utf-8"
                    , true
                    , false
                    , null // NameValueCollection headers

                    , operationDescription.Method.ToUpperInvariant()
                    , sod.GetFullQualifiedName(gs, eo, sqlExecutionStep) + "/" + operationDescription.Method
                    , true);

            // An empty or whitespace reply counts as success with no result.
            if(string.IsNullOrWhiteSpace(response))
            {
                return null;
            }

            JToken result;
            {
                try
                {
                    result = JToken.Parse(response);
                }
                catch (Newtonsoft.Json.JsonException)
                {
                    // A non-JSON reply also yields null rather than failing the write.
                    return null;
                }
            }

            // Only a top-level object whose "errors" array is non-empty is treated as a failure;
            // the path and the error list, passed through CutOutWithEllipsis with a limit of 512,
            // go into the translated message.
            if (result is JObject resultObject && resultObject["errors"] is JArray errorList && errorList.Count > 0)
            {
                throw new ValidationException(
                    gs
                    , eo
                    , "itgenspe049"
                    , StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(gs, eo, "fenladex_sql_spe049_user_message_par2")
                        , path
                        , errorList.ToString(Newtonsoft.Json.Formatting.None).CutOutWithEllipsis(512)));
            }

            return result;
        }

        private static string FindEqualityFilterValue(
            GlobalState gs
            , ExecutionOptions eo
            , QueryObject queryObject
            , string columnName)
        {
            // Any OR or other non-AND combination makes a single equality ambiguous, so null is
            // returned.
            if (queryObject == null || !queryObject.HasAnyFilter || !queryObject.AreAllFiltersAnd)
            {
                return null;
            }

            foreach (var filter in queryObject.GetAllFilters())
            {
                // The column name is matched case-insensitively, and the first Equals filter found
                // wins, so later duplicates are ignored.
                if (filter.CompareOperator == CompareOperator.Equals 
                    && string.Equals(filter.Field?.Name, columnName, StringComparison.OrdinalIgnoreCase))
                {
                    return DataBasicUtility.ConvertToString(gs, eo, filter.Value);
                }
            }

            // Null also covers the case where no Equals filter names this column.
            return null;
        }

        #endregion [INSERT, UPDATE, DELETE]
    }
}
