/*
 * Writes row edits from an Excel workbook back into a pending-change model, and maintains the cell
 * comments and workbook names that hold per-row metadata. MarkRowAsUpdated walks the selected rows
 * of a block. For each row it reads the block's data area from GetInnerBorderFromBlock, which
 * trims border widths off GetOuterBorderFromBlock, and drops any pending change named in the row's
 * metadata. It then rewrites the metadata comment through SetDatabaseRowMetadata and registers an
 * UPDATE pending change for every cell along the column axis. SetDatabaseRowMetadata edits
 * comments under refreshLock and stores the touched range in the shared lastRange field.
 * SetNamedRange checks a name with IsValidExcellName, then points an existing or new workbook name
 * at a cube's range.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Draritix.Basics;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{
  public partial class Utility: UtilityBase
  {
    /// <summary>
    /// Marks every cell of the selected rows as updated. The row axis comes from
    /// blk_repeat_rows_along and the column axis from blk_repeat_columns_along, and each is mapped
    /// to X, Y or Z. Nothing happens while the model cache is in edit mode.
    /// </summary>
    public void MarkRowAsUpdated(GlobalState owner, ExecutionOptions executionOptions, SystemWorkingContext context, Workbook workbook, iea_blocks_v block, Cube selectedRows)
    {
      try
      {
        // The arguments are checked before the try body does any work, and context is checked here
        // before the using block below reassigns it.
        if (context == null) throw new DraritixSystemException(owner, executionOptions, "itgenuty506", "Context cannot be null.");
        if (workbook == null) throw new DraritixSystemException(owner, executionOptions, "itgenuty153", "Workbook cannot be null.");
        if (block == null) throw new DraritixSystemException(owner, executionOptions, "itgenuty154", "Block cannot be null.");
        if (selectedRows == null) throw new DraritixSystemException(owner, executionOptions, "itgenuty155", "Selected rows cannot be null.");

        var modelCache = GetModelCache(owner, executionOptions, workbook);
        if (modelCache == null) throw new DraritixSystemException(owner, executionOptions, "itgenuty156", "Model cache cannot be null.");

        // The whole update is skipped in edit mode, so no pending changes are registered and no
        // comments are touched.
        if (!modelCache.EditMode)
        {
          // A block that does not allow updates is rejected with a translated message. The catch
          // at the end of this method still receives that exception.
          if (!block.blk_allow_update_flag)
          {
            throw new ValidationException(owner, executionOptions, "itgenuty016",
              Draritix.Producer.Data.DataContext.Current.Translations.fenladex_update_is_not_allowed);
          }

          // This is the block's data area without borders. Each row below is cut from a fresh
          // clone of this area.
          var blockCube = GetInnerBorderFromBlock(owner, executionOptions, block);

          // Make one or two dimensions single width.
          long repeatRowsAlongOuter = -1;
          // The names mean the lowest and highest row index of the selection on the row axis, not
          // nesting levels.
          long repeatRowsAlongInner = -1;

          // NONE maps to X, ROW to Y and COLUMN to Z. For example, ROW with a selection spanning Y
          // 5 to 7 gives the bounds 5 and 7, and so three row passes.
          switch (block.blk_repeat_rows_along)
          {
            case iea_blocks_vBlk_repeat_rows_along.NONE:
              repeatRowsAlongOuter = selectedRows.MinPoint.X;
              repeatRowsAlongInner = selectedRows.MaxPoint.X;
              break;

            case iea_blocks_vBlk_repeat_rows_along.ROW:
              repeatRowsAlongOuter = selectedRows.MinPoint.Y;
              repeatRowsAlongInner = selectedRows.MaxPoint.Y;
              break;

            case iea_blocks_vBlk_repeat_rows_along.COLUMN:
              repeatRowsAlongOuter = selectedRows.MinPoint.Z;
              repeatRowsAlongInner = selectedRows.MaxPoint.Z;
              break;

            default:
              throw new DraritixSystemException(owner, executionOptions, "itgenuty157",
                StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", block.blk_repeat_rows_along)
                );
          }

          // A nested working context is opened on top of the one passed in and disposed when the
          // loop ends. The parameter variable now refers to the nested context for every call
          // inside.
          using (context = Utility.Current.CreateSystemWorkingContext(
            owner
            , executionOptions
            , workbook
            , context
            ))
          {
            // The bounds are inclusive. If the lower bound exceeds the upper one, no row is
            // processed.
            for (var repeatRowCounter = repeatRowsAlongOuter; repeatRowCounter <= repeatRowsAlongInner; repeatRowCounter++)
            {
              // The area is cloned so that pinning the row axis does not change blockCube, which
              // later rows and the column bounds below still read.
              var phyDataCube = blockCube.Clone(owner, executionOptions);

              // This pins the row axis to the current index, so the clone becomes a one-row slice
              // of the block, such as Y 6 to 6 in the ROW example above.
              switch (block.blk_repeat_rows_along)
              {
                case iea_blocks_vBlk_repeat_rows_along.NONE:
                  phyDataCube.MinPoint.X = phyDataCube.MaxPoint.X = repeatRowCounter;
                  break;

                case iea_blocks_vBlk_repeat_rows_along.ROW:
                  phyDataCube.MinPoint.Y = phyDataCube.MaxPoint.Y = repeatRowCounter;
                  break;

                case iea_blocks_vBlk_repeat_rows_along.COLUMN:
                  phyDataCube.MinPoint.Z = phyDataCube.MaxPoint.Z = repeatRowCounter;
                  break;

                default:
                  throw new DraritixSystemException(owner, executionOptions, "itgenuty158",
                    StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", block.blk_repeat_rows_along)
                    );
              }

              // The final argument is passed as true. The resulting point locates the cell whose
              // comment or formula holds the row metadata.
              Point3d dataPoint = Copy3d(owner, executionOptions, phyDataCube, block, true);

              string rowMetadataRangeString = ConvertPointToExcelRange(owner, executionOptions, modelCache, workbook, dataPoint);

              // To remove control signs and meta information when available.
              var rowMetadataRange = GetExcelRange(
                owner
                , executionOptions
                , rowMetadataRangeString
                );

              // An empty result means the row carries no metadata, so there is no earlier pending
              // change to remove.
              var metadataText = GetCommentOrFormula(rowMetadataRange);

              // The metadata text is parsed into a primary key, a transaction timestamp and a
              // pending change id. Only the id is used here.
              if (!string.IsNullOrEmpty(metadataText))
              {
                GetFormattedRowMetadataText(
                  owner,
                  executionOptions,
                  modelCache,
                  block,
                  1,
                  metadataText,
                  out string primaryKeyValue,
                  out string txnUpdatedValue,
                  out decimal? pendingChangeId,
                  out iea_fields_v errorFieldName
                );

                // A pending change already recorded for this row is deleted before new ones are
                // registered, so the row's earlier pending change is replaced.
                if (pendingChangeId != null)
                {
                  var pendingChanges = ModelRepository.GetPendingChanges(owner, executionOptions, modelCache.Settings);

                  // Matches on pce_id. When no change has that id, nothing is deleted.
                  var row = pendingChanges
                    .Where(i => i.pce_id == pendingChangeId)
                    .FirstOrDefault();
                  if (row != null) ModelRepository.DeletePendingChange(owner, executionOptions, modelCache.Settings, pendingChanges, row);
                }
              }

              // The metadata comment is rewritten with no key, no timestamp and no pending change
              // id. Whether any comment remains depends on what FormatRowMetadataAsCommentText
              // returns for all-null input.
              SetDatabaseRowMetadata(owner, executionOptions, context, workbook, null, null, null, rowMetadataRangeString);

              // The column bounds come from the whole inner area of the block, not from the
              // selection, so every cell in the row is registered.
              long repeatColumnsAlongMax = -1;
              long repeatColumnsAlongMin = -1;

              switch (block.blk_repeat_columns_along)
              {
                case iea_blocks_vBlk_repeat_columns_along.NONE:
                  repeatColumnsAlongMin = blockCube.MinPoint.X;
                  repeatColumnsAlongMax = blockCube.MaxPoint.X;
                  break;

                case iea_blocks_vBlk_repeat_columns_along.ROW:
                  repeatColumnsAlongMin = blockCube.MinPoint.Y;
                  repeatColumnsAlongMax = blockCube.MaxPoint.Y;
                  break;

                case iea_blocks_vBlk_repeat_columns_along.COLUMN:
                  repeatColumnsAlongMin = blockCube.MinPoint.Z;
                  repeatColumnsAlongMax = blockCube.MaxPoint.Z;
                  break;

                default:
                  throw new DraritixSystemException(owner, executionOptions, "itgenuty159",
                    StringifyFormat.FormatSafe("Repeat columns along '{0}' is not a valid value.", block.blk_repeat_columns_along)
                    );
              }

              // The walk starts at the row slice's minimum point. Only the column axis is
              // overwritten below, so the row axis stays pinned to the current row.
              Point3d repeatColumnsCounter = phyDataCube.MinPoint;

              for (var columnCounter = repeatColumnsAlongMin; columnCounter <= repeatColumnsAlongMax; columnCounter++)
              {
                switch (block.blk_repeat_columns_along)
                {
                  case iea_blocks_vBlk_repeat_columns_along.NONE:
                    repeatColumnsCounter.X = columnCounter;
                    break;

                  case iea_blocks_vBlk_repeat_columns_along.ROW:
                    repeatColumnsCounter.Y = columnCounter;
                    break;

                  case iea_blocks_vBlk_repeat_columns_along.COLUMN:
                    repeatColumnsCounter.Z = columnCounter;
                    break;

                  default:
                    throw new DraritixSystemException(owner, executionOptions, "itgenuty160",
                      StringifyFormat.FormatSafe("Repeat columns along '{0}' is not a valid value.", block.blk_repeat_columns_along)
                      );
                }

                // Each pass resolves one cell address, and that cell's current Value2 is the value
                // passed to the pending change.
                string rangeString = ConvertPointToExcelRange(owner, executionOptions, modelCache, workbook, repeatColumnsCounter );
                var countingValue = GetExcelRange(owner, executionOptions, rangeString);

                // The old value is null and the new value is the cell's current content, tied to
                // this block.
                iea_pending_changes_v element = this.RegisterPendingChange(
                  owner
                  , executionOptions
                  , context
                  , workbook
                  , countingValue
                  , null
                  , countingValue.Value2
                  , block
                  );

                // A registered change that already carries another action is forced to UPDATE. A
                // null result leaves nothing to adjust.
                if (element != null)
                {
                  if (element.pce_action != iea_pending_changes_vPce_action.UPDATE)
                  {
                    element.pce_action = iea_pending_changes_vPce_action.UPDATE;
                  }
                }
              }
            }
          }
        }
      }
      catch (Exception excCaught)
      {
        // Every exception from the body, including the ValidationException above, goes to this
        // handler instead of being rethrown by this method.
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, excCaught);
      }
    }

    /// <summary>
    /// Returns the block's data area, which is its outer area shrunk by the six border widths.
    /// </summary>
    public Cube GetInnerBorderFromBlock(GlobalState owner, ExecutionOptions executionOptions, iea_blocks_v block)
    {
      if (block == null) throw new DraritixSystemException(owner, executionOptions, "itgenuty161", "Block cannot be null.");

      // A new Cube is built on every call, so the changes below never touch a cube held elsewhere.
      var outerBorder = GetOuterBorderFromBlock(owner, executionOptions, block);

      // Min moves inward and max moves inward. For example, an outer X of 1 to 10 with a left
      // width of 1 and a right width of 2 gives 2 to 8.
      outerBorder.MinPoint.X += block.blk_border_width_left;
      outerBorder.MaxPoint.X -= block.blk_border_width_right;

      outerBorder.MinPoint.Y += block.blk_border_width_top;
      outerBorder.MaxPoint.Y -= block.blk_border_width_bottom;

      outerBorder.MinPoint.Z += block.blk_border_width_front;
      outerBorder.MaxPoint.Z -= block.blk_border_width_behind;

      return outerBorder;
    }

    /// <summary>
    /// Returns the block's full current area. The six blk_current coordinates are either all unset,
    /// which falls back to the block itself, or all set.
    /// </summary>
    public Cube GetOuterBorderFromBlock(GlobalState owner, ExecutionOptions executionOptions, iea_blocks_v block)
    {
      if (block == null) throw new DraritixSystemException(owner, executionOptions,  "itgenuty162", "Block cannot be null.");

      // When no current coordinate is set, the cube comes from the Cube(block) constructor
      // instead.
      if (new[] {
        block.blk_current_min_x,
        block.blk_current_min_y,
        block.blk_current_min_z,
        block.blk_current_max_x,
        block.blk_current_max_y,
        block.blk_current_max_z} .All(i => !i.HasValue))
      {
        return new Cube(block);
      }

      // Reaching this check means at least one coordinate is set, so any unset one is a partial
      // range and is rejected.
      if (new[] {
        block.blk_current_min_x,
        block.blk_current_min_y,
        block.blk_current_min_z,
        block.blk_current_max_x,
        block.blk_current_max_y,
        block.blk_current_max_z
      } .Any(i => !i.HasValue))
      {
        // The tripled braces print literal braces around each coordinate triple in the message.
        throw new DraritixSystemException(owner, executionOptions, "itgenuty233",
          $"At least one value in the current range is not set on block {block.blk_code}: min {{{block.blk_current_min_x},{block.blk_current_min_y},{block.blk_current_min_z}}}, max {{{block.blk_current_max_x},{block.blk_current_max_y},{block.blk_current_max_z}}}.");
      }

      return new Cube(block.blk_current_min_x.Value, block.blk_current_min_y.Value, block.blk_current_min_z.Value, block.blk_current_max_x.Value, block.blk_current_max_y.Value, block.blk_current_max_z.Value, block);
    }

    #region Row metadata

    /// <summary>
    /// Replaces the metadata comment on one range with text built from the key, the timestamp and
    /// the pending change id.
    /// </summary>
    public void SetDatabaseRowMetadata(GlobalState owner, ExecutionOptions executionOptions, SystemWorkingContext context, Workbook workbook, string primaryKeyValue, string transactionLastUpdated, decimal? pendingChangeId, string rangeString)
    {
      if (context == null) throw new DraritixSystemException(owner, executionOptions, "itgenuty507", "Context cannot be null.");
      // An empty range string is rejected as well as null, because no range can be resolved from
      // it.
      if (string.IsNullOrEmpty(rangeString)) throw new DraritixSystemException(owner, executionOptions, "itgenuty163", "Range cannot be null.");

      // The id is passed as a string, or as null when no id was given. This formatting runs
      // outside the try, so a failure here gets no extra Data entries.
      string comment = FormatRowMetadataAsCommentText(
        owner,
        executionOptions,
        primaryKeyValue,
        transactionLastUpdated,
        pendingChangeId != null ? pendingChangeId.ToString() : null);

      try
      {
        // Comment edits are serialized on refreshLock, and lastRange is shared state that is
        // written only while holding it.
        lock (refreshLock)
        {
          lastRange = GetExcelRange(
            owner,
            executionOptions,
            rangeString
          );

          using (context = Utility.Current.CreateSystemWorkingContext(
            owner
            , executionOptions
            , workbook
            , context
          ))
          {
            // The workbook is unlocked before any comment change.
            context.EnsureWorkbookUnlocked(owner, executionOptions);

            // An existing comment is cleared first because only one comment can sit on a cell at a
            // time.
            if (lastRange.Comment != null)
            {
              lastRange.ClearComments();
            }

            // A null text leaves the range without a comment after the clear.
            if (comment != null)
            {
              lastRange.AddComment(comment);
            }
          }
        }
      }
      catch (Exception excCaught)
      {
        // The four inputs are attached to the exception's Data under fixed keys. The final false
        // argument is passed to AddOrKeepUntyped on every entry.
        excCaught.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-set-comment-id", primaryKeyValue, false);
        excCaught.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-set-comment-txn_updated", transactionLastUpdated, false);
        excCaught.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-set-comment-pce_id", pendingChangeId, false);
        excCaught.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-set-comment-range", rangeString, false);

        // A bare throw keeps the original stack trace.
        throw;
      }
    }

    #endregion Row metadata

    #region Named ranges

    /// <summary>
    /// A name is accepted only if it is non-empty, at most 255 characters long, and made of
    /// letters, digits, underscores and dots.
    /// </summary>
    private bool IsValidExcellName(GlobalState owner, ExecutionOptions executionOptions, string variableName)
    {
      if (String.IsNullOrEmpty(variableName))
      {
        return false;
      }

      // 255 is Excel's maximum length of a name.
      // https://docs.microsoft.com/en-us/office/vba/api/excel.name
      if (variableName.Length > 255)
      {
        return false;
      }

      // char.IsLetterOrDigit is Unicode-aware, so accented letters pass. For example, "Total_1.A"
      // is accepted and "My Range" is refused because of the space.
      if (variableName.Where(l => !char.IsLetterOrDigit(l) && l != '_' && l != '.').Any())
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Points the workbook name at the cube's cells, updating the name if it exists and adding it
    /// if it does not.
    /// </summary>
    public void SetNamedRange(GlobalState owner, ExecutionOptions executionOptions, ModelCache modelCache, Workbook workbook, string name, Cube cube )
    {
      try
      {
        if (modelCache == null) throw new DraritixSystemException(owner, executionOptions,  "itgenuty164", "Model cache cannot be null.");
        if (workbook == null) throw new DraritixSystemException(owner, executionOptions, "itgenuty165", "Workbook cannot be null.");
        if (string.IsNullOrEmpty(name)) throw new DraritixSystemException(owner, executionOptions, "itgenuty166", "Name cannot be null.");
        if (cube == null) throw new DraritixSystemException(owner, executionOptions, "itgenuty167", "Cube cannot be null.");

        // An invalid name is rejected before Excel is touched, and the name is carried as the
        // natural key.
        if (!IsValidExcellName(owner, executionOptions, name))
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenuty714", "The name of the named range is invalid.",
            "Please choose a valid named range name according to the limitations of Excel.", naturalKey: name);
        }

        // The trace label uses the overload without the final true argument, so it can differ from
        // the label used for the range below.
        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Updated named range '{0}' to '{1}' ({2}).", name
          , ConvertCubeToExcelRangeLabel(owner, executionOptions, modelCache, workbook, cube), cube.ToString()), "itgenuct216");

        string namedRange;
        
        if (cube.IsEmpty)
        {
          namedRange = GetDummyExcelRange(owner, executionOptions, workbook, 1, 1);
        }
        else
        {
          namedRange = ConvertCubeToExcelRangeLabel(
            owner,
            executionOptions,
            modelCache,
            workbook,
            cube,
            true);
        }
        
        Microsoft.Office.Interop.Excel.Range rangeObject = GetExcelRange(owner, executionOptions, namedRange);

        try
        {
          // Names.Item throws a COMException when no such name exists, and that path leads to the
          // add below.
          workbook.Names.Item(name).RefersTo = rangeObject;
        }
        catch (COMException)
        {
          try
          {
            // Adds the name with Visible set to true. All remaining optional arguments are left as
            // Type.Missing.
            workbook.Names.Add(name, rangeObject, true, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
          }
          catch (Exception excCaught)
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenuty713",
              "Could not add a named range '" + name + "' for the Excel range '" + namedRange + "'.",
              naturalKey: name, innerException: excCaught);
          }
        }
         catch (Exception excCaught)
        {
          // Failures that are not COM errors are wrapped with a separate code, but use the same
          // message as a failed add.
          throw new DraritixSystemException(owner, executionOptions, "itgenuty712",
            "Could not add a named range '" + name + "' for the Excel range '" + namedRange + "'.",
            naturalKey: name, innerException: excCaught);
        }
      }
      catch (Exception excCaught)
      {
        // The name is attached to every exception leaving this method, including the wrapped ones,
        // before it is rethrown.
        excCaught.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-utility-def-named-range-name", name, false);

        throw;
      }
    }

    #endregion Named ranges
  }
}
