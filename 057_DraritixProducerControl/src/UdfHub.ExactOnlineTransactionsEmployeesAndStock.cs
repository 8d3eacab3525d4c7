using System;
using System.Diagnostics;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Hub to enable the user defined functions.
    /// </summary>
    public sealed partial class UdfHub
    {
        /// <summary> Returns a table like recordset with the entries of the transaction lines of the journal codes.
        /// [en] Returns a table like recordset with the entries of the transaction lines of the journal codes. </summary>
        /// <param name="fieldName">"return-value" returns the value to show. (String; Optional| Default = "return-value")</param>
        /// <param name="divisionCode">Administration / division code. If missing, the current division is used. (Integer; Optional| Default = -1)</param>
        /// <param name="entryFrom">Entry from number. (Integer; Optional| Default = 0)</param>
        /// <param name="entryTo">Entry to number. (Integer; Optional| Default = 2147483647)</param>
        /// <param name="transactionDateFrom">Entries from date (year up to 2015 is dd-mm-yyyy from 2016 depends on regional settings). (DateTime; Optional| Default = 01-01-1900)</param>
        /// <param name="transactionDateTo">Entries to date (year up to 2015 is dd-mm-yyyy from 2016 depends on regional settings). (DateTime; Optional| Default = 31-12-2100)</param>
        /// <param name="journalCode">Journal code. (String; Optional| Default = "")</param>
        /// <param name="journalType">Journal type. (Integer; Optional| Default = -1)</param>
        /// <param name="transactionType">Transaction type (general journal). (Integer; Optional| Default = -1)</param>
        /// <param name="executionHint">.Additional hints for query execution, like hd=yes to trigger a hard refresh by pre-executing a Driver.Execute. Default no hints. (String; Optional| Default = "")</param>
        /// <param name="isNoValueNA">Controls if NoValue would be replaced with "#N/A" (time consuming). (Boolean; Optional| Default = false)</param>
        /// <param name="resultAggregationMethod">Controls if multiple values are returned in a single cell or by executing multiple first. (ResultAggregationMethod; Optional| Default = ResultAggregationMethod.TSV)</param>
        public object GetEolXmlGlTransactionsInformation(
            string fieldName, string divisionCode, long entryFrom, long entryTo, DateTime transactionDateFrom, DateTime transactionDateTo, string journalCode, long journalType, long transactionType, string executionHint,         bool isNoValueNA = false, ResultAggregationMethod resultAggregationMethod = ResultAggregationMethod.TSV)
        {
            // Usage is traced before any other work, so every call is counted, including those
            // later answered from the cache or ending in an exception.
            this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_gl_transaction");

            // These three values are read by the finally block. On a cache hit, output stays null,
            // so the log records no output for that call.
            var isCacheHit           = false;
            var isExecuted           = true;
            object output            = null;

            // The UTC wall-clock time marks when the call was queued. The stopwatch measures the
            // elapsed time: partition lookup, fingerprint, cache lookup and, on a miss, the
            // service call.
            var queued               = DateTime.UtcNow;
            var queuedTimer          = Stopwatch.StartNew();

            try
            {
                // Syntactic sugar: if missing, the current administration is used.
                //
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

                // See if we can retrieve a cached result.
                //
                var fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlGlTransactionsInformation", new object[] { fieldName, divisionCode, entryFrom, entryTo, transactionDateFrom, transactionDateTo, journalCode, journalType, transactionType, executionHint, isNoValueNA, resultAggregationMethod });

                // When the function cache is disabled, the lookup is skipped and every call goes
                // to the service.
                var cachedEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;

                // An entry whose Value is null counts as a miss, and execution falls through to
                // the service call.
                if (cachedEntry != null)
                {
                    var cachedValue = cachedEntry.Value;

                    if (cachedValue != null)
                    {
                        // The finally block logs these flags, so a hit is logged as not executed.
                        isCacheHit  = true;
                        isExecuted  = false;

                        // The stored value is returned as it is. The empty-string conversion at
                        // the end is applied only to freshly fetched output.
                        return cachedValue.ReturnValue;
                    }
                }

                // The division passed here has already been resolved, so the service call and the
                // fingerprint both see the same division.
                output   = UdfExactOnline.Current.GetEolXmlGlTransactionsInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, entryFrom, entryTo, transactionDateFrom, transactionDateTo, journalCode, journalType, transactionType, executionHint, isNoValueNA, resultAggregationMethod);
                // The result of IsExcelError decides both whether the result is cached and what
                // flag is logged.
                isExecuted  = UdfUtilities.IsExcelError(output);

                // Only output that IsExcelError does not flag is cached. Error results are fetched
                // again on the next call.
                if (!isExecuted)
                {
                    var cachedValue      = new UdfFunctionCacheEntryValue(fingerprint, output);

                    // The size estimate is taken from the value, so the cache can account for
                    // large TSV results.
                    var newCacheEntry    = new StorageEntry<UdfFunctionCacheEntryValue>(cachedValue, null, cachedValue.GetEstimatedSizeBytes());

                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, newCacheEntry);
                }

                // Empty strings are turned into a no-value result before they reach the worksheet.
                return output.ConvertEmptyStringToNoValue();
            }
            finally
            {
                // The stopwatch is stopped in the finally block, so the elapsed time is logged on
                // a cache hit, on a normal return and when an exception is thrown.
                queuedTimer.Stop();
                // The log gets the resolved division code, not the raw argument, because
                // divisionCode was reassigned in the try block.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlGlTransactionsInformation", null, fieldName, divisionCode, queued, isCacheHit, isExecuted, queuedTimer.Elapsed, output, executionHint, entryFrom, entryTo, transactionDateFrom, transactionDateTo, journalCode, transactionType);
            }
        }

        /// <summary> Function to create transaction lines.
        /// [en] Function to create transaction lines. </summary>
        /// <param name="process">Automatically process the journal to general ledger? (Boolean; Optional)</param>
        /// <param name="divisionR">EOL administration to book this on or empty to use the default. (Object; Optional)</param>
        /// <param name="finYearR">The financial year to use. (Object; Optional)</param>
        /// <param name="finPeriodR">The financial period within the financial year. (Object; Optional)</param>
        /// <param name="journalCodeR">The journal code. (Object; Optional)</param>
        /// <param name="entryNrR">The entry number in a journal. (Object; Optional)</param>
        /// <param name="finDateR">The date (dd-mm-yyyy). (Object; Optional)</param>
        /// <param name="glActCodeR">The account code with a default of "_" (the custom account code). (Object; Optional)</param>
        /// <param name="glActCodeIntR">The predefined account code. (Object; Optional)</param>
        /// <param name="descR">Description of the line. (Object; Optional)</param>
        /// <param name="noteR">Note accompanying the line. (Object; Optional)</param>
        /// <param name="costCentreR">The cost centre code (only if a budget is defined for combination of general ledger account and cost centre). (Object; Optional)</param>
        /// <param name="costUnitR">The cost unit code. (Object; Optional)</param>
        /// <param name="assetR">The asset code. (Object; Optional)</param>
        /// <param name="projectR">The project number. (Object; Optional)</param>
        /// <param name="qtyR">The quantity. (Object; Optional)</param>
        /// <param name="actR">The activity number. (Object; Optional)</param>
        /// <param name="ourRefR">The matching key. (Object; Optional)</param>
        /// <param name="debitAmtR">The value debit or 0 for credit. (Object; Optional)</param>
        /// <param name="creditAmtR">The value credit or 0 for debit. (Object; Optional)</param>
        /// <param name="accountCodeInHeader">Account code is in header instead of in line. (Boolean; Optional)</param>
        /// <param name="executionHint">.Additional hints for query execution, like hd=yes to trigger a hard refresh by pre-executing a Driver.Execute. Default no hints. (String; Optional)</param>
        public object PostEolGlTransactionLinesInformation(
            bool process, object divisionR, object finYearR, object finPeriodR, object journalCodeR, object entryNrR, object finDateR, object glActCodeR, object glActCodeIntR, object descR, object noteR, object costCentreR, object costUnitR, object assetR, object projectR, object qtyR, object actR, object ourRefR, object debitAmtR, object creditAmtR, bool accountCodeInHeader, string executionHint)
        {
            // Posting has no fingerprint, cache lookup or timing. Every worksheet recalculation
            // passes straight through to the posting call.
            this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_post_gl_transaction_line");

            // All cell references are handed on untyped. Conversion and validation of each
            // argument happen in the called method.
            return UdfExactOnline.PostEolGlTransactionLinesInformation(ownerStatic, executionOptionsStatic, process, divisionR, finYearR, finPeriodR, journalCodeR, entryNrR, finDateR, glActCodeR, glActCodeIntR, descR, noteR, costCentreR, costUnitR, assetR, projectR, qtyR, actR, ourRefR, debitAmtR, creditAmtR, accountCodeInHeader, executionHint);
        }

        /// <summary> Function to return employee fields.
        /// [en] Function to return employee fields. </summary>
        /// <param name="fieldName">"return-value" returns the value to show. (String; Optional| Default = "return-value")</param>
        /// <param name="divisionCode">Administration / division code. If missing, the current division is used. (Integer; Optional| Default = -1)</param>
        /// <param name="employeeHid">Employee identifier. (Integer; Optional)</param>
        /// <param name="executionHint">.Additional hints for query execution, like hd=yes to trigger a hard refresh by pre-executing a Driver.Execute. Default no hints. (String; Optional)</param>
        /// <param name="isNoValueNA">Controls if NoValue would be replaced with "#N/A" (time consuming). (Boolean; Optional| Default = false)</param>
        /// <param name="resultAggregationMethod">Controls if multiple values are returned in a single cell or by executing multiple first. (ResultAggregationMethod; Optional| Default = ResultAggregationMethod.Single)</param>
        public object GetEolXmlEmployeeInformation(
            string fieldName, string divisionCode, long employeeHid, string executionHint,         bool isNoValueNA = false, ResultAggregationMethod resultAggregationMethod = ResultAggregationMethod.Single)
        {
            // Usage is traced before any other work, including for calls answered from the cache.
            this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_employee");

            var isCacheHit           = false;
            var isExecuted           = true;
            object output            = null;

            var queued               = DateTime.UtcNow;
            var queuedTimer          = Stopwatch.StartNew();

            try
            {
                // Syntactic sugar: if missing, the current administration is used.
                //
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

                // See if we can retrieve a cached result.
                //
                var fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlEmployeeInformation", new object[] { fieldName, divisionCode, employeeHid, executionHint, isNoValueNA, resultAggregationMethod });

                // When the function cache is disabled, every call reaches the service.
                var cachedEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;

                // An entry whose Value is null is treated as a miss.
                if (cachedEntry != null)
                {
                    var cachedValue = cachedEntry.Value;

                    if (cachedValue != null)
                    {
                        isCacheHit  = true;
                        isExecuted  = false;

                        // The cached value is returned without the empty-string conversion applied
                        // to fresh output.
                        return cachedValue.ReturnValue;
                    }
                }

                output   = UdfExactOnline.Current.GetEolXmlEmployeeInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, employeeHid, executionHint, isNoValueNA, resultAggregationMethod);
                // Results flagged by IsExcelError are not cached.
                isExecuted  = UdfUtilities.IsExcelError(output);

                if (!isExecuted)
                {
                    var cachedValue      = new UdfFunctionCacheEntryValue(fingerprint, output);

                    var newCacheEntry    = new StorageEntry<UdfFunctionCacheEntryValue>(cachedValue, null, cachedValue.GetEstimatedSizeBytes());

                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, newCacheEntry);
                }

                // Empty strings become a no-value result for the cell.
                return output.ConvertEmptyStringToNoValue();
            }
            finally
            {
                // The finally block logs hits, misses and exceptions alike, each with elapsed
                // time.
                queuedTimer.Stop();
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlEmployeeInformation", null, fieldName, divisionCode, queued, isCacheHit, isExecuted, queuedTimer.Elapsed, output, executionHint, employeeHid);
            }
        }

        /// <summary> Function to return employment salary fields.
        /// [en] Function to return employment salary fields. </summary>
        /// <param name="fieldName">"return-value" returns the value to show. (String; Optional| Default = "return-value")</param>
        /// <param name="divisionCode">Administration / division code. If missing, the current division is used. (Integer; Optional| Default = -1)</param>
        /// <param name="employeeHid">Employee HID. (Integer; Optional)</param>
        /// <param name="calendarDate">Date. (DateTime; Optional| Default = null)</param>
        /// <param name="executionHint">.Additional hints for query execution, like hd=yes to trigger a hard refresh by pre-executing a Driver.Execute. Default no hints. (String; Optional)</param>
        /// <param name="isNoValueNA">Controls if NoValue would be replaced with "#N/A" (time consuming). (Boolean; Optional| Default = false)</param>
        /// <param name="resultAggregationMethod">Controls if multiple values are returned in a single cell or by executing multiple first. (ResultAggregationMethod; Optional| Default = ResultAggregationMethod.TSV)</param>
        public object GetEolXmlEmploymentSalaryInformation(
            string fieldName, string divisionCode, long employeeHid, DateTime calendarDate, string executionHint,         bool isNoValueNA = false, ResultAggregationMethod resultAggregationMethod = ResultAggregationMethod.TSV)
        {
            // Usage is traced before any other work.
            this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_employment_salary");

            var isCacheHit           = false;
            var isExecuted           = true;
            object output            = null;

            var queued               = DateTime.UtcNow;
            var queuedTimer          = Stopwatch.StartNew();

            try
            {
                // Syntactic sugar: if missing, the current administration is used.
                //
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

                // See if we can retrieve a cached result.
                //
                var fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlEmploymentSalaryInformation", new object[] { fieldName, divisionCode, employeeHid, calendarDate, executionHint, isNoValueNA, resultAggregationMethod });

                // When the function cache is disabled, the lookup is skipped.
                var cachedEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;

                if (cachedEntry != null)
                {
                    var cachedValue = cachedEntry.Value;

                    if (cachedValue != null)
                    {
                        isCacheHit  = true;
                        isExecuted  = false;

                        // The cached value is returned as stored, with no empty-string conversion.
                        return cachedValue.ReturnValue;
                    }
                }

                output   = UdfExactOnline.Current.GetEolXmlEmploymentSalaryInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, employeeHid, calendarDate, executionHint, isNoValueNA, resultAggregationMethod);
                // Error results are not stored, so they are retried on the next call.
                isExecuted  = UdfUtilities.IsExcelError(output);

                if (!isExecuted)
                {
                    var cachedValue      = new UdfFunctionCacheEntryValue(fingerprint, output);

                    var newCacheEntry    = new StorageEntry<UdfFunctionCacheEntryValue>(cachedValue, null, cachedValue.GetEstimatedSizeBytes());

                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, newCacheEntry);
                }

                return output.ConvertEmptyStringToNoValue();
            }
            finally
            {
                queuedTimer.Stop();
                // The log includes the calendar date but not the aggregation or no-value settings.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlEmploymentSalaryInformation", null, fieldName, divisionCode, queued, isCacheHit, isExecuted, queuedTimer.Elapsed, output, executionHint, employeeHid, calendarDate);
            }
        }

        /// <summary> Function to return item-warehouse fields.
        /// [en] Function to return item-warehouse fields. </summary>
        /// <param name="fieldName">"return-value" returns the value to show. (String; Optional| Default = "return-value")</param>
        /// <param name="divisionCode">Administration / division code. If missing, the current division is used. (Integer; Optional| Default = -1)</param>
        /// <param name="itemCode">Item code. (String; Optional)</param>
        /// <param name="warehouseCode">Warehouse code. (String; Optional)</param>
        /// <param name="executionHint">.Additional hints for query execution, like hd=yes to trigger a hard refresh by pre-executing a Driver.Execute. Default no hints. (String; Optional)</param>
        /// <param name="isNoValueNA">Controls if NoValue would be replaced with "#N/A" (time consuming). (Boolean; Optional| Default = false)</param>
        /// <param name="resultAggregationMethod">Controls if multiple values are returned in a single cell or by executing multiple first. (ResultAggregationMethod; Optional| Default = ResultAggregationMethod.TSV)</param>
        public object GetEolXmlItemWarehousesInformation(
            string fieldName, string divisionCode, string itemCode, string warehouseCode, string executionHint,         bool isNoValueNA = false, ResultAggregationMethod resultAggregationMethod = ResultAggregationMethod.TSV)
        {
            // Usage is traced before any other work.
            this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_item_warehouse");

            var isCacheHit           = false;
            var isExecuted           = true;
            object output            = null;

            var queued               = DateTime.UtcNow;
            var queuedTimer          = Stopwatch.StartNew();

            try
            {
                // Syntactic sugar: if missing, the current administration is used.
                //
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

                // See if we can retrieve a cached result.
                //
                var fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlItemWarehousesInformation", new object[] { fieldName, divisionCode, itemCode, warehouseCode, executionHint, isNoValueNA, resultAggregationMethod });

                // The fingerprint includes both the item code and the warehouse code. A different
                // warehouse gives a separate cache entry.
                var cachedEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;

                if (cachedEntry != null)
                {
                    var cachedValue = cachedEntry.Value;

                    if (cachedValue != null)
                    {
                        isCacheHit  = true;
                        isExecuted  = false;

                        // The cached value is returned as stored.
                        return cachedValue.ReturnValue;
                    }
                }

                output   = UdfExactOnline.Current.GetEolXmlItemWarehousesInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, itemCode, warehouseCode, executionHint, isNoValueNA, resultAggregationMethod);
                // Error results are kept out of the cache.
                isExecuted  = UdfUtilities.IsExcelError(output);

                if (!isExecuted)
                {
                    var cachedValue      = new UdfFunctionCacheEntryValue(fingerprint, output);

                    var newCacheEntry    = new StorageEntry<UdfFunctionCacheEntryValue>(cachedValue, null, cachedValue.GetEstimatedSizeBytes());

                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, newCacheEntry);
                }

                return output.ConvertEmptyStringToNoValue();
            }
            finally
            {
                queuedTimer.Stop();
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlItemWarehousesInformation", null, fieldName, divisionCode, queued, isCacheHit, isExecuted, queuedTimer.Elapsed, output, executionHint, itemCode, warehouseCode);
            }
        }

        /// <summary> Function to return delivery lines fields.
        /// [en] Function to return delivery lines fields. </summary>
        /// <param name="fieldName">"return-value" returns the value to show. (String; Optional| Default = "return-value")</param>
        /// <param name="divisionCode">Administration / division code. If missing, the current division is used. (Integer; Optional| Default = -1)</param>
        /// <param name="itemCode">Item identifier / EAN code. (String; Optional| Default = "")</param>
        /// <param name="accountCode">Account identifier. (String; Optional)</param>
        /// <param name="entryDateFrom">Entry date from. (DateTime; Optional)</param>
        /// <param name="entryDateTo">Entry date to. (DateTime; Optional)</param>
        /// <param name="deliveryDateFrom">Delivery date from. (DateTime; Optional)</param>
        /// <param name="deliveryDateTo">Delivery date to. (DateTime; Optional)</param>
        /// <param name="executionHint">.Additional hints for query execution, like hd=yes to trigger a hard refresh by pre-executing a Driver.Execute. Default no hints. (String; Optional| Default = "")</param>
        /// <param name="isNoValueNA">Controls if NoValue would be replaced with "#N/A" (time consuming). (Boolean; Optional| Default = false)</param>
        /// <param name="resultAggregationMethod">Controls if multiple values are returned in a single cell or by executing multiple first. (ResultAggregationMethod; Optional| Default = ResultAggregationMethod.TSV)</param>
        public object GetEolXmlDeliveryLinesInformation(
            string fieldName, string divisionCode, string itemCode, string accountCode, DateTime entryDateFrom, DateTime entryDateTo, DateTime deliveryDateFrom, DateTime deliveryDateTo, string executionHint,         bool isNoValueNA = false, ResultAggregationMethod resultAggregationMethod = ResultAggregationMethod.TSV)
        {
            // Usage is traced before any other work.
            this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_delivery_line");

            var isCacheHit           = false;
            var isExecuted           = true;
            object output            = null;

            var queued               = DateTime.UtcNow;
            var queuedTimer          = Stopwatch.StartNew();

            try
            {
                // Syntactic sugar: if missing, the current administration is used.
                //
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

                // See if we can retrieve a cached result.
                //
                var fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlDeliveryLinesInformation", new object[] { fieldName, divisionCode, itemCode, accountCode, entryDateFrom, entryDateTo, deliveryDateFrom, deliveryDateTo, executionHint, isNoValueNA, resultAggregationMethod });

                // The fingerprint covers all four date bounds. Changing any one of them misses the
                // cache.
                var cachedEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;

                if (cachedEntry != null)
                {
                    var cachedValue = cachedEntry.Value;

                    if (cachedValue != null)
                    {
                        isCacheHit  = true;
                        isExecuted  = false;

                        // The cached value is returned as stored.
                        return cachedValue.ReturnValue;
                    }
                }

                output   = UdfExactOnline.Current.GetEolXmlDeliveryLinesInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, itemCode, accountCode, entryDateFrom, entryDateTo, deliveryDateFrom, deliveryDateTo, executionHint, isNoValueNA, resultAggregationMethod);
                // Error results are kept out of the cache.
                isExecuted  = UdfUtilities.IsExcelError(output);

                if (!isExecuted)
                {
                    var cachedValue      = new UdfFunctionCacheEntryValue(fingerprint, output);

                    var newCacheEntry    = new StorageEntry<UdfFunctionCacheEntryValue>(cachedValue, null, cachedValue.GetEstimatedSizeBytes());

                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, newCacheEntry);
                }

                return output.ConvertEmptyStringToNoValue();
            }
            finally
            {
                queuedTimer.Stop();
                // Only the entry dates are logged. The delivery dates are still part of the
                // fingerprint.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlDeliveryLinesInformation", null, fieldName, divisionCode, queued, isCacheHit, isExecuted, queuedTimer.Elapsed, output, executionHint, itemCode, accountCode, entryDateFrom, entryDateTo);
            }
        }

        /// <summary> Function to return bill of material  fields.
        /// [en] Function to return bill of material  fields. </summary>
        /// <param name="fieldName">"return-value" returns the value to show. (String; Optional| Default = "return-value")</param>
        /// <param name="divisionCode">Administration / division code. If missing, the current division is used. (Integer; Optional| Default = -1)</param>
        /// <param name="itemCode">itemCode. (String; Optional| Default = "")</param>
        /// <param name="executionHint">.Additional hints for query execution, like hd=yes to trigger a hard refresh by pre-executing a Driver.Execute. Default no hints. (String; Optional| Default = "")</param>
        /// <param name="isNoValueNA">Controls if NoValue would be replaced with "#N/A" (time consuming). (Boolean; Optional| Default = false)</param>
        /// <param name="resultAggregationMethod">Controls if multiple values are returned in a single cell or by executing multiple first. (ResultAggregationMethod; Optional| Default = ResultAggregationMethod.Single)</param>
        public object GetEolXmlBillOfMaterialsInformation(
            string fieldName, string divisionCode, string itemCode, string executionHint,         bool isNoValueNA = false, ResultAggregationMethod resultAggregationMethod = ResultAggregationMethod.Single)
        {
            // Usage is traced before any other work.
            this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_bill_of_material");

            var isCacheHit           = false;
            var isExecuted           = true;
            object output            = null;

            var queued               = DateTime.UtcNow;
            var queuedTimer          = Stopwatch.StartNew();

            try
            {
                // Syntactic sugar: if missing, the current administration is used.
                //
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

                // See if we can retrieve a cached result.
                //
                var fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlBillOfMaterialsInformation", new object[] { fieldName, divisionCode, itemCode, executionHint, isNoValueNA, resultAggregationMethod });

                // The cache key includes the execution hint, so a hint such as hd=yes gives its
                // own entry instead of reusing an unhinted one.
                var cachedEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;

                if (cachedEntry != null)
                {
                    var cachedValue = cachedEntry.Value;

                    if (cachedValue != null)
                    {
                        isCacheHit  = true;
                        isExecuted  = false;

                        // The cached value is returned as stored.
                        return cachedValue.ReturnValue;
                    }
                }

                output   = UdfExactOnline.Current.GetEolXmlBillOfMaterialsInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, itemCode, executionHint, isNoValueNA, resultAggregationMethod);
                // Error results are kept out of the cache.
                isExecuted  = UdfUtilities.IsExcelError(output);

                if (!isExecuted)
                {
                    var cachedValue      = new UdfFunctionCacheEntryValue(fingerprint, output);

                    var newCacheEntry    = new StorageEntry<UdfFunctionCacheEntryValue>(cachedValue, null, cachedValue.GetEstimatedSizeBytes());

                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, newCacheEntry);
                }

                return output.ConvertEmptyStringToNoValue();
            }
            finally
            {
                queuedTimer.Stop();
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlBillOfMaterialsInformation", null, fieldName, divisionCode, queued, isCacheHit, isExecuted, queuedTimer.Elapsed, output, executionHint, itemCode);
            }
        }

        /// <summary> Function to return stock positions fields.
        /// [en] Function to return stock positions fields. </summary>
        /// <param name="fieldName">"return-value" returns the value to show. (String; Optional| Default = "return-value")</param>
        /// <param name="divisionCode">Administration / division code. If missing, the current division is used. (Integer; Optional| Default = -1)</param>
        /// <param name="itemCode">Item code identifier. (String; Optional)</param>
        /// <param name="warehouseCode">Warehouse code, note that this field holds the warehouse's code not the warehouse's storageLocationId. (String; Optional| Default = "")</param>
        /// <param name="executionHint">.Additional hints for query execution, like hd=yes to trigger a hard refresh by pre-executing a Driver.Execute. Default no hints. (String; Optional)</param>
        /// <param name="isNoValueNA">Controls if NoValue would be replaced with "#N/A" (time consuming). (Boolean; Optional| Default = false)</param>
        /// <param name="resultAggregationMethod">Controls if multiple values are returned in a single cell or by executing multiple first. (ResultAggregationMethod; Optional| Default = ResultAggregationMethod.TSV)</param>
        public object GetEolXmlStockPositionsInformation(
            string fieldName, string divisionCode, string itemCode, string warehouseCode, string executionHint,         bool isNoValueNA = false, ResultAggregationMethod resultAggregationMethod = ResultAggregationMethod.TSV)
        {
            // Usage is traced before any other work.
            this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_stock_position");

            var isCacheHit           = false;
            var isExecuted           = true;
            object output            = null;

            var queued               = DateTime.UtcNow;
            var queuedTimer          = Stopwatch.StartNew();

            try
            {
                // Syntactic sugar: if missing, the current administration is used.
                //
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

                // See if we can retrieve a cached result.
                //
                var fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlStockPositionsInformation", new object[] { fieldName, divisionCode, itemCode, warehouseCode, executionHint, isNoValueNA, resultAggregationMethod });

                // The warehouse code is part of the fingerprint, so the same item in another
                // warehouse is cached separately.
                var cachedEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;

                if (cachedEntry != null)
                {
                    var cachedValue = cachedEntry.Value;

                    if (cachedValue != null)
                    {
                        isCacheHit  = true;
                        isExecuted  = false;

                        // The cached value is returned as stored.
                        return cachedValue.ReturnValue;
                    }
                }

                output   = UdfExactOnline.Current.GetEolXmlStockPositionsInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, itemCode, warehouseCode, executionHint, isNoValueNA, resultAggregationMethod);
                // Error results are kept out of the cache.
                isExecuted  = UdfUtilities.IsExcelError(output);

                if (!isExecuted)
                {
                    var cachedValue      = new UdfFunctionCacheEntryValue(fingerprint, output);

                    var newCacheEntry    = new StorageEntry<UdfFunctionCacheEntryValue>(cachedValue, null, cachedValue.GetEstimatedSizeBytes());

                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, newCacheEntry);
                }

                return output.ConvertEmptyStringToNoValue();
            }
            finally
            {
                queuedTimer.Stop();
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlStockPositionsInformation", null, fieldName, divisionCode, queued, isCacheHit, isExecuted, queuedTimer.Elapsed, output, executionHint, itemCode, warehouseCode);
            }
        }

        /// <summary> Function to return item valuation  fields.
        /// [en] Function to return item valuation  fields. </summary>
        /// <param name="fieldName">"return-value" returns the value to show. (String; Optional| Default = "return-value")</param>
        /// <param name="divisionCode">Administration / division code. If missing, the current division is used. (Integer; Optional| Default = -1)</param>
        /// <param name="itemCode">Item code identifier. (String; Optional| Default = "")</param>
        /// <param name="warehouseCode">Warehouse code. (String; Optional)</param>
        /// <param name="executionHint">.Additional hints for query execution, like hd=yes to trigger a hard refresh by pre-executing a Driver.Execute. Default no hints. (String; Optional| Default = "")</param>
        /// <param name="isNoValueNA">Controls if NoValue would be replaced with "#N/A" (time consuming). (Boolean; Optional| Default = false)</param>
        /// <param name="resultAggregationMethod">Controls if multiple values are returned in a single cell or by executing multiple first. (ResultAggregationMethod; Optional| Default = ResultAggregationMethod.TSV)</param>
        public object GetEolXmlItemValuationsInformation(
            string fieldName, string divisionCode, string itemCode, string warehouseCode, string executionHint,         bool isNoValueNA = false, ResultAggregationMethod resultAggregationMethod = ResultAggregationMethod.TSV)
        {
            // Usage is traced before any other work.
            this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_item_valuation");

            var isCacheHit           = false;
            var isExecuted           = true;
            object output            = null;

            var queued               = DateTime.UtcNow;
            var queuedTimer          = Stopwatch.StartNew();

            try
            {
                // Syntactic sugar: if missing, the current administration is used.
                //
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

                // See if we can retrieve a cached result.
                //
                var fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlItemValuationsInformation", new object[] { fieldName, divisionCode, itemCode, warehouseCode, executionHint, isNoValueNA, resultAggregationMethod });

                // When the function cache is disabled, every call reaches the service.
                var cachedEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;

                if (cachedEntry != null)
                {
                    var cachedValue = cachedEntry.Value;

                    if (cachedValue != null)
                    {
                        isCacheHit  = true;
                        isExecuted  = false;

                        // The cached value is returned as stored.
                        return cachedValue.ReturnValue;
                    }
                }

                output   = UdfExactOnline.Current.GetEolXmlItemValuationsInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, itemCode, warehouseCode, executionHint, isNoValueNA, resultAggregationMethod);
                // Error results are kept out of the cache.
                isExecuted  = UdfUtilities.IsExcelError(output);

                if (!isExecuted)
                {
                    var cachedValue      = new UdfFunctionCacheEntryValue(fingerprint, output);

                    var newCacheEntry    = new StorageEntry<UdfFunctionCacheEntryValue>(cachedValue, null, cachedValue.GetEstimatedSizeBytes());

                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, newCacheEntry);
                }

                return output.ConvertEmptyStringToNoValue();
            }
            finally
            {
                queuedTimer.Stop();
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlItemValuationsInformation", null, fieldName, divisionCode, queued, isCacheHit, isExecuted, queuedTimer.Elapsed, output, executionHint, itemCode, warehouseCode);
            }
        }

        /// <summary> Function to return exchange rate  fields.
        /// [en] Function to return exchange rate  fields. </summary>
        /// <param name="fieldName">"return-value" returns the value to show. (String; Optional| Default = "return-value")</param>
        /// <param name="divisionCode">Administration / division code. If missing, the current division is used. (Integer; Optional| Default = -1)</param>
        /// <param name="foreignCurrencyCode">Foreign currency three letter code. (String; Optional| Default = "")</param>
        /// <param name="calendarDate">Calendar date. (DateTime; Optional| Default = null)</param>
        /// <param name="useExactMatchOnly">Use exact match only, rather than search the server. (Boolean; Optional| Default = false)</param>
        /// <param name="searchMaxDaysBefore">If no exact match found, search on the server maximally this number of days before searchDate. (Integer; Optional| Default = 365)</param>
        /// <param name="searchMaxDaysAfter">If no exact match found, search on the server maximally this number of days after searchDate. (Integer; Optional| Default = 365)</param>
        /// <param name="executionHint">.Additional hints for query execution, like hd=yes to trigger a hard refresh by pre-executing a Driver.Execute. Default no hints. (String; Optional)</param>
        /// <param name="isNoValueNA">Controls if NoValue would be replaced with "#N/A" (time consuming). (Boolean; Optional| Default = false)</param>
        /// <param name="resultAggregationMethod">Controls if multiple values are returned in a single cell or by executing multiple first. (ResultAggregationMethod; Optional| Default = ResultAggregationMethod.TSV)</param>
        public object GetEolXmlExchangeRateInformation(
            string fieldName, string divisionCode, string foreignCurrencyCode, DateTime calendarDate, bool useExactMatchOnly, int searchMaxDaysBefore, int searchMaxDaysAfter, string executionHint,             bool isNoValueNA, ResultAggregationMethod resultAggregationMethod)
        {
            // Usage is traced before any other work.
            this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_exchange_rate");

            var isCacheHit           = false;
            var isExecuted           = true;
            object output            = null;

            var queued               = DateTime.UtcNow;
            var queuedTimer          = Stopwatch.StartNew();

            try
            {
                // Syntactic sugar: if missing, the current administration is used.
                //
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

                // Clear time part of the date when DateTime is used.
                //
                calendarDate = calendarDate.Date;

                // See if we can retrieve a cached result.
                //
                var fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlExchangeRateInformation", new object[] { fieldName, divisionCode, foreignCurrencyCode, calendarDate, useExactMatchOnly, searchMaxDaysBefore, searchMaxDaysAfter, executionHint, isNoValueNA, resultAggregationMethod });

                // Because the date was truncated before the fingerprint, calls for 10:15 and 16:40
                // on the same day share one cache entry.
                var cachedEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;

                if (cachedEntry != null)
                {
                    var cachedValue = cachedEntry.Value;

                    if (cachedValue != null)
                    {
                        isCacheHit  = true;
                        isExecuted  = false;

                        // The cached value is returned as stored.
                        return cachedValue.ReturnValue;
                    }
                }

                // The service receives the truncated date, so the time of day never affects the
                // rate lookup.
                output   = UdfExactOnline.Current.GetEolXmlExchangeRateInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, foreignCurrencyCode, calendarDate, useExactMatchOnly, searchMaxDaysBefore, searchMaxDaysAfter, executionHint, isNoValueNA, resultAggregationMethod);
                // Error results are not cached, so a failed rate lookup is retried on the next
                // recalculation.
                isExecuted  = UdfUtilities.IsExcelError(output);

                if (!isExecuted)
                {
                    var cachedValue      = new UdfFunctionCacheEntryValue(fingerprint, output);

                    var newCacheEntry    = new StorageEntry<UdfFunctionCacheEntryValue>(cachedValue, null, cachedValue.GetEstimatedSizeBytes());

                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, newCacheEntry);
                }

                return output.ConvertEmptyStringToNoValue();
            }
            finally
            {
                queuedTimer.Stop();
                // The logged calendar date is the truncated one.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlExchangeRateInformation", null, fieldName, divisionCode, queued, isCacheHit, isExecuted, queuedTimer.Elapsed, output, executionHint, foreignCurrencyCode, calendarDate);
            }
        }

        /// <summary> Function to return timesheet fields.
        /// [en] Function to return timesheet fields. </summary>
        /// <param name="fieldName">"return-value" returns the value to show. (String; Optional| Default = "return-value")</param>
        /// <param name="divisionCode">Administration / division code. If missing, the current division is used. (Integer; Optional| Default = -1)</param>
        /// <param name="projectCode">The project code. (String; Optional)</param>
        /// <param name="accountCode">Account code. (String; Optional)</param>
        /// <param name="employeeHid">The employee identifier. (Integer; Optional)</param>
        /// <param name="dateFrom">From date. (DateTime; Optional)</param>
        /// <param name="dateTo">To date. (DateTime; Optional)</param>
        /// <param name="status">Status. (Integer; Optional)</param>
        /// <param name="itemCode">Item code. (String; Optional)</param>
        /// <param name="jobTitle">Job title. (String; Optional)</param>
        /// <param name="jobGroup">Job group. (String; Optional)</param>
        /// <param name="departmentCode">Department code. (String; Optional)</param>
        /// <param name="costCentreCode">Cost centre code. (String; Optional)</param>
        /// <param name="quantityFrom">Quantity from. (Float; Optional)</param>
        /// <param name="quantityTo">Quantity to. (Float; Optional)</param>
        /// <param name="priceValueFrom">Price from. (Float; Optional)</param>
        /// <param name="priceValueTo">Price to. (Float; Optional)</param>
        /// <param name="priceTotalValueFrom">Total from. (Float; Optional)</param>
        /// <param name="priceTotalValueTo">Total to. (Float; Optional)</param>
        /// <param name="executionHint">.Additional hints for query execution, like hd=yes to trigger a hard refresh by pre-executing a Driver.Execute. Default no hints. (String; Optional)</param>
        /// <param name="isNoValueNA">Controls if NoValue would be replaced with "#N/A" (time consuming). (Boolean; Optional| Default = false)</param>
        /// <param name="resultAggregationMethod">Controls if multiple values are returned in a single cell or by executing multiple first. (ResultAggregationMethod; Optional| Default = ResultAggregationMethod.TSV)</param>
        public object GetEolXmlTimesheetInformation(
            string fieldName, string divisionCode, string projectCode, string accountCode, long employeeHid, DateTime dateFrom, DateTime dateTo, int status, string itemCode, string jobTitle, string jobGroup, string departmentCode, string costCentreCode, float quantityFrom, float quantityTo, float priceValueFrom, float priceValueTo, float priceTotalValueFrom, float priceTotalValueTo,         string executionHint,             bool isNoValueNA = false, ResultAggregationMethod resultAggregationMethod = ResultAggregationMethod.TSV)
        {
            // Usage is traced before any other work.
            this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_timesheet");

            var isCacheHit           = false;
            var isExecuted           = true;
            object output            = null;

            var queued               = DateTime.UtcNow;
            var queuedTimer          = Stopwatch.StartNew();

            try
            {
                // Syntactic sugar: if missing, the current administration is used.
                //
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

                // See if we can retrieve a cached result.
                //
                var fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlTimesheetInformation", new object[] { fieldName, divisionCode, projectCode, accountCode, employeeHid, dateFrom, dateTo, status, itemCode, jobTitle, jobGroup, departmentCode, costCentreCode, quantityFrom, quantityTo, priceValueFrom, priceValueTo, priceTotalValueFrom, priceTotalValueTo, executionHint, isNoValueNA, resultAggregationMethod });

                // The fingerprint holds all filter bounds, including each float range. A change in
                // any bound misses the cache.
                var cachedEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;

                if (cachedEntry != null)
                {
                    var cachedValue = cachedEntry.Value;

                    if (cachedValue != null)
                    {
                        isCacheHit  = true;
                        isExecuted  = false;

                        // The cached value is returned as stored.
                        return cachedValue.ReturnValue;
                    }
                }

                output   = UdfExactOnline.Current.GetEolXmlTimesheetInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, projectCode, accountCode, employeeHid, dateFrom, dateTo, status, itemCode, jobTitle, jobGroup, departmentCode, costCentreCode, quantityFrom, quantityTo, priceValueFrom, priceValueTo, priceTotalValueFrom, priceTotalValueTo, executionHint, isNoValueNA, resultAggregationMethod);
                // Error results are kept out of the cache.
                isExecuted  = UdfUtilities.IsExcelError(output);

                if (!isExecuted)
                {
                    var cachedValue      = new UdfFunctionCacheEntryValue(fingerprint, output);

                    var newCacheEntry    = new StorageEntry<UdfFunctionCacheEntryValue>(cachedValue, null, cachedValue.GetEstimatedSizeBytes());

                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, newCacheEntry);
                }

                return output.ConvertEmptyStringToNoValue();
            }
            finally
            {
                queuedTimer.Stop();
                // Only some filters are logged. The job, department, cost centre and numeric
                // ranges appear only in the fingerprint.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlTimesheetInformation", null, fieldName, divisionCode, queued, isCacheHit, isExecuted, queuedTimer.Elapsed, output, executionHint, projectCode, accountCode, employeeHid, dateFrom, dateTo, status, itemCode);
            }
        }

        /// <summary> Function to return project planning line  fields.
        /// [en] Function to return project planning line  fields. </summary>
        /// <param name="fieldName">"return-value" returns the value to show. (String; Optional| Default = "return-value")</param>
        /// <param name="divisionCode">Administration / division code. If missing, the current division is used. (Integer; Optional| Default = -1)</param>
        /// <param name="projectCode">Project code. (String; Optional)</param>
        /// <param name="accountCode">Account code. (String; Optional)</param>
        /// <param name="employeeHid">Employee identifier. (Integer; Optional)</param>
        /// <param name="dateFrom">Start date. (DateTime; Optional)</param>
        /// <param name="dateTo">End date. (DateTime; Optional)</param>
        /// <param name="status">Status. (Integer; Optional)</param>
        /// <param name="itemCode">Item code. (String; Optional)</param>
        /// <param name="jobTitle">Job title (name that depends on Language). (String; Optional)</param>
        /// <param name="jobGroup">Job group (Name that depends on Language). (String; Optional)</param>
        /// <param name="departmentCode">Department code. (String; Optional)</param>
        /// <param name="costCentreCode">Cost centre code. (String; Optional)</param>
        /// <param name="executionHint">.Additional hints for query execution, like hd=yes to trigger a hard refresh by pre-executing a Driver.Execute. Default no hints. (String; Optional)</param>
        /// <param name="isNoValueNA">Controls if NoValue would be replaced with "#N/A" (time consuming). (Boolean; Optional| Default = false)</param>
        /// <param name="resultAggregationMethod">Controls if multiple values are returned in a single cell or by executing multiple first. (ResultAggregationMethod; Optional| Default = ResultAggregationMethod.TSV)</param>
        public object GetEolXmlProjectPlanningLinesInformation(
            string fieldName, string divisionCode, string projectCode, string accountCode, long employeeHid, DateTime dateFrom, DateTime dateTo, int status, string itemCode, string jobTitle, string jobGroup, string departmentCode, string costCentreCode, string executionHint,         bool isNoValueNA, ResultAggregationMethod resultAggregationMethod = ResultAggregationMethod.TSV)
        {
            // Usage is traced before any other work.
            this.CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_project_planning_line");

            var isCacheHit           = false;
            var isExecuted           = true;
            object output            = null;

            var queued               = DateTime.UtcNow;
            var queuedTimer          = Stopwatch.StartNew();

            try
            {
                // Syntactic sugar: if missing, the current administration is used.
                //
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);

                // See if we can retrieve a cached result.
                //
                var fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlProjectPlanningLinesInformation", new object[] { fieldName, divisionCode, projectCode, accountCode, employeeHid, dateFrom, dateTo, status, itemCode, jobTitle, jobGroup, departmentCode, costCentreCode, executionHint, isNoValueNA, resultAggregationMethod });

                // The fingerprint holds every filter, so each distinct combination is cached
                // separately.
                var cachedEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;

                if (cachedEntry != null)
                {
                    var cachedValue = cachedEntry.Value;

                    if (cachedValue != null)
                    {
                        isCacheHit  = true;
                        isExecuted  = false;

                        // The cached value is returned as stored.
                        return cachedValue.ReturnValue;
                    }
                }

                output   = UdfExactOnline.Current.GetEolXmlProjectPlanningLinesInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, projectCode, accountCode, employeeHid, dateFrom, dateTo, status, itemCode, jobTitle, jobGroup, departmentCode, costCentreCode, executionHint, isNoValueNA, resultAggregationMethod);
                // Error results are kept out of the cache.
                isExecuted  = UdfUtilities.IsExcelError(output);

                if (!isExecuted)
                {
                    var cachedValue      = new UdfFunctionCacheEntryValue(fingerprint, output);

                    var newCacheEntry    = new StorageEntry<UdfFunctionCacheEntryValue>(cachedValue, null, cachedValue.GetEstimatedSizeBytes());

                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, newCacheEntry);
                }

                return output.ConvertEmptyStringToNoValue();
            }
            finally
            {
                queuedTimer.Stop();
                // The log omits the job, department and cost centre filters, which appear only in
                // the fingerprint.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlProjectPlanningLinesInformation", null, fieldName, divisionCode, queued, isCacheHit, isExecuted, queuedTimer.Elapsed, output, executionHint, projectCode, accountCode, employeeHid, dateFrom, dateTo, status, itemCode);
            }
        }
    }
}
