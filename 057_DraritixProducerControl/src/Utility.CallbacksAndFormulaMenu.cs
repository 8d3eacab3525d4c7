/*
 * Enriches exceptions with Excel, add-in and workbook diagnostics, finds visible sheet names and
 * block start cells, builds the formula menu tree, and registers the UDF hub with Excel's VBA
 * side. AddProductPropertiesToException reads each Excel property in its own try block, so a
 * failing COM read only loses that one entry, and it always ends by calling the base
 * implementation. The block overload of GetFactsStartPoint hands the block's border and position
 * values to the numeric overload. RegisterCallback wraps RegisterCallbackInternal, which guards
 * itself with a flag plus a lock and keeps try and success counters and timestamps across calls
 * for logging and exception data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;

using Draritix.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Basics;
using System.Text;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Draritix.Producer.Data;

using System.Runtime.InteropServices;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Reports functionality.
    /// 
    /// Silverlight and Excel VSTO routines may not use GlobalStateFactory.Current: the threads differ per info.
    /// For anything associated with the GUI and/or Excel the current global state must be used.
    /// </summary>
    public partial class Utility: UtilityBase
    {
        /// <summary>
        /// Only runs the Excel part when the add-in and its Application object exist; otherwise it
        /// goes straight to the base call. Each value is attached to ex.Data through
        /// AddOrKeepUntyped under a fixed "draritix-control-" key.
        /// </summary>
        public override void AddProductPropertiesToException(GlobalState owner, ExecutionOptions executionOptions, Exception ex)
        {
            // This outer try catches anything the inner blocks let escape. It records that failure
            // on the exception and still continues to the base call, so the original exception is
            // enriched but never replaced.
            try
            {
                // Callback in the current application instance (Add-In, Measurement, Query Tool), so no expensive calls.
                if (Globals.ThisAddIn != null && Globals.ThisAddIn.Application != null)
                {
                    // The context strings are gathered only when
                    // Error.IncludeExpensiveExceptionProperties allows it for this exception. The
                    // cheaper Application properties below are gathered either way.
                    if (Draritix.Data.Error.IncludeExpensiveExceptionProperties(ex))
                    {
                        try
                        {
                            // The context is computed twice, once with true and once with false.
                            // Only the second result becomes the exception's natural key through
                            // ValidationException.SetNaturalKey.
                            string excelContext = GetErrorExcelContext(owner, executionOptions, true);
                            string excelContextNaturalKey = GetErrorExcelContext(owner, executionOptions, false);

                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-context", excelContext, false);
                            ValidationException.SetNaturalKey(owner, executionOptions, ex, excelContextNaturalKey, true);
                        }
                        catch (Exception eee)
                        {
                            // A failure while building the context is only traced. The property
                            // reads that follow still run.
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Could not determine error context for inclusion in exception: {eee}",
                                "itgenuct292",
                                loggingLevel: LoggingLevel.Error
                            );
                        }
                    }

                    // Every Application property read below sits in its own try block. A COM call
                    // that throws therefore loses only its own key, and the distinct trace code
                    // (itgenuct293 to itgenuct298) shows which read failed.
                    try
                    {
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-excel-build", Globals.ThisAddIn.Application.Build, false);
                    }
                    catch (Exception eee)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Could not determine build for inclusion in exception: {eee}",
                            "itgenuct293",
                            loggingLevel: LoggingLevel.Error
                        );
                    }

                    try
                    {
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-excel-caption", Globals.ThisAddIn.Application.Caption, false);
                    }
                    catch (Exception eee)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Could not determine build for inclusion in exception: {eee}",
                            "itgenuct294",
                            loggingLevel: LoggingLevel.Error
                        );
                    }

                    try
                    {
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-excel-creator", Globals.ThisAddIn.Application.Creator, false);
                    }
                    catch (Exception eee)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Could not determine build for inclusion in exception: {eee}",
                            "itgenuct295",
                            loggingLevel: LoggingLevel.Error
                        );
                    }

                    try
                    {
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-excel-org", Globals.ThisAddIn.Application.OrganizationName, false);
                    }
                    catch (Exception eee)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Could not determine build for inclusion in exception: {eee}",
                            "itgenuct296",
                            loggingLevel: LoggingLevel.Error
                        );
                    }

                    try
                    {
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-excel-version", Globals.ThisAddIn.Application.Version, false);
                    }
                    catch (Exception eee)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Could not determine build for inclusion in exception: {eee}",
                            "itgenuct297",
                            loggingLevel: LoggingLevel.Error
                        );
                    }

                    try
                    {
                        // ActiveProtectedViewWindow is null when no Protected View window is
                        // active. The null-conditional then stores null instead of throwing.
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-excel-protected-view", Globals.ThisAddIn.Application.ActiveProtectedViewWindow?.Visible, false);
                    }
                    catch (Exception eee)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Could not determine build for inclusion in exception: {eee}",
                            "itgenuct298",
                            loggingLevel: LoggingLevel.Error
                        );
                    }

                    try
                    {
                        // Builds one string for the add-ins. Each entry is the add-in's FullName,
                        // placed by AppendSeparated with a ", " separator, followed by a state tag
                        // in parentheses.
                        StringBuilder sbAddIns = new StringBuilder(128);

                        // AddIns2 is enumerated through COM. An exception partway through abandons
                        // the whole list: the partial text is never stored, because the store on
                        // the last line of the try is not reached.
                        foreach (AddIn addIn in Globals.ThisAddIn.Application.AddIns2)
                        {
                            sbAddIns.AppendSeparated(addIn.FullName, ", ");

                            bool open = addIn.IsOpen;
                            bool installed = addIn.Installed;
        
                            // The four combinations of Installed and IsOpen map to four tags. For
                            // example, an add-in that is installed but not open gets " (installed,
                            // not open, check certificate)".
                            if (installed && open)
                                sbAddIns.Append(" (installed AND open)");
                            else if (!installed && open)
                                sbAddIns.Append(" (open)");
                            else if (installed && !open)
                                // Protected View 
                                sbAddIns.Append(" (installed, not open, check certificate)");
                            else
                                sbAddIns.Append(" (inactive)");
                        }

                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-excel-add-ins", sbAddIns.ToString(), false);
                    }
                    catch (Exception exEnum)
                    {
                        // When enumeration fails, only the failure message is kept, under a
                        // separate "-add-ins-error" key. The normal "-add-ins" key is left unset.
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-excel-add-ins-error", exEnum.Message, false);

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Could not determine build for inclusion in exception: {exEnum}",
                            "itgenuct299",
                            loggingLevel: LoggingLevel.Error
                        );
                    }

                    try
                    {
                        // ActiveWorkbook is null when no workbook is active. In that case no model
                        // or workbook keys are added at all.
                        var workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                        if (workbook != null)
                        {
                            // The null-conditional on Settings makes a missing model cache skip
                            // the counts. The workbook properties are still read afterwards.
                            var settings = GetModelCache(owner, executionOptions, workbook, null, false, true)?.Settings;

                            if (settings != null)
                            {
                                // Each count is stored only when it is above zero, so empty
                                // collections leave no key behind rather than storing 0.
                                if (settings.blocks.Count > 0)
                                {
                                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-model-blocks", settings.blocks.Count, false);
                                }

                                if (settings.fields.Count > 0)
                                {
                                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-model-fields", settings.fields.Count, false);
                                }

                                if (settings.hooks.Count > 0)
                                {
                                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-model-hooks", settings.hooks.Count, false);
                                }

                                if (settings.parameters.Count > 0)
                                {
                                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-model-parameters", settings.parameters.Count, false);
                                }

                                if (settings.changed_fields.Count > 0)
                                {
                                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-model-changes-fields", settings.changed_fields.Count, false);
                                }

                                if (settings.pending_changes.Count > 0)
                                {
                                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-model-changes-pending", settings.pending_changes.Count, false);
                                }
                            }

                            // https://docs.microsoft.com/en-us/dotnet/api/microsoft.office.interop.excel.workbook.author?view=excel-pia

                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-workbook-author", workbook.Author, false);
                            // These workbook reads share one try block with the model counts. The
                            // first property that throws skips every property after it, while keys
                            // already added stay on the exception.
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-workbook-has-password", workbook.HasPassword, false);
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-workbook-password-encryption-algorithm", workbook.PasswordEncryptionAlgorithm, false);
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-workbook-password-encryption-provider", workbook.PasswordEncryptionProvider, false);
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-workbook-update-frequence", workbook.AutoUpdateFrequency, false);
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-workbook-creator", workbook.Creator, false);

                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-workbook-full-name", workbook.FullName, false);
                        }
                    }
                    catch (Exception exEnum)
                    {
                        // Any failure in the model or workbook block is stored as its message
                        // under "draritix-control-workbook-error" and traced with code
                        // itgenuct326.
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-workbook-error", exEnum.Message, false);

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Could not determine model and workbook information for inclusion in exception: {exEnum}",
                            "itgenuct326",
                            loggingLevel: LoggingLevel.Error
                        );
                    }
                }
            }
            catch (Exception exAdditional)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    StringifyFormat.FormatSafe("Silently ignored exception during determination of additional exception information: {0}", exAdditional),
                    "itgenuct300",
                    loggingLevel: LoggingLevel.Error
                    );

                // Stores the full text of the secondary failure, including its stack trace, so it
                // travels with the original exception.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-errors", exAdditional.ToString(), false);

                // Proceed with routines below.
                // DO NOT swallo the original exception as the additional info is to be considered secondary.
            }

            // Runs on every path, including when Excel is unavailable or the enrichment above
            // failed.
            base.AddProductPropertiesToException(owner, executionOptions, ex);
        }

        /// <summary>
        /// Retrieves the name of the indicated sheet.
        /// </summary>
        /// <param name="sheetNumber">0 for the first visible Worksheet.</param>
        /// <returns>Name of the worksheet.</returns>
        public string GetWorksheetName(Workbook workbook, int sheetNumber)
        {
            // A null workbook yields null rather than an exception.
            if (workbook == null)
            {
                return null;
            }

            // iter counts visible sheets only; hidden and very-hidden worksheets are skipped. For
            // example, with sheets [hidden, A, B] and sheetNumber 1, A is visible at iter 0 and
            // raises iter to 1, then B matches, so "B" is returned.
            int iter = 0;
            foreach (Worksheet worksheet in workbook.Worksheets)
            {
                if (worksheet.Visible == XlSheetVisibility.xlSheetVisible)
                {
                    if (iter == sheetNumber)
                    {
                        return worksheet.Name;
                    }
                    else
                    {
                        ++iter;
                    }
                }
            }

            // Reached when sheetNumber is negative or not below the number of visible worksheets.
            return null;
        }

        /// <summary>
        /// Returns the start point assuming the given measures.
        /// </summary>
        /// <param name="borderLeft">Count of fields to the left of the first measure.</param>
        /// <param name="borderTop">Count of fields above of the first measure.</param>
        /// <returns>Excel compatible, one-based cell name or null if could not be determined.</returns>
        public string GetFactsStartPoint(GlobalState owner, ExecutionOptions executionOptions, decimal? borderLeft, decimal? borderTop, long? startRow, long? startColumn, long offsetRows = 0, long offsetColumns = 0)
        {
            // Both start coordinates are required. If either is missing, the result is null
            // whatever the borders and offsets are.
            if (startColumn.HasValue && startRow.HasValue)
            {
                // A border for which ConvertToLong gives null counts as 0. columnNumber includes
                // neither offsetColumns nor the minus one applied on the next line.
                long columnNumber = startColumn.Value + (DataUtility.ConvertToLong(owner, executionOptions, borderLeft) ?? 0);
                // No measures left or up, 0-based, so 1-3=2 (CD) means still past Microsoft's 2 (B) = 1 (B). Thus minus 1.
                long gridColumnNumber = columnNumber - 1 + offsetColumns;
                // Row trace: startRow 5, borderTop 2 and offsetRows 1 give row 8. Unlike the
                // column, the row gets no minus one.
                long rowNumber = startRow.Value + (DataUtility.ConvertToLong(owner, executionOptions, borderTop) ?? 0) + offsetRows;

                // The limit check uses columnNumber, not gridColumnNumber. Exceeding either
                // maximum returns the translated fenladex_error text, which is non-null but is not
                // a cell address.
                if (columnNumber > Utility.Current.MaxColumnNumber || rowNumber > Utility.Current.MaxRowNumber)
                {
                    return Producer.Data.DataContext.Current.Translations.fenladex_error;
                }

                // Column trace: startColumn 2, borderLeft 1 and offsetColumns 0 give columnNumber
                // 3 and gridColumnNumber 2. The value 2 goes to GetColumnName, and the row number
                // is appended directly after the column name.
                return $"{Utility.Current.GetColumnName(owner, executionOptions, gridColumnNumber)}{rowNumber}";
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the start point, courtesy of the visualisation definition.
        /// </summary>
        /// <param name="block">The block to get the start point for.</param>
        /// <returns>Excel compatible, one-based cell name or null if could not be determined.</returns>
        public string GetFactsStartPoint(GlobalState owner, ExecutionOptions executionOptions, iea_blocks_v block, long offsetRows = 0, long offsetColumns = 0)
        {
            // A null block yields null, the same as the numeric overload does for missing
            // coordinates.
            if (block == null)
            {
                return null;
            }

            // blk_start_position_y is passed as the start row and blk_start_position_x as the
            // start column. The argument order is row first, then column.
            return GetFactsStartPoint(owner, executionOptions, block.blk_border_width_left, block.blk_border_width_top, block.blk_start_position_y, block.blk_start_position_x, offsetRows, offsetColumns);
        }

        /// <summary>
        /// The returned delegate captures owner and executionOptions. It evaluates each name
        /// through EvaluateExcelFormula only when it is invoked, not when it is created.
        /// </summary>
        protected Func<string, Object> GetQueryToolExcelNameResolverFunc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new Func<string, Object>(
                item => Utility.Current.EvaluateExcelFormula(owner, executionOptions, item)
            );
        }

        public List<FormulaMenuItem> GetFormulaMenuItems(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The menu is deserialized from the embedded BuildingBlocks resource XML on every
            // call, so each caller gets freshly built items. FormulaMenuItems may be null, and
            // then null is returned unchanged.
            List<FormulaMenuItem> result =
                Producer.Control.Properties.Resources.BuildingBlocks.FromXml<BuildingBlocks>(owner, executionOptions, true).FormulaMenuItems;

            if (result != null)
            {
                // Only the top-level items are walked here. Their own Parent is not set; only
                // their descendants receive parent links.
                foreach (FormulaMenuItem fmi in result)
                {
                    TransformFormulaMenuItem(owner, executionOptions, fmi);
                }
            }

            return result;
        }

        /// <summary>
        /// Depth-first walk: each child gets its Parent link before its own children are processed,
        /// so every nested item points back to its container. An item whose Items is null ends the
        /// recursion.
        /// </summary>
        void TransformFormulaMenuItem(GlobalState owner, ExecutionOptions executionOptions, FormulaMenuItem formulaMenuItem)
        {
            if (formulaMenuItem.Items != null)
            {
                foreach (var fmi2 in formulaMenuItem.Items)
                {
                    fmi2.Parent = formulaMenuItem;
                    this.TransformFormulaMenuItem(owner, executionOptions, fmi2);
                }
            }
        }

        /// <summary>
        /// Register the callback methods in Excel. This is needed for the VBA Wrappers to work.
        /// </summary>
        /// <remarks>
        /// Warning: do NOT place this in the constructor of <c>UDFHub</c>, as this leads to recursive construction problems!
        /// </remarks>

        private void RegisterCallbackInternal(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Fast lock. No need to try when there are three tries waiting.
            if (!isRegisteringCallback)
            {
                // Slow lock as the race condition may lead to more than one thread executing the GUI buildup at the same time.
                lock (registerCallbackLock)
                {
                    // The flag is checked again after the lock is taken. The flag is set and
                    // cleared only while the lock is held, so a thread that waited on the lock
                    // finds it cleared and registers again. The flag can only still be true here
                    // when the thread holding the lock re-enters.
                    if (!isRegisteringCallback)
                    {
                        try
                        {
                            isRegisteringCallback = true;

                            // The log message is chosen from the history: nothing tried yet, tried
                            // but never succeeded (logged as a warning with the counts), or
                            // succeeded at least once (a re-register message).
                            if (registerCallbackLastSuccess == null && registerCallbackLastTry == null)
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    "First try to register the Microsoft .NET management object with Microsoft Excel for use within VBA.",
                                    "itgenuct302");
                            }
                            else if (registerCallbackLastSuccess == null && registerCallbackLastTry != null)
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Try #{registerCallbackTryCount:N0} to register the Microsoft .NET management object with Microsoft Excel for use within VBA. Never succeeded, first try {registerCallbackFirstTry} (UTC), last try {registerCallbackLastTry} (UTC).",
                                    "itgenuct303",
                                    loggingLevel: LoggingLevel.Warning,
                                    quantity: registerCallbackTryCount
                                );
                            }
                            else
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Re-register the Microsoft .NET management object with Microsoft Excel for use within VBA. Last successful registration was at {registerCallbackLastSuccess} (UTC), last try at {registerCallbackLastTry} (UTC). { registerCallbackTryCount:N0} tries of which { registerCallbackSuccessCount:N0} successful.",
                                    "itgenuct304",
                                    quantity: registerCallbackTryCount);
                            }

                            var workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                            try
                            {
                                // Application.Run takes a macro name plus thirty optional
                                // arguments. I_RegisterCallback receives UdfHub.Current as its
                                // only real argument, and the remaining twenty-nine are passed as
                                // Type.Missing.
                                try
                                {
                                    ((_Application)Globals.ThisAddIn.Application).Run
                                    (
                                        "I_RegisterCallback",
                                        UdfHub.Current,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing,
                                        Type.Missing
                                    );

                                    // The success timestamp and counter change only after Run
                                    // returns without throwing. The first-success time is set once
                                    // and kept from then on.
                                    registerCallbackLastSuccess = DateTime.UtcNow;

                                    if (registerCallbackFirstSuccess == null)
                                    {
                                        registerCallbackFirstSuccess = registerCallbackLastSuccess;
                                    }

                                    ++registerCallbackSuccessCount;
                                }
                                catch (System.Runtime.InteropServices.COMException comEx)
                                {
                                    // Add instructions to the ValidationException to retry manually.
                                    throw new ValidationException(
                                        owner,
                                        executionOptions,
                                        "itgentan002",
                                        Draritix.Producer.Data.DataContext.Current.Translations.fenladex_could_not_register_draritix_functions_excel,
                                        StringifyFormat.FormatSafe(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_enable_xlam_hint, Producer.Control.Utility.DRARITIX_CONTROL_XLAM_NAME_WITH_EXTENSION),
                                        null,
                                        null,
                                        comEx
                                    );
                                }

                                // A successful attempt returns here, which skips the trace
                                // reserved for re-entry.
                                return;
                            }
                            catch (Exception ex)
                            {
                                // Every exception, including the ValidationException built from a
                                // COMException, gets the registration history before it is
                                // rethrown. The finally block has not run yet, so the try count
                                // and last-try time still describe the attempts before this one.
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-addin-register-callback-last-try", registerCallbackLastTry, false);
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-addin-register-callback-first-try", registerCallbackFirstTry, false);
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-addin-register-callback-try-count", registerCallbackTryCount, false);
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-addin-register-callback-success-count", registerCallbackSuccessCount, false);
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-addin-register-callback-last-success", registerCallbackLastSuccess, false);
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-addin-register-callback-first-success", registerCallbackFirstSuccess, false);

                                // Rethrowing keeps the original exception object. RegisterCallback
                                // relies on this when it checks the message code.
                                throw;
                            }
                            finally
                            {
                                // Every attempt is counted here, whether it succeeded or failed,
                                // and the first-try time is set only once.
                                registerCallbackTryCount++;
                                registerCallbackLastTry = DateTime.UtcNow;

                                if (registerCallbackFirstTry == null)
                                {
                                    registerCallbackFirstTry = registerCallbackLastTry;
                                }
                            }
                        }
                        finally
                        {
                            // The flag is cleared even when an exception escapes, so a later call
                            // can try again.
                            isRegisteringCallback = false;
                        }
                    }

                    // Only reached through re-entry on the thread that holds the lock. The method
                    // then returns without registering and without an error.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "Another thread started (re)registering the management object already.",
                        "itgenuct305");
                }
            }
            else
            {
                // Another registration is in progress, so this call returns without registering
                // and without an error. RegisterCallback then reports true.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Already (re)registering the management object.",
                    "itgenuct306");
            }
        }

        /// <summary>
        /// Attempts to register unless, in an Excel context, the Add-In is not ready yet.
        /// </summary>
        /// <returns>Success.</returns>
        public bool RegisterCallback(GlobalState owner, ExecutionOptions executionOptions, bool throwOnNonComException, bool throwOnComException)
        {
            try
            {
                // While IsSystemCurrentlyWorking is set, registration is skipped but the method
                // still returns true. The call goes through Utility.Current rather than this
                // instance.
                if (!IsSystemCurrentlyWorking)
                {
                    Producer.Control.Utility.Current.RegisterCallbackInternal(owner, executionOptions);
                }

                return true;
            }
            catch (Exception exInner)
            {
                var exValida = exInner as ValidationException;

                // COM failures are recognised by the ValidationException code itgentan002 and
                // governed by throwOnComException. Every other failure falls to
                // throwOnNonComException. For example, with false and true, a COM failure is
                // rethrown and any other failure returns false.
                if (exValida != null && (exValida.MessageCode == "itgentan002"))
                {
                    if (throwOnComException)
                    {
                        throw;
                    }
                    else
                    {
                        return false;
                    }
                }

                if (throwOnNonComException)
                {
                    throw;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Magically retrieves the sheet name for sheets, charts etc.
        /// </summary>
        /// <returns>(non-)null string</returns>
        public string GetSheetName(object sheet)
        {
            // Tries Worksheet, then Chart, then DialogSheet. null or any other object type yields
            // null.
            var worksheet = sheet as Worksheet;
            if (worksheet != null)
            {
                return worksheet.Name;
            }

            var chart = sheet as Microsoft.Office.Interop.Excel.Chart;
            if (chart != null)
            {
                return chart.Name;
            }

            var dialogSheet = sheet as DialogSheet;
            if (dialogSheet != null)
            {
                return dialogSheet.Name;
            }

            return null;
        }

        /// <summary>
        /// Magically retrieves the sheet index for sheets, charts etc.
        /// </summary>
        /// <returns>(non-)null int</returns>
        public int? GetSheetIndex(object sheet)
        {
            // Uses the same order of type checks as GetSheetName and returns the matched object's
            // Index property. An unrecognised or null sheet gives null.
            var worksheet = sheet as Worksheet;
            if (worksheet != null)
            {
                return worksheet.Index;
            }

            var chart = sheet as Microsoft.Office.Interop.Excel.Chart;
            if (chart != null)
            {
                return chart.Index;
            }

            var dialogSheet = sheet as DialogSheet;
            if (dialogSheet != null)
            {
                return dialogSheet.Index;
            }

            return null;
        }
    }
}
