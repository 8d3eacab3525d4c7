/*
 * Builds the single request URL used to read one Stack Exchange object, and works out which query
 * filters are kept for client-side evaluation. The base service URL gets the OAuth access token,
 * the application key, a page size and, for partition-specific objects, a partition placeholder.
 * When all filters are AND-combined, filters on supported columns are translated into query-string
 * parameters, and an equality filter on the object's id column replaces the "/{ids}" placeholder
 * in the path. The table-function parameter count is checked, the parameters are appended, and the
 * filters are collected into clientSideFilters before the one URL is returned in serviceUrls.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

using Draritix.Basics;

using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.StackExchange;

// https://api.stackexchange.com/docs

#pragma warning disable CS1591 // Missing XML comment

public partial class StackExchangeProvider
  : JsonProviderFromHttpWithOAuthBase
{
  /// <summary>
  /// Object-name constants used as switch labels below. They must stay lowercase because the object
  /// name is lowercased before it is compared with them.
  /// </summary>
  private const string AnswersObject = "answers";
  private const string BadgesObject = "badges";
  private const string AwardedBadgesObject = "awarded_badges";

  private const string ApiKeyConstant = "<stack-exchange-app-key>";

  /// <summary>
  /// Produces two out values: clientSideFilters, which is null when the query has no filters, and
  /// serviceUrls, which always holds exactly one URL. Server-side translation only narrows the
  /// request. Parameter-count validation throws before either out value is set.
  /// </summary>
  protected override void GetServerSideFilters(
    GlobalState
      owner,
    ExecutionOptions
      executionOptions,
    SqlExecutionStep
      sqlExecutionStep,
    string
      dataObject,
    string
      requestedObject,
    ODataObjectDefinition
      objectDefinition,
    JsonDatabaseColumnDefinitionCollection
      fields,
    QueryObject?
      queryObject,
    ParameterList?
      parameters,
    string
      baseServiceUrl,
    out
    Dictionary<string, List<SimpleFilter>>?
      clientSideFilters,
    out
    string[]?
      serviceUrls)
  {
    var uriBuilder
      = new StringBuilder(256);

    // The base URL may still contain the "/{ids}" path placeholder. Everything appended here comes
    // after it, so the later Replace changes only the path and not the query string.
    uriBuilder.Append(baseServiceUrl);

    // A base URL that already carries a query string is continued with '&' instead of starting a
    // second '?'.
    if (!baseServiceUrl.Contains("?"))
    {
      uriBuilder.Append("?");
    }
    else
    {
      uriBuilder.Append("&");
    }

    uriBuilder.Append("access_token");
    uriBuilder.Append('=');
    // When GetOAuthToken returns null, the null-conditional yields a null string.
    // StringBuilder.Append(null) appends nothing, so the URL then contains "access_token=" with an
    // empty value.
    uriBuilder.Append(GetOAuthToken(owner, executionOptions)?.TokenValue);

    uriBuilder.Append('&');

    uriBuilder.Append("key");
    uriBuilder.Append('=');
    uriBuilder.Append(ApiKey);

    uriBuilder.Append('&');

    uriBuilder.Append("pagesize");
    uriBuilder.Append('=');
    // Page size is fixed at 100 for every object and is not taken from the query.
    uriBuilder.Append(100); // Maximum supported.

    // Partition-specific objects get the partition column bound to the placeholder text, which is
    // substituted outside this method.
    if (objectDefinition.IsPartitionSpecific)
    {
      uriBuilder.Append('&');

      uriBuilder.Append(PartitionUrlColumn);
      uriBuilder.Append('=');
      uriBuilder.Append(ServiceUrlPartitionPlaceHolder);
    }

    // Holds the value of an id-column filter for the current object. If several id filters appear,
    // each assignment overwrites the previous one, so the last filter processed wins.
    string? ID = null;

    // Apply server-side parameters.

    if (queryObject?.AreAllFiltersAnd == true)
    {
      // Server-side translation runs only when every filter is AND-combined. Under OR, dropping
      // rows on the server would lose matches allowed by other branches. The try block exists
      // solely to attach object names to any exception before rethrowing.
      try
      {
        // A null object name makes the switch expression null, which matches no case, so no
        // server-side parameters are added.
        switch (dataObject?.ToLower())
        {
          case "questions":
          case "questions_featured":
          case "questions_no_answers":
          case "questions_unanswered":
            {
              // /2.3/questions{ids}

              foreach (
                var filter
                in
                queryObject.GetAllFilters())
              {
                // Filters without a field, such as expression-only conditions, have no column to
                // map and are skipped.
                if (filter.Field is null)
                {
                  continue;
                }

                switch (filter.Field.Name?.ToLower())
                {
                  case "question_id":
                    // Only question_id maps to the path for the question objects. Filters on other
                    // columns add nothing to the URL.
                    ID = GetStringSinglePossibleValueOrDefault(owner, executionOptions, filter);

                    break;
                }
              }
            }
            break;

          case AnswersObject:
            {
              // /2.2/answers{ids}

              foreach (
                var filter
                in
                queryObject.GetAllFilters())
              {
                if (filter.Field is null)
                {
                  continue;
                }

                switch (filter.Field.Name?.ToLower())
                {
                  case "answer_id":
                    // answer_id fills the same ID slot that becomes "/{id}" in the path.
                    ID = GetStringSinglePossibleValueOrDefault(owner, executionOptions, filter);
                    break;
                }
              }
            }
            break;

          case "posts":
            {
              // /2.2/posts{ids}

              foreach (
                var filter
                in
                queryObject.GetAllFilters())
              {
                if (filter.Field is null)
                {
                  continue;
                }

                switch (filter.Field.Name?.ToLower())
                {
                  case "post_id":
                    {
                      ID = GetStringSinglePossibleValueOrDefault(owner, executionOptions, filter);
                    }
                    break;

                  case "votes":
                    {
                      // Both bounds are converted up front. Value2 only matters for Between.
                      var votes
                        = DataUtility.ConvertToLong(
                            owner,
                            executionOptions,
                            filter.Value);

                      var votes2
                        = DataUtility.ConvertToLong(
                            owner,
                            executionOptions,
                            filter.Value2);

                      // Without a first value no vote range can be formed, so this filter leaves
                      // the URL unchanged.
                      if (votes is null)
                      {
                        break;
                      }

                      // Vote ranges are sent as min/max together with sort=votes, so the bounds
                      // apply to the vote count. Exclusive comparisons are turned into inclusive
                      // integer bounds. For example, votes > 10 becomes min=11 and votes < 10
                      // becomes max=9. Operators not listed here, such as Like, add nothing.
                      switch (filter.CompareOperator)
                      {
                        // Equality is expressed as a degenerate range, for example votes = 7 gives
                        // min=7 and max=7.
                        case CompareOperator.Equals:
                          {
                            AddQueryStringParameter(uriBuilder, "sort", "votes");
                            AddQueryStringParameter(uriBuilder, "min", votes);
                            AddQueryStringParameter(uriBuilder, "max", votes);
                          }
                          break;

                        case CompareOperator.Between:
                          {
                            // Between with a missing upper value adds nothing at all, rather than
                            // only a lower bound.
                            if (votes2 is null)
                            {
                              break;
                            }

                            AddQueryStringParameter(uriBuilder, "sort", "votes");
                            AddQueryStringParameter(uriBuilder, "min", votes);
                            AddQueryStringParameter(uriBuilder, "max", votes2);
                          }
                          break;

                        case CompareOperator.MoreThan:
                          {
                            AddQueryStringParameter(uriBuilder, "sort", "votes");
                            AddQueryStringParameter(uriBuilder, "min", votes + 1);
                          }
                          break;

                        case CompareOperator.MoreThanOrEqual:
                          {
                            AddQueryStringParameter(uriBuilder, "sort", "votes");
                            AddQueryStringParameter(uriBuilder, "min", votes);
                          }
                          break;

                        case CompareOperator.LessThan:
                          {
                            AddQueryStringParameter(uriBuilder, "sort", "votes");
                            AddQueryStringParameter(uriBuilder, "max", votes - 1);
                          }
                          break;

                        case CompareOperator.LessThanOrEqual:
                          {
                            AddQueryStringParameter(uriBuilder, "sort", "votes");
                            AddQueryStringParameter(uriBuilder, "max", votes);
                          }
                          break;
                      }
                    }
                    break;

                  case "creation_date":
                    {
                      // Dates go through DateTime into Unix epoch seconds because fromdate and
                      // todate are sent as epoch timestamps.
                      var creationDate
                        = DataUtility.ConvertToDateTime(
                            owner,
                            executionOptions,
                            filter.Value);

                      var creationDate2
                        = DataUtility.ConvertToDateTime(
                            owner,
                            executionOptions,
                            filter.Value2);

                      var creationDateTimestamp
                        = DataUtility.ConvertToUnixEpoch(
                            owner,
                            executionOptions,
                            creationDate);

                      var creationDate2Timestamp
                        = DataUtility.ConvertToUnixEpoch(
                            owner,
                            executionOptions,
                            creationDate2);

                      // The null check comes after the epoch conversions, so those conversions run
                      // even when the filter value is missing. The result is simply ignored in
                      // that case.
                      if (creationDate is null)
                      {
                        break;
                      }

                      switch (filter.CompareOperator)
                      {
                        // Equality sets fromdate and todate to the same second, so only items
                        // created in exactly that second match at the server.
                        case CompareOperator.Equals:
                          {
                            AddQueryStringParameter(uriBuilder, "fromdate", creationDateTimestamp);
                            AddQueryStringParameter(uriBuilder, "todate", creationDateTimestamp);
                          }
                          break;

                        case CompareOperator.Between:
                          {
                            if (creationDate2 is null)
                            {
                              break;
                            }

                            AddQueryStringParameter(uriBuilder, "fromdate", creationDateTimestamp);
                            AddQueryStringParameter(uriBuilder, "todate", creationDate2Timestamp);
                          }
                          break;

                        case CompareOperator.MoreThan:
                          {
                            // There is no easy way to exclude a specific timestamp.

                            AddQueryStringParameter(uriBuilder, "fromdate", creationDateTimestamp + 1);
                          }
                          break;

                        case CompareOperator.MoreThanOrEqual:
                          {
                            AddQueryStringParameter(uriBuilder, "fromdate", creationDateTimestamp);
                          }
                          break;

                        case CompareOperator.LessThan:
                          {
                            // There is no easy way to exclude a specific timestamp.

                            AddQueryStringParameter(uriBuilder, "todate", creationDateTimestamp - 1);
                          }
                          break;

                        case CompareOperator.LessThanOrEqual:
                          {
                            AddQueryStringParameter(uriBuilder, "todate", creationDateTimestamp);
                          }
                          break;
                      }
                    }
                    break;
                }
              }
            }
            break;

          // Users support an id in the path, a name search, reputation ranges and creation-date
          // ranges. The comments below show the path with and without ids.
          case "users":
            {
              // /2.3/users{ids}
              // /2.3/users

              foreach (
                var filter
                in
                queryObject.GetAllFilters())
              {
                if (filter.Field is null)
                {
                  continue;
                }

                switch (filter.Field.Name?.ToLower())
                {
                  case "user_id":
                    {
                      ID = GetStringSinglePossibleValueOrDefault(owner, executionOptions, filter);
                    }
                    break;

                  case "display_name":
                    {
                      var displayName
                        = DataBasicUtility.ConvertToString(
                            owner,
                            executionOptions,
                            filter.Value);

                      switch (filter.CompareOperator)
                      {
                        case CompareOperator.Equals:
                          {
                            // Equality sends the display name URL-encoded as inname.
                            // WebUtility.UrlEncode returns null for a null name.
                            AddQueryStringParameter(uriBuilder, "inname", WebUtility.UrlEncode(displayName));
                          }
                          break;

                        // Like patterns are reduced to a single search term. For example, "%abc%"
                        // becomes "abc", while "a%bc" keeps an inner '%' after trimming and adds
                        // no inname.
                        case CompareOperator.Like:
                          {
                            // Like in Draritix SQL. Leading and trailing percent symbols (%) are removed.

                            if (displayName is null)
                            {
                              // A Like filter with no value cannot be reduced to a term, so it is
                              // rejected with an error code rather than ignored.
                              throw
                                new DraritixSystemException(
                                  owner,
                                  executionOptions,
                                  "itgenser033",
                                  "Missing display name filter value.");
                            }

                            // Trim('%') removes only leading and trailing percent signs. Inner
                            // ones remain and are caught by the next check.
                            var trimmedDisplayName = displayName.Trim('%');

                            if (trimmedDisplayName.Contains('%'))
                            {
                              //  Not supporting multiple % in a like clause.

                              break;
                            }

                            AddQueryStringParameter(uriBuilder, "inname", WebUtility.UrlEncode(trimmedDisplayName));
                          }
                          break;
                      }
                    }
                    break;

                  case "reputation":
                    {
                      var reputation
                        = DataUtility.ConvertToLong(owner, executionOptions, filter.Value);

                      var reputation2
                        = DataUtility.ConvertToLong(owner, executionOptions, filter.Value2);

                      // Reputation uses the same min/max/sort scheme as votes, with
                      // sort=reputation. For example, reputation >= 500 becomes sort=reputation
                      // and min=500.
                      if (reputation is null)
                      {
                        break;
                      }

                      switch (filter.CompareOperator)
                      {
                        case CompareOperator.Equals:
                          {
                            AddQueryStringParameter(uriBuilder, "sort", "reputation");
                            AddQueryStringParameter(uriBuilder, "min", reputation);
                            AddQueryStringParameter(uriBuilder, "max", reputation);
                          }
                          break;

                        case CompareOperator.Between:
                          {
                            if (reputation2 is null)
                            {
                              break;
                            }

                            AddQueryStringParameter(uriBuilder, "sort", "reputation");
                            AddQueryStringParameter(uriBuilder, "min", reputation);
                            AddQueryStringParameter(uriBuilder, "max", reputation2);
                          }
                          break;

                        case CompareOperator.MoreThan:
                          {
                            AddQueryStringParameter(uriBuilder, "sort", "reputation");
                            // A strict lower bound on the integer reputation becomes the next
                            // integer up.
                            AddQueryStringParameter(uriBuilder, "min", reputation + 1);
                          }
                          break;

                        case CompareOperator.MoreThanOrEqual:
                          {
                            AddQueryStringParameter(uriBuilder, "sort", "reputation");
                            AddQueryStringParameter(uriBuilder, "min", reputation);
                          }
                          break;

                        case CompareOperator.LessThan:
                          {
                            AddQueryStringParameter(uriBuilder, "sort", "reputation");
                            // A strict upper bound becomes the next integer down.
                            AddQueryStringParameter(uriBuilder, "max", reputation - 1);
                          }
                          break;

                        case CompareOperator.LessThanOrEqual:
                          {
                            AddQueryStringParameter(uriBuilder, "sort", "reputation");
                            AddQueryStringParameter(uriBuilder, "max", reputation);
                          }
                          break;
                      }
                    }
                    break;

                  case "creation_date":
                    {
                      // User creation dates follow the same epoch-second translation as post
                      // creation dates.
                      var creationDate
                        = DataUtility.ConvertToDateTime(
                            owner,
                            executionOptions,
                            filter.Value);

                      var creationDate2
                        = DataUtility.ConvertToDateTime(
                            owner,
                            executionOptions,
                            filter.Value2);

                      var creationDateTimestamp
                        = DataUtility.ConvertToUnixEpoch(
                            owner,
                            executionOptions,
                            creationDate);

                      var creationDate2Timestamp
                        = DataUtility.ConvertToUnixEpoch(
                            owner,
                            executionOptions,
                            creationDate2);

                      if (creationDate is null)
                      {
                        break;
                      }

                      switch (filter.CompareOperator)
                      {
                        case CompareOperator.Equals:
                          {
                            AddQueryStringParameter(uriBuilder, "fromdate", creationDateTimestamp);
                            AddQueryStringParameter(uriBuilder, "todate", creationDateTimestamp);
                          }
                          break;

                        case CompareOperator.Between:
                          {
                            if (creationDate2 is null)
                            {
                              break;
                            }

                            AddQueryStringParameter(uriBuilder, "fromdate", creationDateTimestamp);
                            AddQueryStringParameter(uriBuilder, "todate", creationDate2Timestamp);
                          }
                          break;

                        case CompareOperator.MoreThan:
                          {
                            // There is no easy way to exclude a specific timestamp.

                            AddQueryStringParameter(uriBuilder, "fromdate", creationDateTimestamp + 1);
                          }
                          break;

                        case CompareOperator.MoreThanOrEqual:
                          {
                            AddQueryStringParameter(uriBuilder, "fromdate", creationDateTimestamp);
                          }
                          break;

                        case CompareOperator.LessThan:
                          {
                            // There is no easy way to exclude a specific timestamp.

                            AddQueryStringParameter(uriBuilder, "todate", creationDateTimestamp - 1);
                          }
                          break;

                        case CompareOperator.LessThanOrEqual:
                          {
                            AddQueryStringParameter(uriBuilder, "todate", creationDateTimestamp);
                          }
                          break;
                      }
                    }
                    break;
                }
              }
            }
            break;

          // Badges and awarded badges share handling. Only badge_id is mapped, and it goes into
          // the path. The commented paths show the shapes with and without ids.
          case AwardedBadgesObject:
          case BadgesObject:
            {
              // /2.3/badges/{ids}/awarded
              // /2.3/badges/awarded

              // /2.3/badges/{ids}
              // /2.3/badges/

              foreach (
                var filter
                in
                queryObject.GetAllFilters())
              {
                if (filter.Field is null)
                {
                  continue;
                }

                switch (filter.Field.Name?.ToLower())
                {
                  case "badge_id":
                    {
                      ID = GetStringSinglePossibleValueOrDefault(owner, executionOptions, filter);
                    }
                    break;
                }
              }
            }
            break;
        }
      }
      catch (Exception ex)
      {
        // Keys are attached to the exception's Data so the failing table and data object can be
        // identified. The bare throw below keeps the original stack trace.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-stack-exchange-get-server-side-filters-table-name", requestedObject, false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-stack-exchange-get-server-side-filters-data-object-name", dataObject, false);

        throw;
      }
    }

    // At this point the URL still contains "/{ids}" if the base URL had it.
    var rawUrl
      = uriBuilder.ToString();

    // String.Replace with a null replacement removes the match. For example, "…/questions/{ids}?…"
    // becomes "…/questions/42?…" with ID "42", and "…/questions?…" without an id.
    var rawUrlStripped
      = rawUrl.Replace(
          "/{ids}",
          string.IsNullOrEmpty(ID)
            ? null
            : $"/{ID}"   // Specific ID filter
       );

    // Missing parameter lists count as zero on both sides, so an object without table-function
    // parameters accepts a null list.
    var noParameters
      = parameters?.Count ?? 0;

    var expectedParameters
      = objectDefinition.TableFunctionParameters?.Count ?? 0;

    // Any mismatch fails the request. For example, an object expecting 2 parameters but called
    // with 1 throws. A second, translated hint listing the expected parameters is included only
    // when at least one is expected.
    if (expectedParameters != noParameters)
    {
      throw
        new ValidationException(
          owner,
          executionOptions,
          "itgenser013",
          StringifyFormat.FormatSafe(
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_ser013_user_message_par3"),
            objectDefinition.TableName,
            expectedParameters,
            noParameters),
          expectedParameters > 0
            ? StringifyFormat.FormatSafe(
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                  owner,
                  executionOptions,
                  "fenladex_sql_supply_parameters_par1"),
                objectDefinition.TableFunctionParameters?.ToString(", "))
            : null
        );
    }

    // Table-function parameters are appended after the id substitution, so their values are not
    // touched by the "/{ids}" replacement.
    rawUrlStripped
      += GetParametersAsQueryString(
           owner,
           executionOptions,
           objectDefinition,
           parameters);

    if (queryObject is not null
        &&
        queryObject.HasAnyFilter)
    {
      // Capacity is pre-sized from the filter count. When filters exist but are not all
      // AND-combined, or there are no filter groups, the dictionary stays empty rather than null.
      clientSideFilters
        = new Dictionary<string, List<SimpleFilter>>(queryObject.FilterCount);

      if (queryObject.AreAllFiltersAnd && queryObject.FilterGroups is not null)
      {
        foreach (
          var filterGroup
          in
          queryObject.FilterGroups)
        {
          // Each AND group is walked recursively, with the field collection and object name passed
          // along, to fill clientSideFilters.
          GetServerSideFiltersRecursive(
            owner,
            executionOptions,
            filterGroup,
            fields,
            dataObject,
            clientSideFilters);
        }
      }
    }
    else
    {
      // Null, rather than an empty dictionary, marks a query with no filters at all.
      clientSideFilters
        = null;
    }

    // Exactly one service URL is produced. Any partition placeholder it contains is still
    // unresolved here.
    serviceUrls
      = [ rawUrlStripped ];
  }
}
