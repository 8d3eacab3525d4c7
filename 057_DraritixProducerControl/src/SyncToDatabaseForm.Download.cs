/*
 * Downloads database facts into the workbook's blocks as one sync run, inside a single database
 * transaction, while reporting progress to a background worker. SyncDownload first clears pending
 * changes and runs the before-download trigger. It then saves the workbook, optionally backs it
 * up, switches Excel to manual calculation without formula autofill, and sets sheet cell locks.
 * Next it purges the old area of every active block; for each block it runs the block's query,
 * computes its cubes, copies its layout, writes rows through SyncDownloadRows, locks cells and
 * sets named ranges. Afterwards it recalculates, registers the collected expression changes,
 * empties backup sheets, refreshes pivot tables and saves, and only then marks the transaction for
 * commit. The finally path runs the after-download trigger, restores calculation and autofill,
 * calls ProtectWorkbook, reactivates the starting sheet and ends the transaction once one was
 * begun.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;
using DataContext = Draritix.Producer.Data.DataContext;
using GenericUIHelper = Draritix.Producer.GenericUIHelper;
using Microsoft.Office.Interop.Excel;
using PivotTable = Microsoft.Office.Interop.Excel.PivotTable;
using Workbook = Microsoft.Office.Interop.Excel.Workbook;
using Worksheet = Microsoft.Office.Interop.Excel.Worksheet;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Model sync form between Excel and database.
    /// </summary>
    public partial class SyncToDatabaseForm
        : AdvancedForm
    {
        /// <summary>
        /// The DoWorkEventArgs is used only to flag cancellation. e.Cancel is set when the user
        /// declines to delete pending changes, when CancellationPending is seen between steps, and
        /// when the outer catch handles a failure. Each of these exits returns from inside the try,
        /// so the outer finally still runs. It runs the after-download trigger, tries to restore
        /// Excel calculation and autofill, calls ProtectWorkbook and reactivates the starting
        /// sheet. Once a transaction was begun, it ends it with the stored completion, which stays
        /// Rollback on all of these paths.
        /// </summary>
        private void SyncDownload(
            GlobalState owner,
            ExecutionOptions executionOptions,
            DoWorkEventArgs e)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Download facts.", "itgensdf103", logLevel: LoggingLevel.Info);

            // The working context spans the whole sync. The try/finally sits inside this using, so
            // the ProtectWorkbook call in the finally block still gets the context before it is
            // disposed.
            using (SystemWorkingContext swc = Utility.Current.CreateSystemWorkingContext(owner, executionOptions, _workbook, null))
            {
                // Called before any save or sheet change in this method. Workbook protection is
                // handled again by UnprotectWorkbook before the backup and by the ProtectWorkbook
                // call in the finally block.
                swc.EnsureWorkbookUnlocked(owner, executionOptions);

                // A single assignment changes this to Commit, and it sits right after the last
                // repository save. Any cancellation or exception before that point leaves
                // Rollback, and the finally block passes the value to EndTransaction.
                var dbTransactionCompletion = TransactionCompletion.Rollback;
                // These stay null unless a backup is made, because only CreateBackupOfAllSheets
                // assigns them. The catch block hands them to CleanupBackupDownloadSheet in either
                // state.
                Dictionary<string, string> rangeByNameBeforeOperation = null;
                Dictionary<string, Worksheet> worksheetByNameBeforeOperation = null;
                // Set to true only after BeginTransaction returns. Exits during preparation, such
                // as declining to delete pending changes or cancelling before the database step,
                // therefore skip EndTransaction in the finally block.
                bool insideTransaction = false;

                // Reset on each run. A block's code is added only after that block has been laid
                // out, written, locked and named. After a failure, the set holds just the blocks
                // completed before it.
                _queryColumnsTables = new HashSet<string>();

                var excelApplication = _workbook.Application;
                bool calculationChanged = false;
                bool autoFillChanged = false;
                // Both Excel settings are read before the try, so the finally block can write the
                // user's values back whichever way the download ends.
                XlCalculation originalCalculation = excelApplication.Calculation;
                bool originalAutoFill = excelApplication.AutoCorrect.AutoFillFormulasInLists;

                DraritixTrace.WriteLine(owner, executionOptions, string.Format("Memorized original calculation mode '{0}'.", originalCalculation), "itgensdf104", logLevel: LoggingLevel.Info);

                // ActiveSheet comes back as an untyped COM object, so its Name is read through
                // dynamic. The finally block uses the name, not the object, to activate the same
                // sheet again after other sheets have been written.
                string activeSheetName = ((dynamic)_workbook.ActiveSheet).Name;

                try
                {
                    // Pending changes must be gone before facts are downloaded, because the
                    // download replaces block contents that those changes would refer to.
                    var pendingChanges = ModelRepository.GetPendingChanges(owner, executionOptions, _modelCache.Settings);

                    // The user is asked only when changes remain; with none, the download goes on
                    // without a question.
                    if (pendingChanges.Count > 0)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "Ask user whether to delete remaining pending changes.", "itgensdf105", logLevel: LoggingLevel.Info);

                        var responseDeleteRemainingPendingChanges =
                        GenericUIHelper.AskQuestionYesNo(
                            owner,
                            executionOptions,
                            null,
                            DataContext.Current.Translations.fenladex_continue_download_with_delete_pending_changes,
                            null,
                            null,
                            MessageType.Question,
                            QuestionResult.No,
                            "itgensdf043");

                        // Answering No cancels before anything is saved or changed. The return
                        // still passes through the outer finally: the after-download trigger runs
                        // and ProtectWorkbook is called, but no transaction is ended, since none
                        // was begun.
                        if (responseDeleteRemainingPendingChanges == QuestionResult.No)
                        {
                            e.Cancel = true;
                            return;
                        }

                        // Each pass removes the current last entry. The loop depends on
                        // DeletePendingChange, which is handed the list itself, taking that entry
                        // out of it, so that Count drops by one on every pass.
                        while (pendingChanges.Count > 0)
                        {
                            var pendingChangeLast = pendingChanges[pendingChanges.Count - 1];
                            ModelRepository.DeletePendingChange(owner, executionOptions, _modelCache.Settings, pendingChanges, pendingChangeLast);
                        }

                        DraritixTrace.WriteLine(owner, executionOptions, "Superfluous pending changes have been deleted.", "itgensdf106", logLevel: LoggingLevel.Info);
                    }

                    // The before-download trigger runs after pending changes are cleared and
                    // before the first save, and it gets the model's parameters. An exception from
                    // it lands in the outer catch, which flags the run as cancelled.
                    DoTrigger(owner, executionOptions, "fenladex_control_model_triggers", TriggerType.BeforeDownload, DataContext.Current.Translations.fenladex_on_before_download, null, null, ModelRepository.GetParameters(owner, executionOptions, _modelCache.Settings), _controlModel.mdl_on_before_download);

                    _syncBackgroundWorker.ReportProgress(2, DataContext.Current.Translations.fenladex_saving_model_to_disk);

                    // instant is reused as the start time of each timed phase and is reset before
                    // every phase whose duration is traced.
                    var instant = DateTime.UtcNow;

                    // Cancellation is checked only at these fixed points between phases, so a
                    // cancel request waits until the current phase ends. Before BeginTransaction,
                    // such a return leaves the workbook in whatever state the finished phases
                    // produced.
                    if (_syncBackgroundWorker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    // The repository save comes before the workbook save, and both come before the
                    // backup copy. The backup therefore reflects the state after both saves.
                    Utility.Current.SaveWorkbookRepository(
                        owner,
                        executionOptions,
                        swc,
                        _workbook);

                    Utility.Current.SaveWorkbook(owner, executionOptions, _workbook);

                    var durationSaveExcel     = DateTime.UtcNow - instant;
                    var durationSaveExcelMSec = (int)durationSaveExcel.TotalMilliseconds;
                    DraritixTrace.WriteLine(owner, executionOptions, "Saving Excel took {0:N0} ms.".FormatSafe(durationSaveExcelMSec), "itgensdf107", logLevel: LoggingLevel.Info, durationMs: durationSaveExcelMSec);

                    // Maps each sheet's position to its name before anything changes. At the end
                    // the same positions are looked up again. For example, if position 2 holds
                    // 'Data' here but 'Data (2)' afterwards, a warning is traced. The map feeds
                    // only that trace.
                    var sheetOrderPre = new Dictionary<int, string>(_workbook.Worksheets.Count);

                    foreach (Worksheet worksheet in _workbook.Worksheets)
                    {
                        sheetOrderPre.AddSafe(owner, executionOptions, worksheet.Index, worksheet.Name);
                        DraritixTrace.WriteLine(owner, executionOptions, "Pre-operation worksheet order: {0} '{1}'".FormatSafe(worksheet.Index, worksheet.Name), "itgensdf108", logLevel: LoggingLevel.Info, dataObject: worksheet.Name);
                    }

                    _syncBackgroundWorker.ReportProgress(5, DataContext.Current.Translations.fenladex_creating_backup);

                    instant = DateTime.UtcNow;

                    if (_syncBackgroundWorker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    // Workbook protection is lifted before backup sheets are created and before
                    // every visible sheet's cells are locked or unlocked below.
                    Utility.Current.UnprotectWorkbook(owner, executionOptions, _workbook);

                    // When backups are enabled, a file copy is written to the temp folder and
                    // CreateBackupOfAllSheets fills the two maps that the catch block passes to
                    // CleanupBackupDownloadSheet. When disabled, both maps stay null and only a
                    // trace line is written.
                    if (Utility.Current.CreateBackup)
                    {
                        _syncBackgroundWorker.ReportProgress(10, DataContext.Current.Translations.fenladex_backing_up_workbook);

                        if (_syncBackgroundWorker.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }

                        // Backup directory of files being edited is protected by Windows.
                        // Temp dir is not, so put it there.
                        var backupPath = Path.Combine(Path.GetTempPath(), "draritix control", "backup");

                        // The temp subfolder is created on first use; CreateDirectory also creates
                        // any missing parent folder.
                        if (!Directory.Exists(backupPath))
                        {
                            Directory.CreateDirectory(backupPath);
                        }

                        // The copy takes the workbook's bare file name, with nothing unique added.
                        // A later download of a workbook with the same name therefore targets the
                        // same file, which is why an existing file is deleted first.
                        var backupFileName = Path.Combine(backupPath, Path.GetFileName(_workbook.Name));

                        if (FileBasicUtility.CheckFileExists(owner, executionOptions, backupFileName, false))
                        {
                            FileBasicUtility.EnsureFileDeleted(owner, executionOptions, backupFileName, false, 3, 250, 100, null, true);
                        }

                        DraritixTrace.WriteLine(owner, executionOptions, "Create backup of current workbook as '{0}'.".FormatSafe(backupFileName), "itgensdf109", logLevel: LoggingLevel.Info);
                        // SaveCopyAs writes the copy without changing the file that the open
                        // workbook is tied to.
                        _workbook.SaveCopyAs(backupFileName);

                        DraritixTrace.WriteLine(owner, executionOptions, "Backup has been created.", "itgensdf110", logLevel: LoggingLevel.Info);

                        _syncBackgroundWorker.ReportProgress(12, DataContext.Current.Translations.fenladex_backing_up_sheets);

                        if (_syncBackgroundWorker.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }

                        // The out maps are assigned here and nowhere else in this method. If an
                        // exception occurs before this call, they are still null when the catch
                        // block uses them.
                        CreateBackupOfAllSheets(
                            owner,
                            executionOptions,
                            out rangeByNameBeforeOperation,
                            out worksheetByNameBeforeOperation);

                        // Measured from the instant taken before the backup phase, so the traced
                        // time covers the file copy and the sheet backup together. The variables
                        // from the save timing are reused.
                        durationSaveExcel     = DateTime.UtcNow - instant;
                        durationSaveExcelMSec = (int)durationSaveExcel.TotalMilliseconds;
                        DraritixTrace.WriteLine(owner, executionOptions, "Creating backup of Excel took {0:N0} ms.".FormatSafe(durationSaveExcelMSec), "itgensdf111", logLevel: LoggingLevel.Info, durationMs: durationSaveExcelMSec);
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "No backup Excel workbook was made as configured.", "itgensdf112", logLevel: LoggingLevel.Info);
                    }

                    instant = DateTime.UtcNow;

                    // Manual calculation keeps Excel from recalculating after each written cell.
                    // The single CalculateFullRebuild near the end catches up. If the user already
                    // had manual mode, nothing is changed and the finally block leaves the mode
                    // alone.
                    if (originalCalculation != XlCalculation.xlCalculationManual)
                    {
                        // The flag is raised before the assignment, so even if switching fails the
                        // finally block still writes the memorized mode back.
                        calculationChanged = true;

                        try
                        {
                            excelApplication.Calculation = XlCalculation.xlCalculationManual;
                        }
                        catch (Exception e1)
                        {
                            // The exception is tagged with the attempted change and rethrown with
                            // its stack intact, so it reaches the outer catch.
                            e1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-download-calculation-failure", @"change from original {0} to manual".FormatSafe(originalCalculation));
                            throw;
                        }
                    }
                    else
                    {
                        calculationChanged = false;
                    }

                    // Turning off formula autofill in lists keeps Excel from extending formulas
                    // through table columns while rows are written. As with calculation, the
                    // finally block restores it only when this method changed it.
                    if (originalAutoFill)
                    {
                        autoFillChanged = true;

                        try
                        {
                            excelApplication.AutoCorrect.AutoFillFormulasInLists = false;
                        }
                        catch (Exception e2)
                        {
                            e2.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-download-auto-fill-failure", @"change from original {0} to false".FormatSafe(originalAutoFill));
                            throw;
                        }
                    }
                    else
                    {
                        autoFillChanged = false;
                    }

                    // Only visible sheets are handled; hidden and very hidden sheets keep their
                    // current cell locks. Every cell from MinCellName to MaxCellName is set to one
                    // state, and block-level locking later refines that state for each downloaded
                    // range.
                    foreach (Worksheet worksheet in _workbook.Worksheets)
                    {
                        var  nameWorkSheet = worksheet.Name;

                        if (worksheet.Visible == XlSheetVisibility.xlSheetVisible)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "Protecting range from worksheet '{0}'.".FormatSafe(nameWorkSheet), "itgensdf113", logLevel: LoggingLevel.Info, dataObject: nameWorkSheet);

                            var protectInstant = DateTime.UtcNow;

                            var rangeTotalWorksheetAvailable =
                            Utility.Current.GetExcelRangeWithinWorksheet(
                                owner,
                                executionOptions,
                                worksheet,
                                Utility.Current.MinCellName,
                                Utility.Current.MaxCellName);

                            string text;

                            // With the model flag set, users may edit outside blocks, so the whole
                            // sheet is unlocked. Otherwise everything starts locked, and only
                            // block ranges whose block allows inserts or updates are unlocked
                            // later.
                            if (_controlModel.mdl_allow_changes_outside_blocks_flag)
                            {
                                Utility.Current.EnsureRangeUnlocked(owner, executionOptions, rangeTotalWorksheetAvailable);
                                text = "Ensured worksheet '{0}' unlocked ({1:N0} ms).";
                            }
                            else
                            {
                                Utility.Current.EnsureRangeLocked(owner, executionOptions, rangeTotalWorksheetAvailable);
                                text = "Ensured worksheet '{0}' locked ({1:N0} ms).";
                            }

                            // Each sheet is timed on its own and traced with the chosen text, so a
                            // slow sheet shows up by name.
                            var durationProtectSheet = DateTime.UtcNow - protectInstant;
                            var durationProtectSheetMSec = (int)durationProtectSheet.TotalMilliseconds;
                            DraritixTrace.WriteLine(owner, executionOptions, text.FormatSafe(nameWorkSheet, durationProtectSheetMSec), "itgensdf114", logLevel: LoggingLevel.Info, durationMs: durationProtectSheetMSec);
                        }
                    }

                    // 15 marks the end of workbook preparation; the database work starts after the
                    // next cancellation check.
                    _syncBackgroundWorker.ReportProgress(15, DataContext.Current.Translations.fenladex_prepare_database);

                    if (_syncBackgroundWorker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    DraritixTrace.WriteLine(owner, executionOptions, @"Start transaction", "itgensdf115", logLevel: LoggingLevel.Info);

                    // From here until EndTransaction in the finally block, database work on this
                    // context belongs to one transaction. It is committed or rolled back as a
                    // whole according to dbTransactionCompletion.
                    DataContext.Current.ActionProcedures.BeginTransaction(owner, executionOptions);

                    insideTransaction = true;

                    _syncBackgroundWorker.ReportProgress(20, DataContext.Current.Translations.fenladex_synchronizing);

                    instant = DateTime.UtcNow;

                    if (_syncBackgroundWorker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    // All blocks are loaded, inactive ones included. The unfiltered list is later
                    // given to AdjustBlockDimensions, while the download itself works on the
                    // filtered sequence.
                    var blocksOrig = ModelRepository.GetBlocks(
                        owner,
                        executionOptions,
                        _modelCache.Settings);

                    // Downloading blocks needs this privilege. Without it, a licence exception
                    // ends the run through the outer catch, and the transaction ends in Rollback.
                    if (
                        !Utility.Current.IsUserPrivileged(
                            owner,
                            executionOptions,
                            "fenladex_control_model_blocks"))
                    {
                        throw new DraritixLicenceException(owner, executionOptions, "itgenlic667", DataContext.Current.Translations.fenladex_lic667_user_message, DataContext.Current.Translations.fenladex_lic667_hint);
                    }

                    // This is a deferred query, re-evaluated against blocksOrig each time it is
                    // counted or enumerated. Each time it yields the same active blocks, ordered
                    // by download order and then by code. For example, two blocks with download
                    // order 1 and codes 'B' and 'A' run as 'A' and then 'B'.
                    var blocks = blocksOrig.Where(d => d.blk_active_flag).OrderBy(d => d.blk_download_order).ThenBy(d => d.blk_code);

                    // blocksById serves anchor lookups and blocksByCode goes to SyncDownloadRows.
                    // Both hold active blocks only, so a floating block anchored to an inactive
                    // block cannot be placed.
                    var blocksById = new Dictionary<long, iea_blocks_v>(blocks.Count());
                    var blocksByCode = new Dictionary<string, iea_blocks_v>(blocks.Count());
                    // totalBlocks counts the active blocks and sets each block's share of the
                    // progress bar.
                    int totalBlocks = 0;

                    foreach (var block in blocks)
                    {
                        blocksById.AddSafe(owner, executionOptions, block.blk_id, block);
                        blocksByCode.AddSafe(owner, executionOptions, block.blk_code, block);
                        totalBlocks++;
                    }

                    var durationPrepare = DateTime.UtcNow - instant;
                    var durationPrepareMSec = (int)durationPrepare.TotalMilliseconds;
                    DraritixTrace.WriteLine(owner, executionOptions, "Preparing synchronization took {0:N0} ms.".FormatSafe(durationPrepareMSec), "itgensdf116", logLevel: LoggingLevel.Info, durationMs: durationPrepareMSec);

                    // DOWNLOAD_PERCENTAGE is the base percentage for the per-block progress
                    // below.
                    _syncBackgroundWorker.ReportProgress(DOWNLOAD_PERCENTAGE, DataContext.Current.Translations.fenladex_purging_old_data);

                    instant = DateTime.UtcNow;

                    if (_syncBackgroundWorker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    // First purge old data of all blocks to avoid
                    // errors because of overlap in blocks while inserting.
                    DraritixTrace.WriteLine(owner, executionOptions, "Purge old facts from the blocks.", "itgensdf117", logLevel: LoggingLevel.Info);

                    // Purging first matters when areas overlap. If block A now starts where block
                    // B used to be, clearing B after A was written would erase A's new rows.
                    // Clearing every old area before writing any block avoids that.
                    foreach (var block in blocks)
                    {
                        // No position? Not available on the Excel sheet.
                        if (block.blk_current_min_x == null)
                        {
                            // A block never placed has nothing to clear here, but it is still
                            // downloaded and placed in the main loop.
                            continue;
                        }

                        // The inner border cube comes from the block's stored position. A cube
                        // with zero or negative width or height is skipped, because no range can
                        // be built from it.
                        var borderCubeOld = Utility.Current.GetInnerBorderFromBlock(owner, executionOptions, block);

                        if (borderCubeOld.Width <= 0 || borderCubeOld.Height <= 0)
                        {
                            continue;
                        }

                        var range =
                            Utility.Current.GetExcelRange(
                                owner,
                                executionOptions,
                                Utility.Current.ConvertCubeToExcelRangeLabel(
                                    owner,
                                    executionOptions,
                                    _modelCache,
                                    _workbook,
                                    borderCubeOld,
                                    false));

                        // ClearContents removes values and formulas but keeps formatting. A COM
                        // failure is wrapped with the range label and block code, so the message
                        // names the area that failed.
                        try
                        {
                            range.ClearContents();
                        }
                        catch (Exception e0)
                        {
                            var rangeLabel = Utility.Current.ConvertExcelRangeToLabel(owner, executionOptions, range, true);

                            throw new DraritixSystemException(owner, executionOptions, "itgensdf054", @"Could not clear contents of the range '" + rangeLabel + "' of block '" + block.blk_code + "'.", null, null, null, e0);
                        }
                    }

                    durationPrepare = DateTime.UtcNow - instant;
                    durationPrepareMSec = (int)durationPrepare.TotalMilliseconds;
                    DraritixTrace.WriteLine(owner, executionOptions, "Purge old facts took {0:N0} ms.".FormatSafe(durationPrepareMSec), "itgensdf118", logLevel: LoggingLevel.Info, durationMs: durationPrepareMSec);

                    // Fields of all blocks are loaded once and filtered per block inside the loop.
                    var fieldsOrig = ModelRepository.GetFields(owner, executionOptions, _modelCache.Settings);

                    // All blocks together take 55% of the progress.
                    var fractionPerField = totalBlocks == 0 ? 65.0M : 55 / (Decimal) totalBlocks;
                    // blocksComplete drives the per-block progress together with the per-block
                    // share. With 4 blocks the share is 13.75; after 2 blocks, 27.5 is added to
                    // the base, and Convert.ToInt32 rounds to even, giving 28. With no blocks the
                    // share is never used, because the loop does not run.
                    var blocksComplete = 0;

                    // A thread-safe bag shared by the SyncDownloadRows calls of all blocks. It is
                    // read once, after recalculation, when the collected changes are registered.
                    var expressionChanges = new ConcurrentBag<ExpressionChange>();

                    // Holds each block's data cube, keyed by block code, as blocks are laid out.
                    // It is passed to SyncDownloadRows, so a block sees its own final data area
                    // and those of the blocks handled before it.
                    var rowTransformCubeByNameAccumulatedFinal = new Dictionary<string, Cube>();

                    // Counts rows across all blocks in this run; the licence limits below are
                    // checked against this running total.
                    long rowsDownloaded = 0;

                    foreach (var block in blocks)
                    {
                        iea_blocks_v blockNew = block;
                        // The first-sync date is set only when empty. The last-sync date and the
                        // total download count change on every attempt, before anything can fail,
                        // so failed attempts are counted too.
                        var dbBlockFirstSync = block.blk_stat_date_first_sync;

                        if (dbBlockFirstSync == null)
                        {
                            blockNew.blk_stat_date_first_sync = DateTime.UtcNow;
                        }

                        blockNew.blk_stat_date_last_sync = DateTime.UtcNow;
                        blockNew.blk_stat_downloads_total++;

                        // The finally block below reads both values. downloadSuccess turns true
                        // only at the very end of the try, so any exception or cancel return
                        // leaves it false.
                        long rowsDownloadedThisBlock = 0;

                        bool downloadSuccess = false;

                        try
                        {
                            // Progress at the start of a block is the base plus the share of the
                            // completed blocks, and the text names the block.
                            _syncBackgroundWorker.ReportProgress(DOWNLOAD_PERCENTAGE + Convert.ToInt32(fractionPerField * blocksComplete), "{0}{1} {2}".FormatSafe(DataContext.Current.Translations.fenladex_synchronizing_sql, DataContext.Current.Translations.fenladex_colon_as_separator, GetBlockTitle(block)));

                            // This instant is the start of the per-block duration computed in the
                            // finally block, including when a cancel return ends the block right
                            // away.
                            instant = DateTime.UtcNow;

                            if (_syncBackgroundWorker.CancellationPending)
                            {
                                e.Cancel = true;
                                return;
                            }

                            // Fields of this block in sorting order. The name map ignores case, so
                            // 'Amount' and 'AMOUNT' would land on the same key.
                            var fieldsOrigForBlock = fieldsOrig.Where(d => d.blk_id == blockNew.blk_id).OrderBy(d => d.fid_sorting_order);
                            var fieldsOrigForBlockCount = fieldsOrigForBlock.Count();
                            var fieldsOrigForBlockByName = new Dictionary<string, iea_fields_v>(fieldsOrigForBlockCount, StringComparer.OrdinalIgnoreCase);

                            for (int i = 0; i < fieldsOrigForBlockCount; i++)
                            {
                                var field = fieldsOrigForBlock.ElementAt(i);
                                fieldsOrigForBlockByName.AddSafe(owner, executionOptions, field.fid_name, field);
                            }

                            // ConstructSql returns the query text and its parameters, plus
                            // columns, whose count is subtracted from the result's field count to
                            // get the number of sheet columns.
                            var query = Utility.Current.ConstructSql(owner, executionOptions, _modelCache, blockNew, out var parameters, out _, out var columns, true, false, null, true, true);

                            var readingQuery = DataContext.Current.GetConnectionManager(owner, executionOptions);

                            // Rows are streamed from the passthrough query and gathered into
                            // rsQuery.Data in memory. The whole block is held before any cell is
                            // written, so the licence checks see its complete count.
                            var ysrQuery = readingQuery.PassthroughSqlActionTableYield(owner, executionOptions, query, parameters);

                            var rsQuery = new ResultSet(owner, executionOptions, readingQuery, "itgensdf188", QueryTreeType.YieldedResultSet, ysrQuery.Fields.Count)
                            {
                                Fields = ysrQuery.Fields,
                                Data   = new List<ISparseArray>()
                            };

                            long reportingInterval = 0;

                            // Rows yielded by SelectManyParallel are added one at a time on this
                            // thread, until the list holds the block's full result.
                            foreach (var dataObjectGlobal in ysrQuery.SelectManyParallel(owner, executionOptions, null, false, "SyncDownload", null, null))
                            {
                                rsQuery.Data.Add(dataObjectGlobal);
                                reportingInterval++;

                                // Every 50th row refreshes the progress text with the row count,
                                // for example at 50, 100 and 150 rows. The percentage stays at the
                                // block's starting value while rows arrive.
                                if (reportingInterval % 50 == 0)
                                {
                                    _syncBackgroundWorker.ReportProgress(DOWNLOAD_PERCENTAGE + Convert.ToInt32(fractionPerField * blocksComplete), string.Format("{0}{1} {2} ({3:N0} {4})", DataContext.Current.Translations.fenladex_synchronizing_sql, DataContext.Current.Translations.fenladex_colon_as_separator, GetBlockTitle(block), reportingInterval, DataContext.Current.Translations.fenladex_rows));
                                }
                            }

                            // Half a block share marks the point where fetching ends and filling
                            // the sheet begins. Example: 5 percent per block with 2 blocks done
                            // gives DOWNLOAD_PERCENTAGE + 12.5, which rounds to + 12.
                            _syncBackgroundWorker.ReportProgress(DOWNLOAD_PERCENTAGE + Convert.ToInt32(fractionPerField * (blocksComplete + 0.5M)), "{0}{1} {2}".FormatSafe(DataContext.Current.Translations.fenladex_synchronizing_filling_blocks, DataContext.Current.Translations.fenladex_colon_as_separator, GetBlockTitle(block)));

                            // -1 means no column with that name was found. SyncDownloadRows
                            // receives the values as they are, whether found or not.
                            int columnPrimaryKey    = -1;
                            int columnNameTimeStamp = -1;

                            if (rsQuery != null)
                            {
                                var rowCount = rsQuery.Data.Count;
                                // The licence checks use the running total over all blocks, not
                                // this block's count. For example, 600 rows in one block and 500
                                // in the next give 1,100, which needs the over-1000 privilege. The
                                // tiers are checked in turn, so a total of 20,000 must pass both
                                // the 1,000 and the 10,000 check.
                                rowsDownloaded += rowCount;
                                rowsDownloadedThisBlock += rowCount;

                                if (rowsDownloaded > 1000 && !Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_download_block_rows_over_1000"))
                                {
                                    throw new DraritixLicenceException(owner, executionOptions, "itgenlic102", DataContext.Current.Translations.fenladex_lic102_user_message);
                                }

                                if (rowsDownloaded > 10000 && !Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_download_block_rows_over_10000"))
                                {
                                    throw new DraritixLicenceException(owner, executionOptions, "itgenlic103", DataContext.Current.Translations.fenladex_lic103_user_message);
                                }

                                if (rowsDownloaded > 100000 && !Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_download_block_rows_over_100000"))
                                {
                                    throw new DraritixLicenceException(owner, executionOptions, "itgenlic104", DataContext.Current.Translations.fenladex_lic104_user_message);
                                }

                                // The scan stops once both the transaction-expression column and
                                // the primary-key column are found, and names are compared
                                // ignoring case. If one column matches both names, both indexes
                                // get the same value in the same pass.
                                for (int i = 0; i < rsQuery.Fields.Count && (columnNameTimeStamp == -1 || columnPrimaryKey == -1); i++)
                                {
                                    var fieldName = rsQuery.Fields[i].Name;

                                    if (string.Equals(fieldName, blockNew.blk_transaction_expression, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        columnNameTimeStamp = i;
                                    }

                                    if (string.Equals(fieldName, blockNew.blk_primary_key_expression_real_name, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        columnPrimaryKey = i;
                                    }
                                }
                            }

                            // rowTransformCube covers the block including its borders;
                            // rowTransformCubeAccumulated covers only the data area inside them.
                            // Both are built from the same anchor point below.
                            var rowTransformCube            = new Cube(blockNew);
                            var rowTransformCubeAccumulated = new Cube(blockNew);
                            Point3d topLeft;

                            // A fixed block takes its anchor from its own stored position.
                            // Otherwise it is placed relative to its anchor block, looked up in
                            // blocksById, whose indexer throws for an ID that is not there.
                            if (blockNew.blk_fixed_position)
                            {
                                topLeft = GetAnchorPointFromBlock(blockNew);
                            }
                            else
                            {
                                // A floating block without an anchor ID cannot be placed and stops
                                // the download with a system exception.
                                if (blockNew.blk_id_anchor_to == null)
                                {
                                    throw new DraritixSystemException(owner, executionOptions, "itgensdf189", "Missing anchor block ID.");
                                }

                                topLeft = GetAnchorPointRelativeToBlock(blocksById[blockNew.blk_id_anchor_to.Value], blockNew);
                            }

                            long     rowCountBlock;
                            Int32    columnCount;
                            Point3d  ysrQueryTransformCubeStartPoint;

                            if (rsQuery != null)
                            {
                                rowCountBlock = rsQuery.Data.Count;

                                // Sheet columns are the result's field count minus the extra
                                // columns from ConstructSql. For example, 7 result fields and 2
                                // extra columns give 5 sheet columns. A null list counts as zero.
                                columnCount = rsQuery.Fields.Count - (columns?.Count ?? 0);
                            }
                            else
                            {
                                rowCountBlock = 0;
                                columnCount   = 0;
                            }

                            // The start point is where the data area begins; the switches below
                            // fill in its coordinates one axis at a time.
                            ysrQueryTransformCubeStartPoint = new Point3d();

                            // rowTransformCubeUpdate holds the block's stored extent where one
                            // exists and a derived one otherwise. It is passed to
                            // AdjustBlockDimensions next to the newly computed full cube.
                            var rowTransformCubeUpdate = new Cube(blockNew);
                            // topLeftInner is the anchor moved past the leading borders; it is
                            // used only to test whether the block meets an existing Excel table.
                            var topLeftInner = topLeft.Clone();

                            // The anchor moves by the border on the side where rows and columns
                            // grow. Take anchor (2,5,1), rows along Y positive with a top border
                            // of 1, and columns along X positive with a left border of 1: the
                            // result is (3,6,1). For a negative direction, the opposite border is
                            // subtracted.
                            switch (block.blk_repeat_rows_along)
                            {
                                case iea_blocks_vBlk_repeat_rows_along.X:
                                    if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Positive)
                                    {
                                        topLeftInner.X += block.blk_border_width_left;
                                    }
                                    else
                                    {
                                        topLeftInner.X -= block.blk_border_width_right;
                                    }
                                    break;
                                case iea_blocks_vBlk_repeat_rows_along.Y:
                                    if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Positive)
                                    {
                                        topLeftInner.Y += block.blk_border_width_top;
                                    }
                                    else
                                    {
                                        topLeftInner.Y -= block.blk_border_width_bottom;
                                    }
                                    break;
                                case iea_blocks_vBlk_repeat_rows_along.Z:
                                    if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Positive)
                                    {
                                        topLeftInner.Z += block.blk_border_width_front;
                                    }
                                    else
                                    {
                                        topLeftInner.Z -= block.blk_border_width_behind;
                                    }

                                    break;
                            }

                            switch (block.blk_repeat_columns_along)
                            {
                                case iea_blocks_vBlk_repeat_columns_along.X:
                                    if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
                                    {
                                        topLeftInner.X += block.blk_border_width_left;
                                    }
                                    else
                                    {
                                        topLeftInner.X -= block.blk_border_width_right;
                                    }
                                    break;
                                case iea_blocks_vBlk_repeat_columns_along.Y:
                                    if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
                                    {
                                        topLeftInner.Y += block.blk_border_width_top;
                                    }
                                    else
                                    {
                                        topLeftInner.Y -= block.blk_border_width_bottom;
                                    }
                                    break;
                                case iea_blocks_vBlk_repeat_columns_along.Z:
                                    if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
                                    {
                                        topLeftInner.Z += block.blk_border_width_front;
                                    }
                                    else
                                    {
                                        topLeftInner.Z -= block.blk_border_width_behind;
                                    }

                                    break;
                            }

                            // Checks whether the position of the first data cell falls within an
                            // existing Excel table.
                            var existingTableIntersects = Utility.Current.IntersectsWithExcelTable(owner, executionOptions, _modelCache, _workbook, topLeftInner);

                            // Table needs a row with value.
                            long tableFix = 0;
                            // When a table would be left with no data rows, one empty row is
                            // reserved so that the table keeps a body row. That extra row widens
                            // both the data area and the derived update extent by one along the
                            // row axis.
                            if (existingTableIntersects && rowCountBlock == 0)
                            {
                                tableFix = 1;
                            }

                            // Along the row axis, a positive direction makes the anchor the low
                            // edge. With anchor Y 5, top and bottom borders of 1 and 10 rows, the
                            // full cube is 5 to 16, data rows are 6 to 15 and the start point is
                            // 6. A negative direction makes the anchor the high edge: anchor Y 20
                            // gives data rows 10 to 19, a cube of 9 to 20 and a start point of 19.
                            switch (blockNew.blk_repeat_rows_along)
                            {
                                case iea_blocks_vBlk_repeat_rows_along.X:
                                    if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Positive)
                                    {
                                        rowTransformCube.MinPoint.X                    = topLeft.X;
                                        rowTransformCubeAccumulated.MinPoint.X       = rowTransformCube.MinPoint.X                  + block.blk_border_width_left;
                                        // With zero rows and no reserved table row, the data area
                                        // ends one before it starts, for example 6 to 5, leaving
                                        // no data along this axis.
                                        rowTransformCubeAccumulated.MaxPoint.X       = rowTransformCubeAccumulated.MinPoint.X + rowCountBlock - 1 + tableFix;
                                        rowTransformCube.MaxPoint.X                    = rowTransformCubeAccumulated.MaxPoint.X + block.blk_border_width_right;
                                        ysrQueryTransformCubeStartPoint.X              = rowTransformCubeAccumulated.MinPoint.X;

                                        // A block with a stored position keeps its current extent
                                        // in the update cube, so AdjustBlockDimensions gets the
                                        // old size. Only an unplaced block gets a derived extent.
                                        if (block.blk_current_min_x != null)
                                        {
                                            rowTransformCubeUpdate.MinPoint.X = block.blk_current_min_x.Value;
                                            rowTransformCubeUpdate.MaxPoint.X = block.blk_current_max_x.Value;
                                        }
                                        else
                                        {
                                            rowTransformCubeUpdate.MinPoint.X = rowTransformCube.MinPoint.X;
                                            // An unplaced block starts from a borders-only size.
                                            // For example, min 5 with top and bottom borders of 1
                                            // gives max 6, two cells; a reserved table row adds a
                                            // third.
                                            rowTransformCubeUpdate.MaxPoint.X = rowTransformCubeUpdate.MinPoint.X + block.blk_border_width_left + block.blk_border_width_right - 1 + tableFix;
                                        }
                                    }
                                    else
                                    {
                                        // This mirrors the positive case: the anchor is the right
                                        // edge, and the data area lies left of the right border.
                                        rowTransformCube.MaxPoint.X                    = topLeft.X;
                                        rowTransformCubeAccumulated.MaxPoint.X       = rowTransformCube.MaxPoint.X                  - block.blk_border_width_right;
                                        rowTransformCubeAccumulated.MinPoint.X       = rowTransformCubeAccumulated.MaxPoint.X + 1 - rowCountBlock - tableFix;
                                        rowTransformCube.MinPoint.X                    = rowTransformCubeAccumulated.MinPoint.X - block.blk_border_width_left;
                                        ysrQueryTransformCubeStartPoint.X              = rowTransformCubeAccumulated.MaxPoint.X;

                                        if (block.blk_current_min_x != null)
                                        {
                                            rowTransformCubeUpdate.MinPoint.X = block.blk_current_min_x.Value;
                                            rowTransformCubeUpdate.MaxPoint.X = block.blk_current_max_x.Value;
                                        }
                                        else
                                        {
                                            rowTransformCubeUpdate.MaxPoint.X = rowTransformCube.MaxPoint.X;
                                            rowTransformCubeUpdate.MinPoint.X = rowTransformCubeUpdate.MaxPoint.X - block.blk_border_width_left - block.blk_border_width_right + 1 - tableFix;
                                        }
                                    }

                                    break;
                                // Same rules as along X, using the top and bottom borders.
                                case iea_blocks_vBlk_repeat_rows_along.Y:
                                    if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Positive)
                                    {
                                        rowTransformCube.MinPoint.Y                    = topLeft.Y;
                                        rowTransformCubeAccumulated.MinPoint.Y       = rowTransformCube.MinPoint.Y                  + block.blk_border_width_top;
                                        rowTransformCubeAccumulated.MaxPoint.Y       = rowTransformCubeAccumulated.MinPoint.Y + rowCountBlock - 1 + tableFix;
                                        rowTransformCube.MaxPoint.Y                    = rowTransformCubeAccumulated.MaxPoint.Y + block.blk_border_width_bottom;
                                        ysrQueryTransformCubeStartPoint.Y              = rowTransformCubeAccumulated.MinPoint.Y;

                                        if (block.blk_current_min_y != null)
                                        {
                                            rowTransformCubeUpdate.MinPoint.Y = block.blk_current_min_y.Value;
                                            rowTransformCubeUpdate.MaxPoint.Y = block.blk_current_max_y.Value;
                                        }
                                        else
                                        {
                                            rowTransformCubeUpdate.MinPoint.Y = rowTransformCube.MinPoint.Y;
                                            rowTransformCubeUpdate.MaxPoint.Y = rowTransformCubeUpdate.MinPoint.Y + block.blk_border_width_top + block.blk_border_width_bottom - 1 + tableFix;
                                        }
                                    }
                                    else
                                    {
                                        rowTransformCube.MaxPoint.Y                    = topLeft.Y;
                                        rowTransformCubeAccumulated.MaxPoint.Y       = rowTransformCube.MaxPoint.Y                  - block.blk_border_width_bottom;
                                        rowTransformCubeAccumulated.MinPoint.Y       = rowTransformCubeAccumulated.MaxPoint.Y + 1 - rowCountBlock - tableFix;
                                        rowTransformCube.MinPoint.Y                    = rowTransformCubeAccumulated.MinPoint.Y - block.blk_border_width_top;
                                        ysrQueryTransformCubeStartPoint.Y              = rowTransformCubeAccumulated.MaxPoint.Y;

                                        if (block.blk_current_min_y != null)
                                        {
                                            rowTransformCubeUpdate.MinPoint.Y = block.blk_current_min_y.Value;
                                            rowTransformCubeUpdate.MaxPoint.Y = block.blk_current_max_y.Value;
                                        }
                                        else
                                        {
                                            rowTransformCubeUpdate.MaxPoint.Y = rowTransformCube.MaxPoint.Y;
                                            rowTransformCubeUpdate.MinPoint.Y = rowTransformCubeUpdate.MaxPoint.Y - block.blk_border_width_top - block.blk_border_width_bottom + 1 - tableFix;
                                        }
                                    }

                                    break;
                                // Same rules again along Z, using the front and behind borders.
                                case iea_blocks_vBlk_repeat_rows_along.Z:
                                    if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Positive)
                                    {
                                        rowTransformCube.MinPoint.Z                    = topLeft.Z;
                                        rowTransformCubeAccumulated.MinPoint.Z       = rowTransformCube.MinPoint.Z                  + block.blk_border_width_front;
                                        rowTransformCubeAccumulated.MaxPoint.Z       = rowTransformCubeAccumulated.MinPoint.Z + rowCountBlock - 1 + tableFix;
                                        rowTransformCube.MaxPoint.Z                    = rowTransformCubeAccumulated.MaxPoint.Z + block.blk_border_width_behind;
                                        ysrQueryTransformCubeStartPoint.Z              = rowTransformCubeAccumulated.MinPoint.Z;

                                        if (block.blk_current_min_z != null)
                                        {
                                            rowTransformCubeUpdate.MinPoint.Z = block.blk_current_min_z.Value;
                                            rowTransformCubeUpdate.MaxPoint.Z = block.blk_current_max_z.Value;
                                        }
                                        else
                                        {
                                            rowTransformCubeUpdate.MinPoint.Z = rowTransformCube.MinPoint.Z;
                                            rowTransformCubeUpdate.MaxPoint.Z = rowTransformCubeUpdate.MinPoint.Z + block.blk_border_width_front + block.blk_border_width_behind - 1 + tableFix;
                                        }
                                    }
                                    else
                                    {
                                        rowTransformCube.MaxPoint.Z                    = topLeft.Z;
                                        rowTransformCubeAccumulated.MaxPoint.Z       = rowTransformCube.MaxPoint.Z                  - block.blk_border_width_behind;
                                        rowTransformCubeAccumulated.MinPoint.Z       = rowTransformCubeAccumulated.MaxPoint.Z + 1 - rowCountBlock - tableFix;
                                        rowTransformCube.MinPoint.Z                    = rowTransformCubeAccumulated.MinPoint.Z - block.blk_border_width_front;
                                        ysrQueryTransformCubeStartPoint.Z              = rowTransformCubeAccumulated.MaxPoint.Z;

                                        if (block.blk_current_min_z != null)
                                        {
                                            rowTransformCubeUpdate.MinPoint.Z = block.blk_current_min_z.Value;
                                            rowTransformCubeUpdate.MaxPoint.Z = block.blk_current_max_z.Value;
                                        }
                                        else
                                        {
                                            rowTransformCubeUpdate.MaxPoint.Z = rowTransformCube.MaxPoint.Z;
                                            rowTransformCubeUpdate.MinPoint.Z = rowTransformCubeUpdate.MaxPoint.Z - block.blk_border_width_behind - block.blk_border_width_front + 1 - tableFix;
                                        }
                                    }

                                    break;
                            }

                            // Along the column axis, the row rules apply with columnCount instead
                            // of the row count and without a reserved table row. For example,
                            // anchor X 2, left and right borders of 1 and 3 columns give a cube of
                            // 2 to 6, data columns 3 to 5 and a start X of 3.
                            switch (block.blk_repeat_columns_along)
                            {
                                case iea_blocks_vBlk_repeat_columns_along.X:
                                    if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
                                    {
                                        rowTransformCube.MinPoint.X                    = topLeft.X;
                                        rowTransformCubeAccumulated.MinPoint.X       = rowTransformCube.MinPoint.X                  + block.blk_border_width_left;
                                        rowTransformCubeAccumulated.MaxPoint.X       = rowTransformCubeAccumulated.MinPoint.X + columnCount - 1;
                                        rowTransformCube.MaxPoint.X                    = rowTransformCubeAccumulated.MaxPoint.X + block.blk_border_width_right;
                                        ysrQueryTransformCubeStartPoint.X              = rowTransformCubeAccumulated.MinPoint.X;

                                        if (block.blk_current_min_x != null)
                                        {
                                            rowTransformCubeUpdate.MinPoint.X = block.blk_current_min_x.Value;
                                            rowTransformCubeUpdate.MaxPoint.X = block.blk_current_max_x.Value;
                                        }
                                        else
                                        {
                                            // Unlike the row axis, an unplaced block's update
                                            // extent along the column axis is the full new width,
                                            // borders included.
                                            rowTransformCubeUpdate.MinPoint.X = rowTransformCube.MinPoint.X;
                                            rowTransformCubeUpdate.MaxPoint.X = rowTransformCube.MaxPoint.X;
                                        }
                                    }
                                    else
                                    {
                                        rowTransformCube.MaxPoint.X                    = topLeft.X;
                                        rowTransformCubeAccumulated.MaxPoint.X       = rowTransformCube.MaxPoint.X                  - block.blk_border_width_right;
                                        rowTransformCubeAccumulated.MinPoint.X       = rowTransformCubeAccumulated.MaxPoint.X + 1 - columnCount;
                                        rowTransformCube.MinPoint.X                    = rowTransformCubeAccumulated.MinPoint.X - block.blk_border_width_left;
                                        ysrQueryTransformCubeStartPoint.X              = rowTransformCubeAccumulated.MaxPoint.X;

                                        if (block.blk_current_min_x != null)
                                        {
                                            rowTransformCubeUpdate.MinPoint.X = block.blk_current_min_x.Value;
                                            rowTransformCubeUpdate.MaxPoint.X = block.blk_current_max_x.Value;
                                        }
                                        else
                                        {
                                            rowTransformCubeUpdate.MinPoint.X = rowTransformCube.MinPoint.X;
                                            rowTransformCubeUpdate.MaxPoint.X = rowTransformCube.MaxPoint.X;
                                        }
                                    }

                                    break;
                                case iea_blocks_vBlk_repeat_columns_along.Y:
                                    if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
                                    {
                                        rowTransformCube.MinPoint.Y                    = topLeft.Y;
                                        rowTransformCubeAccumulated.MinPoint.Y       = rowTransformCube.MinPoint.Y                  + block.blk_border_width_top;
                                        rowTransformCubeAccumulated.MaxPoint.Y       = rowTransformCubeAccumulated.MinPoint.Y + columnCount - 1;
                                        rowTransformCube.MaxPoint.Y                    = rowTransformCubeAccumulated.MaxPoint.Y + block.blk_border_width_bottom;
                                        ysrQueryTransformCubeStartPoint.Y              = rowTransformCubeAccumulated.MinPoint.Y;

                                        if (block.blk_current_min_y != null)
                                        {
                                            rowTransformCubeUpdate.MinPoint.Y = block.blk_current_min_y.Value;
                                            rowTransformCubeUpdate.MaxPoint.Y = block.blk_current_max_y.Value;
                                        }
                                        else
                                        {
                                            rowTransformCubeUpdate.MinPoint.Y = rowTransformCube.MinPoint.Y;
                                            rowTransformCubeUpdate.MaxPoint.Y = rowTransformCube.MaxPoint.Y;
                                        }
                                    }
                                    else
                                    {
                                        rowTransformCube.MaxPoint.Y                    = topLeft.Y;
                                        rowTransformCubeAccumulated.MaxPoint.Y       = rowTransformCube.MaxPoint.Y - block.blk_border_width_bottom;
                                        rowTransformCubeAccumulated.MinPoint.Y       = rowTransformCubeAccumulated.MaxPoint.Y + 1 - columnCount;
                                        rowTransformCube.MinPoint.Y                    = rowTransformCubeAccumulated.MinPoint.Y - block.blk_border_width_top;
                                        ysrQueryTransformCubeStartPoint.Y              = rowTransformCubeAccumulated.MaxPoint.Y;

                                        if (block.blk_current_min_y != null)
                                        {
                                            rowTransformCubeUpdate.MinPoint.Y = block.blk_current_min_y.Value;
                                            rowTransformCubeUpdate.MaxPoint.Y = block.blk_current_max_y.Value;
                                        }
                                        else
                                        {
                                            rowTransformCubeUpdate.MinPoint.Y = rowTransformCube.MinPoint.Y;
                                            rowTransformCubeUpdate.MaxPoint.Y = rowTransformCube.MaxPoint.Y;
                                        }
                                    }

                                    break;
                                case iea_blocks_vBlk_repeat_columns_along.Z:
                                    if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
                                    {
                                        rowTransformCube.MinPoint.Z                    = topLeft.Z;
                                        rowTransformCubeAccumulated.MinPoint.Z       = rowTransformCube.MinPoint.Z                  + block.blk_border_width_front;
                                        rowTransformCubeAccumulated.MaxPoint.Z       = rowTransformCubeAccumulated.MinPoint.Z + columnCount - 1;
                                        rowTransformCube.MaxPoint.Z                    = rowTransformCubeAccumulated.MaxPoint.Z + block.blk_border_width_behind;
                                        ysrQueryTransformCubeStartPoint.Z              = rowTransformCubeAccumulated.MinPoint.Z;

                                        if (block.blk_current_min_z != null)
                                        {
                                            rowTransformCubeUpdate.MinPoint.Z = block.blk_current_min_z.Value;
                                            rowTransformCubeUpdate.MaxPoint.Z = block.blk_current_max_z.Value;
                                        }
                                        else
                                        {
                                            rowTransformCubeUpdate.MinPoint.Z = rowTransformCube.MinPoint.Z;
                                            rowTransformCubeUpdate.MaxPoint.Z = rowTransformCube.MaxPoint.Z;
                                        }
                                    }
                                    else
                                    {
                                        rowTransformCube.MaxPoint.Z                    = topLeft.Z;
                                        rowTransformCubeAccumulated.MaxPoint.Z       = rowTransformCube.MaxPoint.Z                  - block.blk_border_width_behind;
                                        rowTransformCubeAccumulated.MinPoint.Z       = rowTransformCubeAccumulated.MaxPoint.Z + 1 - columnCount;
                                        rowTransformCube.MinPoint.Z                    = rowTransformCubeAccumulated.MinPoint.Z - block.blk_border_width_front;
                                        ysrQueryTransformCubeStartPoint.Z              = rowTransformCubeAccumulated.MaxPoint.Z;

                                        if (block.blk_current_min_z != null)
                                        {
                                            rowTransformCubeUpdate.MinPoint.Z = block.blk_current_min_z.Value;
                                            rowTransformCubeUpdate.MaxPoint.Z = block.blk_current_max_z.Value;
                                        }
                                        else
                                        {
                                            rowTransformCubeUpdate.MinPoint.Z = rowTransformCube.MinPoint.Z;
                                            rowTransformCubeUpdate.MaxPoint.Z = rowTransformCube.MaxPoint.Z;
                                        }
                                    }

                                    break;
                                default:
                                    // A column axis other than X, Y or Z stops the download here.
                                    throw new DraritixSystemException(owner, executionOptions, "itgensdf014", "Unknown value for blk_repeat_columns_along: {0}".FormatSafe(block.blk_repeat_columns_along));
                            }

                            // The axis used by neither rows nor columns collapses to the anchor's
                            // coordinate. X collapses when neither uses X; otherwise Y when
                            // neither uses Y; otherwise Z. For example, rows along Y and columns
                            // along X collapse Z: the cube, data area and start point all take
                            // topLeft.Z. The update extent takes the stored Z range or that single
                            // value.
                            if (block.blk_repeat_columns_along != iea_blocks_vBlk_repeat_columns_along.X && block.blk_repeat_rows_along != iea_blocks_vBlk_repeat_rows_along.X)
                            {
                                long tmpX;

                                rowTransformCube.MinPoint.X = tmpX = rowTransformCube.MaxPoint.X = topLeft.X;
                                rowTransformCubeAccumulated.MaxPoint.X = tmpX;
                                rowTransformCubeAccumulated.MinPoint.X = tmpX;
                                ysrQueryTransformCubeStartPoint.X = tmpX;

                                if (block.blk_current_min_x != null)
                                {
                                    rowTransformCubeUpdate.MinPoint.X = block.blk_current_min_x.Value;
                                    rowTransformCubeUpdate.MaxPoint.X = block.blk_current_max_x.Value;
                                }
                                else
                                {
                                    rowTransformCubeUpdate.MinPoint.X = tmpX = ysrQueryTransformCubeStartPoint.X;
                                    rowTransformCubeUpdate.MaxPoint.X = tmpX;
                                }
                            }
                            else if (block.blk_repeat_columns_along != iea_blocks_vBlk_repeat_columns_along.Y && block.blk_repeat_rows_along != iea_blocks_vBlk_repeat_rows_along.Y)
                            {
                                long tmpY;

                                rowTransformCube.MinPoint.Y = tmpY = rowTransformCube.MaxPoint.Y = topLeft.Y;

                                rowTransformCubeAccumulated.MaxPoint.Y = tmpY;
                                rowTransformCubeAccumulated.MinPoint.Y = tmpY;
                                ysrQueryTransformCubeStartPoint.Y = tmpY;

                                if (block.blk_current_min_y != null)
                                {
                                    rowTransformCubeUpdate.MinPoint.Y = block.blk_current_min_y.Value;
                                    rowTransformCubeUpdate.MaxPoint.Y = block.blk_current_max_y.Value;
                                }
                                else
                                {
                                    rowTransformCubeUpdate.MinPoint.Y = tmpY = ysrQueryTransformCubeStartPoint.Y;
                                    rowTransformCubeUpdate.MaxPoint.Y = tmpY;
                                }
                            }
                            else
                            {
                                long tmpZ;

                                rowTransformCube.MinPoint.Z = tmpZ = rowTransformCube.MaxPoint.Z = topLeft.Z;

                                rowTransformCubeAccumulated.MaxPoint.Z = tmpZ;
                                rowTransformCubeAccumulated.MinPoint.Z = tmpZ;
                                ysrQueryTransformCubeStartPoint.Z = tmpZ;

                                if (block.blk_current_min_z != null)
                                {
                                    rowTransformCubeUpdate.MinPoint.Z = block.blk_current_min_z.Value;
                                    rowTransformCubeUpdate.MaxPoint.Z = block.blk_current_max_z.Value;
                                }
                                else
                                {
                                    rowTransformCubeUpdate.MinPoint.Z = tmpZ = ysrQueryTransformCubeStartPoint.Z;
                                    rowTransformCubeUpdate.MaxPoint.Z = tmpZ;
                                }
                            }

                            // Configured limits are checked against the full cube including
                            // borders. Exceeding any one of them throws, which ends this block and
                            // every later block through the outer catch.
                            if (block.blk_constrain_max_x < rowTransformCube.MaxPoint.X)
                            {
                                throw new DraritixSystemException(owner, executionOptions, "itgensdf063", "Block constrain max X bounds exceeded.");
                            }

                            if (block.blk_constrain_max_y < rowTransformCube.MaxPoint.Y)
                            {
                                throw new DraritixSystemException(owner, executionOptions, "itgensdf064", "Block constrain max Y bounds exceeded.");
                            }

                            if (block.blk_constrain_max_z < rowTransformCube.MaxPoint.Z)
                            {
                                throw new DraritixSystemException(owner, executionOptions, "itgensdf065", "Block constrain max Z bounds exceeded.");
                            }

                            if (block.blk_constrain_min_x > rowTransformCube.MinPoint.X)
                            {
                                throw new DraritixSystemException(owner, executionOptions, "itgensdf066", "Block constrain min X bounds exceeded.");
                            }

                            if (block.blk_constrain_min_y > rowTransformCube.MinPoint.Y)
                            {
                                throw new DraritixSystemException(owner, executionOptions, "itgensdf067", "Block constrain min Y bounds exceeded.");
                            }

                            if (block.blk_constrain_min_z > rowTransformCube.MinPoint.Z)
                            {
                                throw new DraritixSystemException(owner, executionOptions, "itgensdf068", "Block constrain min Z bounds exceeded.");
                            }

                            // IsExcelValidPosition is called for both cubes, and the data cube's
                            // answer is kept. When that answer is false, no range label is built
                            // later and protection for the block is skipped.
                            rowTransformCube.IsExcelValidPosition(owner, executionOptions);

                            var ysrQueryCubeValid = rowTransformCubeAccumulated.IsExcelValidPosition(owner, executionOptions);

                            // Registered before SyncDownloadRows runs, so the map it receives
                            // already holds this block's data area.
                            rowTransformCubeByNameAccumulatedFinal.AddSafe(owner, executionOptions, block.blk_code, rowTransformCubeAccumulated);

                            // AdjustBlockDimensions receives all blocks, inactive ones included,
                            // together with the prior extent in rowTransformCubeUpdate and the new
                            // full cube. It runs before any row of this block is written.
                            Utility.Current.AdjustBlockDimensions(
                                owner,
                                executionOptions,
                                swc,
                                _modelCache,
                                _workbook,
                                blocksOrig,
                                block,
                                rowTransformCubeUpdate,
                                rowTransformCube,
                                null);

                            // Builds one single-column cube per field, stepping one cell per field
                            // in sorting order from the data area's edge. With columns along X
                            // positive and data from X 3, the first field gets X 3 and the third
                            // gets X 5. In the negative direction the steps count down from the
                            // data area's maximum. Each cube keeps the full row extent.
                            var rowTransformCubeByName = new Dictionary<string, Cube>(fieldsOrigForBlockCount);

                            int columnOffset = 0;

                            for (int i = 0; i < fieldsOrigForBlockCount; i++)
                            {
                                var fieldName = fieldsOrigForBlock.ElementAt(i).fid_name;

                                Cube colCube = rowTransformCubeAccumulated.Clone(owner, executionOptions);

                                switch (block.blk_repeat_columns_along)
                                {
                                    case iea_blocks_vBlk_repeat_columns_along.X:
                                        if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
                                        {
                                            colCube.MinPoint.X = colCube.MaxPoint.X = colCube.MinPoint.X + columnOffset;
                                        }
                                        else
                                        {
                                            colCube.MinPoint.X = colCube.MaxPoint.X = colCube.MaxPoint.X - columnOffset;
                                        }
                                        break;

                                    case iea_blocks_vBlk_repeat_columns_along.Y:
                                        if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
                                        {
                                            colCube.MinPoint.Y = colCube.MaxPoint.Y = colCube.MinPoint.Y + columnOffset;
                                        }
                                        else
                                        {
                                            colCube.MinPoint.Y = colCube.MaxPoint.Y = colCube.MaxPoint.Y - columnOffset;
                                        }
                                        break;

                                    case iea_blocks_vBlk_repeat_columns_along.Z:
                                        if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
                                        {
                                            colCube.MinPoint.Z = colCube.MaxPoint.Z = colCube.MinPoint.Z + columnOffset;
                                        }
                                        else
                                        {
                                            colCube.MinPoint.Z = colCube.MaxPoint.Z = colCube.MaxPoint.Z - columnOffset;
                                        }
                                        break;
                                    default:
                                        throw new DraritixSystemException(owner, executionOptions, "itgensdf015", "Unknown value for blk_repeat_columns_along: {0}".FormatSafe(block.blk_repeat_columns_along));
                                }

                                // Keys are the field names as stored; SyncDownloadRows receives
                                // this map together with the case-insensitive field map.
                                rowTransformCubeByName.AddSafe(owner, executionOptions, fieldName, colCube);

                                columnOffset++;
                            }

                            // Layout is copied only when rows run along X or Y, at least one row
                            // arrived and a layout range is configured. An empty block keeps
                            // whatever formatting is already there.
                            iea_blocks_vBlk_repeat_rows_along repeatRowsAlong = block.blk_repeat_rows_along;

                            // Add layout?
                            if ((repeatRowsAlong == iea_blocks_vBlk_repeat_rows_along.X || repeatRowsAlong == iea_blocks_vBlk_repeat_rows_along.Y) &&
                                rowCountBlock > 0 && !string.IsNullOrEmpty(block.blk_layout_range))
                            {
                                // The clone is shrunk along the row axis to the data rows, for
                                // example Y 5 to 16 with borders of 1 becomes 6 to 15. Along the
                                // column axis the borders stay in, and the layout range must fit
                                // this shape.
                                var originalCubeInclBorder = rowTransformCube.Clone(owner, executionOptions);

                                switch (repeatRowsAlong)
                                {
                                    case iea_blocks_vBlk_repeat_rows_along.X:
                                        originalCubeInclBorder.MinPoint.X += block.blk_border_width_left;
                                        originalCubeInclBorder.MaxPoint.X -= block.blk_border_width_right;
                                        break;
                                    case iea_blocks_vBlk_repeat_rows_along.Y:
                                        originalCubeInclBorder.MinPoint.Y += block.blk_border_width_top;
                                        originalCubeInclBorder.MaxPoint.Y -= block.blk_border_width_bottom;
                                        break;
                                    case iea_blocks_vBlk_repeat_rows_along.Z:
                                        originalCubeInclBorder.MinPoint.Z += block.blk_border_width_front;
                                        originalCubeInclBorder.MaxPoint.Z -= block.blk_border_width_behind;
                                        break;
                                }

                                string rowTransformCubeRef =
                                    Utility.Current.ConvertCubeToExcelRangeLabel(
                                        owner,
                                        executionOptions,
                                        _modelCache,
                                        _workbook,
                                        originalCubeInclBorder,
                                        false);

                                try
                                {
                                    // The layout range is read by its configured address. Its
                                    // column count, row count and label feed the size check and
                                    // the error data.
                                    var blockLayout = Utility.Current.GetExcelRange(owner, executionOptions, block.blk_layout_range);

                                    var targetWidth  = blockLayout.Columns.Count;
                                    long targetHeight = blockLayout.Rows.Count;
                                    var rangeNaturalKey = Utility.Current.ConvertExcelRangeToLabel(owner, executionOptions, blockLayout, true);

                                    switch (block.blk_repeat_columns_along)
                                    {
                                        case iea_blocks_vBlk_repeat_columns_along.X:
                                            // Along the column axis, the layout must match the
                                            // cube exactly, borders included. A layout narrower
                                            // than the cube and one wider than it get different
                                            // hint texts, and the error carries the layout's label
                                            // as its natural key.
                                            if (targetWidth != originalCubeInclBorder.Width)
                                            {
                                                var layoutHint2 =
                                                    targetWidth < originalCubeInclBorder.Width
                                                        ? DataContext.Current.Translations.fenladex_control_sdf034_hint_par2.FormatSafe(block.blk_code, originalCubeInclBorder.Width, targetWidth)
                                                        : DataContext.Current.Translations.fenladex_control_sdf034_alt_hint_par2.FormatSafe(block.blk_code, originalCubeInclBorder.Width, targetWidth);

                                                var e1 = new ValidationException(
                                                    owner,
                                                    executionOptions, "itgensdf034",
                                                    DataContext.Current.Translations.fenladex_layout_range_not_expected_size_par3.FormatSafe(block.blk_layout_range, originalCubeInclBorder.Width, targetWidth),
                                                    layoutHint2,
                                                    null,
                                                    block.blk_code);

                                                e1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", rangeNaturalKey);
                                                throw e1;
                                            }
                                            break;
                                        // Same check by height when columns run along Y.
                                        case iea_blocks_vBlk_repeat_columns_along.Y:
                                            if (targetHeight != originalCubeInclBorder.Height)
                                            {
                                                var layoutHint2 =
                                                    targetHeight < originalCubeInclBorder.Height
                                                        ? DataContext.Current.Translations.fenladex_control_sdf035_hint_par2.FormatSafe(block.blk_code, originalCubeInclBorder.Height, targetHeight)
                                                        : DataContext.Current.Translations.fenladex_control_sdf035_alt_hint_par2.FormatSafe(block.blk_code, originalCubeInclBorder.Height, targetHeight);
                                                var e1 = new ValidationException(
                                                    owner,
                                                    executionOptions, "itgensdf035",
                                                    DataContext.Current.Translations.fenladex_layout_range_not_expected_size_par3.FormatSafe(block.blk_layout_range, originalCubeInclBorder.Height, targetHeight),
                                                    layoutHint2,
                                                    null,
                                                    block.blk_code);

                                                e1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", rangeNaturalKey);
                                                throw e1;
                                            }
                                            break;
                                        case iea_blocks_vBlk_repeat_columns_along.Z:
                                            // Columns along Z cannot take a layout, so the
                                            // download ends with a system exception.
                                            throw new DraritixSystemException(owner, executionOptions, "itgensdf187", "Not available.");
                                        default:
                                            var e2 = new DraritixSystemException(owner, executionOptions, "itgensdf016", "Unknown value for blk_repeat_columns_along: {0}".FormatSafe(block.blk_repeat_columns_along));
                                            e2.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", rangeNaturalKey);
                                            throw e2;
                                    }

                                    // The target is the shrunk cube's range. Its existing
                                    // conditional formats are removed before CopyRange copies the
                                    // layout range onto it.
                                    var blockLayoutRange = Utility.Current.GetExcelRange(owner, executionOptions, rowTransformCubeRef);

                                    blockLayoutRange.FormatConditions.Delete();
                                    Utility.Current.CopyRange(owner, executionOptions, blockLayout, blockLayoutRange);
                                }
                                catch (COMException comException)
                                {
                                    // This particular COM error code becomes a validation message
                                    // that names the layout range.
                                    if (comException.ErrorCode == unchecked((int)0x800A03EC))
                                    {
                                        throw new ValidationException(owner, executionOptions, "itgensdf036", DataContext.Current.Translations.fenladex_could_not_determine_range_format.FormatSafe(block.blk_layout_range), null, null, null, comException);
                                    }
                                }
                            }

                            // Write rows?
                            if (rowCountBlock > 0)
                            {
                                // Rows are written only when the query returned any. An empty
                                // block still has its dimensions adjusted, its named ranges set
                                // and its code recorded.
                                SyncDownloadRows(owner,
                                    executionOptions,
                                    swc,
                                    block,
                                    rowCountBlock,
                                    tableFix,
                                    columnCount,
                                    rsQuery,
                                    fractionPerField,
                                    blocksComplete,
                                    columnPrimaryKey,
                                    columnNameTimeStamp,
                                    ysrQueryTransformCubeStartPoint,
                                    columns,
                                    fieldsOrigForBlockByName,
                                    rowTransformCubeByName,
                                    blocksByCode,
                                    fieldsOrig,
                                    rowTransformCubeByNameAccumulatedFinal,
                                    expressionChanges,
                                    rowTransformCubeAccumulated);
                            }

                            // Dropping the reference lets the block's rows be collected before the
                            // next block's query fills a new list.
                            rsQuery = null;

                            if (_syncBackgroundWorker.CancellationPending)
                            {
                                e.Cancel = true;
                                return;
                            }

                            DraritixTrace.WriteLine(owner, executionOptions, "Determine range of data.", "itgensdf119", logLevel: LoggingLevel.Info);

                            string rowTransformCubeAccumulatedLabel;
                            bool   rowTransformCubeAccumulatedLabelHasData;

                            // A label is built only for a data cube that passed validation. An
                            // empty block, such as one with data rows 6 to 5, has no data to
                            // protect.
                            if (ysrQueryCubeValid)
                            {
                                rowTransformCubeAccumulatedLabel =
                                    Utility.Current.ConvertCubeToExcelRangeLabel(
                                        owner,
                                        executionOptions,
                                        _modelCache,
                                        _workbook,
                                        rowTransformCubeAccumulated,
                                        false);

                                // Empty and width 0 or height 0.
                                rowTransformCubeAccumulatedLabelHasData = rowTransformCubeAccumulated.Height > 0 && rowTransformCubeAccumulated.Width > 0;
                            }
                            else
                            {
                                rowTransformCubeAccumulatedLabel        = string.Empty;
                                rowTransformCubeAccumulatedLabelHasData = false;
                            }

                            if (ysrQueryCubeValid)
                            {
                                if (rowTransformCubeAccumulatedLabelHasData)
                                {
                                    var rangeWritten = Utility.Current.GetExcelRange(owner, executionOptions, rowTransformCubeAccumulatedLabel);

                                    // Formula error handling is limited to blocks with at most 100
                                    // rows; for larger blocks the step is only traced. The limit
                                    // uses this block's row count, not the running total.
                                    if (rowCountBlock > 100)
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions, "Skip preventing showing formula errors for block '" + GetBlockTitle(block) + "' on range '" + rowTransformCubeAccumulatedLabel + "' since the number of rows exceeds 100.", "itgensdf120", logLevel: LoggingLevel.Info);
                                    }
                                    else
                                    {
                                        Range formulaCells;

                                        try
                                        {
                                            // SpecialCells raises a COM error when no formula
                                            // cells exist. The filtered catch treats that code as
                                            // an empty result and goes on.
                                            formulaCells = rangeWritten.Cells.SpecialCells(XlCellType.xlCellTypeFormulas);
                                        }
                                        catch (COMException comException) when (comException.ErrorCode == unchecked((int)0x800A03EC))
                                        {
                                            // Nothing found.
                                            DraritixTrace.WriteLine(owner, executionOptions, string.Format("No cells with a formula were found in the data range with: {0}. Continue without cells to handle errors for.", comException), "itgensdf191", logLevel: LoggingLevel.Warning, tags: LoggingTags.ExceptionHandlingTags);
                                            formulaCells = null;
                                        }

                                        if (formulaCells != null)
                                        {
                                            // Progress shows UPLOAD_PERCENTAGE while formula
                                            // warnings are handled for this block.
                                            _syncBackgroundWorker.ReportProgress(UPLOAD_PERCENTAGE, DataContext.Current.Translations.fenladex_control_avoid_inconsistent_formula_warnings);

                                            DraritixTrace.WriteLine(owner, executionOptions, "Preventing showing formula errors for block '{0}'.".FormatSafe(GetBlockTitle(block)), "itgensdf121", logLevel: LoggingLevel.Info);

                                            var formulaInstant = DateTime.UtcNow;

                                            // RemoveExcelErrors works on the formula cells only
                                            // and reports how many it handled; that count goes
                                            // into the trace.
                                            RemoveExcelErrors(formulaCells, out var formulaCellCount);

                                            var formulaDuration     = DateTime.UtcNow - formulaInstant;
                                            var formulaDurationMSec = (int)formulaDuration.TotalMilliseconds;

                                            DraritixTrace.WriteLine(owner, executionOptions, string.Format("Done preventing showing formula errors for block '{0}' on range '{1}'. {2:N0} cells took {3:N0} ms.", GetBlockTitle(block), rowTransformCubeAccumulatedLabel, formulaCellCount, formulaDurationMSec), "itgensdf122", logLevel: LoggingLevel.Info, durationMs: formulaDurationMSec, rowCount: formulaCellCount);
                                        }
                                    }

                                    // 85 is reported for each block with a written range, before
                                    // its cells are locked.
                                    _syncBackgroundWorker.ReportProgress(85, DataContext.Current.Translations.fenladex_control_protect_blocks);

                                    var lockInstant = DateTime.UtcNow;

                                    // A block that allows inserts or updates has its data range
                                    // unlocked, and then only its read-only fields are locked
                                    // again. Any other block has its whole range locked.
                                    if (block.blk_allow_insert_flag || block.blk_allow_update_flag)
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions, "Selectively lock cells for fields marked read-only in range '{0}' of block '{1}' since the block has some insert/update/delete capabilities.".FormatSafe(rowTransformCubeAccumulatedLabel, GetBlockTitle(block)), "itgensdf123", logLevel: LoggingLevel.Info, dataObject: rowTransformCubeAccumulatedLabel);

                                        Utility.Current.EnsureRangeUnlocked(owner, executionOptions, rangeWritten);

                                        Point3d fixColStartPos = null;
                                        Point3d fixColEndPos   = null;

                                        // Read-only fields are locked in runs of neighbouring
                                        // fields. Take sorting orders 1 to 4 with 2 and 3
                                        // read-only, columns along X positive, rows along Y
                                        // positive, start point (4,6) and 10 rows. Field 2 opens a
                                        // run from (5,6) to (5,15), field 3 extends it to X 6, and
                                        // field 4 locks (5,6) to (6,15) and clears the run.
                                        for (int i = 0; i < fieldsOrigForBlockCount; i++)
                                        {
                                            var field = fieldsOrigForBlock.ElementAt(i);

                                            if (field.fid_read_only_flag)
                                            {
                                                if (fixColStartPos == null)
                                                {
                                                    fixColStartPos = ysrQueryTransformCubeStartPoint.Clone();

                                                    switch (block.blk_repeat_columns_along)
                                                    {
                                                        case iea_blocks_vBlk_repeat_columns_along.X:
                                                            if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
                                                            {
                                                                // A run starts at the field's sorting order minus
                                                                // one from the start point, so sorting orders are
                                                                // taken to count from 1 without gaps; order 3 lands
                                                                // two steps along the column axis.
                                                                fixColStartPos.X += field.fid_sorting_order - 1;
                                                            }
                                                            else
                                                            {
                                                                fixColStartPos.X -= field.fid_sorting_order - 1;
                                                            }

                                                            break;
                                                        case iea_blocks_vBlk_repeat_columns_along.Y:
                                                            if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
                                                            {
                                                                fixColStartPos.Y += field.fid_sorting_order - 1;
                                                            }
                                                            else
                                                            {
                                                                fixColStartPos.Y -= field.fid_sorting_order - 1;
                                                            }

                                                            break;
                                                        case iea_blocks_vBlk_repeat_columns_along.Z:
                                                            if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
                                                            {
                                                                fixColStartPos.Z += field.fid_sorting_order - 1;
                                                            }
                                                            else
                                                            {
                                                                fixColStartPos.Z -= field.fid_sorting_order - 1;
                                                            }

                                                            break;
                                                    }
                                                }

                                                // The end point is the start moved along the row
                                                // axis by the row count less one, so the run covers
                                                // every data row in that column.
                                                if (fixColEndPos == null)
                                                {
                                                    fixColEndPos = fixColStartPos.Clone();

                                                    switch (block.blk_repeat_rows_along)
                                                    {
                                                        case iea_blocks_vBlk_repeat_rows_along.X:
                                                            if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Positive)
                                                            {
                                                                fixColEndPos.X += rowCountBlock - 1;
                                                            }
                                                            else
                                                            {
                                                                fixColEndPos.X -= rowCountBlock - 1;
                                                            }
                                                            break;
                                                        case iea_blocks_vBlk_repeat_rows_along.Y:
                                                            if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Positive)
                                                            {
                                                                fixColEndPos.Y += rowCountBlock - 1;
                                                            }
                                                            else
                                                            {
                                                                fixColEndPos.Y -= rowCountBlock - 1;
                                                            }
                                                            break;
                                                        case iea_blocks_vBlk_repeat_rows_along.Z:
                                                            if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Positive)
                                                            {
                                                                fixColEndPos.Z += rowCountBlock - 1;
                                                            }
                                                            else
                                                            {
                                                                fixColEndPos.Z -= rowCountBlock - 1;
                                                            }
                                                            break;
                                                    }
                                                }
                                                else
                                                {
                                                    // Go one column.
                                                    switch (block.blk_repeat_columns_along)
                                                    {
                                                        case iea_blocks_vBlk_repeat_columns_along.X:
                                                            if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
                                                            {
                                                                fixColEndPos.X++;
                                                            }
                                                            else
                                                            {
                                                                fixColEndPos.X--;
                                                            }
                                                            break;
                                                        case iea_blocks_vBlk_repeat_columns_along.Y:
                                                            if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
                                                            {
                                                                fixColEndPos.Y++;
                                                            }
                                                            else
                                                            {
                                                                fixColEndPos.Y--;
                                                            }
                                                            break;
                                                        case iea_blocks_vBlk_repeat_columns_along.Z:
                                                            if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
                                                            {
                                                                fixColEndPos.Z++;
                                                            }
                                                            else
                                                            {
                                                                fixColEndPos.Z--;
                                                            }
                                                            break;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // An editable field closes an open run. The run's
                                                // range is locked and both points are cleared, so
                                                // the next read-only field starts a new run.
                                                if (fixColStartPos != null)
                                                {
                                                    Utility.Current.EnsureRangeLocked(owner, executionOptions, _modelCache, _workbook, fixColStartPos, fixColEndPos);

                                                    fixColStartPos = null;
                                                    fixColEndPos   = null;
                                                }
                                            }
                                        }

                                        // Leftover field set from field ordering.
                                        if (fixColStartPos != null)
                                        {
                                            // Locks a run that reached the last field, since no
                                            // editable field followed to close it.
                                            Utility.Current.EnsureRangeLocked(owner, executionOptions, _modelCache, _workbook, fixColStartPos, fixColEndPos);

                                            fixColStartPos = null;
                                            fixColEndPos   = null;
                                        }

                                        var durationProtect     = DateTime.UtcNow - lockInstant;
                                        var durationProtectMSec = (int)durationProtect.TotalMilliseconds;
                                        DraritixTrace.WriteLine(owner, executionOptions, "Selectively locked all cells in range '{0}' of block '{1}' since the block has no insert/update/delete capabilities.".FormatSafe(rowTransformCubeAccumulatedLabel, GetBlockTitle(block)), "itgensdf141", logLevel: LoggingLevel.Info, dataObject: rowTransformCubeAccumulatedLabel, durationMs: durationProtectMSec);
                                    }
                                    else
                                    {
                                        var durationProtect     = DateTime.UtcNow - lockInstant;
                                        var durationProtectMSec = (int)durationProtect.TotalMilliseconds;
                                        DraritixTrace.WriteLine(owner, executionOptions, "Lock all cells in range '{0}' of block '{1}' since the block has no insert/update/delete capabilities.".FormatSafe(rowTransformCubeAccumulatedLabel, GetBlockTitle(block)), "itgensdf124", logLevel: LoggingLevel.Info, dataObject: rowTransformCubeAccumulatedLabel, durationMs: durationProtectMSec);

                                        // Every cell of the written range is locked. Locked only
                                        // restricts editing while the sheet is protected.
                                        Utility.Current.EnsureRangeLocked(owner, executionOptions, rangeWritten);

                                        DraritixTrace.WriteLine(owner, executionOptions, "Locked all cells in range '{0}' of block '{1}' since the block has no insert/update/delete capabilities.".FormatSafe(rowTransformCubeAccumulatedLabel, GetBlockTitle(block)), "itgensdf140", logLevel: LoggingLevel.Info, dataObject: rowTransformCubeAccumulatedLabel, durationMs: durationProtectMSec);
                                    }

                                    // Range.Locked gives one value when all cells agree and none
                                    // when they differ. A result without a value is traced as
                                    // multiple values, which is expected after selective locking.
                                    bool? rangeProtect = DataUtility.ConvertToBoolean(owner, executionOptions, rangeWritten.Locked);

                                    DraritixTrace.WriteLine(owner, executionOptions, @"Protecting range '{0}' has result {1}.".FormatSafe(rowTransformCubeAccumulatedLabel, rangeProtect.HasValue ? Convert.ToString(rangeProtect) : "(multiple values)"), "itgensdf125", logLevel: LoggingLevel.Info, dataObject: rowTransformCubeAccumulatedLabel);
                                }
                                else
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, @"Range '" + rowTransformCubeAccumulatedLabel + "' has no contents. Nothing to protect.", "itgensdf126", logLevel: LoggingLevel.Info);
                                }
                            }

                            // The data name points at the data cube and the border name at the
                            // full cube including borders. A failure in either is tagged with the
                            // name and rethrown to the outer catch.
                            if (!string.IsNullOrEmpty(block.blk_named_range_data))
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, "Set named range for " + block.blk_named_range_data + ".", "itgensdf171", logLevel: LoggingLevel.Info, dataObject: block.blk_named_range_data);
                                try
                                {
                                    Utility.Current.SetNamedRange(owner, executionOptions, _modelCache, _workbook, block.blk_named_range_data, rowTransformCubeAccumulated);
                                }
                                catch (Exception e1)
                                {
                                    e1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-download-set-named-range-data", block.blk_named_range_data);
                                    throw;
                                }
                            }

                            if (!string.IsNullOrEmpty(block.blk_named_range_border))
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, "Set named range for " + block.blk_named_range_border + ".", "itgensdf172", logLevel: LoggingLevel.Info, dataObject: block.blk_named_range_border);
                                try
                                {
                                    Utility.Current.SetNamedRange(owner, executionOptions, _modelCache, _workbook, block.blk_named_range_border, rowTransformCube);
                                }
                                catch (Exception e1)
                                {
                                    e1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-download-set-named-range-border", block.blk_named_range_border);
                                    throw;
                                }
                            }

                            // These lines mark the block as done only after every layout, write,
                            // lock and naming step above has succeeded.
                            block.blk_has_done_layout = true;

                            _queryColumnsTables.Add(block.blk_code);

                            blocksComplete++;
                            downloadSuccess = true;
                        }
                        finally
                        {
                            // This finally records statistics on every attempt, including failures
                            // and cancel returns. The duration runs from the instant taken at the
                            // start of the try.
                            var durationDownload     = DateTime.UtcNow - instant;
                            var durationDownloadMSec = (int)durationDownload.TotalMilliseconds;
                            DraritixTrace.WriteLine(owner, executionOptions, $"Downloading block '{block.blk_code}' took {durationDownloadMSec:N0} ms.", "itgensdf127", logLevel: LoggingLevel.Info, dataObject: block.blk_code, durationMs: durationDownloadMSec);

                            // Fetched rows count toward the block's total even when a later step
                            // failed.
                            block.blk_stat_rows_downloaded          += rowsDownloadedThisBlock;
                            block.blk_stat_time_ms_downloads_total  += durationDownloadMSec;

                            if (downloadSuccess)
                            {
                                block.blk_stat_time_ms_downloads_success_total      += durationDownloadMSec;
                                block.blk_stat_downloads_success++;
                                // Zero stands for no minimum yet. A stored minimum of 0 and a run
                                // of 340 ms store 340; a later 200 ms run lowers it to 200.
                                block.blk_stat_time_ms_downloads_min                 = block.blk_stat_time_ms_downloads_min > 0 ? Math.Min(block.blk_stat_time_ms_downloads_min, durationDownloadMSec) : durationDownloadMSec;
                                block.blk_stat_time_ms_downloads_max                          = Math.Max(block.blk_stat_time_ms_downloads_max, durationDownloadMSec);
                                block.blk_stat_time_ms_downloads_last                        = durationDownloadMSec;
                                // Squares of successful durations are summed; a 340 ms run adds
                                // 115,600. Together with the success count and success total, this
                                // is enough to derive the variance of download times.
                                block.blk_stat_pow_duration_ms_2_total                      += Convert.ToInt64(Math.Pow(durationDownloadMSec, 2));
                            }
                        }
                    }

                    // The range from 90 to 100 covers the steps after all blocks: recalculation,
                    // pending changes, backup cleanup, pivots and the final save.
                    _syncBackgroundWorker.ReportProgress(90, DataContext.Current.Translations.fenladex_finishing_synchronization);

                    instant = DateTime.UtcNow;

                    if (_syncBackgroundWorker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    {
                        var recalcInstant = DateTime.UtcNow;

                        DraritixTrace.WriteLine(owner, executionOptions, @"Recalculate all formulas.", "itgensdf128", logLevel: LoggingLevel.Info);

                        _syncBackgroundWorker.ReportProgress(92, DataContext.Current.Translations.fenladex_control_progress_recalculate);

                        try
                        {
                            // With calculation switched to manual, this full rebuild is the one
                            // recalculation of all formulas after the download. It runs before the
                            // collected expression changes are registered.
                            excelApplication.CalculateFullRebuild();
                        }
                        catch (Exception e1)
                        {
                            e1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-download-full-calculate-failure", @"full rebuild");
                            throw;
                        }

                        var recalcDuration = DateTime.UtcNow - recalcInstant;
                        var recalcDurationMSec = (int)recalcDuration.TotalMilliseconds;
                        DraritixTrace.WriteLine(owner, executionOptions, string.Format("Finished recalculation of all formulas took {0:N0} ms.", recalcDurationMSec), "itgensdf129", logLevel: LoggingLevel.Info, durationMs: recalcDurationMSec);
                        _syncBackgroundWorker.ReportProgress(94, DataContext.Current.Translations.fenladex_control_progress_find_changed_data);

                        instant = DateTime.UtcNow;

                        // ToArray takes a snapshot of the bag. A ConcurrentBag keeps no defined
                        // order, so RegisterPendingChanges receives the changes in no particular
                        // sequence.
                        ExpressionChange[] expressionChangesTmp = expressionChanges.ToArray();
                        RegisterPendingChanges(owner, executionOptions, swc, expressionChangesTmp);

                        var registerPendingChangesDuration     = DateTime.UtcNow - instant;
                        var registerPendingChangesDurationMSec = (int) registerPendingChangesDuration.TotalMilliseconds;
                        DraritixTrace.WriteLine(owner, executionOptions, "Registering pending changes took {0:N0} ms.".FormatSafe(registerPendingChangesDurationMSec), "itgensdf130", logLevel: LoggingLevel.Info, durationMs: registerPendingChangesDurationMSec);

                        // With backups enabled and the download through, the backup sheets are
                        // emptied: all cells are cleared and all shapes deleted, while the sheets
                        // themselves stay in the workbook.
                        if (Utility.Current.CreateBackup)
                        {
                            _syncBackgroundWorker.ReportProgress(96, DataContext.Current.Translations.fenladex_control_remove_backup_sentence);

                            instant = DateTime.UtcNow;

                            if (_syncBackgroundWorker.CancellationPending)
                            {
                                e.Cancel = true;
                                return;
                            }

                            DraritixTrace.WriteLine(owner, executionOptions, string.Format("Empty {0:N0} backup sheets.", _workbook.Worksheets.Count), "itgensdf131", logLevel: LoggingLevel.Info, rowCount: _workbook.Worksheets.Count);
                            foreach (Worksheet worksheetBackup in _workbook.Worksheets)
                            {
                                var  nameWorkSheetBackup      = worksheetBackup.Name;
                                // Only sheets that IsBackupWorksheet recognises are emptied; the
                                // downloaded sheets are not touched.
                                if (Utility.Current.IsBackupWorksheet(owner, executionOptions, nameWorkSheetBackup))
                                {
                                    Utility.Current.GetExcelRangeWithinWorksheet(
                                        owner,
                                        executionOptions,
                                        worksheetBackup,
                                        Utility.Current.EntireSheetRange,
                                        null)
                                        .Clear();

                                    var removedShapeCount = 0;

                                    // Each shape on a backup sheet is deleted and counted; the
                                    // count is traced only when it is above zero.
                                    foreach (Shape o in worksheetBackup.Shapes)
                                    {
                                        o.Delete();
                                        removedShapeCount++;
                                    }

                                    if (removedShapeCount != 0)
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions, string.Format("Deleted {0:N0} shapes on worksheet '{1}'.", removedShapeCount, nameWorkSheetBackup), "itgensdf132", logLevel: LoggingLevel.Info, dataObject: nameWorkSheetBackup, rowCount: removedShapeCount);
                                    }
                                }
                            }

                            var durationClear = DateTime.UtcNow - instant;
                            var durationClearMSec = (int)durationClear.TotalMilliseconds;
                            DraritixTrace.WriteLine(owner, executionOptions, "Emptying backup sheets took {0:N0} ms.".FormatSafe(durationClearMSec), "itgensdf133", logLevel: LoggingLevel.Info, durationMs: durationClearMSec);
                        }

                        _syncBackgroundWorker.ReportProgress(98, DataContext.Current.Translations.fenladex_control_update_pivot_tables);

                        instant = DateTime.UtcNow;

                        DraritixTrace.WriteLine(owner, executionOptions, "Refresh all pivot tables.", "itgensdf134", logLevel: LoggingLevel.Info);
                        // Every pivot table on every sheet is refreshed after recalculation. A
                        // pivot that fails is passed to HandleGuiCallbackException instead of
                        // being thrown here.
                        foreach (Worksheet worksheetWithPivotTables in _workbook.Worksheets)
                        {
                            var worksheetName = worksheetWithPivotTables.Name;

                            DraritixTrace.WriteLine(owner, executionOptions, "Refresh pivot tables in worksheet '" + worksheetName + "'.", "itgensdf135", logLevel: LoggingLevel.Info, dataObject: worksheetName);

                            // PivotTables() returns an untyped collection, so its items are
                            // enumerated as dynamic and cast to PivotTable.
                            foreach (dynamic o in worksheetWithPivotTables.PivotTables())
                            {
                                PivotTable pt             = (PivotTable)o;
                                var        pivotNameName  = pt.Name;
                                // The previous refresh date is read before refreshing and is used
                                // only in the trace.
                                var        instantRefresh = pt.RefreshDate;

                                string pivotSource;

                                try
                                {
                                    // Only a string source is kept. Any other value, or a COM
                                    // error while reading it, leaves pivotSource null, and then
                                    // the name hints below are skipped.
                                    if (pt.SourceData is string s)
                                    {
                                        pivotSource = s;
                                    }
                                    else
                                    {
                                        pivotSource = null;
                                    }
                                }
                                catch (COMException cex)
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, string.Format("Ignoring COM exception when getting the source data for the pivot table named '{0}': {1}", pivotNameName, cex), "itgensdf136", logLevel: LoggingLevel.Warning, dataObject: pivotNameName);
                                    pivotSource = null;
                                }

                                try
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, string.Format("Refresh pivot table named '{0}'. Previous refresh was at {1}.", pivotNameName, instantRefresh), "itgensdf137", logLevel: LoggingLevel.Info, dataObject: pivotNameName);
                                    pt.RefreshTable();
                                }
                                catch (COMException cex) when (cex.ErrorCode == unchecked((int)0x800A03EC))
                                {
                                    // For this COM error code the hint is built in steps. First
                                    // comes a base text. When a source name is known, a note
                                    // follows if it matches no Excel table or unique named range,
                                    // and then similar names from both lists.
                                    var sbHint = new StringBuilder(512);
                                    sbHint.Append(DataContext.Current.Translations.fenladex_sdf074_hint);

                                    if (!string.IsNullOrEmpty(pivotSource))
                                    {
                                        // Table names and unique named range names are collected
                                        // only when a source name is known; they serve both the
                                        // existence check and the suggestions.
                                        var allTableNames      = Utility.Current.AllExcelTableNames(owner, executionOptions, _workbook).ToArray();
                                        var uniqueNamedRanges = Utility.Current.AllUniqueNamedRangeNames(owner, executionOptions, _workbook).ToArray();

                                        sbHint.Append(" ");

                                        if (!allTableNames.Contains(pivotSource) && !uniqueNamedRanges.Contains(pivotSource))
                                        {
                                            sbHint.Append(DataContext.Current.Translations.fenladex_sdf074_hint2_par1.FormatSafe(pivotSource));
                                        }

                                        // Looks for close matches to the source name among the
                                        // table names, and the next call does the same among named
                                        // ranges with identical settings.
                                        var otherReferenceHints1 =
                                            Draritix.Basics.ExtensionMethods.GetSimilarAlternatives(
                                                pivotSource,
                                                owner,
                                                executionOptions,
                                                allTableNames,
                                                128,
                                                8,
                                                true,
                                                0,
                                                3,
                                                75,
                                                true,
                                                false,
                                                null);

                                        var otherReferenceHints2 =
                                            Draritix.Basics.ExtensionMethods.GetSimilarAlternatives(
                                                pivotSource,
                                                owner,
                                                executionOptions,
                                                uniqueNamedRanges,
                                                128,
                                                8,
                                                true,
                                                0,
                                                3,
                                                75,
                                                true,
                                                false,
                                                null);

                                        string otherReferenceHints;

                                        // Combines the two suggestion strings. Both empty gives
                                        // null and no extra hint; one filled is used alone; both
                                        // filled are joined, so 'SalesTable' and 'SalesRange'
                                        // become 'SalesTable, SalesRange'.
                                        if (String.IsNullOrEmpty(otherReferenceHints1) && String.IsNullOrEmpty(otherReferenceHints2))
                                        {
                                            otherReferenceHints = null;
                                        }
                                        else if (!String.IsNullOrEmpty(otherReferenceHints1) && String.IsNullOrEmpty(otherReferenceHints2))
                                        {
                                            otherReferenceHints = otherReferenceHints1;
                                        }
                                        else if (String.IsNullOrEmpty(otherReferenceHints1) && !String.IsNullOrEmpty(otherReferenceHints2))
                                        {
                                            otherReferenceHints = otherReferenceHints2;
                                        }
                                        else
                                        {
                                            otherReferenceHints = StringifyFormat.JoinNull(", ", otherReferenceHints1, otherReferenceHints2);
                                        }

                                        if (!String.IsNullOrEmpty(otherReferenceHints))
                                        {
                                            sbHint.Append(" ");
                                            sbHint.Append(DataContext.Current.Translations.fenladex_sdf074_hint3_par1.FormatSafe(otherReferenceHints));
                                        }
                                    }

                                    var hint = sbHint.ToString();

                                    // The validation error names the pivot and its sheet, keeps
                                    // the COM exception as its inner exception, and carries the
                                    // pivot name and source as data.
                                    var e1 = new ValidationException(
                                        owner,
                                        executionOptions,
                                        "itgensdf074", DataContext.Current.Translations.fenladex_sdf074_message_par2.FormatSafe(pivotNameName, worksheetName), hint, null, pivotNameName, cex);

                                    e1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", pivotNameName);
                                    e1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-download-pivot-source-reference", pivotSource);
                                    // The error is handed to HandleGuiCallbackException rather
                                    // than thrown here, so the pivot loop goes on to the next
                                    // table unless that handler throws.
                                    HandleGuiCallbackException(owner, executionOptions, e1);
                                }
                                catch (Exception cex)
                                {
                                    // Any other refresh failure gets its own code and only the
                                    // base hint, without name suggestions.
                                    var e1 = new ValidationException(
                                        owner,
                                        executionOptions, "itgensdf058",
                                        DataContext.Current.Translations.fenladex_sdf074_message_par2.FormatSafe(pivotNameName, worksheetName),
                                        DataContext.Current.Translations.fenladex_sdf074_hint,
                                        null,
                                        pivotNameName,
                                        cex);

                                    e1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", pivotNameName);
                                    e1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-download-pivot-source-reference", pivotSource);
                                    HandleGuiCallbackException(owner, executionOptions, e1);
                                }
                            }
                        }

                        var refreshPivotsDuration = DateTime.UtcNow - instant;
                        var refreshPivotsDurationMSec = (int)refreshPivotsDuration.TotalMilliseconds;
                        DraritixTrace.WriteLine(owner, executionOptions, @"Refresh all pivot tables took {0:N0} ms.".FormatSafe(refreshPivotsDurationMSec), "itgensdf138", logLevel: LoggingLevel.Info, durationMs: refreshPivotsDurationMSec);

                        // The last-download date is the UTC instant taken just before the pivot
                        // refresh started.
                        _controlModel.mdl_date_last_downloaded = instant;

                        _syncBackgroundWorker.ReportProgress(99, DataContext.Current.Translations.fenladex_saving_model_to_disk);

                        // This is the last cancellation point. Cancelling here still ends in
                        // Rollback, since the commit flag is set only after the save below.
                        if (_syncBackgroundWorker.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }

                        instant = DateTime.UtcNow;

                        // Only when this final repository save returns does the completion switch
                        // to Commit; a failure here goes to the outer catch with Rollback still
                        // set.
                        Utility.Current.SaveWorkbookRepository(
                            owner,
                            executionOptions,
                            swc,
                            _workbook);

                        // Do not rollback but commit from this moment.
                        dbTransactionCompletion = TransactionCompletion.Commit;

                        var saveDuration = DateTime.UtcNow - instant;
                        var saveDurationMSec = (int)saveDuration.TotalMilliseconds;
                        DraritixTrace.WriteLine(owner, executionOptions, "Saving workbook and commit data took {0:N0} ms.".FormatSafe(saveDurationMSec), "itgensdf139", logLevel: LoggingLevel.Info, durationMs: saveDurationMSec);

                        var sheetOperationInstant = DateTime.UtcNow;
                        // Compares positions with the map taken before the download. A position
                        // that did not exist before, such as a sheet at position 9 when only 8
                        // existed, is traced as original deleted. Mismatches only produce
                        // warnings.
                        foreach (Worksheet worksheet in _workbook.Worksheets)
                        {
                            if (sheetOrderPre.TryGetValue(worksheet.Index, out var nameWorkSheetOrig))
                            {
                                if (worksheet.Name == nameWorkSheetOrig)
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, "Post-operation worksheet order CORRECT: {0} '{1}'".FormatSafe(worksheet.Index, worksheet.Name), "itgensdf146", logLevel: LoggingLevel.Info);
                                }
                                else
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, ">>> Post-operation worksheet order NOT CORRECT: {0} '{1}' (original: '{2}')".FormatSafe(worksheet.Index, worksheet.Name, nameWorkSheetOrig), "itgensdf147", logLevel: LoggingLevel.Warning);
                                }
                            }
                            else
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, ">>> Post-operation worksheet order NOT CORRECT: {0} '{1}' (original deleted)".FormatSafe(worksheet.Index, worksheet.Name), "itgensdf148", logLevel: LoggingLevel.Warning);
                            }
                        }

                        var sheetOperationDuration     = DateTime.UtcNow - sheetOperationInstant;
                        var sheetOperationDurationMSec = (int)sheetOperationDuration.TotalMilliseconds;
                        DraritixTrace.WriteLine(owner, executionOptions, "Resetting properties took {0:N0} ms.".FormatSafe(sheetOperationDurationMSec), "itgensdf149", logLevel: LoggingLevel.Info, durationMs: sheetOperationDurationMSec);

                        // 100 is reported only after every step, including the final save, has
                        // completed.
                        _syncBackgroundWorker.ReportProgress(100, DataContext.Current.Translations.fenladex_synchronization_complete);
                    }
                }
                catch (Exception e1)
                {
                    try
                    {
                        // On failure, the pre-download sheet backups are handed to cleanup. If
                        // cleanup itself fails, both exceptions are wrapped in an
                        // AggregateException inside a validation error, which is thrown from here.
                        CleanupBackupDownloadSheet(rangeByNameBeforeOperation, worksheetByNameBeforeOperation);
                    }
                    catch (Exception e2)
                    {
                        var aggregate = new AggregateException(e1, e2);
                        throw new ValidationException(owner, executionOptions, "itgensdf073", DataContext.Current.Translations.fenladex_sdf073_message, DataContext.Current.Translations.fenladex_sdf073_hint, null, null, aggregate);
                    }

                    // Otherwise the run is flagged as cancelled, and the first exception is passed
                    // to HandleGuiCallbackException rather than rethrown here.
                    e.Cancel = true;

                    HandleGuiCallbackException(owner, executionOptions, e1);
                    return;
                }
                finally
                {
                    try
                    {
                        // The after-download trigger runs on every exit of the try, including
                        // cancels, the No answer and failures. Its nested finally still runs the
                        // restore steps if the trigger throws.
                        DoTrigger(owner, executionOptions, "fenladex_control_model_triggers", TriggerType.AfterDownload, DataContext.Current.Translations.fenladex_on_after_download, null, null, ModelRepository.GetParameters(owner, executionOptions, _modelCache.Settings), _controlModel.mdl_on_after_download);
                    }
                    finally
                    {
                        // Always reactivate the calculation mode.
                        if (calculationChanged)
                        {
                            try
                            {
                                // Restores the calculation mode memorized before the try; a
                                // failure is tagged with the mode and rethrown.
                                excelApplication.Calculation = originalCalculation;
                            }
                            catch (Exception e1)
                            {
                                e1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-download-calculation-failure", @"change calculation to original value of '{0}'".FormatSafe(originalCalculation));
                                throw;
                            }
                        }

                        if (autoFillChanged)
                        {
                            try
                            {
                                excelApplication.AutoCorrect.AutoFillFormulasInLists = originalAutoFill;
                            }
                            catch (Exception e1)
                            {
                                e1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-download-auto-fill-failure", @"change auto-fill to original value of '{0}'".FormatSafe(originalAutoFill));
                                throw;
                            }
                        }

                        // Called after the Excel settings are restored, with the model cache and
                        // the working context, which is still open at this point.
                        Utility.Current.ProtectWorkbook(
                            owner,
                            executionOptions,
                            _workbook,
                            _modelCache,
                            swc);

                        try
                        {
                            // The sheet that was active at the start is activated again by name. A
                            // COM failure, for example when no sheet has that name any more,
                            // becomes an exception whose message names the sheet. The outer catch
                            // tags any failure with that name.
                            try
                            {
                                ((dynamic)_workbook.Sheets[activeSheetName]).Activate();
                            }
                            catch (COMException comException)
                            {
                                throw new DraritixSqlException(owner, executionOptions, "itgensdf057", DataContext.Current.Translations.fenladex_sdf057_message_par1.FormatSafe(activeSheetName), null, null, null, comException);
                            }
                        }
                        catch (Exception e1)
                        {
                            e1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-download-activate-sheet", activeSheetName);
                            throw;
                        }

                        // The trace shows the chosen completion: Commit only after the final save
                        // succeeded, Rollback otherwise.
                        DraritixTrace.WriteLine(owner, executionOptions, "End transaction by {0}".FormatSafe(dbTransactionCompletion), "itgensdf150", logLevel: LoggingLevel.Info);

                        if (insideTransaction)
                        {
                            // EndTransaction runs last, after the workbook has been restored,
                            // protected and reactivated, and only when BeginTransaction was
                            // reached.
                            DataContext.Current.ActionProcedures.EndTransaction(owner, executionOptions, dbTransactionCompletion);
                        }
                    }
                }
            }
        }
    }
}
