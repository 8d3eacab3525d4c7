/*
 * Wraps Excel interop work for the add-in: setting the Locked flag on ranges, repointing workbook
 * links to the installed add-in file, merging cell styles from a template held as bytes, and
 * exporting the text of a workbook's cells into a hint file for translation. The cube-coordinate
 * EnsureRangeUnlocked turns its two points into an Excel range label, resolves the range and
 * delegates to the range overload, which does the actual Locked write. Link relocation and style
 * merging temporarily switch off Excel settings (link-update prompts, alerts, UDF cache storing)
 * and restore them in finally blocks. The relocate, style and translate operations route
 * unexpected errors to ApplicationErrorHelper instead of rethrowing, while the locking helpers
 * throw to their caller.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Workbook = Microsoft.Office.Interop.Excel.Workbook;
using Worksheet = Microsoft.Office.Interop.Excel.Worksheet;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Defines several utility functions and aliases a few functions of the core.
    /// </summary>
    public partial class Utility : UtilityBase
    {
        #region Public

        /// <summary>
        /// Ensures the range to be unlocked for modifications of the formulas. Additional protection prevents clearing of the range without this unlock step.
        /// </summary>
        /// <param name="owner">The owner how started the call.</param>
        /// <param name="executionOptions">The options for execution.</param>
        /// <param name="modelCache">The cache for Control content.</param>
        /// <param name="workbook">The workbook in which the range resides.</param>
        /// <param name="columnStartPoint">The start point in cube coordinates.</param>
        /// <param name="columnEndPoint">The end point in cube coordinates.</param>
        public void EnsureRangeUnlocked(
            GlobalState owner, ExecutionOptions executionOptions,
            ModelCache modelCache, Workbook workbook, Point3d columnStartPoint, Point3d columnEndPoint)
        {
            // The try covers conversion, lookup and unlocking, so a failure in any of the three
            // steps gets the start and end points attached.
            try
            {
                // The two points are combined into a Cube, and the helper turns it into an Excel
                // address label in the given workbook; that label is then used both for tracing
                // and for the range lookup.
                string excelRangeLabel = Current.ConvertCubeToExcelRangeLabel(
                    owner, executionOptions,
                    modelCache, workbook,
                    new Cube(columnStartPoint, columnEndPoint));

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Unlocking the range '{excelRangeLabel}'.");

                // The range is looked up by its label alone through Current, without passing the
                // workbook parameter again.
                Range range = Current.GetExcelRange(
                    owner, executionOptions,
                    excelRangeLabel
                );

                // Delegates to the range overload, which reads the current Locked value, writes it
                // only when needed and wraps its own failures into a ValidationException.
                EnsureRangeUnlocked(
                    owner, executionOptions,
                    range);
            }
            catch (Exception e)
            {
                // The points are added to the exception's Data under fixed keys so the caller's
                // error report shows which cube region failed; the null-conditional calls mean a
                // null point is stored as null instead of raising a new exception inside the
                // catch.
                e.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-control-sync-unlock-range-point-start", columnStartPoint?.ToString());

                e.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-control-sync-unlock-range-point-end", columnEndPoint?.ToString());

                // The bare throw keeps the original exception type and stack trace, for example
                // the ValidationException coming from the range overload.
                throw;
            }
        }

        /// <summary>
        /// Ensures the Excel range is unlocked for selection changes. Protection settings are not touched.
        /// </summary>
        public void EnsureRangeUnlocked(GlobalState owner, ExecutionOptions executionOptions, Microsoft.Office.Interop.Excel.Range range)
        {
            // A null range is reported as a DraritixSystemException, and it is raised before the
            // try, so it reaches the caller unwrapped rather than as a validation error.
            if (range == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty528", $@"Range is not specified.");
            }

            try
            {
                // Locked is read as an object and converted to a nullable bool, so a range whose
                // cells differ can come back as null; reading first avoids a write when the range
                // is already unlocked.
                bool? isLocked = DataUtility.ConvertToBoolean(owner, executionOptions, range.Locked);

                // Any value other than false is written as unlocked, so a range with mixed
                // locking ends up fully unlocked.
                if (isLocked != false)
                {
                    range.Locked = false;
                }
            }
            catch (Exception e)
            {
                // On failure the range is rendered as a label, with the flag argument set to true,
                // and that label feeds both the translated message and the exception's natural
                // key.
                string rangeLabel = ConvertExcelRangeToLabel(owner, executionOptions, range, true);

                // The message text comes from the translation table with the range label as its
                // single parameter, and the original exception is kept as the inner exception.
                ValidationException result =
                    new ValidationException(owner, executionOptions, "itgenuty579",
                        StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_uty579_msg_par1,
                            rangeLabel),
                        innerException: e);

                result.SetNaturalKey(owner, executionOptions, rangeLabel);

                throw result;
            }
        }

        /// <summary>
        /// Ensures the Excel range is locked for modifications. Protection settings are not touched.
        /// </summary>
        public void EnsureRangeLocked(GlobalState owner, ExecutionOptions executionOptions, Microsoft.Office.Interop.Excel.Range range)
        {
            // Same guard as in EnsureRangeUnlocked, but with its own error code so the two cases
            // can be told apart in reports.
            if (range == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty529", $@"Range is not specified.");
            }

            try
            {
                bool? isLocked = DataUtility.ConvertToBoolean(owner, executionOptions, range.Locked);

                // Mirrors the unlock logic: both false and null trigger the write, so a range with
                // mixed locking ends up fully locked.
                if (isLocked != true)
                {
                    range.Locked = true;
                }
            }
            catch (Exception e)
            {
                // Failure handling matches EnsureRangeUnlocked, with its own code and translated
                // message.
                string rangeLabel = ConvertExcelRangeToLabel(owner, executionOptions, range, true);

                ValidationException result =
                    new ValidationException(owner, executionOptions, "itgenuty580",
                        StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_uty580_msg_par1,
                            rangeLabel),
                        innerException: e);

                result.SetNaturalKey(owner, executionOptions, rangeLabel);

                throw result;
            }
        }

        /// <summary>
        /// Relocates references in the current workbook pointed to the Draritix Control functions to the current directory of the application.
        /// </summary>
        /// <param name="owner">The owner how started the call.</param>
        /// <param name="executionOptions">The options for execution.</param>
        /// <param name="context">The working context for the action.</param>
        /// <param name="workbook">The Excel workbook.</param>
        public void RelocateOurXlamReferences(
            GlobalState owner, ExecutionOptions executionOptions,
            SystemWorkingContext context, Workbook workbook)
        {
            // A null workbook is not an error here; the else branch only shows an informational
            // message asking the user to open a worksheet first.
            if (workbook != null)
            {
                // The context is only checked when there is a workbook to work on.
                if (context == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenuty509", $@"Context cannot be null.");
                }

                // The flag is raised before ChangeLink is called, so even when ChangeLink throws
                // and the outer catch handles it, the recalculation after the try still runs.
                bool hasModifiedLink = false;

                try
                {
                    // Existence is checked once up front; when the file is missing, links that
                    // already point at the desired path are still passed to ChangeLink, because
                    // skipping requires both an equal path and an existing file.
                    bool xlamFileExists =
                        FileBasicUtility.CheckFileExists(owner, executionOptions, GetDesiredActiveXlamFilePath(owner, executionOptions));

                    string desiredXlamName = GetDesiredActiveXlamName(owner, executionOptions);

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "Relocate references to xlam file path '" + GetDesiredActiveXlamFilePath(owner, executionOptions) + "'.");

                    int counter = 0;

                    // LinkSources returns the paths of linked Excel workbooks; the result is
                    // checked for null before looping.
                    Array allLinkSources = workbook.LinkSources(XlLink.xlExcelLinks);

                    // The caller's context is passed in as the basis for a new working context for
                    // this workbook; the variable is reassigned to it, and the using block
                    // disposes it after the loop, before the summary message is shown.
                    using (SystemWorkingContext context2and3 = context = Current.CreateSystemWorkingContext(owner, executionOptions, workbook, context))
                    {
                        if (allLinkSources != null)
                        {
                            // Entries that are not strings, or are empty strings, are skipped
                            // without a trace line.
                            foreach (object linkPlaceHolder in allLinkSources)
                            {
                                string oldLink = linkPlaceHolder as string;

                                if (!string.IsNullOrEmpty(oldLink))
                                {
                                    // Only the bare file name is compared, so a link such as
                                    // C:\old\X.xlam yields X.
                                    string oldLinkWithoutPathOrExtension =
                                        Path.GetFileNameWithoutExtension(oldLink);

                                    string newLink =
                                        GetDesiredActiveXlamFilePath(owner, executionOptions);

                                    // A link qualifies when its bare name starts with the control
                                    // add-in name, ignoring case, or when the full path contains
                                    // XlamSourceFileName anywhere; every other link is only traced
                                    // and left untouched.
                                    if (oldLinkWithoutPathOrExtension.StartsWith(DRARITIX_CONTROL_XLAM_NAME_WITHOUT_EXTENSION, StringComparison.InvariantCultureIgnoreCase) ||
                                        oldLink.IndexOf(XlamSourceFileName, StringComparison.InvariantCultureIgnoreCase) != -1
                                    )
                                    {
                                        // This is an exact, case-sensitive string comparison, so a
                                        // link that differs from the desired path only in letter
                                        // case is still relocated.
                                        if (oldLink == newLink &&
                                            xlamFileExists)
                                        {
                                            DraritixTrace.WriteLine(
                                                owner,
                                                executionOptions,
                                                StringifyFormat.FormatSafe(
                                                    "Excel link '{0}' is not relocated. It points to the current installation location.",
                                                    oldLink));
                                        }
                                        else
                                        {
                                            DraritixTrace.WriteLine(
                                                owner,
                                                executionOptions,
                                                "Relocate Excel link '" + oldLink + "' to '" + newLink + "'.");

                                            // The current StoreEnabled values are saved so the
                                            // finally block restores them as they were, rather
                                            // than forcing them to true.
                                            bool oldUdfFunctionCacheStoreEnabled = UdfFunctionCache.Current.StoreEnabled;
                                            bool oldUdfFunctionRowsStoreEnabled = UdfFunctionRowsCache.Current.StoreEnabled;

                                            try
                                            {
                                                // Both caches stop storing and isRelocatingXlam is
                                                // raised only around this single ChangeLink call;
                                                // the finally block resets all three even when the
                                                // change throws.
                                                isRelocatingXlam = true;

                                                UdfFunctionCache.Current.StoreEnabled = false;

                                                UdfFunctionRowsCache.Current.StoreEnabled = false;

                                                // The workbook is unlocked through the working
                                                // context before its links are changed.
                                                context2and3.EnsureWorkbookUnlocked(owner, executionOptions);

                                                // Link-update prompts are switched off for the
                                                // change; the outer finally sets them back to true
                                                // regardless of the value they had before.
                                                Globals.ThisAddIn.Application.AskToUpdateLinks = false;

                                                hasModifiedLink = true;

                                                workbook.ChangeLink(oldLink, newLink, XlLinkType.xlLinkTypeExcelLinks);

                                                // The counter is incremented after ChangeLink, so it
                                                // counts only link changes that returned without an
                                                // exception.
                                                counter++;
                                            }
                                            finally
                                            {
                                                UdfFunctionCache.Current.StoreEnabled = oldUdfFunctionCacheStoreEnabled;

                                                UdfFunctionRowsCache.Current.StoreEnabled = oldUdfFunctionRowsStoreEnabled;

                                                isRelocatingXlam = false;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        DraritixTrace.WriteLine(
                                            owner,
                                            executionOptions,
                                            StringifyFormat.FormatSafe(
                                                "Excel link '{0}' ignored.",
                                                oldLink));
                                    }
                                }
                            }
                        }
                    }

                    // The summary appears only when at least one link changed; for example, a
                    // counter of 2 is formatted into the translated text together with the
                    // application name.
                    if (counter != 0)
                    {
                        GenericUIHelper.ReportMessage(
                            owner, executionOptions,
                            null,
                            StringifyFormat.FormatSafe(
                                DataContext.Current.Translations.fenladex_no_corrections_excel_link_for_functions, counter,
                                ApplicationHelper.GetApplicationName(owner, executionOptions)
                            ),
                            messageType: MessageType.Information);
                    }
                }
                catch (Exception e)
                {
                    // Errors are reported through the handler and not rethrown, so the method
                    // returns normally to its caller.
                    ApplicationErrorHelper.HandleUnexpectedException(
                        owner, executionOptions,
                        null,
                        e);
                }
                finally
                {
                    // This runs on every path, including when no link was changed, and always
                    // leaves the setting at true.
                    Globals.ThisAddIn.Application.AskToUpdateLinks = true;
                }

                // After any link change the workbook is recalculated, even while Excel itself is
                // calculating; errors here are handled on their own so they do not mask the result
                // of the relocation.
                if (hasModifiedLink)
                {
                    try
                    {
                        RecalculateAllFormulas(owner, executionOptions, workbook, evenWhenExcelCalculates: true);
                    }
                    catch (Exception e)
                    {
                        ApplicationErrorHelper.HandleUnexpectedException(
                            owner, executionOptions,
                            null,
                            e);
                    }
                }
            }
            else
            {
                // Reached only when no workbook was passed.
                GenericUIHelper.ReportMessage(
                    owner, executionOptions,
                    null,
                    DataContext.Current.Translations.fenladex_first_open_worksheet_relocate_references,
                    messageType: MessageType.Information);
            }
        }

        /// <summary>
        /// In order to control formatting, e.g. for the quarter aggregation for which we use integers, we
        /// need to be able to apply styles.
        /// </summary>
        public void ApplyStyleDefinition(GlobalState owner, ExecutionOptions executionOptions, string styleName, byte[] templateStyleDefinition)
        {
            // Both variables are declared outside the try so the finally block can close the
            // template and delete the temporary file even after a failure partway through.
            Workbook controlWorkbook = null;
            string temporaryFilePathName = null;

            try
            {
                // Because this check sits inside the try, a missing definition goes to the error
                // handler below instead of being thrown to the caller.
                if (templateStyleDefinition is null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenuty520", $@"The style definition is missing.");
                }

                // The style is applied to the currently active workbook, not to a workbook passed
                // by the caller.
                Workbook excelWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                // The style name is stored as the custom document property draritix-style before
                // the merge, so it stays written even when a later step fails.
                SetDocumentProperty(owner, executionOptions, excelWorkbook,
                    "draritix-style", MsoDocProperties.msoPropertyTypeString,
                    styleName);

                // Workbooks.Open needs a file path, so the template bytes are first written to a
                // temporary file with the xltx extension.
                temporaryFilePathName = FileLocations.CreateTempFileName(owner, executionOptions, "xltx", "temporary-style");

                FileBasicUtility.WriteAllBytesToFile(
                    owner,
                    executionOptions,
                    temporaryFilePathName,
                    templateStyleDefinition);

                // The opened template workbook becomes the source for Styles.Merge.
                controlWorkbook =
                    Globals.ThisAddIn.Application.Workbooks.Open(
                        temporaryFilePathName
                    );

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Apply style to template.");

                using (SystemWorkingContext context = Current.CreateSystemWorkingContext(owner, executionOptions, excelWorkbook))
                {
                    Styles targetStyles = excelWorkbook.Styles;

                    // Alerts are turned off only for the merge so Excel does not ask for
                    // confirmation, and the inner finally restores the previous setting.
                    bool oldDisplayAlerts = excelWorkbook.Application.DisplayAlerts;

                    excelWorkbook.Application.DisplayAlerts = false;

                    try
                    {
                        excelWorkbook.Styles.Merge(controlWorkbook);
                    }
                    finally
                    {
                        excelWorkbook.Application.DisplayAlerts = oldDisplayAlerts;
                    }
                }
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner, executionOptions,
                    null,
                    e);
            }
            finally
            {
                // The template is closed without saving.
                if (controlWorkbook != null)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "Closing temporary style template workbook.");

                    controlWorkbook.Close(false);
                }

                if (!string.IsNullOrEmpty(temporaryFilePathName))
                {
                    // The temporary file is deleted only after the template workbook has been
                    // closed, since the open workbook holds the file.
                    FileBasicUtility.EnsureFileDeleted(owner, executionOptions, temporaryFilePathName, true, 3, 250, 100, "temporary style template workbook", true);
                }
            }
        }

        /// <summary>
        /// Collects all strings in the workbook and provides it for translation.
        /// </summary>
        public void Translate(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook)
        {
            // A null workbook only produces an informational message, shown in the else branch.
            if (workbook != null)
            {
                try
                {
                    // The translated name serves as the default file name; the dialog suggests it
                    // with .txt appended and normalized.
                    string fileName = DataContext.Current.Translations.fenladex_translations;

                    using (SaveFileDialog saveFileDialog = UtilityBase.Current.GetSaveFileDialog("control-translate"))
                    {
                        saveFileDialog.Title = DataContext.Current.Translations.fenladex_provide_file_prefix_for_specification_files;

                        saveFileDialog.FileName =
                            FileBasicUtility.GetNormalizedFileName(owner, executionOptions, $"{fileName}.txt");

                        // Cancelling returns before anything is collected or written; the using
                        // block disposes the dialog on both paths.
                        if (saveFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            fileName = saveFileDialog.FileName;
                        }
                        else
                        {
                            return;
                        }
                    }

                    using (SystemWorkingContext workingContext = Current.CreateSystemWorkingContext(owner, executionOptions, workbook))
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Translate workbook.");

                        var sb = new StringBuilder();

                        // The header text names the workbook and is wrapped by
                        // FormatXmlFileComment together with the chosen file name.
                        string preTagForTranslation = StringifyFormat.FormatSafe("Translation hints for the workbook '{0}'.", workbook.Name);

                        string formatFileComment = FileUtility.FormatXmlFileComment(
                            owner, executionOptions, fileName, preTagForTranslation
                        );

                        sb.AppendLine(formatFileComment);

                        // Worksheets that IsModelWorksheet identifies by name are skipped entirely
                        // and get no section in the report.
                        foreach (Worksheet worksheet in workbook.Worksheets)
                        {
                            if (!IsModelWorksheet(
                                    owner, executionOptions, worksheet.Name)
                               )
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    StringifyFormat.FormatSafe("Translate worksheet '{0}'.", worksheet.Name));

                                Range formulaTranslatableRange;

                                try
                                {
                                    // Only cells inside the used range whose formulas produce text
                                    // are selected.
                                    formulaTranslatableRange =
                                        worksheet.UsedRange.SpecialCells(
                                            XlCellType.xlCellTypeFormulas,
                                            XlSpecialCellsValue.xlTextValues
                                        );
                                }
                                catch (COMException comEx)
                                {
                                    // Any other COM error is rethrown to the outer catch, which
                                    // aborts the whole report so no file is written.
                                    if (comEx.ErrorCode == -2146827284)
                                    {
                                        // Ignore: No cell found containing Formulas.
                                        formulaTranslatableRange = null;
                                    }
                                    else
                                    {
                                        throw;
                                    }
                                }

                                Range constantTranslatableRange;

                                try
                                {
                                    // Text constants are selected in the same way as the text
                                    // formulas above.
                                    constantTranslatableRange =
                                        worksheet.UsedRange.SpecialCells(
                                            XlCellType.xlCellTypeConstants,
                                            XlSpecialCellsValue.xlTextValues
                                        );
                                }
                                catch (COMException comEx)
                                {
                                    if (comEx.ErrorCode == -2146827284)
                                    {
                                        // Ignore: No cell found containing Constants.
                                        constantTranslatableRange = null;
                                    }
                                    else
                                    {
                                        throw;
                                    }
                                }

                                // The combined range is null when the sheet has neither kind of
                                // text cell.
                                Range usedTranslatableRange =
                                    UnionTranslatableCells(
                                        formulaTranslatableRange,
                                        constantTranslatableRange
                                    );

                                // Each worksheet section consists of a blank line, a heading with
                                // the sheet name, another blank line, and then either the hints or
                                // the fallback line.
                                sb.AppendLine();

                                sb.AppendFormatLine("Worksheet '{0}'.", worksheet.Name);

                                sb.AppendLine();

                                // The hint text is read from the text formulas and constants. A
                                // sheet with neither gets the fallback line.
                                string strings4Translation = RetrieveStrings4Translation(owner, executionOptions, usedTranslatableRange);

                                if (!string.IsNullOrEmpty(strings4Translation))
                                {
                                    sb.Append(strings4Translation);
                                }
                                else
                                {
                                    sb.AppendLine("No hints for this worksheet.");
                                }
                            }
                        }

                        sb.AppendLine();

                        // The closing line comes from the translation table.
                        sb.AppendLine(DataContext.Current.Translations.fenladex_star_end_of_report_end);

                        // The file is written in one step only after every worksheet has been
                        // processed, and is then opened for the user.
                        FileBasicUtility.WriteAllTextToFile(
                            owner,
                            executionOptions,
                            fileName,
                            sb.ToString());

                        GenericUIHelper.OpenFile(
                            owner, executionOptions,
                            fileName);
                    }
                }
                catch (Exception e)
                {
                    // Any failure, including in the dialog or when writing the file, is reported
                    // here and not rethrown.
                    ApplicationErrorHelper.HandleUnexpectedException(
                        owner, executionOptions,
                        null,
                        e);
                }
            }
            else
            {
                GenericUIHelper.ReportMessage(
                    owner, executionOptions,
                    null,
                    DataContext.Current.Translations.fenladex_first_open_worksheet_translate,
                    messageType: MessageType.Information);
            }
        }

        #endregion Public

        #region Private

        /// <summary>
        /// Application.Union is called only when both ranges exist; when just one is present that
        /// range is returned as it is, and when neither exists the result is null, which the caller
        /// passes on to RetrieveStrings4Translation.
        /// </summary>
        private Range UnionTranslatableCells(Range formulaTranslatableRange, Range constantTranslatableRange)
        {
            if (formulaTranslatableRange == null &&
                constantTranslatableRange == null)
            {
                return null;
            }
            else if (formulaTranslatableRange != null &&
                     constantTranslatableRange == null)
            {
                return formulaTranslatableRange;
            }
            else if (formulaTranslatableRange == null &&
                     constantTranslatableRange != null)
            {
                return constantTranslatableRange;
            }
            else
            {
                return Globals.ThisAddIn.Application.Union(formulaTranslatableRange, constantTranslatableRange);
            }
        }

        #endregion Private
    }
}
