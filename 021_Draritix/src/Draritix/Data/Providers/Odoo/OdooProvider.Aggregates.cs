/*
 * Pushes aggregates over a whole Odoo model down to the server, so the rows need not be read and
 * added up locally. It first rules out what it cannot answer: no requests, a point-in-time query,
 * an object that is not an Odoo model, or filters that do not all become a domain. It then makes
 * one of two calls. 'search_count' serves when every request is a bare row count; otherwise
 * 'read_group' or 'formatted_read_group' is chosen by the server's major release. Answers are
 * matched to the requests by position and converted to the column types, and every failure, thrown
 * or not, ends as Incapable with a null array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Odoo.JsonRpc.Request;

using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Odoo;

/// <summary>
/// Provider for Odoo.
/// </summary>
public partial class OdooProvider
  : JsonProviderFromHttpBase,
    IFileManagementProvider
{
    /// <summary>
    /// Lets Odoo count and add up for a query that asks for nothing but aggregates over
    /// the whole set: one call answers with the numbers, instead of reading every row to
    /// count and add them here. Whatever Odoo cannot answer makes this report no success,
    /// so that the rows are read after all.
    /// </summary>
    protected override (ActionResultStatus, object[])
    FetchAggregatesInternal(
        GlobalState                   owner
      , ExecutionOptions              executionOptions
      , SqlExecutionStep              sqlExecutionStep
      , EntityFieldCollection         entityFields
      , QueryObject                   queryObject
      , ParameterList                 parameters
      , AggregateRequest[]            aggregateRequests
    )
    {
        // With nothing to compute, the caller keeps its own path; this check comes before any
        // metadata lookup or remote call.
        if (aggregateRequests == null || aggregateRequests.Length == 0)
        {
            return (ActionResultStatus.Incapable, null);
        }

        // The name is resolved outside the try block so that the catch handler can still name the
        // object in its trace message.
        var fullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

        // Everything from here on is guarded: an exception from the metadata lookup, the remote
        // call or the conversion becomes Incapable instead of failing the query.
        try
        {
            // A query that asks for rows at a moment in the past - 'for system_time as of' -
            // cannot be answered over the Odoo model as it is now.
            if (queryObject != null && queryObject.PointInTime != null)
            {
                return (ActionResultStatus.Incapable, null);
            }

            // The 'as' cast yields null for a definition of any other kind, and the next check
            // treats that the same as a model with no name.
            var objectDefinition =
                GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                  .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullQualifiedName)
                    as OdooObjectDefinition;

            if (objectDefinition == null || String.IsNullOrEmpty(objectDefinition.ModelName))
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                                         $"No aggregate pushed to '{fullQualifiedName}': it is not an Odoo model.",
                                         "itgenagg030",
                                         LoggingLevel.Info,
                                         provider: Name,
                                         sqlStatement: fullQualifiedName);

                return (ActionResultStatus.Incapable, null);
            }

            // The selection is expressed as an Odoo domain so the model counts and adds up
            // instead of Draritix receiving every row to do the same arithmetic.
            List<JsonRpc.Request.Filter> filters;
            bool         allFiltersTranslated;

            // With no query object or no filter at all, no translation is attempted and the whole
            // model is aggregated; setting the flag to true lets the check below pass.
            if (queryObject == null || !queryObject.HasAnyFilter)
            {
                filters = null;
                allFiltersTranslated = true;
            }
            else
            {
                // The out flag reports whether every filter found a domain equivalent; a partial
                // list would select more rows, so it is never used when the flag is false.
                filters = BuildJsonRpcFilters(owner, executionOptions, queryObject, out allFiltersTranslated);
            }

            if (!allFiltersTranslated)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                                         $"No aggregate pushed to '{fullQualifiedName}': not every filter could be expressed as an Odoo domain, so the model would answer over more rows than were asked for.",
                                         "itgenagg051",
                                         LoggingLevel.Info,
                                         provider: Name,
                                         sqlStatement: fullQualifiedName);

                return (ActionResultStatus.Incapable, null);
            }

            // A null and an empty list both become an empty array; the cast to object gives both
            // branches one type, so the domain fits into the object arrays of call arguments
            // below.
            var domain = filters == null || filters.Count <= 0
                             ? Array.Empty<object>()
                             : (object) filters;

            // A count with no column at all is answered by 'search_count', which exists on
            // every release. Without filters the domain is an empty list.
            if (aggregateRequests.All(i => i.Function == AggregateFunction.Count && i.Column == null))
            {
                // 'search_count' receives the domain as its only positional argument; a null
                // result means no usable number came back, and the pushdown is given up.
                var count =
                    ExecuteKwForCount(owner
                            , executionOptions
                            , sqlExecutionStep
                            , objectDefinition.ModelName
                            , "search_count"
                            , new[]
                              {
                                  domain
                              }
                            , fullQualifiedName);

                if (!count.HasValue)
                {
                    return (ActionResultStatus.Incapable, null);
                }

                var answeredCounts = new object[aggregateRequests.Length];

                // One call serves every request: three COUNT(*) requests answered with 42 give 42
                // at positions 0, 1 and 2.
                for (var counted = 0; counted < answeredCounts.Length; counted++)
                {
                    answeredCounts[counted] = count.Value;
                }

                DraritixTrace.WriteLine(owner, executionOptions,
                                         $"Pushed a count to '{Name}' for '{fullQualifiedName}' through 'search_count', answering {count.Value:N0}.",
                                         "itgenagg010",
                                         LoggingLevel.Info,
                                         count: count.Value,
                                         provider: Name,
                                         sqlStatement: fullQualifiedName);

                return (ActionResultStatus.Successful, answeredCounts);
            }

            // Every requested aggregate becomes one entry of the 'aggregates' specification of
            // 'read_group', and the group answers them in the same order.
            var aggregateSpecifications = new String[aggregateRequests.Length];

            // Each entry takes the form 'field:function', for example 'amount:sum' for a Sum over
            // a column named amount; the same strings later serve as keys into the answered group,
            // so index and key must stay aligned.
            for (var index = 0; index < aggregateRequests.Length; index++)
            {
                var aggregateRequest = aggregateRequests[index];

                switch (aggregateRequest.Function)
                {
                    case AggregateFunction.Count:
                        // A count with no column mixed with other aggregates uses the group's own
                        // row count, and a count over a column counts its non-empty values, so the
                        // mix still takes a single call.
                        aggregateSpecifications[index] = aggregateRequest.Column == null
                                                             ? "__count"
                                                             : $"{aggregateRequest.Column.Name}:count";
                        break;

                    case AggregateFunction.Sum:
                    case AggregateFunction.Min:
                    case AggregateFunction.Max:
                    {
                        // Sum, Min and Max need a column; without one the whole pushdown is given
                        // up, here without a trace message.
                        if (aggregateRequest.Column == null)
                        {
                            return (ActionResultStatus.Incapable, null);
                        }

                        // The enum name in lower case is the Odoo function name, so Max becomes
                        // 'max' and Min becomes 'min'.
                        aggregateSpecifications[index] =
                            $"{aggregateRequest.Column.Name}:{aggregateRequest.Function.ToString().ToLowerInvariant()}";
                        break;
                    }

                    // Any function other than Count, Sum, Min and Max stops the whole pushdown,
                    // even when earlier requests were already specified, because a partial answer
                    // cannot replace reading the rows.
                    default:
                        DraritixTrace.WriteLine(owner, executionOptions,
                                                 $"No aggregate pushed to '{fullQualifiedName}': '{aggregateRequest}' is not generated for Odoo.",
                                                 "itgenagg031",
                                                 LoggingLevel.Info,
                                                 provider: Name,
                                                 sqlStatement: fullQualifiedName);

                        return (ActionResultStatus.Incapable, null);
                }
            }

            // The release decides which grouping method the server offers, so an unknown release
            // is not guessed.
            var release = GetServerMajorVersion(owner, executionOptions, sqlExecutionStep);

            if (!release.HasValue)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                                         $"No aggregate pushed to '{fullQualifiedName}': the release of the Odoo server is unknown, so it is not known whether it answers 'read_group' or 'formatted_read_group'.",
                                         "itgenagg032",
                                         LoggingLevel.Info,
                                         provider: Name,
                                         sqlStatement: fullQualifiedName);

                return (ActionResultStatus.Incapable, null);
            }

            // A server at release 17 gets 'read_group'; one at 18 or later gets
            // 'formatted_read_group'.
            var formatted = release.Value >= 18;
            var method    = formatted ? "formatted_read_group" : "read_group";

            // The order of the arguments changed with the release: 'formatted_read_group'
            // takes the group list before the aggregates, 'read_group' after them. The
            // group list is empty, so the answer is one group over the whole set.
            var callArguments = formatted
                                    ? new[]
                                      {
                                          domain, Array.Empty<object>(), aggregateSpecifications
                                      }
                                    : new[]
                                      {
                                          domain, aggregateSpecifications, Array.Empty<object>()
                                      };

            // The answer is an array of groups; with no grouping fields only its first entry is
            // used.
            var answer = ExecuteKwForArray(owner,
                              executionOptions,
                              sqlExecutionStep,
                              objectDefinition.ModelName,
                              method,
                              callArguments,
                              fullQualifiedName,
                              null);

            // A null answer and an empty array both leave 'group' null and end in the trace below.
            var group = answer?.FirstOrDefault();

            if (group == null)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                                         $"No aggregate pushed to '{fullQualifiedName}': '{method}' answered no group.",
                                         "itgenagg033",
                                         LoggingLevel.Info,
                                         provider: Name,
                                         sqlStatement: fullQualifiedName);

                return (ActionResultStatus.Incapable, null);
            }

            var aggregates = new object[aggregateRequests.Length];

            for (var index = 0; index < aggregateRequests.Length; index++)
            {
                // The specification string doubles as the key, for example '__count' or
                // 'amount:sum'; a key missing from the group gives null.
                var value = group[aggregateSpecifications[index]];

                if (value == null || value.Type == JTokenType.Null ||
                    (value.Type == JTokenType.Boolean && !value.Value<bool>()))
                {
                    // Odoo answers nothing, null or 'false' when there is no value.
                    aggregates[index] = null;
                    continue;
                }

                // The JSON value is first turned into a plain .NET object and then converted with
                // the request; a null result means it could not be converted.
                var converted = ConvertAggregateValue(owner, executionOptions, value.ToObject<object>(), aggregateRequests[index]);

                // One value that cannot be converted discards the others already converted,
                // because the caller receives either a full array or none.
                if (converted == null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                                             $"No aggregate pushed to '{fullQualifiedName}': the value Odoo answered for '{aggregateRequests[index]}' cannot be expressed as the type of the column.",
                                             "itgenagg034",
                                             LoggingLevel.Info,
                                             provider: Name,
                                             sqlStatement: fullQualifiedName);

                    return (ActionResultStatus.Incapable, null);
                }

                aggregates[index] = converted;
            }

            DraritixTrace.WriteLine(owner, executionOptions,
                                     $"Pushed {aggregateRequests.Length:N0} aggregate(s) to '{Name}' for '{fullQualifiedName}' through '{method}' in one call.",
                                     "itgenagg011",
                                     LoggingLevel.Info,
                                     count: aggregateRequests.Length,
                                     provider: Name,
                                     sqlStatement: fullQualifiedName);

            // Positions match the requests; an entry is null where Odoo had no value.
            return (ActionResultStatus.Successful, aggregates);
        }
        catch (Exception ex)
        {
            // The exception is logged at Info level and not rethrown, so a refused request costs
            // only the fallback to reading rows.
            DraritixTrace.WriteLine(owner, executionOptions,
                                     $"No aggregate pushed to '{fullQualifiedName}': Odoo refused the request with '{ex.Message}'. The rows are read instead.",
                                     "itgenagg035",
                                     LoggingLevel.Info,
                                     provider: Name,
                                     sqlStatement: fullQualifiedName);

            return (ActionResultStatus.Incapable, null);
        }
    }
}
