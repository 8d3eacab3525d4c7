/*
 * Turns one parsed Chargebee JSON response into result rows and reports whether another page of
 * results follows. Four virtual tables of custom field values are built here: each source object
 * is searched for properties whose names start with cf_, and each such property becomes one row
 * holding the owning id, a key and a value. Every other table, and any object definition that is
 * not an OData one, goes to the shared extraction helpers, which handle an array token or a single
 * object. Each added row raises the logical session I/O statistics and the caller's rowsRetrieved
 * by the same amount, and the response's next_offset decides the next page URL.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data.Providers.Chargebee
{
    /// <summary>
    /// Provider for the Chargebee API.
    /// </summary>
    public partial class ChargebeeProvider : JsonProviderFromHttpBase
    {
        /// <summary>
        /// Reads data from the Chargebee API
        /// </summary>
        protected override (bool, string) ReadDataFromJsonToken(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            JsonValueRef token,
            ExecutionStatistics executionStatistics,
            string basePath,
            List<JsonWalkInfo> allFieldTypes,
            List<NamedArray> rows,
            ObjectDefinition objectDefinition,
            JsonDatabaseColumnDefinitionCollection fields,
            QueryObject queryObject,
            ParameterList parameters,
            ref long rowsRetrieved,
            AdditionalResultInformation additionalResultInformation,
            string url,
            string partitionCode,
            HashSet<string> selectFields,
            string fullQualifiedNameOverrule,
            NamedArrayPool namedArrayPool)
        {
            // A null token yields no rows and returns (false, null), which tells the caller there
            // is no further page to request.
            if (token == null)
            {
                return (false, null);
            }

            // Everything below runs inside one try so that any failure, during row building or
            // paging, is annotated with the base path before it reaches the caller.
            try
            {
                // Handle custom fields extraction for virtual custom field tables
                if (objectDefinition is ODataObjectDefinition oDataObjectDefinition)
                {
                    // Only the four custom field tables are flattened by hand; any other table
                    // name falls to the default branch and the generic array or single-object
                    // extraction.
                    switch (objectDefinition.TableName)
                    {
                        case CustomerCustomFieldValuesResource:
                            {
                                // With no BasePath each child of the token is one source object;
                                // otherwise every token matched by BasePath is, so the same code
                                // serves a bare array and a wrapped list.
                                var objects = string.IsNullOrEmpty(oDataObjectDefinition.BasePath)
                                    ? token.Children              // Original token is an array; best to skip the objects.
                                    : token.SelectAll(oDataObjectDefinition.BasePath);

                                // An object with no cf_ properties adds no rows, and an object
                                // without an id still adds its rows, with customer_id left null by
                                // the ?. operator.
                                foreach (var customerObject in objects)
                                {
                                    var customerId = customerObject["id"]?.ToObject<string>();

                                    // Extract custom fields (cf_* properties)
                                    var customFields = customerObject.Properties
                                        .Where(p => p.Key.StartsWith("cf_"));

                                    foreach (var customField in customFields)
                                    {
                                        // A new pooled row is made for every custom field, so a
                                        // customer with five cf_ properties gives five rows that
                                        // all carry the same customer_id.
                                        var result = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, 3);
                                        result["customer_id"] = customerId;
                                        // Substring(3) removes the three-character prefix, so a
                                        // property cf_region gives the key region; the filter
                                        // above only lets through names that start with cf_, so
                                        // the name is at least three characters long.
                                        result["key"] = customField.Key.Substring(3); // Remove "cf_" prefix
                                        result["value"] = customField.Value?.ToObject<string>();

                                        // Pseudo columns are filled from the source object, not
                                        // from the single property, and this happens before the
                                        // row is added so the rows list only receives finished
                                        // rows.
                                        FillInPseudoColumnsDuringProcess(
                                            owner, executionOptions, sqlExecutionStep, oDataObjectDefinition, customerObject,
                                            result, fields, additionalResultInformation, selectFields, fullQualifiedNameOverrule);
                                        rows.Add(result);

                                        // Statistics and rowsRetrieved both go up by one for each
                                        // row, so the two counts stay equal to the number of rows
                                        // added here.
                                        IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);
                                        rowsRetrieved += 1L;
                                    }
                                }

                                break;
                            }
                        // Same walk as the customer case, keyed by subscription_id; here the key
                        // column holds the whole property name as found.
                        case SubscriptionCustomFieldValuesResource:
                            {
                                var objects = string.IsNullOrEmpty(oDataObjectDefinition.BasePath)
                                    ? token.Children              // Original token is an array; best to skip the objects.
                                    : token.SelectAll(oDataObjectDefinition.BasePath);

                                foreach (var subscriptionObject in objects)
                                {
                                    var subscriptionId = subscriptionObject["id"]?.ToObject<string>();

                                    // Extract custom fields (cf_* properties)
                                    var customFields = subscriptionObject.Properties
                                        .Where(p => p.Key.StartsWith("cf_"));

                                    // One row per cf_ property of this subscription, each getting
                                    // subscription_id, key and value before pseudo columns are
                                    // filled.
                                    foreach (var customField in customFields)
                                    {
                                        var result = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, 3);
                                        result["subscription_id"] = subscriptionId;
                                        result["key"] = customField.Key;
                                        result["value"] = customField.Value?.ToObject<string>();

                                        FillInPseudoColumnsDuringProcess(
                                            owner, executionOptions, sqlExecutionStep, oDataObjectDefinition, subscriptionObject,
                                            result, fields, additionalResultInformation, selectFields, fullQualifiedNameOverrule);
                                        rows.Add(result);

                                        IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);
                                        rowsRetrieved += 1L;
                                    }
                                }

                                break;
                            }
                        // Same walk as the customer case, keyed by plan_id, with the key column
                        // holding the whole property name.
                        case PlanCustomFieldValuesResource:
                            {
                                var objects = string.IsNullOrEmpty(oDataObjectDefinition.BasePath)
                                    ? token.Children              // Original token is an array; best to skip the objects.
                                    : token.SelectAll(oDataObjectDefinition.BasePath);

                                foreach (var planObject in objects)
                                {
                                    var planId = planObject["id"]?.ToObject<string>();

                                    // Extract custom fields (cf_* properties)
                                    var customFields = planObject.Properties
                                        .Where(p => p.Key.StartsWith("cf_"));

                                    // One row per cf_ property of this plan; a plan without any
                                    // cf_ properties contributes nothing.
                                    foreach (var customField in customFields)
                                    {
                                        var result = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, 3);
                                        result["plan_id"] = planId;
                                        result["key"] = customField.Key;
                                        result["value"] = customField.Value?.ToObject<string>();

                                        FillInPseudoColumnsDuringProcess(
                                            owner, executionOptions, sqlExecutionStep, oDataObjectDefinition, planObject,
                                            result, fields, additionalResultInformation, selectFields, fullQualifiedNameOverrule);
                                        rows.Add(result);

                                        IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);
                                        rowsRetrieved += 1L;
                                    }
                                }

                                break;
                            }
                        // Same walk as the customer case, keyed by addon_id, with the key column
                        // holding the whole property name.
                        case AddonCustomFieldValuesResource:
                            {
                                var objects = string.IsNullOrEmpty(oDataObjectDefinition.BasePath)
                                    ? token.Children              // Original token is an array; best to skip the objects.
                                    : token.SelectAll(oDataObjectDefinition.BasePath);

                                foreach (var addonObject in objects)
                                {
                                    var addonId = addonObject["id"]?.ToObject<string>();

                                    // Extract custom fields (cf_* properties)
                                    var customFields = addonObject.Properties
                                        .Where(p => p.Key.StartsWith("cf_"));

                                    // One row per cf_ property of this addon, counted one at a
                                    // time like the other custom field tables.
                                    foreach (var customField in customFields)
                                    {
                                        var result = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, 3);
                                        result["addon_id"] = addonId;
                                        result["key"] = customField.Key;
                                        result["value"] = customField.Value?.ToObject<string>();

                                        FillInPseudoColumnsDuringProcess(
                                            owner, executionOptions, sqlExecutionStep, oDataObjectDefinition, addonObject,
                                            result, fields, additionalResultInformation, selectFields, fullQualifiedNameOverrule);
                                        rows.Add(result);

                                        IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);
                                        rowsRetrieved += 1L;
                                    }
                                }

                                break;
                            }
                        // Any other table of an OData definition is read by the generic helpers,
                        // split on whether the token is an array.
                        default:
                            // All other tables - check if it's an array or a single object
                            var child = token != null && token.IsArray ? token : null;

                            // An array token goes whole to ExtractRowsFromJsonData, which receives
                            // the rows list, appends to it itself and returns how many rows it
                            // added; a single object goes through ExtractRowFromJsonData instead.
                            if (child != null)
                            {
                                var resultRows = ExtractRowsFromJsonData(
                                    owner, executionOptions, sqlExecutionStep, objectDefinition,
                                    queryObject, parameters,
                                    rows, basePath,
                                    allFieldTypes, child, fields,
                                    additionalResultInformation, partitionCode, selectFields,
                                    url, fullQualifiedNameOverrule, namedArrayPool);

                                // The returned count is applied once, so the statistics and
                                // rowsRetrieved rise by the number of rows the helper appended
                                // rather than one at a time.
                                IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, resultRows);
                                rowsRetrieved += resultRows;
                            }
                            else
                            {
                                // Each yielded pair holds the row in Item1 and the JSON token it
                                // came from in Item2; pseudo columns are filled from Item2 here
                                // because this helper does not add rows itself.
                                foreach (var resultRow in ExtractRowFromJsonData(
                                owner, executionOptions, sqlExecutionStep, objectDefinition,
                                queryObject, parameters,
                                basePath,
                                allFieldTypes, token, partitionCode, url, fullQualifiedNameOverrule, namedArrayPool))
                                {
                                    FillInPseudoColumnsDuringProcess(
                                        owner, executionOptions, sqlExecutionStep, objectDefinition, resultRow.Item2, resultRow.Item1, fields,
                                        additionalResultInformation, selectFields, fullQualifiedNameOverrule);
                                    rows.Add(resultRow.Item1);

                                    IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);
                                    rowsRetrieved += 1L;
                                }
                            }

                            break;
                    }
                }
                else
                {
                    // Standard processing for other object definitions
                    var child = token != null && token.IsArray ? token : null;

                    // Definitions that are not OData ones take the same array versus single object
                    // split as the default branch above.
                    if (child != null)
                    {
                        var resultRows = ExtractRowsFromJsonData(
                            owner, executionOptions, sqlExecutionStep, objectDefinition,
                            queryObject, parameters,
                            rows, basePath,
                            allFieldTypes, child, fields,
                            additionalResultInformation, partitionCode, selectFields,
                            url, fullQualifiedNameOverrule, namedArrayPool);

                        IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, resultRows);
                        rowsRetrieved += resultRows;
                    }
                    else
                    {
                        // As in the default branch, rows are finished with pseudo columns from
                        // their source token, then added and counted one at a time.
                        foreach (var resultRow in ExtractRowFromJsonData(
                        owner, executionOptions, sqlExecutionStep, objectDefinition,
                        queryObject, parameters,
                        basePath,
                        allFieldTypes, token, partitionCode, url, fullQualifiedNameOverrule, namedArrayPool))
                        {
                            FillInPseudoColumnsDuringProcess(
                                owner, executionOptions, sqlExecutionStep, objectDefinition, resultRow.Item2, resultRow.Item1, fields,
                                additionalResultInformation, selectFields, fullQualifiedNameOverrule);
                            rows.Add(resultRow.Item1);

                            IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);
                            rowsRetrieved += 1L;
                        }
                    }
                }

                // Paging is read from the response root token, whatever BasePath selected for the
                // rows.
                var nextOffset = token["next_offset"]?.ToObject<string>();

                // A missing or empty next_offset ends paging; a non-empty one, say X, makes the
                // next request the current url with the query parameter offset set to X.
                var hasResultPage = !string.IsNullOrEmpty(nextOffset);
                var nextPageUrl = hasResultPage ? HttpHelper.AddQueryParameterToUrl(url, "offset", nextOffset) : null;

                var preRequestDelayMs = 0;

                ReduceNextPreRequestDelayMs(owner, executionOptions, preRequestDelayMs);

                // The first item tells the caller whether to fetch again and the second is the URL
                // to fetch, null when there is no next page.
                return (hasResultPage, nextPageUrl);
            }
            catch (Exception ex)
            {
                // The base path is attached to the exception data under a fixed key, and the bare
                // throw rethrows the same exception with its original stack trace.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-freshdesk-read-data-from-json-token-base-path", basePath);
                throw;
            }
        }
    }
}
