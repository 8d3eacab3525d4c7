/*
 * Exposes Excel worksheet functions that fetch Exact Online data for items, item prices, item
 * accounts, cost units, cost centres, cost unit and cost centre balance totals, reporting schemes
 * and G/L transaction lines. Each function follows the same pipeline: an access check, then
 * timing, resolving the division through GetActivePartition, building a fingerprint key, returning
 * a cached value on a hit, or else calling the matching UdfExactOnline.Current method, caching any
 * result that is not an Excel error, and returning it unwrapped. A finally block reports timing,
 * cache use and error state to HandleExternalAccess after every call. The balance-totals and
 * transaction-line functions first resolve the main reporting scheme through a nested lookup that
 * writes no measurement record. ownerStatic, executionOptionsStatic, IsCacheReadEnabled and
 * UdfFunctionCache.Current are shared by all of them.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// User Defined Functions in Excel for Draritix Control for Exact Online and its functionality.
    /// </summary>
    public sealed partial class UdfHub
    {
        #region UDFs
        
        /// <summary>
        /// Get Exact Online XML item information and export as table.
        /// </summary>
        /// <param name="fieldName">Name of the field to return.</param>
        /// <param name="divisionCode">Administration or division code.</param>
        /// <param name="itemCode">Item code.</param>
        /// <param name="executionHint">Optional hints to prevent recalculations.</param>
        /// <param name="isNoValueNA">When <c>true</c> no value returns #N/A.</param>
        /// <param name="resultAggregationMethod">Method in case multiple results are available.</param>
        /// <returns>XLOBCell.</returns>
        public object GetEolXmlItemInformation(
          [ExternalFunctionParameterType(ExternalFunctionParameterType.XmlTableLineMethod)][ExternalFunctionParameterSqlValue("select e.IncomeVatCode, e.StatisticalCode from eol_item_information e where e.ItemCode = :itemCode")][ExternalFunctionParameterDecoration("select column_name value from all_tab_columns where table_name = 'EOL_ITEM_INFORMATION' order by column_id")] string fieldName,
          string divisionCode,
          string itemCode,
          string executionHint,
          [ExcelFunctionParameter(ExcelFunctionParameterKind.Option)] bool isNoValueNA = false,
          [ExcelFunctionParameter(ExcelFunctionParameterKind.Option)] ResultAggregationMethod resultAggregationMethod = 0
          )
      {
        // CheckAccess runs before the stopwatch starts and before the try block. Anything it
        // throws therefore leaves without a measurement-log record and without reaching the
        // finally block. Each function passes its own key string here.
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_item");

        // Becomes true only on the cache-hit branch; the finally block reports it so the log can
        // tell cached answers from fetched ones.
        bool blnCacheUsed = false;
        // Starts as true so that an exception thrown before IsExcelError classifies the result is
        // logged as an error. Only the cache-hit branch and the classification step below ever
        // clear it.
        var blnErrorOccurred = true;
        // tmeBegin records the UTC start time, and the Stopwatch measures the duration separately;
        // both go to HandleExternalAccess in the finally block.
        DateTime tmeBegin = DateTime.UtcNow;
        var ostMeasure = new Stopwatch();
        ostMeasure.Start();

        // result stays null on the cache-hit path and whenever an exception occurs before the data
        // call returns, so the finally block then logs a null result.
        object result = default;

        try
        {
            // The division is replaced before anything else uses it, so the fingerprint, the data
            // call and the log entry all see the value returned by GetActivePartition rather than
            // the raw argument.
            divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

            // Every argument forwarded to the data call is also part of the fingerprint. A
            // parameter added to this method needs to be added here too, or calls that differ only
            // in that parameter could map to the same cache key.
            string functionCacheKey = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlItemInformation",
                        fieldName,
                        divisionCode,
                        itemCode,
                        executionHint,
                        isNoValueNA,
                        resultAggregationMethod);

            // When IsCacheReadEnabled is false, no lookup happens and entry is null. The store
            // further down does not check this flag, so fetched results are still written to the
            // cache while reads are switched off.
            var entry = !IsCacheReadEnabled ? null : UdfFunctionCache.Current.LookupEntry(functionCacheKey);

            // A hit needs both a non-null entry and a non-null Value. An entry whose Value is null
            // falls through to a fresh fetch, which then stores a new entry under the same key.
            if (entry is not null)
            {
              UdfFunctionCacheEntryValue value = entry.Value;

              if (value is not null)
              {
                blnCacheUsed = true;
                blnErrorOccurred = false;
                // The cached value is returned as stored, without the UnwrapUS call used on the
                // fresh path. The finally block still runs and logs a cache hit with no error and
                // a null result.
                return value.ReturnValue;
              }
            }

            // On a miss the fetch is delegated to UdfExactOnline.Current with the same global
            // state and execution options and the resolved division.
            result = UdfExactOnline.Current.GetEolXmlItemInformation(ownerStatic, executionOptionsStatic,
                fieldName,
                divisionCode,
                itemCode,
                executionHint,
                isNoValueNA,
                resultAggregationMethod);

            // The error flag now reflects the fetched value itself: an Excel error value keeps it
            // true, and any other value clears it.
            blnErrorOccurred = UdfUtilities.IsExcelError(result);

            // Only non-error values are cached, so an error is fetched again on the next call
            // instead of being replayed from the cache.
            if (!blnErrorOccurred)
            {
                var functionCacheValue = new UdfFunctionCacheEntryValue(functionCacheKey, result);
                // The size estimate comes from the value object and is handed to the StorageEntry
                // together with it.
                var functionCacheEntry = new StorageEntry<UdfFunctionCacheEntryValue>(functionCacheValue, estimatedSizeBytes: functionCacheValue.GetEstimatedSizeBytes());
                UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, functionCacheKey, functionCacheEntry);
            }

            // UnwrapUS is applied only here, after caching, so the cache holds the value in the
            // form UdfExactOnline returned it.
            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            // The finally block runs after each return and each exception past CheckAccess, so
            // every such call produces exactly one HandleExternalAccess record.
            ostMeasure.Stop();

            // The null argument is passed in the same position by every function in this class;
            // itemCode is the only lookup key added as extra context for item information.
            UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic,
                "GetEolXmlItemInformation",
                null,
                fieldName,
                divisionCode,
                tmeBegin,
                blnCacheUsed,
                blnErrorOccurred,
                ostMeasure.Elapsed,
                result,
                executionHint,
                itemCode);
        }
      }

      /// <summary>
      /// Get Exact Online XML item pricing information information and export as table.
      /// </summary>
      /// <param name="fieldName">Name of the field to return.</param>
      /// <param name="divisionCode">Administration or division code.</param>
      /// <param name="itemCode">Item code.</param>
      /// <param name="projectCode">Project code.</param>
      /// <param name="accountCode">Account code.</param>
      /// <param name="employeeHid">Selling employee identifier.</param>
      /// <param name="calendarDate">Calendar date of the price.</param>
      /// <param name="unitType">Unit type</param>
      /// <param name="unitFactor">Unit factor.</param>
      /// <param name="quantity">Quantity the price applies to.</param>
      /// <param name="currencyCode">Currency code.</param>
      /// <param name="executionHint">Optional hints to prevent recalculations.</param>
      /// <param name="isNoValueNA">When <c>true</c> no value returns #N/A.</param>
      /// <param name="resultAggregationMethod">Method in case multiple results are available.</param>
      /// <returns>XLOBCell.</returns>
      public object GetEolXmlItemPriceInformation(
          [ExternalFunctionParameterType(ExternalFunctionParameterType.XmlTableLineMethod)][ExternalFunctionParameterSqlValue("select e.Price from eol_item_price e where e.ItemCode = :itemCode")][ExternalFunctionParameterDecoration("select column_name value from all_tab_columns where table_name = 'EOL_ITEM_PRICE' order by column_id")] string fieldName,
          string divisionCode,
          string itemCode,
          string projectCode,
          string accountCode,
          long employeeHid,
          DateTime calendarDate,
          string unitType,
          int unitFactor,
          int quantity,
          string currencyCode,
          string executionHint,
          [ExcelFunctionParameter(ExcelFunctionParameterKind.Option)] bool isNoValueNA = false,
          [ExcelFunctionParameter(ExcelFunctionParameterKind.Option)] ResultAggregationMethod resultAggregationMethod = 0
          )
      {
        // Price information uses its own access key, separate from the plain item information
        // function.
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_item_price");

        bool blnCacheUsed = false;
        var blnErrorOccurred = true;
        DateTime tmeBegin = DateTime.UtcNow;
        var ostMeasure = new Stopwatch();
        ostMeasure.Start();

        object result = default;

        try
        {
            divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

            // The key includes employeeHid, calendarDate, unitFactor, quantity and currencyCode.
            // For example, the same item priced for quantity 1 and for quantity 10 is given two
            // different fingerprint inputs, which is what keeps those prices from sharing a cache
            // entry.
            string functionCacheKey = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlItemPriceInformation",
                        fieldName,
                        divisionCode,
                        itemCode,
                        projectCode,
                        accountCode,
                        employeeHid,
                        calendarDate,
                        unitType,
                        unitFactor,
                        quantity,
                        currencyCode,
                        executionHint,
                        isNoValueNA,
                        resultAggregationMethod);

            var entry = !IsCacheReadEnabled ? null : UdfFunctionCache.Current.LookupEntry(functionCacheKey);

            if (entry is not null)
            {
              UdfFunctionCacheEntryValue value = entry.Value;

              if (value is not null)
              {
                blnCacheUsed = true;
                blnErrorOccurred = false;
                return value.ReturnValue;
              }
            }

            // All fourteen arguments are forwarded in declaration order, with the division
            // replaced by the resolved partition.
            result = UdfExactOnline.Current.GetEolXmlItemPriceInformation(ownerStatic, executionOptionsStatic,
                fieldName,
                divisionCode,
                itemCode,
                projectCode,
                accountCode,
                employeeHid,
                calendarDate,
                unitType,
                unitFactor,
                quantity,
                currencyCode,
                executionHint,
                isNoValueNA,
                resultAggregationMethod);

            blnErrorOccurred = UdfUtilities.IsExcelError(result);

            // The same caching rule as the other lookups applies: an Excel error from the price
            // fetch is returned but never stored.
            if (!blnErrorOccurred)
            {
                var functionCacheValue = new UdfFunctionCacheEntryValue(functionCacheKey, result);
                var functionCacheEntry = new StorageEntry<UdfFunctionCacheEntryValue>(functionCacheValue, estimatedSizeBytes: functionCacheValue.GetEstimatedSizeBytes());
                UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, functionCacheKey, functionCacheEntry);
            }

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            ostMeasure.Stop();

            // The log context carries itemCode, projectCode, accountCode and calendarDate.
            // employeeHid, unitType, unitFactor, quantity and currencyCode appear only in the
            // cache key and the data call.
            UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic,
                "GetEolXmlItemPriceInformation",
                null,
                fieldName,
                divisionCode,
                tmeBegin,
                blnCacheUsed,
                blnErrorOccurred,
                ostMeasure.Elapsed,
                result,
                executionHint,
                itemCode,
                projectCode,
                accountCode,
                calendarDate);
        }
      }

      /// <summary>
      /// Get Exact Online XML item account information and export as table.
      /// </summary>
      /// <param name="fieldName">Name of the field to return.</param>
      /// <param name="divisionCode">Administration or division code.</param>
      /// <param name="itemCode">Item code.</param>
      /// <param name="usePrimary">When <c>true</c> the primary unit is being used.</param>
      /// <param name="canDropShip">When <c>true</c> dropshipping, i.e. delivery to customer, can occur.</param>
      /// <param name="currencyCode">Currency code.</param>
      /// <param name="unitCode">Unit code.</param>
      /// <param name="unitType">Unit type.</param>
      /// <param name="unitFactor">Unit factor.</param>
      /// <param name="executionHint">Optional hints for Exact Online and measurement log.</param>
      /// <param name="isNoValueNA">When <c>true</c> no values returns #N/A.</param>
      /// <param name="resultAggregationMethod">Method in case multiple results are available.</param>
      /// <returns>XLOBCell.</returns>
      public object GetEolXmlItemAccountInformation(
          [ExternalFunctionParameterType(ExternalFunctionParameterType.XmlTableLineMethod)][ExternalFunctionParameterSqlValue("select e.PurchasePrice, e.SalesPrice from eol_item_account e where e.ItemCode = :itemCode")][ExternalFunctionParameterDecoration("select column_name value from all_tab_columns where table_name = 'EOL_ITEM_ACCOUNT' order by column_id")] string fieldName,
          string divisionCode,
          string itemCode,
          bool usePrimary,
          bool canDropShip,
          string currencyCode,
          string unitCode,
          string unitType,
          int unitFactor,
          string executionHint,
          [ExcelFunctionParameter(ExcelFunctionParameterKind.Option)] bool isNoValueNA = false,
          [ExcelFunctionParameter(ExcelFunctionParameterKind.Option)] ResultAggregationMethod resultAggregationMethod = 0
          )
      {
        // Item account data has its own access key, distinct from the item and item price keys.
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_item_account");

        // The timing and error-flag setup matches the item lookup: the flag starts as an error
        // until the fetched result is classified.
        bool blnCacheUsed = false;
        var blnErrorOccurred = true;
        DateTime tmeBegin = DateTime.UtcNow;
        var ostMeasure = new Stopwatch();
        ostMeasure.Start();

        object result = default;

        try
        {
            divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

            // Both booleans, usePrimary and canDropShip, go into the key along with unitCode and
            // unitType. The same item asked with usePrimary true and with usePrimary false is
            // therefore fingerprinted separately.
            string functionCacheKey = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlItemAccountInformation",
                        fieldName,
                        divisionCode,
                        itemCode,
                        usePrimary,
                        canDropShip,
                        currencyCode,
                        unitCode,
                        unitType,
                        unitFactor,
                        executionHint,
                        isNoValueNA,
                        resultAggregationMethod);

            var entry = !IsCacheReadEnabled ? null : UdfFunctionCache.Current.LookupEntry(functionCacheKey);

            if (entry is not null)
            {
              UdfFunctionCacheEntryValue value = entry.Value;

              if (value is not null)
              {
                blnCacheUsed = true;
                blnErrorOccurred = false;
                return value.ReturnValue;
              }
            }

            // The arguments are forwarded in the same order as they are declared; the resolved
            // division replaces the argument.
            result = UdfExactOnline.Current.GetEolXmlItemAccountInformation(
              ownerStatic, executionOptionsStatic,
                fieldName,
                divisionCode,
                itemCode,
                usePrimary,
                canDropShip,
                currencyCode,
                unitCode,
                unitType,
                unitFactor,
                executionHint,
                isNoValueNA,
                resultAggregationMethod);

            blnErrorOccurred = UdfUtilities.IsExcelError(result);

            // Only a non-error account result is stored; an error result is returned unwrapped
            // below without touching the cache.
            if (!blnErrorOccurred)
            {
                var functionCacheValue = new UdfFunctionCacheEntryValue(functionCacheKey, result);
                var functionCacheEntry = new StorageEntry<UdfFunctionCacheEntryValue>(functionCacheValue, estimatedSizeBytes: functionCacheValue.GetEstimatedSizeBytes());
                UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, functionCacheKey, functionCacheEntry);
            }

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            ostMeasure.Stop();

            // Only itemCode is added as lookup context; the unit and currency arguments are not
            // logged.
            UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic,
                "GetEolXmlItemAccountInformation",
                null,
                fieldName,
                divisionCode,
                tmeBegin,
                blnCacheUsed,
                blnErrorOccurred,
                ostMeasure.Elapsed,
                result,
                executionHint,
                itemCode);
        }
      }

      /// <summary>
      /// Get Exact Online XML cost unit information information and export as table.
      /// </summary>
      /// <param name="fieldName">Name of the field to return.</param>
      /// <param name="divisionCode">Administration or division code.</param>
      /// <param name="costUnitCode">Cost unit code.</param>
      /// <param name="executionHint">Optional hints to prevent recalculations.</param>
      /// <param name="isNoValueNA">When <c>true</c> no value returns #N/A.</param>
      /// <param name="resultAggregationMethod">Method in case multiple results are available.</param>
      /// <returns>XLOBCell.</returns>
      public object GetEolXmlCostUnitInformation(
          [ExternalFunctionParameterType(ExternalFunctionParameterType.XmlTableLineMethod)][ExternalFunctionParameterSqlValue("select e.REFERENCE_DATE, e.DESCRIPTION from eol_cost_unit_information e where e.COST_UNIT_CODE = :costUnitCode")][ExternalFunctionParameterDecoration("select column_name value from all_tab_columns where table_name = 'EOL_COST_UNIT_INFORMATION' order by column_id")] string fieldName,
          string divisionCode,
          string costUnitCode,
          string executionHint,
          [ExcelFunctionParameter(ExcelFunctionParameterKind.Option)] bool isNoValueNA = false,
          [ExcelFunctionParameter(ExcelFunctionParameterKind.Option)] ResultAggregationMethod resultAggregationMethod = 0
          )
      {
        // Cost unit information is guarded by its own access key.
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_cost_unit");

        bool blnCacheUsed = false;
        var blnErrorOccurred = true;
        DateTime tmeBegin = DateTime.UtcNow;
        var ostMeasure = new Stopwatch();
        ostMeasure.Start();

        object result = default;

        try
        {
            divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

            // The key holds the field name, the resolved division, the cost unit code, the hint
            // and both option values.
            string functionCacheKey = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlCostUnitInformation",
                        fieldName,
                        divisionCode,
                        costUnitCode,
                        executionHint,
                        isNoValueNA,
                        resultAggregationMethod);

            var entry = !IsCacheReadEnabled ? null : UdfFunctionCache.Current.LookupEntry(functionCacheKey);

            if (entry is not null)
            {
              UdfFunctionCacheEntryValue value = entry.Value;

              if (value is not null)
              {
                blnCacheUsed = true;
                blnErrorOccurred = false;
                return value.ReturnValue;
              }
            }

            // The fetch receives the resolved division and otherwise the unchanged arguments.
            result = UdfExactOnline.Current.GetEolXmlCostUnitInformation(ownerStatic, executionOptionsStatic,
                fieldName,
                divisionCode,
                costUnitCode,
                executionHint,
                isNoValueNA,
                resultAggregationMethod);

            blnErrorOccurred = UdfUtilities.IsExcelError(result);

            // The cost unit result follows the shared rule: it is cached only when IsExcelError
            // reports no error.
            if (!blnErrorOccurred)
            {
                var functionCacheValue = new UdfFunctionCacheEntryValue(functionCacheKey, result);
                var functionCacheEntry = new StorageEntry<UdfFunctionCacheEntryValue>(functionCacheValue, estimatedSizeBytes: functionCacheValue.GetEstimatedSizeBytes());
                UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, functionCacheKey, functionCacheEntry);
            }

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            ostMeasure.Stop();

            // costUnitCode is the single lookup value added as context for this function.
            UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic,
                "GetEolXmlCostUnitInformation",
                null,
                fieldName,
                divisionCode,
                tmeBegin,
                blnCacheUsed,
                blnErrorOccurred,
                ostMeasure.Elapsed,
                result,
                executionHint,
                costUnitCode);
        }
      }

      /// <summary>
      /// Get Exact Online cost unit cost centre financial period totals information and export as table.
      /// </summary>
      /// <param name="fieldName">Name of the field to return.</param>
      /// <param name="divisionCode">Administration or division code.</param>
      /// <param name="costUnitCode">Cost unit code.</param>
      /// <param name="costCentreCode">Cost centre code.</param>
      /// <param name="reportingYearExcl">Exclusive reporting year between 2010 and 2030. Financial year starting in a previous year are included.</param>
      /// <param name="glAccountCode">G/L account code.</param>
      /// <param name="glAccountType">G/L account type.</param>
      /// <param name="reportingSchemeCode">Reporting scheme or division code.</param>
      /// <param name="classificationCode">Classification code. Optionally followed by a comma separated list of classification item codes. Specify a '%' to apply to all items in the classification.</param>
      /// <param name="classificationLevelsIncluded">Bitwise representation of classification levels to show.</param>
      /// <param name="afterEntry">When <c>true</c> the totals are displayed after the entry lines totals, otherwise as a single total.</param>
      /// <param name="executionHint">Optional hints for Exact Online and measurement log.</param>
      /// <param name="isNoValueNA">When <c>true</c> no value results in #N/A.</param>
      /// <param name="resultAggregationMethod">Method in case multiple results are available.</param>
      /// <returns>XLOBCell.</returns>
      public object GetEolCostUnitCostCentreBalanceLineTotalsInformation(
          [ExternalFunctionParameterType(ExternalFunctionParameterType.XmlTableLineMethod)][ExternalFunctionParameterSqlValue("select e.AMOUNT_YTD, e.AMOUNT_PTD from eol_cut_cc_bal_ln_tots_100 e where e.COST_UNIT_CODE = :costUnitCode and e.COST_CENTRE_CODE = :costCentreCode and e.GL_ACCOUNT_CODE = nvl(:glAccountCode, e.GL_ACCOUNT_CODE)")][ExternalFunctionParameterDecoration("select column_name value from all_tab_columns where table_name = 'EOL_CUT_CC_LN_TOTS_100' order by column_id")] string fieldName,
          string divisionCode,
          string costUnitCode,
          string costCentreCode,
          long reportingYearExcl,
          string glAccountCode,
          string glAccountType,
          string reportingSchemeCode,
          string classificationCode,
          bool afterEntry,
          long classificationLevelsIncluded,
          string executionHint,
          bool isNoValueNA,
          [ExcelFunctionParameter(ExcelFunctionParameterKind.Option)] ResultAggregationMethod resultAggregationMethod = ResultAggregationMethod.Sum)
      {
        // This balance-totals function checks its own access key before any scheme lookup takes
        // place.
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_cost_centre_financial_period");

        bool blnCacheUsed = false;
        var blnErrorOccurred = true;
        DateTime tmeBegin = DateTime.UtcNow;
        var ostMeasure = new Stopwatch();
        ostMeasure.Start();

        object result = default;

        try
        {
            // The division is resolved before the scheme lookup so that the lookup receives it.
            // GetEolRestMainReportingSchemeCodeCore then passes it through GetActivePartition once
            // more.
            divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

          // The private overload is used so that this nested lookup writes no measurement record
          // of its own and returns the raw value, which IsExcelError can inspect. That overload
          // does not use the owner and options passed here; the core method reads the static
          // fields.
          object tmpReportingSchemeCode = GetEolRestMainReportingSchemeCode(ownerStatic, executionOptionsStatic, divisionCode, reportingSchemeCode, executionHint);

            // An Excel error from the scheme lookup is returned at once, unwrapped.
            // blnErrorOccurred is still true and result still null, so the log records an error
            // with a null result, and nothing is cached.
            if (UdfUtilities.IsExcelError(tmpReportingSchemeCode))
            {
              return UdfUtilities.UnwrapUS(tmpReportingSchemeCode);
            }

            // The as cast turns any non-string value into null, which the check below then
            // rejects.
            reportingSchemeCode = tmpReportingSchemeCode as string;

            if (string.IsNullOrEmpty(reportingSchemeCode))
            {
              // This exception is caught by the catch block below, annotated with the arguments
              // and rethrown, and the finally block still logs the call as an error.
              throw new DraritixSystemException(ownerStatic, executionOptionsStatic, "itgenude029", $"Reporting scheme code for division '{divisionCode}' can not be determined.");
            }

            // The fingerprint uses the resolved scheme code, not the argument. Two calls whose
            // scheme inputs resolve to the same code therefore produce the same key when all other
            // arguments match.
            string functionCacheKey = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolCostUnitCostCentreBalanceLineTotalsInformation",
                        fieldName,
                        divisionCode,
                        costUnitCode,
                        costCentreCode,
                        reportingYearExcl,
                        glAccountCode,
                        glAccountType,
                        reportingSchemeCode,
                        classificationCode,
                        afterEntry,
                        classificationLevelsIncluded,
                        executionHint,
                        isNoValueNA,
                        resultAggregationMethod);

            var entry = !IsCacheReadEnabled ? null : UdfFunctionCache.Current.LookupEntry(functionCacheKey);

            if (entry is not null)
            {
              UdfFunctionCacheEntryValue value = entry.Value;

              if (value is not null)
              {
                blnCacheUsed = true;
                blnErrorOccurred = false;
                return value.ReturnValue;
              }
            }

            // The fetch receives the resolved division and the resolved scheme code;
            // resultAggregationMethod defaults to Sum for this function.
            result = UdfExactOnline.Current.GetEolCostUnitCostCentreBalanceLineTotalsInformation(ownerStatic, executionOptionsStatic,
                fieldName,
                divisionCode,
                costUnitCode,
                costCentreCode,
                reportingYearExcl,
                glAccountCode,
                glAccountType,
                reportingSchemeCode,
                classificationCode,
                afterEntry,
                classificationLevelsIncluded,
                executionHint,
                isNoValueNA,
                resultAggregationMethod);

            // After this point the flag reflects the totals result only; errors from the scheme
            // lookup have already returned earlier.
            blnErrorOccurred = UdfUtilities.IsExcelError(result);

            if (!blnErrorOccurred)
            {
                var functionCacheValue = new UdfFunctionCacheEntryValue(functionCacheKey, result);
                var functionCacheEntry = new StorageEntry<UdfFunctionCacheEntryValue>(functionCacheValue, estimatedSizeBytes: functionCacheValue.GetEstimatedSizeBytes());
                UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, functionCacheKey, functionCacheEntry);
            }

            return UdfUtilities.UnwrapUS(result);
        }
        catch (Exception e)
        {
            // Each argument is attached to the exception's Data under a fixed key before the
            // exception is rethrown. The values are those current at the moment of failure:
            // divisionCode may already be the resolved partition, and reportingSchemeCode may be
            // the resolved code or null.
            e.Data.AddOrKeepUntyped(ownerStatic, executionOptionsStatic, "draritix-get-cutcceble-field-name", fieldName);
            e.Data.AddOrKeepUntyped(ownerStatic, executionOptionsStatic, "draritix-get-cutcceble-division-code", divisionCode);
            e.Data.AddOrKeepUntyped(ownerStatic, executionOptionsStatic, "draritix-get-cutcceble-cost-unit-code", costUnitCode);
            e.Data.AddOrKeepUntyped(ownerStatic, executionOptionsStatic, "draritix-get-cutcceble-cost-centre-code", costCentreCode);
            e.Data.AddOrKeepUntyped(ownerStatic, executionOptionsStatic, "draritix-get-cutcceble-reporting-year", reportingYearExcl);
            e.Data.AddOrKeepUntyped(ownerStatic, executionOptionsStatic, "draritix-get-cutcceble-gl-account-code", glAccountCode);
            e.Data.AddOrKeepUntyped(ownerStatic, executionOptionsStatic, "draritix-get-cutcceble-gl-account-type", glAccountType);
            e.Data.AddOrKeepUntyped(ownerStatic, executionOptionsStatic, "draritix-get-cutcceble-reporting-scheme-code", reportingSchemeCode);
            e.Data.AddOrKeepUntyped(ownerStatic, executionOptionsStatic, "draritix-get-cutcceble-classification-code", classificationCode);
            e.Data.AddOrKeepUntyped(ownerStatic, executionOptionsStatic, "draritix-get-cutcceble-after-entry", afterEntry);
            e.Data.AddOrKeepUntyped(ownerStatic, executionOptionsStatic, "draritix-get-cutcceble-classification-levels", classificationLevelsIncluded);
            // A bare throw rethrows the same exception object with its original stack trace and
            // the added Data entries.
            throw;
        }
        finally
        {
            ostMeasure.Stop();

            // Only costUnitCode is logged as extra context; the cost centre, G/L account and
            // classification values appear only in the exception data above.
            UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic,
                "GetEolCostUnitCostCentreBalanceLineTotalsInformation",
                null,
                fieldName,
                divisionCode,
                tmeBegin,
                blnCacheUsed,
                blnErrorOccurred,
                ostMeasure.Elapsed,
                result,
                executionHint,
                costUnitCode);
        }
      }

      /// <summary>
      /// Get Exact Online rest reporting scheme information and export as table.
      /// </summary>
      /// <param name="fieldName">Name of the field to return.</param>
      /// <param name="divisionCode">Administration or division code.</param>
      /// <param name="code">Scheme code.</param>
      /// <param name="useMain">Main scheme or specific one.</param>
      /// <param name="executionHint">Optional hints to prevent recalculations.</param>
      /// <param name="isNoValueNA">When <c>true</c> no value returns #N/A.</param>
      /// <param name="resultAggregationMethod">Method in case multiple results are available.</param>
      /// <returns>XLOBCell.</returns>
      public object GetEolRestReportingSchemeInformation(
          [ExternalFunctionParameterType(ExternalFunctionParameterType.XmlTableLineMethod)][ExternalFunctionParameterSqlValue("select e.DESCRIPTION from eol_rut_rpt_scheme e where e.CODE = :code and :useMain = 1 union select e.DESCRIPTION from eol_eol_rut_grp_rpt_schm e where e.CODE = :code and :useMain = 0")][ExternalFunctionParameterDecoration("select 'DESCRIPTION' value from dual")] string fieldName,
          string divisionCode,
          string code,
          bool useMain,
          string executionHint,
          [ExcelFunctionParameter(ExcelFunctionParameterKind.Option)] bool isNoValueNA = false,
          [ExcelFunctionParameter(ExcelFunctionParameterKind.Option)] ResultAggregationMethod resultAggregationMethod = 0
          )
      {
        // The public worksheet entry point forwards to the internal overload with the static
        // global state and execution options. The attribute text is repeated on both signatures.
        return GetEolRestReportingSchemeInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, code, useMain, executionHint, isNoValueNA, resultAggregationMethod);
      }

      /// <summary>
      /// Get Exact Online rest reporting scheme information and export as table.
      /// </summary>
      /// <param name="fieldName">Name of the field to return.</param>
      /// <param name="divisionCode">Administration or division code.</param>
      /// <param name="code">Scheme code.</param>
      /// <param name="useMain">Main scheme or specific one.</param>
      /// <param name="executionHint">Optional hints to prevent recalculations.</param>
      /// <param name="isNoValueNA">When <c>true</c> no value returns #N/A.</param>
      /// <param name="resultAggregationMethod">Method in case multiple results are available.</param>
      /// <returns>XLOBCell.</returns>
      internal object GetEolRestReportingSchemeInformation(GlobalState owner, ExecutionOptions executionOptions,
          [ExternalFunctionParameterType(ExternalFunctionParameterType.XmlTableLineMethod)][ExternalFunctionParameterSqlValue("select e.DESCRIPTION from eol_rut_rpt_scheme e where e.CODE = :code and :useMain = 1 union select e.DESCRIPTION from eol_eol_rut_grp_rpt_schm e where e.CODE = :code and :useMain = 0")][ExternalFunctionParameterDecoration("select 'DESCRIPTION' value from dual")] string fieldName,
          string divisionCode,
          string code,
          bool useMain,
          string executionHint,
          [ExcelFunctionParameter(ExcelFunctionParameterKind.Option)] bool isNoValueNA = false,
          [ExcelFunctionParameter(ExcelFunctionParameterKind.Option)] ResultAggregationMethod resultAggregationMethod = 0
          )
      {
        // From here on the passed owner and executionOptions are used for the access check, the
        // fetch, the trace and the cache store. IsCacheReadEnabled and UdfFunctionCache.Current
        // remain shared with the other functions.
        CheckAccess(owner, executionOptions, "fenladex_udf_draritix_control_eol_gl_scheme");

        bool blnCacheUsed = false;
        var blnErrorOccurred = true;
        DateTime tmeBegin = DateTime.UtcNow;
        var ostMeasure = new Stopwatch();
        ostMeasure.Start();

        object result = default;

        try
        {
            // The division is resolved with the passed state rather than the static fields.
            divisionCode = UdfExactOnline.Current.GetActivePartition(owner, executionOptions, divisionCode);

            // The key holds the field name, the resolved division, the scheme code, useMain, the
            // hint and both option values.
            string functionCacheKey = UdfUtilities.GetFingerprint(owner, executionOptions, "GetEolRestReportingSchemeInformation",
                        fieldName,
                        divisionCode,
                        code,
                        useMain,
                        executionHint,
                        isNoValueNA,
                        resultAggregationMethod);

            // The cache read respects IsCacheReadEnabled exactly as the other functions do.
            var entry = !IsCacheReadEnabled ? null : UdfFunctionCache.Current.LookupEntry(functionCacheKey);

            if (entry is not null)
            {
              UdfFunctionCacheEntryValue value = entry.Value;

              if (value is not null)
              {
                blnCacheUsed = true;
                blnErrorOccurred = false;
                return value.ReturnValue;
              }
            }

            // The first attempt uses the caller's execution options unchanged.
            result = UdfExactOnline.Current.GetEolRestReportingSchemeInformation(owner, executionOptions,
                fieldName,
                divisionCode,
                code,
                useMain,
                executionHint,
                isNoValueNA,
                resultAggregationMethod);

            blnErrorOccurred = UdfUtilities.IsExcelError(result);

            if (!blnErrorOccurred)
            {
              // A non-error result that is null, empty or not a string counts as missing. A
              // warning is written and the fetch is retried with cache retrieval switched off.
              if (string.IsNullOrEmpty(result as string))
              {
                // The Excel context text is fetched once and reused in both the warning and any
                // exception thrown after the retry.
                string strErrorContextExcel = Utility.Current.GetErrorExcelContext(owner, executionOptions, true);

                // The warning is only traced; execution continues with the retry.
                DraritixTrace.WriteLine(owner, executionOptions, $"Could not retrieve reporting scheme value in column '{fieldName}' in division '{divisionCode}' for '{strErrorContextExcel}'.", "itgenude065", null, null, null, null, LoggingLevel.Warning);

                // The options are cloned so that the caller's executionOptions stay unchanged;
                // only the copy has disk-cache and HTTP-memory-cache retrieval disabled.
                var alternativeExecutionOptions = executionOptions.Clone(owner, executionOptions, nameof(GetEolRestReportingSchemeInformation));
                alternativeExecutionOptions.RetrieveFromDiskCache = false;
                alternativeExecutionOptions.RetrieveFromHttpMemoryCache = false;

                // The retry repeats the first call with identical arguments; only the execution
                // options differ.
                result = UdfExactOnline.Current.GetEolRestReportingSchemeInformation(owner, alternativeExecutionOptions,
                    fieldName,
                    divisionCode,
                    code,
                    useMain,
                    executionHint,
                    isNoValueNA,
                    resultAggregationMethod);

                // The flag is reassigned, so an Excel error from the retry is logged as an error
                // and is not cached.
                blnErrorOccurred = UdfUtilities.IsExcelError(result);

                // A retry that still yields nothing ends in an exception. For example, a null
                // result gives code itgenude034, while an empty string or a non-string value such
                // as a number gives itgenude036, because result is not null in those cases.
                if (!blnErrorOccurred && string.IsNullOrEmpty(result as string))
                {
                  string errorMessageCode = result is null ? "itgenude034" : "itgenude036";
                  // The scheme code is passed as an extra exception argument; the catch block
                  // below adds the other arguments as Data.
                  throw new DraritixSystemException(owner, executionOptions, errorMessageCode, $"Can not determine reporting scheme value of column '{fieldName}' in division '{divisionCode}' for '{strErrorContextExcel}'.", null, null, code);
                }
              }

              // This runs for a good first result and for a good retry result alike. The store
              // uses the caller's executionOptions, not the clone.
              if (!blnErrorOccurred)
              {
                var functionCacheValue = new UdfFunctionCacheEntryValue(functionCacheKey, result);
                var functionCacheEntry = new StorageEntry<UdfFunctionCacheEntryValue>(functionCacheValue, estimatedSizeBytes: functionCacheValue.GetEstimatedSizeBytes());
                UdfFunctionCache.Current.Store(owner, executionOptions, functionCacheKey, functionCacheEntry);
              }
            }

            // UnwrapUS is applied to either the first or the retried result, whichever reached
            // this point.
            return UdfUtilities.UnwrapUS(result);
        }
        catch (Exception e)
        {
            // Four arguments are attached under fixed keys before the rethrow; divisionCode may
            // already hold the resolved partition.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-hub-rptscheme-field-name", fieldName);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-hub-rptscheme-division-code", divisionCode);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-hub-rptscheme-code", code);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-get-hub-rptscheme-use-main", useMain);
            throw;
        }
        finally
        {
            ostMeasure.Stop();

            // The log uses the caller's owner and options, and code is added as lookup context.
            UdfUtilities.HandleExternalAccess(owner, executionOptions,
                "GetEolRestReportingSchemeInformation",
                null,
                fieldName,
                divisionCode,
                tmeBegin,
                blnCacheUsed,
                blnErrorOccurred,
                ostMeasure.Elapsed,
                result,
                executionHint,
                code);
        }
      }

      /// <summary>
      /// Get Exact Online rest reporting scheme main code without writing to the measurement log.
      /// </summary>
      /// <param name="owner">Global state.</param>
      /// <param name="executionOptions">Execution options.</param>
      /// <param name="divisionCode">Administration or division code.</param>
      /// <param name="reportingSchemeCode">Reporting scheme code.</param>
      /// <param name="executionHint">Optional hints to prevent recalculations.</param>
      /// <returns>Reporting scheme code or Excel error.</returns>
      private object GetEolRestMainReportingSchemeCode(GlobalState owner, ExecutionOptions executionOptions,
          string divisionCode,
          string reportingSchemeCode,
          string executionHint)
      {
        // The owner and executionOptions parameters are not used. Passing true suppresses the
        // stopwatch and the log entry, so a nested scheme lookup inside another function leaves
        // only the outer function's record.
        return GetEolRestMainReportingSchemeCodeCore(divisionCode, reportingSchemeCode, executionHint, true);
      }

      /// <summary>
      /// Get Exact Online rest reporting scheme main code and export as table.
      /// </summary>
      /// <param name="divisionCode">Administration or division code.</param>
      /// <param name="reportingSchemeCode">Reporting scheme code.</param>
      /// <param name="executionHint">Optional hints to prevent recalculations.</param>
      /// <returns>XLOBCell.</returns>
      public object GetEolRestMainReportingSchemeCode(
          string divisionCode,
          string reportingSchemeCode,
          string executionHint)
      {
        // The three-argument worksheet form always writes a measurement record by passing false.
        return GetEolRestMainReportingSchemeCode(divisionCode, reportingSchemeCode, executionHint, false);
      }

      /// <summary>
      /// Get Exact Online rest reporting scheme main code and export as table.
      /// </summary>
      /// <param name="divisionCode">Administration or division code.</param>
      /// <param name="reportingSchemeCode">Reporting scheme code.</param>
      /// <param name="executionHint">Optional hints to prevent recalculations.</param>
      /// <param name="preventWriteToMeasurementLog">Prevents writing to the measurement log when <c>true</c>.</param>
      /// <returns>XLOBCell.</returns>
      public object GetEolRestMainReportingSchemeCode(
          string divisionCode,
          string reportingSchemeCode,
          string executionHint,
          bool preventWriteToMeasurementLog)
      {
        // Callers of this overload get the unwrapped value, while the private overload returns the
        // raw value so callers can test it with IsExcelError.
        return UdfUtilities.UnwrapUS(GetEolRestMainReportingSchemeCodeCore(divisionCode, reportingSchemeCode, executionHint, preventWriteToMeasurementLog));
      }

      /// <summary>
      /// Get Exact Online rest reporting scheme main code and export as table.
      /// </summary>
      /// <param name="divisionCode">Administration or division code.</param>
      /// <param name="reportingSchemeCode">Reporting scheme code.</param>
      /// <param name="executionHint">Optional hints to prevent recalculations.</param>
      /// <param name="preventWriteToMeasurementLog">Prevents writing to the measurement log when <c>true</c>.</param>
      /// <returns>XLOBCell.</returns>
      private object GetEolRestMainReportingSchemeCodeCore(
          string divisionCode,
          string reportingSchemeCode,
          string executionHint,
          bool preventWriteToMeasurementLog
          )
      {
        // The same access key as GetEolRestReportingSchemeInformation is checked here.
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_gl_scheme");

        bool blnCacheUsed = false;
        var blnErrorOccurred = true;
        DateTime tmeBegin = DateTime.UtcNow;
        // With logging suppressed no Stopwatch is created at all. The null-conditional start and
        // the null check in the finally block rely on this.
        var ostMeasure = preventWriteToMeasurementLog ? null : new Stopwatch();

        ostMeasure?.Start();

        object result = default;

        try
        {
            divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

            // The key holds only the resolved division and the scheme code. executionHint is not
            // part of it, so calls that differ only in the hint share one entry.
            string functionCacheKey = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolRestMainReportingSchemeCode",
                        divisionCode,
                        reportingSchemeCode);

            var entry = !IsCacheReadEnabled ? null : UdfFunctionCache.Current.LookupEntry(functionCacheKey);

            // The cache-hit test is the same two-level check of entry and Value used by the other
            // functions.
            if (entry is not null)
            {
              UdfFunctionCacheEntryValue value = entry.Value;

              if (value is not null)
              {
                blnCacheUsed = true;
                blnErrorOccurred = false;
                return value.ReturnValue;
              }
            }

            // The executionHint is forwarded to the fetch even though it plays no part in the
            // cache key.
            result = UdfExactOnline.Current.GetEolRestMainReportingSchemeCode(ownerStatic, executionOptionsStatic,
                divisionCode,
                reportingSchemeCode,
                executionHint);

            blnErrorOccurred = UdfUtilities.IsExcelError(result);

            if (!blnErrorOccurred)
            {
              // A fresh result that is null, empty or not a string throws itgenude032, so only
              // non-empty strings are ever stored under this key. An Excel error skips the check
              // and is returned uncached.
              if (string.IsNullOrEmpty(result as string))
              {
                throw new DraritixSystemException(ownerStatic, executionOptionsStatic, "itgenude032", $"Reporting scheme code for division '{divisionCode}' can not be determined.");
              }

              var functionCacheValue = new UdfFunctionCacheEntryValue(functionCacheKey, result);
                var functionCacheEntry = new StorageEntry<UdfFunctionCacheEntryValue>(functionCacheValue, estimatedSizeBytes: functionCacheValue.GetEstimatedSizeBytes());
                UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, functionCacheKey, functionCacheEntry);
            }

            // The value is returned without UnwrapUS; unwrapping is left to the public
            // four-argument overload and to the callers that return errors.
            return result;
        }
        catch (Exception e)
        {
            // Two arguments are attached to the exception; divisionCode may already be the
            // resolved partition.
            e.Data.AddOrKeepUntyped(ownerStatic, executionOptionsStatic, "draritix-get-main-rptscheme-division-code", divisionCode);
            e.Data.AddOrKeepUntyped(ownerStatic, executionOptionsStatic, "draritix-get-main-rptscheme-code", reportingSchemeCode);
            throw;
        }
        finally
        {
          // Nothing is logged when the stopwatch was suppressed, not even on an exception.
          // Otherwise the record passes null for the field name and the hint, and
          // reportingSchemeCode as context.
          if (ostMeasure is not null)
          {
            ostMeasure.Stop();

            UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic,
                    "GetEolRestMainReportingSchemeCode",
                    null,
                    null,
                    divisionCode,
                    tmeBegin,
                    blnCacheUsed,
                    blnErrorOccurred,
                    ostMeasure.Elapsed,
                    result,
                    null,
                    reportingSchemeCode);
          }
        }
      }

      /// <summary>
      /// Get Exact Online XML cost centre information and export as table.
      /// </summary>
      /// <param name="fieldName">Name of the field to return.</param>
      /// <param name="divisionCode">Administration or division code.</param>
      /// <param name="costCentreCode">Cost centre code.</param>
      /// <param name="executionHint">Optional hints to prevent recalculations.</param>
      /// <param name="isNoValueNA">When <c>true</c> no value returns #N/A.</param>
      /// <param name="resultAggregationMethod">Method in case multiple results are available.</param>
      /// <returns>XLOBCell.</returns>
      public object GetEolXmlCostCentreInformation(
          [ExternalFunctionParameterType(ExternalFunctionParameterType.XmlTableLineMethod)][ExternalFunctionParameterSqlValue("select e.REFERENCE_DATE, e.DESCRIPTION from eol_cost_centre_information e where e.COST_CENTRE_CODE = :costCentreCode")][ExternalFunctionParameterDecoration("select column_name value from all_tab_columns where table_name = 'EOL_COST_CENTRE_INFORMATION' order by column_id")] string fieldName,
          string divisionCode,
          string costCentreCode,
          string executionHint,
          [ExcelFunctionParameter(ExcelFunctionParameterKind.Option)] bool isNoValueNA = false,
          [ExcelFunctionParameter(ExcelFunctionParameterKind.Option)] ResultAggregationMethod resultAggregationMethod = 0
          )
      {
        // Cost centre information checks its own access key.
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_cost_centre");

        bool blnCacheUsed = false;
        var blnErrorOccurred = true;
        DateTime tmeBegin = DateTime.UtcNow;
        var ostMeasure = new Stopwatch();
        ostMeasure.Start();

        object result = default;

        try
        {
            divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

            // The key holds the field name, the resolved division, the cost centre code, the hint
            // and both option values.
            string functionCacheKey = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlCostCentreInformation",
                        fieldName,
                        divisionCode,
                        costCentreCode,
                        executionHint,
                        isNoValueNA,
                        resultAggregationMethod);

            var entry = !IsCacheReadEnabled ? null : UdfFunctionCache.Current.LookupEntry(functionCacheKey);

            if (entry is not null)
            {
              UdfFunctionCacheEntryValue value = entry.Value;

              if (value is not null)
              {
                blnCacheUsed = true;
                blnErrorOccurred = false;
                return value.ReturnValue;
              }
            }

            // The fetch receives the resolved division; all other arguments pass through
            // unchanged.
            result = UdfExactOnline.Current.GetEolXmlCostCentreInformation(ownerStatic, executionOptionsStatic,
                fieldName,
                divisionCode,
                costCentreCode,
                executionHint,
                isNoValueNA,
                resultAggregationMethod);

            blnErrorOccurred = UdfUtilities.IsExcelError(result);

            // The cost centre result is cached only when it is not an Excel error.
            if (!blnErrorOccurred)
            {
                var functionCacheValue = new UdfFunctionCacheEntryValue(functionCacheKey, result);
                var functionCacheEntry = new StorageEntry<UdfFunctionCacheEntryValue>(functionCacheValue, estimatedSizeBytes: functionCacheValue.GetEstimatedSizeBytes());
                UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, functionCacheKey, functionCacheEntry);
            }

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            ostMeasure.Stop();

            // costCentreCode is the single extra context value in the log.
            UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic,
                "GetEolXmlCostCentreInformation",
                null,
                fieldName,
                divisionCode,
                tmeBegin,
                blnCacheUsed,
                blnErrorOccurred,
                ostMeasure.Elapsed,
                result,
                executionHint,
                costCentreCode);
        }
      }

      /// <summary>
      /// Get Exact Online G/L transaction lines information and export as table.
      /// </summary>
      /// <param name="fieldName">Name of the field to return.</param>
      /// <param name="divisionCode">Administration or division code.</param>
      /// <param name="glAccountCode">G/L account code.</param>
      /// <param name="accountCode">Account code.</param>
      /// <param name="itemCode">Item code.</param>
      /// <param name="costCentreCode">Cost centre code.</param>
      /// <param name="assetCode">Asset code.</param>
      /// <param name="entryDateFrom">Inclusive entry date from.</param>
      /// <param name="entryDateTo">Inclusive entry date to. Specify <c>DateTime.MaxValue</c> for last day of period.</param>
      /// <param name="entryFrom">Inclusive entry from.</param>
      /// <param name="entryTo">Inclusive entry to. Specify <c>long.MaxValue</c> for last entry of period.</param>
      /// <param name="journalCode">Journal code.</param>
      /// <param name="reportingSchemeCode">Reporting scheme code.</param>
      /// <param name="classificationCode">Classification code, which should include the parent ones.</param>
      /// <param name="afterEntry">When <c>true</c> the totals are displayed after the entry lines totals, otherwise as a single total.</param>
      /// <param name="lineFrom">Inclusive from group line. Specify 1 for first of group.</param>
      /// <param name="lineTo">Inclusive to group line. Specify <c>int.MaxValue</c> for last entry of group.</param>
      /// <param name="classificationLevelsIncluded">Bitwise representation of classification levels to show.</param>
      /// <param name="executionHint">Optional hints for Exact Online and measurement log.</param>
      /// <param name="isNoValueNA">When <c>true</c> no values are available return #N/A.</param>
      /// <param name="resultAggregationMethod">Method in case multiple results are available.</param>
      /// <returns>XLOBCell.</returns>
      public object GetEolXmlGlTransactionLinesInformation(
          [ExternalFunctionParameterType(ExternalFunctionParameterType.XmlTableLineMethod)][ExternalFunctionParameterSqlValue("select e.DESCRIPTION, e.AMOUNTDC, e.CALCULATED_REPORTING_AMOUNT from eol_gl_transaction_line e where 1 = 1 and :rollup_on_entry_from_and_too = 0 and (:glAccountCode is null or e.GL_ACCOUNT_CODE = :glAccountCode) and (:accountCode is null or e.ACCOUNT_CODE = :accountCode) and (:classificationCode is null or :reportingSchemeCode is null or exists ( select rse.code from eol_rut_rpt_scheme_element rse where rse.CLASSIFICATION_ITEM_CODE is not null and rse.code = :reportingSchemeCode and rse.classification_code = coalesce(substr(:classificationCode, 1, case when instr(:classificationCode, ',') > 0 then instr(:classificationCode, ',') - 1 when instr(:classificationCode, '%') > 0 then instr(:classificationCode, '%') - 1 else length(:classificationCode) end), 'A00-GRP-GEO') and coalesce(substr(:classificationCode, instr(:classificationCode, ',') + 1), '%') in ( '%', rse.classification_item_code ) and e.reportingscheme_elementid = rse.code || '-' || rse.order_ || '-' || rse.glaccount_classification ) )")][ExternalFunctionParameterDecoration("select column_name value from all_tab_columns where table_name = 'EOL_GL_TRANSACTION_LINE' order by column_id")] string fieldName,
          string divisionCode,
          string glAccountCode,
          string accountCode,
          string itemCode,
          string costCentreCode,
          string assetCode,
          DateTime entryDateFrom,
          DateTime entryDateTo,
          long entryFrom,
          long entryTo,
          string journalCode,
          string reportingSchemeCode,
          string classificationCode,
          bool afterEntry,
          int lineFrom,
          int lineTo,
          long classificationLevelsIncluded,
          string executionHint,
          [ExcelFunctionParameter(ExcelFunctionParameterKind.Option)] bool isNoValueNA = false,
          [ExcelFunctionParameter(ExcelFunctionParameterKind.Option)] ResultAggregationMethod resultAggregationMethod = ResultAggregationMethod.Sum
          )
      {
        // G/L transaction lines are guarded by their own access key.
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_gl_transaction_line");

        bool blnCacheUsed = false;
        var blnErrorOccurred = true;
        DateTime tmeBegin = DateTime.UtcNow;
        var ostMeasure = new Stopwatch();
        ostMeasure.Start();

        object result = default;

        try
        {
            // The division is resolved first because the optional scheme lookup below needs it.
            divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

          // The scheme is resolved only when a classification code is given. For example, with
          // classificationCode null or empty, reportingSchemeCode is passed unchanged, possibly
          // null, to both the key and the data call.
          if (!string.IsNullOrEmpty(classificationCode))
          {
            // This is the same unlogged, raw-value scheme lookup that the balance-totals function
            // uses.
            object tmpReportingSchemeCode = GetEolRestMainReportingSchemeCode(ownerStatic, executionOptionsStatic, divisionCode, reportingSchemeCode, executionHint);

            if (UdfUtilities.IsExcelError(tmpReportingSchemeCode))
            {
              // A scheme lookup error returns at once, unwrapped, and is logged as an error with a
              // null result.
              return UdfUtilities.UnwrapUS(tmpReportingSchemeCode);
            }

            reportingSchemeCode = tmpReportingSchemeCode as string;

            if (string.IsNullOrEmpty(reportingSchemeCode))
              {
                // A missing scheme code for a given classification throws. This method has no
                // catch block, so the exception propagates without Data annotations, and the
                // finally block still logs the call.
                throw new DraritixSystemException(ownerStatic, executionOptionsStatic, "itgenude029", $"Reporting scheme code for division '{divisionCode}' can not be determined.");
              }
          }

          // Twenty-one arguments go into the key. The range sentinels described on the parameters,
          // such as DateTime.MaxValue, long.MaxValue and int.MaxValue, are fingerprinted and
          // forwarded as they are; this method does not interpret them.
          string functionCacheKey = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlGlTransactionLinesInformation",
                        fieldName,
                        divisionCode,
                        glAccountCode,
                        accountCode,
                        itemCode,
                        costCentreCode,
                        assetCode,
                        entryDateFrom,
                        entryDateTo,
                        entryFrom,
                        entryTo,
                        journalCode,
                        reportingSchemeCode,
                        classificationCode,
                        afterEntry,
                        lineFrom,
                        lineTo,
                        classificationLevelsIncluded,
                        executionHint,
                        isNoValueNA,
                        resultAggregationMethod);

            var entry = !IsCacheReadEnabled ? null : UdfFunctionCache.Current.LookupEntry(functionCacheKey);

            if (entry is not null)
            {
              UdfFunctionCacheEntryValue value = entry.Value;

              if (value is not null)
              {
                blnCacheUsed = true;
                blnErrorOccurred = false;
                return value.ReturnValue;
              }
            }

            // The fetch receives the resolved division and, when a classification was given, the
            // resolved scheme code; resultAggregationMethod defaults to Sum.
            result = UdfExactOnline.Current.GetEolXmlGlTransactionLinesInformation(ownerStatic, executionOptionsStatic,
                fieldName,
                divisionCode,
                glAccountCode,
                accountCode,
                itemCode,
                costCentreCode,
                assetCode,
                entryDateFrom,
                entryDateTo,
                entryFrom,
                entryTo,
                journalCode,
                reportingSchemeCode,
                classificationCode,
                afterEntry,
                lineFrom,
                lineTo,
                classificationLevelsIncluded,
                executionHint,
                isNoValueNA,
                resultAggregationMethod);

            blnErrorOccurred = UdfUtilities.IsExcelError(result);

            // Transaction-line results follow the shared rule: they are cached only when they are
            // not an Excel error.
            if (!blnErrorOccurred)
            {
                var functionCacheValue = new UdfFunctionCacheEntryValue(functionCacheKey, result);
                var functionCacheEntry = new StorageEntry<UdfFunctionCacheEntryValue>(functionCacheValue, estimatedSizeBytes: functionCacheValue.GetEstimatedSizeBytes());
                UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, functionCacheKey, functionCacheEntry);
            }

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            ostMeasure.Stop();

            // The log context lists the code arguments, including the possibly resolved scheme
            // code. The date, entry and line ranges appear only in the cache key and the data
            // call.
            UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic,
                "GetEolXmlGlTransactionLinesInformation",
                null,
                fieldName,
                divisionCode,
                tmeBegin,
                blnCacheUsed,
                blnErrorOccurred,
                ostMeasure.Elapsed,
                result,
                executionHint,
                glAccountCode,
                accountCode,
                itemCode,
                costCentreCode,
                assetCode,
                journalCode,
                reportingSchemeCode,
                classificationCode);
        }
      }
      #endregion UdfMethods
    }
}
