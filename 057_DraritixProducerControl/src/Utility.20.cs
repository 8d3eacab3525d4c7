/*
 * Moves or resizes one block from its current cube to a desired cube, records the outcome in the
 * block's blk_current_* bounds, and passes the change on to every block whose blk_anchor_blk_code
 * names it. AdjustBlockDimensions turns the difference between the two cubes into a signed
 * adjustment, measured between their repeated-block points. If the desired cube intersects any
 * other block in the list, it throws. Otherwise it calls MarkFromPointToPoint with the workbook,
 * the model cache and one or two computed start points. Anchored blocks are handled by recursive
 * calls, each with its own cube offset by how far its anchor corner moved. The blocks list and
 * each block's blk_current_* fields are shared state that the recursive calls read and rewrite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Data;
using Draritix.Producer.Control.Properties;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using System.Diagnostics;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Utility functions for the Excel generator.
    /// </summary>
    public partial class Utility : UtilityBase
    {
        /// <summary>
        /// Reconciles currentBlock with desiredCube. The blocks list must hold every block that may
        /// collide with or be anchored to currentBlock. desiredStartPoint is read only when the
        /// cubes differ in size, and the recursive calls never pass it, so only the outermost
        /// caller can supply one. When the cubes are equal, nothing is marked and no anchored block
        /// is visited.
        /// </summary>
        public void AdjustBlockDimensions(
            ModelCache modelCache, 
            Workbook workbook,
            List<iea_blocks_v> blocks,
            iea_blocks_v currentBlock,
            Cube currentCube,
            Cube desiredCube,
            Point3d desiredStartPoint = null)
        {
            // Cube.Equals decides whether any work is done. Equal cubes only initialise missing
            // bounds in the else branch at the end.
            if (!currentCube.Equals(desiredCube))
            {
                Trace.WriteLine($"{currentBlock.blk_code} changed dimensions {currentCube} to {desiredCube}");

                // This deferred LINQ query is evaluated only when one of the two anchored-block
                // loops enumerates it. Exactly one of those loops runs per call, because the
                // positive branch returns before the second loop. Ordering by blk_code makes the
                // recursion order repeatable.
                IOrderedEnumerable<iea_blocks_v> blocksToAdjust =
                    blocks
                        .Where(t => t.blk_anchor_blk_code == currentBlock.blk_code)
                        .OrderBy(t => t.blk_code);

                // These receive the repeat axis and direction. The switches below map Rows to X,
                // Columns to Y and Pages to Z.
                iea_blocks_vBlk_repeat_rows_along currentBlockBlkRepeatRowsAlong;
                iea_blocks_vBlk_repeat_rows_direction currentBlockBlkRepeatRowsDirection;

                // Both out values come from comparing the current and desired cubes. They steer
                // every switch in the rest of the method.
                Current.DetermineRepeatRows (
                    currentCube,
                    desiredCube,
                    out currentBlockBlkRepeatRowsAlong,
                    out currentBlockBlkRepeatRowsDirection
                );

                // The adjustment is the SumOfDifferences result between the repeated-block points
                // of the old and new cube, with dialog_to_repeats passed as stored. Its sign alone
                // chooses between the two large branches below.
                long
                    adjustment =
                        SumOfDifferences(
                            GetRepeatedBlockPoint(
                                currentCube,
                                currentBlock,
                                currentBlockBlkRepeatRowsAlong,
                                currentBlockBlkRepeatRowsDirection,
                                Settings.Default.dialog_to_repeats
                            ),
                            GetRepeatedBlockPoint(
                                desiredCube,
                                currentBlock,
                                currentBlockBlkRepeatRowsAlong,
                                currentBlockBlkRepeatRowsDirection,
                                Settings.Default.dialog_to_repeats
                            )
                        );

                // The test is strictly greater than zero, so a zero adjustment also takes the else
                // branch, even though that branch logs it as negative.
                if (adjustment > 0)
                {
                    Trace.WriteLine($"Adjust cube of {currentBlock.blk_code} by {adjustment}");

                    // In this branch, anchored blocks are adjusted before this block is
                    // collision-checked or marked. The return at the end of the branch keeps the
                    // trailing loop from visiting them a second time.
                    foreach (iea_blocks_v adjustedBlock in blocksToAdjust)
                    {
                        Trace.WriteLine($"Adjust {adjustedBlock.blk_code} because of change in {currentBlock.blk_code}");

                        // The same anchor corner is taken on the old cube and the new cube, and
                        // the vector between the two points is the anchored block's offset. Any
                        // anchored block must have blk_anchor_to_corner set; otherwise .Value
                        // throws InvalidOperationException.
                        Point3d currentBlockAnchorToCorner =
                            GetAnchorPoint(currentCube, adjustedBlock.blk_anchor_to_corner.Value);

                        Point3d desiredBlockAnchorToCorner =
                            GetAnchorPoint(desiredCube, adjustedBlock.blk_anchor_to_corner.Value);

                        // The anchored block's present cube is derived from the parent's block and
                        // cube. That cube is then offset to give the child's desired cube.
                        Cube adjustmentCube =
                            GetBlockCube(currentBlock, currentCube, adjustedBlock);

                        // The recursion ends for a child whose offset cube equals its present
                        // cube, or which has no anchored blocks of its own. Anchor links must not
                        // form a cycle, because no guard stops repeated visits.
                        AdjustBlockDimensions(
                            modelCache, workbook,
                            blocks, adjustedBlock,
                            adjustmentCube,
                            OffsetCube(
                                adjustmentCube,
                                VectorBetween(
                                    currentBlockAnchorToCorner,
                                    desiredBlockAnchorToCorner
                                )
                            )
                        );
                    }

                    Trace.WriteLine($"Physical structure change on {currentBlock.blk_code}");

                    // Every other block is tested against the desired cube, and the first
                    // intersection throws. Anchored blocks already adjusted in the loop above keep
                    // their new state when that happens.
                    foreach (iea_blocks_v blockCheck in blocks)
                    {
                        if (blockCheck == currentBlock)
                        {
                            continue;
                        }

                        // currentBlock is skipped by the == comparison above, so a block never
                        // collides with itself.
                        if (Current.Intersects(blockCheck, desiredCube))
                        {
                            Trace.WriteLine($"{currentBlock.blk_code} intersects {blockCheck.blk_code}");

                            // The translated format string gets this block's code as argument 0
                            // and the colliding block's code as argument 1.
                            throw new Exception(
                                string.Format(DataContext.Current.Translations.fenladex_collision_when_moving_block
                                    , currentBlock.blk_code
                                    , blockCheck.blk_code
                                )
                            );
                        }
                    }

                    // Equal sizes mean a pure translation along the repeat axis. Different sizes
                    // mean a resize, handled in the else part.
                    if (HaveSameSize(currentCube, desiredCube))
                    {
                        Trace.WriteLine($"This is a movement for {currentBlock.blk_code}");

                        // The start point is the block origin on the current cube, with the
                        // dialog_to_repeats flag negated.
                        Point3d startPoint =
                            GetBlockOrigin(
                                currentCube,
                                currentBlock,
                                !Settings.Default.dialog_to_repeats
                            );

                        // The first marking uses the cube before any shift, together with the full
                        // positive adjustment.
                        MarkFromPointToPoint
                            (modelCache, workbook, blocks, currentBlock, currentCube, desiredCube, startPoint, adjustment);

                        // The leading side is grown by the adjustment. For Rows in the positive
                        // direction, a cube spanning X 10..20 with an adjustment of 5 becomes
                        // 10..25. In the negative direction, Min drops to 5 instead.
                        switch (currentBlockBlkRepeatRowsAlong)
                        {
                            case iea_blocks_vBlk_repeat_rows_along.Rows:
                                if (currentBlockBlkRepeatRowsDirection ==
                                    iea_blocks_vBlk_repeat_rows_direction.PositiveDirection)
                                {
                                    currentCube.MaxPoint.X += adjustment;
                                }
                                else
                                {
                                    currentCube.MinPoint.X -= adjustment;
                                }

                                break;

                            case iea_blocks_vBlk_repeat_rows_along.Columns:
                                if (currentBlockBlkRepeatRowsDirection ==
                                    iea_blocks_vBlk_repeat_rows_direction.PositiveDirection)
                                {
                                    currentCube.MaxPoint.Y += adjustment;
                                }
                                else
                                {
                                    currentCube.MinPoint.Y -= adjustment;
                                }

                                break;

                            case iea_blocks_vBlk_repeat_rows_along.Pages:
                                if (currentBlockBlkRepeatRowsDirection ==
                                    iea_blocks_vBlk_repeat_rows_direction.PositiveDirection)
                                {
                                    currentCube.MaxPoint.Z += adjustment;
                                }
                                else
                                {
                                    currentCube.MinPoint.Z -= adjustment;
                                }

                                break;
                        }

                        // The grown extent is stored on the block, so the second
                        // MarkFromPointToPoint call receives a currentBlock that carries it.
                        currentBlock.blk_current_min_x = currentCube.MinPoint.X;
                        currentBlock.blk_current_min_y = currentCube.MinPoint.Y;
                        currentBlock.blk_current_min_z = currentCube.MinPoint.Z;
                        currentBlock.blk_current_max_x = currentCube.MaxPoint.X;
                        currentBlock.blk_current_max_y = currentCube.MaxPoint.Y;
                        currentBlock.blk_current_max_z = currentCube.MaxPoint.Z;

                        // The second start point is the repeated-block point of the grown cube,
                        // again with the dialog_to_repeats flag negated.
                        Point3d adjustmentBackStartPoint =
                            GetRepeatedBlockPoint
                                (currentCube, currentBlock, currentBlockBlkRepeatRowsAlong,
                                currentBlockBlkRepeatRowsDirection, !Settings.Default.dialog_to_repeats);

                        // The gap is added only in the positive direction. A negative-direction
                        // start point is used as computed.
                        switch (currentBlockBlkRepeatRowsAlong)
                        {
                            case iea_blocks_vBlk_repeat_rows_along.Rows:
                                if (currentBlockBlkRepeatRowsDirection ==
                                    iea_blocks_vBlk_repeat_rows_direction.PositiveDirection)
                                {
                                    adjustmentBackStartPoint.X +=
                                        Settings.Default.distance_between_blocks;
                                }

                                break;

                            case iea_blocks_vBlk_repeat_rows_along.Columns:
                                if (currentBlockBlkRepeatRowsDirection ==
                                    iea_blocks_vBlk_repeat_rows_direction.PositiveDirection)
                                {
                                    adjustmentBackStartPoint.Y +=
                                        Settings.Default.distance_between_blocks;
                                }

                                break;

                            case iea_blocks_vBlk_repeat_rows_along.Pages:
                                if (currentBlockBlkRepeatRowsDirection ==
                                    iea_blocks_vBlk_repeat_rows_direction.PositiveDirection)
                                {
                                    adjustmentBackStartPoint.Z +=
                                        Settings.Default.distance_between_blocks;
                                }

                                break;
                        }

                        // The amount is the same adjustment used for the bounds, whatever the gap
                        // setting is.
                        MarkFromPointToPoint(
                            modelCache, workbook, blocks, currentBlock, currentCube, desiredCube,
                            adjustmentBackStartPoint, adjustment
                        );

                        // The trailing side is now shrunk by the same amount, keeping the size
                        // constant. Continuing the example, 10..25 becomes 15..25, a net shift of
                        // 5. In the negative direction, 5..20 becomes 5..15.
                        switch (currentBlockBlkRepeatRowsAlong)
                        {
                            case iea_blocks_vBlk_repeat_rows_along.Rows:
                                if (currentBlockBlkRepeatRowsDirection ==
                                    iea_blocks_vBlk_repeat_rows_direction.PositiveDirection)
                                {
                                    currentCube.MinPoint.X += adjustment;
                                }
                                else
                                {
                                    currentCube.MaxPoint.X -= adjustment;
                                }

                                break;

                            case iea_blocks_vBlk_repeat_rows_along.Columns:
                                if (currentBlockBlkRepeatRowsDirection ==
                                    iea_blocks_vBlk_repeat_rows_direction.PositiveDirection)
                                {
                                    currentCube.MinPoint.Y += adjustment;
                                }
                                else
                                {
                                    currentCube.MaxPoint.Y -= adjustment;
                                }

                                break;

                            case iea_blocks_vBlk_repeat_rows_along.Pages:
                                if (currentBlockBlkRepeatRowsDirection ==
                                    iea_blocks_vBlk_repeat_rows_direction.PositiveDirection)
                                {
                                    currentCube.MinPoint.Z += adjustment;
                                }
                                else
                                {
                                    currentCube.MaxPoint.Z -= adjustment;
                                }

                                break;
                        }

                        // The shifted currentCube is recorded as the final bounds, not desiredCube
                        // as in the other branches.
                        currentBlock.blk_current_min_x = currentCube.MinPoint.X;
                        currentBlock.blk_current_min_y = currentCube.MinPoint.Y;
                        currentBlock.blk_current_min_z = currentCube.MinPoint.Z;
                        currentBlock.blk_current_max_x = currentCube.MaxPoint.X;
                        currentBlock.blk_current_max_y = currentCube.MaxPoint.Y;
                        currentBlock.blk_current_max_z = currentCube.MaxPoint.Z;
                    }
                    else
                    {
                        Trace.WriteLine($"This is not a movement for {currentBlock.blk_code}");

                        // Without a caller point, the default is the repeated-block point of the
                        // current cube, with the dialog_to_repeats flag negated. Point3d is a
                        // reference type, because it defaults to null. A caller-supplied point is
                        // therefore shifted in place by the gap added below.
                        if (desiredStartPoint == null)
                        {
                            desiredStartPoint =
                                GetRepeatedBlockPoint(currentCube, currentBlock,
                                    currentBlockBlkRepeatRowsAlong, currentBlockBlkRepeatRowsDirection,
                                    !Settings.Default.dialog_to_repeats);
                        }

                        Trace.WriteLine($"Requested start point for {currentBlock.blk_code} is {desiredStartPoint}");

                        // Only the positive direction moves the start point by
                        // distance_between_blocks. For example, X 40 with a gap of 2 becomes 42.
                        switch (currentBlockBlkRepeatRowsAlong)
                        {
                            case iea_blocks_vBlk_repeat_rows_along.Rows:
                                if (currentBlockBlkRepeatRowsDirection ==
                                    iea_blocks_vBlk_repeat_rows_direction.PositiveDirection)
                                {
                                    desiredStartPoint.X += Settings.Default.distance_between_blocks;
                                }

                                break;

                            case iea_blocks_vBlk_repeat_rows_along.Columns:
                                if (currentBlockBlkRepeatRowsDirection ==
                                    iea_blocks_vBlk_repeat_rows_direction.PositiveDirection)
                                {
                                    desiredStartPoint.Y += Settings.Default.distance_between_blocks;
                                }

                                break;

                            case iea_blocks_vBlk_repeat_rows_along.Pages:
                                if (currentBlockBlkRepeatRowsDirection ==
                                    iea_blocks_vBlk_repeat_rows_direction.PositiveDirection)
                                {
                                    desiredStartPoint.Z += Settings.Default.distance_between_blocks;
                                }

                                break;
                        }

                        Trace.WriteLine($"Adjusted start point for {currentBlock.blk_code} is {desiredStartPoint}");

                        // A resize needs only one marking, with the positive adjustment. The
                        // bounds are then taken straight from desiredCube.
                        MarkFromPointToPoint
                            (modelCache, workbook, blocks, currentBlock, currentCube,
                            desiredCube, desiredStartPoint, adjustment);

                        currentBlock.blk_current_min_x = desiredCube.MinPoint.X;
                        currentBlock.blk_current_min_y = desiredCube.MinPoint.Y;
                        currentBlock.blk_current_min_z = desiredCube.MinPoint.Z;
                        currentBlock.blk_current_max_x = desiredCube.MaxPoint.X;
                        currentBlock.blk_current_max_y = desiredCube.MaxPoint.Y;
                        currentBlock.blk_current_max_z = desiredCube.MaxPoint.Z;
                    }

                    // Leaving here keeps the trailing anchored-block loop from running, because
                    // this branch already recursed before the collision check.
                    return;
                }
                else
                {
                    // In this branch, the block itself is changed first, and anchored blocks
                    // follow in the loop after the branch.
                    Trace.WriteLine($"Negative adjustment: {adjustment} for {currentBlock.blk_code}");

                    Trace.WriteLine($"Physical structure change on {currentBlock.blk_code}");

                    // Nothing has been modified in this call yet, so a collision here throws
                    // before any state changes, unlike the positive branch.
                    foreach (iea_blocks_v blockCheck in blocks)
                    {
                        if (blockCheck == currentBlock)
                        {
                            continue;
                        }

                        if (Current.Intersects(blockCheck, desiredCube))
                        {
                            Trace.WriteLine($"{currentBlock.blk_code} intersects {blockCheck.blk_code}");

                            throw new Exception(
                                string.Format(DataContext.Current.Translations.fenladex_collision_when_moving_block
                                    , currentBlock.blk_code
                                    , blockCheck.blk_code
                                )
                            );
                        }
                    }

                    // Same-size cubes again mean a move rather than a resize.
                    if (HaveSameSize(currentCube, desiredCube))
                    {
                        Trace.WriteLine($"This is a movement for {currentBlock.blk_code}");

                        // Unlike the positive branch, the origin here is taken with
                        // dialog_to_repeats as stored, not negated.
                        Point3d topLeftStartPoint =
                            GetBlockOrigin(
                                currentCube,
                                currentBlock,
                                Settings.Default.dialog_to_repeats
                            );

                        // The adjustment is zero or negative, so this moves the start point
                        // backwards along the axis. For example, X 30 with an adjustment of -5
                        // becomes 25. The negative direction leaves the point unchanged.
                        switch (currentBlockBlkRepeatRowsAlong)
                        {
                            case iea_blocks_vBlk_repeat_rows_along.Rows:
                                if (currentBlockBlkRepeatRowsDirection ==
                                    iea_blocks_vBlk_repeat_rows_direction.PositiveDirection)
                                {
                                    topLeftStartPoint.X += adjustment;
                                }

                                break;

                            case iea_blocks_vBlk_repeat_rows_along.Columns:
                                if (currentBlockBlkRepeatRowsDirection ==
                                    iea_blocks_vBlk_repeat_rows_direction.PositiveDirection)
                                {
                                    topLeftStartPoint.Y += adjustment;
                                }

                                break;

                            case iea_blocks_vBlk_repeat_rows_along.Pages:
                                if (currentBlockBlkRepeatRowsDirection ==
                                    iea_blocks_vBlk_repeat_rows_direction.PositiveDirection)
                                {
                                    topLeftStartPoint.Z += adjustment;
                                }

                                break;
                        }

                        // The first marking passes the adjustment with its sign unchanged.
                        MarkFromPointToPoint
                            (modelCache, workbook, blocks, currentBlock, currentCube,
                            desiredCube, topLeftStartPoint, adjustment);

                        // Adding a negative adjustment trims the cube. For Rows in the positive
                        // direction, X 10..20 with -5 becomes 10..15. In the negative direction,
                        // Min -= -5 gives 15..20. No matching step restores the other side, and
                        // the trailing anchored-block loop reads currentCube in this trimmed
                        // state.
                        switch (currentBlockBlkRepeatRowsAlong)
                        {
                            case iea_blocks_vBlk_repeat_rows_along.Rows:
                                if (currentBlockBlkRepeatRowsDirection ==
                                    iea_blocks_vBlk_repeat_rows_direction.PositiveDirection)
                                {
                                    currentCube.MaxPoint.X += adjustment;
                                }
                                else
                                {
                                    currentCube.MinPoint.X -= adjustment;
                                }

                                break;

                            case iea_blocks_vBlk_repeat_rows_along.Columns:
                                if (currentBlockBlkRepeatRowsDirection ==
                                    iea_blocks_vBlk_repeat_rows_direction.PositiveDirection)
                                {
                                    currentCube.MaxPoint.Y += adjustment;
                                }
                                else
                                {
                                    currentCube.MinPoint.Y -= adjustment;
                                }

                                break;

                            case iea_blocks_vBlk_repeat_rows_along.Pages:
                                if (currentBlockBlkRepeatRowsDirection ==
                                    iea_blocks_vBlk_repeat_rows_direction.PositiveDirection)
                                {
                                    currentCube.MaxPoint.Z += adjustment;
                                }
                                else
                                {
                                    currentCube.MinPoint.Z -= adjustment;
                                }

                                break;
                        }

                        // These intermediate bounds last only until the desiredCube values are
                        // written after the second marking.
                        currentBlock.blk_current_min_x = currentCube.MinPoint.X;
                        currentBlock.blk_current_min_y = currentCube.MinPoint.Y;
                        currentBlock.blk_current_min_z = currentCube.MinPoint.Z;
                        currentBlock.blk_current_max_x = currentCube.MaxPoint.X;
                        currentBlock.blk_current_max_y = currentCube.MaxPoint.Y;
                        currentBlock.blk_current_max_z = currentCube.MaxPoint.Z;

                        // The second start point is the repeated-block point of the trimmed cube,
                        // with dialog_to_repeats as stored.
                        topLeftStartPoint =
                            GetRepeatedBlockPoint(
                                currentCube,
                                currentBlock,
                                currentBlockBlkRepeatRowsAlong,
                                currentBlockBlkRepeatRowsDirection,
                                Settings.Default.dialog_to_repeats
                            );

                        // As elsewhere, the gap is applied only when the direction is positive.
                        switch (currentBlockBlkRepeatRowsAlong)
                        {
                            case iea_blocks_vBlk_repeat_rows_along.Rows:
                                if (currentBlockBlkRepeatRowsDirection ==
                                    iea_blocks_vBlk_repeat_rows_direction.PositiveDirection)
                                {
                                    topLeftStartPoint.X += Settings.Default.distance_between_blocks;
                                }

                                break;

                            case iea_blocks_vBlk_repeat_rows_along.Columns:
                                if (currentBlockBlkRepeatRowsDirection ==
                                    iea_blocks_vBlk_repeat_rows_direction.PositiveDirection)
                                {
                                    topLeftStartPoint.Y += Settings.Default.distance_between_blocks;
                                }

                                break;

                            case iea_blocks_vBlk_repeat_rows_along.Pages:
                                if (currentBlockBlkRepeatRowsDirection ==
                                    iea_blocks_vBlk_repeat_rows_direction.PositiveDirection)
                                {
                                    topLeftStartPoint.Z += Settings.Default.distance_between_blocks;
                                }

                                break;
                        }

                        // Negating the adjustment makes the second marking receive a positive
                        // amount; for example, -5 becomes 5.
                        MarkFromPointToPoint
                            (modelCache, workbook, blocks, currentBlock, currentCube, desiredCube,
                            topLeftStartPoint, -1 * adjustment);

                        // The final recorded bounds are the desired cube, whatever the
                        // intermediate trimming produced.
                        currentBlock.blk_current_min_x = desiredCube.MinPoint.X;
                        currentBlock.blk_current_min_y = desiredCube.MinPoint.Y;
                        currentBlock.blk_current_min_z = desiredCube.MinPoint.Z;
                        currentBlock.blk_current_max_x = desiredCube.MaxPoint.X;
                        currentBlock.blk_current_max_y = desiredCube.MaxPoint.Y;
                        currentBlock.blk_current_max_z = desiredCube.MaxPoint.Z;
                    }
                    else
                    {
                        Trace.WriteLine($"This is not a movement for {currentBlock.blk_code}");

                        // For a resize, a caller point is copied with Clone and used without any
                        // gap shift, unlike the positive branch, which shifts the caller's object
                        // in place.
                        Point3d newDesiredStartPoint;

                        if (desiredStartPoint != null)
                        {
                            newDesiredStartPoint = desiredStartPoint.Clone();
                        }
                        else
                        {
                            // Without a caller point, the default is the block origin on the
                            // current cube, with dialog_to_repeats as stored.
                            newDesiredStartPoint =
                                GetBlockOrigin(currentCube, currentBlock,
                                    Settings.Default.dialog_to_repeats);
                        }

                        Trace.WriteLine($"Desired start point for {currentBlock.blk_code} is {newDesiredStartPoint}");

                        // A single marking passes the zero or negative adjustment unchanged.
                        MarkFromPointToPoint(
                            modelCache, workbook, blocks, currentBlock, currentCube, desiredCube,
                            newDesiredStartPoint, adjustment
                        );

                        // The resize is recorded directly as the desired cube.
                        currentBlock.blk_current_min_x = desiredCube.MinPoint.X;
                        currentBlock.blk_current_min_y = desiredCube.MinPoint.Y;
                        currentBlock.blk_current_min_z = desiredCube.MinPoint.Z;
                        currentBlock.blk_current_max_x = desiredCube.MaxPoint.X;
                        currentBlock.blk_current_max_y = desiredCube.MaxPoint.Y;
                        currentBlock.blk_current_max_z = desiredCube.MaxPoint.Z;
                    }
                }

                // This loop is reached only from the zero or negative branch, after this block's
                // own bounds have been rewritten. The anchor corners are read from currentCube as
                // that branch left it.
                foreach (iea_blocks_v adjustedBlock in blocksToAdjust)
                {
                    Trace.WriteLine($"Adjust {adjustedBlock.blk_code} because of change in {currentBlock.blk_code}");

                    Point3d currentBlockAnchorToCorner =
                        GetAnchorPoint(currentCube, adjustedBlock.blk_anchor_to_corner.Value);

                    Point3d desiredBlockAnchorToCorner =
                        GetAnchorPoint(desiredCube, adjustedBlock.blk_anchor_to_corner.Value);

                    Cube adjustmentCube =
                        GetBlockCube(currentBlock, currentCube, adjustedBlock);

                    // The recursion rules are the same as in the positive branch: no start point
                    // is passed, and the recursion ends on unchanged cubes or on blocks with
                    // nothing anchored to them.
                    AdjustBlockDimensions(
                        modelCache, workbook,
                        blocks, adjustedBlock,
                        adjustmentCube,
                        OffsetCube(
                            adjustmentCube,
                            VectorBetween(
                                currentBlockAnchorToCorner,
                                desiredBlockAnchorToCorner
                            )
                        )
                    );
                }
            }
            else
            {
                // With equal cubes, a null blk_current_min_x marks a block that has never been
                // placed. Only that one field is tested before all six are written.
                if (currentBlock.blk_current_min_x == null)
                {
                    Trace.WriteLine($"First placement of {currentBlock.blk_code} from {currentCube}");

                    // The desired cube equals the current one here, so these values are simply the
                    // block's present extent. No marking or collision check is done.
                    currentBlock.blk_current_min_x = desiredCube.MinPoint.X;
                    currentBlock.blk_current_min_y = desiredCube.MinPoint.Y;
                    currentBlock.blk_current_min_z = desiredCube.MinPoint.Z;
                    currentBlock.blk_current_max_x = desiredCube.MaxPoint.X;
                    currentBlock.blk_current_max_y = desiredCube.MaxPoint.Y;
                    currentBlock.blk_current_max_z = desiredCube.MaxPoint.Z;
                }
                else
                {
                    // A block that is already placed and unchanged is left as it is, and its
                    // anchored blocks are not visited.
                    Trace.WriteLine($"{currentBlock.blk_code} has dimensions {currentCube}");
                }
            }
        }
    }
}
