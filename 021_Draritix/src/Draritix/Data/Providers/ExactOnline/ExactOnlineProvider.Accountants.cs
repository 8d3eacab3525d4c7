/*
 * Two private helpers read data for one partition from the accounting REST API through
 * RestProvider, passing owner, executionOptions and sqlExecutionStep along and writing trace lines
 * at each outcome. GetAccountant makes one cached call for the partition's accountant info and
 * retries once with other cache settings if it fails. It throws when the response has no data,
 * returns null when there are no rows, and otherwise returns the first row's account ID.
 * GetCustomerCooperations follows NextUrl links page by page into a dictionary keyed by row Id and
 * stops after 30 fresh calls even if more pages remain.
 */
using Draritix.Basics;
using GlobalState = Draritix.Basics.GlobalState;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Draritix.Data.Providers.ExactOnline
{
  /// <summary />
  public partial class ExactOnlineProvider : IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, ISupportsOAuth, IDocumentManagement
  {
    /// <summary>
    /// Gets the ID of accountant using the provided partition.
    /// </summary>
    /// <param name="owner">The owning statement.</param>
    /// <param name="executionOptions">Options for the execution.</param>
    /// <param name="sqlExecutionStep">The active SQL execution step for a message and for cancellation purposes.</param>
    /// <param name="systemDivision">The current partition.</param>
    /// <returns>ID of accountant.</returns>
    private Guid? GetAccountant(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      string systemDivision,
      ref long rowsRetrieved
      )
    {
      // Both stay null and are passed unchanged to each REST call below, so the request is defined
      // only by queryUrl.
      ParameterList parameterList = null;
      QueryObject queryObject = null;

      string urlPath = null;

      try
      {
        // "/api/v1/{systemDivision}/system/AccountantInfo".
        string queryUrl =
            "/api/v1/"
          + systemDivision
          + "/system/AccountantInfo";

        // The first attempt uses the predefined all-user, at most seven-day settings merged with
        // the caller's options as a temporary cache entry.
        CacheSettings cacheSettings = PredefinedCacheSettings.AllUserEnabledMax7DaysSettings.ClonePredefinedAndMerge(
          owner,
          executionOptions,
          CacheType.Temporary,
          isPublicData: null
          );

        // Starts as null so the catch block can still read statistics?.ResponseStatusCode when a
        // call threw before the out parameter was set.
        ExecutionStatistics statistics = null;

        Exact.Web.Api.Models.SystemAccountantInfo.RootObject result;

        try
        {
          result =
            RestProvider.GetAndDeserializeJson<
              Exact.Web.Api.Models.SystemAccountantInfo.RootObject
              >(
                owner,
                executionOptions,
                sqlExecutionStep,
                queryUrl,
                null,
                queryObject,
                systemDivision,
                cacheSettings,
                true,
                false,
                parameterList,
                out statistics,
                "ExactOnlineREST.System.AccountantInfo",
                urlPath
                );
        }
        catch (Exception ex)
        {
          // The first failure is not raised yet: after a trace line, the same request is repeated
          // once with the settings from GetMax7DayCacheSettings.
          try
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "Accountant information not available. Re-try using a significantly longer cache period.",
              "itgeneor566",
              divisionCode: systemDivision
              );

            cacheSettings = GetMax7DayCacheSettings(owner, executionOptions);

            result =
              RestProvider.GetAndDeserializeJson<
                Exact.Web.Api.Models.SystemAccountantInfo.RootObject
                >(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  queryUrl,
                  null,
                  queryObject,
                  systemDivision,
                  cacheSettings,
                  true,
                  false,
                  parameterList,
                  out statistics,
                  "ExactOnlineREST.System.AccountantInfo",
                  urlPath
                  );
          }
          catch (Exception)
          {
            // If the retry also fails, the first call's exception ex becomes the inner exception,
            // not the retry's, under a translated user message.
            ValidationException validationException = new ValidationException(
              owner,
              executionOptions,
              "itgeneor230",
              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor230_user_message"),
              null,
              null,
              systemDivision,
              ex
              );

            // Records the status code from whichever call last set statistics, or null if neither
            // did.
            validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-rest-accountant-response-status", statistics?.ResponseStatusCode);

            throw validationException;
          }
        }

        // A missing response or missing Data object is an error pointing the user to authenticate
        // again; this differs from an empty row list, which is handled below as "no accountant".
        if (result == null || result.Data == null)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Could not retrieve accountant information. Authenticate and try again.",
            "itgeneor567",
            divisionCode: systemDivision
            );

          ValidationException validationException = new ValidationException(
            owner,
            executionOptions,
            "itgeneor063",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor063_user_message"),
            null,
            null,
            systemDivision
            );

          validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-rest-accountant-response-status", statistics?.ResponseStatusCode);

          throw validationException;
        }

        // Missing or empty Rows means the partition has no accountant, so the method returns null
        // instead of throwing.
        if ((result?.Data?.Rows?.Count ?? 0) == 0)
        {
          Guid? result1 = null;

          DraritixTrace.WriteLine(owner,
            executionOptions,
            string.Format(
              "There is no accountant associated with partition '{0}'.",
              systemDivision),
            "itgeneor521",
            divisionCode: systemDivision
            );

          return result1;
        }
        else
        {
          // Only the first row is used; any further rows are ignored, and the value can still be
          // null if that row has no account ID.
          Guid? result2 = result?.Data?.Rows?.FirstOrDefault()?.Division1AccountID;

          DraritixTrace.WriteLine(owner,
            executionOptions,
            string.Format(
              "ID of accountant is '{0}' for partition '{1}'.",
              result2,
              systemDivision),
            "itgeneor522",
            divisionCode: systemDivision
            );

          return result2;
        }

      }
      catch (Exception ex)
      {
        // Every exception leaving the method, including the ValidationExceptions thrown above,
        // gets the partition code in its Data before being rethrown with its stack trace kept.
        ex
          .Data
          .AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-exactonline-rest-account-initial-partition",
            systemDivision
            );

        throw;
      }
    }

    /// <summary>
    /// Returns all reachable customer cooperation rows for the partition keyed by Id, using the
    /// caller's cache settings for every page.
    /// </summary>
    private Dictionary<Guid, Exact.Web.Api.Models.CustomerCooperation.Row> GetCustomerCooperations(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      string systemDivision,
      CacheSettings cacheSettings,
      ref long rowsRetrieved
      )
    {
      // Only the first URL is built here; each later page URL comes from the previous response's
      // NextUrl.
      string queryUrl = $"/api/v1/{systemDivision}/workflow/CustomerCooperations?$select=*";
      ParameterList parameterList = null;
      QueryObject queryObject = null;

      // page only numbers the trace lines; the loop limit counts fresh calls, not pages.
      var page = 0;

      // Counts API calls by whether the response came from the cache; both totals appear in the
      // final trace.
      var callsFresh = 0;
      var callsCache = 0;

      Dictionary<Guid, Exact.Web.Api.Models.CustomerCooperation.Row> result = new Dictionary<Guid, Exact.Web.Api.Models.CustomerCooperation.Row>(0);

      // Only fresh calls count toward this limit, so pages served from the cache do not use it up.
      // For example, 5 cached pages followed by 30 fresh ones give 35 pages before the loop stops.
      const int maxPages = 30;

      // Runs until no next URL remains or 30 fresh calls have been made; the check after the loop
      // tells the two cases apart.
      while(!string.IsNullOrEmpty(queryUrl) && callsFresh < maxPages)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Retrieve customer cooperations page #{page:N0} from '{queryUrl}'.",
          "itgeneor526",
          parameter1: UserInformation?.LogOnCode,
          divisionCode: systemDivision,
          data1: page
          );

        ExecutionStatistics statistics;

        var rootObject =
          RestProvider.GetAndDeserializeJson<
            Exact.Web.Api.Models.CustomerCooperation.RootObject
            >(
              owner,
              executionOptions,
              sqlExecutionStep,
              queryUrl,
              null,
              queryObject,
              systemDivision,
              cacheSettings,
              true,
              false,
              parameterList,
              out statistics,
              "ExactOnlineREST.Workflow.CustomerCooperations"
              );

        if (statistics?.FromCache == true)
        {
          callsCache++;
        }
        else
        {
          ++callsFresh;
        }

        // A null response ends paging but keeps the rows collected so far, so the result can be
        // partial without an exception.
        if (rootObject == null)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "No customer cooperation data was found.",
            "itgeneor529",
            parameter1: UserInformation?.LogOnCode,
            divisionCode: systemDivision,
            data1: page
            );
          // Exit loop.
          queryUrl = null;
        }
        else
        {
          if (rootObject.Data != null
            && rootObject.Data.Rows != null)
          {
            string nextUrl = rootObject.Data.NextUrl;

            // A NextUrl equal to the current URL would fetch the same page forever, so it is
            // treated as a system error.
            if (nextUrl == queryUrl)
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor320",
                $"Current download URL '{queryUrl}' and next download URL '{nextUrl}' can not be identical.")
                ;
            }

            // A null or empty NextUrl ends the loop after this page's rows are added.
            queryUrl = nextUrl;

            int rowsDone = rootObject.Data.Rows.Count;

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Register {rowsDone:N0} additional system divisions.",
              "itgeneor527",
              parameter1: UserInformation?.LogOnCode,
              divisionCode: systemDivision,
              rows: rowsDone,
              data1: page
              );

            foreach (var customerCooperationRow in rootObject.Data.Rows)
            {
              try
              {
                // Rows are keyed by Id. Any exception from AddSafe gets the row's Account attached
                // before being rethrown, which aborts the whole retrieval.
                result.AddSafe(
                  owner,
                  executionOptions,
                  customerCooperationRow.Id,
                  customerCooperationRow);
              }
              catch (Exception ex)
              {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-get-customer-cooperations-account", customerCooperationRow.Account);
                throw;
              }
            }
          }
          else
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "No customer cooperation data rows were found.",
              "itgeneor528",
              parameter1: UserInformation?.LogOnCode,
              divisionCode: systemDivision,
              data1: page
              );
            // A response whose Data or Rows is missing also ends paging without an error.
            queryUrl = null;
          }
        }

        page++;
      }

      // An empty queryUrl means the NextUrl chain finished; otherwise the fresh-call limit stopped
      // it with pages still unread.
      if (string.IsNullOrEmpty(queryUrl))
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Retrieved all {result.Count:N0} customer cooperations using {callsFresh:N0} fresh API calls and {callsCache:N0} cached API calls.",
          "itgeneor788",
          rows: result.Count);

      }
      else
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Retrieved only part of the customer cooperations: {result.Count:N0} using {callsFresh:N0} fresh API calls and {callsCache:N0} cached API calls due to the limit of {maxPages} calls per effort.",
          "itgeneor789",
          rows: result.Count);
      }

      // The caller gets the same dictionary type in both cases; a partial result shows up only in
      // the itgeneor789 trace line.
      return result;
    }
  }
}
