/*
 * Adds a row to a block laid out on a three-dimensional cell grid, or re-marks existing rows as
 * new, where each block has an axis and a direction for its repeated rows and another pair for its
 * columns. AddRowToBlock grows the block's outer border by one slice and has AdjustBlockDimensions
 * apply it. It then unlocks and selects the new row and records a pending change flagged
 * Insert_as_new, whose id is written into a comment on the row's anchor cell. MarkRowAsNew walks
 * the selected rows, deletes any pending change matching the object id in the anchor cell's
 * comment, clears that comment and passes every cell value through BindingManagerDataManager. Both
 * methods use GetColumnAnchorPoint to find a row's first cell in column order, and both set
 * SystemCurrentlyWorking and unprotect the workbook before editing, then reset them in finally.
 */
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;

using System;
using System.Linq;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// Contains functions often used throughout this application.
  /// </summary>
  public partial class Utility : UtilityBase
  {
    /// <summary>
    /// Adds a row to a block.
    /// </summary>
    public void AddRowToBlock(Workbook workbook, iea_blocks_v block, Point3d desiredStartPoint)
    {
      try
      {                                                   
        // Nothing happens while the model cache is in edit mode, but the finally block still
        // clears the working flag and protects the workbook.
        var modelCache = Current.GetModelCache(workbook);
        if (!modelCache.EditMode)
        {
          var cubeOuter = Current.GetOuterBorderFromBlock(block);
          var cubeOuterNew = cubeOuter.Clone();
          var cubeInner = Current.GetInnerBorderFromBlock(block);
          // A start point that is missing or lies outside the inner border is replaced by one from
          // GetRepeatedBlockPoint along the row axis, so the new row always has an anchor.
          if (desiredStartPoint == null 
            || !Current.Intersects(Current.GetInnerBorderFromBlock(block), desiredStartPoint))
          {
            desiredStartPoint
              = GetRepeatedBlockPoint
              (
                cubeOuter, 
                block, 
                block.blk_repeat_rows_along, 
                block.blk_repeat_rows_direction,
                true
              );

          }

          // Grows the copied outer cube by one slice on the side the rows run toward, and
          // collapses the inner cube to that single new slice. For example, with rows
          // Beneath_one_another and Left_to_right, an outer Y of 3..10 and a start Y of 7, the
          // outer cube becomes 3..11 and the inner cube becomes Y 8..8. In the other direction the
          // outer cube becomes 2..10 and the inner cube becomes 7..7. An unmatched axis leaves
          // both cubes unchanged.
          switch (block.blk_repeat_rows_along)
          {
            case iea_blocks_vBlk_repeat_rows_along.Left_right:
              if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Left_to_right)
              {
                cubeOuterNew.MaxPoint.X += 1;
                cubeInner.MaxPoint.X = cubeInner.MinPoint.X = desiredStartPoint.X + 1;
              }
              else
              {
                cubeOuterNew.MinPoint.X -= 1;
                cubeInner.MaxPoint.X = cubeInner.MinPoint.X = desiredStartPoint.X;
              }
              break;
            case iea_blocks_vBlk_repeat_rows_along.Beneath_one_another:
              if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Left_to_right)
              {
                cubeOuterNew.MaxPoint.Y += 1;
                cubeInner.MaxPoint.Y = cubeInner.MinPoint.Y = desiredStartPoint.Y + 1;
              }
              else
              {
                cubeOuterNew.MinPoint.Y -= 1;
                cubeInner.MaxPoint.Y = cubeInner.MinPoint.Y = desiredStartPoint.Y;
              }
              break;
            case iea_blocks_vBlk_repeat_rows_along.Before_after:
              if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Left_to_right)
              {
                cubeOuterNew.MaxPoint.Z += 1;
                cubeInner.MaxPoint.Z = cubeInner.MinPoint.Z = desiredStartPoint.Z + 1;
              }
              else
              {
                cubeOuterNew.MinPoint.Z -= 1;
                cubeInner.MaxPoint.Z = cubeInner.MinPoint.Z = desiredStartPoint.Z;
              }
              break;
          }

          // The flag is raised and protection lifted before any sheet edit. There is no catch, so
          // an exception propagates after finally restores both.
          Current.SystemCurrentlyWorking = true;
          Current.UnprotectWorkbook(workbook);

          // Gets both the old and the new outer cube, so it can work out the one-slice difference
          // at the start point.
          Current.AdjustBlockDimensions
          (
            modelCache,
            workbook,
            Current.GetBlocks(modelCache.Settings),
            block,
            cubeOuter,
            cubeOuterNew,
            desiredStartPoint
          );

          // cubeInner now spans only the new row, so this unlocks and selects just that row for
          // input.
          var szInner = Current.ConvertCubeToExcelRange(modelCache, workbook, cubeInner, true);

          var rangeInner = Current.GetExcelRange(szInner, null);
          rangeInner.Locked = false;
          rangeInner.Select();

          var pointInnerFirst 
            = Current.GetColumnAnchorPoint
            (
              block,
              cubeInner
            );

          // Records the new row as a pending insert. Its id goes into the anchor cell's comment,
          // which links the row to the change later.
          var pendingChange = Current.AddPendingChange(modelCache.Settings, block);
          pendingChange.pce_action = iea_pending_changes_vPce_action.Insert_as_new;

          var sz = Current.ConvertPointToExcelRange(modelCache, workbook, pointInnerFirst, true);

          Current.SetCommentText(null, null, pendingChange.pce_id, sz);

          // The borders are read again from the block rather than reusing cubeInner, which was
          // narrowed to one slice. Empty names skip the update.
          if (!String.IsNullOrEmpty(block.blk_named_range_data))
          {
            Current.SetNamedRange(modelCache, workbook, block.blk_named_range_data, Current.GetInnerBorderFromBlock(block));
          }

          if (!String.IsNullOrEmpty(block.blk_named_range_border))
          {
            Current.SetNamedRange(modelCache, workbook, block.blk_named_range_border, Current.GetOuterBorderFromBlock(block));
          }
        }
      }
      finally
      {
        // Runs on every path, including edit mode, so the flag always ends false and the workbook
        // protected.
        Current.SystemCurrentlyWorking = false;
        Current.ProtectWorkbook(workbook);
      }
    }

    /// <summary>
    /// Returns the first cell of a row in column order. It starts from the inner cube's minimum
    /// corner, so a Left_to_right direction leaves it unchanged, and any other direction moves that
    /// one axis to the maximum. For example, columns along Left_right with inner X 4..9 give X 9
    /// when the direction is not Left_to_right. An unmatched axis returns the minimum corner.
    /// </summary>
    private Point3d GetColumnAnchorPoint
      (
        iea_blocks_v block,
        Cube           cubeInner
      )
    {
      var pointInnerFirst = new Point3d(cubeInner.MinPoint.X, cubeInner.MinPoint.Y, cubeInner.MinPoint.Z);

      switch (block.blk_repeat_columns_along)
      {
        case iea_blocks_vBlk_repeat_columns_along.Left_right:
          if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Left_to_right)
          {
            pointInnerFirst.X = cubeInner.MinPoint.X;
          }
          else
          {
            pointInnerFirst.X = cubeInner.MaxPoint.X;
          }
          break;
        case iea_blocks_vBlk_repeat_columns_along.Beneath_one_another:
          if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Left_to_right)
          {
            pointInnerFirst.Y = cubeInner.MinPoint.Y;
          }
          else
          {
            pointInnerFirst.Y = cubeInner.MaxPoint.Y;
          }
          break;
        case iea_blocks_vBlk_repeat_columns_along.Before_after:
          if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Left_to_right)
          {
            pointInnerFirst.Z = cubeInner.MinPoint.Z;
          }
          else
          {
            pointInnerFirst.Z = cubeInner.MaxPoint.Z;
          }
          break;
      }

      return pointInnerFirst;
    }

    /// <summary>
    /// Marks the selected rows as "new" (insert as new).
    /// </summary>
    public void MarkRowAsNew(Workbook workbook, iea_blocks_v block, Cube selectedRows)
    {
      // Saved so that finally only undoes the flag and protection when this call was the one that
      // set them.
      var wasWorking = Current.SystemCurrentlyWorking;
      try
      {
        var modelCache = Current.GetModelCache(workbook);
        if (!modelCache.EditMode)
        {
          // While another operation is already working, the whole method does nothing.
          if (!Current.SystemCurrentlyWorking)
          {
            var cubeInner = Current.GetInnerBorderFromBlock(block);

            long dimRowMin = 0;
            long dimRowMax = 0;

            // Reads the selected span along the row axis. For example, rows Beneath_one_another
            // with a selection of Y 5..7 run three iterations, at Y 5, 6 and 7. The bounds come
            // from the selection as given. An unmatched axis leaves 0..0, so the loop runs once
            // over the inner cube unchanged.
            switch (block.blk_repeat_rows_along)
            {
              case iea_blocks_vBlk_repeat_rows_along.Left_right:
                dimRowMin = selectedRows.MinPoint.X;
                dimRowMax = selectedRows.MaxPoint.X;
                break;
              case iea_blocks_vBlk_repeat_rows_along.Beneath_one_another:
                dimRowMin = selectedRows.MinPoint.Y;
                dimRowMax = selectedRows.MaxPoint.Y;
                break;
              case iea_blocks_vBlk_repeat_rows_along.Before_after:
                dimRowMin = selectedRows.MinPoint.Z;
                dimRowMax = selectedRows.MaxPoint.Z;
                break;
            }

            Current.SystemCurrentlyWorking = true;
            Current.UnprotectWorkbook(workbook);

            for (var rowInner = dimRowMin;
                 rowInner <= dimRowMax;
                 rowInner++)
            {
              // Each iteration clones the full inner border and narrows it to the current row
              // along the row axis.
              var pointInner = cubeInner.Clone();

              switch (block.blk_repeat_rows_along)
              {
                case iea_blocks_vBlk_repeat_rows_along.Left_right:
                  pointInner.MinPoint.X = pointInner.MaxPoint.X = rowInner;
                  break;
                case iea_blocks_vBlk_repeat_rows_along.Beneath_one_another:
                  pointInner.MinPoint.Y = pointInner.MaxPoint.Y = rowInner;
                  break;
                case iea_blocks_vBlk_repeat_rows_along.Before_after:
                  pointInner.MinPoint.Z = pointInner.MaxPoint.Z = rowInner;
                  break;
              }

              var pointInnerFirst
                = Current.GetColumnAnchorPoint
                (
                  block,
                  pointInner
                );

              var rangeFullDataName
                = Current.ConvertPointToExcelRange
                (
                  modelCache,
                  workbook,
                  pointInnerFirst,
                  true
                );

              // A cell without a comment has nothing to undo and skips straight to clearing.
              var excelRangeFirstCommentChecker = Current.GetExcelRange(rangeFullDataName, null);
              if (excelRangeFirstCommentChecker.Comment != null)
              {
                // Calling Text with all arguments missing reads the whole comment without changing
                // it.
                var oldInformation = excelRangeFirstCommentChecker.Comment.Text(Type.Missing, Type.Missing, Type.Missing);

                if (!String.IsNullOrEmpty(oldInformation))
                {
                  string
                    entityName;

                  decimal?
                    id,
                    objectID;

                  iea_fields_v ivc;

                  // Parses the comment text into entity name, id, object id and field. Only the
                  // object id is used here.
                  Current.GetFormattedCommentValues
                    (
                      modelCache,
                      block,
                      0,
                      oldInformation,
                      out entityName,
                      out id,
                      out objectID,
                      out ivc
                    );

                  if (objectID.HasValue)
                  {
                    var allPendingChanges = Current.GetPendingChanges(modelCache.Settings);

                    // Only the first pending change with this object id is deleted.
                    var pendingChange
                      = allPendingChanges
                        .Where(p => p.pce_object_id == objectID)
                        .FirstOrDefault();

                    if (pendingChange != null)
                    {
                      Current.DeletePendingChange(modelCache.Settings, allPendingChanges, pendingChange);
                    }
                  }
                }
              }

              // Clears the anchor comment for every row, whether or not a pending change was
              // found.
              Current.SetCommentText(null, null, null, rangeFullDataName);

              long colMinimumIndex = 0;
              long colMaximumIndex = 0;

              // Covers the inner border's full width along the column axis. An unmatched axis
              // gives 0..0 and a single pass.
              switch (block.blk_repeat_columns_along)
              {
                case iea_blocks_vBlk_repeat_columns_along.Left_right:
                  colMinimumIndex = cubeInner.MinPoint.X;
                  colMaximumIndex = cubeInner.MaxPoint.X;
                  break;
                case iea_blocks_vBlk_repeat_columns_along.Beneath_one_another:
                  colMinimumIndex = cubeInner.MinPoint.Y;
                  colMaximumIndex = cubeInner.MaxPoint.Y;
                  break;
                case iea_blocks_vBlk_repeat_columns_along.Before_after:
                  colMinimumIndex = cubeInner.MinPoint.Z;
                  colMaximumIndex = cubeInner.MaxPoint.Z;
                  break;
              }

              // Starts at the row's minimum corner and then moves only the column coordinate, so
              // each cell visited stays on the current row.
              var sourcePoint = pointInner.MinPoint;

              for (var colInnerIndex = colMinimumIndex; colInnerIndex <= colMaximumIndex; colInnerIndex++)
              {
                switch (block.blk_repeat_columns_along)
                {
                  case iea_blocks_vBlk_repeat_columns_along.Left_right:
                    sourcePoint.X = colInnerIndex;
                    break;
                  case iea_blocks_vBlk_repeat_columns_along.Beneath_one_another:
                    sourcePoint.Y = colInnerIndex;
                    break;
                  case iea_blocks_vBlk_repeat_columns_along.Before_after:
                    sourcePoint.Z = colInnerIndex;
                    break;
                }
                var sourceRangeFullName 
                  = Current.ConvertPointToExcelRange
                    (
                      modelCache,
                      workbook,
                      sourcePoint, 
                      true
                    );

                var excelRange = Current.GetExcelRange(sourceRangeFullName, null);
                // The cell's current Value2 is passed to BindingManagerDataManager for each cell
                // of the row, together with the block.
                var value2 = excelRange.Value2;

                Current.BindingManagerDataManager(workbook, excelRange, null, value2, block);
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Exceptions are reported through HandleUnexpectedException and not rethrown, unlike in
        // AddRowToBlock.
        Current.HandleUnexpectedException(ex, false);
      }
      finally
      {
        // Runs on every path, including when EditMode skipped the work, so the flag ends false and
        // the workbook protected, unless another operation had already set the flag on entry.
        if (!wasWorking)
        {
          Current.SystemCurrentlyWorking = false;
          Current.ProtectWorkbook(workbook);
        }
      }
    }
  }
}
