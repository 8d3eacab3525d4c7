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

        // The first attempt uses the predefined 7-day settings merged with the execution options.
        CacheSettings cacheSettings = PredefinedCacheSettings.AllEnabledMax7DaysSettings.ClonePredefinedAndMerge(
          executionOptions,
          CacheType.Desired
          );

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
          // If this second attempt also fails, the ValidationException wraps the first failure
          // (ex), not the retry's exception.
          try
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "Accountant information not available. Re-try using a significantly longer cache period.",
              "itgeneor566",
              divisionCode: systemDivision
              );

            // The retry takes the cache settings from GetMax7DayCacheSettings in place of the
            // merged predefined settings used above.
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

            // statistics may still be null if neither call got far enough to set it.
            validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-rest-accountant-response-status", statistics?.ResponseStatusCode);

            throw validationException;
          }
        }

        // A missing response or missing Data is an error, but a present Data with no rows is not.
        // That case returns null below.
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

        // Reached only with non-null Data, so a null or empty Rows list means no accountant is
        // linked. That is logged and returned as null, not thrown.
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
          // Only the first row is used, and its Division1AccountID may itself be null.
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
        // This catch also sees the ValidationExceptions thrown above, so every failure carries the
        // partition. The plain throw keeps the original stack trace.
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
    /// Gets the Customer cooperations defined in this provider.
    /// </summary>
    /// <param name="owner">The owning statement.</param>
    /// <param name="executionOptions">Options for the execution.</param>
    /// <param name="sqlExecutionStep">The active SQL execution step for a message and for cancellation purposes.</param>
    /// <param name="divisionCode">The current partition.</param>
    /// <returns>The customer cooperations.</returns>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private List<Exact.Web.Api.Models.CustomerCooperation.Row> GetCustomerCooperations(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      string divisionCode
      )
    {
      // Double-checked locking on kie, so only the first caller loads the rows. Later calls return
      // the cached list whatever divisionCode they pass.
      if (mCustomerCooperationsRows == null)
      {
        lock (kie)
        {
          if (mCustomerCooperationsRows == null)
          {
            long rowsRetrieved = 0;

            // Cooperations are cached for up to 30 days, unless the execution options override
            // this.
            CacheSettings cacheSettings = PredefinedCacheSettings.AllEnabledMax30DaysSettings.ClonePredefinedAndMerge(executionOptions, CacheType.Desired);

            Dictionary<Guid, Exact.Web.Api.Models.CustomerCooperation.Row> rows = GetCustomerCooperations(
              owner,
              executionOptions,
              sqlExecutionStep,
              divisionCode,
              cacheSettings,
              ref rowsRetrieved
              );

            // Rows are keyed by Id, so duplicate Ids across pages collapse into a single entry.
            mCustomerCooperationsRows = rows.Values.ToList();

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Found a total of {mCustomerCooperationsRows.Count:N0} customer cooperations.",
              "itgeneor523",
              userId: UserInformation?.LogOnCode,
              divisionCode: divisionCode,
              rows: mCustomerCooperationsRows.Count
              );

            // HashSets drop duplicate owners and divisions that come from several cooperations.
            HashSet<string> subscriptionOwners = new HashSet<string>();
            HashSet<string> divisions = new HashSet<string>();

            int actingOnType = 0;
            int cooperatingWithType = 0;
            int unexpectedType = 0;

            foreach (var cooperation in rows.Values)
            {
              switch (cooperation.TypeHID)
              {
                // The description of this type is taken as a subscription owner as-is. Empty or
                // null descriptions are skipped.
                case 10407:
                  actingOnType++;
                  string subscriptionOwnerDescription = cooperation.Description;

                  if (!string.IsNullOrEmpty(subscriptionOwnerDescription))
                  {
                    subscriptionOwners.AddOrKeep(
                      owner,
                      executionOptions,
                      subscriptionOwnerDescription);
                  }

                  break;

                // For this type, the description is expected in the form shown below. Descriptions
                // without " (" add nothing to either set.
                case 10408:
                  cooperatingWithType++;
                  string divisionDescription = cooperation.Description;

                  if (!string.IsNullOrEmpty(divisionDescription))
                  {
                    // CompanyName (3007/94971#)
                    int openingParenthesisIndex = divisionDescription.IndexOf(" (");
                    if (openingParenthesisIndex != -1)
                    {
                      // Takes the text between " (" and the final character, dropping that last
                      // character whatever it is. For "Acme (12/34)" (length 12, " (" at index 4)
                      // this starts at 6 with length 12 - 1 - 4 - 2 = 5, giving "12/34", while the
                      // prefix becomes "Acme".
                      var substring = divisionDescription.Substring(openingParenthesisIndex + 2, divisionDescription.Length - 1 - openingParenthesisIndex - 2);

                      if (!string.IsNullOrEmpty(substring))
                      {
                        subscriptionOwners.AddOrKeep(owner, executionOptions, substring);
                      }

                      // The text before " (" goes to divisions, and the text inside the
                      // parentheses goes to subscriptionOwners.
                      var divisionCodeInCompanyName = divisionDescription.Substring(0, openingParenthesisIndex);

                      if (!string.IsNullOrEmpty(divisionCodeInCompanyName))
                      {
                        divisions.AddOrKeep(owner, executionOptions, divisionCodeInCompanyName);
                      }
                    }
                  }
                  break;

                // Other types are only counted, for the trace at 310.
                default:
                  unexpectedType++;
                  break;
              }
            }

            mDivisions = divisions.ToList();

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Found {mDivisions.Count:N0} divisions in customer cooperations ({actingOnType:N0}/{cooperatingWithType:N0}/{unexpectedType:N0}).",
              "itgeneor524",
              userId: UserInformation?.LogOnCode,
              divisionCode: divisionCode,
              rows: mDivisions.Count,
              data1: actingOnType,
              data2: cooperatingWithType,
              data3: unexpectedType
              );

            mSubscriptionOwners = subscriptionOwners.ToList();

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Found {mSubscriptionOwners.Count:N0} subscription owners in customer cooperations.",
              "itgeneor525",
              userId: UserInformation?.LogOnCode,
              divisionCode: divisionCode,
              rows: mSubscriptionOwners.Count
              );
          }
        }
      }

      return mCustomerCooperationsRows;
    }

    private Dictionary<Guid, Exact.Web.Api.Models.CustomerCooperation.Row> GetCustomerCooperations(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      string systemDivision,
      CacheSettings cacheSettings,
      ref long rowsRetrieved
      )
    {
      string queryUrl = $"/api/v1/{systemDivision}/workflow/CustomerCooperations?$select=*";
      ParameterList parameterList = null;
      QueryObject queryObject = null;

      var page = 0;

      var callsFresh = 0;
      var callsCache = 0;

      Dictionary<Guid, Exact.Web.Api.Models.CustomerCooperation.Row> result = new Dictionary<Guid, Exact.Web.Api.Models.CustomerCooperation.Row>(0);

      // Caps the number of fresh API calls per load.
      const int maxPages = 30;

      // Only calls not served from cache count toward maxPages, so cached pages can push the total
      // page count past 30. The loop also ends when queryUrl becomes null or empty.
      while(!string.IsNullOrEmpty(queryUrl) && callsFresh < maxPages)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Retrieve customer cooperations page #{page:N0} from '{queryUrl}'.",
          "itgeneor526",
          userId: UserInformation?.LogOnCode,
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

        // A null statistics result counts as a fresh call.
        if (statistics?.FromCache == true)
        {
          callsCache++;
        }
        else
        {
          ++callsFresh;
        }

        // A null page ends paging quietly with whatever rows were collected so far.
        if (rootObject == null)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "No customer cooperation data was found.",
            "itgeneor529",
            userId: UserInformation?.LogOnCode,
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

            // A next URL equal to the current one would repeat the same page forever, so it is
            // treated as a system error rather than looped on.
            if (nextUrl == queryUrl)
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor320",
                $"Current download URL '{queryUrl}' and next download URL '{nextUrl}' can not be identical.")
                ;
            }

            // A null or empty NextUrl marks the last page and ends the loop.
            queryUrl = nextUrl;

            int rowsDone = rootObject.Data.Rows.Count;

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Register {rowsDone:N0} additional system divisions.",
              "itgeneor527",
              userId: UserInformation?.LogOnCode,
              divisionCode: systemDivision,
              rows: rowsDone,
              data1: page
              );

            foreach (var customerCooperationRow in rootObject.Data.Rows)
            {
              try
              {
                // Any failure while adding a row is tagged with that row's Account and rethrown,
                // which aborts the whole load.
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
            // Missing Data or Rows also ends paging without an error.
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "No customer cooperation data rows were found.",
              "itgeneor528",
              userId: UserInformation?.LogOnCode,
              divisionCode: systemDivision,
              data1: page
              );
            queryUrl = null;
          }
        }

        page++;
      }

      // A non-empty queryUrl here means the loop stopped at maxPages. The partial result is still
      // returned, with no exception.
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

      return result;
    }
  }
}
