/*
 * Fills a partition's statistics for one Exact Online division with two kinds of figures: user
 * counts for the subscription's customer, and yearly transaction-line volumes. The volumes are
 * extrapolated from the reporting balance of the last financial period that ends on or before the
 * end of the reference year. The customer is resolved through SubscriptionCustomerId in Customers,
 * and its first active division is used to fetch users, retrying once with the maximum last-login
 * interval. The method then finds the financial period, pages through ReportingBalance for it, and
 * sums counts and amounts per transaction type. Each sum is scaled to a year and added to
 * NonStandardizedStatistics. A ValidationException from the volume part is logged and swallowed
 * for two message codes; otherwise it is enriched and rethrown.
 */
using System.Net.Http.Headers;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

using Exact.Web.Api.Models.FinancialPeriod;
using Exact.Web.Api.Models.ReportingBalance;
using Exact.Web.Api.Models.SystemDivision;


namespace Draritix.Data.Providers.ExactOnline;

public partial class ExactOnlineProvider
{
  #region Function LoadPartitionStatistics 
  /// <summary>
  ///   Statistical information about the partition.
  /// </summary>
  /// <param name="partition">Partition object to fill.</param>
  public void LoadPartitionStatistics(
    GlobalState           owner
  , ExecutionOptions      executionOptions
  , SqlExecutionStep?     sqlExecutionStep
  , Partition             partition
  , string                dataContainerId
  , string                providerShortName
  , IProviderManager      manager
  )
  {
    // Statistics are created only when absent, so existing statistics are reused and the figures
    // below are written into them.
    if (partition.Statistics == null)
    {
      partition.Statistics =
        new PartitionStatistics(
          owner
        , executionOptions
        , null
        , null
        , null
        , null
        );
    }

    // Without a subscription customer ID nothing can be resolved, so the method stops before any
    // request is made.
    var customerId =
      SubscriptionCustomerId
      ??
      throw new DraritixSystemException(
        owner
      , executionOptions
      , "itgenerr123"
      , "Customer ID missing."
      );

    if (Customers == null)
    {
      throw new DraritixSystemException(
        owner
      , executionOptions
      , "itgeneor762"
      , "Could not find customers."
      );
    }
    
    // The lookup by customer ID yields the customer's name, division count and the first active,
    // inactive and archived divisions used below.
    if (!Customers.TryGetValue(
          customerId
        , out var customerColumns) // Multidivision per subscriber owned by reseller shows multiple records.
       )
    {
      throw new DraritixSystemException(
        owner
      , executionOptions
      , "itgenerr124"
      , $"Could not find a customer with ID '{customerId}'."
      );
    }

    // The user lookup needs an active division, because FirstActive.Value is passed to it, so a
    // customer without one is rejected here.
    if (customerColumns.FirstActive == null)
    {
      throw new DraritixSystemException(
        owner
      , executionOptions
      , "itgenerr125"
      , $"Could not find an active division on customer with ID '{customerId}' and name '{customerColumns.Name}'. This customer has {customerColumns.DivisionCount:N0} divisions of which {customerColumns.FirstActive:N0} is the first active division, {customerColumns.FirstInactive:N0} the first inactive division and {customerColumns.FirstArchived:N0} the first archived division."
      );
    }

    ExactOnlineCustomerUsers customerUsers;

    // The first attempt uses LastLoginIntervalSecondsDefault, which is 5961600 seconds, that is 69
    // × 86400, or 69 days.
    try
    {
      // Drivers and VAT declaration people also need to log in.

      customerUsers =
        users.GetCustomerUsers(
          owner
        , executionOptions
        , this
        , customerId
        , customerColumns.FirstActive.Value
        , false
        , true
        , LastLoginIntervalSecondsDefault
        , true
        , true
        , null
        , true
        , sqlExecutionStep
        );
    }
    catch (Exception exception)
    {
      // The retry widens the interval to LastLoginIntervalSecondsMaximum, which is 31622400
      // seconds, that is 366 × 86400. If this also fails, the ValidationException carries the
      // first attempt's exception as inner exception, not the second one.
      try
      {
        customerUsers =
          users.GetCustomerUsers(
            owner
          , executionOptions
          , this
          , customerId
          , customerColumns.FirstActive.Value
          , false
          , true
          , LastLoginIntervalSecondsMaximum
          , true
          , true
          , null
          , true
          , sqlExecutionStep
          );
      }
      catch (Exception)
      { 
        // Prevent loss of root cause.
        
        throw new ValidationException(
          owner
        , executionOptions
        , "itgeneor233"
        , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor233_user_message")
        , null
        , null
        , null
        , exception
        );
      }
    }

    // The defined users are every entry returned, whatever their login or validity dates.
    partition.Statistics.NumberOfDefinedUsers = customerUsers.Users.Count;

    var nowUtc =
      DateTime.UtcNow;


    // A user counts as active only when it has a LastLogin and nowUtc lies in the half-open range
    // from StartDate to EndDate, with null meaning unbounded. A user whose EndDate equals nowUtc
    // is therefore not active.
    partition.Statistics.NumberOfActiveUsers =
      customerUsers.Users.Select(u => u.Value)
        .Count(
          u =>
            u.LastLogin != null && (u.StartDate == null || u.StartDate <= nowUtc) &&
            (u.EndDate == null           || u.EndDate   >  nowUtc));

    // The partition code is the division number in every URL path below and is also passed to
    // RestProvider as the division.
    var division = partition.Code;

    try
    {
      // Stepping back 31 days picks the reference year. Up to and including 31 January,
      // volumeEndDate falls in the previous December, so endOfLastYear is two calendar years back.
      // From 1 February it is the end of the previous year.
      DateTime volumeEndDate = DateTime.UtcNow.AddDays(-31);

      // The date is built at midnight, and its Kind is copied from the UTC value.
      var endOfLastYear   = new DateTime(volumeEndDate.Year - 1, 12, 31, 0, 0, 0, volumeEndDate.Kind);
      var where =
        $"EndDate le datetime'{DataUtility.ToRfc3339DateString(owner, executionOptions, endOfLastYear)}'";

      // Spaces in the filter are replaced by '+' for the query string. Ordering by EndDate
      // descending with $top=1 yields the latest period ending on or before endOfLastYear.
      var url =
        $"/api/v1/{division}/financial/FinancialPeriods/?$select=FinYear,FinPeriod,EndDate,StartDate&$filter={where.Replace(" ", "+")}&$orderby=EndDate+desc&$top=1";

      // Both the period request and every reporting-balance page share these permanent, at most
      // 30-day cache settings.
      CacheSettings cacheSettings = PredefinedCacheSettings.AllUserEnabledMax30DaysSettings
        .ClonePredefinedAndMerge(
          owner
        , executionOptions
        , CacheType.Permanent
        , IsPublicDataSource
        );

      QueryObject? queryObject   = null;
      
      var financialPeriodRetrieval =
        RestProvider.GetAndDeserializeJson<Exact.Web.Api.Models.FinancialPeriod.RootObject>(
          owner
        , executionOptions
        , sqlExecutionStep
        , url
        , null
        , out _
        , out var responseErrorProcessingInstructions
        , null
        , queryObject
        , division
        , cacheSettings
        , true
        , false
        , "application/json"
        , "ExactOnlineREST.Financial.FinancialPeriods.Licensing"
        , null
        , null
        , null
        , true
        , null
        );

      // A null result means the request failed, so any exception in the error instructions becomes
      // the inner exception.
      if (financialPeriodRetrieval == null)
      {
        Exception? e = responseErrorProcessingInstructions?.GetException(owner, executionOptions, null);

        throw new DraritixSystemException(
          owner
        , executionOptions
        , "itgeneor545"
        , "Could not retrieve list of financial periods."
        , null
        , null
        , null
        , e
        );
      }

      // When no period qualifies, no volume statistics are added and only the user counts set
      // above remain.
      Exact.Web.Api.Models.FinancialPeriod.Row? lastFinancialPeriodOfLastYear =
        financialPeriodRetrieval.Rows?.FirstOrDefault();
      
      if (lastFinancialPeriodOfLastYear != null)
      {
        // The request asks for a single row, so receiving more stops the method instead of picking
        // one of them.
        if (financialPeriodRetrieval.Rows?.Count > 1)
        {
          throw new DraritixSystemException(
            owner
          , executionOptions
          , "itgeneor312"
          , "Too many rows when determining last financial period of last completed year."
          );
        }

        // Financial period has x months in x years with financial periods.
        // Multiply by 12/x for comparison between 2021 (more than 12 months) and 2022 (less than 12 months).
        
        var daysCovered =
          (int)lastFinancialPeriodOfLastYear
            .EndDate
            .Subtract(lastFinancialPeriodOfLastYear.StartDate)
            .TotalDays +
          1; // Bug 27000: [ETL] [Exact Online data source] Onvoldoende precisie in berekening omzetvolume per administratie vereenvoudigt rekening.

        // Periods of 28 to 31 days count as monthly, with factor 12. Otherwise 365 / daysCovered
        // is decimal division: a 91-day quarter gives about 4.01 and a 120-day period about 3.04.
        decimal monthsInYear;

        // The day count is inclusive and truncated by the int cast. For example, a period from the
        // 1st to the 31st at midnight gives 30 + 1 = 31. A daysCovered of 0 would make the decimal
        // division throw DivideByZeroException.
        if (daysCovered >= 28 && daysCovered <= 31)
        {
          monthsInYear = 12;
        }
        else
        {
          monthsInYear = 365m / daysCovered;
        }

        // Counters are keyed by the mapped type name, and amounts by "BalanceType-TypeName", so
        // the same type splits per balance type.
        var counters =
          new Dictionary<string, long>(64);

        var amounts =
          new Dictionary<string, decimal>(64);

        // This first page is filtered on the period's FinYear and FinPeriod; later pages come from
        // NextUrl.
        var url0 =
          $"/api/v1/{division}/financial/ReportingBalance/?$select=Type,Count,BalanceType,Amount&$filter=ReportingYear+eq+{lastFinancialPeriodOfLastYear.FinYear}+and+ReportingPeriod+eq+{lastFinancialPeriodOfLastYear.FinPeriod}";

        // The loop follows NextUrl page by page and ends when it is null or empty, or when a
        // response has no Data.
        do
        {
          var reportingBalanceRetrieval =
            RestProvider.GetAndDeserializeJson<Exact.Web.Api.Models.ReportingBalance.RootObject>(
              owner
            , executionOptions
            , sqlExecutionStep
            , url0
            , null
            , out _
            , out var responseErrorProcessingInstructions0
            , null
            , queryObject
            , division
            , cacheSettings
            , true
            , false
            , "application/json"
            , "ExactOnlineREST.Financial.ReportingBalance.Licensing"
            , null
            , null
            , null
            , true
            , null
            );

          if (reportingBalanceRetrieval == null)
          {
            Exception? e = responseErrorProcessingInstructions0?.GetException(owner, executionOptions, null);

            throw new DraritixSystemException(
              owner
            , executionOptions
            , "itgeneor546"
            , "Could not retrieve division statistics."
            , null
            , null
            , null
            , e
            );
          }
          
          if (reportingBalanceRetrieval?.Data != null)
          {
            url0 = reportingBalanceRetrieval.Data.NextUrl;

            var rows = reportingBalanceRetrieval.Data.Rows;

            if (rows == null)
            {
              throw new DraritixSystemException(
                owner
                , executionOptions
                , "itgeneor913"
                , "Missing rows of reporting balance."
              );
            }

            foreach (var row0 in rows)
            {
              var balanceType = row0.BalanceType;
              var typing      = row0.Type;
              var count       = row0.Count;
              // Amounts are rounded to 5 decimals before summing, so sub-precision noise per row
              // does not accumulate.
              var amount      = decimal.Round(row0.Amount, 5);
              
              // Type codes missing from the mapping are pooled under "Unknown", so several
              // unmapped types add into one counter and one amount per balance type.
              if (!_salesForumPaymentTransCodeMapping.TryGetValue(typing, out var typingString))
              {
                typingString = "Unknown";
              }

              if (!counters.TryGetValue(typingString, out var counterEntry))
              {
                counterEntry = 0L;
              }

              counters[typingString] = counterEntry + count;

              // For example, BalanceType "B" with type name "Sales" gives the key "B-Sales", which
              // is lowercased later.
              var key = balanceType + "-" + typingString;

              if (!amounts.TryGetValue(key, out var amountEntry))
              {
                amountEntry = 0M;
              }

              amounts[key] = amountEntry + amount;
            }
          }
          else
          {
            url0 = null;
          }
        } while (!string.IsNullOrEmpty(url0));

        // The overall total adds each type's extrapolated value after its own truncation, so it
        // can be lower than extrapolating the raw total.
        long transactionLineQuantityOverall = 0;
        
        foreach (KeyValuePair<string, long> kvp0 in counters)
        {
          try
          {
            var key =
              $"exact-online-{kvp0.Key.ToLower()}-transaction-line-quantity-year"
            ;

            // For example, 1,000 lines in a monthly period give 1,000 × 12 = 12,000. In a 91-day
            // quarter they give 1,000 × 365/91 ≈ 4,010.99, truncated by the long cast to 4,010.
            var extrapolatedValue =
              (long)((decimal)kvp0.Value * monthsInYear);

            PartitionStatistic statistic =
              new PartitionStatistic
              (
                key,
                null,
                extrapolatedValue,
                true,
                true,
                false
              );

            partition.Statistics.NonStandardizedStatistics.AddOrKeep(
              owner,
              executionOptions,
              key,
              statistic);

            transactionLineQuantityOverall += extrapolatedValue;
          }
          catch (Exception ex)
          {
            // The failing key and value are attached to the exception's Data, and the bare throw
            // keeps the original stack trace.
            ex.Data.AddOrKeepUntyped(
              owner,
              executionOptions,
              "draritix-exactonline-get-partition-statistics-key",
              kvp0.Key,
              false
            );
            ex.Data.AddOrKeepUntyped(
              owner,
              executionOptions,
              "draritix-exactonline-get-partition-statistics-value",
              kvp0.Value,
              false
            );

            throw;
          }
        }

        {
          // The overall quantity is stored under a fixed key next to the per-type keys.
          var key =
            $"exact-online-overall-transaction-line-quantity-year"
          ;

          PartitionStatistic statistic =
            new PartitionStatistic
            (
              key,
              null,
              transactionLineQuantityOverall,
              true,
              true,
              false
            );

          partition.Statistics.NonStandardizedStatistics.AddOrKeep(
            owner,
            executionOptions,
            key,
            statistic
          );
        }
        
        // These totals hold truncated long values, so fractions of currency are dropped per key
        // before summing.
        long transactionLineAmountBalanceOverall = 0;
        long transactionLineAmountPlRubricOverall = 0;

        foreach (KeyValuePair<string, decimal> kvp1 in amounts)
        {
          try
          {
            var balance =
              kvp1.Key.ToLower();
            
            var key =
              $"exact-online-{balance}-transaction-line-amount-year"
            ;

            var extrapolatedValue =
              (long)((decimal)kvp1.Value * monthsInYear);

            PartitionStatistic statistic =
              new PartitionStatistic
              (
                key,
                null,
                extrapolatedValue,
                true,
                true,
                false
              );

            partition.Statistics.NonStandardizedStatistics.AddOrKeep(
              owner,
              executionOptions,
              key,
              statistic
            );

            // Lowercased keys starting with "b" go to the balance total. Every other key goes to
            // the P&L total, which is stored under the "w" key below.
            if ( balance.StartsWith("b"))
            {
              transactionLineAmountBalanceOverall += extrapolatedValue;
            }
            else
            {
              transactionLineAmountPlRubricOverall += extrapolatedValue;
            }
          }
          catch (Exception ex)
          {
            ex.Data.AddOrKeepUntyped(
              owner,
              executionOptions,
              "draritix-exactonline-get-partition-statistics-key",
              kvp1.Key,
              false
            );
            ex.Data.AddOrKeepUntyped(
              owner,
              executionOptions,
              "draritix-exactonline-get-partition-statistics-value",
              kvp1.Value,
              false
            );

            throw;
          }
        }
        
        {
          var key =
            $"exact-online-b-overall-transaction-line-amount-year"
          ;

          PartitionStatistic statistic =
            new PartitionStatistic
            (
              key,
              null,
              transactionLineAmountBalanceOverall,
              true,
              true,
              false
            );

          partition.Statistics.NonStandardizedStatistics.AddOrKeep(
            owner,
            executionOptions,
            key,
            statistic
          );
        }
        {
          var key =
            $"exact-online-w-overall-transaction-line-amount-year"
          ;

          PartitionStatistic statistic =
            new PartitionStatistic
            (
              key,
              null,
              transactionLineAmountPlRubricOverall,
              true,
              true,
              false
            );

          partition.Statistics.NonStandardizedStatistics.AddOrKeep(
            owner,
            executionOptions,
            key,
            statistic
          );
        }

        // This summary is written at debug level only after all volume statistics have been
        // stored.
        DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"Size statistics on division '{partition.Code}' of owner '{customerColumns.Name}' for SQL engine: owner has {partition.Statistics.NumberOfDefinedUsers:N0} users of which {partition.Statistics.NumberOfActiveUsers:N0} active, yearly total balance amount {transactionLineAmountBalanceOverall:N0} and P&L amount {transactionLineAmountPlRubricOverall} across {transactionLineQuantityOverall:N0} transaction lines."
        , "itgeneor537"
        , LoggingLevel.Debug
        , null
        , null
        , null
        , null
        , null
        , null
        , null
        , partition.Code
        , null
        , null
        , null
        , null
        , null, null, null, null, null, null, null, null
        , null, null, null
        , null
        , null
        , false
        , null
        , null
        );
      }
    }
    catch (ValidationException e)
    {
      // Only ValidationException is caught here, and only from the volume part. Every other
      // exception, and every failure in the user part, propagates unchanged.
      DraritixTrace.WriteLine(
        owner
      , executionOptions
      , $"Can not determine division volume statistics for {partition.Code} on data container ID '{dataContainerId}': {e}"
      , "itgeneor538"
      , LoggingLevel.Warning
      , null
      , null
      , null
      , null
      , null
      , null
      , null
      , partition.Code
      , null
      , null
      , null
      , null
      , null, null, null, null, null, null, null, null
      , null, null, null
      , null
      , null
      , false
      , null
      , null
      );

      // For these two codes the exception is swallowed, and the partition keeps its user counts
      // plus any volume statistics already added. Every other code gets the partition code, label
      // and data container attached and is rethrown.
      if (e.MessageCode != "itgenoda136" // Application not subscribed.
          &&
          e.MessageCode != "itgenoda330" // Membership lapsed.
         )
      {
        e.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-exactonline-get-partition-statistics-code",
          partition.Code,
          false
        );
        e.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-exactonline-get-partition-statistics-label",
          partition.Label,
          false
        );
        e.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-exactonline-get-partition-statistics-data-container",
          dataContainerId,
          false
        );
        
        throw;
      }
    }
  }
  #endregion Function LoadPartitionStatistics 

}
