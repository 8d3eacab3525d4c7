/*
 * Adds, removes and re-marks repeating rows of a block laid out in an Excel workbook, and keeps
 * the model's pending changes in step with the sheet. Rows and columns can each run along X, Y or
 * Z, forward or backward, so every operation becomes cube arithmetic: the outer border grows or
 * shrinks by one, and the inner border is collapsed to the single row being touched. AddRowToBlock
 * and MarkRowAsNew write and clear row metadata at an anchor cell found by
 * AddRowToBlockCalculateAnchorPoint. RemoveRowFromBlock reads a row's metadata through
 * TryGetRowMetadata. None of the three public methods does any row work while the model cache is
 * in edit mode.
 */
using Draritix.Basics;
using Draritix.Producer.Data;
using Microsoft.Office.Interop.Excel;
using System;
using System.Linq;
using Exception = System.Exception;

namespace Draritix.Producer.Control;

public partial class Utility : Draritix.Producer.Windows.Forms.UtilityBase
{
    #region Repeats.

    /// <summary>
    /// Removes a row from a block.
    /// </summary>
    /// <param name="owner">Parent global state.</param>
    /// <param name="executionOptions">Optional execution options, in specific for logging.</param>
    /// <param name="workbook">The current work book.</param>
    /// <param name="block">The block from the model.</param>
    /// <param name="desiredStartPoint">The desired start point of the marked row.</param>
    public void RemoveRowFromBlock(
        GlobalState owner, ExecutionOptions executionOptions, Workbook workbook, iea_blocks_v block, Point3d desiredStartPoint)
    {
        // Everything below is caught by the handler at the end and logged at Info level, including
        // the ValidationException raised when deletion is not allowed, so a failure never reaches
        // the caller of this method.
        try
        {
            if (workbook == null)
                throw new DraritixSystemException(owner, executionOptions, "itgenuty228", "Workbook cannot be null.");

            if (block == null)
                throw new DraritixSystemException(owner, executionOptions, "itgenuty229", "Block cannot be null.");

            // The cache supplies EditMode and the Settings object that every ModelRepository call
            // below works against.
            var modelCache = GetModelCache(
                owner, executionOptions, workbook, null, true, true);

            if (modelCache == null)
                throw new DraritixSystemException(
                    owner, executionOptions, "itgenuty230", "Model cache cannot be null.");

            // In edit mode nothing is removed and the method simply returns.
            if (!modelCache.EditMode)
            {
                // Retrieve the selected range and shrink it to represent the smaller size.
                var outerBorder = GetOuterBorderFromBlock(owner, executionOptions, block);

                // outerBorder stays the before-state and the clone becomes the after-state, and
                // both are handed to AdjustBlockDimensions at the end, so the original must not be
                // modified in the switch below.
                var newOuterBorder = outerBorder.Clone(owner, executionOptions);

                // This inner border is later collapsed in place to the one row being removed, and
                // that collapsed cube becomes the range whose metadata is read.
                var innerBorder = GetInnerBorderFromBlock(owner, executionOptions, block);

                // A missing start point, or one outside the block's data area, is not an error:
                // the method returns without changing the sheet or the pending changes.
                if (desiredStartPoint == null || !IsCubeIntersectingWithPoint(
                        owner,
                        executionOptions,
                        GetInnerBorderFromBlock(owner, executionOptions, block),
                        desiredStartPoint))
                {
                    return;
                }

                // Along the row axis the outer border loses one row at the end the rows grow
                // toward, and the inner border is collapsed to the start point's coordinate on
                // that axis. Example: rows along X forward, outer X 3..10 and start X 5 give a new
                // outer X 3..9 and an inner X 5..5.
                switch (block.blk_repeat_rows_along)
                {
                    case iea_blocks_vBlk_repeat_rows_along.point_x:
                        if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.forward)
                        {
                            newOuterBorder.MaxPoint.X -= 1;
                            innerBorder.MaxPoint.X  = innerBorder.MinPoint.X = desiredStartPoint.X;
                        }
                        else
                        {
                            // Backward rows grow toward the low end, so the low edge moves in
                            // instead. Outer X 3..10 becomes 4..10, while the inner border still
                            // collapses to the start point.
                            newOuterBorder.MinPoint.X += 1;
                            innerBorder.MaxPoint.X  = innerBorder.MinPoint.X = desiredStartPoint.X;
                        }

                        break;
                    case iea_blocks_vBlk_repeat_rows_along.point_y:
                        if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.forward)
                        {
                            newOuterBorder.MaxPoint.Y -= 1;
                            innerBorder.MaxPoint.Y  = innerBorder.MinPoint.Y = desiredStartPoint.Y;
                        }
                        else
                        {
                            newOuterBorder.MinPoint.Y += 1;
                            innerBorder.MaxPoint.Y  = innerBorder.MinPoint.Y = desiredStartPoint.Y;
                        }

                        break;
                    case iea_blocks_vBlk_repeat_rows_along.point_z:
                        if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.forward)
                        {
                            newOuterBorder.MaxPoint.Z -= 1;
                            innerBorder.MaxPoint.Z  = innerBorder.MinPoint.Z = desiredStartPoint.Z;
                        }
                        else
                        {
                            newOuterBorder.MinPoint.Z += 1;
                            innerBorder.MaxPoint.Z  = innerBorder.MinPoint.Z = desiredStartPoint.Z;
                        }

                        break;
                }

                // The collapsed inner border now spans exactly the removed row across all of its
                // columns. The Excel range built from it is what TryGetRowMetadata reads the key,
                // transaction and pending change id from.
                var deleteRangeReference = ConvertCubeToExcelRangeLabel(
                    owner, executionOptions, modelCache, workbook, innerBorder);
                var deleteRange = GetExcelRange(owner, executionOptions, deleteRangeReference);

                var cursor = new Point3d(innerBorder.MinPoint.X, innerBorder.MinPoint.Y, innerBorder.MinPoint.Z);

                // Only the column axis is checked in this switch. Any value other than X, Y or Z
                // raises itgenuty231 before any pending change is touched, and the outer handler
                // then just logs it.
                switch (block.blk_repeat_columns_along)
                {
                    case iea_blocks_vBlk_repeat_columns_along.point_x:
                        if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.forward)
                        {
                            cursor.X = innerBorder.MinPoint.X;
                        }
                        else
                        {
                            cursor.X = innerBorder.MaxPoint.X;
                        }

                        break;
                    case iea_blocks_vBlk_repeat_columns_along.point_y:
                        if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.forward)
                        {
                            cursor.Y = innerBorder.MinPoint.Y;
                        }
                        else
                        {
                            cursor.Y = innerBorder.MaxPoint.Y;
                        }

                        break;
                    case iea_blocks_vBlk_repeat_columns_along.point_z:
                        if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.forward)
                        {
                            cursor.Z = innerBorder.MinPoint.Z;
                        }
                        else
                        {
                            cursor.Z = innerBorder.MaxPoint.Z;
                        }

                        break;
                    default:
                        throw new DraritixSystemException(
                            owner, executionOptions, "itgenuty231",
                            StringifyFormat.FormatSafe(
                                @"Repeat columns along '{0}' is not a valid value.",
                                block.blk_repeat_columns_along));
                }
              
                // Get the metadata of the row to delete from the workbook.
                if (TryGetRowMetadata(
                        owner, executionOptions, workbook, modelCache, block,
                        deleteRange, out var databasePrimaryKeyValue, out var databaseLastUpdatedTransaction,
                        out var pendingChangeId, out var _, out var _))

                {
                    // See if this row was registered as inserted.
                    var pendingChanges = ModelRepository.GetPendingChanges(owner, executionOptions, modelCache.Settings);
                    // No match means the row has no pending change yet and is treated as an
                    // unchanged database row.
                    var pendingChange =
                        pendingChanges.Where(i => i.pce_id == pendingChangeId).FirstOrDefault();

                    // An unchanged row is recorded as a new delete, but only when the block allows
                    // deletion.
                    if (pendingChange == null)
                    {
                        // Record the deletion as new.
                        if (!block.blk_allow_delete_flag)
                            throw new ValidationException(owner, executionOptions, "itgenuty013",
                                DataContext.Current.Translations.fenladex_delete_is_not_allowed);

                        // The new entry gets the delete action plus the primary key and last
                        // updated transaction read from the row, which tie it to the stored
                        // record.
                        pendingChange = ModelRepository.AddPendingChange(
                            owner, executionOptions, modelCache.Settings, block);

                        pendingChange.pce_action = iea_pending_changes_vPce_action.delete;
                        pendingChange.pce_pk_value = databasePrimaryKeyValue;
                        pendingChange.pce_transaction_last_updated = databaseLastUpdatedTransaction;
                    }
                    else
                    {
                        // An insert without a primary key has not been written to the database
                        // yet. Its pending change is simply removed, cancelling the insert, and
                        // this path does not check blk_allow_delete_flag.
                        if (pendingChange.pce_action == iea_pending_changes_vPce_action.insert && pendingChange.pce_pk_value == null)
                        {
                            // Insert, but not persisted yet, could be modified deleteing the record.
                            ModelRepository.DeletePendingChange(
                                owner, executionOptions, modelCache.Settings, pendingChanges, pendingChange);
                        }
                        else
                        {
                            // Any other existing pending change, such as an update or an insert
                            // that already has a key, is converted into a delete, and that
                            // requires deletion to be allowed.
                            if (!block.blk_allow_delete_flag)
                                throw new ValidationException(owner, executionOptions, "itgenuty014",
                                    DataContext.Current.Translations.fenladex_delete_is_not_allowed);

                            // Record as deleted.

                            pendingChange.pce_last_changed_by = ApplicationHelper.UserLogonCodeWithDomain;
                            pendingChange.pce_last_changed_on = ApplicationHelper.FullHostName;
                            pendingChange.pce_last_date_of_change = DateTime.UtcNow;
                            // The action is overwritten after the user, host and UTC time are
                            // stamped, so the earlier change becomes a delete.
                            pendingChange.pce_action = iea_pending_changes_vPce_action.delete;

                            var changedFields = ModelRepository.GetChangedFields(owner, executionOptions, modelCache.Settings);
                            // Field-level changes of this pending change are dropped because the
                            // whole row is deleted. ToArray materialises the matches first, so the
                            // loop does not enumerate changedFields while DeleteChangedField is
                            // handed that collection.
                            var deleteChangedFields =
                                changedFields.Where(i => i.pce_id == pendingChange.pce_id).ToArray();

                            foreach (var changedField in deleteChangedFields)
                            {
                                ModelRepository.DeleteChangedField(
                                    owner, executionOptions, modelCache.Settings, changedFields, changedField);
                            }
                        }
                    }
                }
                else
                {
                    // A row inside the block without readable metadata is treated as inconsistent.
                    // The exception is only logged below, so the block is not resized.
                    throw new DraritixSystemException(
                        owner, executionOptions, "itgenuty232", "There must be row metadata at this place.");
                }
                
                // Resizing happens only after the pending change bookkeeping, in a fresh working
                // context with no parent. The old and new outer borders and the removed row's
                // start point go to AdjustBlockDimensions.
                using (var context = Current.CreateSystemWorkingContext(owner, executionOptions, workbook, null))
                {
                    // Adjust block dimension.
                    AdjustBlockDimensions(owner, executionOptions, context, modelCache, workbook,
                        ModelRepository.GetBlocks(owner, executionOptions, modelCache.Settings), block, outerBorder,
                        newOuterBorder, desiredStartPoint);
                    
                }
            }
        }
        catch (System.Exception exception)
        {
            // The failure is wrapped in itgenuty139 with the original as inner exception and
            // reported at Info level instead of being rethrown.
            ApplicationErrorHelper.HandleUnexpectedException(
                owner, executionOptions, null,
                new DraritixSystemException(
                    owner, executionOptions, "itgenuty139",
                    @"Ignored uncaught wide exception. Can we remove this code ignoring exception here?",
                    null, null, null,
                    exception),
                false, null, false, null, LoggingLevel.Info);
        }
    }

    /// <summary>
    /// Adds a row to a block.
    /// </summary>
    /// <param name="owner">Parent global state.</param>
    /// <param name="executionOptions">Optional execution options, in specific for logging.</param>
    /// <param name="context">Parent context of the workbook.</param>
    /// <param name="workbook">The current work book.</param>
    /// <param name="block">The block from the model.</param>
    /// <param name="desiredStartPoint">The desired start point of the marked row.</param>
    public void AddRowToBlock(
        GlobalState owner, ExecutionOptions executionOptions, SystemWorkingContext context, Workbook workbook, iea_blocks_v block, Point3d desiredStartPoint)
    {
        // This method has no catch, so these argument checks, a missing model cache and the
        // ValidationException for a block without insert permission all reach the caller.
        if (context == null)
            throw new DraritixSystemException(owner, executionOptions, "itgenuty504", "Context cannot be null.");

        if (workbook == null)
            throw new DraritixSystemException(owner, executionOptions, "itgenuty140", "Workbook cannot be null.");

        if (block == null)
            throw new DraritixSystemException(owner, executionOptions, "itgenuty141", "Block cannot be null.");

        if (desiredStartPoint == null)
            throw new DraritixSystemException(owner, executionOptions, "itgenuty142", "Desired start point cannot be null.");

        var modelCache = GetModelCache(
            owner, executionOptions, workbook, null, true, true);

        if (modelCache == null)
            throw new DraritixSystemException(owner, executionOptions, "itgenuty143", "Model cache cannot be null.");

        // The parameter is replaced by a new working context built on the caller's context. The
        // using block disposes the context created here.
        using (context = Current.CreateSystemWorkingContext(owner, executionOptions, workbook, context))
        {
            // This enables the possibility to open and modify another Excel with the IT Gen extension.
            if (!modelCache.EditMode)
            {
                if (!block.blk_allow_insert_flag)
                    throw new ValidationException(owner, executionOptions, "itgenuty015",
                        DataContext.Current.Translations.fenladex_insert_is_not_allowed);
                
                // Retrieve the selected range and expand it to represent the bigger size.
                var trackBlockOuterBorder = GetOuterBorderFromBlock(owner, executionOptions, block);
                
                // trackBlockOuterBorder stays the before-state and trackNewOuterBorder becomes the
                // after-state passed to AdjustBlockDimensions.
                var trackNewOuterBorder = trackBlockOuterBorder.Clone(owner, executionOptions);

                var trackBlockInnerBorder =  GetInnerBorderFromBlock(
                    owner, executionOptions, block);

                // Unlike RemoveRowFromBlock, a start point outside the data area does not cancel
                // the insert. Copy3d derives a replacement from the outer border and the row axis
                // and direction.
                if (desiredStartPoint == null ||
                    !IsCubeIntersectingWithPoint(
                        owner, executionOptions,
                        GetInnerBorderFromBlock(owner, executionOptions, block),
                        desiredStartPoint))
                {
                    desiredStartPoint = Copy3d(
                        owner, executionOptions, trackBlockOuterBorder, block, block.blk_repeat_rows_along, block.blk_repeat_rows_direction, false);
                }

                // Forward rows grow the outer border at its high end and place the new row just
                // after the start point. Example: rows along Y, outer Y 4..9 and start Y 6 give
                // outer Y 4..10 with the new row at Y 7. Backward rows grow the low end instead,
                // so outer Y 4..9 becomes 3..9, and the new row takes the start point's own
                // coordinate, Y 6.
                switch (block.blk_repeat_rows_along)
                {
                    case iea_blocks_vBlk_repeat_rows_along.point_x:
                        if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.forward)
                        {
                            trackNewOuterBorder.MaxPoint.X += 1;
                            trackBlockInnerBorder.MaxPoint.X = trackBlockInnerBorder.MinPoint.X  = desiredStartPoint.X + 1;
                        }
                        else
                        {
                            trackNewOuterBorder.MinPoint.X -= 1;
                            trackBlockInnerBorder.MaxPoint.X  = trackBlockInnerBorder.MinPoint.X = desiredStartPoint.X;
                        }

                        break;
                    case iea_blocks_vBlk_repeat_rows_along.point_y:
                        if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.forward)
                        {
                            trackNewOuterBorder.MaxPoint.Y += 1;
                            trackBlockInnerBorder.MaxPoint.Y  = trackBlockInnerBorder.MinPoint.Y = desiredStartPoint.Y + 1;
                        }
                        else
                        {
                            trackNewOuterBorder.MinPoint.Y -= 1;
                            trackBlockInnerBorder.MaxPoint.Y  = trackBlockInnerBorder.MinPoint.Y = desiredStartPoint.Y;
                        }

                        break;
                    case iea_blocks_vBlk_repeat_rows_along.point_z:
                        if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.forward)
                        {
                            trackNewOuterBorder.MaxPoint.Z += 1;
                            trackBlockInnerBorder.MaxPoint.Z  = trackBlockInnerBorder.MinPoint.Z = desiredStartPoint.Z + 1;
                        }
                        else
                        {
                            trackNewOuterBorder.MinPoint.Z -= 1;
                            trackBlockInnerBorder.MaxPoint.Z  = trackBlockInnerBorder.MinPoint.Z = desiredStartPoint.Z;
                        }

                        break;
                }
                
                // Adjust block dimension.
                AdjustBlockDimensions(owner, executionOptions, context, modelCache, workbook,
                    ModelRepository.GetBlocks(owner, executionOptions, modelCache.Settings), block, trackBlockOuterBorder,
                    trackNewOuterBorder, desiredStartPoint);
                
                // Create pending change and register it.
                var insertRangeReference = ConvertCubeToExcelRangeLabel(
                    owner, executionOptions, modelCache, workbook, trackBlockInnerBorder);
                // The insert range comes from the collapsed inner border and is built only after
                // AdjustBlockDimensions has run, so the block has already been resized when these
                // cells are unlocked and selected.
                var insertRange = GetExcelRange(owner, executionOptions, insertRangeReference);

                Current.EnsureRangeUnlocked(owner, executionOptions, insertRange);
                
                insertRange.Select();
                
                // The point where the inserted row starts in Excel, e.g. the X,Y,Z of the inserted row.
                var anchorPoint = AddRowToBlockCalculateAnchorPoint(owner, executionOptions, block, trackBlockInnerBorder);

                // The insert is registered without a primary key. RemoveRowFromBlock relies on
                // that null key to cancel such an insert rather than record a delete.
                var pendingChange = ModelRepository.AddPendingChange(
                    owner, executionOptions, modelCache.Settings, block);

                pendingChange.pce_action = iea_pending_changes_vPce_action.insert;
                
                // The anchor cell receives only the new pending change id, with null key and
                // transaction, which links this sheet row to its pending change.
                var anchorPointRangeReference = ConvertPointToExcelRange(
                    owner, executionOptions, modelCache, workbook, anchorPoint);
                
                SetDatabaseRowMetadata(
                    owner, executionOptions, context, workbook, null, null, pendingChange.pce_id,
                    anchorPointRangeReference);
                
                // The named ranges for the data area and the border are rewritten from borders
                // re-read from the block, each only when the block defines that name.
                if (!String.IsNullOrEmpty(block.blk_named_range_data))
                {
                    SetNamedRange(
                        owner, executionOptions, modelCache, workbook, block.blk_named_range_data,
                        GetInnerBorderFromBlock(owner, executionOptions, block));
                }
                
                if (!String.IsNullOrEmpty(block.blk_named_range_border))
                {
                    SetNamedRange(
                        owner, executionOptions, modelCache, workbook, block.blk_named_range_border,
                        GetOuterBorderFromBlock(owner, executionOptions, block));
                }
            }
        }
    }
    
    /// <summary>
    /// Calculates the anchor point based upon the starting point and direction to repeat.
    /// </summary>
    /// <param name="owner">Parent global state.</param>
    /// <param name="executionOptions">Optional execution options, in specific for logging.</param>
    /// <param name="block">The block.</param>
    /// <param name="trackAnchorCube">The starting point and direction to repeat.</param>
    /// <returns>The anchor point.</returns>
    private Point3d AddRowToBlockCalculateAnchorPoint(GlobalState owner, ExecutionOptions executionOptions, iea_blocks_v block, Cube trackAnchorCube)
    {
        // The anchor starts at the cube's minimum corner, and only its coordinate on the column
        // axis can change. It stays at the minimum for forward columns and moves to the maximum
        // for backward columns, so it marks where the row's columns begin. Example: cube X 2..6, Y
        // 7..7, Z 1..1 with columns along X backward gives (6, 7, 1).
        var trackAnchorPoint =
            new Point3d(
                trackAnchorCube.MinPoint.X,
                trackAnchorCube.MinPoint.Y,
                trackAnchorCube.MinPoint.Z);
        
        switch (block.blk_repeat_columns_along)
        {
            case iea_blocks_vBlk_repeat_columns_along.point_x:
                if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.forward)
                {
                    trackAnchorPoint.X = trackAnchorCube.MinPoint.X;
                }
                else
                {
                    trackAnchorPoint.X = trackAnchorCube.MaxPoint.X;
                }
                break;
            case iea_blocks_vBlk_repeat_columns_along.point_y:
                if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.forward)
                {
                    trackAnchorPoint.Y = trackAnchorCube.MinPoint.Y;
                }
                else
                {
                    trackAnchorPoint.Y = trackAnchorCube.MaxPoint.Y;
                }
                break;
            case iea_blocks_vBlk_repeat_columns_along.point_z:
                if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.forward)
                {
                    trackAnchorPoint.Z = trackAnchorCube.MinPoint.Z;
                }
                else
                {
                    trackAnchorPoint.Z = trackAnchorCube.MaxPoint.Z;
                }
                break;
            // An unrecognized column axis raises itgenuty144 instead of returning the minimum
            // corner.
            default:
                throw new DraritixSystemException(
                    owner, executionOptions, "itgenuty144",
                    StringifyFormat.FormatSafe(
                        @"Repeat columns along '{0}' is not a valid value.",
                        block.blk_repeat_columns_along));
        }

        return trackAnchorPoint;
    }

    /// <summary>
    /// Marks a row as new.
    /// </summary>
    /// <param name="owner">Parent global state.</param>
    /// <param name="executionOptions">Optional execution options, in specific for logging.</param>
    /// <param name="context">Parent context of the workbook.</param>
    /// <param name="workbook">The current work book.</param>
    /// <param name="block">The block from the model.</param>
    /// <param name="selectedRows">The selected cube of the inner border of the block.</param>
    public void MarkRowAsNew(
        GlobalState owner, ExecutionOptions executionOptions, SystemWorkingContext context, Workbook workbook, iea_blocks_v block, Cube selectedRows)
    {
        // All failures, including these argument checks, are caught at the end and logged at Error
        // level, so nothing is rethrown to the caller.
        try
        {
            if (context == null)
                throw new DraritixSystemException(owner, executionOptions, "itgenuty505", "Context cannot be null.");

            if (workbook == null)
                throw new DraritixSystemException(owner, executionOptions, "itgenuty145", "Workbook cannot be null.");

            if (block == null)
                throw new DraritixSystemException(owner, executionOptions, "itgenuty146", "Block cannot be null.");

            if (selectedRows == null)
                throw new DraritixSystemException(owner, executionOptions, "itgenuty147", "Selected rows cannot be null.");

            var modelCache = GetModelCache(
                owner, executionOptions, workbook, null, true, true);

            if (modelCache == null)
                throw new DraritixSystemException(owner, executionOptions, "itgenuty148", "Model cache cannot be null.");

            // Edit mode skips the whole operation.
            if (!modelCache.EditMode)
            {
                // Retrieve the selected range and shrink it to represent the smaller size.
                var innerBorder = GetInnerBorderFromBlock(owner, executionOptions, block);

                // sX and eX hold the selection's first and last index on the row axis, whichever
                // axis that is. For example, rows along Z and a selection Z 2..3 give 2 and 3. The
                // -1 defaults are always overwritten or the switch throws.
                long sX, eX;

                sX = -1;
                eX = -1;

                switch (block.blk_repeat_rows_along)
                {
                    case iea_blocks_vBlk_repeat_rows_along.point_x:
                        sX = selectedRows.MinPoint.X;
                        eX = selectedRows.MaxPoint.X;
                        break;
                    case iea_blocks_vBlk_repeat_rows_along.point_y:
                        sX = selectedRows.MinPoint.Y;
                        eX = selectedRows.MaxPoint.Y;
                        break;
                    case iea_blocks_vBlk_repeat_rows_along.point_z:
                        sX = selectedRows.MinPoint.Z;
                        eX = selectedRows.MaxPoint.Z;
                        break;
                    default:
                        throw new DraritixSystemException(
                            owner, executionOptions, "itgenuty149",
                            StringifyFormat.FormatSafe(
                                @"Repeat rows along '{0}' is not a valid value.",
                                block.blk_repeat_rows_along));
                }

                // This enables the possibility to open and modify another Excel with the IT Gen extension.
                using (context = Current.CreateSystemWorkingContext(owner, executionOptions, workbook, context))
                {
                    // Iterate over the rows and insert 1 row at a time.
                    for (long x = sX; x <= eX; x++)
                    {
                        // Each pass clones the block's inner border and collapses it to row x, so
                        // the selected rows are handled one at a time in ascending order. Example:
                        // rows along Y and selection Y 4..6 give three passes at Y 4, 5 and 6.
                        var newInnerBorder = innerBorder.Clone(owner, executionOptions);
                        
                        switch (block.blk_repeat_rows_along)
                        {
                            case iea_blocks_vBlk_repeat_rows_along.point_x:
                                newInnerBorder.MinPoint.X = newInnerBorder.MaxPoint.X = x;
                                break;
                            case iea_blocks_vBlk_repeat_rows_along.point_y:
                                newInnerBorder.MinPoint.Y = newInnerBorder.MaxPoint.Y = x;
                                break;
                            case iea_blocks_vBlk_repeat_rows_along.point_z:
                                newInnerBorder.MinPoint.Z = newInnerBorder.MaxPoint.Z = x;
                                break;
                            default:
                                throw new DraritixSystemException(
                                    owner, executionOptions, "itgenuty150",
                                    StringifyFormat.FormatSafe(
                                        @"Repeat rows along '{0}' is not a valid value.",
                                        block.blk_repeat_rows_along));
                        }

                        // The point where the inserted row starts in Excel, e.g. the X,Y,Z of the inserted row.
                        var anchorPoint = AddRowToBlockCalculateAnchorPoint(owner, executionOptions, block, newInnerBorder);
                        
                        // Get the point the row starts at and retrieve previously added meta data to remove old pending change reference.
                        var anchorPointRangeReference = ConvertPointToExcelRange(
                            owner, executionOptions, modelCache, workbook, anchorPoint);
                        var anchorPointRange = GetExcelRange(owner, executionOptions, anchorPointRangeReference);

                        // The anchor cell's comment or formula carries the row's metadata text,
                        // and an empty one means there is no earlier pending change to clean up.
                        var anchorPointRangeIndicator = GetCommentOrFormula(anchorPointRange);

                        // Skipping this block when the anchor is empty does not skip the metadata
                        // write after it, which clears the anchor for every row.
                        if (!String.IsNullOrEmpty(anchorPointRangeIndicator))
                        {
                            if (!String.IsNullOrEmpty(anchorPointRangeIndicator))
                            {
                                // Only the pending change id is used from the parsed metadata.
                                GetFormattedRowMetadataText(
                                    owner, executionOptions,
                                    modelCache, block, 1, anchorPointRangeIndicator,
            
                                    out var _, out var _, out var pendingChangeId, out var _);

                                // An existing pending change for the row is deleted, whatever its
                                // action was, so the row starts over as new.
                                if (pendingChangeId != null)
                                {
                                    var pendingChanges =
                                        ModelRepository.GetPendingChanges(owner, executionOptions, modelCache.Settings);
                                    var pendingChange = pendingChanges.Where(i => i.pce_id == pendingChangeId)
                                        .FirstOrDefault();

                                    if (pendingChange != null)
                                    {
                                        ModelRepository.DeletePendingChange(
                                            owner, executionOptions,
                                            modelCache.Settings, pendingChanges, pendingChange);
                                        
                                    }
                                }
                            }
                        }

                        // Remove metadata from the starting point
                        SetDatabaseRowMetadata(
                            owner, executionOptions, context, workbook, null, null, null, anchorPointRangeReference);
                        
                        // The column extent comes from the block's inner border, not from the
                        // selection, so every data cell of the row is visited even when only part
                        // of it was selected. Example: columns along X with inner X 2..5 visits X
                        // 2, 3, 4 and 5.
                        long sC, eC;
                        
                        sC = -1;
                        eC = -1;

                        switch (block.blk_repeat_columns_along)
                        {
                            case iea_blocks_vBlk_repeat_columns_along.point_x:
                                sC = innerBorder.MinPoint.X;
                                eC = innerBorder.MaxPoint.X;
                                break;
                            case iea_blocks_vBlk_repeat_columns_along.point_y:
                                sC = innerBorder.MinPoint.Y;
                                eC = innerBorder.MaxPoint.Y;
                                break;
                            case iea_blocks_vBlk_repeat_columns_along.point_z:
                                sC = innerBorder.MinPoint.Z;
                                eC = innerBorder.MaxPoint.Z;
                                break;
                            default:
                                throw new DraritixSystemException(
                                    owner, executionOptions, "itgenuty151",
                                    StringifyFormat.FormatSafe(
                                        @"Repeat columns along '{0}' is not a valid value.",
                                        block.blk_repeat_columns_along));
                        }


                        // The cursor starts at the collapsed row's minimum corner, and only its
                        // column-axis coordinate is stepped, so it stays on row x.
                        var cursor = newInnerBorder.MinPoint;
                        // Iterate one inner border cell at a time and always mark the cell as changed.
                        for (long c = sC; c <= eC; c++)
                        {
                            switch (block.blk_repeat_columns_along)
                            {
                                case iea_blocks_vBlk_repeat_columns_along.point_x:
                                    cursor.X = c;
                                    break;
                                case iea_blocks_vBlk_repeat_columns_along.point_y:
                                    cursor.Y = c;
                                    break;
                                case iea_blocks_vBlk_repeat_columns_along.point_z:
                                    cursor.Z = c;
                                    break;
                                default:
                                    throw new DraritixSystemException(
                                        owner, executionOptions, "itgenuty152",
                                        StringifyFormat.FormatSafe(
                                            @"Repeat columns along '{0}' is not a valid value.",
                                            block.blk_repeat_columns_along));
                            }

                            var cursorRange = ConvertPointToExcelRange(
                                owner, executionOptions, modelCache, workbook, cursor);
                            var updateRange = GetExcelRange(owner, executionOptions, cursorRange);

                            // Each cell goes to RegisterPendingChange with null and its current
                            // Value2, so the row is recorded from what the sheet shows now.
                            RegisterPendingChange(
                                owner, executionOptions, context, workbook, updateRange, null, updateRange.Value2, block);
                        }
                    }
                }
            }
        }
        catch (Exception exception)
        {
            // The original exception is passed on unwrapped and logged at Error level, unlike
            // RemoveRowFromBlock, which wraps it and logs at Info.
            ApplicationErrorHelper.HandleUnexpectedException(
                owner, executionOptions, null,
                exception,
                false, null, true, null, LoggingLevel.Error);
        }
    }

    #endregion
}
