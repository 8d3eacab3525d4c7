/*
 * Downloads every customer cooperation of one division from a paged REST endpoint and collects the
 * rows in a dictionary keyed by their Id. Each page goes through RestProvider, which may answer
 * from cache. The next address comes from the previous page's NextUrl. Only fresh downloads count
 * toward a cap of 30, so the loop ends when no next page remains, when a page has no data, or when
 * the cap is hit. A final trace tells whether the result is complete or partial.
 */
using Exact.Web.Api.Models.CustomerCooperation;

using Draritix.Basics;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data.Providers.ExactOnline;


/// <summary>
/// Data provider for <a href="https://api.exactonline.nl/api/v1/playground/sdk/help/restapi">ExactOnline SDK REST API v1</a>.
/// </summary>
public partial class ExactOnlineProvider :
  IConnectionDataProvider,
  ISupportsOAuth,
  IDocumentManagement,
  IPreemptiveLoadSource,
  IFileManagementProvider,
  IFileManagementWebAddressProvider
{

  /// <summary>
  /// Returns the collected rows, which may be only part of the set when the fresh-call cap stops
  /// paging. A row whose insert fails aborts the whole fetch by rethrowing.
  /// </summary>
  private Dictionary<Guid, Row> FetchCustomerCooperationPages(

    GlobalState                               userContext,
    ExecutionOptions                          executionOptions,
    SqlExecutionStep                          sqlExecutionStep,
    string                                    divisionCode,
    CacheSettings                             cacheSettings,
    ref long                                  effort)
  {
    // Only the first request uses this address; every later page uses the NextUrl returned by the
    // previous response.
    var downloadAddress = $"/api/v1/{divisionCode}/workflow/CustomerCooperations?$select=*";

    // Both stay null for every page, because the URL itself carries the whole query.
    var queryParameters = null as ParameterList;
    var queryObject     = null as QueryObject;

    // Page index, used only in trace output.
    var i = 0;
    var notFromCacheCount = 0;
    var fromCacheCount = 0;

    var result = new Dictionary<Guid, Row>(capacity: 0);

    // Cached pages do not raise notFromCacheCount. For example, 10 cached pages followed by 30
    // fresh ones give 40 pages before the cap ends the loop.
    while (!string.IsNullOrEmpty(downloadAddress) && notFromCacheCount < 30)
    {
      DraritixTrace.WriteLine(
        userContext, executionOptions,
        $"Retrieve customer cooperations page #{i:N0} from '{downloadAddress}'.",
        "itgeneor526",
        LoggingLevel.Debug,
        null,
        GetUserInformation(userContext, executionOptions)?.LogOnCode,
        null,
        null,
        null,
        null,
        null,
        divisionCode,
        null,
        null,
        i
      );

      var rootObject = RestProvider.GetAndDeserializeJson<RootObject>(
        globalState:            userContext,
        executionOptions:       executionOptions,
        sqlExecutionStep:       sqlExecutionStep,
        downloadAddress:        downloadAddress,
        objectDefinition:       null,
        queryObject:            queryObject,
        divisionCode:           divisionCode,
        cacheSettings:          cacheSettings,
        useCacheWhenPossible:   true,
        forceDownload:          false,
        queryParameters:        queryParameters,
        out var executionStatistics,
        ownerName:              "ExactOnlineREST.Workflow.CustomerCooperations"
      );

      // Missing statistics are counted as a fresh call, so a null never lets the loop run past the
      // cap.
      if (!(executionStatistics?.FromCache ?? false))
      {
        notFromCacheCount++;
      }
      else
      {
        fromCacheCount++;
      }

      if (rootObject != null)
      {
        if (rootObject.Data != null && rootObject.Data.Rows != null)
        {
          var nextUrlOnceDone = rootObject.Data.NextUrl;

          // A NextUrl equal to the current address would fetch the same page forever. If that page
          // came from cache, the cap would never stop it.
          if (nextUrlOnceDone == downloadAddress)
          {
            throw new DraritixSystemException(
              userContext,
              executionOptions,
              parameter1: "itgeneor320",
              parameter2: $"Current download URL '{downloadAddress}' and next download URL '{nextUrlOnceDone}' can not be identical."
            );
          }

          // A null or empty NextUrl ends the loop once this page's rows are added.
          downloadAddress = nextUrlOnceDone;

          var pageSize = rootObject.Data.Rows.Count;

          var previousCount = result.Count;

          DraritixTrace.WriteLine(
            userContext, executionOptions,
            $"Register {pageSize:N0} additional system divisions to the existing {previousCount:N0} cooperations.",
            "itgeneor527",
            LoggingLevel.Debug,
            null,
            GetUserInformation(userContext, executionOptions)?.LogOnCode,
            null,
            pageSize,
            null,
            null,
            null,
            divisionCode,
            null,
            null,
            i
          );

          foreach (var cc in rootObject.Data.Rows)
          {
            try
            {
              result.AddSafe(
                userContext,
                executionOptions,
                cc.Id,
                cc);
            }
            catch (Exception e)
            {
              // The failing row's Account is stored in the exception data before the rethrow, so
              // the offending record can be found. The bare throw keeps the original stack trace.
              e.Data.AddOrKeepUntyped(
                userContext,
                executionOptions,
                key:      "draritix-exact-get-customer-cooperations-account",
                value:    cc.Account,
                huntForRootCauseInYourCode: false
              );

              throw;
            }
          }
        }
        else
        {
          DraritixTrace.WriteLine(
            userContext, executionOptions,
            "No customer cooperation data rows were found.",
            "itgeneor528",
            LoggingLevel.Debug,
            null,
            GetUserInformation(userContext, executionOptions)?.LogOnCode,
            null,
            null,
            null,
            null,
            null,
            divisionCode,
            null,
            null,
            i
          );

          // Clearing the address ends the loop, and the final check then reports the fetch as
          // complete.
          downloadAddress = null;
        }
      }
      else
      {
        DraritixTrace.WriteLine(
          userContext, executionOptions,
          "No customer cooperation data was found.",
          "itgeneor529",
          LoggingLevel.Debug,
          null,
          GetUserInformation(userContext, executionOptions)?.LogOnCode,
          null,
          null,
          null,
          null,
          null,
          divisionCode,
          null,
          null,
          i
        );

        downloadAddress = null;
      }

      i++;
    }

    // An empty address means paging finished. A remaining address means the 30-call cap stopped
    // the loop with pages still unread.
    if (string.IsNullOrEmpty(downloadAddress))
    {
      DraritixTrace.WriteLine(
        userContext, executionOptions,
        $"Retrieved all {result.Count:N0} customer cooperations using {notFromCacheCount:N0} fresh API calls and {fromCacheCount:N0} cached API calls.",
        "itgeneor788",
        LoggingLevel.Debug,
        parameter1:     result.Count
      );
    }
    else
    {
      DraritixTrace.WriteLine(
        userContext, executionOptions,
        $"Retrieved only part of the customer cooperations: {result.Count:N0} using {notFromCacheCount:N0} fresh API calls and {fromCacheCount:N0} cached API calls due to the limit of {30} calls per effort.",
        "itgeneor789",
        LoggingLevel.Debug,
        parameter1:     result.Count
      );
    }

    return result;
  }
}
