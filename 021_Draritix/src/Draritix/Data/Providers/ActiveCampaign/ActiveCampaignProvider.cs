/*
 * Builds the single request URL for an ActiveCampaign query and pushes as many filters as it can
 * to the server, leaving the rest for local filtering. GetServerSideFilters first fills missing
 * table-function parameters from equality filters, then appends a page-size limit and the
 * parameter query string. It then walks each AND-ed filter and turns supported operator and type
 * pairs into query arguments named by the field's source information. Two flags are shared by
 * every AppendSeparator call so that the URL gets one '?' and an '&' between later arguments.
 * Finally, {name} placeholders are replaced by escaped parameter values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.ActiveCampaign;

/// <summary>
/// Provider for data in the ActiveCampaign platform contains:
/// <ul>
///     <li>users
///     </li>
/// </ul>
/// </summary>
public partial class ActiveCampaignProvider : JsonProviderFromHttpBase
{
    /// <inheritdoc/>
    protected override void GetServerSideFilters(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string dataObject,
        string requestedObject,
        ODataObjectDefinition objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject queryObject,
        ParameterList parameters,
        string baseServiceUrl,
        out Dictionary<string, List<SimpleFilter>> clientSideFilters, out string[] serviceUrls)
    {
        StringBuilder fullServiceUrlStringBuilder = new StringBuilder(baseServiceUrl);

        bool containsQuestionMark = baseServiceUrl.Contains("?");
        bool nextIsAmpersand = containsQuestionMark && !baseServiceUrl.EndsWith("?");

        // Parameters for some functions mix with the query object in this global where.
        if (objectDefinition.TableFunctionParameters?.Count > 0 && queryObject != null && queryObject.AreAllFiltersAnd)
        {
            // A list is created only when table-function parameters may be taken from filters, so
            // the values found below have somewhere to go.
            parameters ??= new ParameterList();

            // Maps each field name to the value of its equality filter. A field with more than one
            // equality filter is dropped because its value is ambiguous: "id = 3 and id = 4" gives
            // no entry for id.
            Dictionary<string, object?> parameterValueMap = queryObject.GetAllFilters()
                .Where(aw => aw.CompareOperator == CompareOperator.Equals)
                .Where(aw => aw.Field != null)
                .GroupBy(
                    aw => aw.Field?.Name)
                .Where(aw => aw.Count() == 1)
                .ToDictionarySafe(
                    owner, executionOptions, aw => aw.Key!, aw => aw.FirstOrDefault()?.Value);

            foreach (TableFunctionParameter tableFunctionParameter in objectDefinition.TableFunctionParameters)
            {
                // The name is assumed to be set; it is used both as the filter field name to look
                // up and as the parameter name to add.
                string name = tableFunctionParameter.Name!;

                // A parameter passed in explicitly wins over a filter value, and a null filter
                // value never becomes a parameter.
                if (
                    !parameters.ContainsKey(owner, executionOptions, name)
                    && parameterValueMap.TryGetValue(name, out var parameterValue)
                    && parameterValue != null)
                {
                    // The filter value is converted to the parameter's declared .NET type before
                    // it is added, so the later query string and placeholder steps see a typed
                    // value.
                    Type dotnetDataType = DotnetDataType.GetType(
                        owner, executionOptions,
                        tableFunctionParameter.DotnetDataType, false);

                    object? value = DataUtility.ConvertTo(
                        owner, executionOptions,
                        dotnetDataType,
                        parameterValue);

                    parameters.Add(
                        owner, executionOptions,
                        name,
                        tableFunctionParameter.DotnetDataType,
                        value);
                }
            }
        }

        // The limit argument is always present, whatever the filters. It is placed before any
        // filter arguments.
        int calculatedPageSize = GetCalculatedPageSize(owner, executionOptions);

        // https://developers.activecampaign.com/reference/retrieve-a-list-of-all-users
        fullServiceUrlStringBuilder.AppendSeparator(ref containsQuestionMark, ref nextIsAmpersand);
        fullServiceUrlStringBuilder.Append("limit=");
        fullServiceUrlStringBuilder.Append(calculatedPageSize);

        // Parameters are rendered after the limit; an empty or null result adds no separator.
        string? parametersAsQueryString = GetParametersAsQueryString(owner, executionOptions, objectDefinition, parameters);

        if (!string.IsNullOrEmpty(parametersAsQueryString))
        {
            fullServiceUrlStringBuilder.AppendSeparator(ref containsQuestionMark, ref nextIsAmpersand);
            fullServiceUrlStringBuilder.Append(parametersAsQueryString);
        }

        if (queryObject != null && queryObject.HasAnyFilter)
        {
            // The dictionary is created whenever there is any filter and sized to the filter
            // count. Entries are only added through RegisterClientSideFilter below.
            clientSideFilters = new Dictionary<string, List<SimpleFilter>>(
                    queryObject.FilterCount);

            // Filters are pushed to the server only when all of them are joined by AND, since each
            // query argument narrows the result on its own.
            if (queryObject.AreAllFiltersAnd)
            {
                foreach (SimpleFilter filter in queryObject.GetAllFilters())
                {
                    // Stays true unless some branch appends an argument; a true value sends the
                    // filter to local filtering or to the unknown-column error.
                    bool notHandled = true;

                    if (filter.Field != null)
                    {
                        switch (filter.CompareOperator)
                        {
                            case CompareOperator.Equals:
                                // The prefix from SourceAdditionalInfo1 is appended verbatim right
                                // before the encoded value, so it has to carry any '=' itself.
                                string? urlParameter = filter.Field.SourceAdditionalInfo1;

                                if (!string.IsNullOrEmpty(urlParameter))
                                {
                                    // Only integer and string fields are sent for equality; any
                                    // other type, such as datetime, falls through and is filtered
                                    // locally.
                                    switch (filter.Field.DotnetDataType)
                                    {
                                        case "int16":
                                        case "int32":
                                        case "int64":
                                        case "string":
                                            fullServiceUrlStringBuilder.AppendSeparator(ref containsQuestionMark, ref nextIsAmpersand);
                                            fullServiceUrlStringBuilder.Append(urlParameter);
                                            fullServiceUrlStringBuilder.Append(UrlEncodeFilterValue(filter.Value));
                                            notHandled = false;

                                            break;
                                    }
                                }

                                break;
                            case CompareOperator.In:
                                // Lists use a separate prefix in SourceAdditionalInfo2. The prefix
                                // is repeated once per element, for example three ids give three
                                // arguments. An empty list adds nothing and is left for local
                                // filtering.
                                string? urlParameterArray = filter.Field.SourceAdditionalInfo2;

                                if (!string.IsNullOrEmpty(urlParameterArray))
                                {
                                    switch (filter.Field.DotnetDataType)
                                    {
                                        case "int16":
                                        case "int32":
                                        case "int64":
                                            // A value that is not a sequence leaves notHandled
                                            // true. Each element gets its own separator and
                                            // prefix, so ids 1, 2 and 3 become three arguments.
                                            if (filter.Value is IEnumerable values)
                                            {
                                                foreach (var value in values.Cast<object?>())
                                                {
                                                    fullServiceUrlStringBuilder.AppendSeparator(ref containsQuestionMark, ref nextIsAmpersand);
                                                    fullServiceUrlStringBuilder.Append(urlParameterArray);
                                                    fullServiceUrlStringBuilder.Append(UrlEncodeFilterValue(value));
                                                    notHandled = false;
                                                }
                                            }

                                            break;
                                    }
                                }

                                break;
                            // The guard makes a Like filter on a field without
                            // SourceAdditionalInfo1 skip this case entirely and stay local.
                            case CompareOperator.Like when
                                filter.Field.SourceAdditionalInfo1 is { Length: > 0 }:
                                string? queryString = filter.Field.SourceAdditionalInfo1;

                                switch (filter.Field.DotnetDataType)
                                {
                                    case "string":
                                        // Only a pattern without wildcards matches like an exact
                                        // value; any other pattern is filtered locally.
                                        string? likePattern = DataBasicUtility.ConvertToString(owner, executionOptions, filter.Value);

                                        // A null pattern counts as empty and is sent. For example,
                                        // "smith" is sent to the server, while "smi%" or "sm_th"
                                        // stays local.
                                        if ((likePattern ?? string.Empty).IndexOfAny(new[] { '%', '_' }) < 0)
                                        {
                                            fullServiceUrlStringBuilder.AppendSeparator(ref containsQuestionMark, ref nextIsAmpersand);
                                            fullServiceUrlStringBuilder.Append(queryString);
                                            fullServiceUrlStringBuilder.Append(UrlEncodeFilterValue(filter.Value));
                                            notHandled = false;
                                        }

                                        break;
                                }

                                break;
                            case CompareOperator.Contains:
                                // The variable declared in the Like case is reused here; Contains
                                // reads the same SourceAdditionalInfo1 prefix.
                                queryString = filter.Field.SourceAdditionalInfo1;

                                if (!string.IsNullOrEmpty(queryString))
                                {
                                    switch (filter.Field.DotnetDataType)
                                    {
                                        case "string":
                                            string? inputAsString = DataBasicUtility.ConvertToString(owner, executionOptions, filter.Value);

                                            // An empty or null search text is not sent, so the
                                            // filter is applied locally instead.
                                            if (!string.IsNullOrEmpty(inputAsString))
                                            {
                                                fullServiceUrlStringBuilder.AppendSeparator(ref containsQuestionMark, ref nextIsAmpersand);
                                                fullServiceUrlStringBuilder.Append(queryString);
                                                fullServiceUrlStringBuilder.Append(WebUtility.UrlEncode(inputAsString));
                                                notHandled = false;
                                            }

                                            break;
                                    }
                                }

                                break;
                            // LessThan takes the first comma-separated name from
                            // SourceAdditionalInfo3 and MoreThan the second. With "a,b", LessThan
                            // appends "a" and MoreThan appends "b".
                            case CompareOperator.LessThan:
                                (string? field, _) = EvaluateFieldSoftFilter(filter.Field.SourceAdditionalInfo3);

                                if (!string.IsNullOrEmpty(field))
                                {
                                    switch (filter.Field.DotnetDataType)
                                    {
                                        case "int16":
                                        case "int32":
                                        case "int64":
                                            fullServiceUrlStringBuilder.AppendSeparator(ref containsQuestionMark, ref nextIsAmpersand);
                                            fullServiceUrlStringBuilder.Append(field);
                                            fullServiceUrlStringBuilder.Append(UrlEncodeFilterValue(filter.Value));
                                            notHandled = false;

                                            break;
                                        // A date is written as RFC 3339 UTC text and URL-encoded.
                                        // A value that does not convert to a date leaves the
                                        // filter local.
                                        case "datetime":
                                            DateTime? date = DataUtility.ConvertToDateTime(owner, executionOptions, filter.Value);

                                            if (date.HasValue)
                                            {
                                                fullServiceUrlStringBuilder.AppendSeparator(ref containsQuestionMark, ref nextIsAmpersand);
                                                fullServiceUrlStringBuilder.Append(field);
                                                fullServiceUrlStringBuilder.Append(
                                                    WebUtility.UrlEncode(
                                                        DataUtility.ToRfc3339UtcDateTimeString(owner, executionOptions, date)));
                                                notHandled = false;
                                            }

                                            break;
                                    }
                                }

                                break;
                            case CompareOperator.MoreThan:
                                // With only one name in SourceAdditionalInfo3, such as "a", this
                                // is null and MoreThan filters stay local.
                                field = EvaluateFieldSoftFilter(filter.Field.SourceAdditionalInfo3).Item2;

                                if (!string.IsNullOrEmpty(field))
                                {
                                    switch (filter.Field.DotnetDataType)
                                    {
                                        case "int16":
                                        case "int32":
                                        case "int64":
                                            fullServiceUrlStringBuilder.AppendSeparator(ref containsQuestionMark, ref nextIsAmpersand);
                                            fullServiceUrlStringBuilder.Append(field);
                                            fullServiceUrlStringBuilder.Append(UrlEncodeFilterValue(filter.Value));
                                            notHandled = false;

                                            break;
                                        case "datetime":
                                            var convertToDateTime = DataUtility.ConvertToDateTime(owner, executionOptions, filter.Value);

                                            if (convertToDateTime.HasValue)
                                            {
                                                fullServiceUrlStringBuilder.AppendSeparator(ref containsQuestionMark, ref nextIsAmpersand);
                                                fullServiceUrlStringBuilder.Append(field);
                                                fullServiceUrlStringBuilder.Append(
                                                    WebUtility.UrlEncode(
                                                        DataUtility.ToRfc3339UtcDateTimeString(owner, executionOptions, convertToDateTime)));
                                                notHandled = false;
                                            }

                                            break;
                                    }
                                }
                                
                                break;
                        }
                    }

                    // A filter nobody could push is checked against the known columns
                    // case-insensitively before it is kept for local filtering.
                    if (notHandled && filter.Field != null)
                    {
                        if (fields.Fields.FirstOrDefault(
                                aw => string.Equals(aw.Name, filter.Field.Name, StringComparison.OrdinalIgnoreCase)) == null)
                        {
                            // GetHintsForColumn supplies the optional tip that is added to the
                            // unknown-column message.
                            string additionalPart =
                                GetHintsForColumn(
                                    owner, executionOptions, fields, filter.Field.Name);

                            // The message formats the unknown-column translation with the column
                            // name, the data object and the tip. The tip is prefixed by a space
                            // only when a hint exists.
                            throw new ValidationException(
                            owner, executionOptions, "itgenacn046",
                            StringifyFormat.FormatSafe(
                                ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(
                                                                owner, executionOptions, "fenladex_unknown_column_with_tip_par3"),
                                    filter.Field.Name,
                                    dataObject,
                                    string.IsNullOrEmpty(additionalPart) ? string.Empty : " " + StringifyFormat.FormatSafe(
                                        ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1"),
                                                        additionalPart)));
                        }

                        // The message is built in a lambda, so its text is only produced when the
                        // trace is actually written.
                        owner.WriteTrace(
                            executionOptions, () => $"Skipping field '{filter.Field?.Name}' from object '{dataObject}' for server-side filtering, since it is not a server side filterable field.",
                            "itgenacn054", LoggingLevel.Debug);

                        // Registered filters are returned to the caller through clientSideFilters
                        // for evaluation on the fetched rows.
                        RegisterClientSideFilter(
                            owner, executionOptions, clientSideFilters, filter);
                    }
                }
            }
        }
        else
        {
            // With no query object or no filters, callers receive null rather than an empty
            // dictionary.
            clientSideFilters = null!;
        }

        // Replacement of parameters in the URL.
        string serviceUrl = fullServiceUrlStringBuilder.ToString();

        // Placeholders are replaced only after every argument has been appended, so any {name}
        // text in the built URL is substituted.
        if (parameters != null)
        {
            foreach (Parameter parameter in parameters)
            {
                string placeholder = "{" + parameter.Name + "}";

                if (serviceUrl.Contains(placeholder))
                {
                    // A Guid is formatted as 32 hex digits without hyphens; any other value uses
                    // its ToString.
                    string? replacement = parameter.Value is Guid guidValue
                        ? guidValue.ToString("N")
                        : parameter.Value?.ToString();

                    if (replacement != null)
                    {
                        // Escaping keeps values containing '/', '&' or spaces from altering the
                        // URL structure.
                        replacement = Uri.EscapeDataString(replacement);
                    }

                    // A null replacement makes string.Replace remove the placeholder.
                    serviceUrl = serviceUrl.Replace(placeholder, replacement);
                }
            }
        }

        // This provider always produces exactly one URL.
        serviceUrls =
        [
            serviceUrl
        ];
    }

    private static string UrlEncodeFilterValue(object? value)
    {
        // Convert.ToString turns null into an empty string and formats numbers with the current
        // culture. The ?? guards the encoder's nullable result.
        return WebUtility.UrlEncode(Convert.ToString(value)) ?? string.Empty;
    }

    /// <summary>
    /// The query parameters of the lower and upper bound of a range filter on a field, as its source information names
    /// them ("lower,upper"); none without it.
    /// </summary>
    private static (string?, string?) EvaluateFieldSoftFilter(string? rangeParameterNames)
    {
        // Without source information, both range operators fall back to local filtering.
        if (string.IsNullOrEmpty(rangeParameterNames))
        {
            return (null, null);
        }

        // Parts after the second are ignored and nothing is trimmed, so "a, b" yields " b" as the
        // upper name.
        var parts = rangeParameterNames.Split(',');

        return (parts[0], parts.Length > 1 ? parts[1] : null);
    }

    /// <summary>
    /// The translation of the key, formatted with the arguments.
    /// </summary>
    private static string Translate(GlobalState owner, ExecutionOptions executionOptions, string key, params object[] arguments)
        => StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, key), arguments);

    /// <summary>
    /// The rows of the token under the base path.
    /// </summary>
    private IEnumerable<NamedArray> GetNamedArrays(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string basePath, List<JsonWalkInfo> allFieldTypes, JsonValueRef token, ObjectDefinition objectDefinition, string url, string fullQualifiedNameOverrule, NamedArrayPool namedArrayPool)
        => ExtractRowFromJsonData(owner, executionOptions, sqlExecutionStep, objectDefinition, null, null, basePath, allFieldTypes, token, null, url, fullQualifiedNameOverrule, null, namedArrayPool).Select(row => row.Item1);

    /// <summary>
    /// A sample statement for each other table of the provider.
    /// </summary>
    private IEnumerable<string> GetSampleStatements(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long? productBasedLimit)
        => GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).Values
            .Where(table => table.TableName != ContactsTable)
            .Select(table => ConstructSampleSqlStatement(owner, executionOptions, sqlExecutionStep, MainCatalog, table.SchemaName, table.TableName, null, productBasedLimit, null, null));
}

/// <summary>
/// The separator before the next argument of a URL under construction.
/// </summary>
internal static class ActiveCampaignUrlBuilderExtensions
{
    /// <summary>
    /// Appends '?' before the first argument and '&amp;' before each next one.
    /// </summary>
    internal static void AppendSeparator(this StringBuilder builder, ref bool containsQuestionMark, ref bool nextIsAmpersand)
    {
        if (!containsQuestionMark)
        {
            builder.Append('?');
            containsQuestionMark = true;
        }
        else if (nextIsAmpersand)
        {
            // This branch is skipped only when the base URL already ended with '?', so the first
            // argument follows it directly.
            builder.Append('&');
        }

        // After any call, every later argument is separated by '&'.
        nextIsAmpersand = true;
    }
}
