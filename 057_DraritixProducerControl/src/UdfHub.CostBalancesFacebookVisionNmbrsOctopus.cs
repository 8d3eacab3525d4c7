using System;
using System.Diagnostics;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data.Udf;
using System.Linq;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control;

public sealed partial class UdfHub
{
  /// <summary>
  /// Gets a field of a cost unit and cost centre balance line over a range of reporting periods.
  /// </summary>
  /// <param name="fieldName">Field to return value from.</param>
  /// <param name="divisionCode">Code to identify object.</param>
  /// <param name="costUnitCode">Code to identify object.</param>
  /// <param name="costCentreCode">Code to identify object.</param>
  /// <param name="reportingYear">Reporting year.</param>
  /// <param name="reportingPeriodFrom">First Reporting period.</param>
  /// <param name="reportingPeriodTo">Last Reporting period.</param>
  /// <param name="glAccountCode">General ledger account code.</param>
  /// <param name="glAccountType">General ledger account type, short form.</param>
  /// <param name="glAccountBalanceType">General ledger account balance type.</param>
  /// <param name="reportingSchemeCode">Code to identify object.</param>
  /// <param name="classificationCode">General ledger classification code.</param>
  /// <param name="afterEntry">After entry data or just account data.</param>
  /// <param name="classificationLevelsIncluded">Number of classification levels included.</param>
  /// <param name="executionHint">API call option hints for execution query (uses Uri.Format()).</param>
  /// <param name="isNoValueNA"> Determines whether to return #N/A for no value.</param>
  /// <param name="resultAggregationMethod"> Determines the way to treat result aggregation.</param>
  /// <returns>
  /// An Excel-like object, possibly an error, requiring processing.
  /// </returns>
  [ExcelFunction("Server API command")]
#line 382 "./Producer/Producer.Control/Hub/UdfHub.tt"
  public object GetEolXmlCostUnitCostCentreBalanceLinePeriodInformation(
    [ExcelArgument(Description = "Field to return value from.")]
      string fieldName,
    [ExcelArgument(Description = "Code to identify object.")]
      string divisionCode,
    [ExcelArgument(Description = "Code to identify object.")]
      string costUnitCode,
    [ExcelArgument(Description = "Code to identify object.")]
      string costCentreCode,
    [ExcelArgument(Description = "Reporting year.")]
      long reportingYear,
    [ExcelArgument(Description = "First Reporting period.")]
      long reportingPeriodFrom,
    [ExcelArgument(Description = "Last Reporting period.")]
      long reportingPeriodTo,
    [ExcelArgument(Description = "General ledger account code.")]
      string glAccountCode,
    [ExcelArgument(Description = "General ledger account type, short form.")]
      string glAccountType,
    [ExcelArgument(Description = "General ledger account balance type.")]
      string glAccountBalanceType,
    [ExcelArgument(Description = "Code to identify object.")]
      string reportingSchemeCode,
    [ExcelArgument(Description = "General ledger classification code.")]
      string classificationCode,
    [ExcelArgument(Description = "After entry data or just account data.")]
      bool afterEntry,
    [ExcelArgument(Description = "Number of classification levels included.")]
      long classificationLevelsIncluded,
    [ExcelArgument(Description = "API call option hints for execution query (uses Uri.Format()).")]
      string executionHint,
    [ExcelArgument(Description="Determines whether to return #N/A for no value." ,Name="isNoValueNA")] bool isNoValueNA =false,
    [ExcelArgument(Description="Determines the way to treat result aggregation." ,Name="resultAggregationMethod")] Draritix.Data.ResultAggregationMethod resultAggregationMethod =Draritix.Data.ResultAggregationMethod.All
  )
  {
    // Runs before the try block, so a missing module ends the call without the logging in the
    // finally block being reached.
    CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_cost_centre_financial_period");

    // Declarations
    object returnValue = null;
    // Taken before the try block so the finally block always has a start time to log, even when
    // the call ends early or throws.
    DateTime executionStart = DateTime.UtcNow;
    // Every exit below, including cache hits, early error returns and exceptions, passes through
    // the finally block and is logged once.
    try
    {
      // Execution
      divisionCode =
        UdfExactOnline.Current.GetActivePartition(
          ownerStatic
        , executionOptionsStatic
        , divisionCode
        );

      // Start manual adjustments
      {
        // The reporting scheme is resolved only when a classification code is given. Without one,
        // the caller's reportingSchemeCode is passed on unchanged, even if empty.
        if (!string.IsNullOrEmpty(classificationCode))
        {
          // This runs after the division code has been replaced by the active partition, so the
          // scheme is looked up for the resolved division rather than for the raw cell argument.
          object reportingSchemeCodeValue =
            GetEolRestMainReportingSchemeCode(
              ownerStatic
            , executionOptionsStatic
            , divisionCode
            , reportingSchemeCode
            , executionHint
            );

          // On error, just return.
          if (UdfUtilities.IsExcelError(reportingSchemeCodeValue))
          {
            // A lookup error is handed back as the cell's error before the cache is touched, so
            // nothing is stored for this input and the next recalculation tries again. returnValue
            // is still null here, so the log records no result.
            return UdfUtilities.UnwrapUS(reportingSchemeCodeValue);
          }
          // The "as" cast gives null when the lookup returns a non-string value, and the empty
          // check below then treats it as undeterminable.
          reportingSchemeCode = reportingSchemeCodeValue as string;

          // A classification without a reporting scheme cannot be queried, so this throws instead
          // of sending the remote call an empty scheme. The exception leaves through the finally
          // block and is still logged.
          if (string.IsNullOrEmpty(reportingSchemeCode))
          {
            // The code itgenude030 is specific to this function; the single-year variant uses
            // itgenude031, so a logged error shows which function failed.
            throw new DraritixSystemException(ownerStatic, executionOptionsStatic, "itgenude030", $"Reporting scheme code for division '{divisionCode}' can not be determined.");
          }
        }
      }
      // End manual adjustments

      // Query
      var queryCacheId =
        UdfUtilities.GetFingerprint(
          ownerStatic
          , executionOptionsStatic
          , "GetEolXmlCostUnitCostCentreBalanceLinePeriodInformation"
    , new object[]{   fieldName
    , divisionCode
    , costUnitCode
    , costCentreCode
    , reportingYear
    , reportingPeriodFrom
    , reportingPeriodTo
    , glAccountCode
    , glAccountType
    , glAccountBalanceType
    , reportingSchemeCode
    , classificationCode
    , afterEntry
    , classificationLevelsIncluded
    , executionHint
    , isNoValueNA
    , resultAggregationMethod
    }
  );

      // Lookup happens only when result caching is enabled in the global configuration. Storing
      // further down does not check this flag, so entries are still written while lookups are
      // switched off.
      var cachedResult =
        IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(queryCacheId)
          : null
          ;

      // Both the entry and its value must be present; an entry without a value counts as a miss
      // and falls through to the remote call.
      if (cachedResult != null && cachedResult.Value != null)
      {
        // On a hit the cached value is returned as stored, without the ToExcelValue conversion
        // applied to fresh results. returnValue stays null, so the log shows no result for cache
        // hits.
        return cachedResult.Value.ReturnValue;
      }

      // The resolved division code and, when a classification was given, the resolved reporting
      // scheme are passed here. These are the same values that went into the fingerprint, so the
      // cache key and the query agree.
      returnValue =
        UdfExactOnline.Current.GetEolXmlCostUnitCostCentreBalanceLinePeriodInformation(

    ownerStatic,
    executionOptionsStatic,
      fieldName,
      divisionCode,
      costUnitCode,
      costCentreCode,
      reportingYear,
      reportingPeriodFrom,
      reportingPeriodTo,
      glAccountCode,
      glAccountType,
      glAccountBalanceType,
      reportingSchemeCode,
      classificationCode,
      afterEntry,
      classificationLevelsIncluded,
      executionHint,
      isNoValueNA,
      resultAggregationMethod
      );

      // If not an error, store in cache.
      if (!UdfUtilities.IsExcelError(returnValue))
      {
        {
          // Create a new cache entry.
          UdfFunctionCacheEntryValue cacheEntryValue = new UdfFunctionCacheEntryValue(queryCacheId, returnValue);

          // The entry's size estimate comes from the cache value itself and is computed once, at
          // the moment of storing.
          var storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(cacheEntryValue, null, cacheEntryValue.GetEstimatedSizeBytes());

          // The key is the fingerprint built from every argument, including isNoValueNA and
          // resultAggregationMethod. Calls that differ only in those flags therefore get separate
          // cache entries.
          UdfFunctionCache.Current
                          .Store(
                           ownerStatic,
                           executionOptionsStatic,
                           queryCacheId,
                           storageEntry
                           )
            ;
        }
      }

      // Return result to user.
      return UdfUtilities.UnwrapUS(returnValue);
    }
    finally
    {
      // The log argument list is positional. Here the period range is included, but glAccountCode,
      // glAccountType, afterEntry and classificationLevelsIncluded are not passed, so calls
      // differing only in those look the same in the log. The scheme code logged is the resolved
      // one.
      UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlCostUnitCostCentreBalanceLinePeriodInformation", null, fieldName, divisionCode, executionStart, returnValue, executionHint, costUnitCode, costCentreCode, reportingYear, reportingPeriodFrom, reportingPeriodTo, glAccountBalanceType, reportingSchemeCode, classificationCode, null, null);
    }
  }
  #line default

  /// <summary>
  /// Gets a field of a cost unit and cost centre balance line for a reporting year.
  /// </summary>
  /// <param name="fieldName">Field to return value from.</param>
  /// <param name="divisionCode">Code to identify object.</param>
  /// <param name="costUnitCode">Code to identify object.</param>
  /// <param name="costCentreCode">Code to identify object.</param>
  /// <param name="reportingYear">Reporting year.</param>
  /// <param name="glAccountCode">General ledger account code.</param>
  /// <param name="glAccountType">General ledger account type, short form.</param>
  /// <param name="glAccountBalanceType">General ledger account balance type.</param>
  /// <param name="reportingSchemeCode">Code to identify object.</param>
  /// <param name="classificationCode">General ledger classification code.</param>
  /// <param name="afterEntry">After entry data or just account data.</param>
  /// <param name="classificationLevelsIncluded">Number of classification levels included.</param>
  /// <param name="executionHint">API call option hints for execution query (uses Uri.Format()).</param>
  /// <param name="isNoValueNA"> Determines whether to return #N/A for no value.</param>
  /// <param name="resultAggregationMethod"> Determines the way to treat result aggregation.</param>
  /// <returns>
  /// An Excel-like object, possibly an error, requiring processing.
  /// </returns>
  [ExcelFunction("Server API command")]
#line 449 "./Producer/Producer.Control/Hub/UdfHub.tt"
  public object GetEolXmlCostUnitCostCentreBalanceLineInformation(
    [ExcelArgument(Description = "Field to return value from.")]
      string fieldName,
    [ExcelArgument(Description = "Code to identify object.")]
      string divisionCode,
    [ExcelArgument(Description = "Code to identify object.")]
      string costUnitCode,
    [ExcelArgument(Description = "Code to identify object.")]
      string costCentreCode,
    [ExcelArgument(Description = "Reporting year.")]
      long reportingYear,
    [ExcelArgument(Description = "General ledger account code.")]
      string glAccountCode,
    [ExcelArgument(Description = "General ledger account type, short form.")]
      string glAccountType,
    [ExcelArgument(Description = "General ledger account balance type.")]
      string glAccountBalanceType,
    [ExcelArgument(Description = "Code to identify object.")]
      string reportingSchemeCode,
    [ExcelArgument(Description = "General ledger classification code.")]
      string classificationCode,
    [ExcelArgument(Description = "After entry data or just account data.")]
      bool afterEntry,
    [ExcelArgument(Description = "Number of classification levels included.")]
      long classificationLevelsIncluded,
    [ExcelArgument(Description = "API call option hints for execution query (uses Uri.Format()).")]
      string executionHint,
    [ExcelArgument(Description="Determines whether to return #N/A for no value." ,Name="isNoValueNA")] bool isNoValueNA =false,
    [ExcelArgument(Description="Determines the way to treat result aggregation." ,Name="resultAggregationMethod")] Draritix.Data.ResultAggregationMethod resultAggregationMethod =Draritix.Data.ResultAggregationMethod.All
  )
  {
    // Uses the same module key as the period-range variant, so enabling one of the two enables
    // both.
    CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_cost_centre_financial_period");

    // Declarations
    object returnValue = null;
    // Taken before the try block so the finally block can always log the duration.
    DateTime executionStart = DateTime.UtcNow;
    // Every exit below, including cache hits and exceptions, is logged by the finally block.
    try
    {
      // Execution
      divisionCode =
        UdfExactOnline.Current.GetActivePartition(
          ownerStatic
        , executionOptionsStatic
        , divisionCode
        );

      // Start manual adjustments
      {
        // As in the period-range variant, the reporting scheme is resolved only when a
        // classification code is given.
        if (!string.IsNullOrEmpty(classificationCode))
        {
          // Runs after the division has been resolved to the active partition, so the scheme
          // belongs to the resolved division.
          object reportingSchemeCodeValue =
            GetEolRestMainReportingSchemeCode(
              ownerStatic
            , executionOptionsStatic
            , divisionCode
            , reportingSchemeCode
            , executionHint
            );

          // On error, just return.
          if (UdfUtilities.IsExcelError(reportingSchemeCodeValue))
          {
            // The error is returned before any caching, so a failed scheme lookup is retried on
            // the next calculation.
            return UdfUtilities.UnwrapUS(reportingSchemeCodeValue);
          }
          // A non-string result becomes null and is caught by the empty check below.
          reportingSchemeCode = reportingSchemeCodeValue as string;

          // Stops a classification query from going out with no scheme code.
          if (string.IsNullOrEmpty(reportingSchemeCode))
          {
            // The code itgenude031 separates this function's failure from itgenude030 in the
            // period-range variant.
            throw new DraritixSystemException(ownerStatic, executionOptionsStatic, "itgenude031", $"Reporting scheme code for division '{divisionCode}' can not be determined.");
          }
        }
      }
      // End manual adjustments

      // Query
      var queryCacheId =
        UdfUtilities.GetFingerprint(
          ownerStatic
          , executionOptionsStatic
          , "GetEolXmlCostUnitCostCentreBalanceLineInformation"
    , new object[]{   fieldName
    , divisionCode
    , costUnitCode
    , costCentreCode
    , reportingYear
    , glAccountCode
    , glAccountType
    , glAccountBalanceType
    , reportingSchemeCode
    , classificationCode
    , afterEntry
    , classificationLevelsIncluded
    , executionHint
    , isNoValueNA
    , resultAggregationMethod
    }
  );

      // Lookup happens only when result caching is enabled; storing below does not depend on this
      // flag.
      var cachedResult =
        IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(queryCacheId)
          : null
          ;

      // An entry without a value is treated as a miss.
      if (cachedResult != null && cachedResult.Value != null)
      {
        // Returned without ToExcelValue, and returnValue stays null for the log.
        return cachedResult.Value.ReturnValue;
      }

      // Receives the same resolved division and scheme values that went into the fingerprint.
      returnValue =
        UdfExactOnline.Current.GetEolXmlCostUnitCostCentreBalanceLineInformation(

    ownerStatic,
    executionOptionsStatic,
      fieldName,
      divisionCode,
      costUnitCode,
      costCentreCode,
      reportingYear,
      glAccountCode,
      glAccountType,
      glAccountBalanceType,
      reportingSchemeCode,
      classificationCode,
      afterEntry,
      classificationLevelsIncluded,
      executionHint,
      isNoValueNA,
      resultAggregationMethod
      );

      // If not an error, store in cache.
      if (!UdfUtilities.IsExcelError(returnValue))
      {
        {
          // Create a new cache entry.
          UdfFunctionCacheEntryValue cacheEntryValue = new UdfFunctionCacheEntryValue(queryCacheId, returnValue);

          // The size estimate is taken from the cache value when it is stored.
          var storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(cacheEntryValue, null, cacheEntryValue.GetEstimatedSizeBytes());

          // The key covers all arguments, including the NA and aggregation flags.
          UdfFunctionCache.Current
                          .Store(
                           ownerStatic,
                           executionOptionsStatic,
                           queryCacheId,
                           storageEntry
                           )
            ;
        }
      }

      // Return result to user.
      return UdfUtilities.UnwrapUS(returnValue);
    }
    finally
    {
      // Positional log arguments. There is no period range here, so the slots after
      // classificationCode are filled with nulls to keep the same arity as the other calls.
      UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlCostUnitCostCentreBalanceLineInformation", null, fieldName, divisionCode, executionStart, returnValue, executionHint, costUnitCode, costCentreCode, reportingYear, glAccountBalanceType, reportingSchemeCode, classificationCode, null, null, null, null);
    }
  }
  #line default

  /// <summary>
  /// Gets a field of the matching transaction lines.
  /// </summary>
  /// <param name="fieldName">Field to return value from.</param>
  /// <param name="divisionCode">Code to identify object.</param>
  /// <param name="projectCode">Code to identify object.</param>
  /// <param name="dateFrom">Date of the beginning of the series.</param>
  /// <param name="dateTo">Date of the end of the series..</param>
  /// <param name="glAccountCode">General ledger account code.</param>
  /// <param name="accountCode">Code to identify object.</param>
  /// <param name="itemCode">Item code.</param>
  /// <param name="assetCode">Asset code.</param>
  /// <param name="costCenterCode">Code to identify object.</param>
  /// <param name="costUnitCode">Code to identify object.</param>
  /// <param name="currencyCode">Currency code.</param>
  /// <param name="journalCode">Journal code.</param>
  /// <param name="vatCode">VAT code.</param>
  /// <param name="trackingNumber">Sales invoice number from the website.</param>
  /// <param name="serialNumber">Serial production number.</param>
  /// <param name="paymentReference">Payment reference.</param>
  /// <param name="yourRef">Your reference.</param>
  /// <param name="reportingYear">Reporting year.</param>
  /// <param name="reportingPeriodFrom">First Reporting period.</param>
  /// <param name="reportingPeriodTo">Last Reporting period.</param>
  /// <param name="entryNumberFrom">Minimum entry number..</param>
  /// <param name="entryNumberTo">Maximum entry number..</param>
  /// <param name="invoiceNumberFrom">Smallest invoice number..</param>
  /// <param name="invoiceNumberTo">Largest invoice number..</param>
  /// <param name="executionHint">API call option hints for execution query (uses Uri.Format()).</param>
  /// <param name="isNoValueNA"> Determines whether to return #N/A for no value.</param>
  /// <param name="resultAggregationMethod"> Determines the way to treat result aggregation.</param>
  /// <returns>
  /// An Excel-like object, possibly an error, requiring processing.
  /// </returns>
#line 81 "./Producer/Producer.Control/Hub/UdfHub.tt"
  public object GetEolRestTransactionLineInformation(
    [ExcelArgument(Description = "Field to return value from.")]
      string fieldName,
    [ExcelArgument(Description = "Code to identify object.")]
      string divisionCode,
    [ExcelArgument(Description = "Code to identify object.")]
      string projectCode,
    [ExcelArgument(Description = "Date of the beginning of the series.")]
      DateTime dateFrom,
    [ExcelArgument(Description = "Date of the end of the series..")]
      DateTime dateTo,
    [ExcelArgument(Description = "General ledger account code.")]
      string glAccountCode,
    [ExcelArgument(Description = "Code to identify object.")]
      string accountCode,
    [ExcelArgument(Description = "Item code.")]
      string itemCode,
    [ExcelArgument(Description = "Asset code.")]
      string assetCode,
    [ExcelArgument(Description = "Code to identify object.")]
      string costCenterCode,
    [ExcelArgument(Description = "Code to identify object.")]
      string costUnitCode,
    [ExcelArgument(Description = "Currency code.")]
      string currencyCode,
    [ExcelArgument(Description = "Journal code.")]
      string journalCode,
    [ExcelArgument(Description = "VAT code.")]
      string vatCode,
    [ExcelArgument(Description = "Sales invoice number from the website.")]
      string trackingNumber,
    [ExcelArgument(Description = "Serial production number.")]
      string serialNumber,
    [ExcelArgument(Description = "Payment reference.")]
      string paymentReference,
    [ExcelArgument(Description = "Your reference.")]
      string yourRef,
    [ExcelArgument(Description = "Reporting year.")]
      long reportingYear,
    [ExcelArgument(Description = "First Reporting period.")]
      long reportingPeriodFrom,
    [ExcelArgument(Description = "Last Reporting period.")]
      long reportingPeriodTo,
    [ExcelArgument(Description = "Minimum entry number..")]
      int entryNumberFrom,
    [ExcelArgument(Description = "Maximum entry number..")]
      int entryNumberTo,
    [ExcelArgument(Description = "Smallest invoice number..")]
      int invoiceNumberFrom,
    [ExcelArgument(Description = "Largest invoice number..")]
      int invoiceNumberTo,
    [ExcelArgument(Description = "API call option hints for execution query (uses Uri.Format()).")]
      string executionHint,
    [ExcelArgument(Description="Determines whether to return #N/A for no value." ,Name="isNoValueNA")] bool isNoValueNA =false,
    [ExcelArgument(Description="Determines the way to treat result aggregation." ,Name="resultAggregationMethod")] Draritix.Data.ResultAggregationMethod resultAggregationMethod =Draritix.Data.ResultAggregationMethod.All
    )
  {
    // Unlike the functions above, this one measures its time with a stopwatch and logs cache and
    // network flags alongside the result.
    CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_transaction_line");

    // Declarations
    bool cacheHit = false;
    // Starts as true, so an exception thrown before the remote call completes is logged as needing
    // a network call.
    bool networkCallRequired = true;

    // Stays null for cache hits and for exceptions, so the log then carries no result value.
    object returnValue = null;
    // Kept alongside the stopwatch: the wall-clock start is logged, and the stopwatch supplies the
    // elapsed time.
    DateTime executionStart = DateTime.UtcNow;
    // Started before the try block, so the elapsed time covers partition resolution,
    // fingerprinting and the remote call.
    Stopwatch stopwatch = new Stopwatch();
    stopwatch.Start();
    // The finally block stops the stopwatch before logging, so every exit path reports a duration.
    try
    {
      // Execution
      divisionCode =
        UdfExactOnline.Current.GetActivePartition(
          ownerStatic
        , executionOptionsStatic
        , divisionCode
        );
      // Query
      var queryCacheId =
        UdfUtilities.GetFingerprint(
          ownerStatic
          , executionOptionsStatic
          , "GetEolRestTransactionLineInformation"
    , new object[]{   fieldName
    , divisionCode
    , projectCode
    , dateFrom
    , dateTo
    , glAccountCode
    , accountCode
    , itemCode
    , assetCode
    , costCenterCode
    , costUnitCode
    , currencyCode
    , journalCode
    , vatCode
    , trackingNumber
    , serialNumber
    , paymentReference
    , yourRef
    , reportingYear
    , reportingPeriodFrom
    , reportingPeriodTo
    , entryNumberFrom
    , entryNumberTo
    , invoiceNumberFrom
    , invoiceNumberTo
    , executionHint
    , isNoValueNA
    , resultAggregationMethod
    }
  );

      // Lookup happens only when result caching is enabled. The division code was resolved above
      // before being fingerprinted, so the key uses the active partition rather than the raw
      // argument.
      var cachedResult =
        IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(queryCacheId)
          : null
          ;

      // An entry without a value falls through to the remote call.
      if (cachedResult != null && cachedResult.Value != null)
      {
        // These two flags are the only record of a hit, because returnValue is left null on this
        // path.
        cacheHit = true;
        // Set together with cacheHit, so the log shows a hit as a call with no network traffic.
        networkCallRequired = false;

        // The cached value is returned without ToExcelValue.
        return cachedResult.Value.ReturnValue;
      }

      // Date, entry-number and invoice-number ranges are passed as given; the shown code does not
      // check their order or defaults.
      returnValue =
        UdfExactOnline.Current.GetEolRestTransactionLineInformation(

    ownerStatic,
    executionOptionsStatic,
      fieldName,
      divisionCode,
      projectCode,
      dateFrom,
      dateTo,
      glAccountCode,
      accountCode,
      itemCode,
      assetCode,
      costCenterCode,
      costUnitCode,
      currencyCode,
      journalCode,
      vatCode,
      trackingNumber,
      serialNumber,
      paymentReference,
      yourRef,
      reportingYear,
      reportingPeriodFrom,
      reportingPeriodTo,
      entryNumberFrom,
      entryNumberTo,
      invoiceNumberFrom,
      invoiceNumberTo,
      executionHint,
      isNoValueNA,
      resultAggregationMethod
      );

      // If not an error, store in cache.
      networkCallRequired = UdfUtilities.IsExcelError(returnValue);

      // networkCallRequired is reused here: after the remote call it is true exactly when the
      // result is an Excel error. Error results are therefore logged with the flag set and are
      // never cached. A successful result clears the flag even though a network call was made.
      if (!networkCallRequired)
      {
        {
          // Create a new cache entry.
          UdfFunctionCacheEntryValue cacheEntryValue = new UdfFunctionCacheEntryValue(queryCacheId, returnValue);

          // The size estimate comes from the new cache value.
          var storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(cacheEntryValue, null, cacheEntryValue.GetEstimatedSizeBytes());

          // Stored even when cache lookup is disabled, because only the lookup checks the
          // configuration flag.
          UdfFunctionCache.Current
                          .Store(
                           ownerStatic,
                           executionOptionsStatic,
                           queryCacheId,
                           storageEntry
                           )
            ;
        }
      }

      // Return result to user.
      return UdfUtilities.UnwrapUS(returnValue);
    }
    finally
    {
      // Stopped before logging so the elapsed time excludes the logging itself.
      stopwatch.Stop();
      // This log call has a different layout from the other functions: it adds the hit flag, the
      // network flag and the elapsed time, and ends with a constant false. The argument order must
      // follow that layout. Only the filters up to currencyCode are logged.
      UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolRestTransactionLineInformation", null, fieldName, divisionCode, executionStart, cacheHit, networkCallRequired, stopwatch.Elapsed, returnValue, executionHint, projectCode, dateFrom, dateTo, glAccountCode, accountCode, itemCode, assetCode, costCenterCode, costUnitCode, currencyCode, false);
    }
  }
  #line default

  /// <summary>
  /// Gets a field of the current Facebook user.
  /// </summary>
  /// <param name="fieldName">Field to return value from.</param>
  /// <param name="executionHint">API call option hints for execution query (uses Uri.Format()).</param>
  /// <param name="isNoValueNA"> Determines whether to return #N/A for no value.</param>
  /// <param name="resultAggregationMethod"> Determines the way to treat result aggregation.</param>
  /// <returns>
  /// An Excel-like object, possibly an error, requiring processing.
  /// </returns>
#line 227 "./Producer/Producer.Control/Hub/UdfHub.tt"
  public object GetFacebookMeInformation(
    string fieldName,
    string executionHint,
    bool isNoValueNA,
    ResultAggregationMethod resultAggregationMethod
    )
  {
    // This module key is shared by both Facebook functions.
    CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_facebook");

    // Declarations

    object returnValue = null;
    // Taken before the try block for the log in the finally block.
    DateTime executionStart = DateTime.UtcNow;
    // This function has no division or company to resolve, so the fingerprint is built directly
    // from the arguments.
    try
    {
      // Query
      var queryCacheId =
        UdfUtilities.GetFingerprint(
          ownerStatic
          , executionOptionsStatic
          , "GetFacebookMeInformation"
    , new object[]{   fieldName
    , executionHint
    , isNoValueNA
    , resultAggregationMethod
    }
  );

      // Lookup happens only when result caching is enabled.
      var cachedResult =
        IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(queryCacheId)
          : null
          ;

      // An entry without a value counts as a miss.
      if (cachedResult != null && cachedResult.Value != null)
      {
        // The cached value is returned unconverted, and returnValue stays null for the log.
        return cachedResult.Value.ReturnValue;
      }

      // isNoValueNA and resultAggregationMethod have no defaults in this signature, so every
      // caller must supply them.
      returnValue =
        UdfFacebook.Current.GetFacebookMeInformation(

    ownerStatic,
    executionOptionsStatic,
      fieldName,
      executionHint,
      isNoValueNA,
      resultAggregationMethod
      );

      // If not an error, store in cache.
      if (!UdfUtilities.IsExcelError(returnValue))
      {
        {
          // Create a new cache entry.
          UdfFunctionCacheEntryValue cacheEntryValue = new UdfFunctionCacheEntryValue(queryCacheId, returnValue);

          // The size estimate is taken from the new cache value.
          var storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(cacheEntryValue, null, cacheEntryValue.GetEstimatedSizeBytes());

          // The key holds only the field, hint and flags. Every call for the same field shares one
          // entry until the cache drops it.
          UdfFunctionCache.Current
                          .Store(
                           ownerStatic,
                           executionOptionsStatic,
                           queryCacheId,
                           storageEntry
                           )
            ;
        }
      }

      // Return result to user.
      return UdfUtilities.UnwrapUS(returnValue);
    }
    finally
    {
      // No division or object code applies here, so those slots are logged as null.
      UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetFacebookMeInformation", null, fieldName, null, executionStart, returnValue, executionHint, null, null, null, null, null, null, null, null, null, null);
    }
  }
  #line default

  /// <summary>
  /// Gets a field of a Facebook ad account.
  /// </summary>
  /// <param name="fieldName">Field to return value from.</param>
  /// <param name="accountId">Identifier of the account for extraction.</param>
  /// <param name="executionHint">API call option hints for execution query (uses Uri.Format()).</param>
  /// <param name="isNoValueNA"> Determines whether to return #N/A for no value.</param>
  /// <param name="resultAggregationMethod"> Determines the way to treat result aggregation.</param>
  /// <returns>
  /// An Excel-like object, possibly an error, requiring processing.
  /// </returns>
#line 256 "./Producer/Producer.Control/Hub/UdfHub.tt"
  public object GetFacebookAdAccountInformation(
    string fieldName,
    [ExcelArgument(Description = "Identifier of the account for extraction.")]
string accountId,
 string executionHint,
    bool isNoValueNA,
    ResultAggregationMethod resultAggregationMethod
    )
  {
    // Shares its module key with the current-user function.
    CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_facebook");

    // Declarations

    object returnValue = null;
    // Taken before the try block for the log in the finally block.
    DateTime executionStart = DateTime.UtcNow;
    // The account id goes into the fingerprint, so each account is cached separately.
    try
    {
      // Query
      var queryCacheId =
        UdfUtilities.GetFingerprint(
          ownerStatic
          , executionOptionsStatic
          , "GetFacebookAdAccountInformation"
    , new object[]{   fieldName
    , accountId
    , executionHint
    , isNoValueNA
    , resultAggregationMethod
    }
  );

      // Lookup happens only when result caching is enabled.
      var cachedResult =
        IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(queryCacheId)
          : null
          ;

      // An entry without a value counts as a miss.
      if (cachedResult != null && cachedResult.Value != null)
      {
        // Returned unconverted, with returnValue left null for the log.
        return cachedResult.Value.ReturnValue;
      }

      // The account id is passed through as given; the shown code neither resolves nor checks it.
      returnValue =
        UdfFacebook.Current.GetFacebookAdAccountInformation(

    ownerStatic,
    executionOptionsStatic,
      fieldName,
      accountId,
      executionHint,
      isNoValueNA,
      resultAggregationMethod
      );

      // If not an error, store in cache.
      if (!UdfUtilities.IsExcelError(returnValue))
      {
        {
          // Create a new cache entry.
          UdfFunctionCacheEntryValue cacheEntryValue = new UdfFunctionCacheEntryValue(queryCacheId, returnValue);

          // The size estimate is taken from the new cache value.
          var storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(cacheEntryValue, null, cacheEntryValue.GetEstimatedSizeBytes());

          // Stored even when lookups are disabled.
          UdfFunctionCache.Current
                          .Store(
                           ownerStatic,
                           executionOptionsStatic,
                           queryCacheId,
                           storageEntry
                           )
            ;
        }
      }

      // Return result to user.
      return UdfUtilities.UnwrapUS(returnValue);
    }
    finally
    {
      // accountId is not among the logged arguments, so different accounts cannot be told apart in
      // the log.
      UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetFacebookAdAccountInformation", null, fieldName, null, executionStart, returnValue, executionHint, null, null, null, null, null, null, null, null, null, null);
    }
  }
  #line default

  /// <summary>
  /// Gets a field of an application.
  /// </summary>
  /// <param name="fieldName">Field to return value from.</param>
  /// <param name="applicationCode">Application code to show details about. Leave empty for current application.</param>
  /// <param name="isNoValueNA"> Determines whether to return #N/A for no value.</param>
  /// <param name="resultAggregationMethod"> Determines the way to treat result aggregation.</param>
  /// <returns>
  /// An Excel-like object, possibly an error, requiring processing.
  /// </returns>
#line 394 "./Producer/Producer.Control/Hub/UdfHub.tt"
  public object GetProducerApplicationInformation(
    [ExcelArgument(Description = "Field to return value from.")]
      string fieldName,
    [ExcelArgument(Description = "Application code to show details about. Leave empty for current application.")]
      string applicationCode,
    [ExcelArgument(Description="Determines whether to return #N/A for no value." ,Name="isNoValueNA")] bool isNoValueNA,
    [ExcelArgument(Description="Determines the way to treat result aggregation." ,Name="resultAggregationMethod")] Draritix.Data.ResultAggregationMethod resultAggregationMethod =Draritix.Data.ResultAggregationMethod.First)
  {
    // Has no cache and no fingerprint: every call goes to the remote source, and the aggregation
    // method defaults to First instead of All.
    CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_producer_application");

    // Declarations

    object returnValue = null;
    // Taken before the try block for the log in the finally block.
    DateTime executionStart = DateTime.UtcNow;
    // The raw result, including any error, goes straight through ToExcelValue.
    try
    {
      // Execution
      returnValue =
        UdfDraritixProducer.Current.GetProducerApplicationInformation(

    ownerStatic,
    executionOptionsStatic,
      fieldName,
      applicationCode,
      isNoValueNA,
      resultAggregationMethod
      );

      // Return result to user.
      return UdfUtilities.UnwrapUS(returnValue);
    }
    finally
    {
      // No execution hint exists here, so null fills its slot and applicationCode moves into the
      // first object-code slot.
      UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetProducerApplicationInformation", null, fieldName, null, executionStart, returnValue, null, applicationCode, null, null, null, null, null, null, null, null, null);
    }
  }
  #line default

  /// <summary>
  /// Gets a field of a project.
  /// </summary>
  /// <param name="fieldName">Field to return value from.</param>
  /// <param name="projectCode">Project code to show details about. Leave empty for current project.</param>
  /// <param name="isNoValueNA"> Determines whether to return #N/A for no value.</param>
  /// <param name="resultAggregationMethod"> Determines the way to treat result aggregation.</param>
  /// <returns>
  /// An Excel-like object, possibly an error, requiring processing.
  /// </returns>
#line 362 "./Producer/Producer.Control/Hub/UdfHub.tt"
  public object GetVisionProjectInformation(
    [ExcelArgument(Description = "Field to return value from.")]
      string fieldName,
    [ExcelArgument(Description = "Project code to show details about. Leave empty for current project.")]
      string projectCode,
    [ExcelArgument(Description="Determines whether to return #N/A for no value." ,Name="isNoValueNA")] bool isNoValueNA,
    [ExcelArgument(Description="Determines the way to treat result aggregation." ,Name="resultAggregationMethod")] Draritix.Data.ResultAggregationMethod resultAggregationMethod =Draritix.Data.ResultAggregationMethod.First)
  {
    // Has no cache and defaults aggregation to First, like the application function.
    CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_vision_project");

    // Declarations

    object returnValue = null;
    // Taken before the try block for the log in the finally block.
    DateTime executionStart = DateTime.UtcNow;
    // Every call reaches the remote source, because this function does no cache lookup.
    try
    {
      // Execution
      returnValue =
        UdfDraritixVision.Current.GetVisionProjectInformation(

    ownerStatic,
    executionOptionsStatic,
      fieldName,
      projectCode,
      isNoValueNA,
      resultAggregationMethod
      );

      // Return result to user.
      return UdfUtilities.UnwrapUS(returnValue);
    }
    finally
    {
      // projectCode is logged in the first object-code slot, with null in place of the hint.
      UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetVisionProjectInformation", null, fieldName, null, executionStart, returnValue, null, projectCode, null, null, null, null, null, null, null, null, null);
    }
  }
  #line default

  /// <summary>
  /// Gets a field of a process.
  /// </summary>
  /// <param name="fieldName">Field to return value from.</param>
  /// <param name="processCode">Process code to get details about.</param>
  /// <param name="isNoValueNA"> Determines whether to return #N/A for no value.</param>
  /// <param name="resultAggregationMethod"> Determines the way to treat result aggregation.</param>
  /// <returns>
  /// An Excel-like object, possibly an error, requiring processing.
  /// </returns>
#line 362 "./Producer/Producer.Control/Hub/UdfHub.tt"
  public object GetVisionProcessInformation(
    [ExcelArgument(Description = "Field to return value from.")]
      string fieldName,
    [ExcelArgument(Description = "Process code to get details about.")]
      string processCode,
    [ExcelArgument(Description="Determines whether to return #N/A for no value." ,Name="isNoValueNA")] bool isNoValueNA,
    [ExcelArgument(Description="Determines the way to treat result aggregation." ,Name="resultAggregationMethod")] Draritix.Data.ResultAggregationMethod resultAggregationMethod =Draritix.Data.ResultAggregationMethod.First)
  {
    // Has its own module key, separate from the Vision project function.
    CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_vision_process");

    // Declarations

    object returnValue = null;
    // Taken before the try block for the log in the finally block.
    DateTime executionStart = DateTime.UtcNow;
    // Uncached, so each recalculation queries the remote source again.
    try
    {
      // Execution
      returnValue =
        UdfDraritixVision.Current.GetVisionProcessInformation(

    ownerStatic,
    executionOptionsStatic,
      fieldName,
      processCode,
      isNoValueNA,
      resultAggregationMethod
      );

      // Return result to user.
      return UdfUtilities.UnwrapUS(returnValue);
    }
    finally
    {
      // processCode takes the first object-code slot in the log.
      UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetVisionProcessInformation", null, fieldName, null, executionStart, returnValue, null, processCode, null, null, null, null, null, null, null, null, null);
    }
  }
  #line default

  /// <summary>
  /// Gets a field of the Nmbrs debtors.
  /// </summary>
  /// <param name="fieldName">Veldnaam van de objecteigenschap.</param>
  /// <param name="executionHint">Hints voor het uitvoeren van deze applicatie-programmeerinterface-aanroep (gebruikt Uri.Format()).</param>
  /// <param name="isNoValueNA">Retourneer #N/B voor geen waarde.</param>
  /// <param name="resultAggregationMethod">Bepaal de wijze waarop omgegaan wordt met resultaataggregatie.</param>
  /// <returns>Een resultaat in de vorm van een Microsoft Officecel-object, mogelijk een fout, dat verwerkt moet worden.</returns>
#line 80 "./Producer/Producer.Nmbrs/Hub/UdfHub.tt"
  public object GetNmbrsDebtorsInformation(
    [ExcelArgument(Description = "Veldnaam van de objecteigenschap.")]
      string fieldName,
    [ExcelArgument(Description = "Hints voor het uitvoeren van deze applicatie-programmeerinterface-aanroep (gebruikt Uri.Format()).")]
      string executionHint,
    [ExcelArgument(Description="Retourneer #N/B voor geen waarde." ,Name="isNoValueNA")]
      bool isNoValueNA,
    [ExcelArgument(Description="Bepaal de wijze waarop omgegaan wordt met resultaataggregatie." ,Name="resultAggregationMethod")]
      Draritix.Data.ResultAggregationMethod resultAggregationMethod)
  {
    // This Nmbrs function has neither a company nor any other key to resolve; only the field, hint
    // and flags vary.
    CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_nmbrs_debtor");

    // Stays null on cache hits and on exceptions, so those log entries carry no result.
    object returnValue = null;
    // Taken before the try block for the log in the finally block.
    DateTime executionStart = DateTime.UtcNow;
    try
    {
      // No "Query" step precedes this call: the fingerprint is built directly from the raw
      // arguments.
      var queryCacheId =
        UdfUtilities.GetFingerprint(
          ownerStatic
          , executionOptionsStatic
          , "GetNmbrsDebtorsInformation"
    , new object[]{   fieldName
    , executionHint
    , isNoValueNA
    , resultAggregationMethod
    }
  );

      // Lookup happens only when result caching is enabled.
      var cachedResult =
        IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(queryCacheId)
          : null
          ;

      // An entry without a value counts as a miss.
      if (cachedResult != null && cachedResult.Value != null)
      {
        // Returned unconverted.
        return cachedResult.Value.ReturnValue;
      }

      // All four parameters are required; this signature gives no defaults.
      returnValue =
        UdfNmbrs.Current.GetNmbrsDebtorsInformation(

    ownerStatic,
    executionOptionsStatic,
      fieldName,
      executionHint,
      isNoValueNA,
      resultAggregationMethod
      );

      // If not an error, store in cache.
      if (!UdfUtilities.IsExcelError(returnValue))
      {
        {
          // Create a new cache entry.
          UdfFunctionCacheEntryValue cacheEntryValue = new UdfFunctionCacheEntryValue(queryCacheId, returnValue);

          // The size estimate is taken from the new cache value.
          var storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(cacheEntryValue, null, cacheEntryValue.GetEstimatedSizeBytes());

          // Stored even when lookups are disabled.
          UdfFunctionCache.Current
                          .Store(
                           ownerStatic,
                           executionOptionsStatic,
                           queryCacheId,
                           storageEntry
                           )
            ;
        }
      }

      // Return result to user.
      return UdfUtilities.UnwrapUS(returnValue);
    }
    finally
    {
      // Only the hint is logged beyond the field name; every object slot is null.
      UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetNmbrsDebtorsInformation", null, fieldName, null, executionStart, returnValue, executionHint, null, null, null, null, null, null, null, null, null, null);
    }
  }
  #line default

  /// <summary>
  /// Gets a field of an Nmbrs company.
  /// </summary>
  /// <param name="fieldName">Veldnaam van de objecteigenschap.</param>
  /// <param name="companyId">Company Id</param>
  /// <param name="executionHint">Hints voor het uitvoeren van deze applicatie-programmeerinterface-aanroep (gebruikt Uri.Format()).</param>
  /// <param name="isNoValueNA">Retourneer #N/B voor geen waarde.</param>
  /// <param name="resultAggregationMethod">Bepaal de wijze waarop omgegaan wordt met resultaataggregatie.</param>
  /// <returns>Een resultaat in de vorm van een Microsoft Officecel-object, mogelijk een fout, dat verwerkt moet worden.</returns>
#line 134 "./Producer/Producer.Nmbrs/Hub/UdfHub.tt"
  public object GetNmbrsCyteMexrmation(
    [ExcelArgument(Description = "Veldnaam van de objecteigenschap.")]
      string fieldName,
    [ExcelArgument(Description = "Company Id")]
      string companyId,
    [ExcelArgument(Description = "Hints voor het uitvoeren van deze applicatie-programmeerinterface-aanroep (gebruikt Uri.Format()).")]
      string executionHint,
    [ExcelArgument(Description="Retourneer #N/B voor geen waarde." ,Name="isNoValueNA")]
      bool isNoValueNA,
    [ExcelArgument(Description="Bepaal de wijze waarop omgegaan wordt met resultaataggregatie." ,Name="resultAggregationMethod")]
      Draritix.Data.ResultAggregationMethod resultAggregationMethod)
  {
    // Uses a module key separate from the debtor function.
    CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_nmbrs_company");

    // Stays null on cache hits and on exceptions.
    object returnValue = null;
    // Taken before the try block for the log in the finally block.
    DateTime executionStart = DateTime.UtcNow;
    try
    {
      // Must run before the fingerprint is built. An empty company id is replaced by the default
      // company, so an empty argument and an explicit default id share one cache entry.
      companyId =
        UdfNmbrs.Current.GetDefaultCompany(
          ownerStatic
        , executionOptionsStatic
        , companyId
        );

      // Uses the resolved company id, not the argument as typed.
      var queryCacheId =
        UdfUtilities.GetFingerprint(
          ownerStatic
          , executionOptionsStatic
          , "GetNmbrsCyteMexrmation"
    , new object[]{   fieldName
    , companyId
    , executionHint
    , isNoValueNA
    , resultAggregationMethod
    }
  );

      // Lookup happens only when result caching is enabled.
      var cachedResult =
        IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(queryCacheId)
          : null
          ;

      // An entry without a value counts as a miss.
      if (cachedResult != null && cachedResult.Value != null)
      {
        // Returned unconverted.
        return cachedResult.Value.ReturnValue;
      }

      // Receives the same resolved company id that was fingerprinted.
      returnValue =
        UdfNmbrs.Current.GetNmbrsCyteMexrmation(

    ownerStatic,
    executionOptionsStatic,
      fieldName,
      companyId,
      executionHint,
      isNoValueNA,
      resultAggregationMethod
      );

      // If not an error, store in cache.
      if (!UdfUtilities.IsExcelError(returnValue))
      {
        {
          // Create a new cache entry.
          UdfFunctionCacheEntryValue cacheEntryValue = new UdfFunctionCacheEntryValue(queryCacheId, returnValue);

          // The size estimate is taken from the new cache value.
          var storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(cacheEntryValue, null, cacheEntryValue.GetEstimatedSizeBytes());

          // Stored even when lookups are disabled.
          UdfFunctionCache.Current
                          .Store(
                           ownerStatic,
                           executionOptionsStatic,
                           queryCacheId,
                           storageEntry
                           )
            ;
        }
      }

      // Return result to user.
      return UdfUtilities.UnwrapUS(returnValue);
    }
    finally
    {
      // The resolved company id fills both the division slot and the first object slot of the log.
      UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetNmbrsCyteMexrmation", null, fieldName, companyId, executionStart, returnValue, executionHint, companyId, null, null, null, null, null, null, null, null, null);
    }
  }
  #line default

  /// <summary>
  /// Gets a field of an Octopus company.
  /// </summary>
  /// <param name="fieldName">Veldnaam van de objecteigenschap.</param>
  /// <param name="companyCode">Bedrijfscode</param>
  /// <param name="executionHint">Hints voor het uitvoeren van deze applicatie-programmeerinterface-aanroep (gebruikt Uri.Format()).</param>
  /// <param name="isNoValueNA">Retourneer #N/B voor geen waarde.</param>
  /// <param name="resultAggregationMethod">Bepaal de wijze waarop omgegaan wordt met resultaataggregatie.</param>
  /// <returns>
  /// Een resultaat in de vorm van een Microsoft Officecel-object, mogelijk een fout, dat verwerkt moet worden.
  /// </returns>
#line 76 "./Producer/Producer.Octopus/Hub/UdfHub.tt"
  public object GetOctopusCyteMexrmation(
    [ExcelArgument(Description = "Veldnaam van de objecteigenschap.")]
      string fieldName,
    [ExcelArgument(Description = "Bedrijfscode")]
      string companyCode,
    [ExcelArgument(Description = "Hints voor het uitvoeren van deze applicatie-programmeerinterface-aanroep (gebruikt Uri.Format()).")]
      string executionHint,
    [ExcelArgument(Description="Retourneer #N/B voor geen waarde." ,Name="isNoValueNA")]
      bool isNoValueNA,
    [ExcelArgument(Description="Bepaal de wijze waarop omgegaan wordt met resultaataggregatie." ,Name="resultAggregationMethod")]
      Draritix.Data.ResultAggregationMethod resultAggregationMethod)
  {
    // All Octopus functions share this module key, so they are enabled or disabled together.
    CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_octopus");

    // Stays null on cache hits and on exceptions.
    object returnValue = null;
    // Taken before the try block for the log in the finally block.
    DateTime executionStart = DateTime.UtcNow;
    try
    {
      // Unlike the Nmbrs company function, no default company is resolved. An empty company code
      // is fingerprinted and passed on as it is.
      var queryCacheId =
        UdfUtilities.GetFingerprint(
          ownerStatic
          , executionOptionsStatic
          , "GetOctopusCyteMexrmation"
    , new object[]{   fieldName
    , companyCode
    , executionHint
    , isNoValueNA
    , resultAggregationMethod
    }
  );

      // Lookup happens only when result caching is enabled.
      var cachedResult =
        IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(queryCacheId)
          : null
          ;

      // An entry without a value counts as a miss.
      if (cachedResult != null && cachedResult.Value != null)
      {
        // Returned unconverted.
        return cachedResult.Value.ReturnValue;
      }

      // companyCode is passed through unchanged.
      returnValue =
        UdfOctopus.Current.GetOctopusCyteMexrmation(

    ownerStatic,
    executionOptionsStatic,
      fieldName,
      companyCode,
      executionHint,
      isNoValueNA,
      resultAggregationMethod
      );

      // If not an error, store in cache.
      if (!UdfUtilities.IsExcelError(returnValue))
      {
        {
          // Create a new cache entry.
          UdfFunctionCacheEntryValue cacheEntryValue = new UdfFunctionCacheEntryValue(queryCacheId, returnValue);

          // The size estimate is taken from the new cache value.
          var storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(cacheEntryValue, null, cacheEntryValue.GetEstimatedSizeBytes());

          // Stored even when lookups are disabled.
          UdfFunctionCache.Current
                          .Store(
                           ownerStatic,
                           executionOptionsStatic,
                           queryCacheId,
                           storageEntry
                           )
            ;
        }
      }

      // Return result to user.
      return UdfUtilities.UnwrapUS(returnValue);
    }
    finally
    {
      // companyCode takes the first object slot in the log.
      UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetOctopusCyteMexrmation", null, fieldName, null, executionStart, returnValue, executionHint, companyCode, null, null, null, null, null, null, null, null, null);
    }
  }
  #line default

  /// <summary>
  /// Gets a field of an Octopus book year.
  /// </summary>
  /// <param name="fieldName">Veldnaam van de objecteigenschap.</param>
  /// <param name="companyCode">Bedrijfscode</param>
  /// <param name="bookyearDescription">Boekjaaromschrijving</param>
  /// <param name="executionHint">Hints voor het uitvoeren van deze applicatie-programmeerinterface-aanroep (gebruikt Uri.Format()).</param>
  /// <param name="isNoValueNA">Retourneer #N/B voor geen waarde.</param>
  /// <param name="resultAggregationMethod">Bepaal de wijze waarop omgegaan wordt met resultaataggregatie.</param>
  /// <returns>
  /// Een resultaat in de vorm van een Microsoft Officecel-object, mogelijk een fout, dat verwerkt moet worden.
  /// </returns>
#line 135 "./Producer/Producer.Octopus/Hub/UdfHub.tt"
  public object GetOctopusBookyearInformation(
    [ExcelArgument(Description = "Veldnaam van de objecteigenschap.")]
      string fieldName,
    [ExcelArgument(Description = "Bedrijfscode")]
      string companyCode,
    [ExcelArgument(Description = "Boekjaaromschrijving")]
      string bookyearDescription,
    [ExcelArgument(Description = "Hints voor het uitvoeren van deze applicatie-programmeerinterface-aanroep (gebruikt Uri.Format()).")]
      string executionHint,
    [ExcelArgument(Description="Retourneer #N/B voor geen waarde." ,Name="isNoValueNA")]
      bool isNoValueNA,
    [ExcelArgument(Description="Bepaal de wijze waarop omgegaan wordt met resultaataggregatie." ,Name="resultAggregationMethod")]
      Draritix.Data.ResultAggregationMethod resultAggregationMethod)
  {
    // Shares the Octopus module key.
    CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_octopus");

    // Stays null on cache hits and on exceptions.
    object returnValue = null;
    // Taken before the try block for the log in the finally block.
    DateTime executionStart = DateTime.UtcNow;
    try
    {
      // The book year is keyed by its description text, so descriptions that differ only in
      // spelling or case give separate cache entries, depending on how the fingerprint treats
      // strings.
      var queryCacheId =
        UdfUtilities.GetFingerprint(
          ownerStatic
          , executionOptionsStatic
          , "GetOctopusBookyearInformation"
    , new object[]{   fieldName
    , companyCode
    , bookyearDescription
    , executionHint
    , isNoValueNA
    , resultAggregationMethod
    }
  );

      // Lookup happens only when result caching is enabled.
      var cachedResult =
        IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(queryCacheId)
          : null
          ;

      // An entry without a value counts as a miss.
      if (cachedResult != null && cachedResult.Value != null)
      {
        // Returned unconverted.
        return cachedResult.Value.ReturnValue;
      }

      // Company code and description are passed through unchanged.
      returnValue =
        UdfOctopus.Current.GetOctopusBookyearInformation(

    ownerStatic,
    executionOptionsStatic,
      fieldName,
      companyCode,
      bookyearDescription,
      executionHint,
      isNoValueNA,
      resultAggregationMethod
      );

      // If not an error, store in cache.
      if (!UdfUtilities.IsExcelError(returnValue))
      {
        {
          // Create a new cache entry.
          UdfFunctionCacheEntryValue cacheEntryValue = new UdfFunctionCacheEntryValue(queryCacheId, returnValue);

          // The size estimate is taken from the new cache value.
          var storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(cacheEntryValue, null, cacheEntryValue.GetEstimatedSizeBytes());

          // Stored even when lookups are disabled.
          UdfFunctionCache.Current
                          .Store(
                           ownerStatic,
                           executionOptionsStatic,
                           queryCacheId,
                           storageEntry
                           )
            ;
        }
      }

      // Return result to user.
      return UdfUtilities.UnwrapUS(returnValue);
    }
    finally
    {
      // The company code and description occupy the first two object slots of the log.
      UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetOctopusBookyearInformation", null, fieldName, null, executionStart, returnValue, executionHint, companyCode, bookyearDescription, null, null, null, null, null, null, null, null);
    }
  }
  #line default

  /// <summary>
  /// Gets a field of an Octopus VAT code.
  /// </summary>
  /// <param name="fieldName">Veldnaam van de objecteigenschap.</param>
  /// <param name="companyCode">Bedrijfscode</param>
  /// <param name="vatCode">BTW-code</param>
  /// <param name="executionHint">Hints voor het uitvoeren van deze applicatie-programmeerinterface-aanroep (gebruikt Uri.Format()).</param>
  /// <param name="isNoValueNA">Retourneer #N/B voor geen waarde.</param>
  /// <param name="resultAggregationMethod">Bepaal de wijze waarop omgegaan wordt met resultaataggregatie.</param>
  /// <returns>
  /// Een resultaat in de vorm van een Microsoft Officecel-object, mogelijk een fout, dat verwerkt moet worden.
  /// </returns>
#line 196 "./Producer/Producer.Octopus/Hub/UdfHub.tt"
  public object GetOctopusVatCodeInformation(
    [ExcelArgument(Description = "Veldnaam van de objecteigenschap.")]
      string fieldName,
    [ExcelArgument(Description = "Bedrijfscode")]
      string companyCode,
    [ExcelArgument(Description = "BTW-code")]
      string vatCode,
    [ExcelArgument(Description = "Hints voor het uitvoeren van deze applicatie-programmeerinterface-aanroep (gebruikt Uri.Format()).")]
      string executionHint,
    [ExcelArgument(Description="Retourneer #N/B voor geen waarde." ,Name="isNoValueNA")]
      bool isNoValueNA,
    [ExcelArgument(Description="Bepaal de wijze waarop omgegaan wordt met resultaataggregatie." ,Name="resultAggregationMethod")]
      Draritix.Data.ResultAggregationMethod resultAggregationMethod)
  {
    // Shares the Octopus module key.
    CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_octopus");

    // Stays null on cache hits and on exceptions.
    object returnValue = null;
    // Taken before the try block for the log in the finally block.
    DateTime executionStart = DateTime.UtcNow;
    try
    {
      // The key includes the company, so the same VAT code in two companies is cached separately.
      var queryCacheId =
        UdfUtilities.GetFingerprint(
          ownerStatic
          , executionOptionsStatic
          , "GetOctopusVatCodeInformation"
    , new object[]{   fieldName
    , companyCode
    , vatCode
    , executionHint
    , isNoValueNA
    , resultAggregationMethod
    }
  );

      // Lookup happens only when result caching is enabled.
      var cachedResult =
        IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(queryCacheId)
          : null
          ;

      // An entry without a value counts as a miss.
      if (cachedResult != null && cachedResult.Value != null)
      {
        // Returned unconverted.
        return cachedResult.Value.ReturnValue;
      }

      // Both codes are passed through unchanged.
      returnValue =
        UdfOctopus.Current.GetOctopusVatCodeInformation(

    ownerStatic,
    executionOptionsStatic,
      fieldName,
      companyCode,
      vatCode,
      executionHint,
      isNoValueNA,
      resultAggregationMethod
      );

      // If not an error, store in cache.
      if (!UdfUtilities.IsExcelError(returnValue))
      {
        {
          // Create a new cache entry.
          UdfFunctionCacheEntryValue cacheEntryValue = new UdfFunctionCacheEntryValue(queryCacheId, returnValue);

          // The size estimate is taken from the new cache value.
          var storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(cacheEntryValue, null, cacheEntryValue.GetEstimatedSizeBytes());

          // Stored even when lookups are disabled.
          UdfFunctionCache.Current
                          .Store(
                           ownerStatic,
                           executionOptionsStatic,
                           queryCacheId,
                           storageEntry
                           )
            ;
        }
      }

      // Return result to user.
      return UdfUtilities.UnwrapUS(returnValue);
    }
    finally
    {
      // The company code and VAT code fill the first two object slots of the log.
      UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetOctopusVatCodeInformation", null, fieldName, null, executionStart, returnValue, executionHint, companyCode, vatCode, null, null, null, null, null, null, null, null);
    }
  }
  #line default

  /// <summary>
  /// Gets a field of an Octopus product.
  /// </summary>
  /// <param name="fieldName">Veldnaam van de objecteigenschap.</param>
  /// <param name="companyCode">Bedrijfscode</param>
  /// <param name="productKeyId">Artikelcode</param>
  /// <param name="executionHint">Hints voor het uitvoeren van deze applicatie-programmeerinterface-aanroep (gebruikt Uri.Format()).</param>
  /// <param name="isNoValueNA">Retourneer #N/B voor geen waarde.</param>
  /// <param name="resultAggregationMethod">Bepaal de wijze waarop omgegaan wordt met resultaataggregatie.</param>
  /// <returns>
  /// Een resultaat in de vorm van een Microsoft Officecel-object, mogelijk een fout, dat verwerkt moet worden.
  /// </returns>
#line 255 "./Producer/Producer.Octopus/Hub/UdfHub.tt"
  public object GetOctopusProductInformation(
    [ExcelArgument(Description = "Veldnaam van de objecteigenschap.")]
      string fieldName,
    [ExcelArgument(Description = "Bedrijfscode")]
      string companyCode,
    [ExcelArgument(Description = "Artikelcode")]
      long productKeyId,
    [ExcelArgument(Description = "Hints voor het uitvoeren van deze applicatie-programmeerinterface-aanroep (gebruikt Uri.Format()).")]
      string executionHint,
    [ExcelArgument(Description="Retourneer #N/B voor geen waarde." ,Name="isNoValueNA")]
      bool isNoValueNA,
    [ExcelArgument(Description="Bepaal de wijze waarop omgegaan wordt met resultaataggregatie." ,Name="resultAggregationMethod")]
      Draritix.Data.ResultAggregationMethod resultAggregationMethod)
  {
    // Shares the Octopus module key.
    CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_octopus");

    // Stays null on cache hits and on exceptions.
    object returnValue = null;
    // Taken before the try block for the log in the finally block.
    DateTime executionStart = DateTime.UtcNow;
    try
    {
      // The product key is a long, so it is fingerprinted as a number, not as text.
      var queryCacheId =
        UdfUtilities.GetFingerprint(
          ownerStatic
          , executionOptionsStatic
          , "GetOctopusProductInformation"
    , new object[]{   fieldName
    , companyCode
    , productKeyId
    , executionHint
    , isNoValueNA
    , resultAggregationMethod
    }
  );

      // Lookup happens only when result caching is enabled.
      var cachedResult =
        IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(queryCacheId)
          : null
          ;

      // An entry without a value counts as a miss.
      if (cachedResult != null && cachedResult.Value != null)
      {
        // Returned unconverted.
        return cachedResult.Value.ReturnValue;
      }

      // The product key is passed through unchanged; zero or negative values are not checked here.
      returnValue =
        UdfOctopus.Current.GetOctopusProductInformation(

    ownerStatic,
    executionOptionsStatic,
      fieldName,
      companyCode,
      productKeyId,
      executionHint,
      isNoValueNA,
      resultAggregationMethod
      );

      // If not an error, store in cache.
      if (!UdfUtilities.IsExcelError(returnValue))
      {
        {
          // Create a new cache entry.
          UdfFunctionCacheEntryValue cacheEntryValue = new UdfFunctionCacheEntryValue(queryCacheId, returnValue);

          // The size estimate is taken from the new cache value.
          var storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(cacheEntryValue, null, cacheEntryValue.GetEstimatedSizeBytes());

          // Stored even when lookups are disabled.
          UdfFunctionCache.Current
                          .Store(
                           ownerStatic,
                           executionOptionsStatic,
                           queryCacheId,
                           storageEntry
                           )
            ;
        }
      }

      // Return result to user.
      return UdfUtilities.UnwrapUS(returnValue);
    }
    finally
    {
      // The numeric product key is boxed into the second object slot of the log.
      UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetOctopusProductInformation", null, fieldName, null, executionStart, returnValue, executionHint, companyCode, productKeyId, null, null, null, null, null, null, null, null);
    }
  }
  #line default

  /// <summary>
  /// Gets a field of an Octopus book year period.
  /// </summary>
  /// <param name="fieldName">Veldnaam van de objecteigenschap.</param>
  /// <param name="companyCode">Bedrijf code</param>
  /// <param name="bookyearPeriod">Administratieperiode</param>
  /// <param name="executionHint">Hints voor het uitvoeren van deze applicatie-programmeerinterface-aanroep (gebruikt Uri.Format()).</param>
  /// <param name="isNoValueNA">Retourneer #N/B voor geen waarde.</param>
  /// <param name="resultAggregationMethod">Bepaal de wijze waarop omgegaan wordt met resultaataggregatie.</param>
  /// <returns>
  /// Een resultaat in de vorm van een Microsoft Officecel-object, mogelijk een fout, dat verwerkt moet worden.
  /// </returns>
#line 316 "./Producer/Producer.Octopus/Hub/UdfHub.tt"
  public object GetOctopusBookyearPeriodInformation(
    [ExcelArgument(Description = "Veldnaam van de objecteigenschap.")]
      string fieldName,
    [ExcelArgument(Description = "Bedrijf code")]
      string companyCode,
    [ExcelArgument(Description = "Administratieperiode")]
      long bookyearPeriod,
    [ExcelArgument(Description = "Hints voor het uitvoeren van deze applicatie-programmeerinterface-aanroep (gebruikt Uri.Format()).")]
      string executionHint,
    [ExcelArgument(Description="Retourneer #N/B voor geen waarde." ,Name="isNoValueNA")]
      bool isNoValueNA,
    [ExcelArgument(Description="Bepaal de wijze waarop omgegaan wordt met resultaataggregatie." ,Name="resultAggregationMethod")]
      Draritix.Data.ResultAggregationMethod resultAggregationMethod)
  {
    // Shares the Octopus module key.
    CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_octopus");

    // Stays null on cache hits and on exceptions.
    object returnValue = null;
    // Taken before the try block for the log in the finally block.
    DateTime executionStart = DateTime.UtcNow;
    try
    {
      // The period is a long and is fingerprinted as a number, together with the company code.
      var queryCacheId =
        UdfUtilities.GetFingerprint(
          ownerStatic
          , executionOptionsStatic
          , "GetOctopusBookyearPeriodInformation"
    , new object[]{   fieldName
    , companyCode
    , bookyearPeriod
    , executionHint
    , isNoValueNA
    , resultAggregationMethod
    }
  );

      // Lookup happens only when result caching is enabled.
      var cachedResult =
        IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(queryCacheId)
          : null
          ;

      // An entry without a value counts as a miss.
      if (cachedResult != null && cachedResult.Value != null)
      {
        // Returned unconverted.
        return cachedResult.Value.ReturnValue;
      }

      // The period is passed through without a range check.
      returnValue =
        UdfOctopus.Current.GetOctopusBookyearPeriodInformation(

    ownerStatic,
    executionOptionsStatic,
      fieldName,
      companyCode,
      bookyearPeriod,
      executionHint,
      isNoValueNA,
      resultAggregationMethod
      );

      // If not an error, store in cache.
      if (!UdfUtilities.IsExcelError(returnValue))
      {
        {
          // Create a new cache entry.
          UdfFunctionCacheEntryValue cacheEntryValue = new UdfFunctionCacheEntryValue(queryCacheId, returnValue);

          // The size estimate is taken from the new cache value.
          var storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(cacheEntryValue, null, cacheEntryValue.GetEstimatedSizeBytes());

          // Stored even when lookups are disabled.
          UdfFunctionCache.Current
                          .Store(
                           ownerStatic,
                           executionOptionsStatic,
                           queryCacheId,
                           storageEntry
                           )
            ;
        }
      }

      // Return result to user.
      return UdfUtilities.UnwrapUS(returnValue);
    }
    finally
    {
      // The company code and period occupy the first two object slots of the log.
      UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetOctopusBookyearPeriodInformation", null, fieldName, null, executionStart, returnValue, executionHint, companyCode, bookyearPeriod, null, null, null, null, null, null, null, null);
    }
  }
  #line default
}
