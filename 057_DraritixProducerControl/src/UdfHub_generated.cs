using System;
using System.Diagnostics;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Office;
namespace Draritix.Producer.Control {
    public sealed partial class UdfHub {
        /// <summary>
        /// Returns the contents from an Exact Online XML response containing balance line information.
        /// </summary>
        /// <param name="fieldName">The name of the field to return from the XML response.</param>
        /// <param name="divisionCode">The code of the division (or administration) to query. See Division column in Divisions in the Draritix Producer Control of Exact Online.</param>
        /// <param name="reportingYear">The reporting year as field ReportingYear in table Division in the Draritix Producer Control of Exact Online.</param>
        /// <param name="glAccountCode">The code of a G/L account. See column GLAccountCode in G/L accounts in the Draritix Producer Control of Exact Online.</param>
        /// <param name="glAccountType">The type of a G/L account. See column Type in G/L accounts in the Draritix Producer Control of Exact Online.</param>
        /// <param name="glAccountBalanceType">The balance type of a G/L account. See column BalanceType in G/L accounts in the Draritix Producer Control of Exact Online.</param>
        /// <param name="reportingSchemeCode">The code of a reporting scheme (or kind of schema). See column ReportingSchemeCode in ReportingSchemes in the Draritix Producer Control of Exact Online.</param>
        /// <param name="classificationCode">The code of a classification. See the tables classifications in the Draritix Producer Control of Exact Online.</param>
        /// <param name="afterEntry">True if the balance calculation can consider posted entries, false for only opening balance entries.</param>
        /// <param name="classificationLevelsIncluded">The integer number of classification levels to include in the calculation.</param>
        /// <param name="executionHint">An arbitrary text; choose it and see it in the statistics when the function takes long. For example, maybe it concerns a sheet name, function name and line.</param>
        /// <param name="isNoValueNA">True if an unknown value should give an error value, false for returning a blank value.</param>
        /// <param name="resultAggregationMethod">The way how to handle multiple rows, for example 'SingleValue' for fetching a single value.</param>
        /// <returns>The balance line information of the specified field for reporting year, financial month and classifications.</returns>
        public object GetEolXmlBalanceLineInformation(string fieldName, string divisionCode, long reportingYear, string glAccountCode, string glAccountType, string glAccountBalanceType, string reportingSchemeCode, string classificationCode, bool afterEntry, long classificationLevelsIncluded, string executionHint, bool isNoValueNA = false, Draritix.Data.ResultAggregationMethod resultAggregationMethod = Draritix.Data.ResultAggregationMethod.Sum) {
            // The flags start pessimistic: an exception or early return before a successful result
            // is recorded in the finally block as an error with no cache hit.
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_balance_line");
            bool cacheHit = false;
            bool isError = true;
            object result = null;
            // The start time and stopwatch begin before the try, so the recorded duration includes
            // company resolution, reporting scheme lookup and the cache lookup, not only the
            // service call.
            DateTime startedUtc = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            try {
                // The resolved division replaces the argument before the fingerprint is built. A
                // blank and an explicit code that resolve to the same division therefore share one
                // cache entry.
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);
                // A reporting scheme is only needed when a classification is given. Without one,
                // reportingSchemeCode goes into the fingerprint and the call exactly as passed.
                if (!string.IsNullOrEmpty(classificationCode)) {
                    object reportingScheme = GetEolRestMainReportingSchemeCode(ownerStatic, executionOptionsStatic, divisionCode, reportingSchemeCode, executionHint);
                    // An error value from the scheme lookup is returned as is. result stays null
                    // and isError stays true, so the finally block records an error without
                    // calling the service.
                    if (UdfUtilities.IsExcelError(reportingScheme)) {
                        return UdfUtilities.UnwrapUS(reportingScheme);
                    }
                    reportingSchemeCode = reportingScheme as string;
                    // An empty or non-string scheme is treated as undeterminable and thrown rather
                    // than returned as a cell value. The finally block still records the attempt
                    // as an error.
                    if (string.IsNullOrEmpty(reportingSchemeCode)) {
                        throw new DraritixSystemException(ownerStatic, executionOptionsStatic, "itgenude026", "Reporting scheme code for division '" + divisionCode + "' can not be determined.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
                    }
                }
                // The fingerprint must list every argument that changes the answer. executionHint
                // is included, so the same query with a different hint is fetched and cached
                // separately. Any new parameter has to be added here, or calls that differ only in
                // it would share one cached value.
                string fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlBalanceLineInformation", new object[] { fieldName, divisionCode, reportingYear, glAccountCode, glAccountType, glAccountBalanceType, reportingSchemeCode, classificationCode, afterEntry, classificationLevelsIncluded, executionHint, isNoValueNA, resultAggregationMethod });
                // When IsCacheReadEnabled is false the lookup is skipped, but good results are still stored
                // further down.
                StorageEntry<UdfFunctionCacheEntryValue> cacheEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;
                if (cacheEntry != null) {
                    UdfFunctionCacheEntryValue cachedValue = cacheEntry.Value;
                    // An entry whose value is null counts as a miss and falls through to a fresh
                    // fetch.
                    if (cachedValue != null) {
                        isError = false;
                        cacheHit = true;
                        // A hit returns the stored value directly, without the UdfUtilities.A call
                        // the fresh path uses. result stays null, so the usage record for a hit
                        // carries no result.
                        return cachedValue.ReturnValue;
                    }
                }
                result = UdfExactOnline.Current.GetEolXmlBalanceLineInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, reportingYear, glAccountCode, glAccountType, glAccountBalanceType, reportingSchemeCode, classificationCode, afterEntry, classificationLevelsIncluded, executionHint, isNoValueNA, resultAggregationMethod);
                // Only non-error results are cached. An error is fetched again on the next call
                // instead of being replayed from the cache.
                isError = UdfUtilities.IsExcelError(result);
                if (!isError) {
                    // The stored value is the raw service result, taken before UdfUtilities.A is
                    // applied on return.
                    UdfFunctionCacheEntryValue newValue = new UdfFunctionCacheEntryValue(fingerprint, result);
                    // The estimated size is passed along with the entry so the cache can account
                    // for its memory.
                    StorageEntry<UdfFunctionCacheEntryValue> storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(newValue, null, newValue.GetEstimatedSizeBytes());
                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
                }
                return UdfUtilities.UnwrapUS(result);
            }
            finally {
                stopwatch.Stop();
                // This runs on every exit path: hit, fresh result, early error return or
                // exception. Only a subset of the arguments is recorded; the rest are passed as
                // null.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlBalanceLineInformation", null, fieldName, divisionCode, startedUtc, cacheHit, isError, stopwatch.Elapsed, result, executionHint, reportingYear, glAccountCode, reportingSchemeCode, classificationCode, null, null, null, null, null, null, false);
            }
        }
        /// <summary>
        /// Returns the contents from an Exact Online XML response containing G/L account information.
        /// </summary>
        /// <param name="fieldName">The name of the field to return from the XML response.</param>
        /// <param name="divisionCode">The code of the division (or administration) to query. See Division column in Divisions in the Draritix Producer Control of Exact Online.</param>
        /// <param name="glAccountCode">The code of a G/L account. See column GLAccountCode in G/L accounts in the Draritix Producer Control of Exact Online.</param>
        /// <param name="executionHint">An arbitrary text; choose it and see it in the statistics when the function takes long. For example, maybe it concerns a sheet name, function name and line.</param>
        /// <param name="isNoValueNA">True if an unknown value should give an error value, false for returning a blank value.</param>
        /// <param name="resultAggregationMethod">The way how to handle multiple rows, for example 'SingleValue' for fetching a single value.</param>
        /// <returns>The G/L account information of the specified field.</returns>
        public object GetEolXmlGlAccountInformation(string fieldName, string divisionCode, string glAccountCode, string executionHint, bool isNoValueNA = false, Draritix.Data.ResultAggregationMethod resultAggregationMethod = Draritix.Data.ResultAggregationMethod.SingleValue) {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_gl_account");
            bool cacheHit = false;
            bool isError = true;
            object result = null;
            DateTime startedUtc = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            try {
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);
                // As in the balance function, the resolved division and executionHint are part of
                // the key, so changing only the hint bypasses earlier cached answers.
                string fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlGlAccountInformation", new object[] { fieldName, divisionCode, glAccountCode, executionHint, isNoValueNA, resultAggregationMethod });
                StorageEntry<UdfFunctionCacheEntryValue> cacheEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;
                if (cacheEntry != null) {
                    UdfFunctionCacheEntryValue cachedValue = cacheEntry.Value;
                    if (cachedValue != null) {
                        isError = false;
                        cacheHit = true;
                        // A cached answer is returned without the UdfUtilities.A call applied to
                        // fresh results.
                        return cachedValue.ReturnValue;
                    }
                }
                result = UdfExactOnline.Current.GetEolXmlGlAccountInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, glAccountCode, executionHint, isNoValueNA, resultAggregationMethod);
                // Errors are not stored, so a failing lookup is retried on each call.
                isError = UdfUtilities.IsExcelError(result);
                if (!isError) {
                    UdfFunctionCacheEntryValue newValue = new UdfFunctionCacheEntryValue(fingerprint, result);
                    StorageEntry<UdfFunctionCacheEntryValue> storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(newValue, null, newValue.GetEstimatedSizeBytes());
                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
                }
                return UdfUtilities.UnwrapUS(result);
            }
            finally {
                stopwatch.Stop();
                // Recorded on every exit, including exceptions, with isError still true unless a
                // result or hit was reached.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlGlAccountInformation", null, fieldName, divisionCode, startedUtc, cacheHit, isError, stopwatch.Elapsed, result, executionHint, glAccountCode, null, null, null, null, null, null, null, null, null, false);
            }
        }
        /// <summary>
        /// Returns the contents from an Exact Online XML response containing G/L account categories information.
        /// </summary>
        /// <param name="fieldName">The name of the field to return from the XML response.</param>
        /// <param name="divisionCode">The code of the division (or administration) to query. See Division column in Divisions in the Draritix Producer Control of Exact Online.</param>
        /// <param name="reportingSchemeCode">The code of a reporting scheme (or kind of schema). See column ReportingSchemeCode in ReportingSchemes in the Draritix Producer Control of Exact Online.</param>
        /// <param name="classificationCode">The code of a classification. See the tables classifications in the Draritix Producer Control of Exact Online.</param>
        /// <param name="executionHint">An arbitrary text; choose it and see it in the statistics when the function takes long. For example, maybe it concerns a sheet name, function name and line.</param>
        /// <param name="isNoValueNA">True if an unknown value should give an error value, false for returning a blank value.</param>
        /// <param name="resultAggregationMethod">The way how to handle multiple rows, for example 'SingleValue' for fetching a single value.</param>
        /// <returns>The G/L account category information of the specified field.</returns>
        public object GetEolXmlGlAccountCategoryInformation(string fieldName, string divisionCode, string reportingSchemeCode, string classificationCode, string executionHint, bool isNoValueNA = false, Draritix.Data.ResultAggregationMethod resultAggregationMethod = Draritix.Data.ResultAggregationMethod.SingleValue) {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_gl_account_category");
            bool cacheHit = false;
            bool isError = true;
            DateTime startedUtc = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            object result = null;
            try {
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);
                // Unlike the balance and budget functions, this function always resolves the
                // reporting scheme, even when classificationCode is empty.
                object reportingScheme = GetEolRestMainReportingSchemeCode(ownerStatic, executionOptionsStatic, divisionCode, reportingSchemeCode, executionHint);
                // An error from the scheme lookup is passed back without calling the service and
                // is recorded as an error.
                if (UdfUtilities.IsExcelError(reportingScheme)) {
                    return UdfUtilities.UnwrapUS(reportingScheme);
                }
                reportingSchemeCode = reportingScheme as string;
                // An empty resolved scheme cannot be used for the query, so it is raised as an
                // exception and recorded as an error in the finally block.
                if (string.IsNullOrEmpty(reportingSchemeCode)) {
                    throw new DraritixSystemException(ownerStatic, executionOptionsStatic, "itgenude027", "Reporting scheme code for division '" + divisionCode + "' can not be determined.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
                }
                // The key uses the resolved scheme code rather than the argument, so a blank
                // argument and the explicit scheme it resolves to share an entry.
                string fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlGlAccountCategoryInformation", new object[] { fieldName, divisionCode, reportingSchemeCode, classificationCode, executionHint, isNoValueNA, resultAggregationMethod });
                StorageEntry<UdfFunctionCacheEntryValue> cacheEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;
                if (cacheEntry != null) {
                    UdfFunctionCacheEntryValue cachedValue = cacheEntry.Value;
                    if (cachedValue != null) {
                        isError = false;
                        cacheHit = true;
                        // A hit leaves result null, so the usage record carries no result value.
                        return cachedValue.ReturnValue;
                    }
                }
                result = UdfExactOnline.Current.GetEolXmlGlAccountCategoryInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, reportingSchemeCode, classificationCode, executionHint, isNoValueNA, resultAggregationMethod);
                // Only non-error results are cached.
                isError = UdfUtilities.IsExcelError(result);
                if (!isError) {
                    UdfFunctionCacheEntryValue newValue = new UdfFunctionCacheEntryValue(fingerprint, result);
                    StorageEntry<UdfFunctionCacheEntryValue> storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(newValue, null, newValue.GetEstimatedSizeBytes());
                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
                }
                return UdfUtilities.UnwrapUS(result);
            }
            finally {
                stopwatch.Stop();
                // Runs on every exit path, including the early scheme error return and the
                // exception above.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlGlAccountCategoryInformation", null, fieldName, divisionCode, startedUtc, cacheHit, isError, stopwatch.Elapsed, result, executionHint, reportingSchemeCode, classificationCode, null, null, null, null, null, null, null, null, false);
            }
        }
        /// <summary>
        /// Returns the contents from an Exact Online XML response containing financial period information.
        /// </summary>
        /// <param name="fieldName">The name of the field to return from the XML response.</param>
        /// <param name="divisionCode">The code of the division (or administration) to query. See Division column in Divisions in the Draritix Producer Control of Exact Online.</param>
        /// <param name="calendarDate">The calendar date to convert.</param>
        /// <param name="reportingYear">The reporting year.</param>
        /// <param name="reportingPeriod">The reporting period.</param>
        /// <param name="executionHint">An arbitrary text; choose it and see it in the statistics when the function takes long. For example, maybe it concerns a sheet name, function name and line.</param>
        /// <param name="isNoValueNA">True if an unknown value should give an error value, false for returning a blank value.</param>
        /// <param name="resultAggregationMethod">The way how to handle multiple rows, for example 'SingleValue' for fetching a single value.</param>
        /// <returns>The financial period information of the specified field.</returns>
        public object GetEolXmlFinPeriodInformation(string fieldName, string divisionCode, DateTime calendarDate, long reportingYear, long reportingPeriod, string executionHint, bool isNoValueNA = false, Draritix.Data.ResultAggregationMethod resultAggregationMethod = Draritix.Data.ResultAggregationMethod.SingleValue) {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_fin_period");
            bool cacheHit = false;
            bool isError = true;
            object result = null;
            DateTime startedUtc = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            try {
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);
                // calendarDate, reportingYear and reportingPeriod are all in the key, so any
                // difference in one of them is cached separately even when it leads to the same
                // period.
                string fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlFinPeriodInformation", new object[] { fieldName, divisionCode, calendarDate, reportingYear, reportingPeriod, executionHint, isNoValueNA, resultAggregationMethod });
                StorageEntry<UdfFunctionCacheEntryValue> cacheEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;
                if (cacheEntry != null) {
                    UdfFunctionCacheEntryValue cachedValue = cacheEntry.Value;
                    if (cachedValue != null) {
                        isError = false;
                        cacheHit = true;
                        // A hit is returned without the UdfUtilities.A call applied to fresh
                        // results.
                        return cachedValue.ReturnValue;
                    }
                }
                result = UdfExactOnline.Current.GetEolXmlFinPeriodInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, calendarDate, reportingYear, reportingPeriod, executionHint, isNoValueNA, resultAggregationMethod);
                // Errors are not cached and are fetched again on the next call.
                isError = UdfUtilities.IsExcelError(result);
                if (!isError) {
                    UdfFunctionCacheEntryValue newValue = new UdfFunctionCacheEntryValue(fingerprint, result);
                    StorageEntry<UdfFunctionCacheEntryValue> storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(newValue, null, newValue.GetEstimatedSizeBytes());
                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
                }
                return UdfUtilities.UnwrapUS(result);
            }
            finally {
                stopwatch.Stop();
                // calendarDate is part of the key but is not among the recorded arguments.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlFinPeriodInformation", null, fieldName, divisionCode, startedUtc, cacheHit, isError, stopwatch.Elapsed, result, executionHint, reportingYear, reportingPeriod, null, null, null, null, null, null, null, null, false);
            }
        }
        /// <summary>
        /// Returns the contents from an Exact Online XML response containing code domain value description information.
        /// </summary>
        /// <param name="codeDomain">The code domain.</param>
        /// <param name="codeValue">The code value.</param>
        /// <param name="executionHint">An arbitrary text; choose it and see it in the statistics when the function takes long. For example, maybe it concerns a sheet name, function name and line.</param>
        /// <returns>The code domain value description information.</returns>
        public object GetEolXmlCodeDomainValueDescription(string codeDomain, string codeValue, string executionHint) {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_code_domain_value_description");
            bool cacheHit = false;
            bool isError = true;
            object result = null;
            DateTime startedUtc = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            try {
                // This is the only function here that does not resolve a division, and the key
                // leaves out both the division and executionHint. Calls with the same domain and
                // value share one entry whatever their hint or active company.
                string fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlCodeDomainValueDescription", new object[] { codeDomain, codeValue });
                StorageEntry<UdfFunctionCacheEntryValue> cacheEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;
                if (cacheEntry != null) {
                    UdfFunctionCacheEntryValue cachedValue = cacheEntry.Value;
                    if (cachedValue != null) {
                        cacheHit = true;
                        isError = false;
                        return cachedValue.ReturnValue;
                    }
                }
                // executionHint still reaches the service call even though it does not affect the
                // cache key.
                result = UdfExactOnline.Current.GetEolXmlCodeDomainValueDescription(ownerStatic, executionOptionsStatic, codeDomain, codeValue, executionHint);
                // Only non-error descriptions are cached.
                isError = UdfUtilities.IsExcelError(result);
                if (!isError) {
                    UdfFunctionCacheEntryValue newValue = new UdfFunctionCacheEntryValue(fingerprint, result);
                    StorageEntry<UdfFunctionCacheEntryValue> storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(newValue, null, newValue.GetEstimatedSizeBytes());
                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
                }
                return UdfUtilities.UnwrapUS(result);
            }
            finally {
                stopwatch.Stop();
                // The hint is not recorded here (null), unlike in the other functions.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlCodeDomainValueDescription", null, null, null, startedUtc, cacheHit, isError, stopwatch.Elapsed, result, null, codeDomain, codeValue, null, null, null, null, null, null, null, null, false);
            }
        }
        /// <summary>
        /// Returns the contents from an Exact Online XML response containing account information.
        /// </summary>
        /// <param name="fieldName">The name of the field to return from the XML response.</param>
        /// <param name="divisionCode">The code of the division (or administration) to query. See Division column in Divisions in the Draritix Producer Control of Exact Online.</param>
        /// <param name="accountCode">The code of an account. See the Code column in Accounts in the Draritix Producer Control of Exact Online.</param>
        /// <param name="executionHint">An arbitrary text; choose it and see it in the statistics when the function takes long. For example, maybe it concerns a sheet name, function name and line.</param>
        /// <param name="isNoValueNA">True if an unknown value should give an error value, false for returning a blank value.</param>
        /// <param name="resultAggregationMethod">The way how to handle multiple rows, for example 'SingleValue' for fetching a single value.</param>
        /// <returns>The account information of the specified field.</returns>
        public object GetEolXmlAccountInformation(string fieldName, string divisionCode, string accountCode, string executionHint, bool isNoValueNA = false, Draritix.Data.ResultAggregationMethod resultAggregationMethod = Draritix.Data.ResultAggregationMethod.SingleValue) {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_account");
            bool cacheHit = false;
            bool isError = true;
            object result = null;
            DateTime startedUtc = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            try {
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);
                // The resolved division and executionHint are part of the key.
                string fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlAccountInformation", new object[] { fieldName, divisionCode, accountCode, executionHint, isNoValueNA, resultAggregationMethod });
                StorageEntry<UdfFunctionCacheEntryValue> cacheEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;
                if (cacheEntry != null) {
                    UdfFunctionCacheEntryValue cachedValue = cacheEntry.Value;
                    if (cachedValue != null) {
                        cacheHit = true;
                        isError = false;
                        // Returned without the UdfUtilities.A call applied to fresh results.
                        return cachedValue.ReturnValue;
                    }
                }
                result = UdfExactOnline.Current.GetEolXmlAccountInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, accountCode, executionHint, isNoValueNA, resultAggregationMethod);
                // Errors are not cached.
                isError = UdfUtilities.IsExcelError(result);
                if (!isError) {
                    UdfFunctionCacheEntryValue newValue = new UdfFunctionCacheEntryValue(fingerprint, result);
                    StorageEntry<UdfFunctionCacheEntryValue> storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(newValue, null, newValue.GetEstimatedSizeBytes());
                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
                }
                return UdfUtilities.UnwrapUS(result);
            }
            finally {
                stopwatch.Stop();
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlAccountInformation", null, fieldName, divisionCode, startedUtc, cacheHit, isError, stopwatch.Elapsed, result, executionHint, accountCode, null, null, null, null, null, null, null, null, null, false);
            }
        }
        /// <summary>
        /// Returns the contents from an Exact Online XML response containing account receivable (AR) outstanding item information.
        /// </summary>
        /// <param name="fieldName">The name of the field to return from the XML response.</param>
        /// <param name="divisionCode">The code of the division (or administration) to query. See Division column in Divisions in the Draritix Producer Control of Exact Online.</param>
        /// <param name="accountCode">The code of an account. See the Code column in Accounts in the Draritix Producer Control of Exact Online.</param>
        /// <param name="refDate">The reference date for a snapshot.</param>
        /// <param name="entryNumberFrom">The lower bound entry number.</param>
        /// <param name="entryNumberTo">The upper bound entry number.</param>
        /// <param name="invoiceDateFrom">The lower bound invoice date.</param>
        /// <param name="invoiceDateTo">The upper bound invoice date.</param>
        /// <param name="dueDateFrom">The lower bound due date.</param>
        /// <param name="dueDateTo">The upper bound due date.</param>
        /// <param name="currencyCode">The currency code.</param>
        /// <param name="numberOfReminders">The number of reminders sent.</param>
        /// <param name="executionHint">An arbitrary text; choose it and see it in the statistics when the function takes long. For example, maybe it concerns a sheet name, function name and line.</param>
        /// <param name="isNoValueNA">True if an unknown value should give an error value, false for returning a blank value.</param>
        /// <param name="resultAggregationMethod">The way how to handle multiple rows, for example 'SingleValue' for fetching a single value.</param>
        /// <returns>The account receivable (AR) outstanding item information of the specified field.</returns>
        public object GetEolXmlAROutstandingItemInformation(string fieldName, string divisionCode, string accountCode, DateTime refDate, long entryNumberFrom, long entryNumberTo, DateTime invoiceDateFrom, DateTime invoiceDateTo, DateTime dueDateFrom, DateTime dueDateTo, string currencyCode, int numberOfReminders, string executionHint, bool isNoValueNA = false, Draritix.Data.ResultAggregationMethod resultAggregationMethod = Draritix.Data.ResultAggregationMethod.Sum) {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_ar_outstanding_item");
            bool cacheHit = false;
            bool isError = true;
            object result = null;
            DateTime startedUtc = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            try {
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);
                // Every filter bound, the currency and numberOfReminders are in the key, so each
                // combination of filters is cached separately.
                string fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlAROutstandingItemInformation", new object[] { fieldName, divisionCode, accountCode, refDate, entryNumberFrom, entryNumberTo, invoiceDateFrom, invoiceDateTo, dueDateFrom, dueDateTo, currencyCode, numberOfReminders, executionHint, isNoValueNA, resultAggregationMethod });
                StorageEntry<UdfFunctionCacheEntryValue> cacheEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;
                if (cacheEntry != null) {
                    UdfFunctionCacheEntryValue cachedValue = cacheEntry.Value;
                    if (cachedValue != null) {
                        cacheHit = true;
                        isError = false;
                        // Returned without the UdfUtilities.A call applied to fresh results.
                        return cachedValue.ReturnValue;
                    }
                }
                result = UdfExactOnline.Current.GetEolXmlAROutstandingItemInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, accountCode, refDate, entryNumberFrom, entryNumberTo, invoiceDateFrom, invoiceDateTo, dueDateFrom, dueDateTo, currencyCode, numberOfReminders, executionHint, isNoValueNA, resultAggregationMethod);
                // Errors are not cached and are retried on the next call.
                isError = UdfUtilities.IsExcelError(result);
                if (!isError) {
                    UdfFunctionCacheEntryValue newValue = new UdfFunctionCacheEntryValue(fingerprint, result);
                    StorageEntry<UdfFunctionCacheEntryValue> storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(newValue, null, newValue.GetEstimatedSizeBytes());
                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
                }
                return UdfUtilities.UnwrapUS(result);
            }
            finally {
                stopwatch.Stop();
                // Only the account, reference date and entry number bounds are recorded. Date
                // ranges, currency and reminders are not.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlAROutstandingItemInformation", null, fieldName, divisionCode, startedUtc, cacheHit, isError, stopwatch.Elapsed, result, executionHint, accountCode, refDate, entryNumberFrom, entryNumberTo, null, null, null, null, null, null, false);
            }
        }
        /// <summary>
        /// Returns the contents from an Exact Online XML response containing account payable (AP) outstanding item information.
        /// </summary>
        /// <param name="fieldName">The name of the field to return from the XML response.</param>
        /// <param name="divisionCode">The code of the division (or administration) to query. See Division column in Divisions in the Draritix Producer Control of Exact Online.</param>
        /// <param name="accountCode">The code of an account. See the Code column in Accounts in the Draritix Producer Control of Exact Online.</param>
        /// <param name="refDate">The reference date for a snapshot.</param>
        /// <param name="entryNumberFrom">The lower bound entry number.</param>
        /// <param name="entryNumberTo">The upper bound entry number.</param>
        /// <param name="invoiceDateFrom">The lower bound invoice date.</param>
        /// <param name="invoiceDateTo">The upper bound invoice date.</param>
        /// <param name="dueDateFrom">The lower bound due date.</param>
        /// <param name="dueDateTo">The upper bound due date.</param>
        /// <param name="currencyCode">The currency code.</param>
        /// <param name="executionHint">An arbitrary text; choose it and see it in the statistics when the function takes long. For example, maybe it concerns a sheet name, function name and line.</param>
        /// <param name="isNoValueNA">True if an unknown value should give an error value, false for returning a blank value.</param>
        /// <param name="resultAggregationMethod">The way how to handle multiple rows, for example 'SingleValue' for fetching a single value.</param>
        /// <returns>The account payable (AP) outstanding item information of the specified field.</returns>
        public object GetEolXmlAPOutstandingItemInformation(string fieldName, string divisionCode, string accountCode, DateTime refDate, long entryNumberFrom, long entryNumberTo, DateTime invoiceDateFrom, DateTime invoiceDateTo, DateTime dueDateFrom, DateTime dueDateTo, string currencyCode, string executionHint, bool isNoValueNA = false, Draritix.Data.ResultAggregationMethod resultAggregationMethod = Draritix.Data.ResultAggregationMethod.Sum) {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_ap_outstanding_item");
            bool cacheHit = false;
            bool isError = true;
            object result = null;
            DateTime startedUtc = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            try {
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);
                // Same key as the receivables function but without a reminders count.
                string fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlAPOutstandingItemInformation", new object[] { fieldName, divisionCode, accountCode, refDate, entryNumberFrom, entryNumberTo, invoiceDateFrom, invoiceDateTo, dueDateFrom, dueDateTo, currencyCode, executionHint, isNoValueNA, resultAggregationMethod });
                StorageEntry<UdfFunctionCacheEntryValue> cacheEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;
                if (cacheEntry != null) {
                    UdfFunctionCacheEntryValue cachedValue = cacheEntry.Value;
                    if (cachedValue != null) {
                        cacheHit = true;
                        isError = false;
                        // Returned without the UdfUtilities.A call applied to fresh results.
                        return cachedValue.ReturnValue;
                    }
                }
                result = UdfExactOnline.Current.GetEolXmlAPOutstandingItemInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, accountCode, refDate, entryNumberFrom, entryNumberTo, invoiceDateFrom, invoiceDateTo, dueDateFrom, dueDateTo, currencyCode, executionHint, isNoValueNA, resultAggregationMethod);
                // Errors are not cached.
                isError = UdfUtilities.IsExcelError(result);
                if (!isError) {
                    UdfFunctionCacheEntryValue newValue = new UdfFunctionCacheEntryValue(fingerprint, result);
                    StorageEntry<UdfFunctionCacheEntryValue> storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(newValue, null, newValue.GetEstimatedSizeBytes());
                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
                }
                return UdfUtilities.UnwrapUS(result);
            }
            finally {
                stopwatch.Stop();
                // Only the account, reference date and entry number bounds are recorded.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlAPOutstandingItemInformation", null, fieldName, divisionCode, startedUtc, cacheHit, isError, stopwatch.Elapsed, result, executionHint, accountCode, refDate, entryNumberFrom, entryNumberTo, null, null, null, null, null, null, false);
            }
        }
        /// <summary>
        /// Returns the contents from an Exact Online XML response containing asset group information.
        /// </summary>
        /// <param name="fieldName">The name of the field to return from the XML response.</param>
        /// <param name="divisionCode">The code of the division (or administration) to query. See Division column in Divisions in the Draritix Producer Control of Exact Online.</param>
        /// <param name="assetGroupCode">The code of a asset group. See the ExsetGroupId column in ExsetGroups in the Draritix Producer Control of Exact Online.</param>
        /// <param name="executionHint">An arbitrary text; choose it and see it in the statistics when the function takes long. For example, maybe it concerns a sheet name, function name and line.</param>
        /// <param name="isNoValueNA">True if an unknown value should give an error value, false for returning a blank value.</param>
        /// <param name="resultAggregationMethod">The way how to handle multiple rows, for example 'SingleValue' for fetching a single value.</param>
        /// <returns>The asset group information of the specified field.</returns>
        public object GetEolXmlAssetGroupInformation(string fieldName, string divisionCode, string assetGroupCode, string executionHint, bool isNoValueNA = false, Draritix.Data.ResultAggregationMethod resultAggregationMethod = Draritix.Data.ResultAggregationMethod.SingleValue) {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_asset_group");
            bool cacheHit = false;
            bool isError = true;
            object result = null;
            DateTime startedUtc = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            try {
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);
                // The resolved division and executionHint are part of the key.
                string fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlAssetGroupInformation", new object[] { fieldName, divisionCode, assetGroupCode, executionHint, isNoValueNA, resultAggregationMethod });
                StorageEntry<UdfFunctionCacheEntryValue> cacheEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;
                if (cacheEntry != null) {
                    UdfFunctionCacheEntryValue cachedValue = cacheEntry.Value;
                    if (cachedValue != null) {
                        cacheHit = true;
                        isError = false;
                        // Returned without the UdfUtilities.A call applied to fresh results.
                        return cachedValue.ReturnValue;
                    }
                }
                result = UdfExactOnline.Current.GetEolXmlAssetGroupInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, assetGroupCode, executionHint, isNoValueNA, resultAggregationMethod);
                // Errors are not cached.
                isError = UdfUtilities.IsExcelError(result);
                if (!isError) {
                    UdfFunctionCacheEntryValue newValue = new UdfFunctionCacheEntryValue(fingerprint, result);
                    StorageEntry<UdfFunctionCacheEntryValue> storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(newValue, null, newValue.GetEstimatedSizeBytes());
                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
                }
                return UdfUtilities.UnwrapUS(result);
            }
            finally {
                stopwatch.Stop();
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlAssetGroupInformation", null, fieldName, divisionCode, startedUtc, cacheHit, isError, stopwatch.Elapsed, result, executionHint, assetGroupCode, null, null, null, null, null, null, null, null, null, false);
            }
        }
        /// <summary>
        /// Returns the contents from an Exact Online XML response containing asset information.
        /// </summary>
        /// <param name="fieldName">The name of the field to return from the XML response.</param>
        /// <param name="divisionCode">The code of the division (or administration) to query. See Division column in Divisions in the Draritix Producer Control of Exact Online.</param>
        /// <param name="assetCode">The code of a asset. See the Code column in Exsets in the Draritix Producer Control of Exact Online.</param>
        /// <param name="executionHint">An arbitrary text; choose it and see it in the statistics when the function takes long. For example, maybe it concerns a sheet name, function name and line.</param>
        /// <param name="isNoValueNA">True if an unknown value should give an error value, false for returning a blank value.</param>
        /// <param name="resultAggregationMethod">The way how to handle multiple rows, for example 'SingleValue' for fetching a single value.</param>
        /// <returns>The asset information of the specified field.</returns>
        public object GetEolXmlAssetInformation(string fieldName, string divisionCode, string assetCode, string executionHint, bool isNoValueNA = false, Draritix.Data.ResultAggregationMethod resultAggregationMethod = Draritix.Data.ResultAggregationMethod.SingleValue) {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_asset");
            bool cacheHit = false;
            bool isError = true;
            object result = null;
            DateTime startedUtc = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            try {
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);
                // The resolved division and executionHint are part of the key.
                string fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlAssetInformation", new object[] { fieldName, divisionCode, assetCode, executionHint, isNoValueNA, resultAggregationMethod });
                StorageEntry<UdfFunctionCacheEntryValue> cacheEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;
                if (cacheEntry != null) {
                    UdfFunctionCacheEntryValue cachedValue = cacheEntry.Value;
                    if (cachedValue != null) {
                        cacheHit = true;
                        isError = false;
                        // Returned without the UdfUtilities.A call applied to fresh results.
                        return cachedValue.ReturnValue;
                    }
                }
                result = UdfExactOnline.Current.GetEolXmlAssetInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, assetCode, executionHint, isNoValueNA, resultAggregationMethod);
                // Errors are not cached.
                isError = UdfUtilities.IsExcelError(result);
                if (!isError) {
                    UdfFunctionCacheEntryValue newValue = new UdfFunctionCacheEntryValue(fingerprint, result);
                    StorageEntry<UdfFunctionCacheEntryValue> storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(newValue, null, newValue.GetEstimatedSizeBytes());
                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
                }
                return UdfUtilities.UnwrapUS(result);
            }
            finally {
                stopwatch.Stop();
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlAssetInformation", null, fieldName, divisionCode, startedUtc, cacheHit, isError, stopwatch.Elapsed, result, executionHint, assetCode, null, null, null, null, null, null, null, null, null, false);
            }
        }
        /// <summary>
        /// Returns the contents from an Exact Online XML response containing budget line period information.
        /// </summary>
        /// <param name="fieldName">The name of the field to return from the XML response.</param>
        /// <param name="divisionCode">The code of the division (or administration) to query. See Division column in Divisions in the Draritix Producer Control of Exact Online.</param>
        /// <param name="budgetScenarioCode">The code for the budget scenario.</param>
        /// <param name="budgetFinancialYear">The financial year of the budget.</param>
        /// <param name="budgetFinancialPeriodFrom">The start financial period of the budget calculation period.</param>
        /// <param name="budgetFinancialPeriodTo">The end financial period of the budget calculation period.</param>
        /// <param name="glAccountCode">The code of a G/L account. See column GLAccountCode in G/L accounts in the Draritix Producer Control of Exact Online.</param>
        /// <param name="glAccountType">The type of a G/L account. See column Type in G/L accounts in the Draritix Producer Control of Exact Online.</param>
        /// <param name="glAccountBalanceType">The balance type of a G/L account. See column BalanceType in G/L accounts in the Draritix Producer Control of Exact Online.</param>
        /// <param name="reportingSchemeCode">The code of a reporting scheme (or kind of schema). See column ReportingSchemeCode in ReportingSchemes in the Draritix Producer Control of Exact Online.</param>
        /// <param name="classificationCode">The code of a classification. See the tables classifications in the Draritix Producer Control of Exact Online.</param>
        /// <param name="costUnitCode">The cost unit code.</param>
        /// <param name="costCentreCode">The cost centre code.</param>
        /// <param name="itemCode">The item code.</param>
        /// <param name="classificationLevelsIncluded">The integer number of classification levels to include in the calculation.</param>
        /// <param name="executionHint">An arbitrary text; choose it and see it in the statistics when the function takes long. For example, maybe it concerns a sheet name, function name and line.</param>
        /// <param name="isNoValueNA">True if an unknown value should give an error value, false for returning a blank value.</param>
        /// <param name="resultAggregationMethod">The way how to handle multiple rows, for example 'SingleValue' for fetching a single value.</param>
        /// <returns>The budget line period information of the specified field for reporting year, financial month and classifications.</returns>
        public object GetEolXmlBudgetLinePeriodInformation(string fieldName, string divisionCode, string budgetScenarioCode, int budgetFinancialYear, int budgetFinancialPeriodFrom, int budgetFinancialPeriodTo, string glAccountCode, string glAccountType, string glAccountBalanceType, string reportingSchemeCode, string classificationCode, string costUnitCode, string costCentreCode, string itemCode, long classificationLevelsIncluded, string executionHint, bool isNoValueNA = false, Draritix.Data.ResultAggregationMethod resultAggregationMethod = Draritix.Data.ResultAggregationMethod.Sum) {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_budget_line_period");
            bool cacheHit = false;
            bool isError = true;
            object result = null;
            DateTime startedUtc = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            try {
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);
                // As in the balance function, the reporting scheme is only resolved when a
                // classification is given.
                if (!string.IsNullOrEmpty(classificationCode)) {
                    object reportingScheme = GetEolRestMainReportingSchemeCode(ownerStatic, executionOptionsStatic, divisionCode, reportingSchemeCode, executionHint);
                    // A scheme lookup error is returned without calling the service and is
                    // recorded as an error.
                    if (UdfUtilities.IsExcelError(reportingScheme)) {
                        return UdfUtilities.UnwrapUS(reportingScheme);
                    }
                    reportingSchemeCode = reportingScheme as string;
                    // An empty scheme is raised as an exception, and the finally block still
                    // records the call.
                    if (string.IsNullOrEmpty(reportingSchemeCode)) {
                        throw new DraritixSystemException(ownerStatic, executionOptionsStatic, "itgenude028", "Reporting scheme code for division '" + divisionCode + "' can not be determined.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
                    }
                }
                // The key holds the resolved division and scheme plus every filter. Adding a
                // parameter without adding it here would make calls that differ only in it share
                // one cached value.
                string fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlBudgetLinePeriodInformation", new object[] { fieldName, divisionCode, budgetScenarioCode, budgetFinancialYear, budgetFinancialPeriodFrom, budgetFinancialPeriodTo, glAccountCode, glAccountType, glAccountBalanceType, reportingSchemeCode, classificationCode, costUnitCode, costCentreCode, itemCode, classificationLevelsIncluded, executionHint, isNoValueNA, resultAggregationMethod });
                StorageEntry<UdfFunctionCacheEntryValue> cacheEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;
                if (cacheEntry != null) {
                    UdfFunctionCacheEntryValue cachedValue = cacheEntry.Value;
                    if (cachedValue != null) {
                        cacheHit = true;
                        isError = false;
                        // Returned without the UdfUtilities.A call applied to fresh results.
                        return cachedValue.ReturnValue;
                    }
                }
                result = UdfExactOnline.Current.GetEolXmlBudgetLinePeriodInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, budgetScenarioCode, budgetFinancialYear, budgetFinancialPeriodFrom, budgetFinancialPeriodTo, glAccountCode, glAccountType, glAccountBalanceType, reportingSchemeCode, classificationCode, costUnitCode, costCentreCode, itemCode, classificationLevelsIncluded, executionHint, isNoValueNA, resultAggregationMethod);
                // Errors are not cached.
                isError = UdfUtilities.IsExcelError(result);
                if (!isError) {
                    UdfFunctionCacheEntryValue newValue = new UdfFunctionCacheEntryValue(fingerprint, result);
                    StorageEntry<UdfFunctionCacheEntryValue> storageEntry = new StorageEntry<UdfFunctionCacheEntryValue>(newValue, null, newValue.GetEstimatedSizeBytes());
                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry);
                }
                return UdfUtilities.UnwrapUS(result);
            }
            finally {
                stopwatch.Stop();
                // Cost unit, cost centre, item, account type and balance type are not among the
                // recorded arguments.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlBudgetLinePeriodInformation", null, fieldName, divisionCode, startedUtc, cacheHit, isError, stopwatch.Elapsed, result, executionHint, budgetScenarioCode, budgetFinancialYear, budgetFinancialPeriodFrom, budgetFinancialPeriodTo, glAccountCode, reportingSchemeCode, classificationCode, null, null, null, false);
            }
        }
    }
}
