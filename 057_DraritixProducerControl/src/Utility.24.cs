/*
 * Marks the selected rows of a block as updated: it clears the record comment on each row's anchor
 * cell, deletes the pending change that comment pointed to, and flags every inner cell of the row
 * as an update. It also computes a block's outer and inner bounds, rewrites a cell comment, and
 * points a workbook name at a range. MarkRowAsUpdated gets its bounds from
 * GetInnerBorderFromBlock, which builds on GetOuterBorderFromBlock, and clears comments through
 * SetCommentText. It claims the shared Current.SystemCurrentlyWorking flag before unprotecting the
 * workbook, and its finally block releases the flag and reprotects. SetCommentText serializes on
 * commentLock while it writes the shared cachedRange field.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Draritix.Producer.Control
{
    public partial class Utility : Draritix.Producer.Windows.Forms.UtilityBase
    {
        public void MarkRowAsUpdated(Workbook workbook, iea_blocks_v block, Cube selectedRows)
        {
            // Records whether this call claimed the working flag, so the finally block resets the
            // flag and reprotects the workbook only for a run that got past both early returns.
            var workingFlagSet = false;

            try
            {
                var modelCache = Current.GetModelCache(workbook);

                // Returning here still runs the finally block, but it leaves SystemCurrentlyWorking
                // and the workbook protection untouched because nothing was changed yet.
                if (modelCache.EditMode)
                {
                    return;
                }

                // While another operation holds the flag, this call returns without touching
                // anything, so it never takes the flag over from that operation.
                if (Current.SystemCurrentlyWorking)
                {
                    return;
                }

                // The inner border leaves out the block's border widths, so both loops below only
                // visit data cells.
                var innerBorder = Current.GetInnerBorderFromBlock(block);

                // With these defaults, from 0 to -1, the row loop runs zero times when the row
                // axis matches none of the cases.
                long repeatingFrom = 0;
                long repeatingTo = -1;

                // The selection is read only on the row axis; for example, along Y with selection
                // Y 5..7 the loop visits rows 5, 6 and 7.
                switch (block.blk_repeat_rows_along)
                {
                    case iea_blocks_vBlk_repeat_rows_along.blk_repeat_rows_along_X:
                        repeatingFrom = selectedRows.MinPoint.X;
                        repeatingTo = selectedRows.MaxPoint.X;
                        break;
                    case iea_blocks_vBlk_repeat_rows_along.blk_repeat_rows_along_Y:
                        repeatingFrom = selectedRows.MinPoint.Y;
                        repeatingTo = selectedRows.MaxPoint.Y;
                        break;
                    case iea_blocks_vBlk_repeat_rows_along.blk_repeat_rows_along_Z:
                        repeatingFrom = selectedRows.MinPoint.Z;
                        repeatingTo = selectedRows.MaxPoint.Z;
                        break;
                }

                // Prevent recursion in change handler when updating cube styling.
                Current.SystemCurrentlyWorking = true;
                workingFlagSet = true;

                // The workbook is unprotected only after the flag is set, so any exception after
                // this point still reaches the reprotect step in finally.
                Current.UnprotectWorkbook(workbook);

                for (var repeatingIndex = repeatingFrom; repeatingIndex <= repeatingTo; repeatingIndex++)
                {
                    // Each row starts from a clone of innerBorder with the row axis collapsed to
                    // one index; for example, inner Y 3..9 becomes 6..6 for row 6, while the other
                    // axes keep their full inner extent.
                    var selectedCel = innerBorder.Clone();

                    switch (block.blk_repeat_rows_along)
                    {
                        case iea_blocks_vBlk_repeat_rows_along.blk_repeat_rows_along_X:
                            selectedCel.MinPoint.X = selectedCel.MaxPoint.X = repeatingIndex;
                            break;
                        case iea_blocks_vBlk_repeat_rows_along.blk_repeat_rows_along_Y:
                            selectedCel.MinPoint.Y = selectedCel.MaxPoint.Y = repeatingIndex;
                            break;
                        case iea_blocks_vBlk_repeat_rows_along.blk_repeat_rows_along_Z:
                            selectedCel.MinPoint.Z = selectedCel.MaxPoint.Z = repeatingIndex;
                            break;
                    }

                    // The anchor cell of the row holds the comment that links the row to its
                    // record and to any pending change.
                    var point = Current.GetColumnAnchorPoint(block, selectedCel);

                    var firstCelRange = Current.ConvertPointToExcelRange(modelCache, workbook, point);

                    var firstCel = Current.GetExcelRange(firstCelRange);

                    // Text() is only called when a comment exists, and the row is parsed only when
                    // that text is non-empty.
                    if (firstCel.Comment != null)
                    {
                        var commentValue = firstCel.Comment.Text();

                        // Only contribute if comment present.
                        if (!String.IsNullOrEmpty(commentValue))
                        {
                            string idAsString;
                            decimal? transactionLastUpdated;
                            decimal? pendingChangeId;
                            iea_fields_v recordDescription;

                            // Of the values parsed from the comment, only pendingChangeId is used
                            // here.
                            Current.GetFormattedCommentValues(
                                modelCache,
                                block,
                                true,
                                commentValue,
                                out idAsString,
                                out transactionLastUpdated,
                                out pendingChangeId,
                                out recordDescription);

                            // Remove any old issued updates which were not executed.
                            if (pendingChangeId !=  null)
                            {
                                var pendingChanges = Current.GetPendingChanges(modelCache.Settings);

                                // FirstOrDefault returns null when no pending change matches, so
                                // nothing is deleted; if several match, only the first is removed.
                                var toClean =
                                    pendingChanges.Where(l => l.pce_pending_change_id == pendingChangeId).FirstOrDefault();

                                if (toClean != null)
                                {
                                    Current.DeletePendingChange(modelCache.Settings, pendingChanges, toClean);
                                }
                            }
                        }
                    }

                    // Runs for every row, commented or not, and replaces the anchor comment with
                    // one built from three empty values, which drops the row's id, timestamp and
                    // pending-change reference.
                    Current.SetCommentText(null, null, null, firstCelRange);

                    // Convert only inner border.
                    var repeatColumnsFrom = 0L;
                    var repeatColumnsTo = -1L;

                    // The column axis follows the same pattern: if it matches no case, the bounds
                    // stay 0..-1 and no cells are visited.
                    switch (block.blk_repeat_columns_along)
                    {
                        case iea_blocks_vBlk_repeat_columns_along.blk_repeat_columns_along_X:
                            repeatColumnsFrom = innerBorder.MinPoint.X;
                            repeatColumnsTo = innerBorder.MaxPoint.X;
                            break;
                        case iea_blocks_vBlk_repeat_columns_along.blk_repeat_columns_along_Y:
                            repeatColumnsFrom = innerBorder.MinPoint.Y;
                            repeatColumnsTo = innerBorder.MaxPoint.Y;
                            break;
                        case iea_blocks_vBlk_repeat_columns_along.blk_repeat_columns_along_Z:
                            repeatColumnsFrom = innerBorder.MinPoint.Z;
                            repeatColumnsTo = innerBorder.MaxPoint.Z;
                            break;
                    }

                    // Walking starts from the row's min point, where the row axis is already fixed
                    // at repeatingIndex; only the column axis changes per cell.
                    var selectedRepeat = selectedCel.MinPoint;

                    for (var columnRow = repeatColumnsFrom; columnRow <= repeatColumnsTo; columnRow++)
                    {
                        switch (block.blk_repeat_columns_along)
                        {
                            case iea_blocks_vBlk_repeat_columns_along.blk_repeat_columns_along_X:
                                selectedRepeat.X = columnRow;
                                break;
                            case iea_blocks_vBlk_repeat_columns_along.blk_repeat_columns_along_Y:
                                selectedRepeat.Y = columnRow;
                                break;
                            case iea_blocks_vBlk_repeat_columns_along.blk_repeat_columns_along_Z:
                                selectedRepeat.Z = columnRow;
                                break;
                        }

                        var celRange = Current.ConvertPointToExcelRange(modelCache, workbook, selectedRepeat);

                        var cel = Current.GetExcelRange(celRange);

                        // The cell's current Value2 is run through CheckChange, and the action of
                        // the result becomes U, for update, unless it is already C.
                        iea_pending_changes_v editResult = Current.CheckChange(workbook, cel, null, cel.Value2, block);

                        if (editResult.pce_action != iea_pending_changes_vPce_action.pce_action_C)
                        {
                            editResult.pce_action = iea_pending_changes_vPce_action.pce_action_U;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is handed to HandleUnexpectedException and not rethrown, so the
                // caller returns normally while finally still restores the flag and protection.
                var handled = Current.HandleUnexpectedException(e, true, null, true);
            }
            finally
            {
                if (workingFlagSet)
                {
                    // Allow again.
                    Current.SystemCurrentlyWorking = false;

                    // Protection is put back only when this call unprotected the workbook, after
                    // the flag has been released.
                    Current.ProtectWorkbook(workbook);
                }
            }
        }

        /// <summary>
        /// Geeft de binnengrenzen terug van een cube.
        /// </summary>
        public Cube GetInnerBorderFromBlock(iea_blocks_v block)
        {
            var result = Current.GetOuterBorderFromBlock(block);

            // Each side is moved inward by its border width; for example, outer X 1..10 with left
            // 1 and right 2 gives inner X 2..8, and Y and Z shrink the same way.
            result.MinPoint.X += block.blk_border_width_left;
            result.MaxPoint.X -= block.blk_border_width_right;
            result.MinPoint.Y += block.blk_border_width_top;
            result.MaxPoint.Y -= block.blk_border_width_bottom;
            result.MinPoint.Z += block.blk_border_width_front;
            result.MaxPoint.Z -= block.blk_border_width_behind;

            return result;
        }


        /// <summary>
        /// Geeft de buitengrenzen van de block terug.
        /// </summary>
        public Cube GetOuterBorderFromBlock(iea_blocks_v block)
        {
            // Only min X is tested; the other five bounds are read with .Value, so they must all
            // have values whenever min X does, or .Value throws.
            if (!block.blk_current_min_x.HasValue)
            {
                return new Cube();
            }

            return
                new Cube(
                    block.blk_current_min_x.Value,
                    block.blk_current_min_y.Value,
                    block.blk_current_min_z.Value,
                    block.blk_current_max_x.Value,
                    block.blk_current_max_y.Value,
                    block.blk_current_max_z.Value);
        }

        /// <summary>
        /// Schrijft de exacte identificatie en laatste wijzigingsdatum terug, zodat we een update conform deze
        /// datum kunnen toepassen.
        /// </summary>
        public void SetCommentText(string id, decimal? transactionLastUpdated, decimal? pendingChangeId, string rangeString)
        {
            // commentLock serializes callers that write the shared cachedRange field and change
            // the comment.
            lock (commentLock)
            {
                cachedRange = Current.GetExcelRange(rangeString);

                // Existing comments are cleared first, so AddComment also works on a cell that
                // already has one.
                cachedRange.ClearComments();

                // Null arguments become empty strings, and decimals are formatted in the current
                // culture; for example, id null and timestamp 20.5 give the parts "", "20.5" and
                // "".
                var comment =
                    cachedRange.AddComment(
                        Current.FormatCommentText(
                            (id != null) ? id.ToString() : string.Empty,
                            (!transactionLastUpdated.HasValue) ? string.Empty : transactionLastUpdated.ToString(),
                            (!pendingChangeId.HasValue) ? string.Empty : pendingChangeId.ToString()));
            }
        }

        /// <summary>
        /// Sets a name in the current sheet.
        /// </summary>
        public void SetNamedRange(
            ModelCache modelCache,
            Workbook workbook,
            string name,
            Cube cube)
        {
            string rangeString;

            // A cube that is not a valid Excel position is mapped to a fixed dummy range, so the
            // name still refers to something.
            if (cube.IsExcelValidPosition())
            {
                rangeString = Current.ConvertCubeToExcelRange(modelCache, workbook, cube);
            }
            else
            {
                rangeString = Current.GetDummyExcelRange(workbook, 2350, 5591);
            }

            var range = Current.GetExcelRange(rangeString);

            Microsoft.Office.Interop.Excel.Name wbName = null;

            try
            {
                // Names.Item throws a COMException for an unknown name, and the catch then adds
                // the name as visible; any other COMException from these two lines also ends in
                // Add.
                wbName = workbook.Names.Item(name);

                wbName.RefersTo = range;
            }
            catch (COMException)
            {
                wbName = workbook.Names.Add(name, range, true);
            }

        }
    }
}
