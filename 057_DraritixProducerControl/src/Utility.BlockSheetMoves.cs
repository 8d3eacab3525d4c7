/*
 * Keeps model blocks tied to Excel worksheets, and reads or locks their cells. A block's Z
 * position is a one-based sheet number, counted over the workbook's worksheets in order while
 * skipping backup and model worksheets. MoveBlocksNewSheet, MoveBlocksDeleteSheet and
 * CheckBlockPositionsValid each rebuild that count and, after asking the user, rewrite the Z
 * fields of the blocks from ModelRepository in place. GetRangeAsObjectset reads a block's cells
 * once per block code into a cache the caller supplies, guarded by staticLock. GetValue then reads
 * one cell from such an array by a zero-based offset. EnsureRangeLocked turns two points into a
 * range and hands it to a lock overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Office;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{
  public partial class Utility : UtilityBase
  {
    /// <summary>
    /// Returns the block's cell values together with the range's top-left corner. The cache is
    /// keyed by blk_code only, so a later call for the same code returns the first call's entry,
    /// including the Z taken from that first call's cellPoint, whatever cellPoint it passes.
    /// </summary>
    public KeyValuePair<object[,], Point3d> GetRangeAsObjectset(GlobalState owner, ExecutionOptions executionOptions, ModelCache modelCache, Microsoft.Office.Interop.Excel.Workbook workbook, Dictionary<string, KeyValuePair<object[,], Point3d>> valuesPerBlockCache, iea_blocks_v block, Point3d cellPoint)
    {
      KeyValuePair<object[,], Point3d> result;

      // Parallel callers share the cache, a plain dictionary, so it is read and filled under the
      // lock; each block code is read from Excel once and then served from the cache.
      lock (staticLock)
      {
        if (!valuesPerBlockCache.TryGetValue(block.blk_code, out result))
        {
          // The block goes through two steps: first it becomes a cube, then the cube becomes a
          // range label. GetExcelRange resolves that label, and the label is also written to the
          // trace.
          Cube blockCube = ConvertBlockToCube(owner, executionOptions, block);

          string areaLabel =
            ConvertCubeToExcelRangeLabel(
              owner,
              executionOptions,
              modelCache,
              workbook,
              blockCube);

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Getting range '{areaLabel}' for block '{block.blk_code}'",
            "itgenuct255",
            null, null, null, null,
            LoggingLevel.Debug);

          Range excelRange = GetExcelRange(owner, executionOptions, areaLabel);

          // The cached array comes from Excel's Value2 and is indexed from 1. The point stores
          // the range's top-left corner as X = column and Y = row, plus the Z of the cell point
          // passed on the call that filled the cache.
          // A range of one cell gives its value itself, not an array; it is held as a one-based
          // array of that one cell, as Excel gives larger ranges.
          object value2 = excelRange.Value2;
          object[,] values = value2 as object[,];
          if (values == null)
          {
            // Array.CreateInstance with lower bounds of 1 gives a 1-by-1 array indexed [1,1].
            // GetValue's +1 offsets therefore work the same for a single cell as for a larger
            // range.
            values = (object[,])Array.CreateInstance(typeof(object), new[] { 1, 1 }, new[] { 1, 1 });
            values[1, 1] = value2;
          }

          result =
            new KeyValuePair<object[,], Point3d>(
              values,
              new Point3d((long)excelRange.Column, (long)excelRange.Row, cellPoint.Z));

          // The entry is stored while the lock is still held. A parallel caller waiting for the
          // same code then finds it instead of reading Excel a second time.
          valuesPerBlockCache.AddSafe(owner, executionOptions, block.blk_code, result);
        }
      }

      return result;
    }

    public object GetValue(object[,] range, Point3d pointInRange)
    {
      // pointInRange is a zero-based offset from the range's top-left cell, with X as the column
      // and Y as the row. The array is indexed row first and from 1, so offset X = 2, Y = 0 reads
      // values[1, 3], the third cell of the first row.
      return range[pointInRange.Y + 1, pointInRange.X + 1];
    }

    /// <summary>
    /// Moves the blocks that are on the new position or further to the back since all blocks built from the previous sheet one forward.
    /// </summary>
    public void MoveBlocksNewSheet(GlobalState owner, ExecutionOptions executionOptions, Microsoft.Office.Interop.Excel.Workbook workbook, object newSheet, ModelCache modelCache)
    {
      if (workbook == null) throw new DraritixSystemException(owner, executionOptions, "itgenuty608", "Missing workbook.");
      if (modelCache == null) throw new DraritixSystemException(owner, executionOptions, "itgenuty609", "Missing model cache.");
      if (modelCache.Settings == null) throw new DraritixSystemException(owner, executionOptions, "itgenuty610", "Missing model database.");

      string insertedSheetName = GetSheetName(newSheet);

      // Backup and model worksheets are never counted, so inserting one changes no sheet number
      // and no block moves.
      if (Current.IsBackupWorksheet(owner, executionOptions, insertedSheetName) || Current.IsModelWorksheet(owner, executionOptions, insertedSheetName)) return;

      // Counts the counted sheets up to the inserted one to get its one-based number. With counted
      // sheets A and B before it, sheetNumber ends at 3. If the new sheet object is never matched,
      // the count runs one past the last counted sheet.
      int sheetNumber = 1;

      foreach (object currentSheet in workbook.Worksheets)
      {
        string currentSheetName = GetSheetName(currentSheet);

        if (Current.IsBackupWorksheet(owner, executionOptions, currentSheetName) || Current.IsModelWorksheet(owner, executionOptions, currentSheetName))
        {
          continue;
        }

        if (currentSheet == newSheet)
        {
          break;
        }

        sheetNumber++;
      }

      // A block whose min Z is null drops out, since a lifted comparison with null is false. The
      // blocks kept are those at or after the inserted sheet's number, which now sit one sheet
      // further back.
      iea_blocks_v[] blocksToMove = ModelRepository.GetBlocks(owner, executionOptions, modelCache.Settings).Where(i => i.blk_current_min_z >= sheetNumber).ToArray();

      if (blocksToMove.Length > 0)
      {
        string question =
          StringifyFormat.FormatSafe(
            DataContext.Current.Translations.fenladex_control_insert_blocks_p1,
            blocksToMove.Length);

        // Yes is passed as the default answer. A null result or a No leaves every block unchanged.
        var result = GenericUIHelper.AskQuestionYesNo(owner, executionOptions, null, question, null, null, MessageType.Question, QuestionResult.Yes, "itgenuty611");

        if (result.HasValue &&
            result.Value == QuestionResult.Yes)
        {
          foreach (iea_blocks_v block in blocksToMove)
          {
            long? newPositionZ = block.blk_current_min_z + 1;

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $@"Move block '{block.blk_code}' from Z-position {block.blk_current_min_z:N0} to {newPositionZ:N0} to compensate for new worksheet '{insertedSheetName}'.",
              "itgenuct256",
              null, null, null, null,
              LoggingLevel.Debug);

            // Start, current max and current min Z all receive min Z plus one. A block at Z 3 gets
            // 4 in all three fields.
            block.blk_start_position_z = block.blk_current_max_z = block.blk_current_min_z = newPositionZ;
          }
        }
      }
    }

    /// <summary>
    /// Moves the blocks that are on the new position or further back since all blocks built from the previous sheet one backward.
    /// </summary>
    public void MoveBlocksDeleteSheet(GlobalState owner, ExecutionOptions executionOptions, Microsoft.Office.Interop.Excel.Workbook workbook, string deletedSheetName, int? deletedSheetIndex, ModelCache modelCache)
    {
      if (workbook == null) throw new DraritixSystemException(owner, executionOptions, "itgenuty612", "Missing workbook.");
      if (modelCache == null) throw new DraritixSystemException(owner, executionOptions, "itgenuty613", "Missing model cache.");
      if (modelCache.Settings == null) throw new DraritixSystemException(owner, executionOptions, "itgenuty614", "Missing model database.");

      // As on insert, a backup or model worksheet was never counted, so removing it shifts
      // nothing.
      if (Current.IsBackupWorksheet(owner, executionOptions, deletedSheetName) || Current.IsModelWorksheet(owner, executionOptions, deletedSheetName)) return;

      int sheetNumber = 1;

      // Unlike the insert case, the sheet is found by comparing nullable indexes instead of sheet
      // objects. If no counted sheet carries deletedSheetIndex, sheetNumber ends one past the last
      // counted sheet, and only blocks beyond the current sheets are offered for moving.
      foreach (object currentSheet in workbook.Worksheets)
      {
        string currentSheetName = GetSheetName(currentSheet);
        int? currentSheetIndex = GetSheetIndex(currentSheet);

        if (Current.IsBackupWorksheet(owner, executionOptions, currentSheetName) || Current.IsModelWorksheet(owner, executionOptions, currentSheetName))
        {
          continue;
        }

        if (currentSheetIndex == deletedSheetIndex)
        {
          break;
        }

        sheetNumber++;
      }

      // Blocks with a null min Z are left out here too.
      iea_blocks_v[] blocksToMove = ModelRepository.GetBlocks(owner, executionOptions, modelCache.Settings).Where(i => i.blk_current_min_z >= sheetNumber).ToArray();

      if (blocksToMove.Length > 0)
      {
        string question =
          StringifyFormat.FormatSafe(
            DataContext.Current.Translations.fenladex_control_delete_blocks_p1,
            blocksToMove.Length);

        var result = GenericUIHelper.AskQuestionYesNo(owner, executionOptions, null, question, null, null, MessageType.Question, QuestionResult.Yes, "itgenuty615");

        if (result.HasValue &&
            result.Value == QuestionResult.Yes)
        {
          foreach (iea_blocks_v block in blocksToMove)
          {
            // With the deleted sheet counted second, blocks at Z 2 and Z 3 become Z 1 and Z 2. The
            // same three Z fields are overwritten as on insert.
            long? newPositionZ = block.blk_current_min_z - 1;

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $@"Move block '{block.blk_code}' from Z-position {block.blk_current_min_z:N0} to {newPositionZ:N0} to compensate for deleted worksheet '{deletedSheetName}'.",
              "itgenuct258",
              null, null, null, null,
              LoggingLevel.Debug);

            block.blk_start_position_z = block.blk_current_max_z = block.blk_current_min_z = newPositionZ;
          }
        }
      }
    }

    /// <summary>
    /// Checks validity of the block positions.
    /// </summary>
    public bool CheckBlockPositionsValid(GlobalState owner, ExecutionOptions executionOptions, Microsoft.Office.Interop.Excel.Workbook workbook, ModelCache modelCache)
    {
      // Compares each block's stored Z number with the sheet name stored next to it, and lets the
      // user repair mismatches. Returns false as soon as the user cancels or declines, or when a
      // block's sheet can be found neither by number nor by name. Otherwise it returns true.
      // Changes already made to earlier blocks stay in place even when false is returned.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Check that blocks are still located at the last assigned worksheet.",
        "itgenuct260",
        null, null, null, null,
        LoggingLevel.Debug);

      if (workbook == null) throw new DraritixSystemException(owner, executionOptions, "itgenuty605", "Missing workbook.");
      if (modelCache == null) throw new DraritixSystemException(owner, executionOptions, "itgenuty606", "Missing model cache.");
      if (modelCache.Settings == null) throw new DraritixSystemException(owner, executionOptions, "itgenuty607", "Missing model database.");

      Sheets sheets = workbook.Worksheets;

      // The two maps are inverses of each other, built over the counted sheets only. Excel sheet
      // names are unique within a workbook, so Add meets no duplicate name.
      Dictionary<string, long> sheetNumbersPerName = new Dictionary<string, long>();
      Dictionary<long, string> sheetNamesPerNumber = new Dictionary<long, string>();

      int sheetNumber = 1;

      StringBuilder sb = new StringBuilder(512);

      foreach (object currentSheet in sheets)
      {
        string currentSheetName = GetSheetName(currentSheet);

        if (Current.IsBackupWorksheet(owner, executionOptions, currentSheetName) || Current.IsModelWorksheet(owner, executionOptions, currentSheetName))
        {
          continue;
        }

        sheetNumbersPerName.Add(currentSheetName, sheetNumber);
        sheetNamesPerNumber.Add(sheetNumber, currentSheetName);

        // Each trace entry reads as number, colon, name, for example "1: Input". The entries are
        // joined by AppendSeparated with ", ".
        sb.AppendSeparated(sheetNumber, ", ");
        
        sb.Append(": ");
        sb.Append(currentSheetName);

        sheetNumber++;
      }

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Current sheets by number: " + sb + ".",
        "itgenuct261",
        null, null, null, null,
        LoggingLevel.Debug);

      foreach (iea_blocks_v block in ModelRepository.GetBlocks(owner, executionOptions, modelCache.Settings))
      {
        try
        {
          // Blocks without a min Z are not checked at all.
          if (block.blk_current_min_z.HasValue)
          {
            // Check on position.

            if (sheetNamesPerNumber.TryGetValue(block.blk_current_min_z.Value, out string currentSheetName))
            {
              // An empty or null stored name skips the comparison; the trace message below is
              // written and the block is left as it is.
              if (!string.IsNullOrEmpty(block.blk_current_min_z_name))
              {
                if (block.blk_current_min_z_name == currentSheetName)
                {
                  // Expected situation.

                  continue;
                }

                // The stored sheet still exists but now has another number, oldZNumber. The user
                // chooses between following the sheet and keeping the number.
                if (sheetNumbersPerName.TryGetValue(block.blk_current_min_z_name, out long oldZNumber))
                {
                  string question =
                    StringifyFormat.FormatSafe(
                      DataContext.Current.Translations.fenladex_control_renumber_block_index_p5,
                      block.blk_code,
                      block.blk_current_min_z,
                      block.blk_current_min_z_name,
                      currentSheetName,
                      oldZNumber
                    );

                  var result =
                    GenericUIHelper.AskQuestionYesNoCancel(
                      owner,
                      executionOptions,
                      null,
                      question,
                      null,
                      null,
                      MessageType.Question,
                      QuestionResult.Yes,
                      "itgenuty601");

                  // No answer skips this block, and the check goes on with the next one.
                  if (!result.HasValue)
                  {
                    continue;
                  }

                  switch (result.Value)
                  {
                    // Yes moves all three Z fields to the sheet's new number. No keeps the number
                    // and records the name of the sheet now found there. Cancel ends the whole
                    // check with false.
                    case QuestionResult.Yes:
                      block.blk_start_position_z =
                        block.blk_current_max_z = block.blk_current_min_z = oldZNumber;
                      break;
                    case QuestionResult.No:
                      block.blk_current_min_z_name = currentSheetName;
                      break;
                    case QuestionResult.Cancel:
                      return false;
                    default:
                      continue;
                  }

                  continue;
                }

                // The stored sheet no longer exists. Yes adopts the sheet now at the block's
                // number; No ends the check with false.
                string question2 =
                  StringifyFormat.FormatSafe(
                    DataContext.Current.Translations.fenladex_control_move_block_p4,
                    block.blk_code,
                    block.blk_current_min_z,
                    block.blk_current_min_z_name,
                    currentSheetName
                  );

                var result2 =
                  GenericUIHelper.AskQuestionYesNo(
                    owner,
                    executionOptions,
                    null,
                    question2,
                    null,
                    null,
                    MessageType.Question,
                    QuestionResult.Yes,
                    "itgenuty602");

                // No answer skips this block.
                if (!result2.HasValue)
                {
                  continue;
                }

                switch (result2.Value)
                {
                  case QuestionResult.Yes:
                    block.blk_current_min_z_name = currentSheetName;
                    break;
                  case QuestionResult.No:
                    return false;
                  default:
                    continue;
                }

                continue;
              }

              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Block '" + block.blk_code + "' was never synchronized with a new release of Draritix Control that stores the worksheet names with the block. Check on position within Excel workbook skipped.",
                "itgenuct262",
                null, null, null, null,
                LoggingLevel.Debug);
            }
            else
            {
              // No name for this number.

              if (block.blk_current_min_z_name != null && sheetNumbersPerName.TryGetValue(block.blk_current_min_z_name, out long oldZNumber))
              {
                // The block's number lies past the last counted sheet, but its stored sheet still
                // exists at oldZNumber, so the user may move the block there.
                string question =
                  StringifyFormat.FormatSafe(
                    DataContext.Current.Translations.fenladex_control_renumber_block_index_deleted_p4,
                    block.blk_code,
                    block.blk_current_min_z,
                    block.blk_current_min_z_name,
                    oldZNumber);

                var result = GenericUIHelper.AskQuestionYesNoCancel(
                  owner,
                  executionOptions,
                  null,
                  question,
                  null,
                  null,
                  MessageType.Question,
                  QuestionResult.Yes,
                  "itgenuty603");

                if (!result.HasValue)
                {
                  continue;
                }

                switch (result.Value)
                {
                  case QuestionResult.Yes:
                    block.blk_start_position_z =
                      block.blk_current_max_z = block.blk_current_min_z = oldZNumber;
                    break;
                  // currentSheetName is null here because the number lookup above failed, so No
                  // sets the stored name to null.
                  case QuestionResult.No:
                    block.blk_current_min_z_name = currentSheetName;
                    break;
                  case QuestionResult.Cancel:
                    return false;
                  default:
                    continue;
                }
              }
              else
              {
                // Neither the block's number nor its stored name matches a counted sheet. The
                // error is reported and the check ends with false, and the blocks after this one
                // are not examined.
                string message =
                  StringifyFormat.FormatSafe(
                    DataContext.Current.Translations.fenladex_control_block_sheet_deleted_p3,
                    block.blk_code,
                    block.blk_current_min_z,
                    block.blk_current_min_z_name);

                GenericUIHelper.ReportMessage(
                  owner,
                  executionOptions,
                  null,
                  message,
                  null,
                  null,
                  MessageType.Error,
                  "itgenuty604");

                return false;
              }
            }
          }
        }
        catch (Exception ex)
        {
          // Records the failing block's code, Z number and stored name on the exception so an
          // outer handler can tell which block failed. The bare throw then rethrows it with its
          // original stack trace.
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-check-positions-valid-block-code", block.blk_code);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-check-positions-valid-block-current-z-number", block.blk_current_min_z);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-check-positions-valid-block-current-z-name", block.blk_current_min_z_name);

          throw;
        }
      }

      return true;
    }

    /// <summary>
    /// Ensures the range is locked.
    /// </summary>
    public void EnsureRangeLocked(GlobalState owner, ExecutionOptions executionOptions, ModelCache modelCache, Microsoft.Office.Interop.Excel.Workbook workbook, Point3d columnStartPoint, Point3d columnEndPoint)
    {
      try
      {
        // The two points become a Cube, with null as its third argument, and then a range label.
        // GetExcelRange resolves the label, and the range overload of EnsureRangeLocked does the
        // actual locking.
        var areaLabel =
          Current.ConvertCubeToExcelRangeLabel(
            owner,
            executionOptions,
            modelCache,
            workbook,
            new Cube(columnStartPoint, columnEndPoint, null));

        DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Locking down the range '{areaLabel}'.",
              "itgenuct263",
              null, null, null, null,
              LoggingLevel.Debug);

        Range range = Current.GetExcelRange(owner, executionOptions, areaLabel);

        EnsureRangeLocked(owner, executionOptions, range);
      }
      catch (Exception ex)
      {
        // The null-conditional calls record null for a missing point, so adding context cannot
        // itself throw inside the handler. The original exception is then rethrown unchanged.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-lock-range-point-start", columnStartPoint?.ToString());
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-lock-range-point-end", columnEndPoint?.ToString());

        throw;
      }
    }
  }
}
