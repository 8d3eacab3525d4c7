using Microsoft.OData.Edm;
using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Linq;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Provides an interface to select data from an XML webservice.
/// </summary>
public partial class ExactOnlineXmlProvider
    : XmlProviderFromHttpBase
{
    protected override IAsyncEnumerable<ISparseArray> GetRowsDataFromWebService(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ServiceRequest serviceRequest, string topic, XmlObjectDefinition objectDefinition, XmlDatabaseColumnDefinitionCollection allFields, QueryObject queryObject, ParameterList parameters, SharedResultSetObjects sharedObjects)
        => GetRowsDataFromWebServiceCore(owner, executionOptions, sqlExecutionStep, sparseArrayPool, serviceRequest, topic, objectDefinition, allFields, queryObject, parameters, sharedObjects).ToAsyncEnumerableCancellableThrough(owner, executionOptions);

    protected override string GetServerSideFilters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string topic, string requestedTable, XmlObjectDefinition xmlObjectDefinition, QueryObject queryObject, XmlDatabaseColumnDefinitionCollection fields, out ServerSideFilters serverSideFilters)
    {
        // Include server-side filters.
        try
        {
            if (string.IsNullOrEmpty(topic))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenexl076", "Missing topic.");
            }

            if (string.IsNullOrEmpty(requestedTable))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenexl077", "Missing requested table.");
            }

            if (xmlObjectDefinition == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenexl074", "Missing XML object definition.");
            }

            if (fields == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenexl075", "Missing fields.");
            }

            var sb = new StringBuilder(128);

            // Only configured filters with a default value start the list; a definition without
            // server-side filter fields gives an empty list. Query filters then adjust this list.
            serverSideFilters
                = xmlObjectDefinition.ServerSideFilterFields == null
                      ? new ServerSideFilters()
                      : new ServerSideFilters(xmlObjectDefinition.ServerSideFilterFields.Where(x => x.DefaultValue != null));

            if (queryObject != null)
            {
                // Uses the column name comparer, so names that differ only in case count as
                // already handled.
                var handledNames
                    = new HashSet<string>(SqlUtility.ColumnNameComparer);

                foreach (var filter in queryObject.GetAllFilters())
                {
                    if (filter.Field != null)
                    {
                        var filterFieldName = filter.Field.Name;

                        if (string.IsNullOrEmpty(filterFieldName))
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgenexl078", "The field name is missing on the filter '" + filter.ToString() + "'.");
                        }

                        // Both "division" and "division_code" map to the company selector key in
                        // BuildFilterParameter, but only "division" is skipped here. The
                        // comparison ignores case.
                        if (string.Equals(filterFieldName, "division", StringComparison.OrdinalIgnoreCase))
                        {
                            // Division is not added as a server-side filter here.
                            continue;
                        }

                        if (xmlObjectDefinition.TryGetServerSideFilter(owner, executionOptions, filterFieldName, out var serverSideFilter))
                        {
                            // Server-side filter found.
                            if (filter.CompareOperator == CompareOperator.Equals)
                            {
                                // Only suitable as server-side filter.
                                if (serverSideFilter != null)
                                {
                                    // Remove the one with only the configured name.
                                    serverSideFilters.Remove(serverSideFilter);

                                    // Look for a filter with the same name or a deviating name.
                                    var contained
                                        = serverSideFilters
                                            .FirstOrDefault(
                                                x =>
                                                    x.Name == filterFieldName ||
                                                    (x.DeviatingNames != null && x.DeviatingNames.Contains(filterFieldName))
                                            );

                                    if (contained != null)
                                    {
                                        // A query value equal to the default keeps the existing
                                        // entry. A different value drops the entry and records its
                                        // name, so a later equality filter on that name is not
                                        // added.
                                        if (!GenericDataComparer.CaseSensitiveVariant.Equals(contained.DefaultValue, filter.Value))
                                        {
                                            handledNames.Add(contained.Name);
                                            serverSideFilters.Remove(contained);
                                        }
                                    }
                                    // Only added when in handled names not existant.
                                    else if (!handledNames.Contains(serverSideFilter.Name))
                                    {
                                        // The value comes from the query; name, path and deviating
                                        // names come from the configured filter.
                                        serverSideFilters.Add(new ServerSideFilter(owner, executionOptions, serverSideFilter.Name, filter.Value, serverSideFilter.Path, serverSideFilter.DeviatingNames));
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Not found, check for field.
                            fields.FieldsByName.TryGetValue(filterFieldName, out var xmlDatabaseColumnDefinition);

                            if (xmlDatabaseColumnDefinition == null)
                            {
#pragma warning disable S2629
                                var tip = GetHintsForColumn(owner, executionOptions, fields.Fields, filterFieldName, 256);
#pragma warning restore S2629

                                throw new ValidationException
                                    (
                                        owner, executionOptions, "itgenexl015",
                                        StringifyFormat.FormatSafe(
                                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_with_tip_par3"),
                                            filterFieldName, requestedTable,
                                            string.IsNullOrEmpty(tip)
                                                ? string.Empty
                                                : " " + StringifyFormat.FormatSafe(
                                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1"),
                                                    tip)
                                        )
                                    );
                            }
                        }
                    }
                }
            }

            // Server-side filters shouldn't contain doubles as we cannot determine which one must prevail.
            var duplicates
                = serverSideFilters
                    .Select(x => x.Name)
                    .GroupBy(ba => ba)
                    .Where(ba => ba.Count() > 1)
                    .Select(ba => ba.Key)
                    .ToList();

            if (duplicates.Any())
            {
                var list = StringifyFormat.JoinNull(", ", duplicates);

                throw new DraritixSystemException
                    (
                        owner, executionOptions, "itgenexl108",
                        "The server-side filters contain multiple entries for a number of names.",
                        "Please provide at most one server-side filter for: " + list + "."
                    );
            }

            foreach (var serverSideFilter in serverSideFilters)
            {
                // Each parameter is prefixed with "&" so the result can be appended to an existing
                // query string. No filters yields an empty string. Example: name "Code" with value
                // 7 gives "&Params_Code=7".
                sb.Append("&");

                sb.Append
                (
                    BuildFilterParameter
                    (
                        owner,
                        executionOptions,
                        serverSideFilter.Name,
                        serverSideFilter.DefaultValue!,
                        out _
                    )
                );
            }

            return sb.ToString();
        }
        #region Exception handling
        catch (Exception x)
        {
            // Adds context so any failure reports topic, table and object name. The object
            // definition may be null when its own check failed, hence the null-conditional. The
            // bare throw keeps the original stack trace.
            x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-server-side-filter-topic", topic, false);
            x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-server-side-filter-requested-table", requestedTable, false);
            x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-server-side-filter-object-name", xmlObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), false);

            throw;
        }

        #endregion Exception handling
    }

    /// <summary>
    /// Convenience overload for callers that do not need to know whether the key was the company
    /// selector.
    /// </summary>
    string BuildFilterParameter(GlobalState owner, ExecutionOptions executionOptions, string key, object? parameterValue)
        => BuildFilterParameter(owner, executionOptions, key, parameterValue, out _);

    string BuildFilterParameter(GlobalState owner, ExecutionOptions executionOptions, string key, object? parameterValue, out bool isDivision)
    {
        var bb = new StringBuilder(32);

        string keyToUse;

        // Keys are matched ignoring case. Both company selector names share one key, and every
        // other key gets the "Params_" prefix.
        if (string.Equals(key, "division", StringComparison.OrdinalIgnoreCase))
        {
            keyToUse = "_Division_";
            isDivision = true;
        }
        else if (string.Equals(key, "division_code", StringComparison.OrdinalIgnoreCase))
        {
            keyToUse = "_Division_";
            isDivision = true;
        }
        else
        {
            keyToUse = "Params_" + key;
            isDivision = false;
        }

        // Key and value are URL-encoded separately, so "=" or "&" inside a value cannot split or
        // merge parameters.
        bb.Append(HttpHelper.UrlEncode(owner, executionOptions, keyToUse, false));
        bb.Append("=");
        // The value is converted to its string form before encoding.
        bb.Append(HttpHelper.UrlEncode(owner, executionOptions, DataBasicUtility.ConvertToString(owner, executionOptions, parameterValue)!, false));

        return bb.ToString();
    }
}
