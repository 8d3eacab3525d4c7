/*
 * Moves or resizes one block of a workbook along a single axis (columns, rows or pages) so that
 * the block's recorded extents on that axis match a desired cube. The sign of growLength chooses a
 * growth path (zero or positive) or a shrink path (negative). Within each path, IgnoreOtherBlock
 * chooses between a move and a plain resize. A move is two ShiftAdjacentCells calls, one with the
 * length and one with its negation, and currentCube and the block's blk_current_min/max fields are
 * updated between and after the two calls. A plain resize is one ShiftAdjacentCells call from a
 * start point, after which the desired cube's extents on the axis are copied into the block. This
 * method changes only the coordinate of the chosen axis in currentCube and in the block; the other
 * two axes are left as they were.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Infragistics.Win.UltraWinGrid;
using Excel = Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{    
    public partial class Utility : UtilityBase
    {
        /// <summary>
        /// Adjust's the dimensions of a block to use up the added rows in the cube.
        /// </summary>
        /// <param name="globalState">Context for logging, tracing and caching.</param>
        /// <param name="options">Preferences for the creation.</param>
        /// <param name="workingContext">Context for executions of querying and persistence.</param>
        /// <param name="modelCache">Model with all generated worksheets.</param>
        /// <param name="workbook">Excel object model for the workbook.</param>
        /// <param name="block">Block in the current cube.</param>
        /// <param name="currentCube">Current cube as measured.</param>
        /// <param name="desiredCube">Cube derived from the records.</param>
        /// <param name="currentBlocks">List with current blocks in the workbooks.</param>
        /// <param name="allBlocks">List with available blocks in the workbooks.</param>
        /// <param name="desiredStartPoint">Homing for the movement. If null, then from top left corner, otherwise from this point.</param>
        /// <param name="growLength">Positive when the current cube is too small to fit everything in, negative then the current cube is too big.</param>
        /// <param name="repeatRowsAlong">Direction of growth. Expected value is <see cref="iea_blocks_vBlk_repeat_rows_along.Columns"/> or <see cref="iea_blocks_vBlk_repeat_rows_along.Rows"/>.</param>
        /// <param name="repeatRowsDirection">Direction of growth. Expected value is <see cref="iea_blocks_vBlk_repeat_rows_direction.Down"/> or <see cref="iea_blocks_vBlk_repeat_rows_direction.Up"/>.</param>
        private void AdjustBlockDimensionOneAxis(GlobalState globalState, ExecutionOptions options, SystemWorkingContext workingContext, ModelCache modelCache, Workbook workbook, iea_blocks_v block, Cube currentCube, Cube desiredCube, IEnumerable<iea_blocks_v> currentBlocks, List<iea_blocks_v> allBlocks, Point3d desiredStartPoint, long growLength, iea_blocks_vBlk_repeat_rows_along repeatRowsAlong, iea_blocks_vBlk_repeat_rows_direction repeatRowsDirection)
        {
            // The start trace and the matching end trace at the bottom both carry the block code,
            // axis and direction, so the two can be paired in the trace output.
            DraritixTrace.WriteLine(globalState, options, $"Start with '{nameof(AdjustBlockDimensionOneAxis)}' on block '{block.blk_code}' for axis '{repeatRowsAlong}' with direction '{repeatRowsDirection}'.", "itgenuct190");
            // Four arguments are checked for null, and each failure raises a
            // DraritixSystemException with its own code. The remaining references, such as
            // modelCache, workbook and allBlocks, are passed on as given.
            if (null == workingContext)
            {
                throw new DraritixSystemException(globalState, options, "itgenuty503", "Context cannot be null.");
            }
            if (null == desiredCube)
            {
                throw new DraritixSystemException(globalState, options, "itgenuty670", "Desired cube missing.");
            }
            if (null == currentCube)
            {
                throw new DraritixSystemException(globalState, options, "itgenuty671", "Current cube missing.");
            }
            if (null == block)
            {
                throw new DraritixSystemException(globalState, options, "itgenuty672", "Current block missing.");
            }

            // Zero counts as growth, so a growLength of 0 takes this branch. A negative value goes
            // to the shrink path further down, which first checks the desired cube against every
            // other block.
            if (growLength >= 0)
            {
                // IgnoreOtherBlock decides from the current and desired cubes alone. When it
                // returns true, the block is moved by extending it on one side and then trimming
                // it on the other. Otherwise it is resized in place.
                if (this.IgnoreOtherBlock(globalState, options, currentCube, desiredCube))
                {
                    DraritixTrace.WriteLine(globalState, options, StringifyFormat.FormatSafe("I have to move block '{0}' Moving is defined as adding one on the one side, and remove it on the other side.", block.blk_code), "itgenuct191");

                    // In the move case the incoming growLength is discarded and replaced by the
                    // distance between the two cubes' minimum points on the axis. For example,
                    // Rows with a current Y of 10..20 and a desired Y of 13..23 gives 13 - 10 = 3.
                    switch (repeatRowsAlong)
                    {
                        // In every switch of this method, Columns maps to the X coordinate, Rows
                        // to Y and Pages to Z.
                        case iea_blocks_vBlk_repeat_rows_along.Columns:
                            growLength = desiredCube.MinPoint.X - currentCube.MinPoint.X;
                            break;
                        case iea_blocks_vBlk_repeat_rows_along.Rows:
                            growLength = desiredCube.MinPoint.Y - currentCube.MinPoint.Y;
                            break;
                        case iea_blocks_vBlk_repeat_rows_along.Pages:
                            growLength = desiredCube.MinPoint.Z - currentCube.MinPoint.Z;
                            break;
                        // Any axis value other than Columns, Rows or Pages stops the method with
                        // an exception. Each later switch repeats this throwing default with its
                        // own message code, so an invalid axis never reaches a partial update.
                        default:
                            throw new DraritixSystemException(globalState, options, "itgenuty338", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", block.blk_repeat_rows_along));
                    }

                    // This is the first half of the move. Cells are shifted by the recomputed
                    // growLength from the point that Copy3d derives from the current cube and the
                    // block with the flag true. It runs before currentCube is widened, so
                    // ShiftAdjacentCells receives the old extents.
                    ShiftAdjacentCells(
                        globalState,
                        options,
                        modelCache,
                        workbook,
                        allBlocks,
                        block,
                        currentCube,
                        desiredCube,
                        Copy3d(globalState, options, currentCube, block, true),
                        growLength
                    );

                    // The cube is widened to cover the inserted cells. Down pushes the maximum out
                    // and Up pulls the minimum back. In the example (Rows, Down), MaxPoint.Y
                    // becomes 20 + 3 = 23, so the cube spans 10..23. With Up, MinPoint.Y would
                    // instead become 10 - 3 = 7.
                    switch (repeatRowsAlong)
                    {
                        case iea_blocks_vBlk_repeat_rows_along.Columns:
                            {
                                // The direction only chooses which end of the axis moves. Down is
                                // tested explicitly, and any other direction value is handled as
                                // Up.
                                if (iea_blocks_vBlk_repeat_rows_direction.Down == repeatRowsDirection)
                                {
                                    currentCube.MaxPoint.X += growLength;
                                }
                                else
                                {
                                    currentCube.MinPoint.X -= growLength;
                                }

                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Rows:
                            {
                                if (iea_blocks_vBlk_repeat_rows_direction.Down == repeatRowsDirection)
                                {
                                    currentCube.MaxPoint.Y += growLength;
                                }
                                else
                                {
                                    currentCube.MinPoint.Y -= growLength;
                                }

                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Pages:
                            {
                                if (iea_blocks_vBlk_repeat_rows_direction.Down == repeatRowsDirection)
                                {
                                    currentCube.MaxPoint.Z += growLength;
                                }
                                else
                                {
                                    currentCube.MinPoint.Z -= growLength;
                                }

                                break;
                            }
                        default:
                            throw new DraritixSystemException(globalState, options, "itgenuty078", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", block.blk_repeat_rows_along));
                    }

                    // The block's recorded extents for the axis now follow the widened cube, so in
                    // the example the block holds 10..23 while the trimming step runs.
                    switch (repeatRowsAlong)
                    {
                        case iea_blocks_vBlk_repeat_rows_along.Columns:
                            {
                                block.blk_current_min_x
                                    = currentCube.MinPoint.X;
                                block.blk_current_max_x
                                    = currentCube.MaxPoint.X;
                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Rows:
                            {
                                block.blk_current_min_y
                                    = currentCube.MinPoint.Y;
                                block.blk_current_max_y
                                    = currentCube.MaxPoint.Y;
                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Pages:
                            {
                                block.blk_current_min_z
                                    = currentCube.MinPoint.Z;
                                block.blk_current_max_z
                                    = currentCube.MaxPoint.Z;
                                break;
                            }
                        default:
                            throw new DraritixSystemException(globalState, options, "itgenuty339", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", repeatRowsAlong));
                    }

                    // The start point for removal is derived from the widened cube through the
                    // Copy3d overload that also takes the axis and direction, again with the flag
                    // true.
                    Point3d deleteTopLeft
                            = Copy3d(globalState, options, currentCube, block, repeatRowsAlong, repeatRowsDirection, true);

                    // For Down, the removal point steps one cell further along the axis. For Up,
                    // it is used exactly as Copy3d returned it.
                    switch (repeatRowsAlong)
                    {
                        case iea_blocks_vBlk_repeat_rows_along.Columns:
                            {
                                if (iea_blocks_vBlk_repeat_rows_direction.Down == repeatRowsDirection)
                                {
                                    deleteTopLeft.X++;
                                }

                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Rows:
                            {
                                if (iea_blocks_vBlk_repeat_rows_direction.Down == repeatRowsDirection)
                                {
                                    deleteTopLeft.Y++;
                                }

                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Pages:
                            {
                                if (iea_blocks_vBlk_repeat_rows_direction.Down == repeatRowsDirection)
                                {
                                    deleteTopLeft.Z++;
                                }

                                break;
                            }
                        default:
                            throw new DraritixSystemException(globalState, options, "itgenuty079", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", block.blk_repeat_rows_along));
                    }

                    // This is the second half of the move. The shift runs from the removal point
                    // with the negated length, -3 in the example. It receives currentCube in its
                    // widened state.
                    ShiftAdjacentCells(
                        globalState,
                        options,
                        modelCache,
                        workbook,
                        allBlocks,
                        block,
                        currentCube,
                        desiredCube,
                        deleteTopLeft,
                        -1L * growLength
                    );

                    // The cube is narrowed on the opposite side by the same amount: Down raises
                    // the minimum and Up lowers the maximum. The Down example ends at 13..23,
                    // matching the desired cube. With Up, the numbers give 7..20 after the first
                    // step and 7..17 after this one.
                    switch (repeatRowsAlong)
                    {
                        case iea_blocks_vBlk_repeat_rows_along.Columns:
                            {
                                if (iea_blocks_vBlk_repeat_rows_direction.Down == repeatRowsDirection)
                                {
                                    currentCube.MinPoint.X += growLength;
                                }
                                else
                                {
                                    currentCube.MaxPoint.X -= growLength;
                                }

                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Rows:
                            {
                                if (iea_blocks_vBlk_repeat_rows_direction.Down == repeatRowsDirection)
                                {
                                    currentCube.MinPoint.Y += growLength;
                                }
                                else
                                {
                                    currentCube.MaxPoint.Y -= growLength;
                                }

                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Pages:
                            {
                                if (iea_blocks_vBlk_repeat_rows_direction.Down == repeatRowsDirection)
                                {
                                    currentCube.MinPoint.Z += growLength;
                                }
                                else
                                {
                                    currentCube.MaxPoint.Z -= growLength;
                                }

                                break;
                            }
                        default:
                            throw new DraritixSystemException(globalState, options, "itgenuty080", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", block.blk_repeat_rows_along));
                    }

                    // Here the block's axis extents are taken from the final currentCube rather
                    // than from desiredCube, unlike both resize paths and the shrinking move. The
                    // block therefore holds whatever the two adjustments produced.
                    switch (repeatRowsAlong)
                    {
                        case iea_blocks_vBlk_repeat_rows_along.Columns:
                            {
                                block.blk_current_min_x
                                    = currentCube.MinPoint.X;
                                block.blk_current_max_x
                                    = currentCube.MaxPoint.X;
                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Rows:
                            {
                                block.blk_current_min_y
                                    = currentCube.MinPoint.Y;
                                block.blk_current_max_y
                                    = currentCube.MaxPoint.Y;
                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Pages:
                            {
                                block.blk_current_min_z
                                    = currentCube.MinPoint.Z;
                                block.blk_current_max_z
                                    = currentCube.MaxPoint.Z;
                                break;
                            }
                        default:
                            throw new DraritixSystemException(globalState, options, "itgenuty340", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", repeatRowsAlong));
                    }
                }
                else
                {
                    // This is the resize path for growth. currentCube is left untouched, and the
                    // block's extents are copied straight from desiredCube after a single shift.
                    DraritixTrace.WriteLine(globalState, options, $"Resize block '{block.blk_code}', current cube '{currentCube}', desired cube '{desiredCube}'.", "itgenuct192");

                    // Without a caller-supplied point, the start is derived from the current cube
                    // through the axis-aware Copy3d overload with the flag false, where the move
                    // paths use true.
                    if (null == desiredStartPoint)
                    {
                        desiredStartPoint = Copy3d(globalState, options, currentCube, block, repeatRowsAlong, repeatRowsDirection, false);
                    }

                    DraritixTrace.WriteLine(globalState, options, StringifyFormat.FormatSafe("Initial desired start point resizing block '{0}' is '{1}'.", block.blk_code, desiredStartPoint.ToString()), "itgenuct193");

                    // When the start point does not fall inside an Excel table and the direction
                    // is Down, the point steps one cell along the axis before the shift. Inside a
                    // table, or for Up, it stays as it is. This branch adjusts desiredStartPoint
                    // directly, whereas the plain shrink path below works on a clone.
                    if (!IntersectsWithExcelTable(globalState, options, modelCache, workbook, desiredStartPoint))
                    {
                        switch (repeatRowsAlong)
                        {
                            case iea_blocks_vBlk_repeat_rows_along.Columns:
                                {
                                    if (iea_blocks_vBlk_repeat_rows_direction.Down == repeatRowsDirection)
                                    {
                                        desiredStartPoint.X++;
                                    }

                                    break;
                                }
                            case iea_blocks_vBlk_repeat_rows_along.Rows:
                                {
                                    if (iea_blocks_vBlk_repeat_rows_direction.Down == repeatRowsDirection)
                                    {
                                        desiredStartPoint.Y++;
                                    }

                                    break;
                                }
                            case iea_blocks_vBlk_repeat_rows_along.Pages:
                                {
                                    if (iea_blocks_vBlk_repeat_rows_direction.Down == repeatRowsDirection)
                                    {
                                        desiredStartPoint.Z++;
                                    }

                                    break;
                                }
                            default:
                                throw new DraritixSystemException(globalState, options, "itgenuty081", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", block.blk_repeat_rows_along));
                        }
                    }

                    // This second trace records the point after the table check. Comparing it with
                    // the earlier trace shows whether the one-cell step was applied.
                    DraritixTrace.WriteLine(globalState, options, StringifyFormat.FormatSafe("Desired start point resizing block '{0}' is '{1}' (after correction).", block.blk_code, desiredStartPoint.ToString()), "itgenuct194");

                    // A single shift by the full growLength runs from the start point. currentCube
                    // is passed with its original extents.
                    ShiftAdjacentCells(
                        globalState,
                        options,
                        modelCache,
                        workbook,
                        allBlocks,
                        block,
                        currentCube,
                        desiredCube,
                        desiredStartPoint,
                        growLength
                    );

                    // Only the extents of the repeat axis are copied from desiredCube. For
                    // example, Rows with a desired Y of 10..25 sets blk_current_min_y to 10 and
                    // blk_current_max_y to 25, while the X and Z fields keep their values.
                    switch (repeatRowsAlong)
                    {
                        case iea_blocks_vBlk_repeat_rows_along.Columns:
                            {
                                block.blk_current_min_x
                                    = desiredCube.MinPoint.X;
                                block.blk_current_max_x
                                    = desiredCube.MaxPoint.X;
                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Rows:
                            {
                                block.blk_current_min_y
                                    = desiredCube.MinPoint.Y;
                                block.blk_current_max_y
                                    = desiredCube.MaxPoint.Y;
                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Pages:
                            {
                                block.blk_current_min_z
                                    = desiredCube.MinPoint.Z;
                                block.blk_current_max_z
                                    = desiredCube.MaxPoint.Z;
                                break;
                            }
                        default:
                            throw new DraritixSystemException(globalState, options, "itgenuty341", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", repeatRowsAlong));
                    }
                }
            }
            else
            {
                // This is the shrink path, where growLength is negative. The trace shows the
                // length formatted with group separators and also passes the raw value as an extra
                // argument.
                DraritixTrace.WriteLine(globalState, options, StringifyFormat.FormatSafe("Grow length for block '{0}' is {1:N0}. Resize myself first.", block.blk_code, growLength), "itgenuct195", null, null, null, growLength);

                {
                    DraritixTrace.WriteLine(globalState, options, StringifyFormat.FormatSafe("Checking for collision between block '{0}' and others.", block.blk_code), "itgenuct196");
                    // Before anything is shifted, every entry in allBlocks other than the block
                    // itself is tested against the desired cube. The test uses the target extents,
                    // not the current ones.
                    foreach (var otherBlock in allBlocks)
                    {
                        if ((block != otherBlock) && Intersects(globalState, options, otherBlock, desiredCube))
                        {
                            DraritixTrace.WriteLine(globalState, options, StringifyFormat.FormatSafe("ERROR: Collision between block '{0}' and '{1}'.", block.blk_code, otherBlock.blk_code), "itgenuct197", null, null, null, null, LoggingLevel.Error);
                            // A hit is logged at error level and raised as a ValidationException.
                            // Its message comes from the current translations and is filled with
                            // both block codes. At this point no cells have been shifted and no
                            // extents changed.
                            throw new ValidationException(
                                globalState,
                                options,
                                "itgenuty280",
                                StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_collision_when_moving_block, block.blk_code, otherBlock.blk_code));
                        }
                    }
                }

                // This is the same move-or-resize decision as in the growth path. Here, however,
                // growLength keeps its negative value instead of being recomputed from the minimum
                // points.
                if (this.IgnoreOtherBlock(globalState, options, currentCube, desiredCube))
                {
                    DraritixTrace.WriteLine(globalState, options, StringifyFormat.FormatSafe("I have to move block '{0}' Moving is defined as adding one on the one side, and remove it on the other side.", block.blk_code), "itgenuct198");

                    // The first shift starts from the Copy3d point with the flag true. For Down,
                    // that point is moved back along the axis by the negative growLength; with -2,
                    // a Y of 20 becomes 18. For Up, it stays as Copy3d returned it.
                    Point3d otherTopLeft
                                = Copy3d(globalState, options, currentCube, block, true);

                    switch (repeatRowsAlong)
                    {
                        case iea_blocks_vBlk_repeat_rows_along.Columns:
                            {
                                if (iea_blocks_vBlk_repeat_rows_direction.Down == repeatRowsDirection)
                                {
                                    otherTopLeft.X += growLength;
                                }

                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Rows:
                            {
                                if (iea_blocks_vBlk_repeat_rows_direction.Down == repeatRowsDirection)
                                {
                                    otherTopLeft.Y += growLength;
                                }

                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Pages:
                            {
                                if (iea_blocks_vBlk_repeat_rows_direction.Down == repeatRowsDirection)
                                {
                                    otherTopLeft.Z += growLength;
                                }

                                break;
                            }
                        default:
                            throw new DraritixSystemException(globalState, options, "itgenuty082", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", repeatRowsAlong));
                    }

                    // A copy of currentCube is taken before the shift so that the method can
                    // afterwards confirm the shift left the block's own cube as it was.
                    Cube currentCubeIn = currentCube.Clone(globalState, options);

                    ShiftAdjacentCells(
                        globalState,
                        options,
                        modelCache,
                        workbook,
                        allBlocks,
                        block,
                        currentCube,
                        desiredCube,
                        otherTopLeft,
                        growLength
                    );

                    // If the cube differs after the shift, the method stops with an exception. The
                    // exception's Data holds both cubes under the in and out keys so they can be
                    // compared. Nothing after this point runs.
                    if (!Equals(currentCubeIn, currentCube))
                    {
                        var exception = new DraritixSystemException(
                            globalState,
                            options,
                            "itgenuty083",
                            StringifyFormat.FormatSafe("Current cube in and out must be equal."));

                        exception.Data.AddOrKeepUntyped(globalState, options, "draritix-control-current-cube-in", currentCubeIn);
                        exception.Data.AddOrKeepUntyped(globalState, options, "draritix-control-current-cube-out", currentCube);
                        throw exception;
                    }

                    // With a negative growLength, these updates shrink the cube. Down adds the
                    // length to the maximum, so Y 10..20 with -2 becomes 10..18. Up subtracts it
                    // from the minimum, giving 12..20.
                    switch (repeatRowsAlong)
                    {
                        case iea_blocks_vBlk_repeat_rows_along.Columns:
                            {
                                if (iea_blocks_vBlk_repeat_rows_direction.Down == repeatRowsDirection)
                                {
                                    currentCube.MaxPoint.X += growLength;
                                }
                                else
                                {
                                    currentCube.MinPoint.X -= growLength;
                                }

                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Rows:
                            {
                                if (iea_blocks_vBlk_repeat_rows_direction.Down == repeatRowsDirection)
                                {
                                    currentCube.MaxPoint.Y += growLength;
                                }
                                else
                                {
                                    currentCube.MinPoint.Y -= growLength;
                                }

                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Pages:
                            {
                                if (iea_blocks_vBlk_repeat_rows_direction.Down == repeatRowsDirection)
                                {
                                    currentCube.MaxPoint.Z += growLength;
                                }
                                else
                                {
                                    currentCube.MinPoint.Z -= growLength;
                                }

                                break;
                            }
                        default:
                            throw new DraritixSystemException(globalState, options, "itgenuty084", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", repeatRowsAlong));
                    }

                    // The block's axis extents follow the shrunk cube before the second shift
                    // runs.
                    switch (repeatRowsAlong)
                    {
                        case iea_blocks_vBlk_repeat_rows_along.Columns:
                            {
                                block.blk_current_min_x
                                    = currentCube.MinPoint.X;
                                block.blk_current_max_x
                                    = currentCube.MaxPoint.X;
                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Rows:
                            {
                                block.blk_current_min_y
                                    = currentCube.MinPoint.Y;
                                block.blk_current_max_y
                                    = currentCube.MaxPoint.Y;
                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Pages:
                            {
                                block.blk_current_min_z
                                    = currentCube.MinPoint.Z;
                                block.blk_current_max_z
                                    = currentCube.MaxPoint.Z;
                                break;
                            }
                        default:
                            throw new DraritixSystemException(globalState, options, "itgenuty342", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", repeatRowsAlong));
                    }

                    // The second shift starts from a point derived from the shrunk cube through
                    // the axis-aware Copy3d overload with the flag true. For Down, that point
                    // steps one cell further along the axis, as in the growth move.
                    Point3d deleteTopLeft
                                = Copy3d(globalState, options, currentCube, block, repeatRowsAlong, repeatRowsDirection, true);

                    switch (repeatRowsAlong)
                    {
                        case iea_blocks_vBlk_repeat_rows_along.Columns:
                            {
                                if (iea_blocks_vBlk_repeat_rows_direction.Down == repeatRowsDirection)
                                {
                                    deleteTopLeft.X++;
                                }

                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Rows:
                            {
                                if (iea_blocks_vBlk_repeat_rows_direction.Down == repeatRowsDirection)
                                {
                                    deleteTopLeft.Y++;
                                }

                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Pages:
                            {
                                if (iea_blocks_vBlk_repeat_rows_direction.Down == repeatRowsDirection)
                                {
                                    deleteTopLeft.Z++;
                                }

                                break;
                            }
                        default:
                            throw new DraritixSystemException(globalState, options, "itgenuty085", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", repeatRowsAlong));
                    }

                    // Negating the negative growLength turns this into a positive shift, +2 in the
                    // example, from that point. It receives the already shrunk currentCube.
                    ShiftAdjacentCells(
                        globalState,
                        options,
                        modelCache,
                        workbook,
                        allBlocks,
                        block,
                        currentCube,
                        desiredCube,
                        deleteTopLeft,
                        -1L * growLength
                    );

                    // Unlike the growth move, the final block extents come from desiredCube, while
                    // currentCube keeps the shrunk values computed above.
                    switch (repeatRowsAlong)
                    {
                        case iea_blocks_vBlk_repeat_rows_along.Columns:
                            {
                                block.blk_current_min_x
                                    = desiredCube.MinPoint.X;
                                block.blk_current_max_x
                                    = desiredCube.MaxPoint.X;
                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Rows:
                            {
                                block.blk_current_min_y
                                    = desiredCube.MinPoint.Y;
                                block.blk_current_max_y
                                    = desiredCube.MaxPoint.Y;
                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Pages:
                            {
                                block.blk_current_min_z
                                    = desiredCube.MinPoint.Z;
                                block.blk_current_max_z
                                    = desiredCube.MaxPoint.Z;
                                break;
                            }
                        default:
                            throw new DraritixSystemException(globalState, options, "itgenuty343", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", repeatRowsAlong));
                    }
                }
                else
                {
                    // This is the plain shrink. currentCube is not changed, and after one shift
                    // the block's extents are taken from desiredCube.
                    DraritixTrace.WriteLine(globalState, options, StringifyFormat.FormatSafe("I have to resize block '{0}'.", block.blk_code), "itgenuct199");

                    Point3d startPoint;
                    // A caller-supplied start point is cloned rather than used directly. Without
                    // one, Copy3d derives a point from the current cube with the flag false, using
                    // the overload that takes no axis or direction.
                    if (null != desiredStartPoint)
                    {
                        startPoint = desiredStartPoint.Clone();
                    }
                    else
                    {
                        startPoint = Copy3d(globalState, options, currentCube, block, false);
                    }

                    DraritixTrace.WriteLine(globalState, options, StringifyFormat.FormatSafe("Start point resizing block '{0}' is '{1}'.", block.blk_code, startPoint.ToString()), "itgenuct200");

                    // A single shift by the negative growLength runs from that point. Unlike the
                    // growth resize, there is no Excel table check or one-cell step beforehand.
                    ShiftAdjacentCells(
                        globalState,
                        options,
                        modelCache,
                        workbook,
                        allBlocks,
                        block,
                        currentCube,
                        desiredCube,
                        startPoint,
                        growLength
                    );
                                
                    // As in the growth resize, only the repeat axis extents are copied from
                    // desiredCube, and the other two axes of the block keep their values.
                    switch (repeatRowsAlong)
                    {
                        case iea_blocks_vBlk_repeat_rows_along.Columns:
                            {
                                block.blk_current_min_x
                                    = desiredCube.MinPoint.X;
                                block.blk_current_max_x
                                    = desiredCube.MaxPoint.X;
                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Rows:
                            {
                                block.blk_current_min_y
                                    = desiredCube.MinPoint.Y;
                                block.blk_current_max_y
                                    = desiredCube.MaxPoint.Y;
                                break;
                            }
                        case iea_blocks_vBlk_repeat_rows_along.Pages:
                            {
                                block.blk_current_min_z
                                    = desiredCube.MinPoint.Z;
                                block.blk_current_max_z
                                    = desiredCube.MaxPoint.Z;
                                break;
                            }
                        default:
                            throw new DraritixSystemException(globalState, options, "itgenuty344", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", repeatRowsAlong));
                    }
                }
            }

            // This line is reached only when no check or switch threw. By then every path has
            // written the block's extents for the chosen axis, from either the adjusted
            // currentCube or desiredCube.
            DraritixTrace.WriteLine(globalState, options, $"Done with '{nameof(AdjustBlockDimensionOneAxis)}' on block '{block.blk_code}' for axis '{repeatRowsAlong}' with direction '{repeatRowsDirection}'.", "itgenuct201");
        }
    }
}
