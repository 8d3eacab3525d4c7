/*
 * Copies downloaded database rows for one block into an Excel workbook, and restores backup
 * worksheets onto their original sheets. SyncDownloadRows sizes a paste array from the block's
 * repeat directions. SyncDownloadRow then fills that array and a shared per-row metadata array,
 * one row at a time or through Parallel.For. Afterwards, cell comments are applied from the
 * metadata in one thread, and the whole paste array is written into the block's inner border in a
 * single call. AdjustNumberOfThreads chooses the degree of parallelism from privilege, license,
 * row count, core count and a configured maximum. CleanupBackupDownloadSheet copies each backup
 * sheet's used range back onto its database sheet.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

using Draritix.Basics;
using Draritix.Data.Providers;
using Draritix.Producer.Export;
using Draritix.Producer.ExportToPdf.Translations;
using Draritix.Producer.Office;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Properties;
using Draritix.Data;
using Draritix.Producer.Conversion;
using Draritix.Producer.DeliveryUxxx;
using Draritix.Producer.Import;
using Draritix.Producer.Publish.Translations;
using Infragistics.Win;
using Draritix.Producer.Preferences;
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using Task = System.Threading.Tasks.Task;

namespace Draritix.Producer.Control
{
  public partial class SyncToDatabaseForm : AdvancedForm
  {
    /// <summary>
    /// Restores every database/backup worksheet pair when backups are enabled. The backup's used
    /// range is copied to the same address on the database sheet, and the backup cells are then
    /// cleared while the backup sheet itself is kept.
    /// </summary>
    private void CleanupBackupDownloadSheet(
        Dictionary<string, string>               mappingDatabaseToBackup
      , Dictionary<string, Worksheet>            workSheetsByName
      )
    {
      // Nothing happens when backups are off or either dictionary is null.
      if (Utility.Current.CreateBackup && mappingDatabaseToBackup != null && workSheetsByName != null)
      {
        foreach (var keyValuePair in mappingDatabaseToBackup)
        {
          var databaseBlockName = keyValuePair.Key;
          var backupBlockName   = keyValuePair.Value;

          // A failure on one pair is logged and rethrown, so any pairs after it are not restored.
          try
          {
            // Both the database name and the backup name must be keys in workSheetsByName,
            // otherwise a system exception with its own code is raised.
            if (!workSheetsByName.ContainsKey(databaseBlockName))
              throw new DraritixSystemException(owner, executionOptions, "itgensdf061", "The worksheet '" + databaseBlockName + "' must be known as a mapped worksheet.");

            if (!workSheetsByName.ContainsKey(backupBlockName))
              throw new DraritixSystemException(owner, executionOptions, "itgensdf062", "The backup worksheet '" + backupBlockName + "' must be known as a mapped worksheet.");

            // Bad idea: when changing name in the Excel, the pointer by name is not updated. Could be referenced by ID but new interop module does not have this information available yet.
            var backupSheet   = workSheetsByName[backupBlockName];
            var databaseSheet = workSheetsByName[databaseBlockName];

            Range backupUsedRange   = backupSheet.UsedRange;
            // The backup's address label is reused on the database sheet, so restored values land
            // at the same cells they were backed up from.
            string title            = Utility.Current.ConvertExcelRangeToLabel(owner, executionOptions, backupUsedRange, false);

            DraritixTrace.WriteLine(
              owner, executionOptions
              , $"Restore range '{title}' on backup sheet '{backupBlockName}' to original sheet '{databaseBlockName}'."
              , $"itgensdf157"
              );

            Range pasteRange        = Utility.Current.GetExcelRangeWithinWorksheet(owner, executionOptions, databaseSheet, title, null);

            int columnCount = backupUsedRange.Columns.Count;
            long cellCount  = backupUsedRange.Rows.Count;
            // columnCount is promoted to long before multiplying, so large ranges do not overflow
            // int; e.g. 50 columns × 300,000 rows gives 15,000,000 cells, which triggers the
            // slow-restore warning below.
            long combinedCellCount  = columnCount * cellCount;
            DraritixTrace.WriteLine(
              owner, executionOptions
              , $"Copy backup sheet '{backupSheet.Name}' from '{title}' to original sheet '{databaseSheet.Name}' as '{title}' ({combinedCellCount:N0} cells)."
              , $"itgensdf158"
              , quantity: combinedCellCount
              );

            if (combinedCellCount>10000000)
            {
              DraritixTrace.WriteLine(
                owner, executionOptions
                , $"Warning, this restore of a backup can take a long time. Typically 1 second per 1 million cells."
                , $"itgensdf159");
            }

            // The used range is cleared only after CopyRange returns; if the copy throws, the
            // backup cells stay intact.
            Utility.Current.CopyRange(owner, executionOptions, backupUsedRange, pasteRange);

            // - Do not delete backup sheet afterwards, this can be corrupt.
            // - Clear backup range.
            backupUsedRange.Clear();
          }
          catch (Exception exception)
          {
            DraritixTrace.WriteLine(
                owner, executionOptions
              , $"Restore from '{backupBlockName}' to '{databaseBlockName}' failed: {exception}"
              , $"itgensdf160"
              , loggingLevel: LoggingLevel.Error
              );

            // Bare throw keeps the original stack trace for the caller.
            throw;
          }
        }
      }
    }



    /// <summary>
    /// Fills one block's rows from resultTable into Excel. The row fill, the metadata comments and
    /// the final bulk paste must run in this order, because the comment pass and the paste read the
    /// arrays filled by SyncDownloadRow. The first progress report uses step × currentBlock, and
    /// the closing report uses step × (currentBlock + 1).
    /// </summary>
    private void SyncDownloadRows(
        Draritix.Basics.GlobalState       owner
      , Draritix.Basics.ExecutionOptions  executionOptions
      , SystemWorkingContext               context
      , iea_blocks_v                       block
      , long                               numberOfRows
      , long                               fakeRowCount
      , int                                numberOfColumns
      , ResultSet                          resultTable
      , decimal                            step
      , int                                currentBlock
      , int                                idColumnNumber
      , int                                transactionColumnNumber
      , Point3d                            dataStartPoint
      , Dictionary<string, DatabaseColumn> additionalSelectFields
      , Dictionary<string, iea_fields_v>   fieldsByNameDictionary
      , Dictionary<string, Cube>           columnBeginAndEndPoints
      , Dictionary<string, iea_blocks_v>   blocksByCodeDictionary
      , List<iea_fields_v>                 fields
      , Dictionary<string, Cube>           blockDimensions
      , ConcurrentBag<ExpressionChange>    expressionFieldForCheckPendingChange
      , Cube                               innerBorder
      )
    {
      // Values for the bulk paste, indexed by row and column in the orientation chosen below; null
      // means no bulk paste.
      object[,] excelValuesPasteArray;

      // Column 0 holds a row's cell label and column 1 its comment text; a null comment leaves the
      // cell without a comment.
      String[,] metadataCellContents;

      try
      {
        // Block may have no fields at all.
        excelValuesPasteArray = null;
        // Every layout writes each row's start cell and key text here (SyncDownloadRow needs it).
        metadataCellContents = new string[numberOfRows+fakeRowCount, 2];
        // A paste array exists only when neither repeat direction is Records and the block is not
        // the debug formula block. Otherwise it stays null, and the paste below is skipped.
        if (block.blk_repeat_rows_along == iea_blocks_vBlk_repeat_rows_along.Fields || block.blk_repeat_rows_along == iea_blocks_vBlk_repeat_rows_along.Neither)
        {
          // Records in either direction, or the debug formula block, leaves the paste array null.
          if (block.blk_repeat_columns_along == iea_blocks_vBlk_repeat_columns_along.Fields || block.blk_repeat_columns_along == iea_blocks_vBlk_repeat_columns_along.Neither)
          {
            if (!block.blk_code.Equals(Utility.Current.DebugFormulaBlock))
            {
              // Orientation follows the column direction; e.g. 10 rows plus 2 fake rows and 5
              // columns give [12,5] for Fields and [5,12] for Neither.
              if (block.blk_repeat_columns_along == iea_blocks_vBlk_repeat_columns_along.Fields)
              {
                excelValuesPasteArray = new object[numberOfRows+fakeRowCount, numberOfColumns];
              }
              else
              {
                excelValuesPasteArray = new object[numberOfColumns, numberOfRows+fakeRowCount];
              }
            }
          }
        }

        // With zero rows the fill and comment passes are skipped, but progress is still reported
        // and an allocated paste array is still pasted.
        if (numberOfRows > 0)
        {
          {
            long maximumNumberOfThreadsEffective = AdjustNumberOfThreads(owner, executionOptions, numberOfRows, out string messageDetail);

            string tekst = StringifyFormat.FormatSafe("{0}{1} {2}", messageDetail, Draritix.Producer.Data.DataContext.Current.Translations.fenladex_colon_as_separator, this.GetBlockTitle(block));

            // Convert.ToInt32 rounds half to even, so step 2.5 at block 3 adds 7.5 → 8 to
            // DOWNLOAD_PERCENTAGE.
            _syncBackgroundWorker.ReportProgress(DOWNLOAD_PERCENTAGE + Convert.ToInt32(step * ((decimal) currentBlock)), tekst);

            DraritixTrace.WriteLine(
                owner, executionOptions
              , $"Prepare 2-dimensional array with {numberOfRows:N0} rows of facts using {maximumNumberOfThreadsEffective:N0} threads for direct pasting."
              , $"itgensdf161"
              , quantity: numberOfRows
              );

            // The estimate is only traced; it does not affect how rows are processed.
            long                    resultTableSizeEstimateBytes    = resultTable.Data.GetEstimateSizeBytesUncompressed(owner, executionOptions);

            DraritixTrace.WriteLine(
                owner, executionOptions
              , $"Estimated size of result table is {resultTableSizeEstimateBytes:N0} bytes."
              , $"itgensdf145"
              , quantity: resultTableSizeEstimateBytes
              );

            Dictionary<string, DatabaseColumn>
                                    fieldDefinitionsByName = new Dictionary<string, DatabaseColumn>(resultTable.Fields.Count);

            Dictionary<string, int> idByFieldName  = new Dictionary<string, int>(resultTable.Fields.Count);

            // Each result field name is mapped both to its column definition and to its position,
            // so SyncDownloadRow can look columns up by name.
            for (var idx = 0; idx < resultTable.Fields.Count; idx++)
            {
              var field = resultTable.Fields[idx];
              fieldDefinitionsByName. AddSafe(owner, executionOptions, field.Name, field);
              idByFieldName .AddSafe(owner, executionOptions, field.Name, idx);
            }

            // _rowsDownloaded is reset before rows are filled.
            _rowsDownloaded = 0L;

            // Up to 1,000 rows always run serially; e.g. 1,000 rows allow 1000/128 = 7 threads,
            // but the loop still stays single-threaded.
            if (maximumNumberOfThreadsEffective == 1 || numberOfRows <= 1000L)
            {
              for (long rowNumberPhysical = 0; rowNumberPhysical < numberOfRows; rowNumberPhysical++)
                SyncDownloadRow(
                    owner, executionOptions
                  , context
                  , rowNumberPhysical
                  , block
                  , numberOfRows
                  , fakeRowCount
                  , numberOfColumns
                  , resultTable
                  , step
                  , currentBlock
                  , idColumnNumber
                  , transactionColumnNumber
                  , dataStartPoint
                  , additionalSelectFields
                  , fieldsByNameDictionary
                  , columnBeginAndEndPoints
                  , blocksByCodeDictionary
                  , fields
                  , blockDimensions
                  , expressionFieldForCheckPendingChange
                  , innerBorder
                  , null
                  , fieldDefinitionsByName
                  , idByFieldName
                  , excelValuesPasteArray
                  , metadataCellContents);
            }
            else
            {
              // Each iteration handles one row index from 0 to numberOfRows − 1 and writes into
              // the shared arrays at that index. Task.CurrentId is passed here, while the serial
              // path passes null.
              Parallel.For(0, numberOfRows
                  , new ParallelOptions() { MaxDegreeOfParallelism = (int)maximumNumberOfThreadsEffective }
                  , rowNumberPhysicalFloat =>
                SyncDownloadRow(
                    owner, executionOptions
                  , context
                  , rowNumberPhysicalFloat
                  , block
                  , numberOfRows
                  , fakeRowCount
                  , numberOfColumns
                  , resultTable
                  , step
                  , currentBlock
                  , idColumnNumber
                  , transactionColumnNumber
                  , dataStartPoint
                  , additionalSelectFields
                  , fieldsByNameDictionary
                  , columnBeginAndEndPoints
                  , blocksByCodeDictionary
                  , fields
                  , blockDimensions
                  , expressionFieldForCheckPendingChange
                  , innerBorder
                  , Task.CurrentId
                  , fieldDefinitionsByName
                  , idByFieldName
                  , excelValuesPasteArray
                  , metadataCellContents
                  ));
            }

            DraritixTrace.WriteLine(
                owner, executionOptions
              , $"Set metadata on {numberOfRows:N0} cells in a single thread."
              , $"itgensdf143"
              , quantity: numberOfRows
              );

            int numberOfClears = 0;
            int numberOfSets   = 0;

            var roundStart  = DateTime.UtcNow;
            // A fresh working context for the workbook also replaces context, so calls inside this
            // block use it; it is disposed when the block ends.
            using (SystemWorkingContext mitigatedContext = context = Utility.Current.CreateSystemWorkingContext(owner, executionOptions, _workbook, context))
            {
              // The workbook is unlocked before any comment is cleared or added.
              context.EnsureWorkbookUnlocked(owner, executionOptions);

              // Only real rows are visited; fake rows have no metadata pass here.
              for (long loopcount = 0; loopcount < numberOfRows; loopcount++)
              {
                string title   = metadataCellContents[loopcount, 0];
                string comment = metadataCellContents[loopcount, 1];

                Range range    = Utility.Current.GetExcelRange(owner, executionOptions, title, null);

                // An existing comment is always removed first. A row without new metadata ends up
                // with no comment, and a row with metadata carries only the new text.
                if (range.Comment != null)
                {
                  range.ClearComments();
                  numberOfClears++;
                }

                if (comment != null)
                {
                  range.AddComment(comment);
                  numberOfSets++;
                }
              }
            }

            // The duration covers only the comment pass and is reported alongside the clear and
            // set counts.
            int clearsSetsDurationMilliseconds = (int)(DateTime.UtcNow-roundStart).TotalMilliseconds;

            DraritixTrace.WriteLine(
                owner, executionOptions
              , $"Set metadata on {numberOfRows:N0} rows resulted in {numberOfClears:N0} clears and {numberOfSets:N0} sets."
              , $"itgensdf144"
              , quantity: numberOfRows
              , durationMs: clearsSetsDurationMilliseconds
              );
          }
        }

        // Progress for the finished block; the row count appears as both done and total.
        _syncBackgroundWorker.ReportProgress(DOWNLOAD_PERCENTAGE + Convert.ToInt32(step * ((decimal)(currentBlock+1))), StringifyFormat.FormatSafe("{0}{1} {2} ({3:N0}/{4:N0})", Draritix.Producer.Data.DataContext.Current.Translations.fenladex_synchronizing_filling_rows, Draritix.Producer.Data.DataContext.Current.Translations.fenladex_colon_as_separator, this.GetBlockTitle(block), resultTable.Data.Count, resultTable.Data.Count));

        if (excelValuesPasteArray != null)
        {
          // The target address spans the inner border's minimum to maximum point, matching the
          // paste array's extent.
          string labelWithinWorksheet = Utility.Current.ConvertXyzToExcelRangeLabel(owner, executionOptions, _modelCache, _workbook, innerBorder.MinPoint.X, innerBorder.MinPoint.Y, innerBorder.MinPoint.Z, innerBorder.MaxPoint.X, innerBorder.MaxPoint.Y, innerBorder.MaxPoint.Z, false, false);

          // The whole block is written in one call instead of cell by cell.
          Utility.Current.SetExcelRangeValues(owner, executionOptions, _modelCache, _workbook, Utility.Current.GetExcelRange(owner, executionOptions, labelWithinWorksheet, null), excelValuesPasteArray);

          // When fake rows exist, comments are cleared on the single cell at the data start point.
          if (fakeRowCount>0L)
          {
            DraritixTrace.WriteLine(
              owner, executionOptions
              , $"Clear comments on rows."
              , $"itgensdf170"
              , quantity: fakeRowCount
              );

            Utility.Current.GetExcelRange(owner, executionOptions, Utility.Current.ConvertPointToExcelRange(owner, executionOptions, _modelCache, _workbook, dataStartPoint, false), null).ClearComments();
          }
        }
      }
      catch (Exception e)
      {
        // Call arguments are attached to the exception for diagnosis. The null-conditional reads
        // keep this step from failing itself when block, dataStartPoint or innerBorder is null.
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-download-row-blk-code", block?.blk_code, false);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-download-row-number-rows", numberOfRows, false);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-download-row-fake-row-count", fakeRowCount, false);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-download-row-number-columns", numberOfColumns, false);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-download-row-step", step, false);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-download-row-current-block", currentBlock, false);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-download-row-id-colnumber", idColumnNumber, false);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-download-row-txn-colnumber", transactionColumnNumber, false);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-download-row-datastartpoint", dataStartPoint?.ToString(), false);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-download-row-innerborder", innerBorder?.ToString(), false);

        // Rethrown unchanged, carrying the added data to the caller.
        throw;
      }
    }

    /// <summary>
    /// Returns how many threads to use for the row fill, and through messageDetail the progress
    /// text to show. Users without the privilege or without the DraritixSqlParallel license always
    /// get 1 thread.
    /// </summary>
    private long AdjustNumberOfThreads(GlobalState fOwner, ExecutionOptions fExecutionOptions, long rows, out string messageDetail)
    {
      // Default: 1 draad.
      if (!Utility.Current.IsUserPrivileged(fOwner, fExecutionOptions, "fenladex_sql_parallel_queries"))
      {
        messageDetail = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_synchronizing;
        return 1;
      }

      if (!Draritix.Basics.LicenseUtility.IsModuleLicensed(fOwner, fExecutionOptions, "DraritixSqlParallel"))
      {
        messageDetail = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_synchronizing;
        return 1;
      }

      int logicalCoreCount = ApplicationHelper.LogicalCoreCount;

      // One thread per 128 rows, clamped to at least 1 and at most the logical core count; e.g.
      // 50,000 rows → 390 → 8 on 8 cores → 4 if the maximum is 4.
      long result = rows/128;

      if (result<1)
      {
        result = 1;
      }

      if (result>logicalCoreCount)
      {
        result = logicalCoreCount;
      }

      // Always limit in license.
      if (result>Utility.Current.MaximumNumberOfThreads)
      {
        result = Utility.Current.MaximumNumberOfThreads;
      }

      // Only a result other than 1 produces the text that includes the thread count.
      if (result!=1)
      {
        messageDetail = StringifyFormat.FormatSafe(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_synchronizing_starting_threads, result);
      }
      else
      {
        messageDetail = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_synchronizing;
      }

      return result;
    }
  }
}
