/*
 * Publishes a copy of an open Excel workbook to a file the user picks, with chosen kinds of
 * content stripped, and then reopens the original. The source workbook is saved under the new path
 * with SaveAs, so the open workbook becomes the copy while the original file stays on disk. The
 * method then deletes model worksheets from that copy and clears values, formulas, formats,
 * comments, validations, document properties and names according to the include flags. The copy is
 * saved as it closes, the original path is reopened and the user is told where the result went.
 * Any failure gets context added to its Data and is passed to the central unexpected-exception
 * handler.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control
{
    public partial class Utility : Draritix.Producer.Windows.Forms.UtilityBase
    {
            /// <summary>
            /// Each include flag set to false removes that kind of content from the published copy
            /// only. Before anything is changed, the source workbook must already have a file path,
            /// and the chosen target must differ from it, ignoring case. If the user cancels the
            /// save dialog, the method returns without saving or changing anything.
            /// </summary>
            public void PublishToNewWorkbook(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            Microsoft.Office.Interop.Excel.Workbook sourceWorkbook,
            bool includeValues,
            bool includeFormats,
            bool includeComments,
            bool includeCellValidations,
            bool includeDocumentProperties,
            bool includeFormulas,
            bool includeNames,
            bool includeDraritixControlModel)
        {
            // Captured with a null-conditional before the try block, so the catch block can report
            // the original path even when the failure comes before sourceFilePath is set.
            string sourceWorkbookPath = sourceWorkbook?.FullName;

            // Declared outside the try block so the catch block can attach both to the exception;
            // either stays null if the failure happens before it is assigned.
            string toFile         = null;
            string sourceFilePath = null;

            // The using declaration below disposes the working context whenever this block is
            // left, including the early return on a cancelled dialog and any exception.
            try
            {
                using SystemWorkingContext systemWorkingContext
                    = CreateSystemWorkingContext(
                        owner,
                        executionOptions,
                        sourceWorkbook,
                        null);

                systemWorkingContext.EnsureWorkbookUnlocked(owner, executionOptions); // So we can publish and restore a file previous locked.
                systemWorkingContext.PreventLockingWorkbook();                        // To ensure the workbook is restored; second save here after removing the Draritix Control model from the new publish file.

                // Read again inside the try block, so a null workbook fails here and still gets
                // the catch-block context.
                sourceFilePath = sourceWorkbook.FullName;

                Microsoft.Office.Interop.Excel.Workbook publishedWorkbook;

                if (!string.IsNullOrEmpty(sourceFilePath))
                {
                    // Suggested file name shown in the dialog: the source name without its
                    // extension, followed by the translated "published" text in parentheses. For
                    // example, "Budget.xlsx" becomes "Budget (" plus that text plus ")".
                    string excelFileUserNameToSave = $"{System.IO.Path.GetFileNameWithoutExtension(sourceWorkbook.Name)} ({DataContext.Current.Translations.fenladex_published})";

                    // The comma separator matches the form of the FileFilter argument of Excel's
                    // GetSaveAsFilename.
                    string filter = GetExcelFileSaveFilter(owner, executionOptions, ',');

                    // GetSaveAsFilename only asks for a path and saves nothing. It returns either
                    // the chosen path or the boolean False. Converting with the invariant culture
                    // turns a cancel into the string "False", which the next check tests.
                    toFile = Convert.ToString(
                                 Globals.ThisAddIn
                                     .Application.GetSaveAsFilename(
                                         excelFileUserNameToSave,
                                         filter,
                                         null,
                                         DataContext.Current.Translations.fenladex_publish_excel_workbook_as),
                                 CultureInfo.InvariantCulture);

                    // Cancelled dialog: no file has been written yet, and the working context is
                    // still disposed as the using scope ends.
                    if (toFile == "False")
                    {
                        return;
                    }

                    // Publishing over the source path would strip content from the original file
                    // and leave nothing to reopen afterwards. The comparison ignores letter case,
                    // as file paths do.
                    if (string.Equals(toFile, sourceFilePath, StringComparison.OrdinalIgnoreCase))
                    {
                        // Raised before SaveAs, so the source workbook is still unchanged when
                        // this is reported.
                        throw new ValidationException(
                            owner, executionOptions, "itgenuty021",
                            DataContext.Current.Translations.fenladex_cannot_publish_to_same_file_error);
                    }

                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        StringifyFormat.FormatSafe("Publish workbook as '{0}'.", toFile),
                        "itgenuct227");

                    // The extension the user typed, not the source file's extension, decides the
                    // file format passed to SaveAs.
                    string userNameExtension
                        = Path.GetExtension(toFile);

                    // After SaveAs, the open workbook is bound to toFile. The file at
                    // sourceFilePath keeps its last saved state, so any unsaved edits end up only
                    // in the published copy.
                    sourceWorkbook.SaveAs(
                        toFile,
                        GetExcelFileFormat(owner, executionOptions, userNameExtension));

                    // From here on, only publishedWorkbook is used; the catch block still reports
                    // the original path through the values captured earlier.
                    sourceWorkbook = null; // Prevent reference to this workbook by setting it to null

                    // SaveAs swapped the newly created workbook with the current; the current will be the published result and the original unaltered again.
                }
                else
                {
                    // Reached when the workbook has no full name. Nothing has been saved yet.
                    throw new ValidationException(
                        owner, executionOptions,
                        "itgenuty282", DataContext.Current.Translations.fenladex_please_save_your_workbook_first);
                }

                // This relies on the workbook that was just saved under the new name still being
                // the active one.
                publishedWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;            // So we can be sure we're working at the right workbook by setting to null earlier in this method.

                // Unlock the workbook if it was locked earlier
                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    "Unprotect workbook.",
                    "itgenuct228");

                // Protection is removed before any sheet is deleted or cleared, because a
                // protected workbook or sheet would reject those changes.
                UnprotectWorkbook(owner, executionOptions, publishedWorkbook);

                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    "Remove Draritix Control worksheets in reverse order.",
                    "itgenuct229");

                // Runs from the last sheet down to index 1 because deleting sheet i shifts every
                // later sheet down by one. For example, with 3 sheets, deleting sheet 2 while i is
                // 2 leaves sheet 1, the next one visited, at the same index.
                for (int i = publishedWorkbook.Sheets.Count; i >= 1; i--)
                {
                    // The Sheets collection can hold chart sheets as well as worksheets, so the
                    // item is taken as dynamic and its type is checked below.
                    dynamic iSheet = publishedWorkbook.Sheets[i];                              // To satisfy both Excel and VSTO API.
                    if (iSheet is Microsoft.Office.Interop.Excel.Worksheet worksheet)
                    {
                        string name = worksheet.Name;

                        // On failure the sheet name and its 1-based index are added to the
                        // exception, which is then rethrown unchanged to the outer catch block.
                        try
                        {
                            if (IsModelWorksheet(owner, executionOptions, name))
                            {
                                DraritixTrace.WriteLine(
                                    owner, executionOptions,
                                    StringifyFormat.FormatSafe("Delete Draritix Control worksheet '{0}' at index {1:N0}.", name, i),
                                    "itgenuct230");

                                worksheet.Visible = Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetVisible; // Required to delete the workbooks.

                                worksheet.Delete();
                            }
                        }
                        catch (Exception e)
                        {
                            e.Data.AddOrKeepUntyped(
                                owner, executionOptions, "draritix-control-publish-file-worksheet-name", name);

                            e.Data.AddOrKeepUntyped(
                                owner, executionOptions, "draritix-control-publish-file-worksheet-index", i);

                            throw;
                        }
                    }
                    else if (iSheet is Microsoft.Office.Interop.Excel.ChartObject)
                    {
                        // Entries that are not worksheets are only traced. They stay in the copy
                        // as they are.
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Skipping chart object at index {i:N0} for publish. Is copied identically.",
                            "itgenuct231");
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Skipping sheet of unsupported COM-type at index {i:N0} for publish. Is copied identically.",
                            "itgenuct232");
                    }
                }

                // The non-short-circuit | evaluates every flag; the result is true when at least
                // one flag is false. When all flags are true, the copy is kept exactly as saved,
                // apart from the model sheets already deleted.
                if (!includeValues | !includeFormats | !includeComments | !includeCellValidations | !includeDocumentProperties | !includeFormulas | !includeNames | !includeDraritixControlModel)
                {
                    // Enumerates only the worksheets left after the model sheets were deleted;
                    // every step below works on one sheet at a time.
                    foreach (Microsoft.Office.Interop.Excel.Worksheet iWorksheet in publishedWorkbook.Worksheets)
                    {
                        string sheetName = iWorksheet.Name;

                        try
                        {
                            // Content is decided by two flags together. With neither values nor
                            // formulas, everything is cleared. With both, the content is kept.
                            // With formulas only, constants are cleared. With values only,
                            // formulas are replaced by their current results.
                            if (!includeValues && !includeFormulas)
                            {
                                DraritixTrace.WriteLine(
                                    owner, executionOptions,
                                    StringifyFormat.FormatSafe("Remove all contents on the sheet '{0}'.", sheetName),
                                    "itgenuct233");

                                // ClearContents leaves formats and comments in place; those are
                                // handled separately further down.
                                iWorksheet.Cells.ClearContents();
                            }
                            else if (includeValues & includeFormulas)
                            {
                                DraritixTrace.WriteLine(
                                    owner, executionOptions,
                                    StringifyFormat.FormatSafe("Keep all contents on the sheet '{0}'.", sheetName),
                                    "itgenuct234");

                                // Constant and Formula cells unaltered.
                            }
                            else if (includeFormulas)
                            {
                                DraritixTrace.WriteLine(
                                    owner, executionOptions,
                                    StringifyFormat.FormatSafe("Remove all constants on the sheet '{0}', keep all formulas.", sheetName),
                                    "itgenuct235");

                                Microsoft.Office.Interop.Excel.Range constantsCells;
                                try
                                {
                                    // SpecialCells throws instead of returning an empty range when
                                    // no cell matches, so a sheet without constants ends up in the
                                    // catch block below.
                                    constantsCells = iWorksheet.Cells.SpecialCells(Microsoft.Office.Interop.Excel.XlCellType.xlCellTypeConstants);     // Incompetent with blank sheet, too stupid to check upfront whether there is an area.
                                }
                                catch (COMException e)
                                {
                                    // This one error code is taken to mean no matching cells, so
                                    // there is nothing to clear and the step is skipped.
                                    if (e.ErrorCode == -2146827284)
                                    {
                                        constantsCells = null;
                                    }
                                    else
                                    {
                                        // Any other COM error is reported through the central
                                        // handler. The constant-clearing step is then skipped for
                                        // this sheet, and processing goes on after the handler
                                        // returns.
                                        global::Draritix.Producer.ApplicationErrorHelper.HandleUnexpectedException(
                                            owner, executionOptions,
                                            null,
                                            new DraritixSystemException(
                                                owner, executionOptions, "itgenuty178",
                                                "Please check whether this can be refined.",
                                                innerException: e),
                                            false,
                                            null,
                                            false);

                                        constantsCells = null;
                                    }
                                }

                                if (constantsCells != null)
                                {
                                    constantsCells.ClearContents();
                                }
                            }
                            else if (includeValues)
                            {
                                DraritixTrace.WriteLine(
                                    owner, executionOptions,
                                    StringifyFormat.FormatSafe("Remove all formulas on the sheet '{0}', keep all values.", sheetName),
                                    "itgenuct236");

                                Microsoft.Office.Interop.Excel.Range formulasCells;
                                try
                                {
                                    // Same pattern as for constants: a failure with the known
                                    // error code means the sheet has no formulas, and any other
                                    // COM error is reported and the step skipped.
                                    formulasCells = iWorksheet.Cells.SpecialCells(Microsoft.Office.Interop.Excel.XlCellType.xlCellTypeFormulas);           // Incompetent with blank sheet, too stupid to check upfront whether there is an area.
                                }
                                catch (COMException e)
                                {
                                    if (e.ErrorCode == -2146827284)
                                    {
                                        formulasCells = null;
                                    }
                                    else
                                    {
                                        global::Draritix.Producer.ApplicationErrorHelper.HandleUnexpectedException(
                                            owner, executionOptions,
                                            null,
                                            new DraritixSystemException(
                                                owner, executionOptions, "itgenuty179",
                                                "Please check whether this can be refined.",
                                                innerException: e),
                                            false,
                                            null,
                                            false);
                                        formulasCells = null;
                                    }
                                }

                                if (formulasCells != null)
                                {
                                    // SpecialCells can return a range made of several separate
                                    // blocks. Copy and PasteSpecial are run on one block at a
                                    // time, because Excel does not copy a multi-area selection as
                                    // one block.
                                    foreach (Microsoft.Office.Interop.Excel.Range iArea in formulasCells.Areas)
                                    {
                                        try
                                        {
                                            // Copying a block and pasting only its values back
                                            // onto itself replaces each formula with its current
                                            // result; this goes through the clipboard.
                                            iArea.Copy();
                                            iArea.PasteSpecial(Microsoft.Office.Interop.Excel.XlPasteType.xlPasteValues);
                                        }
                                        catch (Exception e)
                                        {
                                            // On failure, the area's address is turned into a
                                            // readable label so the user message can name the
                                            // cells that could not be converted.
                                            string cellsLabel
                                                 = ConvertExcelRangeToLabel(
                                                       owner,
                                                       executionOptions,
                                                       iArea,
                                                       true);

                                            throw new ValidationException(
                                                owner, executionOptions,
                                                "itgenuty517",
                                                StringifyFormat.FormatSafe(
                                                    DataContext.Current.Translations.fenladex_control_uty517_user_message_par1,
                                                    cellsLabel),
                                                innerException: e);
                                        }
                                    }
                                }
                            }

                            // Independent of the content branch above, so formats can be removed
                            // while values or formulas are kept, and the other way round.
                            if (!includeFormats)
                            {
                                DraritixTrace.WriteLine(
                                    owner, executionOptions,
                                    StringifyFormat.FormatSafe("Remove all formatting on '{0}'.", sheetName),
                                    "itgenuct237");

                                iWorksheet.Cells.ClearFormats();              // Before the names are removed.
                            }

                            if (!includeComments)
                            {
                                DraritixTrace.WriteLine(
                                    owner, executionOptions,
                                    StringifyFormat.FormatSafe("Remove all comments on '{0}'.", sheetName),
                                    "itgenuct238");

                                iWorksheet.Cells.ClearComments();             // Before the names are removed.
                            }

                            // Passes the whole workbook rather than the current sheet, and sits
                            // inside the per-sheet loop, so it runs once for each remaining
                            // worksheet.
                            if (!includeDraritixControlModel)
                            {
                                Current.RemoveRepositoryWorksheet(
                                    owner,
                                    executionOptions,
                                    publishedWorkbook);
                            }

                            if (!includeCellValidations)
                            {
                                DraritixTrace.WriteLine(
                                    owner, executionOptions,
                                    StringifyFormat.FormatSafe("Remove all validations on '{0}'.", sheetName),
                                    "itgenuct239");

                                Microsoft.Office.Interop.Excel.Range validatedCells;
                                try
                                {
                                    // Same pattern as above: when no cell carries validation, the
                                    // known error code makes the step a no-op for this sheet.
                                    validatedCells = iWorksheet.Cells.SpecialCells(Microsoft.Office.Interop.Excel.XlCellType.xlCellTypeAllValidation); // Incompetent with blank sheet, too stupid to check upfront whether there is an area.
                                }
                                catch (COMException e)
                                {
                                    if (e.ErrorCode == -2146827284)
                                    {
                                        validatedCells = null;
                                    }
                                    else
                                    {
                                        global::Draritix.Producer.ApplicationErrorHelper.HandleUnexpectedException(
                                            owner, executionOptions,
                                            null,
                                            new DraritixSystemException(
                                                owner, executionOptions, "itgenuty180",
                                                "Please check whether this can be refined.",
                                                innerException: e),
                                            false,
                                            null,
                                            false);

                                        validatedCells = null;
                                    }
                                }

                                if (validatedCells != null)
                                {
                                    try
                                    {
                                        // Deleting validation on the combined range removes the
                                        // rules from every validated cell of the sheet in one
                                        // call. On failure the range address is added to the
                                        // exception before it is rethrown.
                                        validatedCells.Validation.Delete();
                                    }
                                    catch (Exception e)
                                    {
                                        e.Data.AddOrKeepUntyped(
                                            owner, executionOptions,
                                            "draritix-control-publish-file-delete-source-range",
                                            validatedCells.Address);

                                        throw;
                                    }
                                }
                            }

                            // Document properties belong to the workbook, yet this block is inside
                            // the per-sheet loop, so it runs again for each remaining worksheet.
                            if (!includeDocumentProperties)       // As Microsoft does not protect these in VSTO, just avoid corruption by Excel.
                            {
                                DraritixTrace.WriteLine(
                                    owner, executionOptions,
                                    "Remove all built-in document properties.",
                                    "itgenuct240");

                                // The properties collection is reached through a dynamic cast and
                                // enumerated as Office DocumentProperty items. Built-in properties
                                // are cleared by setting their value to null.
                                foreach (Microsoft.Office.Core.DocumentProperty iProperty in (dynamic)publishedWorkbook.BuiltinDocumentProperties)
                                {
                                    try
                                    {
                                        iProperty.Value = null;
                                    }
                                    catch (Exception e)
                                    {
                                        e.Data.AddOrKeepUntyped(
                                            owner, executionOptions,
                                            "draritix-control-publish-file-reset-property-name",
                                            iProperty.Name);

                                        throw;
                                    }
                                }

                                DraritixTrace.WriteLine(
                                    owner, executionOptions,
                                    "Remove all custom document properties.",
                                    "itgenuct241");

                                // Custom properties are deleted outright rather than cleared, so
                                // none of them remain in the copy.
                                foreach (Microsoft.Office.Core.DocumentProperty iProperty in (dynamic)publishedWorkbook.CustomDocumentProperties)
                                {
                                    try
                                    {
                                        iProperty.Delete();
                                    }
                                    catch (Exception e)
                                    {
                                        e.Data.AddOrKeepUntyped(
                                            owner, executionOptions,
                                            "draritix-control-publish-file-delete-property-name",
                                            iProperty.Name);

                                        throw;
                                    }
                                }
                            }

                            if (!includeNames)     // to be sure including all hidden names (names without sheet scope)
                            {
                                DraritixTrace.WriteLine(
                                    owner, executionOptions,
                                    "Remove all worksheet-scoped names.",
                                    "itgenuct242");

                                // Only names scoped to this sheet are visited here. Names for
                                // which IsPublishedExport returns true are kept; all others are
                                // deleted.
                                foreach (Microsoft.Office.Interop.Excel.Name iName in iWorksheet.Names)
                                {
                                    try
                                    {
                                        if (!IsPublishedExport(owner, executionOptions, iName))
                                        {
                                            iName.Delete();
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        e.Data.AddOrKeepUntyped(
                                            owner, executionOptions,
                                            "draritix-control-publish-file-delete-named-range-name",
                                            iName.Name);

                                        throw;
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Adds the sheet being processed to any exception raised in the steps
                            // above and rethrows it to the outermost catch block.
                            e.Data.AddOrKeepUntyped(
                                owner, executionOptions,
                                "draritix-control-publish-file-worksheet-name",
                                sheetName);

                            throw;
                        }
                    }

                    // Runs once after the sheet loop and removes names that are not tied to a
                    // sheet, with the same IsPublishedExport exception.
                    if (!includeNames)    // Left-overs out of sheets.
                    {
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            "Remove all remaining names.",
                            "itgenuct243");

                        // On failure the name is added to the exception before it is rethrown.
                        foreach (Microsoft.Office.Interop.Excel.Name iName in publishedWorkbook.Names)
                        {
                            try
                            {
                                if (!IsPublishedExport(owner, executionOptions, iName))
                                {
                                    iName.Delete();
                                }
                            }
                            catch (Exception e)
                            {
                                e.Data.AddOrKeepUntyped(
                                    owner, executionOptions,
                                    "draritix-control-publish-file-delete-published-named-range-name",
                                    iName.Name);

                                throw;
                            }
                        }
                    }
                }
                else
                {
                    // Every include flag is true, so the copy is saved without clearing anything.
                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        "All information will be contained in published document, no changes made.",
                        "itgenuct244");
                }

                // Saving on close writes the stripped copy to toFile. Once it is closed, no
                // workbook is open under either path.
                publishedWorkbook.Close(
                    SaveChanges: true);

                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    "Open original workbook again.",
                    "itgenuct245");

                // Reopens the original from its path. It holds the state last saved before
                // publishing, not any edits that were unsaved at that point.
                Globals.ThisAddIn
                    .Application.Workbooks.Open(
                        sourceFilePath);

                // Information message naming the target file; shown only after the copy has been
                // saved and the original reopened.
                GenericUIHelper.ReportMessage(
                    owner,
                    executionOptions,
                    null,
                    StringifyFormat.FormatSafe(
                        DataContext.Current.Translations.fenladex_workbook_published_as_original_workbook_open,
                        toFile),
                    null,
                    null,
                    MessageType.Information,
                    "itgenuty333");
            }
            catch (Exception e)
            {
                // Attaches the paths and every flag so the handler can report the full context.
                // sourceFilePath is null if the failure came before it was read, and toFile is
                // null if it came before the dialog.
                e.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-control-publish-file-original-workbook-path",
                    sourceFilePath);

                e.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-control-publish-file-original-workbook",
                    sourceWorkbookPath);

                e.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-control-publish-file-include-values",
                    includeValues);

                e.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-control-publish-file-include-formats",
                    includeFormats);

                e.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-control-publish-file-include-comments",
                    includeComments);

                e.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-control-publish-file-include-cell-validations",
                    includeCellValidations);

                e.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-control-publish-file-include-document-properties",
                    includeDocumentProperties);

                e.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-control-publish-file-include-formulas",
                    includeFormulas);

                e.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-control-publish-file-include-names",
                    includeNames);

                e.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-control-publish-file-include-control-model",
                    includeDraritixControlModel);

                e.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-control-publish-file-target-workbook-file-name",
                    toFile);

                // The exception is handed to the central handler and not rethrown from here. The
                // last argument is true, while the calls that report SpecialCells errors pass
                // false.
                global::Draritix.Producer.ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e, false, null, true);
            }
        }
    }
}
