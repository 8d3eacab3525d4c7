/*
 * Exposes, through COM, the add-in's functions for mode switching, workbook synchronisation,
 * translations, SQL lookups, logon data and cached external lookups. Each public method except
 * HandleError and SendMessageToTrace first passes a licence check for its own function group. Most
 * then run their work inside a try/finally that reports start time, elapsed time, outcome flags
 * and key arguments to UdfUtilities.HandleExternalAccess, whether the call succeeds or throws.
 * Lookups delegate to UdfGeneric, UdfCyteMex or UdfExactOnline, and fresh results pass through
 * UdfUtilities.UnwrapUS before returning. The external lookups key the shared UdfFunctionCache by
 * a fingerprint of their arguments. They read it only while the static IsCacheReadEnabled flag is
 * set, and they store only results that are not Excel errors.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Data;
using Workbook = Microsoft.Office.Interop.Excel.Workbook;

namespace Draritix.Producer.Control
{
    [ComVisible(true)]
    public sealed partial class UdfHub
    {
        /// <summary>
        /// Backing field for Current; it stays null until Current is first read, after which every
        /// read of Current returns this same instance.
        /// </summary>
        private static UdfHub s_current;

        /// <summary>
        /// Static switch shared by all instances. When it is false, the cached lookup methods skip
        /// UdfFunctionCache.LookupEntry and always call their external source. The property only
        /// reads and writes the cacheReadEnabled field.
        /// </summary>
        internal static bool IsCacheReadEnabled
        {
            get
            {
                return cacheReadEnabled;
            }
            set
            {
                cacheReadEnabled = value;
            }
        }

        /// <summary>
        /// Double-checked lazy creation: the outer null test avoids taking currentLock once the
        /// instance exists. The second test inside the lock stops two threads that both saw null
        /// from each creating an instance. The constructor is public, so other instances can still
        /// be made with new.
        /// </summary>
        public static UdfHub Current
        {
            get
            {
                if (object.ReferenceEquals(s_current, null))
                {
                    lock (currentLock)
                    {
                        if (object.ReferenceEquals(s_current, null))
                        {
                            s_current = new UdfHub();
                        }
                    }
                }
                return s_current;
            }
        }

        public UdfHub()
        {
            // The construction is traced at Debug level under its own message code, so the trace
            // shows when a hub is created.
            DraritixTrace.WriteLine(ownerStatic, executionOptionsStatic, "Instantiate central UDF hub.", "itgenuhb002", null, null, null, null, LoggingLevel.Debug, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false, null, null);
        }

        /// <summary>
        /// Throws DraritixLicenceException when the licence requirements for the running
        /// application do not cover functionGroup, and returns normally otherwise. Callers invoke
        /// it before any timing or work, so an unlicensed call is neither timed nor reported to
        /// HandleExternalAccess.
        /// </summary>
        private void CheckAccess(GlobalState gs, ExecutionOptions eo, string functionGroup)
        {
            if (!FunctionLicenseRequirementsBase.GetCurrent(gs, eo).IsLicensed(gs, eo, Application.GetMyApp(gs, eo, false, null), functionGroup))
            {
                // The user message is the translated template formatted with the group name, for
                // example "fenladex_udf_sync_all"; the hint is a separate translated text.
                throw new DraritixLicenceException(gs, eo, "itgenlic367", StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_lic367_user_message_par1, new object[]
                    {
                        functionGroup
                    }), DataContext.Current.Translations.fenladex_lic367_hint);
            }
        }

        public void StartMode(string mode)
        {
            // The group name includes the lower-cased mode, so each mode is licensed separately:
            // mode "Review" checks "fenladex_udf_mode_review". A null mode throws
            // NullReferenceException here, before the check runs.
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_mode_" + mode.ToLower());
            bool failed = false;
            // Starts true and is cleared only after the work returns without throwing, so its
            // value in the finally block tells HandleExternalAccess whether the call ended by
            // exception. failed stays false on every path of this method.
            bool boolean = true;
            object returnValue = null;
            DateTime utcNow = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            try
            {
                UdfUtilities.StartMode(ownerStatic, executionOptionsStatic, mode);
                boolean = false;
            }
            finally
            {
                stopwatch.Stop();
                // Runs on success and on exception alike, reporting the method name, start time,
                // flags, duration and mode; any exception still reaches the COM caller afterwards.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "StartMode", null, null, null, utcNow, failed, boolean, stopwatch.Elapsed, returnValue, null, mode, null, null, null, null, null, null, null, null, null, false);
            }
        }

        public void EndMode(string mode)
        {
            // Uses the same per-mode licence group as StartMode, so one licence for a mode covers
            // both starting and ending it.
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_mode_" + mode.ToLower());
            bool failed = false;
            bool boolean = true;
            object returnValue = null;
            DateTime utcNow = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            try
            {
                UdfUtilities.EndMode(ownerStatic, executionOptionsStatic, mode);
                boolean = false;
            }
            finally
            {
                stopwatch.Stop();
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "EndMode", null, null, null, utcNow, failed, boolean, stopwatch.Elapsed, returnValue, null, mode, null, null, null, null, null, null, null, null, null, false);
            }
        }

        /// <summary>
        /// Returns the result of synchronising the active workbook in the upload direction. It
        /// returns false when no workbook is active, or when the synchronisation throws; in that
        /// case the exception is passed to ApplicationErrorHelper instead of reaching the caller.
        /// </summary>
        public bool SyncUpload()
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_sync_upload");
            bool failed = false;
            bool boolean = true;
            object returnValue = null;
            DateTime utcNow = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            try
            {
                // ActiveWorkbook is null when no workbook is open, and then nothing is
                // synchronised.
                Workbook activeWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;
                if (activeWorkbook != null)
                {
                    // Returning from inside try still runs the finally block; on this path boolean
                    // is still true when HandleExternalAccess is called.
                    return Utility.Current.Synchronize(ownerStatic, executionOptionsStatic, activeWorkbook, SyncDirections.Upload);
                }
                // Reached only when no workbook is active; the call is then reported with boolean
                // false.
                boolean = false;
            }
            catch (Exception ex)
            {
                // The exception is logged at Failure level and swallowed. Control goes through
                // finally with boolean still true and then returns false.
                ApplicationErrorHelper.HandleUnexpectedException(ownerStatic, executionOptionsStatic, null, ex, false, null, true, null, LoggingLevel.Failure, null, null);
            }
            finally
            {
                stopwatch.Stop();
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "SyncUpload", null, null, null, utcNow, failed, boolean, stopwatch.Elapsed, returnValue, null, null, null, null, null, null, null, null, null, null, null, false);
            }
            // Reached both when no workbook is active and after a caught exception.
            return false;
        }

        /// <summary>
        /// Same flow as SyncUpload, with SyncDirections.Download and its own licence group.
        /// </summary>
        public bool SyncDownload()
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_sync_download");
            bool failed = false;
            bool boolean = true;
            object returnValue = null;
            DateTime utcNow = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            try
            {
                Workbook activeWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;
                if (activeWorkbook != null)
                {
                    return Utility.Current.Synchronize(ownerStatic, executionOptionsStatic, activeWorkbook, SyncDirections.Download);
                }
                boolean = false;
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerStatic, executionOptionsStatic, null, ex, false, null, true, null, LoggingLevel.Failure, null, null);
            }
            finally
            {
                stopwatch.Stop();
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "SyncDownload", null, null, null, utcNow, failed, boolean, stopwatch.Elapsed, returnValue, null, null, null, null, null, null, null, null, null, null, null, false);
            }
            return false;
        }

        /// <summary>
        /// Same flow as SyncUpload, with SyncDirections.SyncAll and its own licence group.
        /// </summary>
        public bool SyncAll()
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_sync_all");
            bool failed = false;
            bool boolean = true;
            object returnValue = null;
            DateTime utcNow = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            try
            {
                Workbook activeWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;
                if (activeWorkbook != null)
                {
                    return Utility.Current.Synchronize(ownerStatic, executionOptionsStatic, activeWorkbook, SyncDirections.SyncAll);
                }
                boolean = false;
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerStatic, executionOptionsStatic, null, ex, false, null, true, null, LoggingLevel.Failure, null, null);
            }
            finally
            {
                stopwatch.Stop();
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "SyncAll", null, null, null, utcNow, failed, boolean, stopwatch.Elapsed, returnValue, null, null, null, null, null, null, null, null, null, null, null, false);
            }
            return false;
        }

        public object GetDraritixTranslation(string text)
        {
            // No execution hints are passed to UdfGeneric from this entry point.
            ExecutionHints executionHints = null;
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_translation");
            bool failed = false;
            bool boolean = true;
            object returnValue = null;
            DateTime utcNow = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            object result;
            try
            {
                // returnValue keeps the value before unwrapping, and HandleExternalAccess receives
                // that wrapped form, while the caller gets the unwrapped result.
                returnValue = UdfGeneric.GetDraritixTranslation(ownerStatic, executionOptionsStatic, text, executionHints);
                boolean = false;
                result = UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                stopwatch.Stop();
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixTranslation", null, null, null, utcNow, failed, boolean, stopwatch.Elapsed, returnValue, null, text, null, null, null, null, null, null, null, null, null, false);
            }
            // Only reached when the try block completed, so result is always assigned. An
            // exception from UdfGeneric propagates after the finally block has reported it.
            return result;
        }

        /// <summary>
        /// Turns an error described by the caller (number, description, optional line, source and
        /// function name) into a ValidationException. It hands that exception to
        /// ApplicationErrorHelper.HandleUnexpectedException at Failure level without throwing it.
        /// </summary>
        public void HandleError(string functionName, int errorNumber, string description, int? lineNumber, string source)
        {
            // A line number of 0 is treated the same as no line number, so the location text never
            // ends in " (0)".
            if (lineNumber != null && lineNumber.GetValueOrDefault() == 0)
            {
                lineNumber = null;
            }
            string text;
            // Error number 0 always gets the fixed code "itgenuhb001"; any other number is turned
            // into a code below.
            if (errorNumber != 0)
            {
                // For this one error number, a description with a colon at index 11 that starts
                // with "itgen" or "fenladex" is split. "itgenabc123: Disk full" gives code
                // "itgenabc123" and description "Disk full", because Substring(13) skips the colon
                // and the one character after it.
                if (errorNumber == -2146233088 && !String.IsNullOrEmpty(description) && (description.StartsWith("itgen", StringComparison.Ordinal) || description.StartsWith("fenladex", StringComparison.Ordinal)) && description.IndexOf(':') == 11)
                {
                    // Assume our own codes.
                    text = description.Substring(0, 11);
                    description = description.Substring(13);
                }
                else
                {
                    // Other numbers are looked up in ErrorConstants first. When no code is known,
                    // one is built from the number: 1004 becomes "excel01004", since PadLeft pads
                    // to five characters and keeps longer numbers whole.
                    text = ErrorConstants.GetMessageCodeForWindowsErrorCode(ownerStatic, executionOptionsStatic, errorNumber);
                    if (string.IsNullOrEmpty(text))
                    {
                        text = "excel" + errorNumber.ToString().PadLeft(5, '0');
                    }
                }
            }
            else
            {
                text = "itgenuhb001";
            }
             
            // Builds the location text from source, then ".functionName" when given, then "
            // (line)" when a line is known, for example "Module1.Calc (42)". The capacity of 32 is
            // only the starting size.
            StringBuilder stringBuilder = new StringBuilder(32);
            stringBuilder.Append(source);
            if (!string.IsNullOrEmpty(functionName))
            {
                stringBuilder.Append(".");
                stringBuilder.Append(functionName);
            }
            if (lineNumber.HasValue)
            {
                stringBuilder.Append(" (");
                stringBuilder.Append(lineNumber);
                stringBuilder.Append(")");
            }
            // The ValidationException carries the code, the possibly shortened description and the
            // location text. It is created only to be handed to the error helper.
            ApplicationErrorHelper.HandleUnexpectedException(ownerStatic, executionOptionsStatic, null, new ValidationException(ownerStatic, executionOptionsStatic, text, description, null, stringBuilder.ToString(), null, null, false, null, null, null, null, null, null, null, null, null, null, null, null, null), false, null, true, null, LoggingLevel.Failure, null, null);
        }

        /// <summary>
        /// Traces caller-supplied text at Debug level. Unlike the lookup methods, it has no licence
        /// check and uses the owner and execution options passed in, both for the trace line and
        /// for HandleExternalAccess.
        /// </summary>
        public void SendMessageToTrace(GlobalState owner, ExecutionOptions executionOptions, string txt)
        {
            bool failed = false;
            bool boolean = true;
            object returnValue = null;
            DateTime utcNow = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, txt, "itgenuhb003", null, null, null, null, LoggingLevel.Debug, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false, null, null);
                boolean = false;
            }
            finally
            {
                stopwatch.Stop();
                UdfUtilities.HandleExternalAccess(owner, executionOptions, "SendMessageToTrace", null, null, null, utcNow, failed, boolean, stopwatch.Elapsed, returnValue, null, null, null, null, null, null, null, null, null, null, null, false);
            }
        }

        /// <summary>
        /// This uses the same licence group as GetDraritixTranslation, so one licence covers both
        /// lookups.
        /// </summary>
        public object GetDraritixTranslationOfKey(string key)
        {
            // Follows the same steps as GetDraritixTranslation: the key goes to UdfGeneric without
            // hints, the wrapped value is reported and the unwrapped value is returned.
            ExecutionHints executionHints = null;
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_translation");
            bool failed = false;
            bool boolean = true;
            object returnValue = null;
            DateTime utcNow = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            object result;
            try
            {
                returnValue = UdfGeneric.GetDraritixTranslationOfKey(ownerStatic, executionOptionsStatic, key, executionHints);
                boolean = false;
                result = UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                stopwatch.Stop();
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixTranslationOfKey", null, null, null, utcNow, failed, boolean, stopwatch.Elapsed, returnValue, null, key, null, null, null, null, null, null, null, null, null, false);
            }
            return result;
        }

        /// <summary>
        /// Only the licence check and the call: unlike its neighbours, this method records no
        /// timing and makes no HandleExternalAccess call. The optional arguments, including
        /// valueNoValue and valueTooManyValues, are passed to UdfGeneric as given.
        /// </summary>
        public object GetSqlSelectScalar(string fieldName, string tableNameEscaped, string whereClause = null, string orderByClause = null, string postfix = null, object valueNoValue = null, object valueTooManyValues = null, bool process = true)
        {
            ExecutionHints executionHints = null;
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_sql_select_scalar");
            return UdfUtilities.UnwrapUS(UdfGeneric.GetSqlSelectScalar(ownerStatic, executionOptionsStatic, fieldName, tableNameEscaped, executionHints, whereClause, orderByClause, postfix, valueNoValue, valueTooManyValues, process));
        }
        
        /// <summary>
        /// Returns the two-dimensional array from UdfGeneric as it is, without UnwrapUS. The same
        /// array and the SQL statement text are passed to HandleExternalAccess.
        /// </summary>
        public object[,] GetSqlSelectTable(string sqlStatement, long expectedRowCount, int expectedColumnCount, bool errorOnMoreRows = false, bool errorOnMoreColumns = false, bool addHeader = false, bool process = true)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_sql_select_table");
            bool failed = false;
            bool boolean = true;
            object[,] array = null;
            DateTime utcNow = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            try
            {
                array = UdfGeneric.GetSqlSelectTable(ownerStatic, executionOptionsStatic, sqlStatement, expectedRowCount, expectedColumnCount, errorOnMoreRows, errorOnMoreColumns, addHeader, process);
                boolean = false;
            }
            finally
            {
                stopwatch.Stop();
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetSqlSelectTable", null, null, null, utcNow, failed, boolean, stopwatch.Elapsed, array, null, sqlStatement, null, null, null, null, null, null, null, null, null, false);
            }
            return array;
        }

        /// <summary>
        /// Follows the same licence, timing, unwrap and reporting steps as GetDraritixTranslation,
        /// but has no argument to report.
        /// </summary>
        public object GetUserLogonCode()
        {
            ExecutionHints executionHints = null;
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_user_logon_code");
            bool failed = false;
            bool boolean = true;
            object returnValue = null;
            DateTime utcNow = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            object result;
            try
            {
                returnValue = UdfGeneric.GetUserLogonCode(ownerStatic, executionOptionsStatic, executionHints);
                boolean = false;
                result = UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                stopwatch.Stop();
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetUserLogonCode", null, null, null, utcNow, failed, boolean, stopwatch.Elapsed, returnValue, null, null, null, null, null, null, null, null, null, null, null, false);
            }
            return result;
        }

        /// <summary>
        /// variableName is both passed to UdfGeneric and reported to HandleExternalAccess.
        /// </summary>
        public object GetSystemVariable(string variableName)
        {
            ExecutionHints executionHints = null;
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_system_variable");
            bool failed = false;
            bool boolean = true;
            object returnValue = null;
            DateTime utcNow = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            object result;
            try
            {
                returnValue = UdfGeneric.GetSystemVariable(ownerStatic, executionOptionsStatic, variableName, executionHints);
                boolean = false;
                result = UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                stopwatch.Stop();
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetSystemVariable", null, null, null, utcNow, failed, boolean, stopwatch.Elapsed, returnValue, null, variableName, null, null, null, null, null, null, null, null, null, false);
            }
            return result;
        }

        /// <summary>
        /// Each of the four log-on and log-off lookups checks its own licence group, so they can be
        /// licensed independently. Otherwise they share the same timed unwrap-and-report steps.
        /// </summary>
        public object GetLastLogOff()
        {
            ExecutionHints executionHints = null;
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_last_log_off");
            bool failed = false;
            bool boolean = true;
            object returnValue = null;
            DateTime utcNow = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            object result;
            try
            {
                returnValue = UdfGeneric.GetLastLogOff(ownerStatic, executionOptionsStatic, executionHints);
                boolean = false;
                result = UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                stopwatch.Stop();
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetLastLogOff", null, null, null, utcNow, failed, boolean, stopwatch.Elapsed, returnValue, null, null, null, null, null, null, null, null, null, null, null, false);
            }
            return result;
        }

        public object GetFirstLogOn()
        {
            ExecutionHints executionHints = null;
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_first_log_on");
            bool failed = false;
            bool boolean = true;
            object returnValue = null;
            DateTime utcNow = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            object result;
            try
            {
                returnValue = UdfGeneric.GetFirstLogOn(ownerStatic, executionOptionsStatic, executionHints);
                boolean = false;
                result = UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                stopwatch.Stop();
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetFirstLogOn", null, null, null, utcNow, failed, boolean, stopwatch.Elapsed, returnValue, null, null, null, null, null, null, null, null, null, null, null, false);
            }
            return result;
        }

        public object GetLastLogOn()
        {
            ExecutionHints executionHints = null;
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_last_log_on");
            bool failed = false;
            bool boolean = true;
            object returnValue = null;
            DateTime utcNow = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            object result;
            try
            {
                returnValue = UdfGeneric.GetLastLogOn(ownerStatic, executionOptionsStatic, executionHints);
                boolean = false;
                result = UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                stopwatch.Stop();
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetLastLogOn", null, null, null, utcNow, failed, boolean, stopwatch.Elapsed, returnValue, null, null, null, null, null, null, null, null, null, null, null, false);
            }
            return result;
        }

        public object GetFirstLogOff()
        {
            ExecutionHints executionHints = null;
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_first_log_off");
            bool failed = false;
            bool boolean = true;
            object returnValue = null;
            DateTime utcNow = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            object result;
            try
            {
                returnValue = UdfGeneric.GetFirstLogOff(ownerStatic, executionOptionsStatic, executionHints);
                boolean = false;
                result = UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                stopwatch.Stop();
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetFirstLogOff", null, null, null, utcNow, failed, boolean, stopwatch.Elapsed, returnValue, null, null, null, null, null, null, null, null, null, null, null, false);
            }
            return result;
        }

        /// <summary>
        /// Cached lookup: the arguments are fingerprinted, and a cached value is returned when
        /// reading is enabled and an entry exists. Otherwise UdfCyteMex is called and a non-error
        /// result is stored. It reports through a shorter HandleExternalAccess overload with no
        /// stopwatch or outcome flags.
        /// </summary>
        public object GetCyteMexChamberOfCommerceInformation(string fieldName, long coCNumber, string executionHint, bool isNoValueNA, ResultAggregationMethod resultAggregationMethod)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_cytemex");
            object returnValue = null;
            DateTime utcNow = DateTime.UtcNow;
            try
            {
                // The fingerprint covers the method name and all five arguments, so a change in
                // any of them, including isNoValueNA or the aggregation method, gives a separate
                // cache entry.
                string fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetCyteMexChamberOfCommerceInformation", new object[]
				{
					fieldName,
					coCNumber,
					executionHint,
					isNoValueNA,
					resultAggregationMethod
				});
                // When IsCacheReadEnabled is false the cache is not read, but new results are still stored.
                StorageEntry<UdfFunctionCacheEntryValue> storageEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;
                // An entry whose Value is null counts as a miss, and the lookup runs again.
                if (storageEntry != null)
                {
                    UdfFunctionCacheEntryValue value = storageEntry.Value;
                    if (value != null)
                    {
                        // A cache hit is returned as stored, without UnwrapUS; only fresh results
                        // are unwrapped below.
                        return value.ReturnValue;
                    }
                }
                returnValue = UdfCyteMex.Current.GetCyteMexChamberOfCommerceInformation(ownerStatic, executionOptionsStatic, fieldName, coCNumber, executionHint, isNoValueNA, resultAggregationMethod);
                // Excel error results are never cached, so an error is fetched again on the next
                // call rather than served from the cache.
                if (!UdfUtilities.IsExcelError(returnValue))
                {
                    UdfFunctionCacheEntryValue value2 = new UdfFunctionCacheEntryValue(fingerprint, returnValue);
                    // The entry carries the value's estimated size as its third argument; the
                    // second argument is left null.
                    StorageEntry<UdfFunctionCacheEntryValue> storageEntry2 = new StorageEntry<UdfFunctionCacheEntryValue>(value2, null, value2.GetEstimatedSizeBytes());
                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry2);
                }
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                // Reports on every exit: cache hit, fresh result or exception. On a cache hit
                // returnValue is still null, because the cached value is returned without being
                // assigned to it.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetCyteMexChamberOfCommerceInformation", null, fieldName, null, utcNow, returnValue, executionHint, coCNumber, null, null, null, null, null, null, null, null, null);
            }
        }

        /// <summary>
        /// Resolves the division first and, only when a classification code is given, the reporting
        /// scheme, so the fingerprint and the external call both use the resolved values. It then
        /// follows the same cache-or-fetch-and-store flow as
        /// GetCyteMexChamberOfCommerceInformation, with timing and outcome flags.
        /// </summary>
        public object GetEolXmlBalanceLinePeriodInformation(string fieldName, string divisionCode, long reportingYear, long reportingPeriodFrom, long reportingPeriodTo, string glAccountCode, string glAccountType, string glAccountBalanceType, string reportingSchemeCode, string classificationCode, bool afterEntry, long classificationLevelsIncluded, string executionHint, bool isNoValueNA = false, ResultAggregationMethod resultAggregationMethod = ResultAggregationMethod.Sum)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_balance_line_period");
            bool failed = false;
            bool boolean = true;
            object returnValue = null;
            DateTime utcNow = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            try
            {
                // Replaces the given division code with the one GetActivePartition returns, before
                // fingerprinting, so inputs that resolve to the same division share cache entries.
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);
                // With no classification code, the reportingSchemeCode argument is used unchanged
                // and GetEolRestMainReportingSchemeCode is not called.
                if (classificationCode != null && classificationCode != "")
                {
                    object storedReportingScheme = GetEolRestMainReportingSchemeCode(ownerStatic, executionOptionsStatic, divisionCode, reportingSchemeCode, executionHint);
                    // An Excel error from the scheme lookup is returned to the caller at once,
                    // unwrapped; boolean is still true on this path when the finally block
                    // reports.
                    if (UdfUtilities.IsExcelError(storedReportingScheme))
                    {
                        return UdfUtilities.UnwrapUS(storedReportingScheme);
                    }
                    // A result that is not a string becomes null through the as-cast, so it
                    // reaches the exception below just like an empty string.
                    reportingSchemeCode = (storedReportingScheme as string);
                    if (string.IsNullOrEmpty(reportingSchemeCode))
                    {
                        // Code itgenude023 tells this case apart from the same message raised by
                        // the two classification lookups, itgenude024 and itgenude025.
                        throw new DraritixSystemException(ownerStatic, executionOptionsStatic, "itgenude023", "Reporting scheme code for division '" + divisionCode + "' can not be determined.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
                    }
                }
                // All 15 listed values are fingerprinted, with the resolved division and reporting
                // scheme in place of the caller's originals.
                string fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlBalanceLinePeriodInformation", new object[]
				{
					fieldName,
					divisionCode,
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
				});
                // When IsCacheReadEnabled is false the cache is not read, but results are still stored below, so
                // turning it back on serves entries written while it was off.
                StorageEntry<UdfFunctionCacheEntryValue> storageEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;
                if (storageEntry != null)
                {
                    UdfFunctionCacheEntryValue value = storageEntry.Value;
                    if (value != null)
                    {
                        // On a cache hit, boolean is set false and failed true before returning,
                        // and HandleExternalAccess sees them that way; returnValue stays null.
                        boolean = false;
                        failed = true;
                        return value.ReturnValue;
                    }
                }
                returnValue = UdfExactOnline.Current.GetEolXmlBalanceLinePeriodInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, reportingYear, reportingPeriodFrom, reportingPeriodTo, glAccountCode, glAccountType, glAccountBalanceType, reportingSchemeCode, classificationCode, afterEntry, classificationLevelsIncluded, executionHint, isNoValueNA, resultAggregationMethod);
                // boolean now holds the error state of the fresh result: true for an Excel error,
                // which is then not cached, and false otherwise.
                boolean = UdfUtilities.IsExcelError(returnValue);
                if (!boolean)
                {
                    UdfFunctionCacheEntryValue value2 = new UdfFunctionCacheEntryValue(fingerprint, returnValue);
                    StorageEntry<UdfFunctionCacheEntryValue> storageEntry2 = new StorageEntry<UdfFunctionCacheEntryValue>(value2, null, value2.GetEstimatedSizeBytes());
                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry2);
                }
                // Only fresh results are unwrapped; the cached path above returns the stored value
                // as it is.
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                stopwatch.Stop();
                // The reported arguments include the resolved division and reporting scheme codes,
                // not the caller's originals.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlBalanceLinePeriodInformation", null, fieldName, divisionCode, utcNow, failed, boolean, stopwatch.Elapsed, returnValue, executionHint, reportingYear, reportingPeriodFrom, reportingPeriodTo, glAccountCode, reportingSchemeCode, classificationCode, null, null, null, null, false);
            }
        }

        /// <summary>
        /// Same steps as GetEolXmlBalanceLinePeriodInformation, except that the reporting scheme is
        /// resolved on every call, not only when a classification code is given.
        /// </summary>
        public object GetEolXmlGLClassificationMemberAccountInformation(string fieldName, string divisionCode, string glAccountCode, string reportingSchemeCode, string executionHint, bool isNoValueNA, ResultAggregationMethod resultAggregationMethod)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_gl_classification_member_account");
            bool failed = false;
            bool boolean = true;
            object returnValue = null;
            DateTime utcNow = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            try
            {
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);
                // Runs before the cache is consulted, so even a cache hit depends on this lookup
                // succeeding.
                object storedReportingScheme = GetEolRestMainReportingSchemeCode(ownerStatic, executionOptionsStatic, divisionCode, reportingSchemeCode, executionHint);
                if (UdfUtilities.IsExcelError(storedReportingScheme))
                {
                    return UdfUtilities.UnwrapUS(storedReportingScheme);
                }
                reportingSchemeCode = (storedReportingScheme as string);
                if (string.IsNullOrEmpty(reportingSchemeCode))
                {
                    throw new DraritixSystemException(ownerStatic, executionOptionsStatic, "itgenude024", "Reporting scheme code for division '" + divisionCode + "' can not be determined.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
                }
                // Seven values are fingerprinted, including the resolved scheme code, so entries
                // are keyed by the scheme actually used.
                string fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlGLClassificationMemberAccountInformation", new object[]
				{
					fieldName,
					divisionCode,
					glAccountCode,
					reportingSchemeCode,
					executionHint,
					isNoValueNA,
					resultAggregationMethod
				});
                StorageEntry<UdfFunctionCacheEntryValue> storageEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;
                if (storageEntry != null)
                {
                    UdfFunctionCacheEntryValue value = storageEntry.Value;
                    if (value != null)
                    {
                        // Same cache-hit flags as in GetEolXmlBalanceLinePeriodInformation:
                        // boolean false, failed true, and returnValue left null for the report.
                        boolean = false;
                        failed = true;
                        return value.ReturnValue;
                    }
                }
                returnValue = UdfExactOnline.Current.GetEolXmlGLClassificationMemberAccountInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, glAccountCode, reportingSchemeCode, executionHint, isNoValueNA, resultAggregationMethod);
                boolean = UdfUtilities.IsExcelError(returnValue);
                if (!boolean)
                {
                    UdfFunctionCacheEntryValue value2 = new UdfFunctionCacheEntryValue(fingerprint, returnValue);
                    StorageEntry<UdfFunctionCacheEntryValue> storageEntry2 = new StorageEntry<UdfFunctionCacheEntryValue>(value2, null, value2.GetEstimatedSizeBytes());
                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry2);
                }
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                stopwatch.Stop();
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlGLClassificationMemberAccountInformation", null, fieldName, divisionCode, utcNow, failed, boolean, stopwatch.Elapsed, returnValue, executionHint, glAccountCode, reportingSchemeCode, null, null, null, null, null, null, null, null, false);
            }
        }

        /// <summary>
        /// Same flow as GetEolXmlGLClassificationMemberAccountInformation, with classification and
        /// depth arguments; it raises itgenude025 when the scheme cannot be resolved.
        /// </summary>
        public object GetEolXmlGLClassificationMemberClassificationInformation(string fieldName, string divisionCode, string reportingSchemeCode, string classificationCode, string childClassificationCode, int depth, int childDepth, int depthDistance, string executionHint, bool isNoValueNA, ResultAggregationMethod resultAggregationMethod)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_eol_gl_classification_member_classification");
            bool failed = false;
            bool boolean = true;
            object returnValue = null;
            DateTime utcNow = DateTime.UtcNow;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            try
            {
                divisionCode = UdfExactOnline.Current.GetActivePartition(ownerStatic, executionOptionsStatic, divisionCode);
                object storedReportingScheme = GetEolRestMainReportingSchemeCode(ownerStatic, executionOptionsStatic, divisionCode, reportingSchemeCode, executionHint);
                if (UdfUtilities.IsExcelError(storedReportingScheme))
                {
                    return UdfUtilities.UnwrapUS(storedReportingScheme);
                }
                reportingSchemeCode = (storedReportingScheme as string);
                if (string.IsNullOrEmpty(reportingSchemeCode))
                {
                    throw new DraritixSystemException(ownerStatic, executionOptionsStatic, "itgenude025", "Reporting scheme code for division '" + divisionCode + "' can not be determined.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
                }
                // All eleven values go into the fingerprint, including the three depth integers,
                // so each depth combination is cached separately.
                string fingerprint = UdfUtilities.GetFingerprint(ownerStatic, executionOptionsStatic, "GetEolXmlGLClassificationMemberClassificationInformation", new object[]
				{
					fieldName,
					divisionCode,
					reportingSchemeCode,
					classificationCode,
					childClassificationCode,
					depth,
					childDepth,
					depthDistance,
					executionHint,
					isNoValueNA,
					resultAggregationMethod
				});
                StorageEntry<UdfFunctionCacheEntryValue> storageEntry = IsCacheReadEnabled ? UdfFunctionCache.Current.LookupEntry(fingerprint) : null;
                if (storageEntry != null)
                {
                    UdfFunctionCacheEntryValue value = storageEntry.Value;
                    if (value != null)
                    {
                        boolean = false;
                        failed = true;
                        return value.ReturnValue;
                    }
                }
                returnValue = UdfExactOnline.Current.GetEolXmlGLClassificationMemberClassificationInformation(ownerStatic, executionOptionsStatic, fieldName, divisionCode, reportingSchemeCode, classificationCode, childClassificationCode, depth, childDepth, depthDistance, executionHint, isNoValueNA, resultAggregationMethod);
                boolean = UdfUtilities.IsExcelError(returnValue);
                if (!boolean)
                {
                    UdfFunctionCacheEntryValue value2 = new UdfFunctionCacheEntryValue(fingerprint, returnValue);
                    StorageEntry<UdfFunctionCacheEntryValue> storageEntry2 = new StorageEntry<UdfFunctionCacheEntryValue>(value2, null, value2.GetEstimatedSizeBytes());
                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, storageEntry2);
                }
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                stopwatch.Stop();
                // The reported arguments include the three classification-related codes but none
                // of the depth values.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetEolXmlGLClassificationMemberClassificationInformation", null, fieldName, divisionCode, utcNow, failed, boolean, stopwatch.Elapsed, returnValue, executionHint, reportingSchemeCode, classificationCode, childClassificationCode, null, null, null, null, null, null, null, false);
            }
        }
    }
}
