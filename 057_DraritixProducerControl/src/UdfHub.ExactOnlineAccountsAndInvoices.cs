using System;
using System.Diagnostics;
using Draritix.Basics;
using Draritix.Basics.Loggers;

namespace Draritix.Producer.Control
{
  public sealed partial class UdfHub
  {
    /// <summary>
    /// Returns budget line information.
    /// </summary>
    /// <param name="fieldName">The field to return. Specify an empty string for an array.</param>
    /// <param name="divisionCode">The code of the division or an empty string to use the one specified in the connection string.</param>
    /// <param name="budgetScenarioCode">The code to search for.</param>
    /// <param name="budgetFinancialYear">The budget financial year to search for.</param>
    /// <param name="glAccountCode">The GL account code to search for.</param>
    /// <param name="costUnitCode">The GL cost unit code to search for.</param>
    /// <param name="costCentreCode">The GL cost centre code to search for.</param>
    /// <param name="itemCode">The item code to search for.</param>
    /// <param name="executionHint">The execution hint.</param>
    /// <param name="isNoValueNA">Boolean indicating whether no value of the required fields gets an <c>#N/A</c> Excel error.</param>
    /// <param name="resultAggregationMethod">Which retrieved record should be returned if multiple rows match?</param>
    public object GetEolXmlBudgetLineInformation(
      string fieldName,
      string divisionCode,
      string budgetScenarioCode,
      int budgetFinancialYear,
      string glAccountCode,
      string costUnitCode,
      string costCentreCode,
      string itemCode,
      string executionHint,      
      Boolean isNoValueNA = false,
      Draritix.Data.ResultAggregationMethod resultAggregationMethod = Draritix.Data.ResultAggregationMethod.First)
    {
      // The option name is specific to this function; it is applied before anything else so that
      // the rest of the call runs under it.
      CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_budget_line");

      Boolean cacheHit = false;
      // This starts as true so that an exception thrown before the result is checked is still
      // logged as an exception by the finally block. The cache-hit path and the error check below
      // are the only places that clear it.
      Boolean isException = true;

      dynamic excelReturnValue = null;

      // No SQL text is produced on this path, so the log always receives null here.
      string sql = null;

      // The call start time is taken in UTC before any work, so the log records when the call
      // began and not when it finished.
      DateTime now = DateTime.UtcNow;
      Stopwatch sw = new Stopwatch();
      sw.Start();

      try
      {
        // The division is resolved before fingerprinting. This lets an empty divisionCode and an
        // explicit code for the same active partition share one cache entry, and lets the log show
        // the resolved code.
        divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

        // Performance: avoid multiple reads.
        var fingerprint = UdfUtilities.GetFingerprint(
          ownerStatic,
          executionOptionsStatic,
          "GetEolXmlBudgetLineInformation",
            new Object[] { fieldName, divisionCode, budgetScenarioCode, budgetFinancialYear, glAccountCode, costUnitCode, costCentreCode, itemCode, executionHint, isNoValueNA, resultAggregationMethod});

        // With caching disabled the lookup is skipped entirely and the service is always called.
        var functionCachedResult = IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(
              fingerprint)
          : null;

        if (functionCachedResult != null)
        {
          var cachedResult = functionCachedResult.Value;

          // An entry whose Value is null counts as a miss and falls through to a fresh fetch.
          if (cachedResult != null)
          {
            cacheHit = true;
            isException = false;
            // A cached value is returned as stored. The finally block still runs, so cache hits
            // are logged too, with cacheHit set to true.
            return cachedResult.ReturnValue;
          }
        }

        excelReturnValue =
          UdfExactOnline
            .Current
            .GetEolXmlBudgetLineInformation(
              ownerStatic,
              executionOptionsStatic,
               fieldName,
      divisionCode,
      budgetScenarioCode,
      budgetFinancialYear,
      glAccountCode,
      costUnitCode,
      costCentreCode,
      itemCode,
      executionHint,      
      isNoValueNA,
      resultAggregationMethod);

        // Excel error values returned by the service are treated like exceptions for logging and
        // are kept out of the cache.
        isException = UdfUtilities.IsExcelError(excelReturnValue);

        // Only non-error results are cached, so a failed lookup is retried on the next
        // recalculation instead of being replayed.
        if (!isException)
        {
          UdfFunctionCacheEntryValue cachedResult = new UdfFunctionCacheEntryValue(fingerprint, excelReturnValue);

          // The estimated size is passed with the entry so the cache can account for the memory it
          // holds.
          var storageEntry =
            new StorageEntry<UdfFunctionCacheEntryValue>(
              cachedResult,
              null,
              cachedResult.GetEstimatedSizeBytes());

          UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
        }

        return UdfUtilities.UnwrapUS(excelReturnValue);
      }
      finally
      {
        sw.Stop();

        // This runs on every exit path (cache hit, fresh result or exception), so each call
        // produces exactly one log entry. The criteria that do not apply to this function are
        // passed as null.
        UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlBudgetLineInformation", sql, fieldName, divisionCode, now, cacheHit, isException, sw.Elapsed, excelReturnValue, executionHint,budgetScenarioCode, budgetFinancialYear, glAccountCode, costUnitCode, costCentreCode, itemCode, null, null, null, null, false);
      }
    }

    /// <summary>
    /// Returns account contact information.
    /// </summary>
    /// <param name="fieldName">The field to return. Specify an empty string for an array.</param>
    /// <param name="divisionCode">The code of the division or an empty string to use the one specified in the connection string.</param>
    /// <param name="accountCode">The account code to search for.</param>
    /// <param name="contactNumber">The contact number to search for.</param>
    /// <param name="useDefault">Boolean indicating whether the default contact might be used.</param>
    /// <param name="executionHint">The execution hint.</param>
    /// <param name="isNoValueNA">Boolean indicating whether no value of the required fields gets an <c>#N/A</c> Excel error.</param>
    /// <param name="resultAggregationMethod">Which retrieved record should be returned if multiple rows match?</param>
    public object GetEolXmlAccountContactInformation(
      string fieldName,
      string divisionCode,
      string accountCode,
      long contactNumber,
      Boolean useDefault,
      string executionHint,      
      Boolean isNoValueNA = false,
      Draritix.Data.ResultAggregationMethod resultAggregationMethod = Draritix.Data.ResultAggregationMethod.Error)
    {
      CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_account_contact");

      Boolean cacheHit = false;
      // This starts as true so that a failure before the error check is logged as an exception.
      Boolean isException = true;

      dynamic excelReturnValue = null;

      string sql = null;

      DateTime now = DateTime.UtcNow;
      Stopwatch sw = new Stopwatch();
      sw.Start();

      try
      {
        // The division is resolved before fingerprinting, so an empty code and the explicit active
        // code hit the same cache entry.
        divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

        // Performance: avoid multiple reads.
        var fingerprint = UdfUtilities.GetFingerprint(
          ownerStatic,
          executionOptionsStatic,
          "GetEolXmlAccountContactInformation",
            new Object[] { fieldName, divisionCode, accountCode, contactNumber, useDefault, executionHint, isNoValueNA, resultAggregationMethod});

        var functionCachedResult = IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(
              fingerprint)
          : null;

        if (functionCachedResult != null)
        {
          var cachedResult = functionCachedResult.Value;

          // A cache entry without a value is handled as a miss.
          if (cachedResult != null)
          {
            cacheHit = true;
            isException = false;
            return cachedResult.ReturnValue;
          }
        }

        excelReturnValue =
          UdfExactOnline
            .Current
            .GetEolXmlAccountContactInformation(
              ownerStatic,
              executionOptionsStatic,
               fieldName,
      divisionCode,
      accountCode,
      contactNumber,
      useDefault,
      executionHint,      
      isNoValueNA,
      resultAggregationMethod);

        // Error results are flagged here and are never cached, so they are fetched again next
        // time.
        isException = UdfUtilities.IsExcelError(excelReturnValue);

        if (!isException)
        {
          UdfFunctionCacheEntryValue cachedResult = new UdfFunctionCacheEntryValue(fingerprint, excelReturnValue);

          var storageEntry =
            new StorageEntry<UdfFunctionCacheEntryValue>(
              cachedResult,
              null,
              cachedResult.GetEstimatedSizeBytes());

          UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
        }

        return UdfUtilities.UnwrapUS(excelReturnValue);
      }
      finally
      {
        sw.Stop();

        // This logs once per call on every exit path, including cache hits and exceptions.
        UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlAccountContactInformation", sql, fieldName, divisionCode, now, cacheHit, isException, sw.Elapsed, excelReturnValue, executionHint,accountCode, null, null, null, null, null, null, null, null, null, false);
      }
    }

    /// <summary>
    /// Returns account classification information.
    /// </summary>
    /// <param name="fieldName">The field to return. Specify an empty string for an array.</param>
    /// <param name="divisionCode">The code of the division or an empty string to use the one specified in the connection string.</param>
    /// <param name="accountCode">The account code to search for.</param>
    /// <param name="classificationNumber">The classification number to search for.</param>
    /// <param name="executionHint">The execution hint.</param>
    /// <param name="isNoValueNA">Boolean indicating whether no value of the required fields gets an <c>#N/A</c> Excel error.</param>
    /// <param name="resultAggregationMethod">Which retrieved record should be returned if multiple rows match?</param>
    public object GetEolXmlAccountClassificationInformation(
      string fieldName,
      string divisionCode,
      string accountCode,
      int classificationNumber,
      string executionHint,      
      Boolean isNoValueNA = false,
      Draritix.Data.ResultAggregationMethod resultAggregationMethod = Draritix.Data.ResultAggregationMethod.Error)
    {
      CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_account_classification");

      Boolean cacheHit = false;
      // This starts as true so that an early failure is logged as an exception.
      Boolean isException = true;

      dynamic excelReturnValue = null;

      string sql = null;

      DateTime now = DateTime.UtcNow;
      Stopwatch sw = new Stopwatch();
      sw.Start();

      try
      {
        // The division is resolved before the fingerprint, so an empty code and the active
        // division share a cache key.
        divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

        // Performance: avoid multiple reads.
        var fingerprint = UdfUtilities.GetFingerprint(
          ownerStatic,
          executionOptionsStatic,
          "GetEolXmlAccountClassificationInformation",
            new Object[] { fieldName, divisionCode, accountCode, classificationNumber, executionHint, isNoValueNA, resultAggregationMethod});

        var functionCachedResult = IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(
              fingerprint)
          : null;

        if (functionCachedResult != null)
        {
          var cachedResult = functionCachedResult.Value;

          if (cachedResult != null)
          {
            cacheHit = true;
            isException = false;
            return cachedResult.ReturnValue;
          }
        }

        excelReturnValue =
          UdfExactOnline
            .Current
            .GetEolXmlAccountClassificationInformation(
              ownerStatic,
              executionOptionsStatic,
               fieldName,
      divisionCode,
      accountCode,
      classificationNumber,
      executionHint,      
      isNoValueNA,
      resultAggregationMethod);

        // Error results are flagged and are not cached.
        isException = UdfUtilities.IsExcelError(excelReturnValue);

        if (!isException)
        {
          UdfFunctionCacheEntryValue cachedResult = new UdfFunctionCacheEntryValue(fingerprint, excelReturnValue);

          var storageEntry =
            new StorageEntry<UdfFunctionCacheEntryValue>(
              cachedResult,
              null,
              cachedResult.GetEstimatedSizeBytes());

          UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
        }

        return UdfUtilities.UnwrapUS(excelReturnValue);
      }
      finally
      {
        sw.Stop();

        // This logs once per call whatever the outcome.
        UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlAccountClassificationInformation", sql, fieldName, divisionCode, now, cacheHit, isException, sw.Elapsed, excelReturnValue, executionHint,accountCode, classificationNumber, null, null, null, null, null, null, null, null, false);
      }
    }

    /// <summary>
    /// Returns invoice information.
    /// </summary>
    /// <param name="fieldName">The field to return. Specify an empty string for an array.</param>
    /// <param name="divisionCode">The code of the division or an empty string to use the one specified in the connection string.</param>
    /// <param name="invoiceNumber">The invoice number to search for.</param>
    /// <param name="executionHint">The execution hint.</param>
    /// <param name="isNoValueNA">Boolean indicating whether no value of the required fields gets an <c>#N/A</c> Excel error.</param>
    /// <param name="resultAggregationMethod">Which retrieved record should be returned if multiple rows match?</param>
    public object GetEolXmlInvoiceInformation(
      string fieldName,
      string divisionCode,
      int invoiceNumber,
      string executionHint,      
      Boolean isNoValueNA = false,
      Draritix.Data.ResultAggregationMethod resultAggregationMethod = Draritix.Data.ResultAggregationMethod.Error)
    {
      CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_invoice");

      Boolean cacheHit = false;
      // This starts as true so that an early failure is logged as an exception.
      Boolean isException = true;

      dynamic excelReturnValue = null;

      string sql = null;

      DateTime now = DateTime.UtcNow;
      Stopwatch sw = new Stopwatch();
      sw.Start();

      try
      {
        // The division is resolved before fingerprinting, for a consistent cache key.
        divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

        // Performance: avoid multiple reads.
        var fingerprint = UdfUtilities.GetFingerprint(
          ownerStatic,
          executionOptionsStatic,
          "GetEolXmlInvoiceInformation",
            new Object[] { fieldName, divisionCode, invoiceNumber, executionHint, isNoValueNA, resultAggregationMethod});

        var functionCachedResult = IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(
              fingerprint)
          : null;

        if (functionCachedResult != null)
        {
          var cachedResult = functionCachedResult.Value;

          if (cachedResult != null)
          {
            cacheHit = true;
            isException = false;
            return cachedResult.ReturnValue;
          }
        }

        excelReturnValue =
          UdfExactOnline
            .Current
            .GetEolXmlInvoiceInformation(
              ownerStatic,
              executionOptionsStatic,
               fieldName,
      divisionCode,
      invoiceNumber,
      executionHint,      
      isNoValueNA,
      resultAggregationMethod);

        // Error results are not cached, so they are retried on the next call.
        isException = UdfUtilities.IsExcelError(excelReturnValue);

        if (!isException)
        {
          UdfFunctionCacheEntryValue cachedResult = new UdfFunctionCacheEntryValue(fingerprint, excelReturnValue);

          var storageEntry =
            new StorageEntry<UdfFunctionCacheEntryValue>(
              cachedResult,
              null,
              cachedResult.GetEstimatedSizeBytes());

          UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
        }

        return UdfUtilities.UnwrapUS(excelReturnValue);
      }
      finally
      {
        sw.Stop();

        // This logs once per call whatever the outcome, including cache hits.
        UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlInvoiceInformation", sql, fieldName, divisionCode, now, cacheHit, isException, sw.Elapsed, excelReturnValue, executionHint,invoiceNumber, null, null, null, null, null, null, null, null, null, false);
      }
    }

    /// <summary>
    /// Returns invoice payment information.
    /// </summary>
    /// <param name="fieldName">The field to return. Specify an empty string for an array.</param>
    /// <param name="divisionCode">The code of the division or an empty string to use the one specified in the connection string.</param>
    /// <param name="invoiceNumber">The invoice number to search for.</param>
    /// <param name="journalCode">The journal code to search for.</param>
    /// <param name="executionHint">The execution hint.</param>
    /// <param name="isNoValueNA">Boolean indicating whether no value of the required fields gets an <c>#N/A</c> Excel error.</param>
    /// <param name="resultAggregationMethod">Which retrieved record should be returned if multiple rows match?</param>
    public object GetEolXmlInvoicePaymentInformation(
      string fieldName,
      string divisionCode,
      int invoiceNumber,
      string journalCode,
      string executionHint,      
      Boolean isNoValueNA = false,
      Draritix.Data.ResultAggregationMethod resultAggregationMethod = Draritix.Data.ResultAggregationMethod.Error)
    {
      CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_invoice_payment");

      Boolean cacheHit = false;
      // This starts as true so that an early failure is logged as an exception.
      Boolean isException = true;

      dynamic excelReturnValue = null;

      string sql = null;

      DateTime now = DateTime.UtcNow;
      Stopwatch sw = new Stopwatch();
      sw.Start();

      try
      {
        // The division is resolved before fingerprinting, for a consistent cache key.
        divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

        // Performance: avoid multiple reads.
        var fingerprint = UdfUtilities.GetFingerprint(
          ownerStatic,
          executionOptionsStatic,
          "GetEolXmlInvoicePaymentInformation",
            new Object[] { fieldName, divisionCode, invoiceNumber, journalCode, executionHint, isNoValueNA, resultAggregationMethod});

        var functionCachedResult = IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(
              fingerprint)
          : null;

        if (functionCachedResult != null)
        {
          var cachedResult = functionCachedResult.Value;

          if (cachedResult != null)
          {
            cacheHit = true;
            isException = false;
            return cachedResult.ReturnValue;
          }
        }

        excelReturnValue =
          UdfExactOnline
            .Current
            .GetEolXmlInvoicePaymentInformation(
              ownerStatic,
              executionOptionsStatic,
               fieldName,
      divisionCode,
      invoiceNumber,
      journalCode,
      executionHint,      
      isNoValueNA,
      resultAggregationMethod);

        // Error results are not cached.
        isException = UdfUtilities.IsExcelError(excelReturnValue);

        if (!isException)
        {
          UdfFunctionCacheEntryValue cachedResult = new UdfFunctionCacheEntryValue(fingerprint, excelReturnValue);

          var storageEntry =
            new StorageEntry<UdfFunctionCacheEntryValue>(
              cachedResult,
              null,
              cachedResult.GetEstimatedSizeBytes());

          UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
        }

        return UdfUtilities.UnwrapUS(excelReturnValue);
      }
      finally
      {
        sw.Stop();

        // This logs once per call whatever the outcome.
        UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlInvoicePaymentInformation", sql, fieldName, divisionCode, now, cacheHit, isException, sw.Elapsed, excelReturnValue, executionHint,invoiceNumber, journalCode, null, null, null, null, null, null, null, null, false);
      }
    }

    /// <summary>
    /// Returns invoice line information.
    /// </summary>
    /// <param name="fieldName">The field to return. Specify an empty string for an array.</param>
    /// <param name="divisionCode">The code of the division or an empty string to use the one specified in the connection string.</param>
    /// <param name="invoiceNumber">The invoice number to search for.</param>
    /// <param name="lineNumber">The line number to search for.</param>
    /// <param name="executionHint">The execution hint.</param>
    /// <param name="isNoValueNA">Boolean indicating whether no value of the required fields gets an <c>#N/A</c> Excel error.</param>
    /// <param name="resultAggregationMethod">Which retrieved record should be returned if multiple rows match?</param>
    public object GetEolXmlInvoiceLineInformation(
      string fieldName,
      string divisionCode,
      int invoiceNumber,
      int lineNumber,
      string executionHint,      
      Boolean isNoValueNA,
      Draritix.Data.ResultAggregationMethod resultAggregationMethod)
    {
      // Unlike the other functions, isNoValueNA and resultAggregationMethod have no defaults here,
      // so callers must pass both.
      CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_invoice_line");

      Boolean cacheHit = false;
      // This starts as true so that an early failure is logged as an exception.
      Boolean isException = true;

      dynamic excelReturnValue = null;

      string sql = null;

      DateTime now = DateTime.UtcNow;
      Stopwatch sw = new Stopwatch();
      sw.Start();

      try
      {
        // The division is resolved before fingerprinting, for a consistent cache key.
        divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

        // Performance: avoid multiple reads.
        var fingerprint = UdfUtilities.GetFingerprint(
          ownerStatic,
          executionOptionsStatic,
          "GetEolXmlInvoiceLineInformation",
            new Object[] { fieldName, divisionCode, invoiceNumber, lineNumber, executionHint, isNoValueNA, resultAggregationMethod});

        var functionCachedResult = IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(
              fingerprint)
          : null;

        if (functionCachedResult != null)
        {
          var cachedResult = functionCachedResult.Value;

          if (cachedResult != null)
          {
            cacheHit = true;
            isException = false;
            return cachedResult.ReturnValue;
          }
        }

        excelReturnValue =
          UdfExactOnline
            .Current
            .GetEolXmlInvoiceLineInformation(
              ownerStatic,
              executionOptionsStatic,
               fieldName,
      divisionCode,
      invoiceNumber,
      lineNumber,
      executionHint,      
      isNoValueNA,
      resultAggregationMethod);

        // Error results are not cached.
        isException = UdfUtilities.IsExcelError(excelReturnValue);

        if (!isException)
        {
          UdfFunctionCacheEntryValue cachedResult = new UdfFunctionCacheEntryValue(fingerprint, excelReturnValue);

          var storageEntry =
            new StorageEntry<UdfFunctionCacheEntryValue>(
              cachedResult,
              null,
              cachedResult.GetEstimatedSizeBytes());

          UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
        }

        return UdfUtilities.UnwrapUS(excelReturnValue);
      }
      finally
      {
        sw.Stop();

        // This logs once per call whatever the outcome.
        UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlInvoiceLineInformation", sql, fieldName, divisionCode, now, cacheHit, isException, sw.Elapsed, excelReturnValue, executionHint,invoiceNumber, lineNumber, null, null, null, null, null, null, null, null, false);
      }
    }

    /// <summary>
    /// Returns budget scenario information.
    /// </summary>
    /// <param name="fieldName">The field to return. Specify an empty string for an array.</param>
    /// <param name="divisionCode">The code of the division or an empty string to use the one specified in the connection string.</param>
    /// <param name="budgetScenarioCode">The budget scenario code to search for.</param>
    /// <param name="executionHint">The execution hint.</param>
    /// <param name="isNoValueNA">Boolean indicating whether no value of the required fields gets an <c>#N/A</c> Excel error.</param>
    /// <param name="resultAggregationMethod">Which retrieved record should be returned if multiple rows match?</param>
    public object GetEolXmlBudgetScenarioInformation(
      string fieldName,
      string divisionCode,
      string budgetScenarioCode,
      string executionHint,      
      Boolean isNoValueNA = false,
      Draritix.Data.ResultAggregationMethod resultAggregationMethod = Draritix.Data.ResultAggregationMethod.Error)
    {
      CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_budget_scenario");

      Boolean cacheHit = false;
      // This starts as true so that an early failure is logged as an exception.
      Boolean isException = true;

      dynamic excelReturnValue = null;

      string sql = null;

      DateTime now = DateTime.UtcNow;
      Stopwatch sw = new Stopwatch();
      sw.Start();

      try
      {
        // The division is resolved before fingerprinting, for a consistent cache key.
        divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

        // Performance: avoid multiple reads.
        var fingerprint = UdfUtilities.GetFingerprint(
          ownerStatic,
          executionOptionsStatic,
          "GetEolXmlBudgetScenarioInformation",
            new Object[] { fieldName, divisionCode, budgetScenarioCode, executionHint, isNoValueNA, resultAggregationMethod});

        var functionCachedResult = IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(
              fingerprint)
          : null;

        if (functionCachedResult != null)
        {
          var cachedResult = functionCachedResult.Value;

          if (cachedResult != null)
          {
            cacheHit = true;
            isException = false;
            return cachedResult.ReturnValue;
          }
        }

        excelReturnValue =
          UdfExactOnline
            .Current
            .GetEolXmlBudgetScenarioInformation(
              ownerStatic,
              executionOptionsStatic,
               fieldName,
      divisionCode,
      budgetScenarioCode,
      executionHint,      
      isNoValueNA,
      resultAggregationMethod);

        // Error results are not cached.
        isException = UdfUtilities.IsExcelError(excelReturnValue);

        if (!isException)
        {
          UdfFunctionCacheEntryValue cachedResult = new UdfFunctionCacheEntryValue(fingerprint, excelReturnValue);

          var storageEntry =
            new StorageEntry<UdfFunctionCacheEntryValue>(
              cachedResult,
              null,
              cachedResult.GetEstimatedSizeBytes());

          UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
        }

        return UdfUtilities.UnwrapUS(excelReturnValue);
      }
      finally
      {
        sw.Stop();

        // This logs once per call whatever the outcome.
        UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlBudgetScenarioInformation", sql, fieldName, divisionCode, now, cacheHit, isException, sw.Elapsed, excelReturnValue, executionHint,budgetScenarioCode, null, null, null, null, null, null, null, null, null, false);
      }
    }

    /// <summary>
    /// Returns account address information.
    /// </summary>
    /// <param name="fieldName">The field to return. Specify an empty string for an array.</param>
    /// <param name="divisionCode">The code of the division or an empty string to use the one specified in the connection string.</param>
    /// <param name="accountCode">The account code to search for.</param>
    /// <param name="addressType">The address type to search for.</param>
    /// <param name="useDefault">Boolean indicating whether the default address might be used.</param>
    /// <param name="executionHint">The execution hint.</param>
    /// <param name="isNoValueNA">Boolean indicating whether no value of the required fields gets an <c>#N/A</c> Excel error.</param>
    /// <param name="resultAggregationMethod">Which retrieved record should be returned if multiple rows match?</param>
    public object GetEolXmlAccountAddressInformation(
      string fieldName,
      string divisionCode,
      string accountCode,
      string addressType,
      Boolean useDefault,
      string executionHint,      
      Boolean isNoValueNA = false,
      Draritix.Data.ResultAggregationMethod resultAggregationMethod = Draritix.Data.ResultAggregationMethod.Error)
    {
      CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_account_address");

      Boolean cacheHit = false;
      // This starts as true so that an early failure is logged as an exception.
      Boolean isException = true;

      dynamic excelReturnValue = null;

      string sql = null;

      DateTime now = DateTime.UtcNow;
      Stopwatch sw = new Stopwatch();
      sw.Start();

      try
      {
        // The division is resolved before fingerprinting, for a consistent cache key.
        divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

        // Performance: avoid multiple reads.
        var fingerprint = UdfUtilities.GetFingerprint(
          ownerStatic,
          executionOptionsStatic,
          "GetEolXmlAccountAddressInformation",
            new Object[] { fieldName, divisionCode, accountCode, addressType, useDefault, executionHint, isNoValueNA, resultAggregationMethod});

        var functionCachedResult = IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(
              fingerprint)
          : null;

        if (functionCachedResult != null)
        {
          var cachedResult = functionCachedResult.Value;

          if (cachedResult != null)
          {
            cacheHit = true;
            isException = false;
            return cachedResult.ReturnValue;
          }
        }

        excelReturnValue =
          UdfExactOnline
            .Current
            .GetEolXmlAccountAddressInformation(
              ownerStatic,
              executionOptionsStatic,
               fieldName,
      divisionCode,
      accountCode,
      addressType,
      useDefault,
      executionHint,      
      isNoValueNA,
      resultAggregationMethod);

        // Error results are not cached.
        isException = UdfUtilities.IsExcelError(excelReturnValue);

        if (!isException)
        {
          UdfFunctionCacheEntryValue cachedResult = new UdfFunctionCacheEntryValue(fingerprint, excelReturnValue);

          var storageEntry =
            new StorageEntry<UdfFunctionCacheEntryValue>(
              cachedResult,
              null,
              cachedResult.GetEstimatedSizeBytes());

          UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
        }

        return UdfUtilities.UnwrapUS(excelReturnValue);
      }
      finally
      {
        sw.Stop();

        // This logs once per call whatever the outcome.
        UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlAccountAddressInformation", sql, fieldName, divisionCode, now, cacheHit, isException, sw.Elapsed, excelReturnValue, executionHint,accountCode, addressType, null, null, null, null, null, null, null, null, false);
      }
    }

    /// <summary>
    /// Returns account bank account information.
    /// </summary>
    /// <param name="fieldName">The field to return. Specify an empty string for an array.</param>
    /// <param name="divisionCode">The code of the division or an empty string to use the one specified in the connection string.</param>
    /// <param name="accountCode">The account code to search for.</param>
    /// <param name="useDefault">Boolean indicating whether the default bank account might be used.</param>
    /// <param name="formatCode">The format code to search for.</param>
    /// <param name="currencyCode">The currency code to search for.</param>
    /// <param name="countryCode">The country to search for, if not already filtered.</param>
    /// <param name="executionHint">The execution hint.</param>
    /// <param name="isNoValueNA">Boolean indicating whether no value of the required fields gets an <c>#N/A</c> Excel error.</param>
    /// <param name="resultAggregationMethod">Which retrieved record should be returned if multiple rows match?</param>
    public object GetEolXmlAccountBankAccountInformation(
      string fieldName,
      string divisionCode,
      string accountCode,
      Boolean useDefault,
      string formatCode,
      string currencyCode,
      string countryCode,
      string executionHint,      
      Boolean isNoValueNA = false,
      Draritix.Data.ResultAggregationMethod resultAggregationMethod = Draritix.Data.ResultAggregationMethod.Error)
    {
      CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_account_bank_account");

      Boolean cacheHit = false;
      // This starts as true so that an early failure is logged as an exception.
      Boolean isException = true;

      dynamic excelReturnValue = null;

      string sql = null;

      DateTime now = DateTime.UtcNow;
      Stopwatch sw = new Stopwatch();
      sw.Start();

      try
      {
        // The division is resolved before fingerprinting, for a consistent cache key.
        divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

        // Performance: avoid multiple reads.
        var fingerprint = UdfUtilities.GetFingerprint(
          ownerStatic,
          executionOptionsStatic,
          "GetEolXmlAccountBankAccountInformation",
            new Object[] { fieldName, divisionCode, accountCode, useDefault, formatCode, currencyCode, countryCode, executionHint, isNoValueNA, resultAggregationMethod});

        var functionCachedResult = IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(
              fingerprint)
          : null;

        if (functionCachedResult != null)
        {
          var cachedResult = functionCachedResult.Value;

          if (cachedResult != null)
          {
            cacheHit = true;
            isException = false;
            return cachedResult.ReturnValue;
          }
        }

        excelReturnValue =
          UdfExactOnline
            .Current
            .GetEolXmlAccountBankAccountInformation(
              ownerStatic,
              executionOptionsStatic,
               fieldName,
      divisionCode,
      accountCode,
      useDefault,
      formatCode,
      currencyCode,
      countryCode,
      executionHint,      
      isNoValueNA,
      resultAggregationMethod);

        // Error results are not cached.
        isException = UdfUtilities.IsExcelError(excelReturnValue);

        if (!isException)
        {
          UdfFunctionCacheEntryValue cachedResult = new UdfFunctionCacheEntryValue(fingerprint, excelReturnValue);

          var storageEntry =
            new StorageEntry<UdfFunctionCacheEntryValue>(
              cachedResult,
              null,
              cachedResult.GetEstimatedSizeBytes());

          UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
        }

        return UdfUtilities.UnwrapUS(excelReturnValue);
      }
      finally
      {
        sw.Stop();

        // This logs once per call whatever the outcome.
        UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlAccountBankAccountInformation", sql, fieldName, divisionCode, now, cacheHit, isException, sw.Elapsed, excelReturnValue, executionHint,accountCode, null, null, null, null, null, null, null, null, null, false);
      }
    }

    /// <summary>
    /// Get payment condition information.
    /// </summary>
    /// <param name="fieldName">The field to return. Specify an empty string for an array.</param>
    /// <param name="divisionCode">The code of the division or an empty string to use the one specified in the connection string.</param>
    /// <param name="paymentConditionCode">The payment condition code to search for.</param>
    /// <param name="executionHint">The execution hint.</param>
    /// <param name="isNoValueNA">Boolean indicating whether no value of the required fields gets an <c>#N/A</c> Excel error.</param>
    /// <param name="resultAggregationMethod">Which retrieved record should be returned if multiple rows match?</param>
    public object GetEolXmlPaymentConditionInformation(
      string fieldName,
      string divisionCode,
      string paymentConditionCode,
      string executionHint,      
      Boolean isNoValueNA = false,
      Draritix.Data.ResultAggregationMethod resultAggregationMethod = Draritix.Data.ResultAggregationMethod.Error)
    {
      CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_payment_condition");

      Boolean cacheHit = false;
      // This starts as true so that an early failure is logged as an exception.
      Boolean isException = true;

      dynamic excelReturnValue = null;

      string sql = null;

      DateTime now = DateTime.UtcNow;
      Stopwatch sw = new Stopwatch();
      sw.Start();

      try
      {
        // The division is resolved before fingerprinting, for a consistent cache key.
        divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

        // Performance: avoid multiple reads.
        var fingerprint = UdfUtilities.GetFingerprint(
          ownerStatic,
          executionOptionsStatic,
          "GetEolXmlPaymentConditionInformation",
            new Object[] { fieldName, divisionCode, paymentConditionCode, executionHint, isNoValueNA, resultAggregationMethod});

        var functionCachedResult = IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(
              fingerprint)
          : null;

        if (functionCachedResult != null)
        {
          var cachedResult = functionCachedResult.Value;

          if (cachedResult != null)
          {
            cacheHit = true;
            isException = false;
            return cachedResult.ReturnValue;
          }
        }

        excelReturnValue =
          UdfExactOnline
            .Current
            .GetEolXmlPaymentConditionInformation(
              ownerStatic,
              executionOptionsStatic,
               fieldName,
      divisionCode,
      paymentConditionCode,
      executionHint,      
      isNoValueNA,
      resultAggregationMethod);

        // Error results are not cached.
        isException = UdfUtilities.IsExcelError(excelReturnValue);

        if (!isException)
        {
          UdfFunctionCacheEntryValue cachedResult = new UdfFunctionCacheEntryValue(fingerprint, excelReturnValue);

          var storageEntry =
            new StorageEntry<UdfFunctionCacheEntryValue>(
              cachedResult,
              null,
              cachedResult.GetEstimatedSizeBytes());

          UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
        }

        return UdfUtilities.UnwrapUS(excelReturnValue);
      }
      finally
      {
        sw.Stop();

        // This logs once per call whatever the outcome.
        UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlPaymentConditionInformation", sql, fieldName, divisionCode, now, cacheHit, isException, sw.Elapsed, excelReturnValue, executionHint,paymentConditionCode, null, null, null, null, null, null, null, null, null, false);
      }
    }

    /// <summary>
    /// Returns division information.
    /// </summary>
    /// <param name="fieldName">The field to return. Specify an empty string for an array.</param>
    /// <param name="divisionCode">The code of the division or an empty string to use the one specified in the connection string.</param>
    /// <param name="executionHint">The execution hint.</param>
    /// <param name="isNoValueNA">Boolean indicating whether no value of the required fields gets an <c>#N/A</c> Excel error.</param>
    /// <param name="resultAggregationMethod">Which retrieved record should be returned if multiple rows match?</param>
    public object GetEolXmlDivisionInformation(
      string fieldName,
      string divisionCode,
      string executionHint,      
      Boolean isNoValueNA = false,
      Draritix.Data.ResultAggregationMethod resultAggregationMethod = Draritix.Data.ResultAggregationMethod.Error)
    {
      CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_division");

      Boolean cacheHit = false;
      // This starts as true so that an early failure is logged as an exception.
      Boolean isException = true;

      dynamic excelReturnValue = null;

      string sql = null;

      DateTime now = DateTime.UtcNow;
      Stopwatch sw = new Stopwatch();
      sw.Start();

      try
      {
        // Here the division is itself the record looked up. An empty code therefore returns the
        // active partition's own data.
        divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

        // Performance: avoid multiple reads.
        var fingerprint = UdfUtilities.GetFingerprint(
          ownerStatic,
          executionOptionsStatic,
          "GetEolXmlDivisionInformation",
            new Object[] { fieldName, divisionCode, executionHint, isNoValueNA, resultAggregationMethod});

        var functionCachedResult = IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(
              fingerprint)
          : null;

        if (functionCachedResult != null)
        {
          var cachedResult = functionCachedResult.Value;

          if (cachedResult != null)
          {
            cacheHit = true;
            isException = false;
            return cachedResult.ReturnValue;
          }
        }

        excelReturnValue =
          UdfExactOnline
            .Current
            .GetEolXmlDivisionInformation(
              ownerStatic,
              executionOptionsStatic,
               fieldName,
      divisionCode,
      executionHint,      
      isNoValueNA,
      resultAggregationMethod);

        // Error results are not cached.
        isException = UdfUtilities.IsExcelError(excelReturnValue);

        if (!isException)
        {
          UdfFunctionCacheEntryValue cachedResult = new UdfFunctionCacheEntryValue(fingerprint, excelReturnValue);

          var storageEntry =
            new StorageEntry<UdfFunctionCacheEntryValue>(
              cachedResult,
              null,
              cachedResult.GetEstimatedSizeBytes());

          UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
        }

        return UdfUtilities.UnwrapUS(excelReturnValue);
      }
      finally
      {
        sw.Stop();

        // Apart from the hint, there are no search criteria to log, so all of those slots are
        // null.
        UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlDivisionInformation", sql, fieldName, divisionCode, now, cacheHit, isException, sw.Elapsed, excelReturnValue, executionHint,null, null, null, null, null, null, null, null, null, null, false);
      }
    }

    /// <summary>
    /// Returns REST Division information.
    /// </summary>
    /// <param name="fieldName">The field to return. Specify an empty string for an array.</param>
    /// <param name="divisionCode">The code of the division or an empty string to use the one specified in the connection string.</param>
    /// <param name="hid">The hid to search for.</param>
    /// <param name="chamberOfCommerceNumber">The chamber of commerce number to search for.</param>
    /// <param name="vatNumber">The vat number to search for.</param>
    /// <param name="email">The email to search for.</param>
    /// <param name="customerCode">The customer code to search for.</param>
    /// <param name="description">The division description search for.</param>
    /// <param name="website">The website to search for.</param>
    /// <param name="city">The city to search for.</param>
    /// <param name="executionHint">The execution hint.</param>
    /// <param name="isNoValueNA">Boolean indicating whether no value of the required fields gets an <c>#N/A</c> Excel error.</param>
    /// <param name="resultAggregationMethod">Which retrieved record should be returned if multiple rows match?</param>
    public object GetEolRestDivisionInformation(
      string fieldName,
      string divisionCode,
      long hid,
      string chamberOfCommerceNumber,
      string vatNumber,
      string email,
      string customerCode,
      string description,
      string website,
      string city,
      string executionHint,      
      Boolean isNoValueNA = false,
      Draritix.Data.ResultAggregationMethod resultAggregationMethod = Draritix.Data.ResultAggregationMethod.MostRecent)
    {
      CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_division");

      Boolean cacheHit = false;
      // This starts as true so that an early failure is logged as an exception.
      Boolean isException = true;

      dynamic excelReturnValue = null;

      string sql = null;

      DateTime now = DateTime.UtcNow;
      Stopwatch sw = new Stopwatch();
      sw.Start();

      try
      {
        // Only when every search criterion is empty does this fall back to the active partition,
        // so the call still resolves to one division. If any criterion is given, divisionCode
        // stays as passed (possibly empty), and the search is not narrowed to the connection's
        // division. That is why this method skips the unconditional partition lookup used by the
        // other functions.
        if (
          String.IsNullOrEmpty(divisionCode) &&
          hid == 0 &&
          String.IsNullOrEmpty(chamberOfCommerceNumber) &&
          String.IsNullOrEmpty(vatNumber) &&
          String.IsNullOrEmpty(email) &&
          String.IsNullOrEmpty(customerCode) &&
          String.IsNullOrEmpty(description) &&
          String.IsNullOrEmpty(website) &&
          String.IsNullOrEmpty(city)
          )
        {
          // With every criterion empty, an empty divisionCode becomes the active partition. This
          // happens before fingerprinting, so the cache key holds the resolved division and not
          // the empty input.
          divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);
        }

        // Performance: avoid multiple reads.
        var fingerprint = UdfUtilities.GetFingerprint(
          ownerStatic,
          executionOptionsStatic,
          "GetEolRestDivisionInformation",
            new Object[] { fieldName, divisionCode, hid, chamberOfCommerceNumber, vatNumber, email, customerCode, description, website, city, executionHint, isNoValueNA, resultAggregationMethod});

        var functionCachedResult = IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(
              fingerprint)
          : null;

        if (functionCachedResult != null)
        {
          var cachedResult = functionCachedResult.Value;

          if (cachedResult != null)
          {
            cacheHit = true;
            isException = false;
            return cachedResult.ReturnValue;
          }
        }

        excelReturnValue =
          UdfExactOnline
            .Current
            .GetEolRestDivisionInformation(
              ownerStatic,
              executionOptionsStatic,
               fieldName,
      divisionCode,
      hid,
      chamberOfCommerceNumber,
      vatNumber,
      email,
      customerCode,
      description,
      website,
      city,
      executionHint,      
      isNoValueNA,
      resultAggregationMethod);

        // Error results are not cached.
        isException = UdfUtilities.IsExcelError(excelReturnValue);

        if (!isException)
        {
          UdfFunctionCacheEntryValue cachedResult = new UdfFunctionCacheEntryValue(fingerprint, excelReturnValue);

          var storageEntry =
            new StorageEntry<UdfFunctionCacheEntryValue>(
              cachedResult,
              null,
              cachedResult.GetEstimatedSizeBytes());

          UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
        }

        return UdfUtilities.UnwrapUS(excelReturnValue);
      }
      finally
      {
        sw.Stop();

        // Unlike the other functions, all eight search criteria are logged here, along with the
        // division code as it was after the conditional resolution.
        UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolRestDivisionInformation", sql, fieldName, divisionCode, now, cacheHit, isException, sw.Elapsed, excelReturnValue, executionHint,hid, chamberOfCommerceNumber, vatNumber, email, customerCode, description, website, city, null, null, false);
      }
    }

    /// <summary>
    /// Returns project information.
    /// </summary>
    /// <param name="fieldName">The field to return. Specify an empty string for an array.</param>
    /// <param name="divisionCode">The code of the division or an empty string to use the one specified in the connection string.</param>
    /// <param name="projectCode">The project code to search for.</param>
    /// <param name="executionHint">The execution hint.</param>
    /// <param name="isNoValueNA">Boolean indicating whether no value of the required fields gets an <c>#N/A</c> Excel error.</param>
    /// <param name="resultAggregationMethod">Which retrieved record should be returned if multiple rows match?</param>
    public object GetEolXmlProjectInformation(
      string fieldName,
      string divisionCode,
      string projectCode,
      string executionHint,      
      Boolean isNoValueNA = false,
      Draritix.Data.ResultAggregationMethod resultAggregationMethod = Draritix.Data.ResultAggregationMethod.Error)
    {
      CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_project");

      Boolean cacheHit = false;
      // This starts as true so that an early failure is logged as an exception.
      Boolean isException = true;

      dynamic excelReturnValue = null;

      string sql = null;

      DateTime now = DateTime.UtcNow;
      Stopwatch sw = new Stopwatch();
      sw.Start();

      try
      {
        // The division is resolved before fingerprinting, for a consistent cache key.
        divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

        // Performance: avoid multiple reads.
        var fingerprint = UdfUtilities.GetFingerprint(
          ownerStatic,
          executionOptionsStatic,
          "GetEolXmlProjectInformation",
            new Object[] { fieldName, divisionCode, projectCode, executionHint, isNoValueNA, resultAggregationMethod});

        var functionCachedResult = IsCacheReadEnabled
          ? UdfFunctionCache.Current.LookupEntry(
              fingerprint)
          : null;

        if (functionCachedResult != null)
        {
          var cachedResult = functionCachedResult.Value;

          if (cachedResult != null)
          {
            cacheHit = true;
            isException = false;
            return cachedResult.ReturnValue;
          }
        }

        excelReturnValue =
          UdfExactOnline
            .Current
            .GetEolXmlProjectInformation(
              ownerStatic,
              executionOptionsStatic,
               fieldName,
      divisionCode,
      projectCode,
      executionHint,      
      isNoValueNA,
      resultAggregationMethod);

        // Error results are not cached.
        isException = UdfUtilities.IsExcelError(excelReturnValue);

        if (!isException)
        {
          UdfFunctionCacheEntryValue cachedResult = new UdfFunctionCacheEntryValue(fingerprint, excelReturnValue);

          var storageEntry =
            new StorageEntry<UdfFunctionCacheEntryValue>(
              cachedResult,
              null,
              cachedResult.GetEstimatedSizeBytes());

          UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
        }

        return UdfUtilities.UnwrapUS(excelReturnValue);
      }
      finally
      {
        sw.Stop();

        // This logs once per call whatever the outcome.
        UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlProjectInformation", sql, fieldName, divisionCode, now, cacheHit, isException, sw.Elapsed, excelReturnValue, executionHint,projectCode, null, null, null, null, null, null, null, null, null, false);
      }
    }
  }
}
