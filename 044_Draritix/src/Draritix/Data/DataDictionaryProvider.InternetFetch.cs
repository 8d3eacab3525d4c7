using System;
using System.Collections.Generic;
using System.Net;
using System.Text.Json;
using Draritix.Basics;
using Draritix.Sql.V1;


namespace Draritix.Data;

/// <summary>
/// Data provider supporting the data dictionary.
/// </summary>
public partial class DataDictionaryProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Turns the cookies of every fetch result into rows of 14 columns, one row per cookie. A
    /// result whose ResponseCookies is null adds no rows, and a result with three cookies yields
    /// three rows that share its Uid and Url. Rows are built lazily, so GetInternetFetchResults is
    /// only enumerated as the caller iterates.
    /// </summary>
    private IEnumerable<ISparseArray> GetInternetFetchCookieRows(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
    {
        foreach (Draritix.Sql.V1.InternetFetchResult internetFetchResult in GetInternetFetchResults())
        {
            if (internetFetchResult.ResponseCookies != null)
            {
                foreach (Cookie cookie in internetFetchResult.ResponseCookies)
                {
                    // The count 14 must match the number of values in the list, so adding a cookie
                    // column means changing both. System.Net.Cookie reports DateTime.MinValue when
                    // no expiry is set, so such a cookie stores null rather than that placeholder.
                    // A set expiry is converted to UTC and marked with DateTimeKind.Utc.
                    ISparseArray sparseArray = SparseArray.CreateWithPooling(
                        owner,
                        executionOptions,
                        14,
                        sparseArrayPool,
                        [
                            internetFetchResult.Uid,
                            internetFetchResult.Url,
                            cookie.Name,
                            cookie.Value,
                            cookie.Path,
                            cookie.Domain,
                            cookie.Comment,
                            cookie.HttpOnly,
                            cookie.Discard,
                            cookie.Secure,
                            cookie.TimeStamp,
                            cookie.Expired,
                            cookie.Expires != DateTime.MinValue ? DateTime.SpecifyKind(cookie.Expires.ToUniversalTime(), DateTimeKind.Utc) : null,
                            cookie.Version
                        ]
                    );
                    yield return sparseArray;
                }
            }
        }
    }

    /// <summary>
    /// Yields exactly one row of 63 positional columns per fetch result, with no filtering, so
    /// failed fetches appear alongside successful ones. The position of each value is its column,
    /// so reordering the list shifts every column after it.
    /// </summary>
    private IEnumerable<ISparseArray> GetInternetFetchResultRows(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
    {
        foreach (Draritix.Sql.V1.InternetFetchResult internetFetchResult in GetInternetFetchResults())
        {
            // The cast to int? stores the status code as a plain number rather than the enum
            // value. The timeout values are widened to long so those columns hold 64-bit integers.
            yield return SparseArray.CreateWithPooling(
                owner,
                executionOptions,
                63,
                sparseArrayPool,
                [
                    internetFetchResult.Uid,
                    internetFetchResult.Url,
                    internetFetchResult.ReturnedUrl,
                    internetFetchResult.MimeType,
                    (int?)internetFetchResult.HttpStatusCode,
                    internetFetchResult.StartUtc,
                    internetFetchResult.DurationMs,
                    internetFetchResult.BytesRetrievedBody,
                    internetFetchResult.CurrentDepth,
                    internetFetchResult.IsSuccessful,
                    internetFetchResult.LastModifiedUtc,
                    internetFetchResult.HeaderETag,
                    internetFetchResult.HeaderContentDisposition,
                    internetFetchResult.HeaderCacheControl,
                    internetFetchResult.HeaderExpiresAsDateUtc,
                    internetFetchResult.ExceptionMessageCode,
                    internetFetchResult.ExceptionMessageText,
                    internetFetchResult.ParentUrl,
                    internetFetchResult.RequestIncludeDraritixSourceHeaders,
                    (long)internetFetchResult.RequestTimeoutInitialMs,
                    (long)internetFetchResult.RequestTimeoutMaxOnRetryMs,
                    internetFetchResult.MaxAutomaticRedirections,
                    internetFetchResult.RequestMethod,
                    internetFetchResult.UserAgent,
                    internetFetchResult.RequestPayloadBlobLength,
                    internetFetchResult.RequestContentType,
                    internetFetchResult.RequestHeaders,
                    internetFetchResult.RequestCookies,
                    internetFetchResult.Source,
                    internetFetchResult.ManagedThreadId,
                    internetFetchResult.TaskId,
                    internetFetchResult.RequestId,
                    internetFetchResult.HeaderContentLength,
                    internetFetchResult.HeaderContentLanguage,
                    internetFetchResult.HeaderAgeSec,
                    internetFetchResult.HeaderContentMd5,
                    internetFetchResult.HeaderContentSecurityPolicy,
                    internetFetchResult.HeaderDateUtc,
                    internetFetchResult.HeaderConnection,
                    internetFetchResult.HeaderKeepAlive,
                    internetFetchResult.HeaderServer,
                    internetFetchResult.HeaderStrictTransportSecurity,
                    internetFetchResult.HeaderTransferEncoding,
                    internetFetchResult.HeaderVia,
                    internetFetchResult.HeaderXContentTypeOptions,
                    internetFetchResult.HeaderXFrameOptions,
                    internetFetchResult.HeaderXPoweredBy,
                    internetFetchResult.HeaderXAspnetVersion,
                    internetFetchResult.HeaderXRobotsTag,
                    internetFetchResult.HeaderXXssProtection,
                    internetFetchResult.HeaderReferrerPolicy,
                    internetFetchResult.HeaderPermissionsPolicy,
                    internetFetchResult.HeaderXAspNetMvcVersion,
                    internetFetchResult.HeaderXCache,
                    internetFetchResult.HeaderExpectCT,
                    internetFetchResult.HeaderFeaturePolicy,
                    internetFetchResult.CertificateSubject,
                    internetFetchResult.CertificateNotAfter,
                    internetFetchResult.CertificateNotBefore,
                    internetFetchResult.CertificateSignatureAlgorithm,
                    internetFetchResult.CertificateIssuer,
                    internetFetchResult.CertificateSerialNumber,
                    internetFetchResult.IsOnHstsPreloadList
                ]
            );
        }
    }

    /// <summary>
    /// Yields one row per property of each schema under components.schemas, across every embedded
    /// specification; schemas without items.properties add no rows. The first column numbers rows
    /// across all specifications together, so it keeps counting from one specification to the next.
    /// </summary>
    /// <summary>
    /// Text of a property of a JSON object: a string unquoted, any other kind as its JSON text (the number 42
    /// becomes "42"); null when the object lacks the property or it is JSON null.
    /// </summary>
    private static string? GetJsonPropertyText(JsonElement element, string propertyName)
    {
        // The ValueKind check runs first because JsonElement.TryGetProperty throws on a non-object
        // element. With the check, an array or string element simply yields null.
        if (element.ValueKind != JsonValueKind.Object || !element.TryGetProperty(propertyName, out JsonElement property))
        {
            return null;
        }

        // Numbers, booleans, arrays and objects fall through to GetRawText, so true becomes "true"
        // and an array becomes its bracketed JSON text.
        return property.ValueKind switch
        {
            JsonValueKind.String => property.GetString(),
            JsonValueKind.Null => null,
            _ => property.GetRawText()
        };
    }

    /// <summary>
    /// Each data source's JSON text is parsed in turn, and every schema property becomes one
    /// 14-column row. JsonElement.GetProperty throws when components or schemas is missing, which
    /// ends the enumeration with an exception instead of skipping that source.
    /// </summary>
    private static IEnumerable<ISparseArray> GetNdjsonSchemaColumnRows(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
    {
        // The running row number is shared by all data sources. The pre-increment below makes the
        // first row 1.
        int num1 = 0;
        foreach ((Type type2, NdjsonOpenApiOptions ndjsonOpenApiOptions, string text) in GetDataSources())
        {
            // Elements read from the document are only valid while it is alive, which is why every
            // value is copied into strings or boxed values before the yield. The document is
            // disposed once the caller moves past this source's last row, or when it disposes the
            // enumerator early.
            using (JsonDocument document = JsonDocument.Parse(text))
            {
                JsonElement schemas = document.RootElement
                    .GetProperty("components")
                    .GetProperty("schemas");
                foreach (JsonProperty schema in schemas.EnumerateObject())
                {
                    // Only schemas shaped as items.properties are read. A schema that lists its
                    // properties directly at top level is skipped.
                    if (!schema.Value.TryGetProperty("items", out JsonElement items) ||
                        !items.TryGetProperty("properties", out JsonElement schemaProperties))
                    {
                        continue;
                    }

                    // Unlike num1, the ordinal restarts for each schema. For example, schemas with
                    // 3 and 2 properties get row numbers 1 to 5 but ordinals 1, 2, 3, 1, 2.
                    int propertyOrdinal = 0;
                    foreach (JsonProperty schemaProperty in schemaProperties.EnumerateObject())
                    {
                        JsonElement propElem = schemaProperty.Value;
                        string? strExample = null;
                        // Unlike GetJsonPropertyText, a JSON null example keeps its raw text
                        // "null" here rather than becoming null.
                        if (propElem.TryGetProperty("example", out JsonElement example))
                        {
                            strExample = example.ValueKind == JsonValueKind.String
                                ? example.GetString()
                                : example.GetRawText();
                        }

                        string? enumText = null;
                        // The enum column is filled only when "enum" is an array; otherwise it
                        // stays null. Items are joined with commas, so ["a","b",3] becomes
                        // "a,b,3". A null item keeps its raw text "null".
                        if (propElem.TryGetProperty("enum", out JsonElement enumVal) &&
                            enumVal.ValueKind == JsonValueKind.Array)
                        {
                            var parts = new List<string>(capacity: 8);
                            foreach (var enumValItem in enumVal.EnumerateArray())
                            {
                                parts.Add(enumValItem.ValueKind == JsonValueKind.String
                                    ? enumValItem.GetString() ?? String.Empty
                                    : enumValItem.GetRawText());
                            }

                            enumText = string.Join(",", parts);
                        }

                        // The order of these values is the column order. Nullable is true only for
                        // a literal JSON true; a missing property or the string "true" gives
                        // false.
                        object[] columns =
                        [
                            BoxedValues.Of(++num1),
                            type2.FullName,
                            ndjsonOpenApiOptions.TableName,
                            BoxedValues.Of(++propertyOrdinal),
                            schemaProperty.Name,
                            GetJsonPropertyText(propElem, "title"),
                            GetJsonPropertyText(propElem, "type"),
                            GetJsonPropertyText(propElem, "format"),
                            BoxedValues.Of(propElem.TryGetProperty("nullable", out JsonElement nullableProp) &&
                            nullableProp.ValueKind == JsonValueKind.True),
                            GetJsonPropertyText(propElem, "description"),
                            strExample,
                            GetJsonPropertyText(propElem, "x-draritix-clr-type"),
                            GetJsonPropertyText(propElem, "x-draritix-clr-property"),
                            enumText
                        ];

                        // Passing columns.Length keeps the declared width in step with the array
                        // if a column is added.
                        yield return
                            SparseArray.CreateWithPooling(owner, executionOptions, columns.Length, sparseArrayPool,
                                new ReadOnlySpan<object>(columns));
                    }
                }
            }
        }
    }
}
